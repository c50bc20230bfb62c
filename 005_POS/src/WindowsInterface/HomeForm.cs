namespace WindowsInterface
{
    /// <summary>
    /// Folders of the desktop files, set by the start on a replication sub-site.
    /// </summary>
    public static class HomeForm
    {
        public static string m_desktopPath = "";
        public static string m_IconsPath = "";
    }
}
