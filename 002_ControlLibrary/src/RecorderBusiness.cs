using System;
using System.Data;
using System.Data.SqlClient;
using DataAccess;

namespace ControlLibrary
{
	/// <summary>
	/// Clock readings (rows of Readers) written from the business side.
	/// </summary>
	public class RecorderBusiness
	{
		/// <summary>
		/// One clock reading; AttendanceResultSheet uses it to add a manual in or out.
		/// </summary>
		public class TReader
		{
			public Guid GUID;
			public Guid FileGUID;
			public Guid EmpHourWorkGUID;
			public int Number;
			public string CardNum = "";
			public DateTime DateTime;
			public int Direction;
			public int RecorderNum;
			public int IsUsed;
			public int IsDeleted;
			public int IsManual;
			public Guid UserGUID;

			/// <summary>
			/// Inserts the reading, or revives a deleted reading of the same card at the same
			/// second. Returns its GUID, or Guid.Empty when the database refuses it.
			/// </summary>
			public Guid UpdateInsert_WithRecoverIfDeleted()
			{
				DataTable t = RecorderData.GetTableSchemaReaders();
				// UpdateInsertReaderWithRecoverIfDeleted also reads these two columns.
				t.Columns.Add("ReasonID", typeof(int));
				t.Columns.Add("AccessControlOnly", typeof(int));
				DataRow r = t.NewRow();
				r[DbConst.Fields.FldGUID] = GUID;
				r[DbConst.Fields.FldFileGUID] = FileGUID;
				r[DbConst.Fields.FldEmpHourWorkGUID] = EmpHourWorkGUID;
				r[DbConst.Fields.FldNumber] = Number;
				r[DbConst.Fields.FldCardNum] = CardNum;
				r[DbConst.Fields.FldDateTime] = DateTime;
				r[DbConst.Fields.FldDirection] = Direction;
				r[DbConst.Fields.FldRecorderNum] = RecorderNum;
				r[DbConst.Fields.FldIsUsed] = IsUsed;
				r[DbConst.Fields.FldIsDeleted] = IsDeleted;
				r[DbConst.Fields.FldIsManual] = IsManual;
				r[DbConst.Fields.FldUserGUID] = UserGUID;
				r[DbConst.Fields.FldActualDirection] = 0;
				// -1 means no reason code.
				r["ReasonID"] = -1;
				r["AccessControlOnly"] = 0;
				t.Rows.Add(r);
				try
				{
					return new RecorderData().UpdateInsertReaderWithRecoverIfDeleted(r, false);
				}
				catch (SqlException)
				{
					return Guid.Empty;
				}
			}
		}
	}
}
