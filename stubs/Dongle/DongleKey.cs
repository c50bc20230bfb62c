// Stands in for the USB licence dongle with its driver library, and for the licence server that
// activates a machine by its disk serial. Neither exists on these machines: no dongle is ever
// found and every activation is refused.
using System;

namespace Dongle
{
    /// <summary>
    /// One licence dongle plugged into this machine, with the licence it carries.
    /// </summary>
    public class DongleKey
    {
        public string SerialNumber = "";
        public string AppName = "";
        public int UserCount = 0;
        public DateTime ExpiryDate = DateTime.MinValue;

        /// <summary>
        /// Every dongle plugged into this machine. There is none here.
        /// </summary>
        public static DongleKey[] FindAll()
        {
            return new DongleKey[0];
        }
    }

    /// <summary>
    /// The licence server that turns a disk serial and an activation code into a licence.
    /// </summary>
    public static class LicenseServer
    {
        /// <summary>
        /// Refuses every code: there is no licence server to grant one.
        /// </summary>
        public static bool Activate(string diskSerial, string activationCode)
        {
            return false;
        }
    }
}
