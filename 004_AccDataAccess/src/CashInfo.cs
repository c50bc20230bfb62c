/*
 * Reads and rewrites the cash-account setup of users, and builds a balance list for the current
 * user's cash accounts. Get_CashAccListBalance runs one SQL batch whose parameters come from
 * BaseClass.GetCurrentUserInfo, and it opens its own connection from BaseClass.connectionString.
 * GetCashInfoOfUser and SaveUserCashInfo read and replace one user's UserCashInfo rows on the
 * connection from BaseClass.GetConnection. SaveUserCashInfo numbers the rows from 1, so
 * GetCashInfoOfUser returns them in the order they were saved.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataAccess;

namespace AccDataAccess
{
    public class CashInfo : BaseClass
    {
        public static DataTable Get_CashAccListBalance()
        {
            string sqlText = @"
--DECLARE @UserFlag bigint
--DECLARE @IsAdmin bit
--DECLARE @UserGUID UNIQUEIDENTIFIER
--DECLARE @AllRec bit
--set @UserGUID = '95DB63B2-2748-41D9-94AD-B9FBCCCAF288'
--set @IsAdmin = 1


declare @CurrencyGUID UNIQUEIDENTIFIER
set @CurrencyGUID = 0x00

create table #Acc( 
		GUID	[UNIQUEIDENTIFIER]
) 


----------------------

if (@IsAdmin <> 0 OR @AllRec <> 0)
begin
	insert into #Acc 
	select 
	distinct
		 ObjGUID
	from 
		Usercashinfo
	where UserGUID = @UserGUID

	--select @@RowCount
end
else
begin
	insert into #Acc 
	select 
	distinct
		 ObjGUID
	from 
		Usercashinfo as i
		INNER JOIN Security AS s ON s.GUID = i.ObjGUID  AND s.BrowseFlag & @UserFlag <> 0
	where UserGUID = @UserGUID

	--select @@RowCount

end

----------------------

if(NOT exists(select top 1 GUID from #Acc))
begin
	--select 1
	if (@IsAdmin <> 0 OR @AllRec <> 0)
	begin
		insert into #Acc 
		select
		distinct
			DefCashAccGUID 
		from 
			BillType as bt

		insert into #Acc 
		select 
		distinct
			DefAccGUID
		from 
			EntryType as bt
	end
	else
	begin
		insert into #Acc 
		select
		distinct
			DefCashAccGUID 
		from 
			BillType as bt
			INNER JOIN Security AS s ON s.GUID = bt.DefCashAccGUID  AND s.BrowseFlag & @UserFlag <> 0

		insert into #Acc 
		select 
		distinct
			DefAccGUID
		from 
			EntryType as bt
			INNER JOIN Security AS s ON s.GUID = bt.DefAccGUID AND s.BrowseFlag & @UserFlag <> 0
	end
end

create table #Result( 
		AccGUID UNIQUEIDENTIFIER,
		Code varchar(250)		collate Arabic_Ci_AS,
		Name varchar(250)		collate Arabic_Ci_AS,
		LatinName varchar(250)		collate Arabic_Ci_AS,
		OldBalance float,
		Debit float,
		Credit float,
		Balance float,
)



insert into #Result
select
Distinct
		acc.GUID ,
		ac.Code,
		ac.Name,
		ac.LatinName,
		0.00,
		0.00,
		0.00,
		0.00
FROM
		Account as ac
		inner join #Acc as acc on acc.GUID	= ac.GUID

---------------------------------------------
declare @ToDay datetime
set @ToDay = CAST( GETDATE() AS Date )
---------------------------------------------
update r 
set
	OldBalance = en.Debit - en.Credit
from
	#Result as r
	inner join
(
select
	ac.GUID
	,
	sum(
		ed.edRatedDebit
	)
	as Debit
	,
	sum(
		ed.edRatedCredit
	)
	as Credit
FROM
		(select * from [fnRated_Ext_Ed](@CurrencyGUID)) as ed
		inner join Account as ac on ac.GUID = ed.edAccountGUID
		inner join #Acc as acc on acc.GUID	= ac.GUID
where
	ed.enDate < @ToDay
Group by
	ac.GUID

) as en on en.GUID = r.AccGUID
---------------------------------------------
---------------------------------------------
update r 
set
	Debit = en.Debit, Credit = en.Credit
from
	#Result as r
	inner join
(
select
	ed.edAccountGUID as GUID
	,
	sum(
		ed.edRatedDebit
	)
	as Debit
	,
	sum(
		ed.edRatedCredit
	)
	as Credit
FROM
		(select * from [fnRated_Ext_Ed](@CurrencyGUID)) as ed
		inner join #Acc as acc on acc.GUID	= ed.edAccountGUID
where
	ed.enDate >= @ToDay
Group by
	ed.edAccountGUID
) as en on en.GUID = r.AccGUID
---------------------------------------------
update #Result set 
Balance = ISNULL(oldBalance, 0.00) + ISNULL(Debit, 0.00) - ISNULL(Credit, 0.00)



select * from #Result Order By Len(Code), Code

drop TABLE #Acc
drop TABLE #result          
           
";

            SqlConnection cn = new SqlConnection(BaseClass.connectionString);
            SqlDataAdapter adap = new SqlDataAdapter(sqlText, cn);
            // Zero removes the command time limit, so the batch may run as long as the server
            // needs.
            adap.SelectCommand.CommandTimeout = 0;

            // These names must match the variables the batch reads. The DECLARE lines for them are
            // commented out inside the SQL, so these parameters are the only definitions.
            adap.SelectCommand.Parameters.Add(new SqlParameter("@IsAdmin", BaseClass.GetCurrentUserInfo().m_Admin));
            adap.SelectCommand.Parameters.Add(new SqlParameter("@AllRec",  BaseClass.GetCurrentUserInfo().m_AllRec));
            adap.SelectCommand.Parameters.Add(new SqlParameter("@UserFlag", BaseClass.GetCurrentUserInfo().m_Flag));
            adap.SelectCommand.Parameters.Add(new SqlParameter("@UserGUID", BaseClass.GetCurrentUserInfo().m_Guid));

            DataTable dt = new DataTable();
            // Only the final SELECT from #Result returns rows, so the table gets one row per
            // account with the eight #Result columns.
            adap.Fill(dt);
            cn.Close();

            return dt;
        }

        /// <summary>
        /// The inner join with Account drops UserCashInfo rows whose ObjGUID has no account.
        /// Results come back by Number, the 1-based order that SaveUserCashInfo writes.
        /// </summary>
        public static DataTable GetCashInfoOfUser(Guid userGUID)
        {
            DataTable tbl = new DataTable("UserCashInfo");
            SqlDataAdapter sqlAdapt = new SqlDataAdapter("", (SqlConnection)BaseClass.GetConnection());
            sqlAdapt.SelectCommand.CommandType = CommandType.Text;
            sqlAdapt.SelectCommand.CommandText = @"
select 
	i.*
	, ac.Code as AccCode
	, ac.Name as AccName
	, ac.LatinName as AccLatinName
from 
	UserCashInfo as i
	inner join Account as ac on ac.GUID = i.ObjGUID
where UserGUID = @UserGUID order by i.Number
";
            sqlAdapt.SelectCommand.Parameters.Add(new SqlParameter("@UserGUID", userGUID));
            try 
            { 
                sqlAdapt.Fill(tbl);
                return tbl;
            }
            catch (SqlException ex) { throw ex; }
            
        }

        public static void SaveUserCashInfo(Guid userGUID, DataTable posConfigTbl)
        {
            //	Deletes the user's cash configuration, then saves the given rows
            SqlCommand cmd = new SqlCommand("delete UserCashInfo WHERE UserGUID = @UserGUID", (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.Add(new SqlParameter("@UserGUID", userGUID));
            try
            {
                cmd.ExecuteNonQuery();

                int number = 0;

                // Rows are numbered 1, 2, 3 in table order. Each row gets a fresh GUID, ObjType 0,
                // and its own GUID column as ObjGUID. An empty table leaves the user with no
                // entries after the delete.
                foreach (DataRow r in posConfigTbl.Rows)
                {
                    number = number + 1;
                    cmd.CommandText = "insert into UserCashInfo(GUID, UserGUID, Number, ObjType, ObjGUID) select	@GUID, @UserGUID, @Number, @ObjType, @ObjGUID";

                    int objType = 0;
                    // The command still holds the delete's @UserGUID parameter and the previous
                    // row's values, so they are cleared first; adding them again without clearing
                    // would duplicate the names.
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(new SqlParameter("@GUID", Guid.NewGuid()));
                    cmd.Parameters.Add(new SqlParameter("@UserGUID", userGUID));
                    cmd.Parameters.Add(new SqlParameter("@Number", number));
                    cmd.Parameters.Add(new SqlParameter("@ObjType", objType));
                    cmd.Parameters.Add(new SqlParameter("@ObjGUID", r["GUID"]));
                    cmd.ExecuteNonQuery();

                }
            }
            catch (SqlException ex) { throw ex; }
            
        }
    }
}
