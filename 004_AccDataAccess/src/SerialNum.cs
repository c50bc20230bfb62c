/*
 * Looks up bill items carrying a given serial number through fnRated_Ext_Bi. It returns either the
 * single nearest bill in one direction relative to a current bill, or the full dated history of
 * the serial.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using DataAccess;

namespace AccDataAccess
{
    public class SerialNum : BaseClass 
    {
        /// <summary>
        /// Builds the SQL by direction. When isOutPut is true it returns the latest other bill with
        /// btDirection -1 dated on or before CurDate; otherwise it returns the earliest other bill
        /// with btDirection 1 dated on or after it. The current bill is excluded by its GUID, a
        /// null SN is matched as an empty string, and null is returned when no row matches.
        /// </summary>
        public static DataRow GetContractBillOfSerialNum(string SN, Guid curBillGUID, Guid CurrencyGUID, DateTime CurDate, bool isOutPut)
        {
            DataTable result = new DataTable();
            SqlDataAdapter da = new SqlDataAdapter();
            string sql = "";
            sql += "select top 1 ";
            sql += "bi.biRatedPrice, st.Name, bi.buFormatedNumber, bi.budate ";
            sql += "from ";
            sql += "serialNum as sn ";
            sql += "INNER JOIN (select * from fnRated_Ext_Bi(@CurrencyGUID)) as bi ON bi.biGUID = sn.ItemGUID ";
            // This is a LEFT JOIN, so a bill item with no matching store is still returned, with a
            // NULL store name.
            sql += "left join Store as st on st.guid = bi.bistoreGUID ";
            sql += "where ";
            sql += "sn.SN = @SN AND ";
            sql += "bi.buguid <> @BillGUID AND ";

            if (isOutPut)
            {
                sql += "bi.buDate <= @Date AND ";
                sql += "bi.btDirection = -1 ";
                sql += "order by bi.budate DESC";
            }
            else
            {
                sql += "bi.buDate >= @Date AND ";
                sql += "bi.btDirection = 1 ";
                sql += "order by bi.budate";
            }

            da.SelectCommand = new SqlCommand(sql, (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.Text;
            da.SelectCommand.Parameters.Clear();
            da.SelectCommand.Parameters.Add(new SqlParameter("@SN", SN == null ? "" : SN));
            da.SelectCommand.Parameters.Add(new SqlParameter("@BillGUID", curBillGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", CurrencyGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@Date", CurDate));

            da.Fill(result);
            if (result.Rows.Count > 0)
                return result.Rows[0];
            else
                return null;
        }

        /// <summary>
        /// Returns every item for the serial dated up to toDate, oldest first. It keeps only bill
        /// types whose btPostOptions has its lowest bit set and items whose store exists. The table
        /// is empty, not null, when nothing matches.
        /// </summary>
        public static DataTable GetInfoAboutSerialNum(string SN, DateTime toDate)
        {
            DataTable result = new DataTable();
            SqlDataAdapter da = new SqlDataAdapter();
            string sql = "";
            sql += @"
select  
    bi.btDirection as Direction, bi.buGUID, bi.BtGUID, bi.BtName, st.Name, bi.buFormatedNumber, bi.budate
    , bi.mtGUID, bi.mtCode, bi.mtName
    , sn.Color, sn.Size, sn.Description
    , mtUnit2,  mtUnit2NotLinqFact, mtUnit2Val
from
    serialNum as sn
    INNER JOIN (select * from fnRated_Ext_Bi(0x00)) as bi ON bi.biGUID = sn.ItemGUID
    INNER JOIN Store as st on st.guid = bi.bistoreGUID
where
    sn.SN = @SN AND
    bi.buDate <= @toDate AND
    (bi.btPostOptions & 1) <> 0
order by bi.budate
";
            da.SelectCommand = new SqlCommand(sql, (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.Text;
            da.SelectCommand.Parameters.Add(new SqlParameter("@SN", SN));
            da.SelectCommand.Parameters.Add(new SqlParameter("@ToDate", toDate));
            da.Fill(result);

            return result;
        }

    }
}
