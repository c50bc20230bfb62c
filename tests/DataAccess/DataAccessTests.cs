/*
 * Tests DataAccess helpers: timed codes, incrementing string codes, number formats, SQL text that
 * Navigator builds for SQL Server and Oracle, report XML, amounts in Arabic words, default time
 * states and an SMTP probe. Several tests change static BaseClass state, such as the current user
 * or the database type, and put it back in a finally block, so later tests again see SQL Server.
 * Expected SQL strings are compared verbatim, spacing included, so any change in how Navigator
 * joins its clauses fails here.
 */
using System;
using System.Data;
using DataAccess;
using DataAccess.DefaultConfigration;
using Xunit;

namespace Tests
{
    public class DataAccessTests
    {
        [Fact]
        public void TimmingPasswordAcceptsOnlyThePasswordOfTheCode()
        {
            // 10:20 is used so that 30 minutes later (10:50) is still the same hour, while one
            // hour later (11:20) is the next hour.
            DateTime t = new DateTime(2024, 3, 5, 10, 20, 0);
            long code = TimmingPassword.GetCodeOfUserAndTime("admin", t);
            Assert.Equal(code, TimmingPassword.GetCodeOfUserAndTime("admin", t.AddMinutes(30)));
            Assert.NotEqual(code, TimmingPassword.GetCodeOfUserAndTime("admin", t.AddHours(1)));
            // A code accepts the password GetPasswordOfCode makes for it, but not the one from
            // GetPasswordOfCodeV2, so the two generators are not interchangeable.
            Assert.True(TimmingPassword.VerifyCodePassword(code, TimmingPassword.GetPasswordOfCode(code)));
            Assert.False(TimmingPassword.VerifyCodePassword(code, TimmingPassword.GetPasswordOfCodeV2(code)));
        }

        /// <summary>
        /// The trailing digits are incremented and zero-padded to the old width, and any letter
        /// prefix is kept: "0099" gives "0100" and "A009" gives "A010". A prefix with no digits
        /// gets "0001" appended, and an empty code stays empty.
        /// </summary>
        [Theory]
        [InlineData("12", "13")]
        [InlineData("0099", "0100")]
        [InlineData("A009", "A010")]
        [InlineData("A000", "A001")]
        [InlineData("EMP", "EMP0001")]
        [InlineData("", "")]
        public void NextCodeKeepsPrefixAndWidth(string old, string next)
        {
            Assert.Equal(next, DbTools.GetIncrementOfString(old));
        }

        [Fact]
        public void StsticValueFormatsAndReadsBack()
        {
            // Quantities are shown with two decimals and currency values with five, both with
            // thousands separators. A price is formatted and then parsed back to the same double.
            Assert.Equal("1,234.57", StsticValue.GetQtyFormates(1234.567));
            Assert.Equal("1,234.50000", StsticValue.GetCurrencyFormates(1234.5));
            Assert.Equal("#,##0.00", StsticValue.getPriceFormatString());
            Assert.Equal(1234.5, StsticValue.GetDoubleFromFormated(StsticValue.GetPriceFormates(1234.5)));
        }

        [Fact]
        public void NavigatorBuildsNextAndPrevStatements()
        {
            // Every statement asks for one row with TOP 1 and orders by Number and then GUID, so
            // records with the same number still get a fixed order. Next uses > and ASC, previous
            // uses < and DESC, and an extra condition is put in front of the paging clause with
            // AND.
            Navigator nav = new Navigator();
            Navigator.NavigatorRec rec = new Navigator.NavigatorRec();
            rec.m_Number = 5;
            rec.m_Guid = new Guid("9fbccd13-184d-44a0-9d0d-04ab00cdc457");
            Assert.Equal("SELECT TOP 1 Employee.GUID, cast(Number as int) as Number  FROM Employee WHERE Number > 5OR (Number = 5 AND Employee.GUID > '9fbccd13-184d-44a0-9d0d-04ab00cdc457') ORDER BY Number ASC, Employee.GUID ASC",
                nav.GetSQLStatementForNextRec("Employee", rec, "", true));
            Assert.Equal("SELECT TOP 1 Employee.GUID, cast(Number as int) as Number  FROM Employee WHERE Type = 1 AND (Number < 5 OR (Number = 5 AND Employee.GUID < '9fbccd13-184d-44a0-9d0d-04ab00cdc457')) ORDER BY Number DESC, Employee.GUID DESC",
                nav.GetSQLStatementForPrevRec("Employee", rec, "Type = 1", true));
            Assert.Equal("SELECT TOP 1 Employee.GUID, cast(Number as int) as Number  FROM Employee WHERE Number = 7 ORDER BY Number ASC",
                nav.GetSQLStatementForNum("Employee", 7, null, true));
            Assert.Equal("SELECT TOP 1 Employee.GUID, cast(Number as int) as Number FROM Employee ORDER BY Number DESC, Employee.GUID DESC",
                nav.GetSQLStatementForLastRec("Employee", rec, "", true));
        }

