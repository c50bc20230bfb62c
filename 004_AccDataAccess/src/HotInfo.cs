/*
 * Builds four top-ten rankings: materials by net quantity sold, materials by profit, customers by
 * net bill value and customers by bill count. Each method sends one T-SQL batch to SQL Server and
 * returns its result set as a DataTable. Every method follows the same path: it builds the batch
 * text as a literal, binds the current user's admin, all-records and browse flags as parameters,
 * and runs the batch through a SqlDataAdapter with no timeout. Inside each batch those flags
 * decide which material or account groups count: either every group, or only groups whose Security
 * row shares a browse bit with the user. Apart from the inherited connection string, the methods
 * keep no shared state between calls.
 */
using System.Data;
using System.Data.SqlClient;
using System.Linq;
namespace AccDataAccess
{
	/// <summary>
	/// Relies on connectionString and GetCurrentUserInfo inherited from DataAccess.BaseClass;
	/// because every method is static, connectionString must be static too.
	/// </summary>
	public class HotInfo : DataAccess.BaseClass
	{
        //-------------------------------------------------------
        public static System.Data.DataTable Get_Top10_Best_Sales_Qty_Product()
        {
            // Ranks materials by net quantity sold. For each material in a visible group, Qty sums
            // biQty from fnRated_Ext_bi, positive for bill type 1 and negative for type 3, divided
            // by the factor of the material's default unit (1, Unit2Val or Unit3Val). Example: 24
            // pieces sold and 6 returned, with DefUnit 2 and Unit2Val 12, give 24/12 - 6/12 = 1.5.
            // Val instead divides by the row's own biUnitVal, multiplies by biPrice, then adds
            // biExtra and subtracts biDisc, biDiscFromBill and biVat for each row.
            string SQLString_Page;

            // Bills of type 1 count as positive and type 3 as negative. Quantities are converted
            // to the material's default unit, and the result is ranked by Qty.
            SQLString_Page =
             @"
declare @CurrencyGUID UNIQUEIDENTIFIER
set @CurrencyGUID = 0x00

create table #MatGrpTree( 
		GUID	[UNIQUEIDENTIFIER]
) 
create table #Result( 
		MatGUID UNIQUEIDENTIFIER,
		Code varchar(250)		collate Arabic_Ci_AS,
		Name varchar(250)		collate Arabic_Ci_AS,
		LatinName varchar(250)		collate Arabic_Ci_AS,
		Qty float,
		Val float,
)
	

if (@IsAdmin = 1 OR @AllRec = 1)
	insert into #MatGrpTree(GUID) 
	SELECT gr.GUID
	FROM MatGroup as gr
else
	insert into #MatGrpTree(GUID) 
	SELECT gr.GUID
	FROM MatGroup as gr
	INNER JOIN Security AS s ON s.GUID = gr.GUID AND s.BrowseFlag & @UserFlag <> 0


create index tt_MatGrpTree_GUID on #MatGrpTree(GUID)

insert into #Result
select
	mt.GUID,
	mt.Code,
	mt.Name,
	mt.LatinName,	
	sum(
		bi.biQty
		*
		case when (bi.btBillType = 1) then 1 else -1 end
		/ 
		case mt.DefUnit when 1 then 1 when 2 then  mt.Unit2Val when 3 then mt.Unit3Val end
		
	)
	as Qty,

	sum((
		(bi.biQty
			*
			case when (bi.btBillType = 1) then 1 else -1 end
			/ 
			bi.biUnitVal) 
		* biPrice) + (biExtra - biDisc - biDiscFromBill - biVat))
	as Val
FROM
		(select * from [fnRated_Ext_bi](@CurrencyGUID)) as bi
		inner join Material as mt on mt.GUID = bi.biMatGUID
		inner join #MatGrpTree as gr on gr.GUID	= mt.GroupGUID
where
	bi.btBillType in (1, 3)
Group by
	mt.GUID,
	mt.Code,
	mt.Name,
	mt.LatinName


create index tt_Result_Qty on #Result(Qty)


select top 10 * from #Result order by Qty Desc

drop TABLE #MatGrpTree
drop TABLE #result            
";


