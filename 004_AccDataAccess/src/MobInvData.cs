/*
 * Reads mobile inventory records from SQL Server and asks a stored procedure to generate inventory
 * materials. Every method builds a command on the connection from GetConnection and uses ADO.NET,
 * either filling a DataSet with the result sets or running a non-query. GetInvItems returns a
 * header table, a line table and a colour/size detail table. GetInvItemsGrouped returns only the
 * line and detail tables. The detail rows point back to their line through a GUID, either the
 * item's own GUID or a GUID made up per query.
 */
using DataAccess;
using System;
using System.Data;
using System.Data.SqlClient;

namespace AccDataAccess
{
	public class MobInvData : BaseClass
	{
		/// <summary>
		/// Returns every inventory header, newest CDate first and then by Number, or only those
		/// whose Name contains searchByName. An empty string skips the filter. A null takes the
		/// filtered branch with an empty pattern, '%' + '' + '%', which matches every row whose
		/// Name is not NULL. Returns null only when the adapter produced no table.
		/// </summary>
		public static DataTable GetInvList(string searchByName)
		{
			DataSet dataSet = new DataSet("Mob_Inv");
			SqlCommand selectCommand = new SqlCommand("select * from Mob_inv ORDER By CDate DESC, Number", (SqlConnection)GetConnection());
			selectCommand.CommandType = CommandType.Text;
			if (searchByName != "")
			{
				selectCommand.CommandText = "select * from Mob_inv where Name Like '%' + @Name + '%' ORDER By CDate DESC, Number";
				selectCommand.Parameters.AddWithValue("@Name", searchByName ?? "");
			}
			new SqlDataAdapter{ SelectCommand = selectCommand }.Fill(dataSet, "Mob_Inv");
			if (dataSet.Tables.Count > 0)
			{
				return dataSet.Tables[0];
			}
			return null;
		}

		/// <summary>
		/// Inv Mats Factory
		/// </summary>
		public static bool GenNewMatInInv(Guid invGUID, Guid matGroupGUID)
		{
			new DataSet("NewMat");
			// Any exception from the stored procedure propagates to the caller, so the method
			// either returns true or throws.
			SqlCommand cmd = new SqlCommand("prc_Mob_Inv_CreateNewMats", (SqlConnection)GetConnection()) { CommandType = CommandType.StoredProcedure };
			cmd.Parameters.AddWithValue("@InvGUID", invGUID);
			cmd.Parameters.AddWithValue("@MatGroupGUID", matGroupGUID);
			cmd.ExecuteNonQuery();
			return true;
		}

		/// <summary>
		/// Fills three tables from one batch; the adapter names them Mob_Inv, Mob_Inv1 and
		/// Mob_Inv2. Both modes return the inventory header, then the lines, then the lines with a
		/// non-empty Color. In the grouped mode, quantities are summed per material and unit. The
		/// table variable's INSERT returns no result set, so it adds no table.
		/// </summary>
		public static DataSet GetInvItems(Guid invGUID, bool Grouped)
		{
			DataSet dataSet = new DataSet("Mob_Inv");
			SqlCommand selectCommand = new SqlCommand("", (SqlConnection)GetConnection());
			selectCommand.CommandType = CommandType.Text;
			if (Grouped)
			{
				// The @MT rows get a fresh newid() GUID on every call, and the detail rows carry
				// that GUID as ItemGUID. A detail row therefore matches its grouped line only
				// within this one result, and the ID changes between calls. For example, two lines
				// of the same material and unit with Qty 2 and 3 become one @MT row with QTY 5.
				selectCommand.CommandText = "\r\n\r\n--DECLARE @InvGUID uniqueidentifier\r\n--set @InvGUID = 'D4D4891E-DA6D-4531-96E0-6F94135D3FE5'\r\n\r\nSelect * from Mob_inv where GUID = @InvGUID\r\n\r\ndeclare @MT Table(\r\n\tGUID uniqueidentifier,\r\n\tMatGUID uniqueidentifier,\r\n\tMatCode varchar(250) collate Arabic_Ci_AI,\r\n\tMatName varchar(250) collate Arabic_Ci_AI,\r\n\tUnit int,\r\n\tQty float\r\n)\r\n\r\nINSERT INTO @MT\r\nselect\r\n\tnewid() as GUID,\r\n\ti.MatGUID,\r\n\tmt.Code AS MatCode,\r\n\tmt.Name AS MatName,\r\n\ti.Unit,\r\n\tSum(i.Qty) AS QTY\r\nfrom\r\n\tMob_invItem as i\r\n\r\n\tinner join Material as mt on mt.guid = i.MatGUID\r\nwhere i.ParentGUID = @InvGUID\r\ngroup By\r\n\tmt.Name,\r\n\tmt.LatinName,\r\n\tmt.Code,\r\n\ti.MatGUID,\r\n\ti.Unit\r\n\r\n\r\nSELECT* FROM @MT\r\n\r\n\r\n--ORDER By i.Number\r\n\r\n\r\nselect\r\n\t m.GUID as ItemGUID\r\n\t,i.[description]\r\n\t,i.Color\r\n\t,i.Size\r\n\t,sum(i.Qty) AS Qty\r\n\t, i.Unit\r\n\t, '' AS Notes\r\nfrom\r\n\tMob_invItem as i\r\n\r\n\tinner join Material as mt on mt.guid = i.MatGUID\r\n\tinner join @MT as m on m.MatGUID = i.MatGUID AND m.Unit = i.Unit\r\nwhere\r\n\tColor <> '' AND Not Color is null\r\n\tAND i.ParentGUID = @InvGUID\r\nGroup By\r\n\ti.[description]\r\n\t,i.Color\r\n\t,i.Size\r\n\t,i.Unit\r\n\t, m.GUID\r\nORDER By\r\n\tm.GUID\r\n";
			}
			else
			{
				// In the ungrouped mode, ItemGUID is each item's own GUID. The blank Cost and
				// Store columns give the line table the same shape as other line sources that
				// carry those names.
				selectCommand.CommandText = "\r\n\r\n--DECLARE @InvGUID uniqueidentifier\r\n--set @InvGUID = 'D4D4891E-DA6D-4531-96E0-6F94135D3FE5'\r\n\r\nSelect * from Mob_inv where GUID = @InvGUID\r\n\r\n\r\nselect \r\nmt.Name AS MatName, '' AS CostName, '' AS StoreName,\r\nmt.LatinName AS MatLatinName, '' AS CostLatinName, '' AS StoreLatinName,\r\nmt.Code AS MatCode, '' AS CostCode, '' AS StoreCode\r\n,\r\ni.* \r\nfrom \r\n    Mob_invItem as i \r\n    inner join Material as mt on mt.guid = i.MatGUID\r\n\r\nwhere i.ParentGUID = @InvGUID\r\nORDER By i.Number\r\n\r\n\r\nselect \r\n\t i.GUID as ItemGUID\r\n\t,i.[description]\r\n\t,i.Color\r\n\t,i.Size\r\n\t,i.Qty AS Qty\r\n\t,i.Unit\r\n\t, '' AS Notes\r\nfrom \r\n    Mob_invItem as i \r\n    inner join Material as mt on mt.guid = i.MatGUID\r\n\r\nwhere \r\n\tColor <> '' AND Not Color is null\r\n\tAND i.ParentGUID = @InvGUID\r\nORDER By i.Number\r\n\r\n\r\n\r\n            ";
			}
			selectCommand.Parameters.AddWithValue("@InvGUID", invGUID);
			new SqlDataAdapter{ SelectCommand = selectCommand }.Fill(dataSet, "Mob_Inv");
			return dataSet;
		}