        [Fact]
        public void NavigatorJoinsSecurityForARestrictedUser()
        {
            // A user with m_AllRec false is restricted, so the query joins Security on the table's
            // GroupGUID and keeps only rows whose BrowseFlag shares a bit with the user's flag (4
            // here).
            BaseClass.UserInfo user = new BaseClass.UserInfo();
            user.m_AllRec = false;
            user.m_Flag = 4;
            BaseClass.SetCurrentUserInfo(user);
            string sql;
            try { sql = new Navigator().GetSQLStatementForFirstRec("Material", new Navigator.NavigatorRec(), "", false); }
            finally { BaseClass.SetCurrentUserInfo(null); }
            Assert.Equal("SELECT TOP 1 Material.GUID, cast(Number as int) as Number  FROM Material INNER JOIN Security ON Security.GUID = Material.GroupGUID AND 4& Security.BrowseFlag <> 0 ORDER BY Number ASC, Material.GUID ASC", sql);
        }

        [Fact]
        public void ASecondConnectionStringIsUsedAfterAFailedConnect()
        {
            // Port 1 on the loopback address with a one-second timeout makes each connect attempt
            // fail quickly.
            string first = "Data Source=127.0.0.1,1;Initial Catalog=First;Connect Timeout=1";
            string second = "Data Source=127.0.0.1,1;Initial Catalog=Second;Connect Timeout=1";
            try
            {
                Assert.ThrowsAny<Exception>(() => BaseClass.SetConnectionString(first));
                Assert.ThrowsAny<Exception>(() => BaseClass.SetConnectionString(second));
                // Both calls throw, but the connection is still built from the most recent string,
                // so a later GetConnection reads "Second" rather than "First".
                Assert.Equal("Second", BaseClass.GetConnection().Database);
            }
            finally { BaseClass.CloseConnection(); }
        }

        [Fact]
        public void NavigatorBuildsOracleFirstAndNumStatements()
        {
            Navigator nav = new Navigator();
            // On Oracle, a sorted subquery is wrapped and cut with ROWNUM = 1 in place of TOP 1,
            // and the column is Num instead of Number.
            BaseClass.SetCurrentDatabaseType(BaseClass.DataBaseType.Oracle);
            try
            {
                Assert.Equal("SELECT GUID, Num FROM (select Employee.GUID,Num FROM Employee ORDER BY Num ASC) WHERE ROWNUM =1",
                    nav.GetSQLStatementForFirstRec("Employee", new Navigator.NavigatorRec(), "", true));
                Assert.Equal("SELECT GUID, Num FROM (select Employee.GUID, Num FROM Employee WHERE Num = 7 ORDER BY Num ASC) WHERE ROWNUM =1",
                    nav.GetSQLStatementForNum("Employee", 7, null, true));
            }
            finally { BaseClass.SetCurrentDatabaseType(BaseClass.DataBaseType.SQLServer); }
        }