            // Each call creates its own connection from the inherited connectionString, so
            // concurrent calls never share a connection object.
            System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(connectionString);
            // The whole batch is one command text, so its temp tables, indexes and final SELECT
            // all run in the same session.
            System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(SQLString_Page, cn);
            // A timeout of 0 removes the time limit, letting the aggregate over every bill row
            // finish however long it takes.
            da.SelectCommand.CommandTimeout = 0;
            // If @IsAdmin or @AllRec is 1, every MatGroup row enters #MatGrpTree and the Security
            // join is not used.
            da.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@IsAdmin", GetCurrentUserInfo().m_Admin));
            // GetCurrentUserInfo is called once per parameter, so the three values come from three
            // separate calls.
            da.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@AllRec", GetCurrentUserInfo().m_AllRec));
            // @UserFlag is ANDed with Security.BrowseFlag, and a group stays visible when any bit
            // is shared: flag 0x4 matches BrowseFlag 0x6 but not 0x3. With flag 0 no group
            // matches, so a user who is neither admin nor all-records gets an empty table.
            da.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@UserFlag", GetCurrentUserInfo().m_Flag));

            // INSERT, CREATE and DROP statements return no result set, so the table receives the
            // closing SELECT TOP 10.
            System.Data.DataTable dt = new System.Data.DataTable();
            // Fill opens the closed connection, runs the batch and closes the connection again
            // when it finishes.
            da.Fill(dt);
            cn.Close();
            // Columns are MatGUID, Code, Name, LatinName, Qty and Val, with at most ten rows,
            // largest Qty first.
            return dt;

        }
        

        //-------------------------------------------------------
        public static System.Data.DataTable Get_Top10_Best_Sales_Profit_Product()
        {
            // Ranks materials by profit using nested cursors: over groups in path order, then each
            // group's materials, then each material's bills. A material's path is its group path
            // plus '.' and 100000 + its row number, so the six-digit suffixes sort as text in
            // insertion order. Quantities are divided by @UseUnitVal (DefUnitVal, or 1 when that
            // is 0) and unit-1 prices are multiplied by it: 24 pieces at 2 with factor 12 become 2
            // units at 24, totalling 48 either way. Finally, rows are visited longest path first
            // and each adds its totals to its parent group row.
            string SQLString_Page;

            // The moving average cost runs over #biCostList in date order, with incoming bills
            // (btDirection 1) first within a day. An incoming bill with btAffectCostPrice 1 sets
            // CostPrice to (CostPrice*CostQty + qty*price - disc + extra + vat)/(qty + CostQty);
            // each of disc, extra and vat counts only when its affect-cost flag is set. The update
            // is skipped when qty + CostQty lies within 0.000001 of zero. Example: 10 in at 5
            // gives 5, then 10 in at 8 gives (50+80)/20 = 6.5, and 4 out lowers CostQty to 16 but
            // keeps 6.5. When MinanceQtyNotAffectCost is True, a CostQty below 0.000001 resets to
            // 0 before an incoming bill.
            SQLString_Page =
             @"
	--declare @UserFlag			[bigint]
	--declare @IsAdmin			[bit]
	--declare @AllRec				[bit]
	--set @IsAdmin  = 1
	--set @AllRec  = 1
	--set @UserFlag = 0xffff



	declare @MinanceQtyNotAffectCost bit
	set @MinanceQtyNotAffectCost = 0
	select @MinanceQtyNotAffectCost = case when Value = 'True' then 1 else 0 end from options where name = 'MinanceQtyNotAffectCost'


	DECLARE @GroupGUID  uniqueidentifier
	SET @GroupGUID = 0X00
	DECLARE @mATGUID  uniqueidentifier
	SET @mATGUID = 0X00
	DECLARE @CurrencyGUID uniqueidentifier
	SET @CurrencyGUID = 0X00
----------------------------------------------
	Declare @result Table(
		RowType int,   -- 1: Group, 2: Mat, 3:Bill
		MatGroupBillGUID uniqueidentifier,
		ParentGUID uniqueidentifier,
		MaterialCode nvarchar(250),
		MaterialName nvarchar(250),
		UnitName nvarchar(250),
		Qty float,
		CostValue float,
		SalesValue float,
		LastCostPrice float,
		LastInPrice float,
		[path] varchar(400)
	)
	----------------------------------------------
	set @MatGUID = ISNULL(@MatGUID, 0x00)
	----------------------------------------------
	create table #GrTree ( 
			GUID	[UNIQUEIDENTIFIER], 
			Parent	[UNIQUEIDENTIFIER],
			[path]		varchar(400),
			Level int
			) 
	
	if (@IsAdmin = 1 OR @AllRec = 1)
	begin
		if @MatGUID = 0x00	
			insert into #GrTree exec [prcGetByLevelWithPath_MatGroup] @GroupGUID, 0
		else
			insert into #GrTree SELECT gr.GUID, ParentGUID, '', 0 as path from MatGroup as gr 
			INNER JOIN Material as mt On mt.GroupGUID = gr.GUID and mt.GUID = @MatGUID
	end
	else
	begin
		if @MatGUID = 0x00	
			insert into #GrTree(GUID, Parent, Level, path) 
			SELECT ac.GUID, ac.ParentGUID, Level, Path
			FROM fnGetByLevelWithPath_MatGroup(@GroupGUID, 100) as ac
			INNER JOIN Security AS s ON s.GUID = ac.GUID AND s.BrowseFlag & @UserFlag <> 0
		else
			insert into #GrTree SELECT gr.GUID, ParentGUID, '', 0 as path from MatGroup as gr 
			INNER JOIN Material as mt On mt.GroupGUID = gr.GUID and mt.GUID = @MatGUID
	end

	-------------------------------------------
	
	----------------------------------------------
		Create Table #MtList ( 
				num int identity(1,1),
				GUID	[UNIQUEIDENTIFIER], 
				mtName	[VARCHAR](256) COLLATE ARABIC_CI_AI, 
				mtCode	[VARCHAR](256) COLLATE ARABIC_CI_AI,
				mtLatinName	[VARCHAR](256) COLLATE ARABIC_CI_AI, 
				DefUnit [int],
				[path]		varchar(400)
				) 

	----------------------------------------------
	declare @CurGrGUID uniqueidentifier	
	declare @CurGrName	[VARCHAR](256)
	declare @CurGrCode	[VARCHAR](256)
	declare @CurParent	[UNIQUEIDENTIFIER]
	declare @curPath varchar(400)
	
	declare c cursor for select g.GUID, gr.Name, gr.Code, g.Parent, g.[path] from #GrTree as g inner join MatGROUP as gr on g.GUID = gr.GUID order by [path]
    OPEN c
    FETCH NEXT FROM c INTO @CurGrGUID, @CurGrName, @CurGrCode, @CurParent, @CurPath

    WHILE @@FETCH_STATUS = 0
    BEGIN
		----------- Loop for Groups ------------------------
		if @MatGUID = 0x00 
		begin
			Insert Into @result
				SELECT
					1,
					@CurGrGUID,
					@CurParent,
					@CurGrCode, 
					@CurGrName, 
					null,
					null,
					null,
					null,
					null,
					null,
					@curPath
		end
		-----------------------------------
		DELETE #MtList


		if @MatGUID = 0x00
		begin	
			insert into #MtList select GUID, Name, Code, LatinName, DefUnit, @CurPath 
			from Material 
			WHERE 
				GroupGuid = @CurGrGUID
		end
		else
		begin
			insert into #MtList select GUID, Name, Code, LatinName, DefUnit, @CurPath 
			from 
				Material 
			WHERE GUID = @MatGUID
		end
		
		
		Update #MtList SET path = path + '.' + CAST((100000 + num) as varchar)
		
		Declare @CurMatGUID uniqueidentifier
		Declare @CurMatCode varchar(250)
		Declare @CurMatName varchar(250)
		Declare @CurMatLatinName varchar(250)
		Declare @CurMatDefUnit int
		Declare @CurMatPath varchar(400)
		

