/*
 * Replaces a FormatStyle row by deleting the row with the DataRow's GUID and inserting the row's
 * ten values. One command object runs both statements on the connection from GetConnection.
 */
using System.Data;
using System.Data.SqlClient;

namespace DataAccess
{
    public class FormatStyleData : BaseClass
    {
        public static void SaveFormatStyle(DataRow r)
        {
            SqlConnection cnn = (SqlConnection)DataAccess.BaseClass.GetConnection();
            SqlCommand cmd = new SqlCommand("DELETE FormatStyle WHERE [GUID] = @GUID", cnn);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = r["GUID"];
            cmd.ExecuteNonQuery();

            // The same command is reused, so the delete's @GUID is cleared and added again, typed
            // as uniqueidentifier. The other values go in untyped and are matched by name to the
            // placeholders.
            cmd.CommandText =
                "insert into FormatStyle(GUID, Name, Font, ValueFormat, TextAlign, Border, BorderColor, BorderWidth, BackColor, ForeColor) " +
                "select @GUID, @Name, @Font, @ValueFormat, @TextAlign, @Border, @BorderColor, @BorderWidth, @BackColor, @ForeColor";
            cmd.Parameters.Clear();
            cmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = r["GUID"];

            cmd.Parameters.Add(new SqlParameter("Name", r["Name"]));
            cmd.Parameters.Add(new SqlParameter("Font", r["Font"]));
            cmd.Parameters.Add(new SqlParameter("ValueFormat", r["ValueFormat"]));
            cmd.Parameters.Add(new SqlParameter("TextAlign", r["TextAlign"]));
            cmd.Parameters.Add(new SqlParameter("Border", r["Border"]));
            cmd.Parameters.Add(new SqlParameter("BorderColor", r["BorderColor"]));
            cmd.Parameters.Add(new SqlParameter("BorderWidth", r["BorderWidth"]));
            cmd.Parameters.Add(new SqlParameter("BackColor", r["BackColor"]));
            cmd.Parameters.Add(new SqlParameter("ForeColor", r["ForeColor"]));
            cmd.ExecuteNonQuery();
        }
    }
}