		/// <summary>
		/// Same grouping as GetInvItems with Grouped true, but without the header query. The result
		/// has two tables, Mob_Inv (grouped lines) and Mob_Inv1 (details). The link column in the
		/// details is named GUID instead of ItemGUID.
		/// </summary>
		public static DataSet GetInvItemsGrouped(Guid invGUID)
		{
			DataSet dataSet = new DataSet("Mob_Inv");
			SqlCommand selectCommand = new SqlCommand("", (SqlConnection)GetConnection());
			selectCommand.CommandType = CommandType.Text;
			selectCommand.CommandText = "\r\n--DECLARE @InvGUID uniqueidentifier\r\n--set @InvGUID = 'D4D4891E-DA6D-4531-96E0-6F94135D3FE5'\r\n\r\ndeclare @MT Table(\r\n\tGUID uniqueidentifier,\r\n\tMatGUID uniqueidentifier,\r\n\tMatCode varchar(250) collate Arabic_Ci_AI,\r\n\tMatName varchar(250) collate Arabic_Ci_AI,\r\n\tUnit int,\r\n\tQty float\r\n)\r\n\r\nINSERT INTO @MT\r\nselect \r\n\tnewid() as GUID,\r\n\ti.MatGUID,\r\n\tmt.Code AS MatCode,\r\n\tmt.Name AS MatName,\r\n\ti.Unit,\r\n\tSum(i.Qty) AS QTY\r\nfrom \r\n    Mob_invItem as i \r\n    inner join Material as mt on mt.guid = i.MatGUID\r\nwhere i.ParentGUID = @InvGUID\r\ngroup By \r\n\tmt.Name,\r\n\tmt.LatinName,\r\n\tmt.Code,\r\n\ti.MatGUID,\r\n\ti.Unit\r\n\r\n\r\nSELECT * FROM @MT\r\n\r\n\r\n--ORDER By i.Number\r\n\r\n\r\nselect\r\n\t m.GUID as GUID\r\n\t,i.[description]\r\n\t,i.Color\r\n\t,i.Size\r\n\t,sum(i.Qty) AS Qty\r\n\t,i.Unit\r\n\t, '' AS Notes\r\nfrom \r\n    Mob_invItem as i \r\n    inner join Material as mt on mt.guid = i.MatGUID\r\n\tinner join @MT as m on m.MatGUID = i.MatGUID AND m.Unit = i.Unit\r\nwhere \r\n\tColor <> '' AND Not Color is null\r\n\tAND i.ParentGUID = @InvGUID\r\nGroup By\r\n\ti.[description]\r\n\t,i.Color\r\n\t,i.Size\r\n\t,i.Unit\r\n\t, m.GUID\r\nORDER By \r\n\tm.GUID\t\t\r\n\r\n            ";
			selectCommand.Parameters.AddWithValue("@InvGUID", invGUID);
			new SqlDataAdapter{ SelectCommand = selectCommand }.Fill(dataSet, "Mob_Inv");
			return dataSet;
		}
	}
}
