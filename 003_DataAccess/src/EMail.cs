/*
 * Sends mail with SmtpClient and probes an SMTP server by hand. TestSMTP and SendTestMail take an
 * EMailSetting and report through message boxes. MailTo and SendDocExpiredByMail load their
 * settings from the registry and pass errors to the caller, as does Mail. Mail and
 * SendDocExpiredByMail use a fixed host and port instead of the configured one. The receiver list
 * is split on ';' with one message sent per address. toHTML_Table turns a DataTable into the
 * right-to-left HTML page that SendDocExpiredByMail mails.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Windows.Forms;


namespace DataAccess
{



	public class EMail
	{
        /// <summary>
        /// Opens a TCP connection, reads the greeting, sends EHLO and asks for STARTTLS; only on a
        /// 220 reply does it run the TLS handshake, with the host name as the expected server name.
        /// Any exception, from a refused connection to a failed handshake, is shown in a message
        /// box and gives false. Reaching the end gives true after the greeting box.
        /// </summary>
        public static bool TestSMTP(EMailSetting emailSetting)
        {
            try
            {
                using (System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient())
                {
                    string address = emailSetting.m_SMTPHost;
                    int port = emailSetting.m_SMTPPort;
                    client.Connect(address, port);

                    using (System.Net.Sockets.NetworkStream stream = client.GetStream())
                    using (System.Net.Security.SslStream sstream = new System.Net.Security.SslStream(stream))
                    {
                        // The server is asked for STARTTLS on the plain connection first, as the
                        // sending code does, and the handshake follows its acceptance.
                        StreamReader plainReader = new StreamReader(stream);
                        StreamWriter plainWriter = new StreamWriter(stream) { AutoFlush = true, NewLine = "\r\n" };
                        // The banner must be consumed before EHLO, or the next read would return
                        // the banner instead of the EHLO reply.
                        ReadSmtpReply(plainReader);
                        plainWriter.WriteLine("EHLO " + Dns.GetHostName());
                        ReadSmtpReply(plainReader);
                        plainWriter.WriteLine("STARTTLS");
                        // Only the final line of the reply is checked; any code other than 220
                        // throws before the handshake and ends in the catch.
                        if (!ReadSmtpReply(plainReader).StartsWith("220"))
                            throw new IOException("STARTTLS was refused by " + address);
                        // The handshake validates the server certificate against address; a
                        // failure throws and is reported by the catch below.
                        sstream.AuthenticateAsClient(address);

                        using (StreamWriter writer = new StreamWriter(sstream))
                        using (StreamReader reader = new StreamReader(sstream))
                        {
                            // Reaching this box means the connection, STARTTLS and handshake all
                            // succeeded.
                            MessageBox.Show("Hello " + address);
                        }

                    }
                }
                return true;
            }
            catch(Exception er)
            {
                MessageBox.Show(er.Message);
            }

            return false;
        }

        /// <summary>
        /// Reads one SMTP reply and returns its last line. A line whose fourth character is '-'
        /// continues the reply, so for "250-SIZE", "250-8BITMIME", "250 OK" the loop skips two
        /// lines and returns "250 OK". A line of three characters or fewer is returned as it
        /// stands, and end of stream throws IOException.
        /// </summary>
        private static string ReadSmtpReply(StreamReader reader)
        {
            string line = reader.ReadLine();
            while (line != null && line.Length > 3 && line[3] == '-')
                line = reader.ReadLine();
            if (line == null)
                throw new IOException("Connection closed by SMTP server");
            return line;
        }

        /// <summary>
        /// Sends the fixed test body to each receiver through one SmtpClient. The first failure is
        /// shown in a box and ends the loop; messages already sent stay sent, and the success box
        /// appears only when every send passed.
        /// </summary>
        public static void SendTestMail(EMailSetting emailSetting)
        {
            try
            {


                MailAddress fromAddress = new MailAddress(emailSetting.m_SenderAddress, emailSetting.m_SenderName);
                
                string body = "Test Message From WelbeRix Notification service";

                // smtp setting
                SmtpClient client = new SmtpClient
                {
                    Host = emailSetting.m_SMTPHost,
                    Port = emailSetting.m_SMTPPort,
                    EnableSsl = emailSetting.m_EnableSSL,
                    DeliveryMethod = SmtpDeliveryMethod.Network,
                    UseDefaultCredentials = false,
                    Credentials = new NetworkCredential(fromAddress.Address, emailSetting.m_SenderPassword)
                };

                // An empty entry, such as the one a trailing ';' leaves, makes the MailAddress
                // constructor throw and is reported like any other failure.
                string[] recivers = emailSetting.m_ReciversAddress.Split(new char[] { ';' });
                foreach(string str in recivers)
                {
                    // Every message uses the same display name for its receiver.
                    MailAddress toAddress = new MailAddress(str, "Reciver Name");

                    using (MailMessage mail = new MailMessage(fromAddress, toAddress))
                    {
                        mail.Subject = "Welberix Notification";
                        mail.Body = body;
                        client.Send(mail);
                    }

                }

                MessageBox.Show("Success");
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
            }
        }


        /// <summary>
        /// Sends the given text as the body to a fixed sender and recipient, over a fixed host on
        /// port 587 with SSL; any error goes to the caller.
        /// </summary>
        public static void Mail(string str)
        {
			try
			{
				MailAddress fromAddress = new MailAddress("replication.sender@mail.example", "Welberix Replication");
				MailAddress toAddress = new MailAddress("replication.sender@mail.example", "Welberix Replication");
				string body = str;

				// smtp setting
				SmtpClient client = new SmtpClient
				{
					Host = "smtp.gmail.com",
					Port = 587,
					EnableSsl = true,
					DeliveryMethod = SmtpDeliveryMethod.Network,
					UseDefaultCredentials = false,
					Credentials = new NetworkCredential(fromAddress.Address, "SMTP_PASSWORD_PLACEHOLDER")
				};

				using (MailMessage mail = new MailMessage(fromAddress, toAddress))
				{
					mail.Subject = "Welberix Replication";
					mail.Body = body;
					client.Send(mail);
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}


		/// <summary>
		/// Loads the SMTP settings from the registry on every call and sends one message to the
		/// single address given; isBodyHtml only marks how the body is read. Send errors go to the
		/// caller.
		/// </summary>
		public static void MailTo(string toAddress,
								  string subject,
								  string body,
                                  bool isBodyHtml = false)
		{
            EMailSetting setting = new EMailSetting();
            setting.LoadFromRegistry();

            try
			{
				// smtp setting
				SmtpClient client = new SmtpClient
				{
					Host = setting.m_SMTPHost,
					Port = setting.m_SMTPPort,
					EnableSsl = setting.m_EnableSSL,
					DeliveryMethod = SmtpDeliveryMethod.Network, 
					UseDefaultCredentials = false,
                    Credentials = new NetworkCredential(setting.m_SenderAddress, setting.m_SenderPassword)
                };

				using(MailMessage mail = new MailMessage(setting.m_SenderAddress, toAddress))
				{
					mail.Subject = subject;
					mail.IsBodyHtml = isBodyHtml;
					mail.Body = body;
					client.Send(mail);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

        /// <summary>
        /// Mails the HTML table of documents near expiry to each receiver in the registry settings.
        /// Sender address and name come from the settings, but host and port are fixed. An empty
        /// result table gives an empty body, and the messages are still sent.
        /// </summary>
        public static void SendDocExpiredByMail()
        {
            EMailSetting setting = new EMailSetting();
            setting.LoadFromRegistry();

            try
            {
                MailAddress fromAddress = new MailAddress(setting.m_SenderAddress, setting.m_SenderName);
                // smtp setting
                SmtpClient client = new SmtpClient
                {
                    Host = "smtp.gmail.com",
                    Port = 587,
                    EnableSsl = true,
                    DeliveryMethod = SmtpDeliveryMethod.Network,
                    UseDefaultCredentials = false,
                    Credentials = new NetworkCredential(fromAddress.Address, "SMTP_PASSWORD_PLACEHOLDER")
                };

                // The column list and the caption list are matched by position, so the third
                // column name gets the third caption.
                string  body = toHTML_Table(NotificationData.GetExpirNotificationDoc(),
                "المستندات التي اقترب نهاية صلاحيتها",
                "ObjCode;ObjName;DocTypeName;DaysToExpire;DateExp",
                "الرمز;الاسم;الوثيقة;عدد الأيام المتبقية لنهاية الصلاحية;تاريخ نهاية الصلاحية");

                string[] recivers = setting.m_ReciversAddress.Split(new char[] { ';' });
                foreach (string str in recivers)
                {
                    MailAddress toAddress = new MailAddress(str, "Reciver Name");

                    using (MailMessage mail = new MailMessage(fromAddress, toAddress))
                    {
                        mail.Subject = "إشعارات تايم تك";
                        mail.IsBodyHtml = true;
                        mail.Body= body;
                        client.Send(mail);
                    }

                }

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }


        /// <summary>
        /// Builds an HTML page whose header and data cells cover only the columns of dt named in
        /// SelectedColumns, compared without regard to case. Cells follow dt's column order, not
        /// the order of SelectedColumns. An empty table returns an empty string.
        /// </summary>
        public static string toHTML_Table(DataTable dt, string headerStr, string SelectedColumns, string ColumnsCaptions)
        {
            if (dt.Rows.Count == 0)
                return "";

            string[] colName = SelectedColumns.Split(new char[] { ';' });
            string[] colCapion = ColumnsCaptions.Split(new char[] { ';' });


            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("<html>");
            sb.Append("<head>");
            sb.Append("<title>");
            sb.Append("Page-");
            // A new GUID makes each page title different.
            sb.Append(Guid.NewGuid().ToString());
            sb.Append("</title>");
            sb.Append("</head>");
            sb.Append("<body dir =\"rtl\" style=\"font-family: tahoma;font-size: medium;\">");
            sb.Append("<a>" + headerStr + "</a>"); // the header above the table
            sb.Append("<p> <br /> </p>");

            sb.Append("<table border='1px' cellpadding='5' cellspacing='0' ");
            sb.Append("style='border: solid 1px Silver; font-size: x-medium;'>");

            sb.Append("<tr align='center' valign='top'>");


            // i stops at the matched name's index, which then picks the caption. Example:
            // SelectedColumns "B;A" with dt columns A, B, C gives the second caption, then the
            // first, and leaves C out. ColumnsCaptions needs an entry at every index reached, or
            // indexing throws.
            foreach (DataColumn myColumnName in dt.Columns)
            {
                bool found = false;
                int i = 0;

                foreach (string myName in colName)
                {
                    if (myColumnName.ColumnName.ToUpper() == myName.ToUpper())
                    {
                        found = true;
                        break;
                    }

                    i++;
                }


                if (found)
                {
                    string caption = colCapion[i];
                    sb.Append("<td align='center' valign='top'><b>");
                    sb.Append(caption);
                    sb.Append("</b></td>");
                }



            }


            sb.Append("</tr>");
            //loop all the rows present
            foreach (DataRow row in dt.Rows)
            {
                sb.Append("<tr align='right' valign='top'>");




                // Uses the same name test as the header loop, so each row has as many cells as the
                // header row.
                foreach (DataColumn myColumnName in dt.Columns)
                {
                    bool found = false;
                    foreach (string myName in colName)
                    {
                        if (myColumnName.ColumnName.ToUpper() == myName.ToUpper())
                            found = true;
                    }

                    if (found)
                    {
                        sb.Append("<td align='right' valign='top'>");
                        // A DBNull value appends nothing, since its string form is empty.
                        sb.Append(row[myColumnName.ColumnName]);
                        sb.Append("</td>");
                    }
                }

                sb.Append("</tr>");
            }

            //closeing the table tag
            sb.Append("</table>");
            sb.Append("</body>");
            sb.Append("</html>");


            return sb.ToString();
        }
    }


}
