using System;
using System.Net;
using System.Net.Sockets;

using System.Threading;
using System.Text;

namespace DataAccess
{

    /// <summary>
    /// Checks that an SMTP server answers its greeting and HELO, without sending mail.
    /// </summary>
    public static class SmtpHelper
    {
        public static bool TestConnection(EMailSetting config)
        {
            return TestConnection(config.m_SMTPHost, config.m_SMTPPort);
        }

        /// <summary>
        /// Succeeds only when the server greets with 220 and answers HELO with 250; every
        /// exception, including a failed DNS lookup, gives false.
        /// </summary>
        public static bool TestConnection(string smtpServerAddress, int port)
        {
            try
            {
                //resolve smtp address into ip address
                IPEndPoint serverip = new IPEndPoint(Dns.GetHostEntry(smtpServerAddress).AddressList[0], port);

                using (Socket testSocket = new Socket(serverip.AddressFamily, SocketType.Stream, ProtocolType.Tcp))
                {
                    //try to connect
                    testSocket.Connect(serverip);

                    //Response code 220 = Connection success
                    if(!CheckResponse(testSocket, 220))
                        return false;

                    // HELO sends this machine's host name.
                    SendData(testSocket, string.Format("HELO {0}\r\n", Dns.GetHostName()));

                    //Response code 250 = Saying HELLO back
                    if(!CheckResponse(testSocket, 250))
                        return false;

                    return true;
                }
            }
            catch
            {
                //if somewhere goes wrong throws an exception!!
                return false;
            }
        }
        private static void SendData(Socket socket, string data)
        {
            byte[] senderbyte = Encoding.ASCII.GetBytes(data);

            socket.Send(senderbyte, 0, senderbyte.Length, SocketFlags.None);
        }
        /// <summary>
        /// Waits up to five minutes, the reply wait suggested by the SMTP standard, and gives false
        /// when nothing arrives in that time or the server closes without data.
        /// </summary>
        private static bool CheckResponse(Socket socket, int expectedCode)
        {
            if(!socket.Poll(300000000, SelectMode.SelectRead) || socket.Available == 0)
            {
                return false;
            }

            byte[] responseCode = new byte[1024];

            // Reads whatever has arrived so far, up to 1024 bytes. A reply split across packets is
            // judged on its first part, and more than 1024 available bytes throws.
            socket.Receive(responseCode, 0, socket.Available, SocketFlags.None);

            // Only the first three characters, the reply code, are compared; a non-numeric start
            // throws FormatException.
            if(Convert.ToInt32(Encoding.ASCII.GetString(responseCode).Substring(0, 3)) == expectedCode)
            {
                return true;
            }

            return false;
        }
    }

}
