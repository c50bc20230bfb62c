/*
 * Holds a device's connection settings (IP address, port, key, model and device number) and
 * converts them to and from one tab-separated line. ToString writes the fields in the same order
 * that loadFromString reads them, so its output can be loaded back. Fields start with fixed
 * defaults until a string is loaded.
 */
using System;


namespace DataAccess
{
    public class Recorder_FTA_Settings
    {
        // Fields
        public long m_Key;
        public string m_IpAddress = "192.168.1.201";
        public int m_Port = 4370;
        public int m_DevNum = 1;
        public string m_Model = "";

        // Methods
        public Recorder_FTA_Settings()
        {
        }

        public bool loadFromString(string str)
        {
            // A null input leaves parts null and zeroes every field. Any non-null string, even an
            // empty one, splits into at least one element.
            string[] parts = str != null ? str.Split(new char[] { '\t' }) : null;
            if (parts != null)
            {
                if (parts.Length >= 1)
                {
                    m_IpAddress = parts[0];
                }
                if (parts.Length >= 2)
                {
                    m_Port = int.Parse(parts[1]);
                }
                if (parts.Length >= 3)
                {
                    m_Key = long.Parse(parts[2]);
                }
                if (parts.Length >= 4)
                {
                    m_Model = parts[3];
                }
                if (parts.Length >= 5)
                {
                    m_DevNum = int.Parse(parts[4]);
                }
            }
            else
            {
                m_IpAddress = "0.0.0.0";
                m_Port = 0;
                m_Key = 0L;
                m_Model = "";
                m_DevNum = 0;
            }
            // Every path that completes returns true. Non-numeric text in a numeric slot makes
            // Parse throw instead.
            return true;
        }

        public override string ToString()
        {
            // The order is IP, port, key, model, device number, which matches the indexes 0 to 4
            // that loadFromString reads.
            return m_IpAddress + "\t" + m_Port.ToString() + "\t" + m_Key.ToString() + "\t" + m_Model + "\t" + m_DevNum.ToString();
        }
    }
}
