/*
 * Builds a per-store stock balance for one material, in its first unit and converted to its second
 * and third units. A SQL batch sums posted bill quantities per store, ordered by store code. When
 * option bit 4 is set on the material, it sums detail lines instead, so each store is split by
 * color, size and description. The result is returned alongside the material record.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace AccDataAccess
{
	public class InfoWindow : DataAccess.BaseClass
	{
		public static DataSet GetInfoOfMaterial(Guid matGUID, SqlConnection cloudeConn = null)
		{
			SqlDataAdapter da = null;
			// An open connection passed in by the caller is reused. A null or non-open one falls
			// back to the connection from GetConnection.
			if(cloudeConn != null && cloudeConn.State == ConnectionState.Open)
			{
				da = new SqlDataAdapter("", cloudeConn);
			}
			else
				da = new SqlDataAdapter("", (SqlConnection)GetConnection());
			// Bit 4 of the material's Options picks the branch, and either branch returns
			// StoreGUID, Name and Unit1Balance. In both, input bill types add quantity and other
			// posted types subtract it. The detail branch builds Name as
			// store:color:size:description.
			da.SelectCommand.CommandText = @"
declare @UseBillItemDet bit
Declare @Options bigint
select @Options = Options from Material where guid = @MatGUID
set @UseBillItemDet = @Options & 4

if (@UseBillItemDet = 0)
	select bi.StoreGUID, st.Name, 
	sum(case bt.bIsInput when 1 then (bi.Qty + bi.Bonus) else (bi.Qty + bi.Bonus) * -1 end) AS Unit1Balance
	from billitem AS bi
		inner join Bill as b on b.guid = bi.ParentGUID
		inner join vwBillType as bt on bt.GUID = b.TypeGUID
		inner join store as st on st.GUID = bi.StoreGUID
	where 
        bi.matGUID = @MatGUID
        AND bt.bPost = 1
	group by 
        bi.StoreGUID, 
        st.Name, 
        st.Code
    ORDER BY st.Code
else
	--select bi.StoreGUID, st.Name, id.Color, id.Size, id.Description,
	select bi.StoreGUID, (st.Name + ':' + id.Color + ':' + id.Size + ':' + id.Description) as Name,
	sum(case bt.bIsInput when 1 then (id.Qty) else (id.Qty) * -1 end) AS Unit1Balance
	--case bt.bIsInput when 1 then (id.Qty) else (id.Qty) * -1 end AS Unit1Balance
	from
		BillItemDet AS id 
		INNER JOIN billitem AS bi on bi.GUID = id.ItemGUID
		inner join Bill as b on b.guid = bi.ParentGUID
		inner join vwBillType as bt on bt.GUID = b.TypeGUID
		inner join store as st on st.GUID = bi.StoreGUID
	where 
        bi.matGUID = @MatGUID
        AND bt.bPost = 1
	group by 
        bi.StoreGUID, 
        st.Name, st.Code, 
        id.Color, id.Size, id.Description
    ORDER BY st.Code

                ";
			da.SelectCommand.Parameters.Add(new SqlParameter("@matGUID", matGUID));
			DataTable dt = new DataTable();
			da.Fill(dt);
			// These columns stay DBNull in any row where the matching unit factor is zero or
			// negative.
			dt.Columns.Add("Unit2Balance", typeof(double));
			dt.Columns.Add("Unit3Balance", typeof(double));

			// The balance table is appended after the tables GetRec returns for the material, so
			// callers get both from one DataSet.
			DataSet ds = DataAccess.DbTools.GetRec("Material", matGUID);
			double unit2Val = (double)ds.Tables[0].Rows[0]["Unit2Val"];
			double unit3Val = (double)ds.Tables[0].Rows[0]["Unit3Val"];
			foreach(DataRow r in dt.Rows)
			{
				if(unit2Val > 0)
				               r["Unit2Balance"] = (double)r["Unit1Balance"] / unit2Val;
				if (unit3Val > 0)
					r["Unit3Balance"] = (double)r["Unit1Balance"] / unit3Val;
			}
			ds.Tables.Add(dt);
			return ds;
		}
	}
}
