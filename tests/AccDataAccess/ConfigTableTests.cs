/*
 * Checks the static readers that pull one named setting out of a Name/Value DataTable, across
 * EInvConf, POSEInvConf, COConf, UserConfig and BondData. Each test builds a fresh table from
 * Config, so no test sees another's changes. The assertions fix which of two duplicate names wins,
 * and what each reader returns for a missing name, a null value or text that does not parse.
 */
using System;
using System.Data;
using AccDataAccess;
using Xunit;

namespace Tests
{
    public class ConfigTableTests
    {
        static readonly Guid Store = new Guid("0B1C2D3E-4F50-6172-8394-A5B6C7D8E9F0");

        // The Name/Value rows the config tables hold, sorted by Name as they are read.
        static DataTable Config()
        {
            DataTable tbl = new DataTable("Config");
            tbl.Columns.Add("Name", typeof(string));
            tbl.Columns.Add("Value", typeof(string));
            tbl.Rows.Add("BadGuid", "not-a-guid");
            tbl.Rows.Add("Count", "12");
            // This second "Count" row must lose: the readers return the first row's "12", not
            // "99".
            tbl.Rows.Add("Count", "99");
            // A null Value, which the Guid and int readers below turn into Guid.Empty, 0 or null
            // instead of throwing.
            tbl.Rows.Add("Empty", null);
            tbl.Rows.Add("ReadyStore", Store.ToString());
            tbl.Rows.Add("Text", "abc");
            return tbl;
        }

        [Fact]
        public void NameValueReadersGiveTheFirstMatchOrEmpty()
        {
            DataTable tbl = Config();
            Assert.Equal("12", EInvConf.GetConfigFieldOfTable("Count", tbl));
            Assert.Equal("", EInvConf.GetConfigFieldOfTable("Missing", tbl));
            Assert.Equal("abc", POSEInvConf.GetConfigFieldOfTable("Text", tbl));
            Assert.Equal("", POSEInvConf.GetConfigFieldOfTable("Missing", tbl));
            Assert.Equal("12", CustOrdersData.COConf.GetConfigFieldOfTable("Count", tbl));
        }

        [Fact]
        public void GuidSettingsFallBackToEmptyOrNull()
        {
            DataTable tbl = Config();
            Assert.Equal(Store, CustOrdersData.COConf.GetGUIDConfigFieldOfTable("ReadyStore", tbl));
            // A value that fails to parse as a Guid gives Guid.Empty, the same result as a name
            // that is not in the table.
            Assert.Equal(Guid.Empty, CustOrdersData.COConf.GetGUIDConfigFieldOfTable("BadGuid", tbl));
            Assert.Equal(Guid.Empty, CustOrdersData.COConf.GetGUIDConfigFieldOfTable("Missing", tbl));

            Assert.Equal(Store, UserConfig.GetGUIDOption(tbl, "ReadyStore"));
            Assert.Equal(Guid.Empty, UserConfig.GetGUIDOption(null, "ReadyStore"));
            Assert.Equal(Guid.Empty, UserConfig.GetGUIDOption(tbl, "Empty"));

            // GetGUIDOption2 returns null for "not set" (a missing name or a null value) and
            // Guid.Empty for "set but unreadable". GetGUIDOption gives Guid.Empty in both cases.
            Assert.Null(UserConfig.GetGUIDOption2(tbl, "Missing"));
            Assert.Null(UserConfig.GetGUIDOption2(tbl, "Empty"));
            Assert.Equal(Guid.Empty, UserConfig.GetGUIDOption2(tbl, "BadGuid"));
        }

        [Fact]
        public void IntOptionIsZeroUnlessANumberIsStored()
        {
            DataTable tbl = Config();
            Assert.Equal(12, UserConfig.GetIntOption(tbl, "Count"));
            Assert.Equal(0, UserConfig.GetIntOption(tbl, "Text"));
            Assert.Equal(0, UserConfig.GetIntOption(tbl, "Empty"));
            Assert.Equal(0, UserConfig.GetIntOption(tbl, "Missing"));
        }

        [Fact]
        public void OnlyABillParentHasATypeNameToLookUp()
        {
            // A parent whose m_Type is 1 gives an empty type name, and no data source is passed to
            // the call.
            Assert.Equal("", BondData.GetParentTypeNameOfEntry(new BondData.ParentInfo { m_Type = 1 }));
        }
    }
}
