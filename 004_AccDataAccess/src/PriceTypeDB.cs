/*
 * Saves and reads price types in SQL Server and looks up a material's price under a chosen price
 * type. UpdateInsertCard sends one row's fields to a stored procedure. GetPriceTypeList loads the
 * whole PriceType table. GetPriceTypeValueOfMat returns one price, scaled to the material's second
 * and third units. Each method gets its own connection from the inherited GetConnection, and the
 * methods share no state.
 */
using DataAccess;
using System;
using System.Data;
using System.Data.SqlClient;

namespace AccDataAccess
{
    public class PriceTypeDB:BaseClass
    {
        /// <summary>
        /// Sends the row's GUID, Code, Name, LatinName and Options to prcPriceType_UpdateInsert and
        /// returns the row's own GUID. Errors are rethrown, so the Guid.Empty set in the catch
        /// never reaches a caller.
        /// </summary>
        public static Guid UpdateInsertCard(DataRow r)
        {
            Guid result;

            SqlConnection _Conn = (SqlConnection)GetConnection();
            SqlCommand _Cmd = new SqlCommand("prcPriceType_UpdateInsert", _Conn);
            _Cmd.CommandType = CommandType.StoredProcedure;
           

            _Cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldGUID];
            // Number is always sent as 0, whatever the row holds.
            _Cmd.Parameters.AddWithValue("@Number", 0);
            _Cmd.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = r[DbConst.Fields.FldCode];
            _Cmd.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = r[DbConst.Fields.FldName];
            _Cmd.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = r[DbConst.Fields.FldLatinName];
            _Cmd.Parameters.AddWithValue("@Options", r["Options"]);
            try
            {
                _Cmd.ExecuteNonQuery();
                result = (Guid)r[DbConst.Fields.FldGUID];
            }
            catch (Exception ex)
            {
                string err = ex.Message;
                result = Guid.Empty;
                throw ex;
            }

            return result;
        }

        /// <summary>
        /// Pairs a GUID with a name and number; ToString returns Name, so the item's text form is
        /// its name.
        /// </summary>
        public class PriceTypeItem
        {
            public Guid GUDI = Guid.Empty;
            public string Name = "";
            public int number = 0;

            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Fills a table named PriceType with every column, with rows ordered by Number.
        /// </summary>
        public static DataTable GetPriceTypeList()
        {
            DataTable dt = new DataTable("PriceType");
            SqlConnection _Conn = (SqlConnection)GetConnection();

            string strSQL = "SELECT * FROM PriceType ORDER By Number"; 

            SqlCommand _Cmd = new SqlCommand(strSQL, _Conn);
            _Cmd.CommandType = CommandType.Text;
            SqlDataAdapter _Adapter = new SqlDataAdapter();
            _Adapter.SelectCommand = _Cmd;
            _Adapter.Fill(dt);

            return dt;
        }

        public static DataRow GetPriceTypeValueOfMat(Guid matGUID, Guid priceTypeGUID)
        {
            DataTable dt = new DataTable("MatPrice");
            SqlConnection _Conn = (SqlConnection)GetConnection();


            // PU2 and PU3 multiply the price by the material's Unit2Val and Unit3Val, and a zero
            // factor gives 0. For example, Value 10 with Unit2Val 12 gives PU2 = 120, and Unit3Val
            // 0 gives PU3 = 0.
            string strSQL =
            @"
--declare @PriceTypeGUID uniqueidentifier
--set @PriceTypeGUID = '6C05F78A-D6BD-4370-AB7B-04E1D784583C'
--declare @MatGUID uniqueidentifier
--set @MatGUID = '11777A61-8E66-4E2D-B6F4-2E9FEF27733E'

select 
Value as PU1, 
case mt.unit2Val when 0 then 0 else Value * mt.Unit2Val end as PU2,
case mt.unit3Val when 0 then 0 else Value * mt.Unit3Val end as PU3
from MatPrice as mp inner join Material as mt on mt.guid = mp.MatGUID
where 
	MatGUID = @MatGUID
	AND
	PriceTypeGUID = @PriceTypeGUID
"; 

            SqlCommand _Cmd = new SqlCommand(strSQL, _Conn);
            _Cmd.CommandType = CommandType.Text;
            SqlDataAdapter _Adapter = new SqlDataAdapter();
            _Adapter.SelectCommand = _Cmd;
            _Cmd.Parameters.AddWithValue("@MatGUID", matGUID);
            _Cmd.Parameters.AddWithValue("@PriceTypeGUID", priceTypeGUID);
            _Adapter.Fill(dt);

            // Only the first matching row is returned; null means the material has no price under
            // that price type.
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0];
            }

            return null;
        }
    }
}
