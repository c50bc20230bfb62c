namespace WindowsInterface
{
    /// <summary>
    /// What the start-up reads of the main window: the layout direction and the build kind.
    /// </summary>
    public static class DockingMainForm
    {
        /// <summary>
        /// The same value as DataAccess.BaseClass.m_RToL, so setting either sets both.
        /// </summary>
        public static bool m_RToL
        {
            get { return DataAccess.BaseClass.m_RToL; }
            set { DataAccess.BaseClass.m_RToL = value; }
        }

        /// <summary>
        /// This is the dongle build, so the start checks the USB licence.
        /// </summary>
        public static bool isUSBver()
        {
            return true;
        }
    }
}