        [Fact]
        public void NavigatorOracleKeepsSecurityAndExtraCondition()
        {
            // The previous user is kept so that the finally block can restore it rather than leave
            // null behind.
            BaseClass.UserInfo old = BaseClass.GetCurrentUserInfo(), user = new BaseClass.UserInfo();
            user.m_Flag = 4;
            BaseClass.SetCurrentUserInfo(user);
            BaseClass.SetCurrentDatabaseType(BaseClass.DataBaseType.Oracle);
            Navigator.NavigatorRec rec = new Navigator.NavigatorRec();
            rec.m_Number = 5;
            try
            {
                // Oracle has no & operator, so the flag test is written as BITAND. Material joins
                // on GroupGUID, while Employee joins Security on its own GUID.
                Assert.Equal("SELECT GUID, Num FROM (select Material.GUID, Num FROM Material INNER JOIN Security ON Security.GUID = Material.GroupGUID AND BITAND(4, Security.BrowseFlag) <> 0 WHERE Type = 1 AND Num > 5 ORDER BY Num ASC) WHERE ROWNUM =1",
                    new Navigator().GetSQLStatementForNextRec("Material", rec, "Type = 1", false));
                Assert.Equal("SELECT GUID, Num FROM (select Employee.GUID,Num FROM Employee INNER JOIN Security ON Security.GUID = Employee.GUID AND BITAND(4, Security.BrowseFlag) <> 0 WHERE Type = 1 ORDER BY Num DESC) WHERE ROWNUM =1",
                    new Navigator().GetSQLStatementForLastRec("Employee", rec, "Type = 1", false));
            }
            finally
            {
                BaseClass.SetCurrentDatabaseType(BaseClass.DataBaseType.SQLServer);
                BaseClass.SetCurrentUserInfo(old);
            }
        }

        [Fact]
        public void LoanStatementOnOracleGivesEmptyTables()
        {
            // footer is passed by ref and has to come back as a table, since the test reads its
            // Rows.
            DataTable footer = null;
            BaseClass.SetCurrentDatabaseType(BaseClass.DataBaseType.Oracle);
            try
            {
                // On Oracle the loan statement asserts empty result and footer tables, so no query
                // has to succeed.
                Assert.Empty(ReportData.prcReport_LoanGetStatement(new ReportData.LoanRepOptions(), ref footer).Rows);
                Assert.Empty(footer.Rows);
            }
            finally { BaseClass.SetCurrentDatabaseType(BaseClass.DataBaseType.SQLServer); }
        }

        [Fact]
        public void WeekHolidaysOnOracleGiveNull()
        {
            BaseClass.SetCurrentDatabaseType(BaseClass.DataBaseType.Oracle);
            // On Oracle, the week's holiday list is expected to be null rather than an empty list.
            try { Assert.Null(AccessControl.GetThisWeekHolidayList()); }
            finally { BaseClass.SetCurrentDatabaseType(BaseClass.DataBaseType.SQLServer); }
        }

        [Fact]
        public void SchemaCollectionsGiveBackTheStoredItems()
        {
            DataBaseSchema.IndexesCollection indexes = new DataBaseSchema.IndexesCollection();
            DataBaseSchema.IndexeItem index = new DataBaseSchema.IndexeItem("IX_A", "T1", "COL", true);
            indexes.Add(index);
            // Assert.Same checks that the indexer returns the very instance that was added, not a
            // copy.
            Assert.Same(index, indexes[0]);
            DataBaseSchema.DataScriptCollection scripts = new DataBaseSchema.DataScriptCollection();
            DataBaseSchema.DataScriptItem script = new DataBaseSchema.DataScriptItem();
            scripts.Add(script);
            Assert.Same(script, scripts[0]);
        }

        [Fact]
        public void ReportOptionsRoundTripThroughOneLineOfXml()
        {
            ReportEnvironment.AllRepOpt op = new ReportEnvironment.AllRepOpt();
            // Arabic text is used to check that non-ASCII characters survive the XML round trip.
            op.m_NotesContain = "تسليم";
            op.m_BillToNum = 42;
            op.m_PlanGUID = Guid.NewGuid();
            string xml = ReportTemplate.XmlSerializeObject(op);
            Assert.StartsWith("<AllRepOpt", xml);
            // The XML is written as a single line with no newline characters.
            Assert.DoesNotContain("\n", xml);
            ReportEnvironment.AllRepOpt back = (ReportEnvironment.AllRepOpt)ReportTemplate.XmlDeserializeObject(xml, typeof(ReportEnvironment.AllRepOpt));
            Assert.Equal("تسليم", back.m_NotesContain);
            Assert.Equal(42, back.m_BillToNum);
            Assert.Equal(op.m_PlanGUID, back.m_PlanGUID);
            // Reading the XML as a different type throws InvalidOperationException instead of
            // returning a partly filled object.
            Assert.Throws<InvalidOperationException>(() => ReportTemplate.XmlDeserializeObject(xml, typeof(ReportEnvironment.ReportOption)));
        }

