/*
 * Keeps the database rows that link coupon designs and print styles to their owners. One method
 * deletes the CouponDesign rows of a report template and type. Another replaces all the
 * BillTypePrintStyle rows of a bill type: it deletes them, then inserts one row for each entry of
 * a caller-supplied table. Each method gets its connection from the base class, and database
 * errors reach the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataAccess;
using static DataAccess.BaseClass;
using System.Xml.XPath;
using Newtonsoft.Json;

namespace AccDataAccess
{
    public class CouponDesData : DataAccess.BaseClass
    {
        /// <summary>
        /// Deletes every CouponDesign row that matches both the template id and the type. Returns
        /// true once the statement completes; on failure the command is disposed in finally and the
        /// exception is rethrown.
        /// </summary>
        public static bool DeleteCouponDesOfParent(Guid parentGUID, int type)
        {
            SqlConnection conn = (SqlConnection)GetConnection();
            SqlCommand command = new SqlCommand("Delete CouponDesign Where ReportTemplateId = @parentGUID AND Type = @Type", conn);
            command.CommandType = CommandType.Text;
            command.Parameters.Clear();
            command.Parameters.Add("@ParentGUID", SqlDbType.UniqueIdentifier).Value = parentGUID;
            command.Parameters.Add("@Type", SqlDbType.Int).Value = type;
            try
            {
                command.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                string x = ex.Message;
                throw ex;

            }
            finally
            {
                command.Dispose();
            }
        }

        public static DataTable GetPrintStylesOfBillType(Guid billTypeGUID)
        {
            return null;
        }


        /// <summary>
        /// The delete runs first, then each DataRow is inserted through the same command object, so
        /// an empty table leaves the bill type with no print styles. No transaction is opened, so
        /// each statement commits on its own, and the method returns true only after the last
        /// insert.
        /// </summary>
        public static bool SavePrintStylesOfBillType(DataTable printStyle, Guid BillTypeGUID)
        {

            SqlConnection conn = (SqlConnection)GetConnection();
            string sql = "DELETE BillTypePrintStyle WHERE [BillTypeGUID] = @BillTypeGUID";
            SqlCommand command = new SqlCommand(sql, conn);
            command.CommandType = CommandType.Text;
            command.Parameters.Add("@BillTypeGUID", SqlDbType.UniqueIdentifier).Value = BillTypeGUID;
            command.ExecuteNonQuery();
            foreach (DataRow row in printStyle.Rows)
            {
                sql = "Insert into BillTypePrintStyle(BillTypeGUID, PrintStyleGUID, IsDefault, IsSelected) SELECT @BillTypeGUID, @PrintStyleGUID, @IsDefault, @IsSelected";
                command.CommandText = sql;
                // Clear is needed because the command still holds the previous statement's
                // parameters. Each row must carry GUID, isDefault and isSelected columns.
                command.Parameters.Clear();
                command.Parameters.Add("@BillTypeGUID", SqlDbType.UniqueIdentifier).Value = BillTypeGUID;
                command.Parameters.Add("@PrintStyleGUID", SqlDbType.UniqueIdentifier).Value = row["GUID"];
                command.Parameters.Add("@isDefault", SqlDbType.Int).Value = row["isDefault"];
                command.Parameters.Add("@isSelected", SqlDbType.Int).Value = row["isSelected"];
                command.ExecuteNonQuery();

            }

            return true;

        }
    }
}
