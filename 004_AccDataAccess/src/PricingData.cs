/*
 * Reads last prices and cost prices for a material, or a cost price for a currency, from SQL
 * Server. Each method first asks Permission.GetCurUserPermission for a code and returns 0 or false
 * if it is denied. Otherwise it builds a SqlCommand on the connection from GetConnection, binds
 * parameters, reads the first row, and disposes the command in finally. The methods without the
 * Old suffix run a T-SQL batch. It looks in fnRated_Ext_Bi first and, if that gives null or 0,
 * falls back to MatLastPrice converted with fnCur_RateOfCur. The cost methods call stored
 * procedures instead.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataAccess;

namespace AccDataAccess
{
	/// <summary>
	/// Stateless: every member is static, and the only resource shared between calls is whatever
	/// GetConnection returns.
	/// </summary>
	public class PricingData : BaseClass
	{
		/// <summary>
		/// Returns the newest rated price for one material in the unit picked by unity. It reads
		/// only fnRated_Ext_Bi rows and has no fallback. The result is 0 when permission is denied
		/// or no row matches.
		/// </summary>
		public static double GetLastPriceOfMaterialOld(Guid matGUID, int unity, DateTime? todate, Guid bCurrGUID, bool withDisc = true) {
			// When this check fails, 0 is returned before any SQL runs, so callers cannot tell a
			// denied call from a material with no price.
			if( !Permission.GetCurUserPermission(1010) )
				return 0;
			
			// The text starts empty because the SELECT part depends on withDisc and the WHERE and
			// ORDER BY parts are appended afterward.
			SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());			cmd.CommandType = CommandType.Text;

			if (withDisc)
			{
				// Per-unit price with bill extra and discount spread over the quantity, scaled to
				// unit 2 or 3. With unity 2, price 10, extra 6, discount 3, qty 3 and mtUnit2Val
				// 12, the result is (10 + 2 - 1) * 12 = 132.
				cmd.CommandText = @"
select top 1 
    CASE @unity
        WHEN 2 THEN (biRatedUnit1Price  + (biRatedTotalExtra/bi.biQty) - (biRatedTotalDisc /bi.biQty)) * mtUnit2Val
        WHEN 3 THEN (biRatedUnit1Price  + (biRatedTotalExtra/bi.biQty) - (biRatedTotalDisc /bi.biQty)) * mtUnit3Val
        ELSE biRatedUnit1Price + (biRatedTotalExtra/bi.biQty) - (biRatedTotalDisc/bi.biQty)
    END AS LastPrice 
FROM (SELECT * FROM fnRated_Ext_Bi(@CurGUID)) AS bi 
";
			}
			else
			{
				// Without discount only the base unit price is scaled, so extra and discount are
				// ignored entirely.
				cmd.CommandText = @"
select top 1 
    CASE @unity
        WHEN 2 THEN (biRatedUnit1Price)  * mtUnit2Val
        WHEN 3 THEN (biRatedUnit1Price)  * mtUnit3Val
        ELSE biRatedUnit1Price
    END AS LastPrice 
FROM (SELECT * FROM fnRated_Ext_Bi(@CurGUID)) AS bi 
";
			}

			// The leading space-free "where" relies on the query text above ending in a newline.
			// Only rows flagged btAffectLastPrice with a positive biQty count, and only on or before
			// @todate.
			cmd.CommandText += "where btAffectLastPrice = 1 AND buDate <= @todate AND biMatGUID = @matguid AND bi.biQty > 0 ";
			// Sorting newest first makes top 1 return the latest bill on or before @todate.
			cmd.CommandText += "ORDER BY buDate DeSC";

			cmd.Parameters.Add(new SqlParameter("@CurGUID", bCurrGUID));
			cmd.Parameters.Add(new SqlParameter("@unity", unity));
			// A null todate becomes DBNull, so buDate <= NULL is never true, no row matches, and
			// the method returns 0.
			cmd.Parameters.Add(new SqlParameter("@todate", (object)todate ?? DBNull.Value));
			cmd.Parameters.Add(new SqlParameter("@matguid", matGUID));

			double lastPrice = 0.0;
			try {
				SqlDataReader dr = cmd.ExecuteReader();
				// top 1 gives at most one row. A NULL price leaves lastPrice at 0.
				while (dr.Read()) {
					if (!dr.IsDBNull(0))
						lastPrice = dr.GetDouble(0);
				}
				dr.Close();
			} catch (SqlException ex) {
				throw ex;
			} finally {
				// Only the command is disposed here. The connection returned by GetConnection is
				// not closed by this method.
				cmd.Dispose();
			}
			return lastPrice;
		}

		/// <summary>
		/// Same contract as GetLastPriceOfMaterialOld, but the choice between discounted and plain
		/// price is made inside one SQL batch. When the bill-based price is null or 0, it falls
		/// back to MatLastPrice.
		/// </summary>
		public static double GetLastPriceOfMaterial(Guid matGUID, int unity, DateTime? todate, Guid bCurrGUID, bool withDisc = true) {
			if( !Permission.GetCurUserPermission(1010) )
				return 0;
			
			SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());			cmd.CommandType = CommandType.Text;

            // The fallback reads MatLastPrice rows of Type 2 up to @todate. It converts each
            // amount with fnCur_RateOfCur(...) / CurrVal into the requested currency and adds
            // whole bill extra and discount without dividing by quantity. For example, base 10,
            // extra 6, discount 3 gives 13 in the fallback, but 11 in the first step when qty is
            // 3.
            cmd.CommandText = @"

--declare @unity int
--declare @CurGUID uniqueidentifier
--declare @todate datetime
--set @todate = getdate()
--declare @MatGUID  uniqueidentifier
--set @MatGUID = '61361382-A829-47C8-A76A-A3E3C8041B3E'
--declare @WithDisc bit


	declare @LastPrice float

	select top 1 
		@LastPrice = 
		case @WithDisc
		when 1
		then
				CASE @unity
					WHEN 2 THEN (biRatedUnit1Price  + (biRatedTotalExtra/bi.biQty) - (biRatedTotalDisc /bi.biQty)) * mtUnit2Val
					WHEN 3 THEN (biRatedUnit1Price  + (biRatedTotalExtra/bi.biQty) - (biRatedTotalDisc /bi.biQty)) * mtUnit3Val
					ELSE biRatedUnit1Price + (biRatedTotalExtra/bi.biQty) - (biRatedTotalDisc/bi.biQty)
				END
		else
				CASE @unity
					WHEN 2 THEN (biRatedUnit1Price)  * mtUnit2Val
					WHEN 3 THEN (biRatedUnit1Price)  * mtUnit3Val
					ELSE biRatedUnit1Price
				END
		end
	FROM 
		(SELECT * FROM fnRated_Ext_Bi(@CurGUID)) AS bi 
	where 
		btAffectLastPrice = 1 AND buDate <= @todate AND biMatGUID = @MatGUID
		AND bi.biQty > 0
	ORDER BY 
		buDate DeSC


if (@LastPrice is null OR @LastPrice = 0)
	select top 1 
		@LastPrice = 
		case @WithDisc
		when 1
		then
				CASE @unity
					WHEN 2 THEN (biRatedUnit1Price  + (biRatedTotalExtra) - (biRatedTotalDisc)) * mtUnit2Val
					WHEN 3 THEN (biRatedUnit1Price  + (biRatedTotalExtra) - (biRatedTotalDisc)) * mtUnit3Val
					ELSE biRatedUnit1Price + (biRatedTotalExtra) - (biRatedTotalDisc)
				END
		else
				CASE @unity
					WHEN 2 THEN (biRatedUnit1Price)  * mtUnit2Val
					WHEN 3 THEN (biRatedUnit1Price)  * mtUnit3Val
					ELSE biRatedUnit1Price
				END
		end
	FROM 
		(
			select
				bu.TYpe,
				bu.Date,
				bu.MatGUID,
				mt.Unit2Val as mtUnit2Val,
				mt.Unit3Val as mtUnit3Val,
				CASE WHEN [BasePrice]			is null THEN 0 ELSE [BasePrice]			END	* rate as	[biRatedUnit1Price],
				CASE WHEN [ItemDisc]			is null THEN 0 ELSE [ItemDisc]			END	* rate as	[biRatedItemDisc],
				CASE WHEN [ItemExtra]			is null THEN 0 ELSE [ItemExtra]			END	* rate as	[biRatedItemExtra],
				CASE WHEN [BillDisc]			is null THEN 0 ELSE [BillDisc]			END	* rate as	[biRatedTotalDisc],
				CASE WHEN [BillExtra]			is null THEN 0 ELSE [BillExtra]			END	* rate as	[biRatedTotalExtra],
				CASE WHEN [ItemVat]				is null THEN 0 ELSE [ItemVat]			END	* rate as	[biRatedItemVat]

			from
			(
				select
					dbo.fnCur_RateOfCur(CurrGUID, CurrVal, @CurGUID, Date) / CurrVal as rate,
					*
				from 
					MatLastPrice
			) AS bu
			INNER JOIN Material as mt on mt.GUID = bu.MatGUID
		) AS bi 
	where 
		bi.Type = 2 AND bi.Date <= @todate AND bi.MatGUID = @MatGUID
	ORDER BY 
		bi.Date DeSC

select @LastPrice as LastPrice

";
			// Passed as a bool, so it maps to the 0 or 1 that the batch's case @WithDisc tests.
			cmd.Parameters.Add(new SqlParameter("@WithDisc", withDisc));
			cmd.Parameters.Add(new SqlParameter("@CurGUID", bCurrGUID));
			cmd.Parameters.Add(new SqlParameter("@unity", unity));
			cmd.Parameters.Add(new SqlParameter("@todate", (object)todate ?? DBNull.Value));
			cmd.Parameters.Add(new SqlParameter("@matguid", matGUID));

			double lastPrice = 0.0;
			try {
				// The assigning SELECTs return no result set, so the reader sees only the final
				// select @LastPrice row.
				SqlDataReader dr = cmd.ExecuteReader();
				while (dr.Read()) {
					if (!dr.IsDBNull(0))
						lastPrice = dr.GetDouble(0);
				}
				dr.Close();
			} catch (SqlException ex) {
				throw ex;
			} finally {
				cmd.Dispose();
			}
			return lastPrice;
		}

		/// <summary>
		/// Older card variant. It has no date filter, and it fills all three unit prices from one
		/// latest bill.
		/// </summary>
		public static bool GetLastPriceOfMaterialForMatCardOld(Guid matGUID, Guid bCurrGUID, out double Unit1LastPrice, out double Unit2LastPrice, out double Unit3LastPrice) {
			// The out values are set before the permission check because C# requires every out
			// parameter to be assigned on each return path, including the denied one.
			Unit1LastPrice = Unit2LastPrice = Unit3LastPrice = 0;
			if( !Permission.GetCurUserPermission(1010) )
				return false;
			
			SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = @"
                select top 1 
                    biRatedUnit1Price + (biRatedTotalExtra/bi.biQty) - (biRatedTotalDisc/bi.biQty) AS Unit1LastPrice, 
                    CASE WHEN mtUnit2Val > 0 THEN (biRatedUnit1Price  + (biRatedTotalExtra/bi.biQty) - (biRatedTotalDisc /bi.biQty))* mtUnit2Val ELSE 0 END AS Unit2LastPrice, 
                    CASE WHEN mtUnit3Val > 0 THEN (biRatedUnit1Price  + (biRatedTotalExtra/bi.biQty) - (biRatedTotalDisc /bi.biQty))* mtUnit3Val ELSE 0 END AS Unit3LastPrice 
                FROM 
                    (SELECT * FROM fnRated_Ext_Bi(@CurGUID)) AS bi 
                ";
			// This text has no date bound, so the latest qualifying bill of any date is used.
			cmd.CommandText += " where btAffectLastPrice = 1 AND biMatGUID = @matguid AND bi.biQty > 0 ";
			cmd.CommandText += " ORDER BY buDate Desc";
			cmd.Parameters.Add(new SqlParameter("@CurGUID", bCurrGUID));
			cmd.Parameters.Add(new SqlParameter("@matguid", matGUID));
			try {
				SqlDataReader dr = cmd.ExecuteReader();
				while( dr.Read() ) {
					if( !dr.IsDBNull(0) )
						Unit1LastPrice = dr.GetDouble(0);
					if( !dr.IsDBNull(1) )
						Unit2LastPrice = dr.GetDouble(1);
					if( !dr.IsDBNull(2) )
						Unit3LastPrice = dr.GetDouble(2);
				}
				dr.Close();
				// Returns true once the query ran, even if no row matched and all three prices
				// stayed 0.
				return true;
			} catch( SqlException ex ) {
				throw ex;
			} finally {
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Card version of the batch approach: the three unit prices come from one row in the first
		/// step, or from one MatLastPrice Type 2 row in the fallback. The fallback runs only when
		/// the unit 1 price is null or 0.
		/// </summary>
		public static bool GetLastPriceOfMaterialForMatCard(Guid matGUID, Guid bCurrGUID, out double Unit1LastPrice, out double Unit2LastPrice, out double Unit3LastPrice) {
			Unit1LastPrice = Unit2LastPrice = Unit3LastPrice = 0;
			if( !Permission.GetCurUserPermission(1010) )
				return false;
			
			SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
			cmd.CommandType = CommandType.Text;

			// The first step skips rows with biQty <= 0 so the per-unit division has a nonzero
			// divisor. The fallback reads MatLastPrice Type 2 with whole totals, newest first.
			cmd.CommandText = @"
--declare @unity int
--declare @CurGUID uniqueidentifier
--declare @todate datetime
--set @todate = getdate()
--declare @MatGUID  uniqueidentifier
--set @MatGUID = '61361382-A829-47C8-A76A-A3E3C8041B3E'
--declare @WithDisc bit

	declare @LastPrice1 float
	declare @LastPrice2 float
	declare @LastPrice3 float

	select top 1 
		@LastPrice1 = 

        biRatedUnit1Price + (biRatedTotalExtra/bi.biQty) - (biRatedTotalDisc/bi.biQty), 
		@LastPrice2 = 
        CASE WHEN mtUnit2Val > 0 THEN (biRatedUnit1Price  + (biRatedTotalExtra/bi.biQty) - (biRatedTotalDisc /bi.biQty))* mtUnit2Val ELSE 0 END, 
		@LastPrice3 = 
        CASE WHEN mtUnit3Val > 0 THEN (biRatedUnit1Price  + (biRatedTotalExtra/bi.biQty) - (biRatedTotalDisc /bi.biQty))* mtUnit3Val ELSE 0 END 
    FROM 
        (SELECT * FROM fnRated_Ext_Bi(@CurGUID)) AS bi 
    where btAffectLastPrice = 1 AND biMatGUID = @matguid
and bi.biQty > 0
    ORDER BY buDate Desc



if (@LastPrice1 is null OR @LastPrice1 = 0)
	select top 1 
		@LastPrice1 = (biRatedUnit1Price) + (biRatedTotalExtra) - (biRatedTotalDisc),
		@LastPrice2 = ((biRatedUnit1Price)  + (biRatedTotalExtra) - (biRatedTotalDisc)) * mtUnit2Val,
		@LastPrice3 = ((biRatedUnit1Price)  + (biRatedTotalExtra) - (biRatedTotalDisc)) * mtUnit3Val

	FROM 
		(
			select
				bu.TYpe,
				bu.Date,
				bu.MatGUID,
				mt.Unit2Val as mtUnit2Val,
				mt.Unit3Val as mtUnit3Val,
				CASE WHEN [BasePrice]			is null THEN 0 ELSE [BasePrice]			END	* rate as	[biRatedUnit1Price],
				CASE WHEN [ItemDisc]			is null THEN 0 ELSE [ItemDisc]			END	* rate as	[biRatedItemDisc],
				CASE WHEN [ItemExtra]			is null THEN 0 ELSE [ItemExtra]			END	* rate as	[biRatedItemExtra],
				CASE WHEN [BillDisc]			is null THEN 0 ELSE [BillDisc]			END	* rate as	[biRatedTotalDisc],
				CASE WHEN [BillExtra]			is null THEN 0 ELSE [BillExtra]			END	* rate as	[biRatedTotalExtra],
				CASE WHEN [ItemVat]				is null THEN 0 ELSE [ItemVat]			END	* rate as	[biRatedItemVat]

			from
			(
				select
					dbo.fnCur_RateOfCur(CurrGUID, CurrVal, @CurGUID, Date) / CurrVal as rate,
					*
				from 
					MatLastPrice
			) AS bu
			INNER JOIN Material as mt on mt.GUID = bu.MatGUID
		) AS bi 
	where 
		bi.Type = 2 AND bi.MatGUID = @MatGUID
	ORDER BY 
		bi.Date DeSC


select 
	@LastPrice1 as Unit1LastPrice,
	@LastPrice2 as Unit2LastPrice,
	@LastPrice3 as Unit3LastPrice

";

			// Only the currency and material are bound; this batch has no date or unit parameter.
			cmd.Parameters.Add(new SqlParameter("@CurGUID", bCurrGUID));
			cmd.Parameters.Add(new SqlParameter("@matguid", matGUID));
			try {
				SqlDataReader dr = cmd.ExecuteReader();
				// The final select always yields one row. A null variable keeps its matching out
				// value at 0.
				while( dr.Read() ) {
					if( !dr.IsDBNull(0) )
						Unit1LastPrice = dr.GetDouble(0);
					if( !dr.IsDBNull(1) )
						Unit2LastPrice = dr.GetDouble(1);
					if( !dr.IsDBNull(2) )
						Unit3LastPrice = dr.GetDouble(2);
				}
				dr.Close();
				return true;
			} catch( SqlException ex ) {
				throw ex;
			} finally {
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Returns the last price for this customer, from rows flagged btAffectCustPrice up to
		/// toDate. The discount per chosen unit comes back separately through Disc.
		/// </summary>
		public static double GetCustLastPriceOfMaterialOld(Guid matGUID, int unity, Guid custGUID, DateTime toDate, Guid bCurrGUID, out double Disc) {
			if( !Permission.GetCurUserPermission(1011) )
			{
				// Disc must be assigned before returning, so it is set to 0 together with the 0
				// result.
				Disc = 0;
				return 0;
			}
			
			SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());			cmd.CommandType = CommandType.Text;
			// The price here is the base price only, and the discount is spread per unit and then
			// scaled. With discount 6, qty 3, unity 3 and mtUnit3Val 24, TotalDisc is 6 / 3 * 24 =
			// 48.
			cmd.CommandText = @"
select top 1 
	
	CASE @unity 
		WHEN 2 THEN biRatedUnit1Price * mtUnit2Val 
		WHEN 3 THEN biRatedUnit1Price * mtUnit3Val  
		ELSE biRatedUnit1Price 
	END AS LastPrice,
	biRatedTotalDisc/biQty * (
			CASE @unity 
				WHEN 2 THEN mtUnit2Val 
				WHEN 3 THEN mtUnit3Val  
				ELSE 1
			END
	)
	as TotalDisc 
FROM (select * from fnRated_Ext_Bi(@CurGUID)) AS bi where btAffectCustPrice = 1 AND buDate <= @todate AND biMatGUID = @matguid  AND buCustGUID = @custguid 
and biQty > 0
ORDER BY buDate DeSC
";
			cmd.Parameters.Add(new SqlParameter("@CurGUID", bCurrGUID));
			cmd.Parameters.Add(new SqlParameter("@unity", unity));
			cmd.Parameters.Add(new SqlParameter("@todate", toDate));
			cmd.Parameters.Add(new SqlParameter("@matguid", matGUID));
			cmd.Parameters.Add(new SqlParameter("@custguid", custGUID));
			double lastPrice = 0.0;
			double totalDisc = 0.0;
			try {
				SqlDataReader dr = cmd.ExecuteReader();
				while( dr.Read() ) {
					// If no row matches, the loop body never runs, so both values stay 0.
					lastPrice = dr.GetDouble(0);
					totalDisc = dr.GetDouble(1);
				}
				dr.Close();
			} catch( SqlException ex ) {
				throw ex;
			} finally {
				cmd.Dispose();
			}
			Disc = totalDisc;
			return lastPrice;
		}

		/// <summary>
		/// Like GetCustLastPriceOfMaterialOld, but it falls back to MatLastPrice when the
		/// customer-bill price is null or 0. The fallback uses rows of Type 1 filtered by the same
		/// customer and date.
		/// </summary>
		public static double GetCustLastPriceOfMaterial(Guid matGUID, int unity, Guid custGUID, DateTime toDate, Guid bCurrGUID, out double Disc) {
			if( !Permission.GetCurUserPermission(1011) )
			{
				Disc = 0;
				return 0;
			}
			
			SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());			cmd.CommandType = CommandType.Text;
			// In the fallback the discount is the whole bill discount scaled by the unit factor
			// and is not divided by quantity. The second step can also overwrite a TotalDisc that
			// the first step already set.
			cmd.CommandText = @"
--declare @unity int
--declare @CurGUID uniqueidentifier
--declare @todate datetime
--set @todate = getdate()
--declare @MatGUID  uniqueidentifier
--set @MatGUID = '6e4669d7-12ca-44fc-99c9-064972f2b0a3'
--declare @CustGUID  uniqueidentifier
--set @CustGUID = 'A67FEDEB-F497-48FA-B508-F6B15E9BBCF6'

	declare @LastPrice float
	declare @TotalDisc float
select top 1 
	@LastPrice =
	CASE @unity 
		WHEN 2 THEN biRatedUnit1Price * mtUnit2Val 
		WHEN 3 THEN biRatedUnit1Price * mtUnit3Val  
		ELSE biRatedUnit1Price 
	END,
	@TotalDisc =
	biRatedTotalDisc/biQty * (
			CASE @unity 
				WHEN 2 THEN mtUnit2Val 
				WHEN 3 THEN mtUnit3Val  
				ELSE 1
			END
	)
FROM (select * from fnRated_Ext_Bi(@CurGUID)) AS bi 
where btAffectCustPrice = 1 AND buDate <= @todate AND biMatGUID = @matguid  AND buCustGUID = @custguid 
and biQty > 0
ORDER BY buDate DeSC

if (@LastPrice is null OR @LastPrice = 0)
	select top 1 
		@LastPrice = 

	CASE @unity 
		WHEN 2 THEN biRatedUnit1Price * mtUnit2Val 
		WHEN 3 THEN biRatedUnit1Price * mtUnit3Val  
		ELSE biRatedUnit1Price 
	END,
	@TotalDisc =
	biRatedTotalDisc * (
			CASE @unity 
				WHEN 2 THEN mtUnit2Val 
				WHEN 3 THEN mtUnit3Val  
				ELSE 1
			END
	)

	FROM 
		(
			select
				bu.TYpe,
				bu.Date,
				bu.MatGUID,
				bu.CustGUID,
				mt.Unit2Val as mtUnit2Val,
				mt.Unit3Val as mtUnit3Val,
				CASE WHEN [BasePrice]			is null THEN 0 ELSE [BasePrice]			END	* rate as	[biRatedUnit1Price],
				CASE WHEN [ItemDisc]			is null THEN 0 ELSE [ItemDisc]			END	* rate as	[biRatedItemDisc],
				CASE WHEN [ItemExtra]			is null THEN 0 ELSE [ItemExtra]			END	* rate as	[biRatedItemExtra],
				CASE WHEN [BillDisc]			is null THEN 0 ELSE [BillDisc]			END	* rate as	[biRatedTotalDisc],
				CASE WHEN [BillExtra]			is null THEN 0 ELSE [BillExtra]			END	* rate as	[biRatedTotalExtra],
				CASE WHEN [ItemVat]				is null THEN 0 ELSE [ItemVat]			END	* rate as	[biRatedItemVat]

			from
			(
				select
					dbo.fnCur_RateOfCur(CurrGUID, CurrVal, @CurGUID, Date) / CurrVal as rate,
					*
				from 
					MatLastPrice
			) AS bu
			INNER JOIN Material as mt on mt.GUID = bu.MatGUID
		) AS bi 
	where 
		bi.Type = 1 
        AND bi.Date <= @todate 
        AND bi.MatGUID = @MatGUID
        AND bi.CustGUID = @CustGUID
	ORDER BY 
		bi.Date DeSC

select @LastPrice as LastPrice, @TotalDisc as TotalDisc
";
			cmd.Parameters.Add(new SqlParameter("@CurGUID", bCurrGUID));
			cmd.Parameters.Add(new SqlParameter("@unity", unity));
			cmd.Parameters.Add(new SqlParameter("@todate", toDate));
			cmd.Parameters.Add(new SqlParameter("@matguid", matGUID));
			cmd.Parameters.Add(new SqlParameter("@custguid", custGUID));
			double lastPrice = 0.0;
			double totalDisc = 0.0;
			try {
				SqlDataReader dr = cmd.ExecuteReader();
				while( dr.Read() ) {
					if (!dr.IsDBNull(0))
						lastPrice = dr.GetDouble(0);
					if (!dr.IsDBNull(1))
						totalDisc = dr.GetDouble(1);
				}
				dr.Close();
			} catch( SqlException ex ) {
				throw ex;
			} finally {
				cmd.Dispose();
			}
			// Disc and the result both come from the single row of the final select.
			Disc = totalDisc;
			return lastPrice;
		}

		/// <summary>
		/// Gets the cost price from the stored procedure prcMaterial_GetCostPrice. It reads the
		/// CostPrice column of the first row returned, and returns 0 on denial, no rows or a NULL
		/// value.
		/// </summary>
		public static double GetCostPriceOfMaterial(Guid matGUID, int unity, DateTime toDate, Guid bCurrGUID) {
			if( !Permission.GetCurUserPermission(1013) )
				return 0;

			// The procedure's parameter is named @CurrencyGUID, while the query-text methods use
			// @CurGUID.
			SqlCommand cmd = new SqlCommand("prcMaterial_GetCostPrice", (SqlConnection)GetConnection());
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters.Add(new SqlParameter("@CurrencyGUID", bCurrGUID));
			cmd.Parameters.Add(new SqlParameter("@unity", unity));
			cmd.Parameters.Add(new SqlParameter("@todate", toDate));
			cmd.Parameters.Add(new SqlParameter("@matguid", matGUID));

			// Execute the command
			double cost = 0.0;
			try {
				
				// Fill opens and closes the connection itself only if it was closed, and otherwise
				// leaves its state as it found it.
				SqlDataAdapter da = new SqlDataAdapter(cmd);

				// create data table
				DataTable dt = new DataTable("CostTbl");

				da.Fill(dt);

				// Only the first row is used; any further rows from the procedure are ignored.
				if (dt != null && dt.Rows.Count > 0) {
					object cPrice = dt.Rows[0]["CostPrice"];
					// The cast is an unbox, so it expects CostPrice to arrive as a SQL float,
					// which maps to a .NET double.
					if (cPrice == null || cPrice == DBNull.Value)
						cost = 0;
					else
						cost = (double)dt.Rows[0]["CostPrice"];
				}

				
			} catch (SqlException ex) {
				throw ex;
			} finally {
				cmd.Dispose();
			}
			return cost;
		}

		/// <summary>
		/// Same pattern as GetCostPriceOfMaterial, calling prcCurrency_GetCostPrice with a
		/// currency, an account and a date, and reading CostPrice from the first row.
		/// </summary>
		public static double GetCostPriceOfCurrency(Guid currencyGUID, Guid accGUID, DateTime toDate) {
			if (!Permission.GetCurUserPermission(1013))
				return 0;

			// There is no unit parameter here, unlike the material cost lookup.
			SqlCommand cmd = new SqlCommand("prcCurrency_GetCostPrice", (SqlConnection)GetConnection());
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters.Add(new SqlParameter("@CurrencyGUID", currencyGUID));
			cmd.Parameters.Add(new SqlParameter("@accGUID", accGUID));
			cmd.Parameters.Add(new SqlParameter("@todate", toDate));

			// Execute the command
			double cost = 0.0;
			try
			{

				SqlDataAdapter da = new SqlDataAdapter(cmd);

				// create data table
				DataTable dt = new DataTable("CostTbl");

				da.Fill(dt);

				if (dt != null && dt.Rows.Count > 0)
				{
					object cPrice = dt.Rows[0]["CostPrice"];
					if (cPrice == null || cPrice == DBNull.Value)
						cost = 0;
					else
						cost = (double)dt.Rows[0]["CostPrice"];
				}


			}
			catch (SqlException ex)
			{
				throw ex;
			}
			finally
			{
				cmd.Dispose();
			}
			return cost;
		}
	}
}