--select GUID, mtName, mtCode, mtLatinName, DefUnit, [path] from @mtList ORDER By [path]

		declare m cursor for select GUID, mtName, mtCode, mtLatinName, DefUnit, [path] from #mtList ORDER By [path]
		OPEN m
		FETCH NEXT FROM m INTO @CurMatGUID, @CurMatName, @CurMatCode, @CurMatLatinName, @CurMatDefUnit, @CurMatPath

		WHILE @@FETCH_STATUS = 0
		BEGIN
			--------------- Loop for materials --------------------	
			-----------------------------------						
			DECLARE @UseUnitVal float
			DECLARE @UseUnitName nVarchar(100)
			SELECT		
				@UseUnitVal =  
					CASE [DefUnitVal] WHEN 0 THEN 1 ELSE [DefUnitVal] END 
				,
				@UseUnitName = 
					CASE [DefUnitVal] WHEN 0 THEN Unit1 ELSE [DefUnitName] END 
				
			FROM
				vwMaterial
			WHERE 
				GUID = @CurMatGUID
			-----------------------------------
			Declare @CurbuDate datetime
			Declare @CurbtDirection int
			DECLARE @CurbtAffectCostPrice int
			Declare @CurBillGUID	[UNIQUEIDENTIFIER]
			Declare @CurBillType varchar(250)
			Declare @CurbiQty float
			Declare @CurbiPrice float
			Declare @CurbiUnity	varchar(250)
			Declare @CurBipath	varchar(400)
			Declare @CurStoreName	varchar(250)
			Declare @CurCustName	varchar(250)
			Declare @SumInQty float
			Declare @SumOutQty float
			-----------------------------------

			create TABLE #biList ( 
					num int identity(1,1),
					buDate datetime,
					btDirection int,
					BillGUID	[UNIQUEIDENTIFIER], 
					BillType nvarchar(250) collate Arabic_CI_AS,
					biQty float,
					biPrice float,
					biUnity nvarchar(250) collate Arabic_CI_AS,
					store varchar(250) collate Arabic_CI_AS,
					[path]		varchar(400),
					btExtraAffectProfit		bit,
					btDiscAffectProfit		bit,	
					btVATAffectProfit		bit,
					biDisc					float,
					biExtra					float,
					biVat					float

					) 
			--set identity_insert #biList on
			insert into #biList (buDate, btDirection, BillGUID, BillType, 
				biQty, biPrice, biUnity, store, [path],
				btExtraAffectProfit		,
				btDiscAffectProfit		,
				btVATAffectProfit		,
				biDisc					,
				biExtra					,
				biVat					
			
			)
			select 
				buDate, 
				btDirection , 
				buGUID, 
				buFormatedNumber, 
				biQty / @UseUnitVal * btDirection * -1, 
				biRatedUnit1Price  * @UseUnitVal, 
				biUnitName,
				'',
				@CurMatPath,
				btExtraAffectProfit		,
				btDiscAffectProfit		,
				btVATAffectProfit		,
				biRatedTotalDisc,
				biRatedTotalExtra,
				biRatedVat
			from 
				--vwExtended_bi as bi
				(select * from fnRated_Ext_Bi(@CurrencyGUID)) as bi
				--INNER JOIN ReportSource AS r on r.GUID = bi.buTypeGUID and r.SPID = @@SPID
			WHERE 
				bi.btAffectProfit = 1 and
				((bi.btPostOptions & 1) <> 0)
				and
				biMatGUID = @CurMatGUID and
				btAffectProfit = 1
			order by buDate, btDirection DESC, buNumber
			
			Update #biList SET path = path + CAST((100000 + num) as varchar)
			-----------------------------------			