        // The currency as CurrencyDB.GetValueAsWord fills it from a Currency row with PartValue 100.
        private static string InWords(decimal amount)
        {
            CurrencyInfo c = new CurrencyInfo(CurrencyInfo.Currencies.Syria);
            c.IsCurrencyNameFeminine = true;
            c.Arabic1CurrencyName = "ليرة";
            c.Arabic2CurrencyName = "ليرتان";
            c.Arabic310CurrencyName = "ليرات";
            c.Arabic1199CurrencyName = "";
            c.Arabic1CurrencyPartName = "قرش";
            c.Arabic2CurrencyPartName = "قرشان";
            c.Arabic310CurrencyPartName = "قروش";
            c.Arabic1199CurrencyPartName = "قرشاً";
            c.IsCurrencyPartNameFeminine = false;
            // Gives the number of fraction digits from the part value: "100" has length 3, so
            // PartPrecision is 2.
            c.PartPrecision = (byte)(100.ToString().Length - 1);
            return new ToWord(amount, c).ConvertToArabic();
        }

        [Fact]
        public void CurrencyAmountInArabicWords()
        {
            Assert.Equal("ليرة واحدة", InWords(1));
            // 2.5 is read as 2 whole units and 50 parts, because the fraction is taken to
            // PartPrecision (2) digits.
            Assert.Equal("ليرتان و خمسون قرشاً", InWords(2.5m));
            Assert.Equal("خمس ليرات و ثلاثة قروش", InWords(5.03m));
            Assert.Equal("خمس عشرة ليرة", InWords(15));
            Assert.Equal("مئة و ثلاث ليرات", InWords(103));
            // With no whole units, only the part is said, using the singular part name.
            Assert.Equal("قرش واحد", InWords(0.01m));
            // 1.999 at two fraction digits rounds up to 2.00, so only the dual currency name set
            // above is expected, with no part.
            Assert.Equal("ليرتان", InWords(1.999m));
        }

        [Fact]
        public void DefaultTimeStatesTakeOneBitEach()
        {
            NewDatabase.NewDataBaseInfo info = new NewDatabase.NewDataBaseInfo();
            new DefaultConfegration2().fillTimeState(info);
            long seen = 0;
            for (int i = 0; i < info.defTimeStates.Count; i++)
            {
                long flag = info.defTimeStates[i].FlagValue;
                // flag & (flag - 1) is zero only when the flag has at most one bit set. The next
                // check, together with the running OR in seen, shows that no two states share a
                // bit.
                Assert.Equal(0, flag & (flag - 1));
                Assert.Equal(0, seen & flag);
                seen |= flag;
            }
            Assert.Equal(14, info.defTimeStates.Count);
            // The sixth default state (index 5) is hourly.
            Assert.Equal(DayHourlyDaily.Hourly, info.defTimeStates[5].HourlyDaily);
        }

        [Fact]
        public void SmtpTestGivesFalseWhenTheServerClosesWithoutAGreeting()
        {
            System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
                // The single accepted socket is closed at once, so the client sees the connection
                // end without any server greeting.
                listener.AcceptSocketAsync().ContinueWith(t => t.Result.Close());
                System.Threading.Tasks.Task<bool> test = System.Threading.Tasks.Task.Run(() => SmtpHelper.TestConnection("127.0.0.1", port));
                // The ten-second wait keeps a hanging probe from blocking the test run. The probe
                // is expected to report false rather than throw.
                Assert.True(test.Wait(10000));
                Assert.False(test.Result);
            }
            finally
            {
                // Stopping the listener frees the port even when an assertion fails.
                listener.Stop();
            }
        }
    }
}
