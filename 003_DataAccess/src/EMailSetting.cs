/*
 * Holds SMTP sender, server and recipient settings with built-in defaults, and persists them as
 * strings through OptionsData under keys prefixed EmailInfo_. SaveInRegistry writes every field
 * and stores EnableSSL as 1 or 0. LoadFromRegistry replaces the fields only when a non-empty
 * sender address is stored, so the defaults stay in place until one has been saved. When the
 * stored port or SSL text does not parse, it falls back to port 587 and SSL off.
 */
using System;
using Microsoft.Win32;

namespace DataAccess
{
    public class EMailSetting
    {
        // V01.8239 =============================
        public string m_SenderAddress = "sync-sender@mailer.example";
        public string m_SenderName = "Data Sync Service";
        public string m_SenderPassword = "<SMTP_PASSWORD>";
        public string m_SMTPHost = "smtp.gmail.com";
        public int m_SMTPPort = 587;
        public bool m_EnableSSL = true;
        /// <summary>
        /// Several recipients are held in one string, separated by semicolons.
        /// </summary>
        public string m_ReciversAddress = "sync-sender@mailer.example;sales@vendor.example";

        public bool SaveInRegistry()
        {
            try
            {
                OptionsData.SaveString(m_SenderAddress, "EmailInfo_SenderAddress");
                OptionsData.SaveString(m_SenderName, "EmailInfo_SenderName");
                OptionsData.SaveString(m_SenderPassword, "EmailInfo_SenderPassword");

                OptionsData.SaveString(m_SMTPHost, "EmailInfo_SMTPHost");
                OptionsData.SaveString(m_SMTPPort.ToString(), "EmailInfo_SMTPPort");

                OptionsData.SaveString(m_ReciversAddress, "EmailInfo_ReciversAddress");

                // OptionsData stores strings only, so the flag is written as 1 or 0.
                // LoadFromRegistry treats exactly 1 as enabled.
                int init = 0;
                if (m_EnableSSL)
                {
                    init = 1;
                }

                OptionsData.SaveString(init.ToString(), "EmailInfo_EnableSSL");
            }
            catch (ArgumentNullException e)
            {
                throw e; ;
            }
            catch (ArgumentException e)
            {
                throw e; ;
            }
            catch (System.IO.IOException e)
            {
                throw e; ;
            }
            catch (System.Security.SecurityException e)
            {
                throw e; ;
            }

            return true;

        }

        public bool LoadFromRegistry()
        {

            try
            {
                // An empty stored sender address is taken to mean nothing was saved, and every
                // field keeps its current value.
                if (OptionsData.GetString("EmailInfo_SenderAddress") != "")
                {

                    m_SenderAddress = OptionsData.GetString("EmailInfo_SenderAddress");
                    m_SenderName = OptionsData.GetString("EmailInfo_SenderName");
                    m_SenderPassword = OptionsData.GetString("EmailInfo_SenderPassword");
                    m_ReciversAddress = OptionsData.GetString("EmailInfo_ReciversAddress");

                    m_SMTPHost = OptionsData.GetString("EmailInfo_SMTPHost");
                    string st_SMTPPort = OptionsData.GetString("EmailInfo_SMTPPort");
                    // TryParse already writes the port into m_SMTPPort on success. On failure it
                    // sets the field to 0, and the else branch then replaces that with 587.
                    if (Int32.TryParse(st_SMTPPort, out m_SMTPPort))
                    {
                        m_SMTPPort = Int32.Parse(st_SMTPPort);
                    }
                    else
                    {
                        m_SMTPPort = 587;
                    }

                    string st_EnableSSL = OptionsData.GetString("EmailInfo_EnableSSL");
                    int intEnableSSL = 0;
                    // Any value other than 1 turns SSL off, including 2 and text that fails to
                    // parse, which leaves 0.
                    if (Int32.TryParse(st_EnableSSL, out intEnableSSL))
                    {
                        intEnableSSL = Int32.Parse(st_EnableSSL);
                    }
                    else
                    {
                        intEnableSSL = 0;
                    }

                    // 1 means enable ssl
                    if (intEnableSSL == 1)
                    {
                        m_EnableSSL = true;
                    }
                    else
                    {
                        m_EnableSSL = false;
                    }
                }
            }
            catch (ArgumentNullException e)
            {
                throw e;
            }
            catch (System.ArgumentException e)
            {
                throw e;
            }
            catch (System.IO.IOException e)
            {
                throw e;
            }
            catch (System.Security.SecurityException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw e;
            }
            return true;
        }
    }
}