--select * from #biList
			-----------------------------------
			create TABLE #biCostList ( 
					num int identity(1,1),
					buDate datetime,
					btDirection int,
					btAffectCostPrice int,
					BillGUID	[UNIQUEIDENTIFIER], 
					BillType nvarchar(250),
					biQty float,
					biPrice float,
					biUnity nvarchar(250),
					[path]		varchar(400),
					CostPrice float,
					CostQty float,
					btDiscAffectCost bit,
					btExtraAffectCost bit,
					btVATAffectCost bit,
					biDisc float,
					biExtra float,
					biVat float
			)
			insert into #biCostList (buDate, btDirection, btAffectCostPrice, BillGUID, BillType, 
				biQty, biPrice, biUnity, [path],
					btDiscAffectCost,
					btExtraAffectCost,
					btVATAffectCost,
					biDisc,
					biExtra,
					biVat
			)
			select 
				buDate, 
				btDirection , 
				btAffectCostPrice,
				buGUID, 
				buFormatedNumber, 
				biQty / @UseUnitVal, 
				biRatedUnit1Price  * @UseUnitVal, 
				biUnitName,
				@CurMatPath,
				btDiscAffectCost,
				btExtraAffectCost,
				btVATAffectCost,
				biRatedTotalDisc,
				biRatedTotalExtra,
				biRatedVat

			from 
				--vwExtended_bi as bi
				(select * from fnRated_Ext_Bi(@CurrencyGUID)) as bi
				--inner join #CostGUID as co on co.GUID = bi.biCostGUID
			WHERE 
				((bi.btPostOptions & 1) <> 0)
				and				
				biMatGUID = @CurMatGUID
			order by buDate, btDirection DESC, buNumber
