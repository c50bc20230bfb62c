/*
 * Upgrades or repairs a SQL Server or Oracle database schema by running script collections that
 * DataBaseSchema.FillAllSchema, or FillIndexesInCollection for indexes, loads from the application
 * path into the shared databaseschema field. Each public entry point obtains a connection and one
 * transaction, then calls a chain of step methods: table creation, numbered upgrade procedures, C#
 * upgrade steps, index rebuild, drop and recreate of scripted views, functions, procedures,
 * triggers and types, and version stamping. The chain stops and rolls back at the first step whose
 * ResultCreate.result is false. The inherited m_DataType selects the SQL Server path when it
 * equals DataBaseType.SQLServer and the Oracle path otherwise. The step methods read
 * databaseschema.dataSchema, so a loader must have run on the same instance before they are
 * called.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.Windows.Forms;
using System.Data.SqlClient;
 
using Microsoft.Win32;
namespace DataAccess
{
    /// <summary>
    /// Summary description for UpgradeDatabase.
    /// </summary>
    public class UpgradeDatabase: BaseClass
    {
        /// <summary>
        /// create instance from DataBaseSchema class.
        /// </summary>
        DataBaseSchema databaseschema=new DataBaseSchema();
        /// <summary>
        /// this function upgrade data base to last kernel.
        /// programmer has to make a procedure and create script to upgrade old data base to newest data base.
        /// enter to this function data base path and version you want data base change to it.
        /// </summary>
        /// <param name="app_path">application path</param>
        /// <param name="app_version">application version</param>
        /// <param name="db_version">data base version</param>
        /// <param name="app_extver">application extend version for control in difference between AccDB_EA and AccDB_P</param>
        /// <param name="db_extver">database extend version for control in difference between AccDB_EA and AccDB_P</param>
        /// <returns>result message</returns>
        public NewDatabase.ResultCreate UpgradeDataBase_NORDELIX(BaseClass.ConnectionInfo connectioninfo, string app_path,int app_version,int db_version, int app_extver, int db_extver)
        {
            // Every step below reports through a ResultCreate whose result flag decides whether
            // the chain goes on. The value returned is either the first failing step's result or,
            // after commit, the result from UpgardeExtendesProperties. The object created here is
            // only a starting value that the next assignment replaces.
            NewDatabase.ResultCreate resultcreat=new NewDatabase.ResultCreate();
             
            // FillAllSchema fills the collections that every later step iterates. When it fails
            // the method returns before any connection is opened, so the database is not touched
            // at all.
            resultcreat=databaseschema.FillAllSchema(app_path);
            if (resultcreat.result==false)
            {
                return resultcreat;
            }
            // Any m_DataType other than DataBaseType.SQLServer takes the Oracle branch below,
            // which follows a different step order and has no version 14 migration.
            if (m_DataType==DataBaseType.SQLServer)
            {
                SqlConnection myconnection=new SqlConnection(connectioninfo.GetConnectionString());
                myconnection.Open();
               
                // All SQL Server steps share this one connection and transaction, and each helper
                // attaches the transaction to its own commands. A Rollback after any failure
                // therefore undoes the table copies, drops, upgrade steps and version stamps made
                // earlier in the same run, because SQL Server DDL is transactional.
                SqlTransaction mysqltransaction=myconnection.BeginTransaction();

                // Chooses the version 14 table migration when an application of version 14 or
                // later meets a database at version 13 or below. Example: app_version 20 with
                // db_version 10 takes this branch. Both app_version 20 with db_version 14 and
                // app_version 13 with db_version 10 take the else branch.
                if ((app_version >= 14) && (db_version <= 13))
                {
                    // Brings the database to version 13 while the old table layout is still in
                    // place. Passing 13 as the target makes the step runner call
                    // Upgrade_from_0010_To_0011 through Upgrade_from_0012_To_0013 when db_version
                    // is 10, and call no step when db_version is already 13.
                    resultcreat = CallUpgradeProcedures(myconnection, mysqltransaction, 13, db_version);

                    if (resultcreat.result == false)
                    {
                        mysqltransaction.Rollback();
                        return resultcreat;
                    }
                    // Removes every view in the database, not only those in the schema scripts,
                    // before the legacy tables are copied and dropped. The functions, procedures
                    // and triggers go next. MaintenanceDataBaseWithOutTables later recreates the
                    // scripted objects from the loaded collections.
                    resultcreat = prcDropAllViews(myconnection, mysqltransaction);

                    if (resultcreat.result == false)
                    {
                        mysqltransaction.Rollback();
                        return resultcreat;
                    }
                    resultcreat = prcDropAllFunctions(myconnection, mysqltransaction);

                    if (resultcreat.result == false)
                    {
                        mysqltransaction.Rollback();
                        return resultcreat;
                    }
                    resultcreat = prcDropAllProc(myconnection, mysqltransaction);

                    if (resultcreat.result == false)
                    {
                        mysqltransaction.Rollback();
                        return resultcreat;
                    }
                    resultcreat = prcDropAllTrigger(myconnection, mysqltransaction);

                    if (resultcreat.result == false)
                    {
                        mysqltransaction.Rollback();
                        return resultcreat;
                    }

                    // Runs every m_Upgrade script again after the wholesale procedure and function
                    // drop. CallUpgradeProcedures further down drops and recreates the same
                    // objects before it runs steps 13 onward.
                    resultcreat = CreateUpgradeProcedres(myconnection, mysqltransaction);

                    if (resultcreat.result == false)
                    {
                        mysqltransaction.Rollback();
                        return resultcreat;
                    }

                    // Moves each legacy table's rows into a copy whose name ends in 0 and drops
                    // the original. As a result, the next step finds those tables missing and
                    // creates them in the new layout.
                    resultcreat = prcCustomTransToTempTableForVer14(myconnection, mysqltransaction);
                    if (resultcreat.result == false)
                    {
                        mysqltransaction.Rollback();
                        return resultcreat;
                    }


                    // MaintenanceTables runs a create script only for a table that does not exist.
                    // At this point that includes every table the copy step dropped, so the new
                    // definitions come from the current table scripts rather than from the old
                    // database.
                    resultcreat = MaintenanceTables(myconnection, mysqltransaction);
                    if (resultcreat.result == false)
                    {
                        mysqltransaction.Rollback();
                        return resultcreat;
                    }

                

                    // Must run after MaintenanceTables, because it inserts the saved rows into the
                    // recreated tables and would fail if they did not exist yet. The copies ending
                    // in 0 are left in place by this step.
                    resultcreat = prcCustomTransFromTempTableForVer14(myconnection, mysqltransaction);
                    if (resultcreat.result == false)
                    {
                        mysqltransaction.Rollback();
                        return resultcreat;
                    }

                    // Runs the remaining steps starting at 13. For app_version 20 that is seven
                    // procedures, Upgrade_from_0013_To_0014 through Upgrade_from_0019_To_0020.
                    resultcreat = CallUpgradeProcedures(myconnection, mysqltransaction, app_version, 13);
                    if (resultcreat.result == false)
                    {
                        mysqltransaction.Rollback();
                        return resultcreat;
                    }


                }
                else
                {
                    // Tables missing from the database are created first, then steps run from
                    // db_version to app_version. MaintenanceTables never alters a table that
                    // already exists, so column changes on existing tables have to come from the
                    // upgrade procedures.
                    resultcreat = MaintenanceTables(myconnection, mysqltransaction);
                    if (resultcreat.result == false)
                    {
                        mysqltransaction.Rollback();
                        return resultcreat;
                    }
                    resultcreat = CallUpgradeProcedures(myconnection, mysqltransaction, app_version, db_version);
                    if (resultcreat.result == false)
                    {
                        mysqltransaction.Rollback();
                        return resultcreat;
                    }
                }

                // Both branches pass the original db_version here, so the C# steps cover the full
                // range even after the version 14 migration. Example: db_version 60 with
                // app_version 65 reaches the password hashing tied to step 63.
                resultcreat = CallCSHARPUpgradeProcedures(myconnection, mysqltransaction, app_version, db_version); 
                if (resultcreat.result == false)
                {
                    mysqltransaction.Rollback();
                    return resultcreat;
                }
                
                // Each listed index is dropped when present and created again, after the data
                // changes made by the steps above.
                resultcreat = MaintenanceIndexes(myconnection, mysqltransaction);
                if (resultcreat.result == false)
                {
                    mysqltransaction.Rollback();
                    return resultcreat;
                }
                // Drops and recreates the scripted views, functions, procedures, triggers and
                // table types. Tables and their rows are left as they are.
                resultcreat = MaintenanceDataBaseWithOutTables(myconnection, mysqltransaction);
                if (resultcreat.result == false)
                {
                    mysqltransaction.Rollback();
                    return resultcreat;
                }
                
                // Stamps the version last, inside the same transaction. A run that rolls back
                // leaves the stored version at its old value, so the same range of steps is
                // selected on the next attempt.
                resultcreat=UpgardeExtendesProperties(myconnection,mysqltransaction,app_version,app_extver);


                
              
                if (resultcreat.result == false)
                {
                    mysqltransaction.Rollback();
                    return resultcreat;
                }
                
                // Commit is reached only after every step has succeeded. The connection is closed
                // and disposed on this path.
                mysqltransaction.Commit();
                myconnection.Close();
                myconnection.Dispose();
            }
            else
            {
                // The Oracle branch runs tables and objects first, then indexes, then the upgrade
                // procedures, then the version properties. This differs from the SQL Server order,
                // where the upgrade procedures run before the objects are rebuilt.
                OracleConnection myconnection=new OracleConnection(connectioninfo.GetConnectionString());
                myconnection.Open();
                OracleTransaction myOrcTransaction=myconnection.BeginTransaction();
                // MaintenanceDataBase creates missing tables and then drops and recreates the
                // scripted objects in one call.
                resultcreat=MaintenanceDataBase(myconnection,myOrcTransaction);
                if (resultcreat.result==false)
                {
                    myOrcTransaction.Rollback();
                    return resultcreat;
                }
                resultcreat  = MaintenanceIndexes(myconnection, myOrcTransaction);
                if (resultcreat.result == false)
                {
                    myOrcTransaction.Rollback();
                    return resultcreat;
                }

                resultcreat = CallUpgradeProcedures(myconnection, myOrcTransaction, app_version, db_version);

                if (resultcreat.result == false)
                {
                    myOrcTransaction.Rollback();
                    return resultcreat;
                }

                resultcreat=UpgardeExtendesProperties(myconnection,myOrcTransaction,app_version,app_extver);


                if (resultcreat.result == false)
                {
                    myOrcTransaction.Rollback();
                    return resultcreat;
                }

                myOrcTransaction.Commit();

                myconnection.Close();
                myconnection.Dispose();
            }
            return resultcreat;
        }
        /// <summary>
        /// This is the same sequence as UpgradeDataBase_NORDELIX without the version 14 table
        /// migration. It suits databases already in the new format.
        /// </summary>
        public  NewDatabase.ResultCreate UpgradeDataBase(BaseClass.ConnectionInfo connectioninfo, string app_path, int app_version, int db_version, int app_extver, int db_extver)
        {
            NewDatabase.ResultCreate resultcreat = new NewDatabase.ResultCreate();

            resultcreat = databaseschema.FillAllSchema(app_path);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection myconnection = new SqlConnection(connectioninfo.GetConnectionString());
                myconnection.Open();
                SqlTransaction mysqltransaction = myconnection.BeginTransaction();
                // Missing tables are created before the version steps run, so a step procedure can
                // rely on every table defined by the current table scripts being present.
                resultcreat = MaintenanceTables(myconnection, mysqltransaction);
                if (resultcreat.result == false)
                {
                    mysqltransaction.Rollback();
                    return resultcreat;
                }
                // Example: db_version 62 with app_version 64 runs Upgrade_from_0062_To_0063 and
                // Upgrade_from_0063_To_0064. CallCSHARPUpgradeProcedures then covers the same
                // range and, because it includes 63, hashes the user passwords.
                resultcreat = CallUpgradeProcedures(myconnection, mysqltransaction, app_version, db_version);
                if (resultcreat.result == false)
                {
                    mysqltransaction.Rollback();
                    return resultcreat;
                }




                resultcreat = CallCSHARPUpgradeProcedures(myconnection, mysqltransaction, app_version, db_version);
                if (resultcreat.result == false)
                {
                    mysqltransaction.Rollback();
                    return resultcreat;
                }

                // Indexes are rebuilt before the objects, the same order as in
                // UpgradeDataBase_NORDELIX.
                resultcreat = MaintenanceIndexes(myconnection, mysqltransaction);
                if (resultcreat.result == false)
                {
                    mysqltransaction.Rollback();
                    return resultcreat;
                }
                resultcreat = MaintenanceDataBaseWithOutTables(myconnection, mysqltransaction);
                if (resultcreat.result == false)
                {
                    mysqltransaction.Rollback();
                    return resultcreat;
                }

                // The version stamp is the last step, so a failed upgrade keeps the old version
                // after the rollback.
                resultcreat = UpgardeExtendesProperties(myconnection, mysqltransaction, app_version, app_extver);




                if (resultcreat.result == false)
                {
                    mysqltransaction.Rollback();
                    return resultcreat;
                }

                mysqltransaction.Commit();
                myconnection.Close();
                myconnection.Dispose();
            }
            else
            {
                OracleConnection myconnection = new OracleConnection(connectioninfo.GetConnectionString());
                myconnection.Open();
                OracleTransaction myOrcTransaction = myconnection.BeginTransaction();
                // On Oracle the upgrade procedures run after the tables, objects and indexes are
                // in place, and no C# steps run.
                resultcreat = MaintenanceDataBase(myconnection, myOrcTransaction);
                if (resultcreat.result == false)
                {
                    myOrcTransaction.Rollback();
                    return resultcreat;
                }
                resultcreat = MaintenanceIndexes(myconnection, myOrcTransaction);
                if (resultcreat.result == false)
                {
                    myOrcTransaction.Rollback();
                    return resultcreat;
                }

                resultcreat = CallUpgradeProcedures(myconnection, myOrcTransaction, app_version, db_version);

                if (resultcreat.result == false)
                {
                    myOrcTransaction.Rollback();
                    return resultcreat;
                }

                resultcreat = UpgardeExtendesProperties(myconnection, myOrcTransaction, app_version, app_extver);


                if (resultcreat.result == false)
                {
                    myOrcTransaction.Rollback();
                    return resultcreat;
                }

                myOrcTransaction.Commit();

                myconnection.Close();
                myconnection.Dispose();
            }
            return resultcreat;
        }
        /// <summary>
        /// call both function upgradedbversion and upgradecreatorversion
        /// </summary>
        public NewDatabase.ResultCreate UpgardeExtendesProperties(System.Data.Common.DbConnection conn,System.Data.Common.DbTransaction tr,int app_version,int app_extver)
        {
            // Runs UpgradeDBversion and then UpgradeCreatorversion on the caller's connection and
            // transaction. If the first fails, its result is returned and the creator version is
            // not written; otherwise the second call's result is returned. Nothing here commits,
            // because the caller owns the transaction.
            NewDatabase.ResultCreate resultcreat=new NewDatabase.ResultCreate();
            resultcreat=this.UpgradeDBversion(conn,tr,app_version,app_extver);
            if (resultcreat.result==false)
            {
                return resultcreat;
            }
            resultcreat =this.UpgradeCreatorversion(conn, tr, app_version);
            return resultcreat;
        }
        public NewDatabase.ResultCreate UpgradeDBversion(System.Data.Common.DbConnection conn,System.Data.Common.DbTransaction tr,int ver_app,int extver_app)
        {
            // On SQL Server the version is written with sp_updateextendedproperty given only a
            // name and a value, which addresses a database-level extended property. That procedure
            // updates an existing property and raises an error when it is absent, and the error
            // comes back as result false. Example: ver_app 64 sends EXEC sp_updateextendedproperty
            // 'HRMSVersion', '64'.
            NewDatabase.ResultCreate resultcreat=new NewDatabase.ResultCreate();
            if (m_DataType==DataBaseType.SQLServer)
            {
                SqlCommand cmd=new SqlCommand();
                cmd.Connection=(SqlConnection) conn;
                cmd.Transaction=(System.Data.SqlClient.SqlTransaction)tr;
                cmd.CommandType=CommandType.Text;
                try
                {
                    cmd.CommandText="EXEC sp_updateextendedproperty 'HRMSVersion', '"+ver_app.ToString()+"'  ";
                    cmd.ExecuteNonQuery();
                    resultcreat.result=true;
                }
                catch (SqlException ex)
                {
                    resultcreat.Message=ex.Message;
                    resultcreat.result=false;
                    return resultcreat;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            else
            {
                OracleCommand cmd=new OracleCommand();
                cmd.Connection=(OracleConnection)conn;
                cmd.Transaction=(OracleTransaction)tr;
                // On Oracle the version is a column of a table. The UPDATE has no WHERE clause, so
                // every row of ExtendedProperty receives the value, for example Version = 64.
                cmd.CommandText= "update ExtendedProperty set Version = " + ver_app.ToString() +" ";
                try
                {
                    cmd.ExecuteNonQuery();
                    resultcreat.result=true;
                }
                catch (OracleException ex)
                {
                    resultcreat.Message=ex.Message;
                    resultcreat.result=false;
                    return resultcreat;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            return resultcreat;
        }
        public NewDatabase.ResultCreate UpgradeCreatorversion(System.Data.Common.DbConnection conn,System.Data.Common.DbTransaction tr,int ver_app)
        {
            // Follows the same pattern as UpgradeDBversion, for the creator property on SQL Server
            // and the CreatorVersion column on Oracle. Both branches report failure through result
            // false with the provider's message and dispose the command in finally.
            NewDatabase.ResultCreate resultcreat=new NewDatabase.ResultCreate();
            if (m_DataType==DataBaseType.SQLServer)
            {
                SqlCommand cmd=new SqlCommand();
                cmd.Connection=(SqlConnection) conn;
                cmd.Transaction=(System.Data.SqlClient.SqlTransaction)tr;
                cmd.CommandType=CommandType.Text;
                cmd.CommandText="EXEC SP_UPDATEEXTENDEDPROPERTY 'HRMSCreatorVersion ', ' "+ver_app.ToString()+" ' ";
                try
                {
                    cmd.ExecuteNonQuery();
                    resultcreat.result=true;
                }
                catch (SqlException ex)
                {
                    resultcreat.Message=ex.Message;
                    resultcreat.result=false;
                    return resultcreat;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            else
            {
                OracleCommand cmd=new OracleCommand();
                cmd.Connection=(OracleConnection)conn;
                cmd.Transaction=(OracleTransaction)tr;
                // On Oracle every row of ExtendedProperty gets the number. For example, ver_app 64
                // sets CreatorVersion = 64.
                cmd.CommandText= "Update ExtendedProperty set CreatorVersion =  "+ver_app.ToString()+"  ";
                try
                {
                    cmd.ExecuteNonQuery();
                    resultcreat.result=true;
                }
                catch (OracleException ex)
                {
                    resultcreat.Message=ex.Message;
                    resultcreat.result=false;
                    return resultcreat;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            return resultcreat;
        }

        /// <summary>
        /// این متد برای بروزرسانی کدهای اسمبی برای تغییر رمز عبور همه‌ی کاربران است
        /// </summary>
        public NewDatabase.ResultCreate CallCSHARPUpgradeProcedures(System.Data.Common.DbConnection conn, System.Data.Common.DbTransaction tr, int app_version, int db_version)
        {
            NewDatabase.ResultCreate resultcreat=new NewDatabase.ResultCreate();
             
           
            // اگه ورژن بانک و برنامه متفاوت باشن این متد اجرا میشه
            for (int i = db_version; i < app_version; i++)
            { 
                // The loop visits each version i from db_version up to app_version - 1, the same
                // step range the upgrade procedures use. Only case 63 has work, so hashing runs
                // exactly when db_version <= 63 < app_version. Example: db_version 60 with
                // app_version 64 runs it once, while db_version 64 does not. When db_version >=
                // app_version the loop body never runs.
                switch (i)
                {
                    case 63:
                        UserData.GenerateHashPasswordsForUsers(conn, tr);
                        break;
                 
                    default:

                      
                        break;
                }

            }

            // Success is set without checking the work done in the switch. An exception thrown by
            // the call for step 63 is not caught here and propagates to the caller instead of
            // becoming a false result.
            resultcreat.result = true;


            return resultcreat;
        }
        /// <summary>
        /// for data base version < 14 
        /// this function coll DropUpgradeProcedres,CreateUpgradeProcedres,Execute UpgradeProcedres and DropUpgradeProcedres
        /// </summary>
        public NewDatabase.ResultCreate CallUpgradeProcedures(System.Data.Common.DbConnection conn,System.Data.Common.DbTransaction tr,int app_version ,int db_version)
        {

          
            // The upgrade procedures exist in the database only while this call runs. Leftover
            // copies are dropped first so the CREATE scripts do not collide with existing objects,
            // then the numbered steps run, then the objects are dropped again. A failure at any
            // stage returns that stage's result and skips the final drop; every caller in this
            // class then rolls the transaction back.
            NewDatabase.ResultCreate resultcreat=new NewDatabase.ResultCreate();

            resultcreat = DropUpgradeProcedres(conn, tr);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }


            resultcreat = CreateUpgradeProcedres(conn, tr);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }


            resultcreat = ExecuteUpgradeProcedres_StepByStep(conn, tr, app_version, db_version);
            if (resultcreat.result==false)
            {
                return resultcreat;
            }

            // The final drop's result is the one returned, so a failure to clean up is reported as
            // a failed upgrade even though every step ran.
            resultcreat = DropUpgradeProcedres(conn, tr);

            return resultcreat;

        }

        public NewDatabase.ResultCreate prcCustomTransToTempTableForVer14(System.Data.Common.DbConnection conn,
            System.Data.Common.DbTransaction tr)
        {
            // Only SQL Server has this migration. For any other type nothing runs and the newly
            // constructed result is returned unchanged.
            NewDatabase.ResultCreate resultcreat = new NewDatabase.ResultCreate();
            if (m_DataType == DataBaseType.SQLServer)
            {

                // The name passed to the constructor is only the initial CommandText. The
                // assignment below replaces it, and CommandType Text makes the server run the
                // batch rather than a procedure of that name.
                SqlCommand cmd = new SqlCommand("prcCustomTransToTempTableForVer14",
                    (SqlConnection)conn);
                // The batch treats each legacy table the same way: SELECT INTO a table with a
                // trailing 0 renames columns (AccCollection.Item becomes Number, SonGUID becomes
                // AccGUID), fills new columns with '' or 0 or 0x00, replaces NULLs through isnull,
                // then drops the original. BillType's separate flag columns become bitmask
                // columns, where each UPDATE ORs in one bit when its flag is nonzero. Example:
                // bNoPost 1 and bAutoPost 1 give PostOptions 1 | 2 = 3, and bAutoEntry with
                // bCostToCust gives EntryOptions 1 | 128 = 129.
                cmd.CommandText = @"

select 
	GUID, 
	Item as Number,
	ParentGUID,
	SonGUID as AccGUID,
	Num1 as Val1, 
	Num2 as Val2, 
	0 As val3 
into AccCollection0 
from [AccCollection]

EXECUTE('DROP TABLE AccCollection')
------------------------------------------------

select 
	GUID,
	Number,
	ParentGUID,
	Code,
	Name,
	LatinName,
	Type,
	FinalGUID,
	CurrencyGUID,
	CurrencyVal,
	MaxDebit as WarnVal,
	Warn,
	DebitOrCredit,
	'' as FS1,
	'' as FS2,
	'' as FS3,
	'' as FS4
into AccGroup0
from 
	AccGroup
EXECUTE('DROP TABLE AccGroup')

------------------------------------------------


select 
	GUID,
	Number,
	ParentGUID,
	Code,
	Name,
	LatinName,
	Type,
	FinalGUID,
	CurrencyGUID,
	CurrencyVal,
	MaxDebit as WarnVal,
	Warn,
	DebitOrCredit,
	'' as FS1,
	'' as FS2,
	'' as FS3,
	'' as FS4
into Account0
from 
	Account
EXECUTE('DROP TABLE Account')

------------------------------------------------


select 
	GUID, 
	Number, 
	0 as RefNum, 
	0 as InvNum, 
	TypeGUID, 
	PayType, 
	CustGUID, 
	StoreGUID, 
	isnull(CostGUID, 0x00) as CostGUID, 
	Cust_Name as CustName, 
	Notes, 
	Date, 
	Total, 
	TotalDisc, 
	TotalExtra, 
	isnull(ItemsDisc, 0.00) as ItemsDisc, 
	isnull(ItemsExtra, 0.00) as ItemsExtra, 
	FirstPay as FPay, 
	isnull(Vat, 0.00) as Vat, 
	CurrencyGUID, 
	CurrencyVal, 
	IsPrinted as Printed, 
	CustAccGUID, 
	isnull(FPayAccGUID, 0x00) as FPayAccGUID, 
	MatAccGUID, 
	isnull(StockAccGUID, 0x00) as StockAccGUID, 
	isnull(ItemsDiscAccGUID, 0x00) as ItemsDiscAccGUID, 
	isnull(ItemsExtraAccGUID, 0x00) as ItemsExtraAccGUID, 
	isnull(VatAccGUID, 0x00) as VatAccGUID, 
	isnull(UserGUID, 0x00) as UserGUID, 
	isnull(CostAccGUID, 0x00) as CostAccGUID, 
	TextFld1 as Fld1, 
	TextFld2 as Fld2, 
	TextFld3 as Fld3, 
	TextFld4 as Fld4, 
	'' as Fld5
into Bill0
from 
	Bill
EXECUTE('DROP TABLE Bill')

------------------------------------------------


select 
	GUID, 
	Number, 
	ParentGUID, 
	AccountGUID AccGUID, 
	ContraAccGUID, 
	CostGUID, 
	Notes, 
	Discount Disc, 
	Extra, 
	CurrencyGUID, 
	CurrencyVal
into BillDetail0
from 
	BillDetail
EXECUTE('DROP TABLE BillDetail')

------------------------------------------------


select 
	GUID, 
	isnull(Number, 0) as  Number, 
	ParentGUID, 
	MatGUID, 
	StoreGUID, 
	CostGUID, 
	Notes, 
	Qty, 
	Price, 
	0.00 as CostPrice, 
	Unity as Unit, 
	Discount as Disc, 
	Extra, 
	VatRatio, 
	Vat, 
	'' as StrFld1, 
	'' as StrFld2, 
	'' as StrFld3, 
	'' as Fld1, 
	'' as Fld2, 
	'' as Fld3, 
	'' as Fld4, 
	'' as Fld5
into BillItem0
from 
	BillItem
EXECUTE('DROP TABLE BillItem')

------------------------------------------------


select 
	GUID, 
	SortNum Number, 
	Abbrev Code, 
	Name, 
	LatinAbbrev LatinCode, 
	LatinName, 
	'' GroupName, 
	'' GroupLatinName, 
	Type, 
	BillType, 
	DefBillAccGUID, 
	DefDiscAccGUID, 
	DefExtraAccGUID, 
	DefCashAccGUID, 
	DefVatAccGUID, 
	DefCostAccGUID, 
	DefStockAccGUID, 
	DefPrice, 
	DefCostPrice, 
	DefStoreGUID, 
	DefCostGUID, 
	DefCurrencyGUID as DefCurrGUID, 
	0 as EntryOptions, 
	0 as PostOptions, 
	0 as StyleOptions, 
	0 as ProfitOptions, 
	0 as Options, 
	StopDate as FixToDate, 
	Color1 Line1Color, 
	Color2 Line2Color, 
	0.00 as VATPercent
into BillType0
from 
	BillType

UPDATE BillType0 SET PostOptions = PostOptions | case bNoPost when 0 then 0 else 1 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID
UPDATE BillType0 SET PostOptions = PostOptions | case bAutoPost when 0 then 0 else 2 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID
	
UPDATE BillType0 SET EntryOptions = EntryOptions | case [bAutoEntry]		when 0 then 0 else 1 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID
UPDATE BillType0 SET EntryOptions = EntryOptions | case [bNoEntry]			when 0 then 0 else 2 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID
UPDATE BillType0 SET EntryOptions = EntryOptions | case [bShortEntry]		when 0 then 0 else 4 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID
UPDATE BillType0 SET EntryOptions = EntryOptions | case [bAutoEntryPost]	when 0 then 0 else 16 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID
UPDATE BillType0 SET EntryOptions = EntryOptions | case [bGenContraAcc]		when 0 then 0 else 32 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID
UPDATE BillType0 SET EntryOptions = EntryOptions | case [bCostToItems]		when 0 then 0 else 64 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID
UPDATE BillType0 SET EntryOptions = EntryOptions | case [bCostToCust]		when 0 then 0 else 128 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID
	
UPDATE BillType0 SET ProfitOptions = ProfitOptions | case [bAffectLastPrice]		when 0 then 0 else 1	 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID
UPDATE BillType0 SET ProfitOptions = ProfitOptions | case [bAffectCustPrice]		when 0 then 0 else 2	 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID
UPDATE BillType0 SET ProfitOptions = ProfitOptions | case [bAffectCostPrice]		when 0 then 0 else 4	 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID
UPDATE BillType0 SET ProfitOptions = ProfitOptions | case [bDiscAffectCost]			when 0 then 0 else 8	 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID
UPDATE BillType0 SET ProfitOptions = ProfitOptions | case [bExtraAffectCost]		when 0 then 0 else 16	 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID
UPDATE BillType0 SET ProfitOptions = ProfitOptions | case [bVATAffectCost]			when 0 then 0 else 32	 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID
UPDATE BillType0 SET ProfitOptions = ProfitOptions | case [bAffectProfit]			when 0 then 0 else 64	 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID
UPDATE BillType0 SET ProfitOptions = ProfitOptions | case [bDiscAffectProfit]		when 0 then 0 else 128 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID
UPDATE BillType0 SET ProfitOptions = ProfitOptions | case [bExtraAffectProfit]		when 0 then 0 else 256 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID
UPDATE BillType0 SET ProfitOptions = ProfitOptions | case [bVATAffectProfit]		when 0 then 0 else 512 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID

	
UPDATE BillType0 SET StyleOptions = StyleOptions | case [bCashBill]			when 0 then 0 else 1 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID
UPDATE BillType0 SET StyleOptions = StyleOptions | case [bPOSBill]			when 0 then 0 else 2 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID


UPDATE BillType0 SET Options = Options | case [bBarCodeBill]	when 0 then 0 else 1 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID
UPDATE BillType0 SET Options = Options | case [bPrintReceipt]	when 0 then 0 else 2 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID
UPDATE BillType0 SET Options = Options | case [VATSystem]		when 0 then 0 else 4 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID
UPDATE BillType0 SET Options = Options | case [bNoExpiredDate]		when 0 then 0 else 8 end from BillType0 as bt0 inner join BillType as bt on bt0.GUID = bt.GUID

---------------------------------
CREATE TABLE [TypeField0](
	[GUID] [uniqueidentifier],
	[Number] [int] NOT NULL,
	[TypeGUID] [uniqueidentifier] NOT NULL,
	[Field] [nvarchar](250) NULL,
	[Name] [nvarchar](250) NULL,
	[LatinName] [varchar](250) NULL,
	[Width] [int] NULL,
	[HedStypeGUID] [uniqueidentifier] NULL,
	[DetStypeGUID] [uniqueidentifier] NULL,
)
---------------------------------

insert into TypeField0 SELECT newid() as GUID,	FldName, 		GUID, 	'FldName', 			'FldName', 			'FldName', 			70, 	0x00, 	0x00 FROM BillType
insert into TypeField0 SELECT newid() as GUID,	FldUnity, 		GUID, 	'FldUnity', 		'FldUnity', 		'FldUnity', 		70, 	0x00, 	0x00 FROM BillType where FldUnity		> 0
insert into TypeField0 SELECT newid() as GUID,	FldUnitPrice, 	GUID, 	'FldUnitPrice', 	'FldUnitPrice', 	'FldUnitPrice', 	70, 	0x00, 	0x00 FROM BillType where FldUnitPrice	> 0
insert into TypeField0 SELECT newid() as GUID,	FldTotalPrice, 	GUID, 	'FldTotalPrice', 	'FldTotalPrice', 	'FldTotalPrice', 	70, 	0x00, 	0x00 FROM BillType where FldTotalPrice	> 0
insert into TypeField0 SELECT newid() as GUID,	FldDiscValue, 	GUID, 	'FldDiscValue', 	'FldDiscValue', 	'FldDiscValue', 	70, 	0x00, 	0x00 FROM BillType where FldDiscValue	> 0
insert into TypeField0 SELECT newid() as GUID,	FldExtraValue, 	GUID, 	'FldExtraValue', 	'FldExtraValue', 	'FldExtraValue', 	70, 	0x00, 	0x00 FROM BillType where FldExtraValue	> 0
insert into TypeField0 SELECT newid() as GUID,	FldDiscRatio, 	GUID, 	'FldDiscRatio', 	'FldDiscRatio', 	'FldDiscRatio', 	70, 	0x00, 	0x00 FROM BillType where FldDiscRatio	> 0
insert into TypeField0 SELECT newid() as GUID,	FldExtraRatio, 	GUID, 	'FldExtraRatio', 	'FldExtraRatio', 	'FldExtraRatio', 	70, 	0x00, 	0x00 FROM BillType where FldExtraRatio	> 0
insert into TypeField0 SELECT newid() as GUID,	FldQty, 		GUID, 	'FldQty', 			'FldQty', 			'FldQty', 			70, 	0x00, 	0x00 FROM BillType where FldQty			> 0
insert into TypeField0 SELECT newid() as GUID,	FldQty2, 		GUID, 	'FldQty2', 			'FldQty2', 			'FldQty2', 			70, 	0x00, 	0x00 FROM BillType where FldQty2		> 0
insert into TypeField0 SELECT newid() as GUID,	FldQty3, 		GUID, 	'FldQty3', 			'FldQty3', 			'FldQty3', 			70, 	0x00, 	0x00 FROM BillType where FldQty3		> 0
insert into TypeField0 SELECT newid() as GUID,	FldNotes, 		GUID, 	'FldNotes', 		'FldNotes', 		'FldNotes', 		70, 	0x00, 	0x00 FROM BillType where FldNotes		> 0
insert into TypeField0 SELECT newid() as GUID,	FldVAT, 		GUID, 	'FldVAT', 			'FldVAT', 			'FldVAT', 			70, 	0x00, 	0x00 FROM BillType where FldVAT			> 0
insert into TypeField0 SELECT newid() as GUID,	FldVATR, 		GUID, 	'FldVATR', 			'FldVATR', 			'FldVATR', 			70, 	0x00, 	0x00 FROM BillType where FldVATR		> 0
---------------------------------------

EXECUTE('DROP TABLE BillType')

------------------------------------------------


select 
	GUID, 
	Number, 
	TypeGUID, 
	AccountGUID, 
	Date, 
	Notes, 
	0x00 as CostGUID, 
	CurrencyGUID, 
	CurrencyVal, 
	0x00 as UserGUID
into Bond0
from 
	Bond

EXECUTE('DROP TABLE Bond')
------------------------------------------------


select 
	GUID, 
	Number, 
	ParentGUID, 
	Code, 
	Name, 
	LatinName
into CostCenter0
from 
	CostCenter

EXECUTE('DROP TABLE CostCenter')
------------------------------------------------
------------------------------------------------


select 
	GUID, 
	Number, 
	AccountGUID as AccGUID, 
	CustomerName as Name, 
	LatinName, 
	Type, 
	0 as PricingLevel, 
	DefPrice, 
	DiscRatio, 
	Telex as VATAddress, 
	Fax as VATNumber, 
	Country, 
	Area, 
	City, 
	Street, 
	Address, 
	Mobile, 
	Phone1, 
	phone2, 
	Email, 
	Barcode, 
	0 as PositionX, 
	0 as PositionY, 
	UserFld1 as ExtraFld1, 
	UserFld2 as ExtraFld2, 
	UserFld3 as ExtraFld3, 	
	UserFld4 as ExtraFld4, 
	'' as ExtraFld5
into Customer0
from 
	Customer

EXECUTE('DROP TABLE Customer')
------------------------------------------------
------------------------------------------------


select 
	GUID, 
	Number, 
	TypeGUID, 
	Notes, 
	Type, 
	Date, 
	Debit, 
	Credit, 
	0x00 as CostGUID, 
	CurrencyGUID, 
	CurrencyVal, 
	0x00 UserGUID, 
	IsPrinted as Printed	
into Entry0
from 
	Entry

EXECUTE('DROP TABLE Entry')
------------------------------------------------
------------------------------------------------


select 
	GUID, 
	Number, 
	ParentGUID, 
	AccountGUID, 
	ContraAccGUID, 
	Debit, 
	Credit, 
	CostGUID, 
	Notes, 
	CurrencyGUID, 
	CurrencyVal
into EntryDetail0
from 
	EntryDetail

EXECUTE('DROP TABLE EntryDetail')
------------------------------------------------
------------------------------------------------


select 
	GUID, 
	EntryGUID, 
	ParentGUID, 
	ParentType, 
	ParentNumber
into EntryRelation0
from 
	EntryRelation

EXECUTE('DROP TABLE EntryRelation')
------------------------------------------------
------------------------------------------------


select 
	GUID, 
	sortnum as Number, 
	Abbrev Code, 
	Name, 
	LatinAbbrev LatinCode, 
	LatinName, 
	DefAccGUID, 
	DefCurrency DefCurrGUID, 
	0 as Options,
	StopDate FixToDate, 
	Color1 Line1Color, 
	Color2 Line2Color
into EntryType0
from 
	EntryType

insert into TypeField0 SELECT newid() as GUID,	FldAccName, GUID, 	'FldAccName', 	'FldAccName', 	'FldAccName', 	70, 0x00, 	0x00 FROM EntryType
insert into TypeField0 SELECT newid() as GUID,	FldDebit, 	GUID, 	'FldDebit', 	DbTerm, 		DbTerm, 		70, 0x00, 	0x00 FROM EntryType where FldDebit > 0
insert into TypeField0 SELECT newid() as GUID,	FldCredit, 	GUID, 	'FldCredit', 	CrTerm, 		CrTerm, 		70, 0x00, 	0x00 FROM EntryType where FldCredit > 0
insert into TypeField0 SELECT newid() as GUID,	FldNotes, 	GUID, 	'FldNotes', 	'FldNotes', 	'FldNotes', 	70, 0x00, 	0x00 FROM EntryType where FldNotes > 0
insert into TypeField0 SELECT newid() as GUID,	FldCostPtr, GUID, 	'FldCostPtr', 	'FldCostPtr', 	'FldCostPtr', 	70, 0x00, 	0x00 FROM EntryType where FldCostPtr > 0


EXECUTE('DROP TABLE EntryType')
------------------------------------------------

------------------------------------------------


select 
	GUID, 
	Number, 
	GroupGUID, 
	Code, 
	Name, 
	LatinName, 
	Type, 
	unity Unit1, 
	Unit2, 
	Unit2Fact Unit2Val, 
	Unit3, 
	Unit3Fact Unit3Val, 
	DefUnit, 
	BarCode, 
	BarCode2, 
	BarCode3, 
	SNFlag, 
	ForceInSN, 
	ForceOutSN, 
	High HighLimit, 
	OrderLimit, 
	Low LowLimit, 
	VAT, 
	CurrencyGUID, 
	CurrencyVal, 
	Whole	PR1U1, 
	Half	PR2U1, 
	Vendor	PR3U1, 
	Export	PR4U1, 
	Retail	PR5U1, 
	EndUser	PR6U1, 
	Whole2	 PR1U2, 
	Half2	 PR2U2, 
	Vendor2	 PR3U2, 
	Export2	 PR4U2, 
	Retail2	 PR5U2, 
	EndUser2 PR6U2, 
	Whole3		PR1U3, 
	Half3		PR2U3, 
	Vendor3		PR3U3, 
	Export3		PR4U3, 
	Retail3		PR5U3, 
	EndUser3	PR6U3, 
	Dim             FLD1, 
	Origin          FLD2, 
	Pos             FLD3, 
	Company         FLD4, 
	Color           FLD5, 
	Provenance      FLD6, 
	Quality         FLD7, 
	Model           FLD8,
	spec            FLD9,
	''              FLD10
into Material0
from 
	Material

EXECUTE('DROP TABLE Material')
------------------------------------------------
------------------------------------------------


select 
	GUID, 
	Number, 
	ParentGUID, 
	Code, 
	Name, 
	LatinName 
into MatGroup0
from 
	MatGroup

EXECUTE('DROP TABLE MatGroup')
------------------------------------------------
------------------------------------------------
select 
	GUID, 
	Number, 
	ParentGUID, 
	Code, 
	Name, 
	LatinName 
into Store0
from 
	Store

EXECUTE('DROP TABLE Store')

------------------------------------------------
select 
	[GUID],
	[AccGUID],
	[CostGUID],
	[UserGUID],
	[CurrencyGUID],
	[Date],
	[CheckedToDate],
	[Debit],
	[Credit],
	[CurrencyVal],
	[Notes]
into CheckAccount0
from 
	CheckAccount

EXECUTE('DROP TABLE CheckAccount')

------------------------------------------------
select 
	[GUID],
	0 as [Number],
	[MatGUID],
	[BillGUID],
	[ItemGUID],
	[Item],
	[SN],
	[Notes]
into SerialNum0
from 
	SerialNum

EXECUTE('DROP TABLE SerialNum')
------------------------------------------------
select 
	[GUID],
    [Number],
    isnull(Code, '') as [Code],
	[Name]
into Branch0
from 
	Branch

EXECUTE('DROP TABLE Branch')

------------------------------------------------
IF (EXISTS (SELECT * 
                 FROM INFORMATION_SCHEMA.TABLES 
                 WHERE TABLE_SCHEMA = 'TheSchema' 
                 AND  TABLE_NAME = 'BillTypeUser'))
BEGIN
    select 
        GUID, 
        UserGUID, 
        BillTypeGUID, 
        FreezEntryDate, 
        FreezEntryDay, 
        MinimumPriceType, 
        MaxDiscountRate
    into BillTypeUser0
    from 
	    BillTypeUser

    EXECUTE('DROP TABLE BillTypeUser')
END

";
                // In the batch above, TypeField0 gets one row per field column of the old BillType
                // and EntryType tables. The column's value becomes Number, its name becomes Field
                // and the width is 70. A row is added only when the value is above 0, except
                // FldName and FldAccName, which get a row for every type. Entry debit and credit
                // rows take their display names from DbTerm and CrTerm. BillTypeUser is copied
                // only when INFORMATION_SCHEMA lists it under the schema named in the check.
                cmd.CommandType = CommandType.Text;
                cmd.Transaction = (SqlTransaction) tr;
                // A timeout of 0 removes the client-side time limit, since the batch moves every
                // row of the legacy tables in one call.
                cmd.CommandTimeout = 0;
                try
                {
                    cmd.ExecuteNonQuery();

                    resultcreat.result = true;
                }
                catch (SqlException ex)
                {
                    // The message puts the whole batch text before the server error, so the
                    // failing statement has to be identified from the error text itself.
                    resultcreat.Message = cmd.CommandText + "      " + ex.Message;
                    resultcreat.result = false;
                    return resultcreat;
                }
                finally
                {
                    cmd.Dispose();
                }

            }
            return resultcreat;
        }


        public NewDatabase.ResultCreate prcCustomTransFromTempTableForVer14(System.Data.Common.DbConnection conn,
            System.Data.Common.DbTransaction tr)
        {
            NewDatabase.ResultCreate resultcreat = new NewDatabase.ResultCreate();
            
            
            // Like the copy step, the restore exists only for SQL Server. Other types return the
            // fresh result untouched.
            if (m_DataType == DataBaseType.SQLServer)
            {
               
                SqlCommand cmd = new SqlCommand("prcCustomTransFromTempTableForVer14",
                    (SqlConnection)conn);
                // Each saved copy is inserted back into its recreated table. Where the new table
                // has extra columns, the INSERT names its columns and supplies constants: Bonus 0
                // for BillItem, and 0x00 for BillType's DefBonusAccGUID and DefBonusContraAccGUID.
                // Each statement written as INSERT INTO X select * from X0 needs the new table to
                // have the same columns in the same order as the saved copy. A table script that
                // adds or reorders columns there breaks the restore. BillTypeUser is restored only
                // when its saved copy exists.
                cmd.CommandText =
                   @"

INSERT INTO AccCollection select *from AccCollection0
INSERT INTO AccGroup select *from AccGroup0
INSERT INTO Account select *from Account0
INSERT INTO Bill(GUID, Number, RefNum, InvNum, TypeGUID, PayType, CustGUID, StoreGUID, CostGUID, CustName, Notes, Date, Total, TotalDisc, TotalExtra, ItemsDisc, ItemsExtra, FPay, Vat, CurrencyGUID, CurrencyVal, Printed, CustAccGUID, FPayAccGUID, MatAccGUID, StockAccGUID, ItemsDiscAccGUID, ItemsExtraAccGUID, VatAccGUID, UserGUID, CostAccGUID, Fld1, Fld2, Fld3, Fld4, Fld5) select * from Bill0
INSERT INTO BillDetail select *from BillDetail0
INSERT INTO BillItem(GUID, Number, ParentGUID, MatGUID, StoreGUID, CostGUID, Notes, Qty, Price, CostPrice, Unit, Disc, Extra, VatRatio, Vat, StrFld1, StrFld2, StrFld3, Fld1, Fld2, Fld3, Fld4, Fld5, Bonus) select *, 0 from BillItem0
INSERT INTO BillType(GUID, Number, Code, Name, LatinCode, LatinName, GroupName, GroupLatinName, Type, BillType, DefBillAccGUID, DefDiscAccGUID, DefExtraAccGUID, DefCashAccGUID, DefVatAccGUID, DefCostAccGUID, DefStockAccGUID, DefPrice, DefCostPrice, DefStoreGUID, DefCostGUID, DefCurrGUID, EntryOptions, PostOptions, StyleOptions, ProfitOptions, Options, FixToDate, Line1Color, Line2Color, VATPercent, DefBonusAccGUID, DefBonusContraAccGUID) select *, 0x00, 0x00 from BillType0
INSERT INTO TypeField select *from TypeField0
INSERT INTO Bond(GUID, Number, TypeGUID, AccountGUID, Date, Notes, CostGUID, CurrencyGUID, CurrencyVal, UserGUID) select *from Bond0
INSERT INTO CostCenter select *from CostCenter0
INSERT INTO Customer select *from Customer0

INSERT INTO Entry(GUID, Number, TypeGUID, Notes, Type, Date, Debit, Credit, CostGUID, CurrencyGUID, CurrencyVal, UserGUID, Printed) select *from Entry0
INSERT INTO EntryDetail select *from EntryDetail0
INSERT INTO EntryRelation select *from EntryRelation0
INSERT INTO EntryType select *from EntryType0
INSERT INTO Material(GUID, Number, GroupGUID, Code, Name, LatinName, Type, Unit1, Unit2, Unit2Val, Unit3, Unit3Val, DefUnit, BarCode, BarCode2, BarCode3, SNFlag, ForceInSN, ForceOutSN, HighLimit, OrderLimit, LowLimit, VAT, CurrencyGUID, CurrencyVal, PR1U1, PR2U1, PR3U1, PR4U1, PR5U1, PR6U1, PR1U2, PR2U2, PR3U2, PR4U2, PR5U2, PR6U2, PR1U3, PR2U3, PR3U3, PR4U3, PR5U3, PR6U3, FLD1, FLD2, FLD3, FLD4, FLD5, FLD6, FLD7, FLD8, FLD9, FLD10) select *from Material0
INSERT INTO MatGroup select *from MatGroup0
INSERT INTO Store select *from Store0
INSERT INTO CheckAccount select *from CheckAccount0
INSERT INTO SerialNum select *from SerialNum0
INSERT INTO Branch(GUID, Number, Code, Name) select * from Branch0

IF (EXISTS (SELECT * 
                 FROM INFORMATION_SCHEMA.TABLES 
                 WHERE TABLE_SCHEMA = 'TheSchema' 
                 AND  TABLE_NAME = 'BillTypeUser0'))
BEGIN
    INSERT INTO BillTypeUser select * from BillTypeUser0
END

";




                cmd.CommandType = CommandType.Text;
                cmd.Transaction = (SqlTransaction) tr;
                cmd.CommandTimeout = 0;
                try
                {
                    cmd.ExecuteNonQuery();
                    
                    resultcreat.result = true;
                }
                catch (SqlException ex)
                {
                    resultcreat.Message = cmd.CommandText + "      " + ex.Message;
                    resultcreat.result = false;
                    return resultcreat;
                }
                finally
                {
                    cmd.Dispose();
                }

            }
            return resultcreat;

        }

        /// <summary>
        /// this function drops all views if the 
        /// current version of AccDB is <5._.__ to
        /// refresh all its tables
        /// </summary>
        public NewDatabase.ResultCreate prcDropAllViews(System.Data.Common.DbConnection conn,
            System.Data.Common.DbTransaction tr)
        {
            NewDatabase.ResultCreate resultcreat = new NewDatabase.ResultCreate();
            // The batch concatenates one "drop view name; " per row of sys.views using FOR XML
            // PATH('') and runs the string as a single dynamic statement. Example: views A and B
            // give "drop view A; drop view B; ". Only SQL Server is handled; other types return
            // the fresh result.
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand("", (SqlConnection) conn);
                cmd.CommandText = @"

declare @SQL nvarchar(max)

set @SQL = 
  (
  select 'drop view '+name+'; '
  from sys.views
  for xml path('')
  )


exec (@SQL)

";
                cmd.CommandType = CommandType.Text;
                cmd.Transaction = (SqlTransaction) tr;
                cmd.CommandTimeout = 0;
                try
                {
                    cmd.ExecuteNonQuery();
                    resultcreat.result = true;
                }
                catch (SqlException ex)
                {
                    resultcreat.Message = cmd.CommandText + "      " + ex.Message;
                    resultcreat.result = false;
                    return resultcreat;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
                 
            return resultcreat;
        }

        public NewDatabase.ResultCreate prcDropAllFunctions(System.Data.Common.DbConnection conn,
            System.Data.Common.DbTransaction tr)
        {
            NewDatabase.ResultCreate resultcreat = new NewDatabase.ResultCreate();
            // Builds " DROP FUNCTION [schema].[name]" for every sys.objects row whose type_desc
            // contains FUNCTION. That covers scalar, inline and multi-statement table-valued and
            // CLR functions. The whole string runs through sp_executesql. Example: dbo.fnTotal
            // contributes " DROP FUNCTION [dbo].[fnTotal]", and with no functions the string stays
            // empty and nothing is dropped.
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand("", (SqlConnection) conn);
                cmd.CommandText = @"

Declare @sql NVARCHAR(MAX) = N'';

SELECT @sql = @sql + N' DROP FUNCTION ' 
                   + QUOTENAME(SCHEMA_NAME(schema_id)) 
                   + N'.' + QUOTENAME(name)
FROM sys.objects
WHERE type_desc LIKE '%FUNCTION%';

Exec sp_executesql @sql


";
                cmd.CommandType = CommandType.Text;
                cmd.Transaction = (SqlTransaction) tr;
                cmd.CommandTimeout = 0;
                try
                {
                    cmd.ExecuteNonQuery();
                    resultcreat.result = true;
                }
                catch (SqlException ex)
                {
                    resultcreat.Message = cmd.CommandText + "      " + ex.Message;
                    resultcreat.result = false;
                    return resultcreat;
                }
                finally
                {
                    cmd.Dispose();
                }
            }

            return resultcreat;
        }

        /// <summary>
        /// this function drops all its procedures 
        /// </summary>
        public NewDatabase.ResultCreate prcDropAllProc(System.Data.Common.DbConnection conn,
            System.Data.Common.DbTransaction tr)
        {
            NewDatabase.ResultCreate resultcreat = new NewDatabase.ResultCreate();
            // Uses the same FOR XML concatenation as prcDropAllViews over sys.procedures, so every
            // stored procedure in the database is dropped, the scripted ones included.
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand("", (SqlConnection) conn);
                cmd.CommandText = @"

declare @SQL nvarchar(max)

set @SQL = 
  (
  select 'drop procedure '+name+'; '
  from sys.procedures
  for xml path('')
  )


exec (@SQL)

";
                cmd.CommandType = CommandType.Text;
                cmd.Transaction = (SqlTransaction) tr;
                cmd.CommandTimeout = 0;
                try
                {
                    cmd.ExecuteNonQuery();
                    resultcreat.result = true;
                }
                catch (SqlException ex)
                {
                    resultcreat.Message = cmd.CommandText + "      " + ex.Message;
                    resultcreat.result = false;
                    return resultcreat;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
          
            return resultcreat;
        }

        public NewDatabase.ResultCreate prcDropAllTrigger(System.Data.Common.DbConnection conn,
            System.Data.Common.DbTransaction tr)
        {
            NewDatabase.ResultCreate resultcreat = new NewDatabase.ResultCreate();
            // Uses the same concatenation over sys.triggers. In the version 14 path it runs before
            // the copy step drops the tables those triggers belong to.
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand("", (SqlConnection) conn);
                cmd.CommandText = @"

declare @SQL nvarchar(max)

set @SQL = 
  (
  select 'drop trigger '+name+'; '
  from sys.triggers
  for xml path('')
  )

exec (@SQL)
";
                cmd.CommandType = CommandType.Text;
                cmd.Transaction = (SqlTransaction) tr;
                cmd.CommandTimeout = 0;
                try
                {
                    cmd.ExecuteNonQuery();
                    resultcreat.result = true;
                }
                catch (SqlException ex)
                {
                    resultcreat.Message = cmd.CommandText + "      " + ex.Message;
                    resultcreat.result = false;
                    return resultcreat;
                }
                finally
                {
                    cmd.Dispose();
                }
            }

            return resultcreat;
        }

        public NewDatabase.ResultCreate CreateUpgradeProcedres(System.Data.Common.DbConnection conn, System.Data.Common.DbTransaction tr)
        {
            // Runs each m_Upgrade script in collection order on the caller's transaction and stops
            // at the first error. result becomes true only after a script succeeds, so with an
            // empty m_Upgrade the returned object keeps its initial state.
            NewDatabase.ResultCreate resultcreat = new NewDatabase.ResultCreate();

            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = (SqlConnection) conn;
                cmd.CommandType = CommandType.Text;
                cmd.Transaction = (SqlTransaction) tr;
                try
                {
                    foreach (DataBaseSchema.DataScriptItem upgradeitem in databaseschema.dataSchema.m_Upgrade)
                    {
                        cmd.CommandText = upgradeitem.Script;
                        cmd.ExecuteNonQuery();
                        resultcreat.result = true;

                    }
                }
                catch (SqlException ex)
                {
                    resultcreat.result = false;
                    // On SQL Server the error comes first and the failing script follows after a
                    // blank line, which identifies which item in m_Upgrade broke.
                    resultcreat.Message = ex.Message + "\n\n" + cmd.CommandText;
                    return resultcreat;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            else
            {
                OracleCommand cmd = new OracleCommand();
                cmd.Connection = (OracleConnection) conn;
                cmd.CommandType = CommandType.Text;
                cmd.Transaction = (OracleTransaction) tr;
                try
                {
                    foreach (DataBaseSchema.DataScriptItem upgradeitem in databaseschema.dataSchema.m_Upgrade)
                    {
                        // Oracle receives each script with CRLF pairs turned into spaces, so a
                        // multi-line script is sent as one line; lone LF characters are left as
                        // they are.
                        cmd.CommandText = upgradeitem.Script.Replace("\r\n", " ");
                        cmd.ExecuteNonQuery();
                        resultcreat.result = true;
                    }
                }
                catch (OracleException ex)
                {
                    resultcreat.result = false;
                    resultcreat.Message = ex.Message;
                    return resultcreat;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            return resultcreat;
        }

        /// <summary>
        /// for data base version < 14 
        /// this function executes upgrade sp in all steps
        /// Upgrade_from_" + i + "_To_" + (i + 1)
        /// </summary>
        public NewDatabase.ResultCreate ExecuteUpgradeProcedres(System.Data.Common.DbConnection conn,
            System.Data.Common.DbTransaction tr, int app_version, int db_version)
        {
           
            NewDatabase.ResultCreate resultcreat = new NewDatabase.ResultCreate();
            if (m_DataType == DataBaseType.SQLServer)
            {
                // On SQL Server prcMainUpgrade is called once with both version numbers, sent as
                // VarChar parameters, and the stepping happens inside that procedure. Example:
                // db_version 12 with app_version 14 sends "12" and "14".
                SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.prcMainUpgrade, (SqlConnection) conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Transaction = (SqlTransaction) tr;

                System.Data.SqlClient.SqlParameter param1 =
                    new System.Data.SqlClient.SqlParameter(DbConst.Param.DBVersion, SqlDbType.VarChar);
                param1.Value = db_version;


                cmd.Parameters.Add(param1);

                System.Data.SqlClient.SqlParameter param2 =
                    new System.Data.SqlClient.SqlParameter(DbConst.Param.AppVersion, SqlDbType.VarChar);
                param2.Value = app_version;


                cmd.Parameters.Add(param2);

                cmd.CommandTimeout = 0;
                try
                {
                    cmd.ExecuteNonQuery();
                    resultcreat.result = true;
                }
                catch (SqlException ex)
                {
                    resultcreat.Message = ex.Message;
                    resultcreat.result = false;
                    return resultcreat;
                }
                finally
                {
                    cmd.Dispose();
                }

            }
            else
            {
                // On Oracle each step takes two calls. prcMainUpgrade receives the version in
                // parameter i and returns a procedure name through the output parameter
                // prcNameParam, which cmddirect then executes. System.Data.OracleClient binds
                // parameters by name, so these names must match the procedure's argument names.
                OracleCommand cmdindirect = new OracleCommand(DbConst.StoredProcedure.prcMainUpgrade,
                    (OracleConnection) conn);
                cmdindirect.CommandType = CommandType.StoredProcedure;
                cmdindirect.Transaction = (OracleTransaction) tr;
                OracleParameter paramnameupgradesp = new OracleParameter("prcNameParam", OracleType.VarChar);
                paramnameupgradesp.Direction = ParameterDirection.Output;
                paramnameupgradesp.Size = 1000;


                cmdindirect.Parameters.Add(paramnameupgradesp);

                OracleParameter vesionparam = new OracleParameter("i", OracleType.Number);

                cmdindirect.Parameters.Add(vesionparam);

                OracleCommand cmddirect = new OracleCommand();
                cmddirect.Connection = (OracleConnection) conn;
                cmddirect.CommandType = CommandType.StoredProcedure;
                cmddirect.Transaction = (OracleTransaction) tr;
                // Example: db_version 12 with app_version 14 runs the pair of calls with i = 12
                // and then with i = 13. The first OracleException ends the loop with result false.
                // When db_version >= app_version the loop is skipped and the result stays as
                // constructed.
                for (int i = db_version; i < app_version; i++)
                {
                    vesionparam.Value = i;
                    try
                    {
                        cmdindirect.ExecuteNonQuery();
                        // The returned name, up to the 1000 characters reserved for the output
                        // parameter, becomes the text of the direct stored procedure call.
                        cmddirect.CommandText = (string) paramnameupgradesp.Value;
                        cmddirect.ExecuteNonQuery();
                        resultcreat.result = true;
                    }
                    catch (OracleException ex)
                    {
                        resultcreat.Message = ex.Message;
                        resultcreat.result = false;
                        return resultcreat;
                    }
                }
            }
            return resultcreat;
        }
        /// <summary>
        /// Calls one procedure per version step, named Upgrade_from_FFFF_To_TTTT with both numbers
        /// zero-padded to four digits. On Oracle the steps run through ExecuteUpgradeProcedres.
        /// With db_version &gt;= app_version no step runs and the result is success.
        /// </summary>
        public NewDatabase.ResultCreate ExecuteUpgradeProcedres_StepByStep(System.Data.Common.DbConnection conn,
            System.Data.Common.DbTransaction tr, int app_version, int db_version)
        {

            NewDatabase.ResultCreate resultcreat = new NewDatabase.ResultCreate();
            if (m_DataType == DataBaseType.SQLServer)
            {
                // One command is reused for every step. Its CommandText is replaced by each step's
                // procedure name, CommandType StoredProcedure executes it by that name, and
                // timeout 0 removes the client-side limit for each step.
                SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.prcMainUpgrade, (SqlConnection)conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Transaction = (SqlTransaction)tr;
                cmd.CommandTimeout = 0;

                try
                {
                    // Steps run in ascending order and stop at the first SqlException. The catch
                    // then reports the CommandText of the failing step, for example
                    // "Upgrade_from_0012_To_0013", followed by the error.
                    for (Int32 i = db_version; i < app_version; i++)
                    {
                        int counterFrom = i;
                        int counterTo = i + 1;
                        string FromVersNo = "";
                        // The ladder pads the number to four digits: 7 becomes "0007", 42 becomes
                        // "0042", 123 becomes "0123" and 1234 stays "1234". Values of 10000 or
                        // more keep all their digits.
                        if (counterFrom < 10)
                        {
                            FromVersNo = "000" + counterFrom.ToString();

                        }
                        else if ((counterFrom < 100) && (counterFrom >= 10))
                        {

                            FromVersNo = "00" + counterFrom.ToString();

                        }
                        else if ((counterFrom < 1000) && (counterFrom >= 100))
                        {
                            FromVersNo = "0" + counterFrom.ToString();

                        }
                        else
                        {
                            FromVersNo = counterFrom.ToString();

                        }



                        // The target number gets the same padding, so i = 9 gives
                        // Upgrade_from_0009_To_0010 and i = 99 gives Upgrade_from_0099_To_0100.
                        string ToVersNo = "";
                        if (counterTo < 10)
                        {
                            ToVersNo = "000" + counterTo.ToString();

                        }
                        else if ((counterTo < 100) && (counterTo >= 10))
                        {

                            ToVersNo = "00" + counterTo.ToString();

                        }
                        else if ((counterTo < 1000) && (counterTo >= 100))
                        {
                            ToVersNo = "0" + counterTo.ToString();

                        }
                        else
                        {
                            ToVersNo = counterTo.ToString();

                        }
                        cmd.CommandText = "Upgrade_from_" + FromVersNo + "_To_" + ToVersNo;
                       

                        cmd.ExecuteNonQuery();

                    }

                    resultcreat.result = true;
                }
                catch (SqlException ex)
                {
                    resultcreat.Message = cmd.CommandText + "      " + ex.Message;
                    resultcreat.result = false;
                    return resultcreat;
                }
                finally
                {
                    cmd.Dispose();
                }

            }
            else if (db_version < app_version)
            {
                resultcreat = ExecuteUpgradeProcedres(conn, tr, app_version, db_version);
            }
            else
            {
                resultcreat.result = true;
            }

            return resultcreat;
        }


        public NewDatabase.ResultCreate DropUpgradeProcedres(System.Data.Common.DbConnection conn, System.Data.Common.DbTransaction tr)
        {
            // Each m_Upgrade item is dropped by ObjectName as a function when its FileName ends in
            // the exact uppercase letters UDF, and as a procedure otherwise. FileName must have at
            // least three characters or Substring throws. SQL Server error 3701, raised when the
            // object is missing, counts as success, so the drop also works on a database that has
            // none of the upgrade objects.
            NewDatabase.ResultCreate resultcreat = new NewDatabase.ResultCreate();
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = (SqlConnection) conn;
                cmd.CommandType = CommandType.Text;
                cmd.Transaction = (SqlTransaction) tr;
                foreach (DataBaseSchema.DataScriptItem upgradeitem in databaseschema.dataSchema.m_Upgrade)
                {
                    if (upgradeitem.FileName.Substring(upgradeitem.FileName.Length - 3, 3) == "UDF")
                    {
                        cmd.CommandText = "DROP FUNCTION " + upgradeitem.ObjectName;
                    }
                    else
                    {
                        cmd.CommandText = "DROP PROCEDURE " + upgradeitem.ObjectName;
                    }
                    try
                    {
                        cmd.ExecuteNonQuery();
                        resultcreat.result = true;
                    }
                    catch (SqlException ex)
                    {
                        if (ex.Number != 3701)
                        {
                            resultcreat.result = false;
                            resultcreat.Message = ex.Message;
                            return resultcreat;
                        }
                        else
                        {
                            resultcreat.result = true;
                        }
                    }
                    finally
                    {
                        if (resultcreat.result == false)
                        {
                            cmd.Dispose();
                        }
                    }
                }
            }
            else
            {
                // On Oracle the inner catch rethrows any error other than a missing object into
                // the outer catch, which turns it into result false with the provider's message.
                OracleCommand cmd = new OracleCommand();
                cmd.Connection = (OracleConnection) conn;
                cmd.Transaction = (OracleTransaction) tr;
                try
                {
                    foreach (DataBaseSchema.DataScriptItem upgradeitem in databaseschema.dataSchema.m_Upgrade)
                    {
                        // On Oracle ORA-04043 means the object does not exist, so it counts as
                        // dropped. Any other error fails the whole call.
                        if (upgradeitem.FileName.Substring(upgradeitem.FileName.Length - 3, 3) == "UDF")
                        {
                            cmd.CommandText = "DROP FUNCTION " + upgradeitem.ObjectName;
                        }
                        else
                        {
                            cmd.CommandText = "DROP PROCEDURE " + upgradeitem.ObjectName;
                        }
                        try
                        {
                            cmd.ExecuteNonQuery();
                        }
                        catch (OracleException dropEx)
                        {
                            if (dropEx.Code != 4043)
                                throw;
                        }
                        resultcreat.result = true;
                    }
                }
                catch (OracleException ex)
                {
                    resultcreat.result = false;
                    resultcreat.Message = ex.Message;
                    return resultcreat;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            return resultcreat;
        }


        
 
        public NewDatabase.ResultCreate MaintenanceDataBase(string app_path)
        {
            // Repairs the schema without running version steps or rebuilding indexes. It loads the
            // schema, then runs MaintenanceDataBase (tables, then drop and recreate of scripted
            // objects) in its own transaction on the connection from GetConnection, committing on
            // success. On Oracle the connection is opened only when it is not already open; on SQL
            // Server the transaction starts on the connection as returned.
            NewDatabase.ResultCreate resultcreat = new NewDatabase.ResultCreate();
            
            resultcreat = databaseschema.FillAllSchema(app_path);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection myconnection =(SqlConnection) GetConnection();
                SqlTransaction mysqltransaction = myconnection.BeginTransaction();
                resultcreat = MaintenanceDataBase(myconnection, mysqltransaction);
                if (resultcreat.result == false)
                {
                    mysqltransaction.Rollback();
                    return resultcreat;
                }
                mysqltransaction.Commit();
            }
            else
            {
                OracleConnection myconnection = (OracleConnection)GetConnection();

                if (myconnection.State != ConnectionState.Open)
                    myconnection.Open();

                OracleTransaction oracletransaction = myconnection.BeginTransaction();
                resultcreat = MaintenanceDataBase(myconnection, oracletransaction);
                if (resultcreat.result == false)
                {
                    oracletransaction.Rollback();
                    return resultcreat;
                }
                oracletransaction.Commit();
            }
            return resultcreat;
        }






        public  NewDatabase.ResultCreate MaintenanceDataBase_ClearAllObject(string app_path)
        {
            // The cast of GetConnection's result to SqlConnection, with no m_DataType check, makes
            // this path SQL Server only. The transaction is named DropObects and rolled back by
            // that name. It drops the scripted views, functions, procedures, triggers and types
            // and leaves tables and rows alone.
            NewDatabase.ResultCreate resultcreat = new NewDatabase.ResultCreate();
             
            resultcreat = databaseschema.FillAllSchema(app_path);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
      
           SqlConnection myconnection =(SqlConnection) GetConnection();

            SqlTransaction mysqltransaction = myconnection.BeginTransaction("DropObects");
            resultcreat = MaintenanceDataBase_DropAllObject(myconnection, mysqltransaction);
            if (resultcreat.result == false)
            {
                mysqltransaction.Rollback("DropObects");
                return resultcreat;
            }
            mysqltransaction.Commit();
            return resultcreat;
        }

        /// <summary>
        /// this function create all views and procedures and other objeccts for data bage excet tables 
        /// </summary>
        /// <returns>return result in ResultCreate class</returns>
        public NewDatabase.ResultCreate MaintenanceDataBase_CreateAllObject(string app_path)
        {
            // Runs the create scripts without dropping first, so each object must not already
            // exist unless its script handles that. MaintenanceDataBase_ClearAllObject leaves the
            // database in that state. Like that method, this path is SQL Server only because of
            // the cast.
            NewDatabase.ResultCreate resultcreat = new NewDatabase.ResultCreate();
            resultcreat = databaseschema.FillAllSchema(app_path);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            SqlConnection myconnection =(SqlConnection) GetConnection();
            SqlTransaction mysqltransaction = myconnection.BeginTransaction();
            resultcreat = MaintenanceDataBase_CreateAllObject(myconnection, mysqltransaction);
            if (resultcreat.result == false)
            {
                mysqltransaction.Rollback();
                return resultcreat;
            }
            mysqltransaction.Commit();
            return resultcreat;
        }

        public NewDatabase.ResultCreate MaintenanceIndexes(string appPath)
        {
            // Loads only the index list from Indexes.SQL under appPath instead of the full schema,
            // then rebuilds the indexes in a transaction of its own. On Oracle the connection is
            // opened here before the transaction starts.
            NewDatabase.ResultCreate resultcreat = new NewDatabase.ResultCreate();
            resultcreat = databaseschema.FillIndexesInCollection(appPath, "Indexes.SQL");
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection myconnection = (SqlConnection)GetConnection();
                SqlTransaction mysqltransaction = myconnection.BeginTransaction();
                resultcreat = MaintenanceIndexes(myconnection, mysqltransaction);
                if (resultcreat.result == false)
                {
                    mysqltransaction.Rollback();
                    return resultcreat;
                }
                mysqltransaction.Commit();
            }
            else
            {
                OracleConnection myconnection = (OracleConnection)GetConnection();
                myconnection.Open();
                OracleTransaction oracletransaction = myconnection.BeginTransaction();
                resultcreat = MaintenanceIndexes(myconnection, oracletransaction);
                if (resultcreat.result == false)
                {
                    oracletransaction.Rollback();
                    return resultcreat;
                }
                oracletransaction.Commit();
            }
            return resultcreat;
        }
        public NewDatabase.ResultCreate MaintenanceTables(System.Data.Common.DbConnection conn, 
            System.Data.Common.DbTransaction tr)
        {
            // Creates tables that are missing and never alters a table that exists. A changed
            // table script therefore has no effect on databases where that table is already
            // present.
            NewDatabase.ResultCreate resultcreat = new NewDatabase.ResultCreate();
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = (SqlConnection) conn;
                cmd.CommandType = CommandType.Text;
                cmd.Transaction = (SqlTransaction) tr;
                foreach (DataBaseSchema.DataScriptItem upgradeitem in databaseschema.dataSchema.m_Tables)
                {
                    SqlDataReader mydr = null;
                    try
                    {
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@ObjectName", upgradeitem.ObjectName ?? "");
                        // The test yields 1 when no user table has that name, and the create
                        // script runs only then. The name travels as a parameter. A null name
                        // becomes "", object_id('') returns NULL, the test reports the table as
                        // missing and the script runs.
                        cmd.CommandText = "IF NOT EXISTS ( SELECT * FROM SysObjects WHERE ID = object_id(@ObjectName) and OBJECTPROPERTY(id, N'IsUserTable') = 1) ";
                        cmd.CommandText += " select 1 else select 0";
                        mydr = cmd.ExecuteReader();
                        if (mydr.Read() && (mydr.GetInt32(0) == 1))
                        {
                            cmd.CommandText = upgradeitem.Script;
                            // The reader is closed before ExecuteNonQuery because the connection
                            // cannot run another command while a reader is open on it. The
                            // parameters are cleared so the create script is sent without
                            // @ObjectName.
                            mydr.Close();
                            cmd.Parameters.Clear();
                            cmd.ExecuteNonQuery();
                        }
                        resultcreat.result = true;
                    }
                    catch (SqlException ex)
                    {
                        // The error text is followed by the script's file name, which identifies
                        // the table script that failed.
                        resultcreat.Message = ex.Message + "\r\n" + "File :" + upgradeitem.FileName;
			resultcreat.result = false;
                        return resultcreat;
                    }
                    finally
                    {
                        if (mydr != null)
                            mydr.Close();
                        cmd.Dispose();
                    }
                }
            }
            else
            {
                OracleCommand cmd = new OracleCommand();
                cmd.Connection = (OracleConnection) conn;
                cmd.Transaction = (OracleTransaction) tr;
                foreach (DataBaseSchema.DataScriptItem upgradeitem in databaseschema.dataSchema.m_Tables)
                {
                    try
                    {
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("tname", upgradeitem.ObjectName.Trim());
                        // Oracle checks the TAB catalog view for the trimmed name with tabtype
                        // TABLE, and a count of 0 means the table is missing. The name is compared
                        // as given, while Oracle stores unquoted names in uppercase, so ObjectName
                        // has to use the catalog's case.
                        cmd.CommandText = "select count(*) from tab where tname = :tname and tabtype = 'TABLE' ";
                        if ((int)(OracleNumber)cmd.ExecuteOracleScalar() == 0)
                        {
                            cmd.CommandText = upgradeitem.Script;
                            cmd.Parameters.Clear();
                            cmd.ExecuteNonQuery();
                        }
                        resultcreat.result = true;
                    }
                    catch (OracleException ex)
                    {
                        resultcreat.Message = ex.Message;
                        resultcreat.result = false;
                        return resultcreat;
                    }
                    finally
                    {
                        cmd.Dispose();
                    }
                }
            }
            return resultcreat;
        }



        public NewDatabase.ResultCreate MaintenanceObject(System.Data.Common.DbConnection conn, 
            System.Data.Common.DbTransaction tr, DataBaseSchema.DataSecriptTypes type, 
            DataBaseSchema.DataScriptCollection items)
        {
            // Makes two passes over items: first every object is dropped, then every script runs,
            // so all listed objects are gone before any is recreated. str_type is the enum
            // member's name, for example VIEW gives "DROP VIEW name". On SQL Server error 3701 on
            // drop is ignored, while on Oracle any drop error, including a missing object, fails
            // the call. An empty list returns true.
            NewDatabase.ResultCreate resultcreat = new NewDatabase.ResultCreate();
            resultcreat.result = true;

            string str_type = System.Convert.ToString(type);
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = (SqlConnection) conn;
                cmd.Transaction = (SqlTransaction) tr;
                foreach (DataBaseSchema.DataScriptItem item in items)
                {
                    try
                    {
                        cmd.CommandText = "DROP " + str_type + " " + item.ObjectName;
                        cmd.ExecuteNonQuery();
                    }
                    catch (SqlException ex)
                    {
                        if ((ex.Number != 3701))
                        {
                            resultcreat.result = false;
                            resultcreat.Message = ex.Message + "\r" + cmd.CommandText;
                            return resultcreat;
                        }
                    }
                    finally
                    {
                        cmd.Dispose();
                    }
                }
                SqlCommand cmd1 = new SqlCommand();
                cmd1.Connection = (SqlConnection) conn;
                cmd1.Transaction = (SqlTransaction) tr;
                foreach (DataBaseSchema.DataScriptItem item in items)
                {
                    try
                    {
                        cmd1.CommandText = item.Script;
  

                        cmd1.ExecuteNonQuery();
                        resultcreat.result = true;
                    }
                    catch (SqlException ex)
                    {
                        resultcreat.Message = ex.Message + "\r" + item.Script;
                        resultcreat.result = false;
                        return resultcreat;
                    }
                    finally
                    {
                        cmd1.Dispose();
                    }
                }
            }
            else
            {
                OracleCommand cmd = new OracleCommand();
                cmd.Connection = (OracleConnection) conn;
                cmd.Transaction = (OracleTransaction) tr;
                foreach (DataBaseSchema.DataScriptItem item in items)
                {
                    try
                    {
                        cmd.CommandText = "DROP " + str_type + " " + item.ObjectName;
                        cmd.ExecuteNonQuery();
                    }
                    catch (OracleException ex)
                    {
                        resultcreat.result = false;
                        resultcreat.Message = ex.Message + "\r" + cmd.CommandText;
                        return resultcreat;
                    }
                    finally
                    {
                        cmd.Dispose();
                    }
                }
                {
                    OracleCommand cmd1 = new OracleCommand();
                    cmd1.Connection = (OracleConnection) conn;
                    cmd1.Transaction = (OracleTransaction) tr;
                    foreach (DataBaseSchema.DataScriptItem item in items)
                    {
                        try
                        {
                            cmd1.CommandText = item.Script;
                            cmd1.ExecuteNonQuery();
                            resultcreat.result = true;
                        }
                        catch (OracleException ex)
                        {
                            resultcreat.Message = ex.Message + "\r" + item.Script;
                            resultcreat.result = false;
                            return resultcreat;
                        }
                        finally
                        {
                            cmd1.Dispose();
                        }
                    }
                }
            }
            return resultcreat;
        }

        /// <summary>
        /// Drops each listed object of the given type, ignoring error 3701 and error 218 on SQL
        /// Server and ORA-04043, ORA-00942 and ORA-04080 on Oracle, so objects that are already
        /// absent do not fail the call.
        /// </summary>
        public NewDatabase.ResultCreate MaintenanceObject_Drop(System.Data.Common.DbConnection conn, 
            System.Data.Common.DbTransaction tr, DataBaseSchema.DataSecriptTypes type, DataBaseSchema.DataScriptCollection items)
        {
            // result starts true, so an empty list succeeds. The Oracle branch runs first with one
            // command, disposed in finally, and returns before the SQL Server code.
            NewDatabase.ResultCreate resultcreat = new NewDatabase.ResultCreate();
            resultcreat.result = true;
            string str_type = System.Convert.ToString(type);
            if (m_DataType != DataBaseType.SQLServer)
            {
                OracleCommand ocmd = new OracleCommand();
                ocmd.Connection = (OracleConnection) conn;
                ocmd.Transaction = (OracleTransaction) tr;
                try
                {
                    foreach (DataBaseSchema.DataScriptItem item in items)
                    {
                        try
                        {
                            ocmd.CommandText = "DROP " + str_type + " " + item.ObjectName;
                            ocmd.ExecuteNonQuery();
                        }
                        catch (OracleException ex)
                        {
                            if (ex.Code != 4043 && ex.Code != 942 && ex.Code != 4080)
                            {
                                resultcreat.result = false;
                                resultcreat.Message = ex.Message + "\r" + ocmd.CommandText;
                                return resultcreat;
                            }
                        }
                    }
                }
                finally
                {
                    ocmd.Dispose();
                }
                return resultcreat;
            }
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = (SqlConnection) conn;
            cmd.Transaction = (SqlTransaction) tr;
            foreach (DataBaseSchema.DataScriptItem item in items)
            {
                try
                {
                    cmd.Parameters.Clear();
                    // For table types the name is uppercased and a leading [DBO]. is removed, and
                    // the change is written back to item.ObjectName in the shared collection.
                    // Example: "[dbo].[OrderList]" becomes "[ORDERLIST]", the existence check
                    // looks for ORDERLIST among table types in sys.types, and DROP Type
                    // [ORDERLIST] runs only when one is found.
                    if (str_type == "Type")
                    {
                        item.ObjectName = item.ObjectName.ToUpper().Replace("[DBO].", "");
                        cmd.Parameters.AddWithValue("@TypeName", item.ObjectName.TrimStart('[').TrimEnd(']'));
                        cmd.CommandText= "IF EXISTS (SELECT 1 FROM sys.types WHERE is_table_type = 1 AND name = @TypeName) DROP " + str_type + " " + item.ObjectName;
                    }
                    else                    
                        cmd.CommandText = "DROP " + str_type + " " + item.ObjectName;
                    cmd.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    if (ex.Number != 3701 && ex.Number != 218)
                    {
                        resultcreat.result = false;
                        resultcreat.Message = ex.Message + "\r" + cmd.CommandText;
                        return resultcreat;
                    }
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            return resultcreat;
        }


        /// <summary>
        /// this function  execute Creating objects spril in collection.
        /// </summary>
        /// <returns>return result in ResultCreate class</returns>
        public NewDatabase.ResultCreate MaintenanceObject_Create(System.Data.Common.DbConnection conn,
            System.Data.Common.DbTransaction tr, DataBaseSchema.DataSecriptTypes type, DataBaseSchema.DataScriptCollection items)
        {
            // The statements come entirely from the item scripts, run in collection order, and
            // result starts true so an empty list succeeds.
            NewDatabase.ResultCreate resultcreat = new NewDatabase.ResultCreate();
            resultcreat.result = true;

            string str_type = System.Convert.ToString(type);
            if (m_DataType != DataBaseType.SQLServer)
            {
                OracleCommand ocmd1 = new OracleCommand();
                ocmd1.Connection = (OracleConnection)conn;
                ocmd1.Transaction = (OracleTransaction)tr;
                try
                {
                    foreach (DataBaseSchema.DataScriptItem item in items)
                    {
                        // On Oracle the CRLF pairs are flattened as in CreateUpgradeProcedres. The
                        // first error leaves the loop, sets result false with the error and the
                        // failing script, and skips the remaining scripts.
                        ocmd1.CommandText = item.Script.Replace("\r\n", " ");
                        ocmd1.ExecuteNonQuery();
                    }
                }
                catch (OracleException ex)
                {
                    resultcreat.Message = ex.Message + "\r" + ocmd1.CommandText;
                    resultcreat.result = false;
                }
                finally
                {
                    ocmd1.Dispose();
                }
                return resultcreat;
            }
            SqlCommand cmd1 = new SqlCommand();
            cmd1.Connection = (SqlConnection)conn;
            cmd1.Transaction = (SqlTransaction)tr;
            foreach (DataBaseSchema.DataScriptItem item in items)
            {
                try
                {

                    // On SQL Server each script runs as is. The first failure returns the error
                    // followed by the script text.
                    cmd1.CommandText = item.Script;

                    cmd1.ExecuteNonQuery();
                    resultcreat.result = true;
                }
                catch (SqlException ex)
                {
                    resultcreat.Message = ex.Message + "\r" + item.Script;
                    resultcreat.result = false;
                    return resultcreat;
                }
                finally
                {
                    cmd1.Dispose();
                }
            }
            return resultcreat;
        }


        
        public NewDatabase.ResultCreate MaintenanceIndexes(System.Data.Common.DbConnection conn, System.Data.Common.DbTransaction tr)
        {
            // Each listed index is dropped and then created again, so the database follows the
            // current index list. An empty m_Indexes returns true.
            NewDatabase.ResultCreate resultcreat = new NewDatabase.ResultCreate();
            resultcreat.result = true;
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = (SqlConnection) conn;
                cmd.Transaction = (SqlTransaction) tr;

                foreach (DataBaseSchema.IndexeItem item in databaseschema.dataSchema.m_Indexes)
                {
                    try
                    {
                        // SQL Server drops with the Table.Index form. Error 3701 from an index
                        // that does not exist yet is ignored, so a new index entry only takes the
                        // create path.
                        cmd.CommandText = "DROP INDEX " + item.TableName + "." + item.IndexName;
                        cmd.ExecuteNonQuery();
                    }
                    catch (SqlException ex)
                    {
                        if (ex.Number != 3701)
                        {
                            resultcreat.result = false;
                            resultcreat.Message = ex.Message + "\r" + cmd.CommandText;
                            return resultcreat;
                        }
                    }
                    try
                    {
                        // Example: IndexName IX_Bill_Date on table Bill with FieldName "Date" and
                        // m_IsUnique true gives "CREATE UNIQUE INDEX IX_Bill_Date ON  Bill ( Date
                        // )". FieldName is inserted verbatim, so it can carry a comma-separated
                        // column list.
                        cmd.CommandText = "CREATE ";
                        if (item.m_IsUnique)
                        {
                            cmd.CommandText += "UNIQUE ";
                        }
                        cmd.CommandText += "INDEX ";

                        cmd.CommandText += item.IndexName + " ON  " + item.TableName + " ( " + item.FieldName + " )";
                        cmd.ExecuteNonQuery();
                    }
                    catch (SqlException ex)
                    {
                        if (ex.Number != 3701)
                        {
                            resultcreat.result = false;
                            resultcreat.Message = ex.Message + "\r" + cmd.CommandText;
                            return resultcreat;
                        }
                    }
                }
            }
            else
            {
                OracleCommand cmd = new OracleCommand();
                cmd.Connection = (OracleConnection) conn;
                cmd.Transaction = (OracleTransaction) tr;

                foreach (DataBaseSchema.IndexeItem item in databaseschema.dataSchema.m_Indexes)
                {
                    try
                    {
                        // On Oracle an index that does not exist yet (ORA-01418) is skipped on
                        // drop. Any other error fails the whole call.
                        cmd.CommandText = "DROP INDEX " + item.IndexName;
                        try
                        {
                            cmd.ExecuteNonQuery();
                        }
                        catch (OracleException dropEx)
                        {
                            if (dropEx.Code != 1418)
                                throw;
                        }
                        cmd.CommandText = "CREATE INDEX " + item.IndexName + " ON  " + item.TableName + " ( " +
                                          item.FieldName + " )";
                        cmd.ExecuteNonQuery();
                    }
                    catch (OracleException ex)
                    {
                        resultcreat.result = false;
                        resultcreat.Message = ex.Message + "\r" + cmd.CommandText;
                        return resultcreat;
                    }
                }
            }
            return resultcreat;
        }


        public NewDatabase.ResultCreate MaintenanceDataBase(System.Data.Common.DbConnection conn, System.Data.Common.DbTransaction tr)
        {
            // Creates missing tables first, then drops views, functions, procedures, triggers and
            // table types, then creates types, views, functions, procedures and triggers. Types
            // are dropped last and created first because a table type cannot be dropped while a
            // procedure or function uses it, and it must exist before those are created. The first
            // failing step's result is returned.
            NewDatabase.ResultCreate resultcreat = new NewDatabase.ResultCreate();
            resultcreat = MaintenanceTables(conn, tr);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Drop(conn, tr, DataBaseSchema.DataSecriptTypes.VIEW, 
                databaseschema.dataSchema.m_Viewes);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Drop(conn, tr, DataBaseSchema.DataSecriptTypes.FUNCTION,
                databaseschema.dataSchema.m_Function);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Drop(conn, tr, DataBaseSchema.DataSecriptTypes.PROCEDURE,
                databaseschema.dataSchema.m_StoredProc);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Drop(conn, tr, DataBaseSchema.DataSecriptTypes.TRIGGER,
                databaseschema.dataSchema.m_Triggers);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Drop(conn, tr, DataBaseSchema.DataSecriptTypes.Type,
                databaseschema.dataSchema.m_Types);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Create(conn, tr, DataBaseSchema.DataSecriptTypes.Type,
                databaseschema.dataSchema.m_Types);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Create(conn, tr, DataBaseSchema.DataSecriptTypes.VIEW, 
                databaseschema.dataSchema.m_Viewes);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Create(conn, tr, DataBaseSchema.DataSecriptTypes.FUNCTION,
                databaseschema.dataSchema.m_Function);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Create(conn, tr, DataBaseSchema.DataSecriptTypes.PROCEDURE,
                databaseschema.dataSchema.m_StoredProc);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Create(conn, tr, DataBaseSchema.DataSecriptTypes.TRIGGER,
                databaseschema.dataSchema.m_Triggers);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            return resultcreat;
        }

        /// <summary>
        /// this function call MaintenanceObject_Create for all objecks.
        /// </summary>
        /// <returns>return result in ResultCreate class</returns>
        public NewDatabase.ResultCreate MaintenanceDataBase_CreateAllObject(System.Data.Common.DbConnection conn, System.Data.Common.DbTransaction tr)
        {
            // Creates the object kinds in the same order as MaintenanceDataBase, types first, and
            // has no drop pass.
            NewDatabase.ResultCreate resultcreat = new NewDatabase.ResultCreate();

            resultcreat = MaintenanceObject_Create(conn, tr,   DataBaseSchema.DataSecriptTypes.Type,
                databaseschema.dataSchema.m_Types);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Create(conn, tr, DataBaseSchema.DataSecriptTypes.VIEW,
                databaseschema.dataSchema.m_Viewes);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Create(conn, tr, DataBaseSchema.DataSecriptTypes.FUNCTION,
                databaseschema.dataSchema.m_Function);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Create(conn, tr, DataBaseSchema.DataSecriptTypes.PROCEDURE,
                databaseschema.dataSchema.m_StoredProc);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Create(conn, tr, DataBaseSchema.DataSecriptTypes.TRIGGER,
                databaseschema.dataSchema.m_Triggers);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            return resultcreat;
        }

        public NewDatabase.ResultCreate MaintenanceDataBase_DropAllObject(System.Data.Common.DbConnection conn, System.Data.Common.DbTransaction tr)
        {
            // Drops in the same order as MaintenanceDataBase, with types last, after the
            // procedures and functions that can use them.
            NewDatabase.ResultCreate resultcreat = new NewDatabase.ResultCreate();

            resultcreat = MaintenanceObject_Drop(conn, tr, DataBaseSchema.DataSecriptTypes.VIEW,
                databaseschema.dataSchema.m_Viewes);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Drop(conn, tr, DataBaseSchema.DataSecriptTypes.FUNCTION,
                databaseschema.dataSchema.m_Function);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Drop(conn, tr, DataBaseSchema.DataSecriptTypes.PROCEDURE,
                databaseschema.dataSchema.m_StoredProc);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Drop(conn, tr, DataBaseSchema.DataSecriptTypes.TRIGGER,
                databaseschema.dataSchema.m_Triggers);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Drop(conn, tr, DataBaseSchema.DataSecriptTypes.Type,
                databaseschema.dataSchema.m_Types);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            return resultcreat;
        }

        public NewDatabase.ResultCreate MaintenanceDataBaseWithOutTables(System.Data.Common.DbConnection conn, System.Data.Common.DbTransaction tr)
        {
            // Matches MaintenanceDataBase without the table step. The upgrade paths call it after
            // tables have already been handled separately.
            NewDatabase.ResultCreate resultcreat = new NewDatabase.ResultCreate();
       
            resultcreat = MaintenanceObject_Drop(conn, tr, DataBaseSchema.DataSecriptTypes.VIEW, 
                databaseschema.dataSchema.m_Viewes);
            if (resultcreat.result==false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Drop(conn, tr, DataBaseSchema.DataSecriptTypes.FUNCTION,
                databaseschema.dataSchema.m_Function);
            if (resultcreat.result==false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Drop(conn, tr, DataBaseSchema.DataSecriptTypes.PROCEDURE,
                databaseschema.dataSchema.m_StoredProc);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Drop(conn, tr, DataBaseSchema.DataSecriptTypes.TRIGGER, 
                databaseschema.dataSchema.m_Triggers);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Drop(conn, tr, DataBaseSchema.DataSecriptTypes.Type,
                databaseschema.dataSchema.m_Types);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Create(conn, tr, DataBaseSchema.DataSecriptTypes.Type, 
                databaseschema.dataSchema.m_Types);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Create(conn, tr, DataBaseSchema.DataSecriptTypes.VIEW,
                databaseschema.dataSchema.m_Viewes);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Create(conn, tr, DataBaseSchema.DataSecriptTypes.FUNCTION, 
                databaseschema.dataSchema.m_Function);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Create(conn, tr, DataBaseSchema.DataSecriptTypes.PROCEDURE, 
                databaseschema.dataSchema.m_StoredProc);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            resultcreat = MaintenanceObject_Create(conn, tr, DataBaseSchema.DataSecriptTypes.TRIGGER,
                databaseschema.dataSchema.m_Triggers);
            if (resultcreat.result == false)
            {
                return resultcreat;
            }
            return resultcreat;
        }
    }
}
