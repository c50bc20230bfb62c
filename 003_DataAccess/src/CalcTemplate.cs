/*
 * Builds a five-column DataTable (GUID, Number, Name, LatinName, Code) and fills it from an Oracle
 * data reader. GetTableSchema only defines the empty shape, named by DbConst.Tables.TimeState.
 * GetTable calls it and then copies every remaining reader row into it, taking the reader's Num
 * column as Number.
 */
using System;
using System.Data;
using System.Data.OracleClient;

namespace DataAccess
{
    public class CalcTemplate : BaseClass
    {
        public CalcTemplate()
        {
        }

        public static DataTable GetTableSchema()
        {
            DataTable DataTbl = new DataTable(DbConst.Tables.TimeState);

            DataColumn Col = new DataColumn("GUID", Type.GetType("System.Guid"));
            DataTbl.Columns.Add(Col);
            Col = new DataColumn("Number", Type.GetType("System.Int32"));
            DataTbl.Columns.Add(Col);
            Col = new DataColumn("Name", Type.GetType("System.String"));
            DataTbl.Columns.Add(Col);
            Col = new DataColumn("LatinName", Type.GetType("System.String"));
            DataTbl.Columns.Add(Col);
            Col = new DataColumn("Code", Type.GetType("System.String"));
            DataTbl.Columns.Add(Col);

            return DataTbl;
        }

        public static DataTable GetTable(OracleDataReader odr)
        {
            DataTable DataTbl = GetTableSchema();

            // Reads forward until the reader is exhausted, and leaves the reader for the caller to
            // close.
            while (odr.Read())
            {
                DataRow DR = DataTbl.NewRow();
                // The GUID column arrives as raw bytes. The Guid constructor needs exactly 16 of
                // them and throws otherwise, and a DBNull value fails the cast.
                DR["GUID"] = new Guid((byte[])odr["GUID"]);
                DR["Number"] = odr["Num"];
                DR["Name"] = odr["Name"];
                DR["LatinName"] = odr["LatinName"];
                DR["Code"] = odr["Code"];

                DataTbl.Rows.Add(DR);
            }
            return DataTbl;
        }

    }
}