-----------------------------------------
--select * from #biCostList
-----------------------------------------
			Declare @CurNum int
			DECLARE @CostPrice float
			DECLARE @LastInPrice float
			Declare @CostQty float
			SET @CostPrice = 0
			SET @CostQty = 0
			set @LastInPrice = 0

			Declare @btDiscAffectCost bit
			Declare @btExtraAffectCost bit

			Declare @btVATAffectCost	bit
			Declare @CurbiDisc			float
			Declare @CurbiExtra		float
			Declare @CurbiVAT			float

			declare bc cursor for select Num, buDate, btDirection, btAffectCostPrice, BillGUID, BillType, 
				biQty, biPrice, biUnity, [path],
				btDiscAffectCost,
				btExtraAffectCost,
				btVATAffectCost,
				biDisc,
				biExtra,
				biVat

			from #biCostList ORDER By [path]
			OPEN bc
			FETCH NEXT FROM bc INTO @CurNum, @CurbuDate, @CurbtDirection, @CurbtAffectCostPrice, @CurbillGUID, @CurBillType, 
				@CurbiQty, @CurbiPrice, @CurbiUnity, @CurBiPath,
				@btDiscAffectCost,
				@btExtraAffectCost,

				@btVATAffectCost,
				@CurbiDisc		,
				@CurbiExtra		,
				@CurbiVAT		


			WHILE @@FETCH_STATUS = 0
			BEGIN

				if ( @CurbtDirection = 1)
				begin
					if (@CostQty < 0.000001 AND @MinanceQtyNotAffectCost = 1) 
						set @CostQty = 0

					if ((@CurbiQty + @CostQty) > 0.000001 or  (@CurbiQty + @CostQty) < -0.000001)
						if (@CurbtAffectCostPrice = 1)
						begin
							SET @CostPrice = ((@CostPrice * @CostQty) + 
								(
								(@CurbiQty * @CurbiPrice)  
								- case @btDiscAffectCost when 0 then 0 else @CurbiDisc end
								+ case @btExtraAffectCost when 0 then 0 else @CurbiExtra end
								+ case @btVATAffectCost when 0 then 0 else @CurbiVAT end
								)
								)
								/(@CurbiQty + @CostQty)


							SET @LastInPrice = @CurbiPrice
						end
					set @CostQty = @CurbiQty + @CostQty
					
					Update #biCostList set CostPrice = @CostPrice, CostQty = @CostQty WHERE Num = @CurNum

				end
				else
				begin
					set @CostQty = @CostQty - @CurbiQty
					Update #biCostList set CostPrice = @CostPrice, CostQty = @CostQty WHERE Num = @CurNum
				end

				-----------------------------------
				
			FETCH NEXT FROM bc INTO @CurNum, @CurbuDate, @CurbtDirection, @CurbtAffectCostPrice, @CurbillGUID, @CurBillType, 
				@CurbiQty, @CurbiPrice, @CurbiUnity, @CurBiPath,
				@btDiscAffectCost,
				@btExtraAffectCost,

				@btVATAffectCost,
				@CurbiDisc		,
				@CurbiExtra		,
				@CurbiVAT		
			END

			CLOSE bc
			DEALLOCATE bc

-----------------------------------
--SELECT * FROM #biCostList
-----------------------------------			
			DECLARE @SumCost float
			DECLARE @SumSales float
			DECLARE @SumProfit float
			DECLARE @SumQty float
			DECLARE @CurPriceCost float

			DECLARE 	@btExtraAffectProfit	bit
			DECLARE 	@btDiscAffectProfit		bit
			DECLARE 	@btVATAffectProfit		bit
			DECLARE 	@biDisc					float
			DECLARE 	@biExtra				float
			Declare		@biVat					float


			set @SumCost = 0
			set @SumSales = 0
			set @SumProfit = 0
			set @SumQty = 0
			set @CurPriceCost = 0

			-----------------------------------
			--select buDate, btDirection , BillGUID, BillType, biQty, biPrice, biUnity, Store, [path] from #biList ORDER By [path]
			-----------------------------------

			declare b cursor for select buDate, btDirection , BillGUID, BillType, 
				biQty, biPrice, biUnity, Store, [path] ,
				btExtraAffectProfit		,
				btDiscAffectProfit		,
				btVATAffectProfit		,
				biDisc					,
				biExtra					,
				biVat					


			from #biList ORDER By [path]
			OPEN b
			FETCH NEXT FROM b INTO @CurbuDate, @CurbtDirection , @CurbillGUID, @CurBillType, 
				@CurbiQty, @CurbiPrice, @CurbiUnity, @curStoreName, @CurBiPath,
				@btExtraAffectProfit	,
				@btDiscAffectProfit		,
				@btVATAffectProfit		,
				@biDisc					,
				@biExtra				,
				@biVat					

			WHILE @@FETCH_STATUS = 0
			BEGIN
				-- Calc Profit Of Material --------
				SELECT top 1 @CurPriceCost = CostPrice FROM #biCostList WHERE buDate <= @CurbuDate ORDER BY budate DESC
