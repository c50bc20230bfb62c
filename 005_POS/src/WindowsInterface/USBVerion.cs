using System;
using DataAccess;

namespace WindowsInterface
{
    /// <summary>
    /// Reads the licence from the USB dongle.
    /// </summary>
    public static class USBVerion
    {
        /// <summary>
        /// Serial number of the dongle the licence was last read from; empty until one is read.
        /// </summary>
        public static string g_LicenseSerialNumber = "";

        /// <summary>
        /// False when no dongle is plugged in. Otherwise the first dongle's licence becomes the
        /// program's (serial, application name, user count) and its expiry date is returned.
        /// </summary>
        public static bool CheckUSBLicense(out DateTime ExpierDate)
        {
            ExpierDate = DateTime.MinValue;
            Dongle.DongleKey[] keys = Dongle.DongleKey.FindAll();
            if (keys.Length == 0)
                return false;

            Dongle.DongleKey key = keys[0];
            g_LicenseSerialNumber = key.SerialNumber;
            HardwareKey.m_keySerialNum = key.SerialNumber;
            HardwareKey.m_AppName = key.AppName;
            HardwareKey.UserCount = key.UserCount;
            HardwareKey.m_LicensedToDate = key.ExpiryDate;
            ExpierDate = key.ExpiryDate;
            return true;
        }
    }

    public static class USBSerialNumber
    {
        /// <summary>
        /// True while a dongle with this serial number is plugged in.
        /// </summary>
        public static bool IsSerialNumberPlugin2(string serialNumber)
        {
            foreach (Dongle.DongleKey key in Dongle.DongleKey.FindAll())
            {
                if (key.SerialNumber == serialNumber)
                    return true;
            }
            return false;
        }
    }
}
