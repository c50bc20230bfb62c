/*
 * Reads and writes branch rows and builds bill-total summaries over a SQL Server database, using
 * the shared connection from BaseClass or one supplied by the caller. The list query and the two
 * helpers at the start and end work differently: the list query filters by the current user's
 * admin and all-records flags and group membership, while the helpers read only the in-memory
 * branch table in CashingData.m_Branch, so their results depend on whatever that cache holds. The
 * bill summaries sum Total, TotalDisc and TotalExtra per bill type name, with a net column of
 * Total minus discount plus extra. Inserts and updates go through one batch that also assigns a
 * free branch number.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using DataAccess;
using static DataAccess.CashingData;

namespace AccDataAccess
{
    public class BranchData : BaseClass
    {
        #region User Functions

        #region GetBranchLis

        #region Functions Used DataBrowsing Functions

        /// <summary>
        /// Builds a parenthesised, quoted list of every cached branch GUID for use after an IN in a
        /// WHERE clause; two rows give "('g1','g2')", and an empty cache gives "" rather than "()",
        /// so callers must check for an empty result before appending it.
        /// </summary>
        public static string GetBranchesStringFofWhere()
        {
            string sBranches = "";
            foreach (DataRow r in CashingData.m_Branch.Rows)
            {
                Guid guid = (Guid)r["GUID"];

                sBranches += "'" + guid.ToString() + "',";
            }
            // Each GUID is written with a trailing comma, so the last one is trimmed here before
            // the brackets are added.
            sBranches = sBranches.TrimEnd(',');
            if (sBranches != "")
            {
                sBranches = "(" + sBranches + ")";
            }

            return sBranches;
        }
        #endregion

        //Description: Returns a DataTable of Branch cards and Its related fields.
        #region GetBranchList
        //Created: 15 - 8 - 2016
        //Return:*** A DataTable 
        public static DataTable GetBranchList()
        {
            SqlConnection conn = (SqlConnection)DataAccess.BaseClass.GetConnection();
            SqlDataAdapter da = new SqlDataAdapter("", conn);
            // Admins and users with the all-records flag see every branch. Other users see only
            // branches whose GUID appears as empGUID on Users rows whose GUID is one of the user's
            // group GUIDs in usergroup.
            if(DataAccess.BaseClass.GetCurrentUserInfo().m_Admin || DataAccess.BaseClass.GetCurrentUserInfo().m_AllRec)
            {
                da.SelectCommand.CommandText = @"select * from Branch order by number";
            }
            else
            {
                da.SelectCommand.CommandText = @"
select * from Branch where guid in 
(
	select empGUID from Users where guid in 
	(
		select GroupGUID from usergroup where userGUID = @userGUID
	)
)
order by Number
";
            }
            // The parameter is added on both paths, and the unfiltered query simply does not
            // reference it.
            da.SelectCommand.Parameters.AddWithValue("@userGUID", DataAccess.BaseClass.GetCurrentUserInfo().m_Guid);
            DataTable ds = new DataTable();
            da.Fill(ds);
            return ds;
        }

        /// <summary>
        /// Runs the same query as GetBranchList on a connection owned by the caller, so the caller
        /// controls which database is read and how long the connection stays open.
        /// </summary>
        public static DataTable GetBranchList_UsingCustomConn(SqlConnection CustomConn)
        {
            SqlConnection conn = CustomConn;
            SqlDataAdapter da = new SqlDataAdapter("", conn);
            if (DataAccess.BaseClass.GetCurrentUserInfo().m_Admin || DataAccess.BaseClass.GetCurrentUserInfo().m_AllRec)
            {
                da.SelectCommand.CommandText = @"select * from Branch order by number";
            }
            else
            {
                da.SelectCommand.CommandText = @"
select * from Branch where guid in 
(
	select empGUID from Users where guid in 
	(
		select GroupGUID from usergroup where userGUID = @userGUID
	)
)
order by Number
";
            }
            da.SelectCommand.Parameters.AddWithValue("@userGUID", DataAccess.BaseClass.GetCurrentUserInfo().m_Guid);
            DataTable ds = new DataTable();
            da.Fill(ds);
            return ds;
        }
        #endregion

        //Description: Returns bill totals grouped by bill type.
        #region GetBillTotalsInfo
        //Created: 15 - 8 - 2016
        //Return:*** A DataTable 
        public static DataTable GetBillTotalsInfo()
        {
            SqlConnection conn = (SqlConnection)DataAccess.BaseClass.GetConnection();
            SqlDataAdapter da = new SqlDataAdapter("", conn);
            // The inner join leaves out bill types that have no bills. Grouping by name merges
            // bill types that share a name.
            da.SelectCommand.CommandText = @"
select bt.Name as Name, sum(bu.Total)as Value , sum(bu.TotalDisc) as Disc, sum(bu.TotalExtra) as Extra,
sum(bu.Total - bu.TotalDisc + bu.TotalExtra) as total
From
    BillType as bt
	INNER JOIN Bill as bu on bu.TypeGUID = bt.GUID
group by bt.Name;

";

            DataTable ds = new DataTable();
            da.Fill(ds);
            return ds;
        }
        #endregion

        //Description: Returns a Dataset of Branch cards and Its related fields.
        #region GetBillInfo
        //Created: 15 - 8 - 2016
        //Return:*** A DataSet 
        public static DataSet GetBranchInfo(Guid BeanchGUID)
        {
            SqlConnection conn = (SqlConnection)DataAccess.BaseClass.GetConnection();
            // The batch returns five result sets, and Fill stores them in order as separate
            // tables. They are the branch's per-type totals for all time, for the current month
            // and for the previous month, then the latest Repl2_Sync row for the branch by
            // EndDate, then the branch row itself.
            SqlDataAdapter da = new SqlDataAdapter("", conn)
            {
                SelectCommand =
                {
                    CommandText = 
@"
select bt.Name as Name, sum(bu.Total)as Value , sum(bu.TotalDisc) as Disc, sum(bu.TotalExtra) as Extra,
sum(bu.Total - bu.TotalDisc + bu.TotalExtra) as total
From
    BillType as bt
	INNER JOIN Bill as bu on bu.TypeGUID = bt.GUID
where bu.BranchGUID = @BranchGUID
group by bt.Name;



select bt.Name as Name, sum(bu.Total)as Value , sum(bu.TotalDisc) as Disc, sum(bu.TotalExtra) as Extra,
sum(bu.Total - bu.TotalDisc + bu.TotalExtra) as total
From
    BillType as bt
	INNER JOIN Bill as bu on bu.TypeGUID = bt.GUID
where bu.BranchGUID = @BranchGUID and bu.Date Between @FirstDayOfMonth and @LastDayOfMonth
group by bt.Name;





select bt.Name as Name, sum(bu.Total)as Value , sum(bu.TotalDisc) as Disc, sum(bu.TotalExtra) as Extra,
sum(bu.Total - bu.TotalDisc + bu.TotalExtra) as total
From
    BillType as bt
	INNER JOIN Bill as bu on bu.TypeGUID = bt.GUID
where bu.BranchGUID = @BranchGUID and bu.Date Between @FirstDayOfPrevMonth and @LastDayOfPrevMonth
group by bt.Name;



select top 1 * from 
Repl2_Sync as sy
inner join Branch as b on b.GUID = sy.BranchGUID
where branchGUID = @BranchGUID 
order by EndDate desc

select * from Branch where GUID = @BranchGUID 
"
                }
            };

            da.SelectCommand.Parameters.AddWithValue("@BranchGUID", BeanchGUID);

            DateTime dtNow = DateTime.Now;
            DateTime dtFirstDayOfMonth = new DateTime(dtNow.Year, dtNow.Month, 1);
            // With the current time in March, this gives 1 March; adding a month gives 1 April,
            // and stepping back one day gives 31 March. Month lengths and leap years are therefore
            // handled by DateTime.
            DateTime dtLastDayOfMonth = dtFirstDayOfMonth.AddMonths(1).AddDays(-1);

            da.SelectCommand.Parameters.AddWithValue("@FirstDayOfMonth", dtFirstDayOfMonth);
            da.SelectCommand.Parameters.AddWithValue("@LastDayOfMonth", dtLastDayOfMonth);

            // The day before the first of this month is the last day of the previous month, which
            // is the end of February for March. Its year and month then give the first day of that
            // month, so a January run rolls back into December of the previous year.
            DateTime dtLastDayOfPrevMonth = dtFirstDayOfMonth.AddDays(-1);
            DateTime dtFirstDayOfPrevMonth = new DateTime(dtLastDayOfPrevMonth.Year, dtLastDayOfPrevMonth.Month, 1);

            da.SelectCommand.Parameters.AddWithValue("@FirstDayOfPrevMonth", dtFirstDayOfPrevMonth);
            da.SelectCommand.Parameters.AddWithValue("@LastDayOfPrevMonth", dtLastDayOfPrevMonth);


            DataSet ds = new DataSet();
            da.Fill(ds);
            return ds;
        }

        /// <summary>
        /// Same layout as the first three result sets of GetBranchInfo, but across all branches,
        /// with no sync or branch tables.
        /// </summary>
        public static DataSet GetBillInfo()
        {
            SqlConnection conn = (SqlConnection)DataAccess.BaseClass.GetConnection();
            SqlDataAdapter da = new SqlDataAdapter("", conn)
            {
                SelectCommand =
                {
                    CommandText = 
@"
select bt.Name as Name, sum(bu.Total)as Value , sum(bu.TotalDisc) as Disc, sum(bu.TotalExtra) as Extra,
sum(bu.Total - bu.TotalDisc + bu.TotalExtra) as total
From
    BillType as bt
	INNER JOIN Bill as bu on bu.TypeGUID = bt.GUID
group by bt.Name;



select bt.Name as Name, sum(bu.Total)as Value , sum(bu.TotalDisc) as Disc, sum(bu.TotalExtra) as Extra,
sum(bu.Total - bu.TotalDisc + bu.TotalExtra) as total
From
    BillType as bt
	INNER JOIN Bill as bu on bu.TypeGUID = bt.GUID
where bu.Date Between @FirstDayOfMonth and @LastDayOfMonth
group by bt.Name;


select bt.Name as Name, sum(bu.Total)as Value , sum(bu.TotalDisc) as Disc, sum(bu.TotalExtra) as Extra,
sum(bu.Total - bu.TotalDisc + bu.TotalExtra) as total
From
    BillType as bt
	INNER JOIN Bill as bu on bu.TypeGUID = bt.GUID
where bu.Date Between @FirstDayOfPrevMonth and @LastDayOfPrevMonth
group by bt.Name;


"
                }
            };

            DateTime dtNow = DateTime.Now;
            DateTime dtFirstDayOfMonth = new DateTime(dtNow.Year, dtNow.Month, 1);
            DateTime dtLastDayOfMonth = dtFirstDayOfMonth.AddMonths(1).AddDays(-1);

            da.SelectCommand.Parameters.AddWithValue("@FirstDayOfMonth", dtFirstDayOfMonth);
            da.SelectCommand.Parameters.AddWithValue("@LastDayOfMonth", dtLastDayOfMonth);

            DateTime dtLastDayOfPrevMonth = dtFirstDayOfMonth.AddDays(-1);
            DateTime dtFirstDayOfPrevMonth = new DateTime(dtLastDayOfPrevMonth.Year, dtLastDayOfPrevMonth.Month, 1);

            da.SelectCommand.Parameters.AddWithValue("@FirstDayOfPrevMonth", dtFirstDayOfPrevMonth);
            da.SelectCommand.Parameters.AddWithValue("@LastDayOfPrevMonth", dtLastDayOfPrevMonth);


            DataSet ds = new DataSet();
            da.Fill(ds);
            return ds;
        }
        #endregion

        #endregion

        #region UploadInsertBranch
        /// <summary>
        /// Inserts the row if its GUID is absent, otherwise updates Number, Name and Code only.
        /// Options and FullSubscription are written only on insert. The returned GUID is the row's
        /// own value, and there is no transaction around the batch.
        /// </summary>
        public static Guid UpdateInsertBranch(DataRow r)
        {
            SqlConnection conn = (SqlConnection)DataAccess.BaseClass.GetConnection();
            SqlCommand cmd = new SqlCommand("", conn)
            {
                CommandText =
@"
	SET NOCOUNT ON
	SET @Number = ISNULL(@Number, 0)
	if (NOT EXISTS(SELECT TOP 1 Number FROM Branch))
	SET @Number = 1
	if ((EXISTS (SELECT Number FROM Branch WHERE GUID <> @GUID AND Number = @Number)) OR (@Number <= 0 ))
		SELECT @Number = Max(Number) + 1 FROM Branch
	if EXISTS (SELECT GUID FROM Branch WHERE GUID = @GUID )
	begin
		UPDATE Branch
		SET
			Number = @Number,
			[Name] = @Name,
			Code = @Code

		WHERE
			GUID = @GUID
			
	end
	else
	begin
		INSERT INTO Branch(GUID, Number, Name, Code, Options, FullSubscription)
		VALUES
		(
			@GUID,
			@Number,
			@Name,
			@Code,
            @Options,
            @FullSubscription
		)
	end
"
            };
            cmd.Parameters.AddWithValue("@GUID", (Guid)r["GUID"]);
            // A DBNull in GUID, Number, Code or Name makes these casts throw before the command
            // runs.
            cmd.Parameters.AddWithValue("@Number", (Int32)r["Number"]);
            cmd.Parameters.AddWithValue("@Code", (string)r["Code"]);
            cmd.Parameters.AddWithValue("@Name", (string)r["Name"]);
            // Missing Options default to 0 and a missing FullSubscription to 2; both are only used
            // by the INSERT branch.
            cmd.Parameters.AddWithValue("@Options", r.IsNull("Options") ? 0 : (Int64)r["Options"]);
            cmd.Parameters.AddWithValue("@FullSubscription", r.IsNull("FullSubscription") ? 2 : (Int64)r["FullSubscription"]);
            cmd.ExecuteNonQuery();

            return (Guid)r["GUID"];
        }
        #endregion

        /// <summary>
        /// Scans the cached branch table and returns the Name of the first row whose GUID matches,
        /// or an empty string when none does.
        /// </summary>
        public static string GetBrancheOfGUID_FromCash(Guid branchGUID)
        {
            foreach(DataRow r in CashingData.m_Branch.Rows)
            {
                if ((Guid)r["GUID"] == branchGUID)
                {
                    return (string)r["Name"];
                }
            }

            return "";
        }


        #endregion
    }
}