--select @CurPriceCost
--select @CurbtDirection

				set @SumSales = @SumSales + (@CurbiQty * @CurbiPrice)

				if (@btExtraAffectProfit = 1)
					set @SumSales = @SumSales + (@biExtra * @CurbtDirection*-1)
				if (@btDiscAffectProfit = 1)
					set @SumSales = @SumSales - (@biDisc * @CurbtDirection*-1)
				if (@btVATAffectProfit = 1)
					set @SumSales = @SumSales + (@biVat * @CurbtDirection*-1)

				set @SumCost = @SumCost + (@CurbiQty * @CurPriceCost)
				set @SumProfit = 0
				set @SumQty = @SumQty + @CurbiQty

				-----------------------------------
				
				FETCH NEXT FROM b INTO @CurbuDate, @CurbtDirection , @CurbillGUID, @CurBillType, 
					@CurbiQty, @CurbiPrice, @CurbiUnity, @curStoreName, @CurBiPath,
					@btExtraAffectProfit	,
					@btDiscAffectProfit		,
					@btVATAffectProfit		,
					@biDisc					,
					@biExtra				,
					@biVat					
			END

			CLOSE b
			DEALLOCATE b
			-----------------------------------
				Insert Into @result
				SELECT
					2,
					@CurMatGUID,
					@CurGrGUID,
					@CurMatCode, 
					@CurMatName, 
					@UseUnitName,
					@SumQty,
					@SumCost,
					@SumSales,
					@CostPrice,
					@LastInPrice,
					@CurMatPath

			-----------------------------------
			DROP TABLE #biList
			DROP TABLE #biCostList
			--//////////////////////////////////////////////////////////////////
			FETCH NEXT FROM m INTO @CurMatGUID, @CurMatName, @CurMatCode, @CurMatLatinName, @CurMatDefUnit, @CurMatPath
		END

		CLOSE m
		DEALLOCATE m
		
		-----------------------------------
	    FETCH NEXT FROM c INTO @CurGrGUID, @CurGrName, @CurGrCode, @CurParent, @CurPath
	    
	END

    CLOSE c
    DEALLOCATE c
    ----------------------------------------------
--select * from @result
	----------------------------------------------
drop table #MtList


	--SELECT AccEntryGUID, debit, credit, path FROM @result where RowType = 1 order by len(path) desc
	
	DECLARE @GUID1 uniqueidentifier
	DECLARE @ParentGUID1 uniqueidentifier
	DECLARE @Path1 varchar(500)
	declare @CostValue1 float
	declare @SalesValue1 float
	declare @Qty1 float


	--select MaterialName , RowType, MatGroupBillGUID, ParentGUID, [path] from @result order by len(path) DESC, RowType DESC


	declare c1 cursor for select MatGroupBillGUID, ParentGUID, [path] from @result order by len(path) DESC, RowType DESC
    OPEN c1
    FETCH NEXT FROM c1 INTO @GUID1, @ParentGUID1, @Path1

    WHILE @@FETCH_STATUS = 0
    BEGIN
		SELECT @Qty1 = Qty, @CostValue1 = CostValue, @SalesValue1 = SalesValue from @result where MatGroupBillGUID = @GUID1

		update @result set 
			Qty = isnull(Qty, 0) + isnull(@Qty1, 0), 
			CostValue = isnull(CostValue, 0) + isnull(@CostValue1, 0),
			SalesValue = isnull(SalesValue, 0) + isnull(@SalesValue1, 0)
		where MatGroupBillGUID = @ParentGUID1

		FETCH NEXT FROM c1 INTO @GUID1, @ParentGUID1, @Path1
	end
    CLOSE c1
    DEALLOCATE c1
	
	----------------------------------------------
    DROP TABLE #GrTree
    
	----------------------------------------------
	SELECT TOP 10
		RowType,
		MatGroupBillGUID,
		MaterialCode, 
		MaterialName, 
		UnitName AS UnitName,
		Qty,
		CostValue,
		SalesValue,
		SalesValue - CostValue AS Profit,
		case Qty when 0 then 0 else CostValue/Qty end AS AvgCostPrice,
		case Qty when 0 then 0 else SalesValue/Qty end AS AvgSalesPrice,
		case CostValue when 0 then 1 else (SalesValue - CostValue)/CostValue end AS PresentProfitOfCost,
		case SalesValue when 0 then 1 else (SalesValue - CostValue)/SalesValue end AS PresentProfitOfSales,
		LastCostPrice,
		LastInPrice,
		[path]	
	FROm @result
	WHERE
		RowType = 2 
		AND
		(Qty > 0.00000 OR  Qty < -0.00000)
