/*
 * Round-trips saved database connections through the current user's registry, with
 * WindowsReg.PROGRAMROOTE pointed at a throwaway key name. The constructor switches the root and
 * wipes its subtree; Dispose wipes it again and restores the previous root, so each test starts
 * and ends with no entries. Entry creates the per-list subkeys that the OpenDatabase loaders
 * enumerate. The tests check that a saved entry reads back field by field, that defaults fill
 * missing values, and that an entry without a database type throws.
 */
using System;
using Business;
using DataAccess;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    // The program root is a process-wide static, so these run alone.
    [CollectionDefinition("BusinessRegistry", DisableParallelization = true)]
    public class BusinessRegistryCollection { }

    [Collection("BusinessRegistry")]
    public class OpenDatabaseTests : IDisposable
    {
        const string Root = "TestsBusinessOpenDatabase";
        /// <summary>
        /// Captured before the constructor overwrites the static, so Dispose can put the previous
        /// root back.
        /// </summary>
        readonly string m_OldRoot = WindowsReg.PROGRAMROOTE;

        public OpenDatabaseTests()
        {
            WindowsReg.PROGRAMROOTE = Root;
            // Clearing first removes any entries left under the root before this test runs.
            Clear();
        }

        public void Dispose()
        {
            Clear();
            WindowsReg.PROGRAMROOTE = m_OldRoot;
        }

        static void Clear()
        {
            using (RegistryKey software = Registry.CurrentUser.CreateSubKey("Software"))
                software.DeleteSubKeyTree(Root, false);
        }

        static RegistryKey Entry(string list, string name)
        {
            // CreateSubKey opens the key or creates the whole path. Callers must dispose or close
            // the key it returns.
            return Registry.CurrentUser.CreateSubKey(@"Software\" + Root + @"\" + list + @"\" + name);
        }

        [Fact]
        public void SavedDatabaseIsListedBackAndItsDefaultUserCanBeChanged()
        {
            OpenDatabase.DataRegistry saved = new OpenDatabase.DataRegistry();
            saved.m_connectionInfo.ServerName = "srv";
            saved.m_connectionInfo.DataBaseName = "shop";
            saved.m_connectionInfo.DatabaseType = DataAccess.BaseClass.DataBaseType.SQLServer;
            saved.m_connectionInfo.TimeOut = 45;
            saved.m_connectionInfo.Integrated = 0;
            saved.m_Name = "Main";
            saved.m_lastOpen = new DateTime(2024, 5, 6, 7, 8, 9);
            saved.m_defaultUser = "admin";
            using (RegistryKey key = Entry("DataRegistries", "DataRegistry1"))
                saved.SaveInRegistry(key);

            OpenDatabase.DataRegistryCollection list = OpenDatabase.LoadDataRegistriesFromReg();
            Assert.Equal(1, list.Count);
            OpenDatabase.DataRegistry read = list[0];
            Assert.Equal("srv", read.m_connectionInfo.ServerName);
            Assert.Equal("shop", read.m_connectionInfo.DataBaseName);
            Assert.Equal(DataAccess.BaseClass.DataBaseType.SQLServer, read.m_connectionInfo.DatabaseType);
            Assert.Equal(45, read.m_connectionInfo.TimeOut);
            Assert.Equal(0, read.m_connectionInfo.Integrated);
            Assert.Equal("Main", read.m_Name);
            Assert.Equal(saved.m_lastOpen, read.m_lastOpen);

            // m_DataRegistryKey, taken from the listing, selects which stored entry gets the new
            // default user.
            OpenDatabase.SetDefUserInRegistry(read.m_DataRegistryKey, "cashier");
            Assert.Equal("cashier", OpenDatabase.LoadDataRegistriesFromReg()[0].m_defaultUser);
        }

        [Fact]
        public void MissingValuesTakeDefaultsAndAnEntryWithoutTypeFails()
        {
            using (RegistryKey key = Entry("RecentFiles", "RecentFile1"))
                key.SetValue("DatabaseType", "SQLServer");
            OpenDatabase.DataRegistry recent = OpenDatabase.LoadRecentFilesRegistriesFromReg()[0];
            Assert.Equal("sa", recent.m_connectionInfo.userName);
            Assert.Equal(30, recent.m_connectionInfo.TimeOut);
            Assert.Equal(1, recent.m_connectionInfo.Integrated);
            Assert.Equal(DateTime.MinValue, recent.m_lastOpen);

            // Creates an entry key with no values, and closes the handle at once because nothing
            // else uses it.
            Entry("DataRegistries", "DataRegistry1").Close();
            // An entry without DatabaseType makes the whole load throw ArgumentNullException
            // instead of being skipped.
            Assert.Throws<ArgumentNullException>(() => OpenDatabase.LoadDataRegistriesFromReg());
        }
    }
}