ORDER BY
		(SalesValue - CostValue) desc
	----------------------------------------------

";


            System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(connectionString);
            System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(SQLString_Page, cn);
            // No time limit here: the batch opens a cursor per group and per material, plus two
            // per material over bills, and queries fnRated_Ext_Bi twice for each material, so run
            // time grows with materials times bills.
            da.SelectCommand.CommandTimeout = 0;
            // The flags also pick the group tree's source. With @IsAdmin or @AllRec at 1, rows
            // come from prcGetByLevelWithPath_MatGroup; otherwise they come from
            // fnGetByLevelWithPath_MatGroup with argument 100, kept only where Security.BrowseFlag
            // shares a bit with @UserFlag.
            da.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@IsAdmin", GetCurrentUserInfo().m_Admin));
            da.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@AllRec", GetCurrentUserInfo().m_AllRec));
            da.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@UserFlag", GetCurrentUserInfo().m_Flag));

            // SELECTs that only assign variables, and the inserts and updates, return no result
            // set, so the table receives the closing SELECT TOP 10.
            System.Data.DataTable dt = new System.Data.DataTable();
            // During Fill, the sales pass reads each posted bill of the material with
            // btAffectProfit 1. It adds qty*price to SalesValue, and adds qty times the CostPrice
            // of the latest cost row dated on or before that bill to CostValue. Quantities there
            // carry btDirection * -1, so outgoing bills count positive and incoming ones negative;
            // extra and VAT are added and discount subtracted with that same sign, each only when
            // its affect-profit flag is set. Example: 3 out at 10 with cost 6.5 adds 30 to sales
            // and 19.5 to cost.
            da.Fill(dt);
            cn.Close();
            // Rows are materials only (RowType 2) with Qty not exactly 0, ordered by Profit =
            // SalesValue - CostValue. PresentProfitOfCost and PresentProfitOfSales are 1 when
            // their divisor is 0. Example: sales 150 and cost 100 give profit 50, which is 0.5 of
            // cost and 0.333 of sales. LastCostPrice is the final moving average, and LastInPrice
            // is the price of the last incoming bill that updated it.
            return dt;

        }
        //-------------------------------------------------------
        public static System.Data.DataTable Get_Top10_Best_Sales_Val_Cust()
        {
            // Ranks customers by net bill value. Each vwExt_Bu row of type 1 adds buTotal +
            // buTotalExtra + buItemsExtra - buTotalDisc - buItemsDisc, and each row of type 3
            // subtracts it. Example: a sale of 1000 with 50 extra and 30 discount adds 1020, and a
            // return of 200 subtracts 200, leaving 820.
            string SQLString_Page;

            // A customer counts only when its account's ParentGUID is in #AccGrp. The test is on
            // the direct parent, so an account under a nested subgroup depends on that subgroup's
            // own Security row. Admin or all-records users get every AccGroup.
            SQLString_Page =
             @"
--declare @IsAdmin bit
--declare @AllRec bit
--declare @UserFlag bigint
--set @IsAdmin  = 1
--set @AllRec  = 1
--set @UserFlag = 0xffff


declare @CurrencyGUID UNIQUEIDENTIFIER
set @CurrencyGUID = 0x00

create table #AccGrp( 
		GUID	[UNIQUEIDENTIFIER]
) 
create table #Result( 
		CustGUID UNIQUEIDENTIFIER,
		Code varchar(250)		collate Arabic_Ci_AS,
		Name varchar(250)		collate Arabic_Ci_AS,
		LatinName varchar(250)		collate Arabic_Ci_AS,
		Val float,
)
	

if (@IsAdmin = 1 OR @AllRec = 1)
	insert into #AccGrp(GUID) 
	SELECT ag.GUID
	FROM AccGroup as ag
else
	insert into #AccGrp(GUID) 
	SELECT gr.GUID
	FROM AccGroup as gr
	INNER JOIN Security AS s ON s.GUID = gr.GUID AND s.BrowseFlag & @UserFlag <> 0


create index tt_MatGrpTree_GUID on #AccGrp(GUID)

insert into #Result
select
	cu.GUID,
	ac.Code,
	ac.Name,
	ac.LatinName,	
	sum(
		(bu.buTotal + bu.buTotalExtra + bu.buItemsExtra - bu.buTotalDisc - bu.buItemsDisc)
		*
		case when (bu.btBillType = 1) then 1 else -1 end)
	as Val

FROM
		(select * from [vwExt_Bu]) as bu
		inner join Customer as cu on cu.GUID = bu.buCustGUID
		inner join Account as ac on ac.GUID = cu.AccGUID
		inner join #AccGrp as ag on ag.GUID	= ac.ParentGUID
where
	bu.btBillType in (1, 3)
Group by
	cu.GUID,
	ac.Code,
	ac.Name,
	ac.LatinName	


create index tt_Result_Val on #Result(Val)


select top 10 * from #Result order by Val Desc

drop TABLE #AccGrp
drop TABLE #result
";


            System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(connectionString);
            System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(SQLString_Page, cn);
            da.SelectCommand.CommandTimeout = 0;
            da.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@IsAdmin", GetCurrentUserInfo().m_Admin));
            da.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@AllRec", GetCurrentUserInfo().m_AllRec));
            da.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@UserFlag", GetCurrentUserInfo().m_Flag));

            // Columns are CustGUID, Code, Name, LatinName and Val; code and names come from the
            // customer's Account row, not the Customer row.
            System.Data.DataTable dt = new System.Data.DataTable();
            da.Fill(dt);
            cn.Close();
            return dt;

        }
        //-------------------------------------------------------
        public static System.Data.DataTable Get_Top10_Best_InvoiceCount_Cust()
        {
            // Ranks customers by how many vwExt_Bu rows of bill type 1 or 3 they have; each such
            // row adds one to the customer's count. The count is aliased Val in the SELECT but is
            // inserted into #Result by position, so it lands in InvoiceCount.
            string SQLString_Page;

            // Visibility uses the same AccGroup and Security filter as the value ranking, tested
            // against the account's direct parent group.
            SQLString_Page =
             @"
--declare @IsAdmin bit
--declare @AllRec bit
--declare @UserFlag bigint
--
--set @IsAdmin  = 1
--set @AllRec  = 1
--set @UserFlag = 0xffff


declare @CurrencyGUID UNIQUEIDENTIFIER
set @CurrencyGUID = 0x00

create table #AccGrp( 
		GUID	[UNIQUEIDENTIFIER]
) 
create table #Result( 
		CustGUID UNIQUEIDENTIFIER,
		Code varchar(250)		collate Arabic_Ci_AS,
		Name varchar(250)		collate Arabic_Ci_AS,
		LatinName varchar(250)		collate Arabic_Ci_AS,
		InvoiceCount int,
)
	

if (@IsAdmin = 1 OR @AllRec = 1)
	insert into #AccGrp(GUID) 
	SELECT ag.GUID
	FROM AccGroup as ag
else
	insert into #AccGrp(GUID) 
	SELECT gr.GUID
	FROM AccGroup as gr
	INNER JOIN Security AS s ON s.GUID = gr.GUID AND s.BrowseFlag & @UserFlag <> 0


create index tt_MatGrpTree_GUID on #AccGrp(GUID)

insert into #Result
select
	cu.GUID,
	ac.Code,
	ac.Name,
	ac.LatinName,	
	count(
		
		
		case when (bu.btBillType = 1) then 1 else -1 end)
	as Val

FROM
		(select * from [vwExt_Bu]) as bu
		inner join Customer as cu on cu.GUID = bu.buCustGUID
		inner join Account as ac on ac.GUID = cu.AccGUID
		inner join #AccGrp as ag on ag.GUID	= ac.ParentGUID
where
	bu.btBillType in (1, 3)
Group by
	cu.GUID,
	ac.Code,
	ac.Name,
	ac.LatinName	


create index tt_Result_Val on #Result(InvoiceCount)


select top 10 * from #Result order by InvoiceCount Desc

drop TABLE #AccGrp
drop TABLE #result
";


            System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(connectionString);
            System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(SQLString_Page, cn);
            da.SelectCommand.CommandTimeout = 0;
            da.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@IsAdmin", GetCurrentUserInfo().m_Admin));
            da.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@AllRec", GetCurrentUserInfo().m_AllRec));
            da.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@UserFlag", GetCurrentUserInfo().m_Flag));

            // At most ten rows come back, sorted by InvoiceCount descending; customers with no
            // matching bills never appear because every join is inner.
            System.Data.DataTable dt = new System.Data.DataTable();
            da.Fill(dt);
            cn.Close();
            return dt;

        }

    }
}
