/*
 * Reads and writes attendance parameters: the parameter row in AttendanceParam, its settings for
 * each calculation template in an AttParamCalcTemplate link row, the operator list or formula tree
 * kept under that link row in AttParamCalculated, and its value bands in paramvaluelevels. The
 * same class handles coupon and employee-info design layouts, global parameters and monthly and
 * daily employee result rows. Most methods branch on m_DataType, using SqlClient for SQL Server
 * and OracleClient otherwise, on whatever connection BaseClass.GetConnection returns. The nested
 * node, collection and Formula types carry rows between these methods and callers, and
 * insertFormula writes the trees that FillFormula rebuilds.
 */
using System;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Data.OracleClient;

namespace DataAccess {
    /// <summary>
    /// Summary description for AttendanceParamData.
    /// </summary>
    public class AttendanceParamData : BaseClass {
        /// <summary>
        /// Gets the month number and year through LoanManagement.GetMonthinfo and passes them, with
        /// the employee and parameter, to the accumulation procedure named in DbConst. The scalar
        /// result is turned into text and parsed back into a double. If the procedure returns no
        /// row, ExecuteScalar gives null and ToString throws. A DBNull result becomes an empty
        /// string, which double.Parse rejects with a FormatException.
        /// </summary>
        public static double GetAccumulativeValue(Guid ParamGUID, Guid EmpGUID, Guid MonthGUID, int m_AccumYearly) {
            // Calculate the accumulative value form sql db.            
            MonthNode aMonthNode = LoanManagement.GetMonthinfo(MonthGUID);

            SqlCommand cmd = new SqlCommand ( DbConst.StoredProcedure.prc_AccumulativeParamCalculation, (SqlConnection) BaseClass.GetConnection () );
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add( "EmpGUID", SqlDbType.UniqueIdentifier ).Value = EmpGUID;
            cmd.Parameters.Add( "ParamGUID", SqlDbType.UniqueIdentifier ).Value = ParamGUID;
            // Month and Year come from the month record loaded above, not from any date argument,
            // so the month GUID must name an existing month.
            cmd.Parameters.Add( "Month", SqlDbType.Int ).Value = aMonthNode.monthnum;
            cmd.Parameters.Add( "Year", SqlDbType.Int ).Value = aMonthNode.yearnum;
            cmd.Parameters.Add( "SameYear", SqlDbType.Int ).Value = aMonthNode.monthnum;

           
            double res = 0;

            try {
                res = double.Parse ( cmd.ExecuteScalar().ToString() );
            }
            catch ( SqlException ex ) {
                throw ex;
            }
            finally {
                // The command is disposed in finally, so it is released whether parsing succeeds
                // or an exception is rethrown.
                cmd.Dispose ();
            }

            return res;
        }

        /// <summary>
        /// Parameter Calculation function for on-of stys rules.
        /// </summary>
        public static DataTable prcEmpMonthParamGetDays_ON_OFF ( Guid ParamGUID, Guid EmpGUID, Guid MonthGUID, DateTime startDate, DateTime endDate, int ParamType )
        {
            // Fills a table from the procedure named by
            // DbConst.StoredProcedure.prcEmpMonthParamGetDays_ON_OFF. Besides the employee,
            // parameter, month and date range it sends the current user's flag and all-records
            // switch, so the rows returned can depend on who is signed in.
            SqlDataAdapter cmd = new SqlDataAdapter ( DbConst.StoredProcedure.prcEmpMonthParamGetDays_ON_OFF, (SqlConnection) BaseClass.GetConnection () );
            cmd.SelectCommand.CommandType = CommandType.StoredProcedure;

            // GetCurrentUserInfo is called once for each value. m_Flag goes out as a BigInt and
            // m_AllRec as a bit.
            cmd.SelectCommand.Parameters.Add( "@UserFlag", SqlDbType.BigInt ).Value = BaseClass.GetCurrentUserInfo().m_Flag;
            cmd.SelectCommand.Parameters.Add( "@IsAdmin", SqlDbType.Bit ).Value = BaseClass.GetCurrentUserInfo().m_AllRec;
            cmd.SelectCommand.Parameters.Add( "@EmpGUID", SqlDbType.UniqueIdentifier ).Value = EmpGUID;
            cmd.SelectCommand.Parameters.Add( "@ParamGUID", SqlDbType.UniqueIdentifier ).Value = ParamGUID;
            cmd.SelectCommand.Parameters.Add( "@MonthGUID", SqlDbType.UniqueIdentifier ).Value = MonthGUID;
            // These two use the SqlParameter(name, value) constructor, which infers the DateTime
            // type from the value instead of declaring it.
            cmd.SelectCommand.Parameters.Add( new SqlParameter ( "@StartDate", startDate ));
            cmd.SelectCommand.Parameters.Add( new SqlParameter ( "@EndDate", endDate ));
            

            // The name @ClacType is spelled as the procedure expects it, and ParamType is passed
            // through unchanged.
            cmd.SelectCommand.Parameters.Add( "@ClacType", SqlDbType.Int ).Value = ParamType;


            DataTable res = new DataTable ();

            try {
                // Fill opens the connection itself only if it finds it closed, and leaves it in
                // the state it found it. res ends up with every row the procedure returned, or
                // with none.
                cmd.Fill ( res );
            }
            catch ( SqlException ex ) {
                throw ex;
            }
            finally {
                cmd.Dispose ();
            }

            return res;
        }

        public static DataRow prc_EmpGetEmpServiceInfo ( Guid ParamGUID, Guid EmpGUID, Guid MonthGUID, DateTime startDate, DateTime endDate, int ParamType )
        {
            SqlDataAdapter cmd = new SqlDataAdapter ( "prc_EmpGetEmpServiceInfo", (SqlConnection) BaseClass.GetConnection () );
            cmd.SelectCommand.CommandType = CommandType.StoredProcedure;
            cmd.SelectCommand.Parameters.Add( "@EmpGUID", SqlDbType.UniqueIdentifier ).Value = EmpGUID;          
            cmd.SelectCommand.Parameters.Add( new SqlParameter ( "@ToDate", startDate ));
         
            DataTable res = new DataTable ();

            try 
            {
                cmd.Fill ( res );
                // The DataRow still belongs to res, so a caller can reach the rest of the result
                // through its Table property.
                return res.Rows[0];
            }
            catch ( SqlException ex ) {
                throw ex;
            }
            finally {
                cmd.Dispose ();
            }

       
        }
        /// <summary>
        /// Parameter Calculation function for on-of stys rules.
        /// </summary>		
        public static DataTable prcEmpMonthDays_ON_OFF ( Guid EmpGUID, Guid MonthGUID, DateTime startDate, DateTime endDate ) {
            // Same pattern as prcEmpMonthParamGetDays_ON_OFF, but with no parameter, user flag or
            // calculation type: it returns the rows for one employee, month and date range.
            SqlDataAdapter cmd = new SqlDataAdapter ( DbConst.StoredProcedure.prcEmpMonthDays_ON_OFF, (SqlConnection) BaseClass.GetConnection () );
            cmd.SelectCommand.CommandType = CommandType.StoredProcedure;
            cmd.SelectCommand.Parameters.Add( "@EmpGUID", SqlDbType.UniqueIdentifier ).Value = EmpGUID;
            cmd.SelectCommand.Parameters.Add( "@MonthGUID", SqlDbType.UniqueIdentifier ).Value = MonthGUID;
            cmd.SelectCommand.Parameters.Add( new SqlParameter ( "@StartDate", startDate ));
            cmd.SelectCommand.Parameters.Add( new SqlParameter ( "@EndDate", endDate ));        

            DataTable res = new DataTable ();

            try {
                cmd.Fill ( res );
            }
            catch ( SqlException ex ) {
                throw ex;
            }
            finally {
                cmd.Dispose ();
            }

            return res;
        }

        /// <summary>
        /// Returns every row of the named table whose AttParamGUID equals g, in a DataSet and a
        /// table that are both named TableName. Nothing is counted here, so callers count the rows
        /// of ds.Tables[TableName] themselves. The table name goes into the SQL text as given, so
        /// it must name a real table that has an AttParamGUID column.
        /// </summary>
        public static DataSet GetParamCount ( string TableName, Guid g ) {
            DataSet ds = new DataSet ( TableName );
            SqlCommand cmd = new SqlCommand ( "SELECT * FROM " + TableName + " WHERE AttParamGUID = '" + g.ToString () + "'", (SqlConnection) BaseClass.GetConnection () );
            cmd.CommandType = CommandType.Text;

            SqlDataAdapter da = new SqlDataAdapter ();
            da.SelectCommand = cmd;
            da.Fill ( ds, TableName );

            // null comes back only when Fill created no table at all.
            if ( ds.Tables.Count <= 0 )
                return null;

            return ds;
        }

        /// <summary>
        /// Removes the link row that ties parameter p to one calculation template, inside a local
        /// transaction. It commits on success, and on a SqlException it rolls back and rethrows.
        /// The AttendanceParam row and the parameter's links to other templates are left in place.
        /// </summary>
        public static void DeleteParamFromCalcTemplate(Guid p,Guid CalcTemplateGuid) {
            SqlTransaction Mytrans = ((SqlConnection)BaseClass.GetConnection()).BeginTransaction();
            string sqlqu = "DELETE  AttParamCalcTemplate "
                + "WHERE  AttParamGUID ='"+p.ToString()+"' and CalcTemplateGUID ='"+CalcTemplateGuid.ToString()+"'";
            SqlCommand cmd = new SqlCommand(sqlqu, (SqlConnection)BaseClass.GetConnection());
            // SqlClient requires a command on a connection with a pending local transaction to
            // carry that transaction. The pairing is accepted only when both GetConnection calls
            // return the same connection object.
            cmd.Transaction = Mytrans;
            try {
                cmd.ExecuteNonQuery ();
                Mytrans.Commit();
            }
            catch ( SqlException ex ) {
                Mytrans.Rollback();
                throw ex;
            }
            finally {
                cmd.Dispose ();
            }
        }

        /// <summary>
        /// Builds an empty table, named by DbConst.Tables.AttendanceParam, with the column names
        /// and CLR types that GetTable fills. GUID is a Guid, Number an Int64, the names are
        /// strings and the other settings Int32. Changing a type here changes what GetTable must
        /// put into each row, because assigning a DataRow field converts the value or throws when
        /// it cannot.
        /// </summary>
        public static DataTable GetTableSchema () {
            DataTable dt = new DataTable ( DbConst.Tables.AttendanceParam );
            
            DataColumn dcGuid = new DataColumn ( "GUID", System.Type.GetType ( "System.Guid" ) );
            dt.Columns.Add( dcGuid );
            
            DataColumn dcCode = new DataColumn ( "Code", System.Type.GetType ( "System.String" ) );
            dt.Columns.Add( dcCode );

            DataColumn dcName = new DataColumn ( "Name", System.Type.GetType ( "System.String" ) );
            dt.Columns.Add( dcName );

            DataColumn dcLatinName = new DataColumn ( "LatinName", System.Type.GetType ( "System.String" ) );
            dt.Columns.Add( dcLatinName );

            DataColumn dcNumber = new DataColumn ( "Number", System.Type.GetType ( "System.Int64" ) );
            dt.Columns.Add( dcNumber );

            DataColumn dcVisible = new DataColumn ( "Visible", System.Type.GetType ( "System.Int32" ) );
            dt.Columns.Add( dcVisible );

            DataColumn dcShortName = new DataColumn ( "ShortName", System.Type.GetType ( "System.String" ) );
            dt.Columns.Add( dcShortName );

            DataColumn dcLatinShortName = new DataColumn ( "LatinShortName", System.Type.GetType ( "System.String" ) );
            dt.Columns.Add( dcLatinShortName );


            DataColumn dcNativeShortName, dcNativeLatinShortName;
            dcNativeShortName = new DataColumn ( "NativeShortName", System.Type.GetType ( "System.String" ) );
            dt.Columns.Add(dcNativeShortName);

            dcNativeLatinShortName = new DataColumn("NativeLatinShortName", System.Type.GetType("System.String"));
            dt.Columns.Add(dcNativeLatinShortName);

            DataColumn dcType = new DataColumn ( "Type", System.Type.GetType ( "System.Int32" ) );
            dt.Columns.Add( dcType );

            DataColumn dcValueType = new DataColumn ( "ValueType", System.Type.GetType ( "System.Int32" ) );
            dt.Columns.Add( dcValueType );

            DataColumn dcAround = new DataColumn ( "Around", System.Type.GetType ( "System.Int32" ) );
            dt.Columns.Add( dcAround );

            DataColumn dcAroundType = new DataColumn ( "AroundType", System.Type.GetType ( "System.Int32" ) );
            dt.Columns.Add( dcAroundType );

            DataColumn dcCalcToNow = new DataColumn ( "CalcToNow", System.Type.GetType ( "System.Int32" ) );
            dt.Columns.Add( dcCalcToNow );


            return dt;
        }

        /// <summary>
        /// Copies every remaining row of an Oracle reader into a table shaped by GetTableSchema.
        /// The caller keeps ownership of the reader and must close it afterwards.
        /// </summary>
        public static DataTable GetTable ( OracleDataReader odr ) {
            DataTable dt = GetTableSchema ();

            while ( odr.Read() ) {
                DataRow nr = dt.NewRow();

                // Oracle holds the GUID as raw bytes. new Guid(byte[]) rebuilds it and throws
                // unless the array is exactly 16 bytes long.
                nr[ "GUID" ] = new Guid ( (byte[]) odr[ "GUID" ] );
                nr[ "Code" ] = odr[ "Code" ];
                nr[ "Name" ] = odr[ "Name" ];
                nr[ "LatinName" ] = odr[ "LatinName" ];
                // The Oracle column Num feeds the Number column of the schema, and CALCTONOW feeds
                // CalcToNow.
                nr[ "Number" ] = odr[ "Num" ];
                nr[ "Visible" ] = odr[ "Visible" ];
                nr[ "ShortName" ] = odr[ "ShortName" ];
                nr[ "LatinShortName" ] = odr[ "LatinShortName" ];
                nr[ "NativeShortName" ] = odr[ "NativeShortName" ];
                nr[ "NativeLatinShortName" ] = odr[ "NativeLatinShortName" ];
                nr["Type"] = odr["Type"];
                nr[ "ValueType" ] = odr[ "ValueType" ];
                nr[ "Around" ] = odr[ "Around" ];
                nr[ "CalcToNow" ] = odr[ "CALCTONOW" ];

                dt.Rows.Add( nr );
            }

            return dt;
        }

        /// <summary>
        /// Tells whether at least one link row exists for this parameter and template pair.
        /// Duplicate link rows give true, just as a single row does.
        /// </summary>
        public static bool IsBelongToCalcTemplate(Guid param,Guid calctemplate) {
            DataSet ds = new DataSet(  );

            string sqlqu = "SELECT Guid FROM AttParamCalcTemplate ";
            sqlqu += " WHERE AttParamGUID = '" + param.ToString() + "' and CalcTemplateGUID ='"+calctemplate.ToString()+"'";
            SqlCommand cmd = new SqlCommand ( sqlqu, (SqlConnection) BaseClass.GetConnection () );
            cmd.CommandType = CommandType.Text;

            new SqlDataAdapter{ SelectCommand = cmd }.Fill( ds );

            // Both checks are needed: no table at all and a table with zero rows both mean the
            // parameter is not in the template.
            if( ds.Tables.Count <= 0 )
                return false;

            if ( ds.Tables[ 0 ].Rows.Count <= 0 )
                return false;

            return true;
        }

        /// <summary>
        /// Holds one attendance parameter in memory, together with one template's settings for it.
        /// The name fields, ValueType, m_Visible and the rounding fields map to AttendanceParam
        /// columns, and most other m_ fields map to the link row that InsertAddendanceParam and
        /// UpdateAddendanceParam write. The list loaders fill only the name fields and sometimes
        /// ValueType, Type or m_Visible. GetRec fills every field.
        /// </summary>
        public class AttendanceParamNode {
            public Guid guidNode = Guid.Empty;
            public string codeNode = "";
            public string nameNode = "";
            public string latinNameNode = "";
            public string shortNameNode = "";
            public string latinSHortNameNode = "";
            public int ValueType;
            public int CalcType;
            /// <summary>
            /// Stored in the LenientMinutes column of the link row.
            /// </summary>
            public int m_Lenient;
            public int m_LenientCount;
            public int m_CondStyle;
            /// <summary>
            /// When true, ToString shows nameNode. When false, it shows latinNameNode unless that
            /// is empty.
            /// </summary>
            public bool Arabic = true;
            /// <summary>
            /// Written to the link row's Type column. The list loaders filter on the values 0, 1, 3
            /// and 12.
            /// </summary>
            public int Type =1;
            public Guid m_DependOnTimeState = Guid.Empty;

            public int m_Visible = 1;

            /// <summary>
            /// -1 is the default for a new node and also what GetRec uses when the column is NULL.
            /// </summary>
            public int m_CondType = -1;
            public Guid m_CondParam = Guid.Empty;
            public int m_Maximum;
            public int m_Accumulative;
            public int m_AccumYearly;
            public int m_Nigative;

            /// <summary>
            /// New nodes round with AroundType.Max, stored as 2, and Around.Arround5, stored as 4.
            /// GetRec uses different fallbacks (Non and Arround0_1) when these columns are NULL.
            /// </summary>
            public int m_AroundType = (int) ( AroundType.Max );
            public int m_Around = (int) ( Around.Arround5 );
            /// <summary>
            /// Defaults to 1, the same value GetRec uses for a NULL CalcToNow. m_CondDayCount also
            /// starts at 1, but GetRec turns a NULL into 0.
            /// </summary>
            public int m_CalcToNow = 1;
            public int m_CondDayCount = 1;

            public Guid m_ArroundParam = Guid.Empty;

            /// <summary>
            /// Bit field stored in the link row's Options column. The custom-parameter lists test
            /// its 2 bit: GetCustomParamsList takes rows with the bit set, and
            /// GetAttendanceParamsListEmpCard takes rows with it clear.
            /// </summary>
            public long m_Options = 0;

            public AttendanceParamNode () {
            }

            /// <summary>
            /// Example: with codeNode "15", nameNode "Late", latinNameNode "" and Arabic false,
            /// this returns "15 - Late", because an empty Latin name falls back to the native name.
            /// </summary>
            public override string ToString () {
                if ( Arabic || this.latinNameNode == "" )
                    return this.codeNode + " - " + this.nameNode;

                return this.codeNode + " - " + this.latinNameNode;
            }
        }

        /// <summary>
        /// Carries one CouponDesign, Paper or EmpInfoDesignRep row for the design lists.
        /// Insertnewdesign stores id in the Type column and tempguid in ReportTemplateId.
        /// </summary>
        public class CouponNode {
            public Guid guidNode = Guid.Empty;
            public string Name = "";
            public string LatinName = "";
            public int Number = 0;
            public int id = 0;
            private int customPageWidth = 0;
            private int customPageHeight = 0;
            /// <summary>
            /// Public field that is also exposed through Tempguid. Both read and write the same
            /// storage, as do id and Id.
            /// </summary>
            public Guid tempguid;

            public int CustomPageHeight {
                get { return customPageHeight; }
                set { customPageHeight = value; }
            }

            public int CustomPageWidth {
                get { return customPageWidth; }
                set { customPageWidth = value; }
            }

            public int Id {
                get { return id; }
                set { id = value; }
            }

            public Guid Tempguid {
                get { return tempguid; }
                set { tempguid = value; }
            }

            public CouponNode () {
            }

            public override string ToString () {
                return this.Name;
            }
        }

        /// <summary>
        /// Untyped CollectionBase list that casts to AttendanceParamNode on read. The list loaders
        /// fill it in the order of their query.
        /// </summary>
        public class AttendanceParamNodeCollection : System.Collections.CollectionBase {
            public AttendanceParamNodeCollection () {
            }

            public void AddNode ( AttendanceParamNode m_Node ) {
                List.Add( m_Node );
            }

            public void RemoveNode ( AttendanceParamNode m_Node ) {
                List.Remove( m_Node );
            }

            public AttendanceParamNode this [ int nodeIndex ] {
                get {
                    // -1, the usual index for no selection, gives null. Any other index out of
                    // range throws ArgumentOutOfRangeException from the underlying list.
                    if ( nodeIndex == -1 )
                        return null;

                    return (AttendanceParamNode) List[ nodeIndex ];
                }
                set {
                    List[ nodeIndex ] = value;
                }
            }
        }

        /// <summary>
        /// One item of a stored operator list or formula. insertFormula writes m_op to the Operator
        /// column, guidNode to AttParamGUID, customeVal to Value and m_Type to Type. A SupFormula
        /// item keeps its nested list in m_TrueFormula, and a CondFormula item uses all three
        /// Formula fields.
        /// </summary>
        public class OperatorParam {
            public int m_Number;
            public Operators m_op;
            public string codeNode = "";
            public string nameNode = "";
            public string latinNameNode = "";
            public Guid guidNode = Guid.Empty;
            public double customeVal;
            public bool Arabic = true;
            public OperatorParamType m_Type;
            public Formula m_CondFormula;
            public Formula m_TrueFormula;
            public Formula m_FalseFormula;
            public OperatorParam () {
            }

            public override string ToString () {
                // Trim makes a Latin name of only spaces count as empty, so the native name is
                // shown instead.
                if ( Arabic || latinNameNode.Trim () == "" )
                    return this.codeNode + " - " + this.nameNode;

                return this.codeNode + " - " + this.latinNameNode;
            }

            /// <summary>
            /// Maps each Operators value to its symbol. A value outside the ten listed, such as one
            /// cast from an unknown stored integer, gives an empty string.
            /// </summary>
            public static string getOperatorName ( Operators op ) {
                switch ( op ) {
                    case Operators.Plus:
                        return "+";

                    case Operators.Minus:
                        return "-";

                    case Operators.Mult:
                        return "*";

                    case Operators.Div:
                        return "/";

                    case Operators.Equal:
                        return "=";
                        
                    case Operators.NotEqual:
                        return "<>";

                    case Operators.LessThan:
                        return "<";

                    case Operators.LessThanOrEqual:
                        return "<=";

                    case Operators.GreaterThan:
                        return ">";

                    case Operators.GreaterThanOrEqual:
                        return ">=";

                }
                return "";
            }
        }

        /// <summary>
        /// Ordered list of OperatorParam items. Their order in m_OperatorParams becomes the Number
        /// column (1, 2, 3, ...) when stored, and FillDetailOfOperatorParam reads them back in that
        /// order.
        /// </summary>
        public class Formula {
            public OperatorParamCollection m_OperatorParams = new OperatorParamCollection();
            public string m_NikName = "";

            public Formula () {
            }
        }

        public class OperatorParamCollection : System.Collections.CollectionBase {
            public OperatorParamCollection () {
            }

            public void AddNode ( OperatorParam m_Node ) {
                List.Add( m_Node );
            }

            /// <summary>
            /// Inserts at index and shifts the later items. An index equal to Count appends, and a
            /// larger one throws.
            /// </summary>
            public void InsetNode ( int index, OperatorParam m_Node ) {
                List.Insert ( index, m_Node );
            }

            public void RemoveNode ( OperatorParam m_Node ) {
                List.Remove( m_Node );
            }

            public OperatorParam this[ int nodeIndex ] {
                get {
                    return (OperatorParam) List[ nodeIndex ];
                }
                set {
                    List[ nodeIndex ] = value;
                }
            }
        }

        /// <summary>
        /// AttParamCalcTemplate.CalcType values as the result sheet reads them: 0 sums the cells
        /// holding every required state, 1 counts days with a matching cell, 2 counts days whose
        /// cells all match, 4 sums lateness and 5 early leave.
        /// </summary>
        public static class ParamNodeCalcType {
            public const int NoCalc = 0;
            public const int SumDayState = 1;
            public const int SumDayValue = 2;
            public const int InRangeSum = 4;
            public const int OutRangeSum = 5;
        }

        /// <summary>
        /// Stored as its integer in the Around column. Values follow on from Arround0_1 = 0 by
        /// position, so Arround15 is 10 and Arround500 is 13. Inserting a member in the middle
        /// would shift every later value and change the meaning of rows already stored.
        /// </summary>
        public enum Around {
            Arround0_1 = 0,
            Arround0_25,
            Arround0_5,
            Arround1,
            Arround5,
            Arround10,
            Arround25,
            Arround50,
            Arround100,
            Arround1000,
            Arround15,
            Arround30,
            Arround60,
            Arround500
        };

        /// <summary>
        /// Stored in AroundType: Non is 0, around 1, Max 2 and Min 3. GetRec falls back to Non when
        /// the column is NULL.
        /// </summary>
        public enum AroundType {
            Non = 0,
            around,
            Max,
            Min
        };

        /// <summary>
        /// Stored in AttParamCalculated.Type. SupFormula (2) and CondFormula (3) are the values
        /// that make insertFormula and FillDetailOfOperatorParam follow an item into child rows.
        /// </summary>
        public enum OperatorParamType {
            ParamValue = 0,
            CustomValue,
            SupFormula,
            CondFormula,
            GeneralValue
        };

        /// <summary>
        /// Stored as an integer in the Operator column and cast back in GetOperators and
        /// FillDetailOfOperatorParam. The member order therefore fixes stored meaning, from Plus as
        /// 0 through GreaterThanOrEqual as 9.
        /// </summary>
        public enum Operators {
            Plus = 0,
            Minus,
            Mult,
            Div,
            Equal,
            NotEqual,
            LessThan,
            LessThanOrEqual,
            GreaterThan,            
            GreaterThanOrEqual
        };

        /// <summary>
        /// Returns the parameter with this GUID if it is linked to at least one calculation
        /// template. It returns null when it is not linked, when no row matches, or when the query
        /// raises a SqlException. The join gives one row per linked template, and only the first
        /// row is read.
        /// </summary>
        public static AttendanceParamNode GetAttendanceParamsList ( Guid Guid ) {
            if ( m_DataType == DataBaseType.SQLServer ) {
 
                SqlCommand cmd = new SqlCommand ( "", (SqlConnection) BaseClass.GetConnection () );
                cmd.CommandType = CommandType.Text;


                cmd.CommandText = "select "
                    + " attendanceparam.guid,"
			        + " attendanceparam.Code,"
			        + " attendanceparam.Name,"
			        + " attendanceparam.LatinName, "
			        + " attendanceparam.ShortName,"
			        + " attendanceparam.LatinShortName, "
			        + " attendanceparam.ValueType "
    
 
                    + " from "
                    + " attendanceparam,"
			        + " AttParamCalcTemplate"
                    + " where attendanceparam.GUID=AttParamCalcTemplate.AttParamGUID "
                    + " and attendanceparam.GUID='"+Guid.ToString()+"'"
                    + " Order by len(Code)asc, code asc";

                try {
                    
                    // The reader is closed inside the loop before returning, which frees the
                    // connection for the next command. The finally block then disposes the
                    // command.
                    SqlDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {

                        AttendanceParamNode attNode = new AttendanceParamNode();

                        // GetString throws on a database NULL, so Code, Name, LatinName, ShortName
                        // and LatinShortName must all hold values for this row.
                        attNode.guidNode = sdr.GetGuid(0);
                        attNode.codeNode = sdr.GetString(1);
                        attNode.latinNameNode = sdr.GetString ( 3 );
			
			            // nameNode gets the native name in right-to-left mode or when there is no
			            // Latin name, and the Latin name otherwise. Display code can then read
			            // nameNode without checking the language itself.
			            if ( m_RToL || attNode.latinNameNode == "" )
                            attNode.nameNode = sdr.GetString ( 2 );
                        else
                            attNode.nameNode = attNode.latinNameNode;
                            
			            attNode.shortNameNode = sdr.GetString ( 4 );
                        attNode.latinSHortNameNode = sdr.GetString ( 5 );
                        attNode.ValueType = sdr.GetInt32 ( 6 );
                        
                        sdr.Close ();
                        return attNode;

                    }
                    sdr.Close ();
                    
                    return null;
                }
                catch ( SqlException ) {
                    return null;
                }
                finally {
                    cmd.Dispose();
                }
            }
            else {
                OracleCommand cmd = new OracleCommand ( "", (OracleConnection) BaseClass.GetConnection () );
                cmd.CommandText = "select guid, Code, Name, LatinName, ShortName, LatinShortName from AttendanceParam Order by length(Code) asc, code asc";

                try {
                    OracleDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        AttendanceParamNode attNode = new AttendanceParamNode();

                        // Oracle returns the GUID column as raw bytes, which new Guid(byte[])
                        // rebuilds. The array must be exactly 16 bytes long.
                        attNode.guidNode = new Guid ((byte[])sdr.GetValue ( 0 ) );
                        attNode.codeNode = sdr.GetValue ( 1 ).ToString();
                        attNode.nameNode = sdr.GetString ( 2 );
                        attNode.latinNameNode = sdr.GetString ( 3 );
                        attNode.shortNameNode = sdr.GetString ( 4 );
                        attNode.latinSHortNameNode = sdr.GetString ( 5 );
                        
                        sdr.Close ();
                        return attNode;
                    }
                    sdr.Close ();
                    
                    return null;
                }
                catch ( OracleException ) {
                    return null;
                }
                finally {
                    cmd.Dispose();
                }
            }
        }
        
        //HRMS - Daily attendance
        public static AttendanceParamNode GetAttendanceParamsList(string name)
        {
            // Finds a linked parameter whose Name or LatinName equals name exactly. The name goes
            // through a parameter, and a null name becomes an empty string. As with the GUID
            // overload, only the first row is read, and null means no match or a SqlException.
            if (m_DataType == DataBaseType.SQLServer)
            {

                SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.Text;


                cmd.CommandText = "select "
                    + " attendanceparam.guid,"
			        + " attendanceparam.Code,"
			        + " attendanceparam.Name,"
			        + " attendanceparam.LatinName, "
			        + " attendanceparam.ShortName,"
			        + " attendanceparam.LatinShortName, "
                    + " attendanceparam.ValueType "
    
 
                    + " from "
                    + " attendanceparam,"
			        + " AttParamCalcTemplate"
                    + " where attendanceparam.GUID=AttParamCalcTemplate.AttParamGUID "
                    + " and (attendanceparam.Name=@Name OR attendanceparam.LatinName=@Name) "
                    + "Order by len(Code)asc, code asc";

                cmd.Parameters.AddWithValue("@Name", (object)name ?? "");

                try
                {

                    SqlDataReader sdr = cmd.ExecuteReader();


                    while (sdr.Read())
                    {

                        AttendanceParamNode attNode = new AttendanceParamNode();

                        attNode.guidNode = sdr.GetGuid(0);
                        attNode.codeNode = sdr.GetString(1);
                        attNode.latinNameNode = sdr.GetString(3);

                        // Same language choice as above: the Latin name is used only outside
                        // right-to-left mode and only when it is not empty.
                        if (m_RToL || attNode.latinNameNode == "")
                            attNode.nameNode = sdr.GetString(2);
                        else
                            attNode.nameNode = attNode.latinNameNode;

                        attNode.shortNameNode = sdr.GetString(4);
                        attNode.latinSHortNameNode = sdr.GetString(5);
                        attNode.ValueType = sdr.GetInt32(6);

                        sdr.Close();
                        return attNode;

                    }
                    sdr.Close();

                    return null;
                }
                catch (SqlException)
                {
                    return null;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            else
            {
                OracleCommand cmd = new OracleCommand("", (OracleConnection)BaseClass.GetConnection());
                cmd.CommandText = "select guid, Code, Name, LatinName, ShortName, LatinShortName from AttendanceParam Order by length(Code) asc, code asc";

                try
                {
                    OracleDataReader sdr = cmd.ExecuteReader();
                    while (sdr.Read())
                    {
                        AttendanceParamNode attNode = new AttendanceParamNode();

                        attNode.guidNode = new Guid((byte[])sdr.GetValue(0));
                        attNode.codeNode = sdr.GetValue(1).ToString();
                        attNode.nameNode = sdr.GetString(2);
                        attNode.latinNameNode = sdr.GetString(3);
                        attNode.shortNameNode = sdr.GetString(4);
                        attNode.latinSHortNameNode = sdr.GetString(5);

                        sdr.Close();
                        return attNode;
                    }
                    sdr.Close();

                    return null;
                }
                catch (OracleException)
                {
                    return null;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
        }
		
		// HRMS - Daily attendance
		public static AttendanceParamNode GetAttendanceParamsListdaily ( string name )
		{
            // Works like the string overload of GetAttendanceParamsList, but only through link
            // rows whose Type is 1 or 12. ValueType is not selected, so it stays 0 on the returned
            // node.
            if (m_DataType == DataBaseType.SQLServer)
            {

                SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.Text;


                cmd.CommandText = "select "
                    + " attendanceparam.guid,"
			        + " attendanceparam.Code,"
			        + " attendanceparam.Name,"
			        + " attendanceparam.LatinName, "
			        + " attendanceparam.ShortName,"
			        + " attendanceparam.LatinShortName"
    
 
                    + " from "
                    + " attendanceparam,"
			        + " AttParamCalcTemplate"
                    + " where attendanceparam.GUID=AttParamCalcTemplate.AttParamGUID and AttParamCalcTemplate.Type in(1,12) "
                    + " and (attendanceparam.Name=@Name OR attendanceparam.LatinName=@Name) "
                    + " Order by len(Code)asc, code asc";

                cmd.Parameters.AddWithValue("@Name", (object)name ?? "");

                try
                {

                    SqlDataReader sdr = cmd.ExecuteReader();


                    while (sdr.Read())
                    {

                        AttendanceParamNode attNode = new AttendanceParamNode();

                        attNode.guidNode = sdr.GetGuid(0);
                        attNode.codeNode = sdr.GetString(1);
                        attNode.latinNameNode = sdr.GetString(3);

                        if (m_RToL || attNode.latinNameNode == "")
                            attNode.nameNode = sdr.GetString(2);
                        else
                            attNode.nameNode = attNode.latinNameNode;

                        attNode.shortNameNode = sdr.GetString(4);
                        attNode.latinSHortNameNode = sdr.GetString(5);
                        sdr.Close();
                        return attNode;

                    }
                    sdr.Close();

                    return null;
                }
                catch (SqlException)
                {
                    return null;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            else
            {
                OracleCommand cmd = new OracleCommand("", (OracleConnection)BaseClass.GetConnection());
                cmd.CommandText = "select guid, Code, Name, LatinName, ShortName, LatinShortName from AttendanceParam Order by length(Code) asc, code asc";

                try
                {
                    OracleDataReader sdr = cmd.ExecuteReader();
                    while (sdr.Read())
                    {
                        AttendanceParamNode attNode = new AttendanceParamNode();

                        attNode.guidNode = new Guid((byte[])sdr.GetValue(0));
                        attNode.codeNode = sdr.GetValue(1).ToString();
                        attNode.latinNameNode = sdr.GetString(3);

                        // This branch applies the same right-to-left choice of display name as the
                        // SQL Server branch above.
                        if (m_RToL || attNode.latinNameNode == "")
                            attNode.nameNode = sdr.GetString(2);
                        else
                            attNode.nameNode = attNode.latinNameNode;

                        attNode.shortNameNode = sdr.GetString(4);
                        attNode.latinSHortNameNode = sdr.GetString(5);

                        sdr.Close();
                        return attNode;
                    }
                    sdr.Close();

                    return null;
                }
                catch (OracleException)
                {
                    return null;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
		}

        public static AttendanceParamNodeCollection GetAttendanceParamsListe()
        {
            // Lists every parameter linked to at least one calculation template, filtered by the
            // current user's rights. DISTINCT removes the repeats the join gives for a parameter
            // linked to several templates. len(Code) is in the select list because SQL Server
            // requires ORDER BY items to appear in the select list of a SELECT DISTINCT; it sits
            // at ordinal 6 and is never read.
            if ( m_DataType == DataBaseType.SQLServer ) {
	            AttendanceParamNodeCollection attNodeCol = new AttendanceParamNodeCollection();

                SqlCommand cmd = new SqlCommand ( "", (SqlConnection) BaseClass.GetConnection () );
                cmd.CommandType = CommandType.Text;

                // Administrators and users with the all-records right get the unfiltered query.
                if (BaseClass.GetCurrentUserInfo().m_Admin == true || BaseClass.GetCurrentUserInfo().m_AllRec == true)
                {
                    cmd.CommandText = "select distinct attendanceparam.guid, attendanceparam.Code, attendanceparam.Name, attendanceparam.LatinName, attendanceparam.ShortName, attendanceparam.LatinShortName, len(Code), attendanceparam.ValueType, Visible from attendanceparam," + 
                        "AttParamCalcTemplate where attendanceparam.GUID=AttParamCalcTemplate.AttParamGUID  "
                        + "Order by len(Code) asc, code asc";
                         
                }
                else
                {
                    // Other users see a parameter only when its Security row's BrowseFlag shares
                    // at least one bit with their flag. Example: a user flag of 6 (binary 110) and
                    // BrowseFlag 4 give 4, so the parameter shows; BrowseFlag 1 gives 0 and hides
                    // it. The inner join also hides any parameter that has no Security row.
                    cmd.CommandText =
                        @"
                        select distinct 
                        attendanceparam.guid, attendanceparam.Code, attendanceparam.Name, attendanceparam.LatinName, attendanceparam.ShortName, attendanceparam.LatinShortName, len(Code), attendanceparam.ValueType, Visible 
                        from 
	                        attendanceparam
	                        INNER JOIN Security AS s ON s.GUID = attendanceparam.GUID AND s.BrowseFlag & @UserFlag <> 0
	                        ,AttParamCalcTemplate 
                        where attendanceparam.GUID=AttParamCalcTemplate.AttParamGUID  
                        Order by len(Code) asc, code asc
                    ";

                    cmd.Parameters.Add(new SqlParameter("@UserFlag", BaseClass.GetCurrentUserInfo().m_Flag));

                }
                
                try {
                    SqlDataReader sdr = cmd.ExecuteReader();
                    // Sorting by length and then by Code puts numeric codes in numeric order, so 2
                    // comes before 10, where a plain text sort would put "10" first.
                    while ( sdr.Read() ) {
                        AttendanceParamNode attNode = new AttendanceParamNode();

                        attNode.guidNode = sdr.GetGuid (0 );
                        attNode.codeNode = sdr.GetString (1 );
                        attNode.latinNameNode = sdr.GetString ( 3 );
			
			            if ( m_RToL || attNode.latinNameNode == "" )
			                attNode.nameNode = sdr.GetString ( 2 );
			            else
			                attNode.nameNode = attNode.latinNameNode;

			            attNode.shortNameNode = sdr.GetString ( 4 );
                        attNode.latinSHortNameNode = sdr.GetString ( 5 );
			            // ValueType and Visible are at ordinals 7 and 8 because len(Code) occupies
			            // 6.
			            attNode.ValueType = sdr.GetInt32 ( 7 );
                        attNode.m_Visible = sdr.GetInt32 ( 8 );

                        attNodeCol.AddNode ( attNode );
                    }
                    sdr.Close ();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }
            
                return attNodeCol;
            }
            else {
                AttendanceParamNodeCollection attNodeCol = new AttendanceParamNodeCollection();

                OracleCommand cmd = new OracleCommand("", (OracleConnection)BaseClass.GetConnection());
                cmd.CommandText = "select guid, Code, Name, LatinName, ShortName, LatinShortName from AttendanceParam Order by length(Code) asc, code asc";

                try {
                    OracleDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        AttendanceParamNode attNode = new AttendanceParamNode();

				        attNode.guidNode = new Guid ((byte[])sdr.GetValue ( 0 ) );
			            attNode.codeNode = sdr.GetValue( 1 ).ToString();
			            attNode.nameNode = sdr.GetString ( 2 );
			            attNode.latinNameNode = sdr.GetString ( 3 );
			            attNode.shortNameNode = sdr.GetString ( 4 );
                        attNode.latinSHortNameNode = sdr.GetString ( 5 );

			            attNodeCol.AddNode ( attNode );
                    }
                    sdr.Close ();
                }
                catch ( OracleException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return attNodeCol;
            }
        }

		// HRMS - Daily attendance
        public static AttendanceParamNodeCollection GetAttendanceParamsListdaily()
        {
            // Lists every parameter linked through a Type 1 or 12 link row, with no user filter.
            // Here ValueType is at ordinal 6 and len(Code) comes last, the reverse of
            // GetAttendanceParamsListe.
            if ( m_DataType == DataBaseType.SQLServer ) {

	            AttendanceParamNodeCollection attNodeCol = new AttendanceParamNodeCollection();

                SqlCommand cmd = new SqlCommand ( "", (SqlConnection) BaseClass.GetConnection () );
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "select  distinct attendanceparam.guid,attendanceparam.Code,attendanceparam.Name,attendanceparam.LatinName, attendanceparam.ShortName,attendanceparam.LatinShortName , attendanceparam.ValueType, len(Code) from attendanceparam,AttParamCalcTemplate"
                                + " where attendanceparam.GUID=AttParamCalcTemplate.AttParamGUID"
                                + " and AttParamCalcTemplate.Type in(1,12)"   //Filter all parameters in range just daily
                                + " Order by len(Code)asc, code asc";

                try {
                    SqlDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        AttendanceParamNode attNode = new AttendanceParamNode();

                        attNode.guidNode = sdr.GetGuid (0 );
                        attNode.codeNode = sdr.GetString (1 );
                        attNode.latinNameNode = sdr.GetString ( 3 );

			            if ( m_RToL || attNode.latinNameNode == "" )
			                attNode.nameNode = sdr.GetString ( 2 );
			            else
			                attNode.nameNode = attNode.latinNameNode;

                        attNode.shortNameNode = sdr.GetString ( 4 );
                        attNode.latinSHortNameNode = sdr.GetString ( 5 );
                        attNode.ValueType = sdr.GetInt32 ( 6 );
			            
                        attNodeCol.AddNode ( attNode );
                    }
                    sdr.Close ();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }
            
                return attNodeCol;
            }
            else {
	            AttendanceParamNodeCollection attNodeCol = new AttendanceParamNodeCollection();

                OracleCommand cmd = new OracleCommand("", (OracleConnection)BaseClass.GetConnection());
                cmd.CommandText = "select guid, Code, Name, LatinName, ShortName, LatinShortName from AttendanceParam Order by length(Code) asc, code asc";

                try {
                    OracleDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        AttendanceParamNode attNode = new AttendanceParamNode();

				        attNode.guidNode = new Guid ((byte[])sdr.GetValue ( 0 ) );
			            attNode.codeNode = sdr.GetValue( 1 ).ToString();
			            attNode.nameNode =sdr.GetString ( 2 );
                        attNode.latinNameNode = sdr.GetString ( 3 );
			            attNode.shortNameNode = sdr.GetString ( 4 );
                        attNode.latinSHortNameNode = sdr.GetString ( 5 );
			
			            attNodeCol.AddNode ( attNode );
                    }
                    sdr.Close ();
                }
                catch ( OracleException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return attNodeCol;
            }
        }

        /// <summary>
        /// Lists TimeState rows rather than attendance parameters, carried in AttendanceParamNode
        /// objects with only the GUID, code and names filled. There is no m_DataType check, so this
        /// uses SqlClient in every case.
        /// </summary>
        public static AttendanceParamNodeCollection GetTimeStateListEmpCard()
        {
            AttendanceParamNodeCollection attNodeCol = new AttendanceParamNodeCollection();

            SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = CommandType.Text;

            cmd.CommandText = "select distinct guid, Code, Name, LatinName  from TimeState";
            try
            {
                SqlDataReader sdr = cmd.ExecuteReader();
                while (sdr.Read())
                {
                    AttendanceParamNode attNode = new AttendanceParamNode();

                    attNode.guidNode = sdr.GetGuid(0);
                    attNode.codeNode = sdr.GetString(1);
                    attNode.latinNameNode = sdr.GetString(3);

                    // The TimeState names get the same right-to-left choice as the parameter
                    // lists.
                    if (m_RToL || attNode.latinNameNode == "")
                        attNode.nameNode = sdr.GetString(2);
                    else
                        attNode.nameNode = attNode.latinNameNode;

                    attNodeCol.AddNode(attNode);
                }
                sdr.Close();
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                cmd.Dispose();
            }

            return attNodeCol;
        }

        public static AttendanceParamNodeCollection GetAttendanceParamsListEmpCard ( ) {
            // Lists parameters linked with a Type 0 link row whose Options has the 2 bit clear.
            // This is the complement of GetCustomParamsList, which takes the rows with that bit
            // set.
            if ( m_DataType == DataBaseType.SQLServer ) {
	            AttendanceParamNodeCollection attNodeCol = new AttendanceParamNodeCollection();

                SqlCommand cmd = new SqlCommand ( "", (SqlConnection) BaseClass.GetConnection () );
                cmd.CommandType = CommandType.Text;

                cmd.CommandText = @"select distinct attendanceparam.guid, Code, Name, LatinName, ShortName, LatinShortName 
                    from 
                        attendanceparam 
                        inner join AttParamCalcTemplate on attendanceparam.GUID = AttParamCalcTemplate.AttParamGUID and Type = 0 and Options & 2 = 0
                ";

                // The empty append leaves the query unchanged for administrators and all-records
                // users. Other users get the Security join added after the first join's ON clause,
                // with their flag number written into the text. The same bitwise test as
                // GetAttendanceParamsListe decides visibility.
                if (BaseClass.GetCurrentUserInfo().m_Admin == true || BaseClass.GetCurrentUserInfo().m_AllRec == true)
                {
                    cmd.CommandText += "";   
                }
                else
                {
                    cmd.CommandText += " INNER JOIN Security AS s ON s.GUID = attendanceparam.GUID AND s.BrowseFlag & " + BaseClass.GetCurrentUserInfo().m_Flag.ToString() + "<> 0";
                }
                // Ordered by Code as text only, so "10" sorts before "2" here, unlike the
                // length-then-code order of the other lists.
                cmd.CommandText += " ORDER BY attendanceparam.Code";

                try {
                    SqlDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        AttendanceParamNode attNode = new AttendanceParamNode();

                        attNode.guidNode = sdr.GetGuid (0 );
                        attNode.codeNode = sdr.GetString (1 );
                        attNode.latinNameNode = sdr.GetString ( 3 );
			
			            if ( m_RToL || attNode.latinNameNode == "" )
			                attNode.nameNode = sdr.GetString ( 2 );
			            else
			                attNode.nameNode = attNode.latinNameNode;

			            attNode.shortNameNode = sdr.GetString ( 4 );
                        attNode.latinSHortNameNode = sdr.GetString ( 5 );
			
			            attNodeCol.AddNode ( attNode );
                    }
                    sdr.Close ();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return attNodeCol;
            }
            else {
	            AttendanceParamNodeCollection attNodeCol = new AttendanceParamNodeCollection();

                OracleCommand cmd = new OracleCommand("", (OracleConnection)BaseClass.GetConnection());
                cmd.CommandText = "select guid, Code, Name, LatinName, ShortName, LatinShortName from AttendanceParam Order by length(Code) asc, code asc";

                try {
                    OracleDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        AttendanceParamNode attNode = new AttendanceParamNode();

				        attNode.guidNode = new Guid ((byte[])sdr.GetValue ( 0 ) );
			            attNode.codeNode = sdr.GetValue( 1 ).ToString();
                        attNode.latinNameNode = sdr.GetString ( 3 );

			            if ( m_RToL || attNode.latinNameNode == "" )
			                attNode.nameNode = sdr.GetString ( 2 );
			            else
			                attNode.nameNode = attNode.latinNameNode;

			            attNode.shortNameNode = sdr.GetString ( 4 );
                        attNode.latinSHortNameNode = sdr.GetString ( 5 );
			
			            attNodeCol.AddNode ( attNode );
                    }
                    sdr.Close ();
                }
                catch ( OracleException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return attNodeCol;
            }
        }

        public static AttendanceParamNodeCollection GetAttendanceParamsList()
        {
            // Lists every row of AttendanceParam, linked to a template or not, with its ValueType
            // and no user filter.
            if ( m_DataType == DataBaseType.SQLServer ) {

	            AttendanceParamNodeCollection attNodeCol = new AttendanceParamNodeCollection();

                SqlCommand cmd = new SqlCommand ( "", (SqlConnection) BaseClass.GetConnection () );
                cmd.CommandType = CommandType.Text;

                cmd.CommandText = "select guid, Code, Name, LatinName, ShortName, LatinShortName, ValueType from attendanceparam Order by len(Code)asc, code asc";

                try {
                    SqlDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        AttendanceParamNode attNode = new AttendanceParamNode();

                        attNode.guidNode = sdr.GetGuid (0 );
                        attNode.codeNode = sdr.GetString (1 );
                        attNode.latinNameNode = sdr.GetString ( 3 );
			
			            if ( m_RToL || attNode.latinNameNode == "" )
			                attNode.nameNode = sdr.GetString ( 2 );
			            else
			                attNode.nameNode = attNode.latinNameNode;

			            attNode.shortNameNode = sdr.GetString ( 4 );
                        attNode.latinSHortNameNode = sdr.GetString ( 5 );
                        attNode.ValueType = sdr.GetInt32 ( 6 );

			            attNodeCol.AddNode ( attNode );
                    }
                    sdr.Close ();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return attNodeCol;
            }
            else {
	            AttendanceParamNodeCollection attNodeCol = new AttendanceParamNodeCollection();

                OracleCommand cmd = new OracleCommand("", (OracleConnection)BaseClass.GetConnection());
                cmd.CommandText = "select distinct guid, Code, Name, LatinName, ShortName, LatinShortName from AttendanceParam ";
              
                try {
                    OracleDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        AttendanceParamNode attNode = new AttendanceParamNode();

				        attNode.guidNode = new Guid ((byte[])sdr.GetValue ( 0 ) );
			            attNode.codeNode = sdr.GetValue( 1 ).ToString();
			            attNode.nameNode = sdr.GetString ( 2 );	
			            attNode.latinNameNode = sdr.GetString ( 3 );
			            attNode.shortNameNode = sdr.GetString ( 4 );
                        attNode.latinSHortNameNode = sdr.GetString ( 5 );
			
			            attNodeCol.AddNode ( attNode );
                    }
                    sdr.Close ();
                }
                catch ( OracleException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return attNodeCol;
            }
        }

        /// <summary>
        /// Pairs each parameter with the Type of its link rows. DISTINCT removes exact repeats
        /// only, so a parameter linked with two different Types appears twice, once for each Type,
        /// and a parameter with no link is left out. There is no ORDER BY, so rows come in whatever
        /// order the server returns.
        /// </summary>
        public static AttendanceParamNodeCollection GetAttendanceParamsListWithType() {
            if ( m_DataType == DataBaseType.SQLServer ) {
	            AttendanceParamNodeCollection attNodeCol = new AttendanceParamNodeCollection();

                SqlCommand cmd = new SqlCommand ( "", (SqlConnection) BaseClass.GetConnection () );
                cmd.CommandType = CommandType.Text;

                cmd.CommandText = "select DISTINCT ap.guid, ap.Code, ap.Name, ap.LatinName, ap.ShortName, ap.LatinShortName, apct.Type from attendanceparam as ap INNER JOIN attparamcalctemplate as apct on ap.GUID = apct.AttParamGUID";
                              
                try {
                    SqlDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        AttendanceParamNode attNode = new AttendanceParamNode();

                        attNode.guidNode = sdr.GetGuid (0 );
                        attNode.codeNode = sdr.GetString (1 );
                        attNode.latinNameNode = sdr.GetString ( 3 );

			            if ( m_RToL || attNode.latinNameNode == "" )
			                attNode.nameNode = sdr.GetString ( 2 );
			            else
			                attNode.nameNode = attNode.latinNameNode;
			
			            attNode.shortNameNode = sdr.GetString ( 4 );
                        attNode.latinSHortNameNode = sdr.GetString ( 5 );
                        // Type is set from the link row, so the Type of each node can be compared
                        // with the 0, 1, 3 and 12 filters used by the other lists.
                        attNode.Type = sdr.GetInt32 ( 6 );
				
			            attNodeCol.AddNode ( attNode );
                    }
                    sdr.Close ();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return attNodeCol;
            }
            else {
	            AttendanceParamNodeCollection attNodeCol = new AttendanceParamNodeCollection();

                OracleCommand cmd = new OracleCommand("", (OracleConnection)BaseClass.GetConnection());
                cmd.CommandText = "select guid, Code, Name, LatinName, ShortName, LatinShortName from AttendanceParam Order by length(Code) asc, code asc";

                try {
                    OracleDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        AttendanceParamNode attNode = new AttendanceParamNode();

				        attNode.guidNode = new Guid ((byte[])sdr.GetValue ( 0 ) );
			            attNode.codeNode = sdr.GetValue( 1 ).ToString();
			            attNode.nameNode = sdr.GetString ( 2 );
				        attNode.latinNameNode = sdr.GetString ( 3 );
			            attNode.shortNameNode = sdr.GetString ( 4 );
                        attNode.latinSHortNameNode = sdr.GetString ( 5 );
			
			            attNodeCol.AddNode ( attNode );
                    }
                    sdr.Close ();
                }
                catch ( OracleException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return attNodeCol;
            }
        }

        public static AttendanceParamNodeCollection GetCustomParamsList() {
            // Lists custom parameters: link rows of Type 0 whose Options has the 2 bit set.
            if ( m_DataType == DataBaseType.SQLServer ) {
	            AttendanceParamNodeCollection attNodeCol = new AttendanceParamNodeCollection();

                SqlCommand cmd = new SqlCommand ( "", (SqlConnection) BaseClass.GetConnection () );
                cmd.CommandType = CommandType.Text;
                
                try {

                   // Only m_Admin skips the user filter here; unlike the other lists, the
                   // all-records right does not.
                   if(GetCurrentUserInfo().m_Admin)
                   {
                       cmd.CommandText =
@" 
select distinct ap.GUID, ap.Code, ap.Name, ap.LatinName, ap.ShortName, ap.LatinShortName, len(ap.Code) as LenCode 
from 
    AttParamCalcTemplate apct 
    inner join AttendanceParam as ap on ap.GUID = apct.AttParamGUID AND apct.Type = 0 
where Options & 2 <> 0 Order by len(ap.Code)asc, ap.code asc" ;
                   
                   }
                   else
                   {
                       // Other users need a SecFunc row for their own GUID on the parameter, with
                       // a nonzero BrowseFlag.
                       cmd.CommandText =
@" 
select distinct ap.GUID, ap.Code, ap.Name, ap.LatinName, ap.ShortName, ap.LatinShortName, len(ap.Code) as LenCode 
from 
    AttParamCalcTemplate apct 
    inner join AttendanceParam as ap on ap.GUID = apct.AttParamGUID AND apct.Type = 0 
    inner join SecFunc as sf on ap.GUID = sf.GUID and UserGUID = @UserGUID and sf.BrowseFlag <> 0
where Options & 2 <> 0 Order by len(ap.Code)asc, ap.code asc" ;
                // @UserGUID is added only in this branch, because the administrator query has no
                // placeholder for it.
                cmd.Parameters.AddWithValue("@UserGUID", GetCurrentUserInfo().m_Guid);

                   }
                    
                
                SqlDataReader sdr = cmd.ExecuteReader();

                while (sdr.Read()) {
                        AttendanceParamNode attNode = new AttendanceParamNode();

                        attNode.guidNode = sdr.GetGuid (0 );
                        attNode.codeNode = sdr.GetString (1 );
                        attNode.latinNameNode = sdr.GetString ( 3 );

			            if ( m_RToL || attNode.latinNameNode == "" )
			                attNode.nameNode = sdr.GetString ( 2 );
			            else
			                attNode.nameNode = attNode.latinNameNode;

			            attNode.shortNameNode = sdr.GetString ( 4 );
                        attNode.latinSHortNameNode = sdr.GetString ( 5 );

                        attNodeCol.AddNode ( attNode );
                    }
                    
                    sdr.Close ();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return attNodeCol;
            }
            else {
	            AttendanceParamNodeCollection attNodeCol = new AttendanceParamNodeCollection();

                OracleCommand cmd = new OracleCommand("", (OracleConnection)BaseClass.GetConnection());
                cmd.CommandText = " select guid,Name from attendanceparam WHERE Order by num";

                try {
                    OracleDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        AttendanceParamNode attNode = new AttendanceParamNode();

				        attNode.guidNode = new Guid ((byte[])sdr["GUID"] );
			            attNode.nameNode = sdr.GetString ( 1 );
			
			            attNodeCol.AddNode ( attNode );
                    }
                    sdr.Close ();
                }
                catch ( OracleException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return attNodeCol;
            }
        }

        public static AttendanceParamNodeCollection GetLoanParamsList() {

            // Lists parameters with a Type 3 link row, ordered by code length then code, with no
            // user filter.
            if ( m_DataType == DataBaseType.SQLServer ) {
	            AttendanceParamNodeCollection attNodeCol = new AttendanceParamNodeCollection();

                SqlCommand cmd = new SqlCommand ( "", (SqlConnection) BaseClass.GetConnection () );
                cmd.CommandType = CommandType.Text;

                cmd.CommandText = "select distinct ap.GUID, ap.Code, ap.Name, ap.LatinName, ap.ShortName, ap.LatinShortName, len(ap.Code) as LenCode from AttParamCalcTemplate apct inner join AttendanceParam as ap on ap.GUID = apct.AttParamGUID AND apct.Type = 3 Order by len(ap.Code)asc, ap.code asc";
                              
                try {
                    SqlDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        AttendanceParamNode attNode = new AttendanceParamNode();

                        attNode.guidNode = sdr.GetGuid (0 );
                        attNode.codeNode = sdr.GetString (1 );
                        attNode.latinNameNode = sdr.GetString ( 3 );

			            if ( m_RToL || attNode.latinNameNode == "" )
                            attNode.nameNode = sdr.GetString(2);
			            else
                            attNode.nameNode = attNode.latinNameNode;
			
			            attNode.shortNameNode = sdr.GetString ( 4 );
                        attNode.latinSHortNameNode = sdr.GetString ( 5 );
				
			            attNodeCol.AddNode ( attNode );
                    }
                    sdr.Close ();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return attNodeCol;
            }
            else {
	            AttendanceParamNodeCollection attNodeCol = new AttendanceParamNodeCollection();

                OracleCommand cmd = new OracleCommand("", (OracleConnection)BaseClass.GetConnection());
                cmd.CommandText = " select guid,Name from attendanceparam WHERE Order by num";

                try {
                    OracleDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        AttendanceParamNode attNode = new AttendanceParamNode();

				        attNode.guidNode = new Guid ((byte[])sdr["GUID"] );
			            attNode.nameNode = sdr.GetString ( 1 );
			
			            attNodeCol.AddNode ( attNode );
                    }
                    sdr.Close ();
                }
                catch ( OracleException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return attNodeCol;
            }
        }

        public static AttendanceParamNodeCollection GetSalaryParamsList()
        {
            // Lists parameters whose ValueType is 2, whether or not they are linked to a template.
            if ( m_DataType == DataBaseType.SQLServer ) {
	            AttendanceParamNodeCollection attNodeCol = new AttendanceParamNodeCollection();

                SqlCommand cmd = new SqlCommand ( "", (SqlConnection) BaseClass.GetConnection () );
                cmd.CommandType = CommandType.Text;

                cmd.CommandText = "select distinct ap.GUID, ap.Code, ap.Name, ap.LatinName, ap.ShortName, ap.LatinShortName, len(ap.Code) as LenCode from AttendanceParam as ap WHERE ValueType  = 2 Order by len(ap.Code)asc, ap.code asc";

                try 
                {
                    SqlDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) 
                    {
                        AttendanceParamNode attNode = new AttendanceParamNode();

                        attNode.guidNode = sdr.GetGuid (0 );
                        attNode.codeNode = sdr.GetString (1 );
                        attNode.latinNameNode = sdr.GetString ( 3 );

                        if ( m_RToL || attNode.latinNameNode == "" )
                            attNode.nameNode = sdr.GetString(2);
                        else
                            attNode.nameNode = attNode.latinNameNode;

                        attNode.shortNameNode = sdr.GetString(4);
                        attNode.latinSHortNameNode = sdr.GetString(5);

                        attNodeCol.AddNode(attNode);
                    }
                    sdr.Close ();
                }
                catch ( SqlException ex ) 
                {
                    throw ex;
                }
                finally 
                {
                    cmd.Dispose();
                }

                return attNodeCol;
            }

            // Other databases get null instead of an empty collection, so callers must check for
            // it.
            return null;
        }

        public static AttendanceParamNode GetAttendanceParamNode ( Guid g ) {
            // Loads the code and names of one parameter by GUID. When nothing matches, the result
            // is a new node with guidNode Guid.Empty and empty strings, never null, so callers
            // test guidNode.
            if ( m_DataType == DataBaseType.SQLServer ) {

                SqlCommand cmd = new SqlCommand ( "", (SqlConnection) BaseClass.GetConnection () );
                cmd.CommandType = CommandType.Text;

                cmd.CommandText = " select guid, Code, Name, LatinName, ShortName, LatinShortName from attendanceparam where GUID='" + g.ToString() + "'";

                AttendanceParamNode attNode = new AttendanceParamNode ();

                try {
                    SqlDataReader sdr = cmd.ExecuteReader();
                    if ( sdr.Read() ) {
                        attNode.guidNode = sdr.GetGuid (0 );
                        attNode.codeNode = sdr.GetString (1 );
                        attNode.latinNameNode = sdr.GetString ( 3 );

			            if ( m_RToL || attNode.latinNameNode == "" )
			                attNode.nameNode = sdr.GetString ( 2 );
			            else
			            attNode.nameNode = attNode.latinNameNode;
			
			            attNode.shortNameNode = sdr.GetString ( 4 );
                        attNode.latinSHortNameNode = sdr.GetString ( 5 );
                    }
                    sdr.Close ();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return attNode;
            }
            else {
                OracleCommand cmd = new OracleCommand("", (OracleConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.Text;

                // BaseClass.GetOracleString turns the GUID into the form Oracle compares against
                // in the WHERE clause.
                cmd.CommandText = " select guid, Code, Name, LatinName, ShortName, LatinShortName from attendanceparam where GUID='" + DataAccess.BaseClass.GetOracleString(g) + "'";

                AttendanceParamNode attNode = new AttendanceParamNode ();

                try {
                    OracleDataReader sdr = cmd.ExecuteReader();
                    if ( sdr.Read() ) {
				        attNode.guidNode = sdr.GetGuid ( 0 );
			            attNode.codeNode = sdr.GetString ( 1 );
            			attNode.nameNode = sdr.GetString ( 2 );
			            attNode.latinNameNode = sdr.GetString ( 3 );
			            attNode.shortNameNode = sdr.GetString ( 4 );
                        attNode.latinSHortNameNode = sdr.GetString ( 5 );
                    }
            
                    sdr.Close ();
                }
                catch ( OracleException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }
                return attNode;
            }
        }

        //internal function for coupon. geting List off coupons
        public static System.Collections.ArrayList GetCouponsList1(Guid tempguid,int type)
        {
            // Lists coupon designs of one Type that belong to one report template, ordered by
            // number. The display name follows the same language choice as the parameter lists.
            // LatinName is read with GetString, so a NULL LatinName throws here, unlike in
            // GetCouponsList.
            if ( m_DataType == DataBaseType.SQLServer ) {

                System.Collections.ArrayList cpNodeCol = new System.Collections.ArrayList ();

                SqlCommand cmd = new SqlCommand ( "", (SqlConnection) BaseClass.GetConnection () );
                cmd.CommandType = CommandType.Text;

                cmd.CommandText = " select guid, Name,number, LatinName,CustomPageHeight,CustomPageWidth from CouponDesign " +
                    " where Type=" + type.ToString() + " and ReportTemplateId='" + tempguid.ToString() + "' Order by number" ;
                
                try {
                    SqlDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        CouponNode cpNode = new CouponNode ();
				        cpNode.guidNode = sdr.GetGuid ( 0 );
                        cpNode.Number = sdr.GetInt32 ( 2 );
			            cpNode.LatinName = sdr.GetString ( 3 );
			
			            if ( m_RToL || cpNode.LatinName == "" )
			                cpNode.Name = sdr.GetString ( 1 );
			            else
			                cpNode.Name = cpNode.LatinName;
                        // Height is at ordinal 4 and width at 5 in this query, the reverse of
                        // GetCouponsList.
                        cpNode.CustomPageHeight = sdr.GetInt32(4);
                        cpNode.CustomPageWidth = sdr.GetInt32(5);
			            cpNodeCol.Add ( cpNode );
                    }
                    sdr.Close ();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }
                return cpNodeCol;
            }
            else {
                System.Collections.ArrayList cpNodeCol = new System.Collections.ArrayList ();

                OracleCommand cmd = new OracleCommand("", (OracleConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.Text;

                cmd.CommandText = " select guid,  Name,num, LatinName from CouponDesign Order by num";

                try {
                    OracleDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        CouponNode cpNode = new CouponNode ();

				        cpNode.guidNode = new Guid ((byte[])sdr["GUID"] );
                        cpNode.Name = sdr.GetString ( 1 );
                        cpNode.Number = sdr.GetInt32 ( 2 );
			            cpNode.LatinName = sdr.GetString ( 3 );
			            cpNodeCol.Add ( cpNode );
                    }

                    sdr.Close ();
                }
                catch ( OracleException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return cpNodeCol;
            }
        }

        /// <summary>
        /// internal function for coupon. geting List off coupons
        /// </summary>
        public static System.Collections.ArrayList GetCouponsList ( int Type = 0 ) {

            // Lists coupon designs of one Type, 0 by default, across all templates, ordered by
            // number.
            if ( m_DataType == DataBaseType.SQLServer ) {

                System.Collections.ArrayList cpNodeCol = new System.Collections.ArrayList ();

                SqlCommand cmd = new SqlCommand ( "", (SqlConnection) BaseClass.GetConnection () );
                cmd.CommandType = CommandType.Text;

                cmd.CommandText = " select guid, Name, number, LatinName, CustomPageWidth, CustomPageHeight from CouponDesign " +
                    " where Type = @Type Order by number" ;

                cmd.Parameters.Add(new SqlParameter("@Type", Type)); 

                try {
                    SqlDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        CouponNode cpNode = new CouponNode ();
                        cpNode.guidNode = sdr.GetGuid ( 0 );
                        cpNode.Number = sdr.GetInt32 ( 2 );
                        // A NULL LatinName becomes an empty string, which the next test then
                        // treats as a reason to use the native Name.
                        cpNode.LatinName = sdr.IsDBNull( 3 ) ? "" : sdr.GetString ( 3 );

                        if ( m_RToL || cpNode.LatinName == "" )
                            cpNode.Name = sdr.GetString(1);
                        else
                            cpNode.Name = cpNode.LatinName;
                        cpNode.CustomPageWidth = sdr.GetInt32 ( 4 );
                        cpNode.CustomPageHeight = sdr.GetInt32 ( 5 );
                        cpNodeCol.Add ( cpNode );
                    }
                    sdr.Close ();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }
                return cpNodeCol;
            }
            else {
                System.Collections.ArrayList cpNodeCol = new System.Collections.ArrayList ();

                OracleCommand cmd = new OracleCommand("", (OracleConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.Text;

                cmd.CommandText = " select guid,  Name,num, LatinName from CouponDesign Order by num";

                try {
                    OracleDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        CouponNode cpNode = new CouponNode ();

                        cpNode.guidNode = new Guid((byte[])sdr["GUID"]);
                        cpNode.Name = sdr.GetString(1);
                        cpNode.Number = sdr.GetInt32( 2 );
                        cpNode.LatinName = sdr.GetString ( 3 );
                        cpNodeCol.Add ( cpNode );
                    }

                    sdr.Close ();
                }
                catch ( OracleException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return cpNodeCol;
            }
        }

        /// <summary>
        /// Reads Paper rows for the label paper list. The page size properties are not filled.
        /// </summary>
        public static System.Collections.ArrayList GetLabelPaperList ( )
        {
            System.Collections.ArrayList cpNodeCol = new System.Collections.ArrayList ();

            SqlCommand cmd = new SqlCommand ( "", (SqlConnection) BaseClass.GetConnection () );
            cmd.CommandType = CommandType.Text;

            // SELECT * makes the ordinals 0, 1, 4 and 5 below depend on the table's column order,
            // so a column added before them would shift what is read.
            cmd.CommandText = " select * from Paper Order by number";

            try {
                SqlDataReader sdr = cmd.ExecuteReader();
                while ( sdr.Read() ) {
                    CouponNode cpNode = new CouponNode ();
                    cpNode.guidNode = sdr.GetGuid ( 0 );
                    cpNode.Number = sdr.GetInt32 ( 1 );
                    cpNode.LatinName = sdr.IsDBNull( 5 ) ? "" : sdr.GetString ( 5 );

                    if ( m_RToL || cpNode.LatinName == "" )
                        cpNode.Name = sdr.GetString(4);
                    else
                        cpNode.Name = cpNode.LatinName;

                    cpNodeCol.Add ( cpNode );
                }
                sdr.Close ();
            }
            catch ( SqlException ex ) {
                throw ex;
            }
            finally {
                cmd.Dispose();
            }
            return cpNodeCol;
        }


        public static System.Collections.ArrayList GetEmpInfoDesignList()
        {
            // Lists employee-info designs ordered by number, with a NULL number read as 0. Name
            // and LatinName are kept as stored, without the language choice the coupon lists make.
            // Returns null for databases other than SQL Server.
            if ( m_DataType == DataBaseType.SQLServer ) {

                System.Collections.ArrayList cpNodeCol = new System.Collections.ArrayList ();

                SqlCommand cmd = new SqlCommand ( "", (SqlConnection) BaseClass.GetConnection () );
                cmd.CommandType = CommandType.Text;

                cmd.CommandText = " select guid,  Name, number, LatinName from EmpInfoDesignRep Order by number";

                try {
                    SqlDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        CouponNode cpNode = new CouponNode ();

                        cpNode.guidNode = sdr.GetGuid ( 0 );
                        cpNode.Name = sdr.GetString ( 1 );

                        if ( sdr.IsDBNull(2) )
                           cpNode.Number = 0;
                        else
                        cpNode.Number = sdr.GetInt32 ( 2 );

                        cpNode.LatinName = sdr.GetString ( 3 );

                        cpNodeCol.Add ( cpNode );
                    }
                    sdr.Close ();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return cpNodeCol;
            }
            else {
                return null;
            }
        }

        #region Custom Parameters

        /// <summary>
        /// Returns one employee's value of a custom parameter for a month, with an optional date
        /// range.
        /// </summary>
        public static double GetCustomParamValueOfEmployee(
            Guid paramGUID,
            Guid MonthGUID,
            Guid EmpGUID,
            out bool isAvailable,
            DateTime? fromDate = null,
            DateTime? toDate = null
        ) {
            // Without browse rights on the parameter, the method returns 0 with isAvailable false
            // before any query runs.
            if (!Security.GetSecOfFunc(paramGUID).m_Browse) {
                isAvailable = false;
                return 0;
            }

            if (m_DataType == DataBaseType.SQLServer) {

                double value = 0;

                SqlCommand cmd = new SqlCommand ( "", (SqlConnection) BaseClass.GetConnection () );
                cmd.CommandType = CommandType.StoredProcedure;
                
                cmd.CommandText = "prc_GetCustomParamValueOfEmployee";

                cmd.Parameters.Add( "EmpGUID", SqlDbType.UniqueIdentifier ).Value = EmpGUID;
                cmd.Parameters.Add( "MonthGUID", SqlDbType.UniqueIdentifier ).Value = MonthGUID;
                cmd.Parameters.Add( "ParamGUID", SqlDbType.UniqueIdentifier ).Value = paramGUID;
                cmd.Parameters.AddWithValue( "@StartDate", fromDate );
                cmd.Parameters.AddWithValue( "@EndDate", toDate );

                // isAvailable starts false. If the procedure returns several rows, the last one
                // decides both the value and the flag, and a NULL value gives 0 with false.
                isAvailable = false;

                try {
                    SqlDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        if ( sdr.IsDBNull(0) ) {
                            value = 0;
                            isAvailable = false;
                        }
                        else {
                            value = sdr.GetDouble(0);
                            isAvailable = true;
                        }
                    }
                    sdr.Close ();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return value;
            }
            else {
                // Other databases have no implementation and report 0 as not available.
                isAvailable = false;
                return 0; 
            }
        }

        /// <summary>
        /// Returns the procedure's value for the employee and parameter at the given date. No rows
        /// and a NULL both give 0, so a caller cannot tell them apart from a stored 0. No rights
        /// check is made here.
        /// </summary>
        public static double GetLastCustomParamValueOfEmployee(Guid paramGUID, Guid EmpGUID, DateTime date ) 
        {
            if ( m_DataType == DataBaseType.SQLServer ) {

                double value = 0;

                SqlCommand cmd = new SqlCommand ( "", (SqlConnection) BaseClass.GetConnection () );
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.CommandText = "prc_GetLastCustomParamValueOfEmployee";

                cmd.Parameters.Add( "EmpGUID", SqlDbType.UniqueIdentifier ).Value = EmpGUID;
                cmd.Parameters.Add( "ParamGUID", SqlDbType.UniqueIdentifier ).Value = paramGUID;
                cmd.Parameters.Add ( "Date", SqlDbType.DateTime ).Value = date;

                try {
                    SqlDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        if ( sdr.IsDBNull(0) ) {
                            value = 0;
                        }
                        else {
                            value = sdr.GetDouble(0);
                        }
                    }
                    sdr.Close ();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return value;
            }
            else {
                return 0; 
            }
        }

        /// <summary>
        /// Returns the parameter's value in the month before MonthGUID, as the procedure finds it.
        /// isAvailable turns true on the first row read. GetDouble throws if that value is NULL,
        /// and the last row wins if there are several.
        /// </summary>
        public static double GetParamValueOfEmployeeOfPrevMonth(Guid paramGUID, Guid MonthGUID, Guid EmpGUID, out bool isAvailable) {

            if ( m_DataType == DataBaseType.SQLServer ) {

                double value = 0;

                SqlCommand cmd = new
				SqlCommand ( "prc_AttParamGetParamValueOfPrevMonth", (SqlConnection) BaseClass.GetConnection () );
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add( "@ParamGUID", SqlDbType.UniqueIdentifier ).Value = paramGUID;
                cmd.Parameters.Add( "@CurMonthGUID", SqlDbType.UniqueIdentifier ).Value = MonthGUID;
                cmd.Parameters.Add( "@EmpGUID", SqlDbType.UniqueIdentifier ).Value = EmpGUID;
                
                isAvailable = false;

                try {
                    SqlDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        isAvailable = true;
                        value = sdr.GetDouble(0);
                    }
                    sdr.Close ();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return value;
            }
            else {
                isAvailable = false;
                return 0; 
            }
        }

        /// <summary>
        /// Sums the employee's stored monthly values of one parameter over every month whose
        /// EndDate falls between FromDate and ToDate, both ends included. Example: three months in
        /// range holding 2, 3 and 4 give 9.
        /// </summary>
        public static double GetParamValueOfEmployeeOfPeriod(Guid paramGUID, Guid EmpGUID, DateTime FromDate, DateTime ToDate) {

            if ( m_DataType == DataBaseType.SQLServer ) {

                double value = 0;

                // Without GROUP BY the aggregate always yields one row, and isnull turns an empty
                // match into 0.00, so the loop reads exactly one value.
                SqlCommand cmd = new
                SqlCommand ( @"
SELECT isnull(sum(Value), 0.00) as Value FROM 
	MonthEmpAttendanceParam as meap
	inner join Month as m on m.GUID = meap.MonthGUID
where 
	m.EndDate between @FromDate and @ToDate 
	and
	AttendanceParamGUID = @ParamGUID AND EmpGUID = @EmpGUID
", (SqlConnection)BaseClass.GetConnection ());
                cmd.CommandType = CommandType.Text;

                cmd.Parameters.Add( "@ParamGUID", SqlDbType.UniqueIdentifier ).Value = paramGUID;
                cmd.Parameters.Add ( "@EmpGUID", SqlDbType.UniqueIdentifier ).Value = EmpGUID;                
                cmd.Parameters.Add(new SqlParameter("@FromDate", FromDate));
                cmd.Parameters.Add(new SqlParameter("@ToDate", ToDate));

                try {
                    SqlDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {            
                        value = sdr.GetDouble(0);
                    }
                    sdr.Close ();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return value;
            }
            else {
                return 0; 
            }
        }

        /// <summary>
        /// Same contract as GetCustomParamValueOfEmployee, but it calls the daily procedure and has
        /// no rights check or date range.
        /// </summary>
        public static double GetDailyCustomParamValueOfEmployee(Guid paramGUID, Guid MonthGUID, Guid EmpGUID, out bool isAvailable) {
            if ( m_DataType == DataBaseType.SQLServer ) {


                double value = 0;

                SqlCommand cmd = new SqlCommand ( "", (SqlConnection) BaseClass.GetConnection () );
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.CommandText = "prc_GetDailyCustomParamValueOfEmployee";

                cmd.Parameters.Add( "EmpGUID", SqlDbType.UniqueIdentifier ).Value = EmpGUID;
                cmd.Parameters.Add( "MonthGUID", SqlDbType.UniqueIdentifier ).Value = MonthGUID;
                cmd.Parameters.Add( "ParamGUID", SqlDbType.UniqueIdentifier ).Value = paramGUID;
                
                isAvailable = false;

                try {
                    SqlDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        if ( sdr.IsDBNull(0) ) {
                            value = 0;
                            isAvailable = false;
                        }
                        else {
                            value = sdr.GetDouble(0);
                            isAvailable = true;
                        }
                    }
                    sdr.Close ();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return value;
            }
            else {
                isAvailable = false;
                return 0; 
            }
        }

        /// <summary>
        /// Same contract again, for a global parameter through prc_GetGlobalParamValueOfEmployee,
        /// with no rights check.
        /// </summary>
        public static double GetGlobalParamValueOfEmployee(Guid paramGUID, Guid MonthGUID, Guid EmpGUID, out bool isAvailable) {
            if ( m_DataType == DataBaseType.SQLServer ) {
                double value = 0;

                SqlCommand cmd = new SqlCommand ( "", (SqlConnection) BaseClass.GetConnection () );
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "prc_GetGlobalParamValueOfEmployee";

                cmd.Parameters.Add( "EmpGUID", SqlDbType.UniqueIdentifier ).Value = EmpGUID;
                cmd.Parameters.Add( "MonthGUID", SqlDbType.UniqueIdentifier ).Value = MonthGUID;
                cmd.Parameters.Add( "ParamGUID", SqlDbType.UniqueIdentifier ).Value = paramGUID;

                isAvailable = false;

                try {
                    SqlDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        if ( sdr.IsDBNull(0) ) {
                            value = 0;
                            isAvailable = false;
                        }
                        else {
                            value = sdr.GetDouble(0);
                            isAvailable = true;
                        }
                    }
                    sdr.Close ();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return value;
            }
            else {
                isAvailable = false;
                return 0; 
            }
        }

        #endregion

        /// <summary>
        /// Returns the highest Number in AttendanceParam; InsertAddendanceParam gives its new row
        /// this value plus 1. On SQL Server an empty table gives 1 through ISNULL, so the first
        /// parameter is numbered 2. The Oracle branch defaults to 0, so its first parameter gets 1.
        /// </summary>
        private static int MaxNumber () {
            if ( m_DataType == DataBaseType.SQLServer ) {
                int res = 0;
                SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.Text;

                cmd.CommandText = "select ISNULL(max(number),1) AS Num from attendanceParam ";

                try {
                    SqlDataReader sdr = cmd.ExecuteReader();
                    if ( sdr.Read() )
                        res = sdr.GetInt32 ( 0 );
                    sdr.Close ();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }
                return res;
            }
            else {
                int res = 0;

                OracleCommand cmd = new OracleCommand("", (OracleConnection)BaseClass.GetConnection());
                cmd.CommandText = "select Nvl(max(num),0) AS Num from attendanceParam ";
                try {
                    OracleDataReader sdr = cmd.ExecuteReader();
                    if ( sdr.Read() )
                        res = sdr.GetInt32 ( 0 );
                    sdr.Close ();
                }
                catch ( OracleException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }
                return res;
            }
        }

        /// <summary>
        /// Turns one stored AttParamCalculated row into an OperatorParam, appends it to
        /// parentFormula, and recurses into child rows for nested formulas. Child rows are those
        /// whose ParentGUID equals this row's GUID. FormulaType 0 fills m_TrueFormula, 1
        /// m_FalseFormula and 2 m_CondFormula, each in Number order, matching the codes
        /// insertFormula writes.
        /// </summary>
        public static void FillDetailOfOperatorParam( ref Formula parentFormula, DataRow OperatorParamRow, DataTable FormulaOperators ) {
            OperatorParam op = new OperatorParam ();
            Guid FormulaGuid = (Guid)OperatorParamRow["GUID"];
            op.guidNode = (Guid)OperatorParamRow["AttParamGUID"];
            // A NULL Type reads as ParamValue, because the literal 0 converts to the enum.
            // Operator has no NULL check, so a NULL there throws on the cast.
            op.m_Type = OperatorParamRow.IsNull("Type") ? 0 : (OperatorParamType) ((int)OperatorParamRow["Type"]);
            op.m_op = (Operators)((int)OperatorParamRow["Operator"]);
            // A NULL Value, Name or LatinName becomes 0 or an empty string. The names come from
            // the parameter or global parameter joined in GetFormulaOperators.
            op.customeVal = OperatorParamRow.IsNull("Value") ? 0 : (double)OperatorParamRow["Value"];
            op.nameNode = OperatorParamRow.IsNull("Name") ? "" : (string)OperatorParamRow["Name"];
            op.latinNameNode = OperatorParamRow.IsNull("LatinName") ? "" : (string)OperatorParamRow["LatinName"];


            // The item is added before its children are filled. op is a reference, so the nested
            // lists built below still appear inside parentFormula.
            parentFormula.m_OperatorParams.AddNode( op );

            if ( op.m_Type == OperatorParamType.CondFormula ) {
                op.m_CondFormula = new Formula ();
                op.m_FalseFormula = new Formula ();
                op.m_TrueFormula = new Formula ();

                // Example: a CondFormula row with GUID X, plus rows whose ParentGUID is X with
                // FormulaType 2 and Numbers 1 and 2, becomes a two-item m_CondFormula. Each of
                // those items recurses the same way, however deep the nesting goes.
                foreach ( DataRow r in FormulaOperators.Select( "ParentGUID = '" + FormulaGuid.ToString () + "' AND FormulaType = 0", "Number" )) {
                    FillDetailOfOperatorParam ( ref op.m_TrueFormula, r, FormulaOperators );
                }

                op.m_FalseFormula = new Formula ();
                foreach ( DataRow r in FormulaOperators.Select( "ParentGUID = '" + FormulaGuid.ToString () + "' AND FormulaType = 1", "Number" )) {
                    FillDetailOfOperatorParam ( ref op.m_FalseFormula, r, FormulaOperators );
                }

                op.m_CondFormula = new Formula ();
                foreach ( DataRow r in FormulaOperators.Select( "ParentGUID = '" + FormulaGuid.ToString () + "' AND FormulaType = 2", "Number" )) {
                    FillDetailOfOperatorParam ( ref op.m_CondFormula, r, FormulaOperators );
                }
            }

            // A SupFormula keeps its nested list in m_TrueFormula, stored under FormulaType 0.
            if ( op.m_Type == OperatorParamType.SupFormula ) {
                DataRow[] r = FormulaOperators.Select( "ParentGUID = '" + FormulaGuid.ToString () + "' AND FormulaType = 0", "Number" );

                op.m_TrueFormula = new Formula ();
                foreach ( DataRow rr in r ) {
                    FillDetailOfOperatorParam ( ref op.m_TrueFormula, rr, FormulaOperators );
                }
            }
        }

        /// <summary>
        /// Rebuilds the formula tree of a parameter in a calculation template from the flat table
        /// GetFormulaOperators returns. The Level 0 rows, in Number order, are the top-level items,
        /// and FillDetailOfOperatorParam pulls in everything below them from the same table.
        /// </summary>
        public static Formula FillFormula(Guid m_AttParamGuid,Guid m_CalcTemplateGUID) {
            Formula f = new Formula ();

            DataTable dt = GetFormulaOperators ( m_AttParamGuid, m_CalcTemplateGUID );

            foreach ( DataRow r in dt.Select( "Level = 0", "Number" ) ) {
                FillDetailOfOperatorParam( ref f, r, dt );
            }
            
            return f;
        }

        /// <summary>
        /// Writes one Formula list as AttParamCalculated rows under attParamCalcTemplateGUID and
        /// recurses into nested lists. It uses the caller's command, with whatever connection and
        /// transaction that command carries. Each item gets a new GUID, which becomes the
        /// ParentGUID of its own children. A null formula returns false with nothing written;
        /// otherwise the result is true.
        /// </summary>
        private static bool insertFormula ( Formula formula, int FormulaType, SqlCommand cmd, Guid attParamCalcTemplateGUID ) {

            if ( formula == null )
                return false;

            int Number = 0;
            foreach ( OperatorParam op in formula.m_OperatorParams ) {
                Guid FormulaItemGuid = Guid.NewGuid();
                // Number restarts at 1 in each list. A top list of three items gets 1, 2 and 3,
                // and a sub formula under the second item gets 1, 2, ... again under that item's
                // GUID.
                Number++;
                // The value is put into the SQL text with double.ToString in the invariant
                // culture, so the decimal separator is always a point.
                cmd.CommandText = "INSERT INTO AttParamCalculated(GUID, ParentGUID, Operator, AttParamGUID, Value, Number, Type, FormulaType) VALUES('" + FormulaItemGuid.ToString() + "','" + attParamCalcTemplateGUID.ToString() + "'," + ((int)op.m_op).ToString() + ",'" + op.guidNode.ToString() + "'," + op.customeVal.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + Number.ToString() + "," + ((int)op.m_Type).ToString() + "," + FormulaType.ToString () +")";
                cmd.ExecuteNonQuery();

                // A SupFormula stores its list as FormulaType 0. A CondFormula stores its
                // condition, true and false lists as 2, 0 and 1, which FillDetailOfOperatorParam
                // reads back into the same fields.
                if ( op.m_Type == OperatorParamType.SupFormula && op.m_TrueFormula != null) {
                    insertFormula( op.m_TrueFormula, 0, cmd, FormulaItemGuid );
                }

                if ( op.m_Type == OperatorParamType.CondFormula ) {
                    if (op.m_CondFormula != null) {
                        insertFormula(op.m_CondFormula, 2, cmd, FormulaItemGuid );
                    }

                    if ( op.m_TrueFormula != null ) {
                        insertFormula(op.m_TrueFormula, 0, cmd, FormulaItemGuid );
                    }

                    if ( op.m_FalseFormula != null ) {
                        insertFormula(op.m_FalseFormula, 1, cmd, FormulaItemGuid );
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Binds the five text columns of a node as parameters and sends an empty string wherever a
        /// field is null.
        /// </summary>
        private static void AddNodeTextParams ( SqlCommand cmd, AttendanceParamNode node ) {
            cmd.Parameters.AddWithValue( "@Code", (object) node.codeNode ?? "" );
            cmd.Parameters.AddWithValue( "@Name", (object) node.nameNode ?? "" );
            cmd.Parameters.AddWithValue( "@LatinName", (object) node.latinNameNode ?? "" );
            cmd.Parameters.AddWithValue( "@ShortName", (object) node.shortNameNode ?? "" );
            cmd.Parameters.AddWithValue( "@LatinShortName", (object) node.latinSHortNameNode ?? "" );
        }

        /// <summary>
        /// Oracle counterpart. The names carry no prefix and match the :Code-style placeholders in
        /// the Oracle statements.
        /// </summary>
        private static void AddNodeTextParams ( OracleCommand cmd, AttendanceParamNode node ) {
            cmd.Parameters.AddWithValue( "Code", (object) node.codeNode ?? "" );
            cmd.Parameters.AddWithValue( "Name", (object) node.nameNode ?? "" );
            cmd.Parameters.AddWithValue( "LatinName", (object) node.latinNameNode ?? "" );
            cmd.Parameters.AddWithValue( "ShortName", (object) node.shortNameNode ?? "" );
            cmd.Parameters.AddWithValue( "LatinShortName", (object) node.latinSHortNameNode ?? "" );
        }

        /// <summary>
        /// Creates a new parameter and its settings for one calculation template. It writes the
        /// AttendanceParam row numbered MaxNumber() plus 1, then a link row with a new GUID, then
        /// the plain operator list, the optional formula tree and the value levels, all under that
        /// link row's GUID. Each statement runs as soon as it is built, and a database exception
        /// stops the sequence and is rethrown.
        /// </summary>
        public static void InsertAddendanceParam(AttendanceParamNode node, OperatorParamCollection ops, Guid CalcTemplate, ParamLevelNode[] PLNC, Formula formula = null ) {
            if ( m_DataType == DataBaseType.SQLServer ) {
                int num = MaxNumber() + 1;

                SqlCommand cmd = new SqlCommand ( "", (SqlConnection) BaseClass.GetConnection () );
                cmd.CommandType = CommandType.Text;

                    // The node's own guidNode is the primary key, so the caller must set it before
                    // calling. The text columns go in as parameters and the numeric settings are
                    // written into the SQL text.
                    cmd.CommandText = "INSERT INTO AttendanceParam(GUID, Code, Name, LatinName, ShortName, LatinShortName, Number, ValueType, Visible, Around, AroundType, CalcToNow) VALUES('" +
                                            node.guidNode.ToString() + "',@Code,@Name,@LatinName,@ShortName,@LatinShortName," + num.ToString() + "," + node.ValueType.ToString() + "," + node.m_Visible.ToString()
                                            + "," + node.m_Around.ToString() + "," + node.m_AroundType.ToString() + "," + node.m_CalcToNow.ToString
                        () + ")";
                    AddNodeTextParams ( cmd, node );


                try {
                    cmd.ExecuteNonQuery();
                    // Clearing keeps the five text parameters from being sent with the following
                    // statements, which have no placeholders for them.
                    cmd.Parameters.Clear ();

                    Guid AttParamCalcTemplateGUID = Guid.NewGuid();
                    
                    // ExistTimeState and NotExistTimeState are written as 0. Every other column
                    // comes from the node, with GUID settings quoted as text and integers written
                    // inline.
                    cmd.CommandText = "INSERT INTO AttParamCalcTemplate(GUID, AttParamGUID, CalcTemplateGUID, ExistTimeState, NotExistTimeState, CalcType, CondParam, CondType, DependOnTimeState, LenientMinutes, CondStyle, CondDayCount, Maximum, Accumulative, AccumYearly, Nigative, ArroundParam, Type, LenientCount, Options) VALUES('" +
                                            AttParamCalcTemplateGUID.ToString () + "','" + node.guidNode.ToString() + "','" + CalcTemplate.ToString ()
                                            + "',0,0," + node.CalcType.ToString() + ",'" + node.m_CondParam.ToString () + "'," + node.m_CondType.ToString () + ",'" 
                                            + node.m_DependOnTimeState.ToString () + "'," +node.m_Lenient.ToString () + "," + node.m_CondStyle.ToString () + "," + node.m_CondDayCount.ToString () 
                                            + "," + node.m_Maximum.ToString () + "," + node.m_Accumulative.ToString () + "," + node.m_AccumYearly.ToString ()
                                            + "," + node.m_Nigative.ToString () + ",'" + node.m_ArroundParam.ToString () + "'," + node.Type.ToString () +"," +node.m_LenientCount.ToString () 
                                            + "," + node.m_Options.ToString () + ")";

                    cmd.ExecuteNonQuery();

                    
                    // The plain operator list is numbered 1, 2, 3, ... in collection order under
                    // the link row, with no Type or FormulaType given.
                    int i = 0;
                    foreach ( OperatorParam op in ops ) {
                        i++;
                        cmd.CommandText = "INSERT INTO AttParamCalculated(GUID, ParentGUID, Operator, AttParamGUID, Value, Number) VALUES(newid(),'" + AttParamCalcTemplateGUID.ToString() + "'," + ((int)op.m_op).ToString() + ",'" + op.guidNode.ToString() + "'," + op.customeVal.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + i.ToString() + ")";
                        cmd.ExecuteNonQuery();
                    }

                    // The formula tree goes under the same link row through insertFormula, with
                    // FormulaType 0 for the top list.
                    if ( formula != null ) {
                        insertFormula ( formula, 0, cmd, AttParamCalcTemplateGUID );
                    }
                    
                    i = 0;
                    foreach ( ParamLevelNode node1 in PLNC ) {
                        i++;
                        // Bounds and values are formatted with the invariant culture so the
                        // decimal point stays a point in the SQL text.
                        cmd.CommandText = "INSERT INTO paramvaluelevels(GUID, ParentGUID, FromValue, ToValue, Value) VALUES(newid(),'" + AttParamCalcTemplateGUID.ToString() + "'," + node1.FromValue.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + node1.ToValue.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + node1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")";
                        cmd.ExecuteNonQuery();
                    }
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }
            }
            else {
                int num = MaxNumber() + 1;

                OracleCommand cmd = new OracleCommand("", (OracleConnection)BaseClass.GetConnection());
                try {
                    // On Oracle a new GUID is generated for the parameter instead of using the
                    // node's guidNode, and no formula tree is stored.
                    Guid AttParam = Guid.NewGuid();
                        cmd.CommandText = "INSERT INTO AttendanceParam(GUID, Code, Name, LatinName, ShortName, LatinShortName, Num, ValueType, Visible, Around, AroundType, CalcToNow) VALUES('" +
                                            BaseClass.GetOracleString(AttParam) + "',:Code,:Name,:LatinName,:ShortName,:LatinShortName," +
                                            num.ToString() + "," + node.ValueType.ToString() + "," + node.m_Visible.ToString() + "," + node.m_Around.ToString() + "," + node.m_AroundType.ToString() + "," + node.m_CalcToNow.ToString() + ")";
                        AddNodeTextParams ( cmd, node );
					
                    cmd.ExecuteNonQuery();
                    cmd.Parameters.Clear ();
                    
                    Guid AttParamCalcTemplateGUID = Guid.NewGuid();

                    cmd.CommandText = "INSERT INTO AttParamCalcTemplate(GUID, AttParamGUID, CalcTemplateGUID, ExistTimeState, NotExistTimeState, CalcType, CondParam, CondType, DependOnTimeState, LenientMinutes, CondStyle, CondDayCount, Maximum, Accumulative, AccumYearly, Nigative, ArroundParam, Type, LenientCount) VALUES('" +
                                            BaseClass.GetOracleString(AttParamCalcTemplateGUID) + "','" + BaseClass.GetOracleString(AttParam) + "','" + BaseClass.GetOracleString(CalcTemplate) + "',0,0," + node.CalcType.ToString() + ",'" + BaseClass.GetOracleString(node.m_CondParam) + "'," + node.m_CondType.ToString() + ",'" +
                                            BaseClass.GetOracleString(node.m_DependOnTimeState) + "'," + node.m_Lenient.ToString() + "," + node.m_CondStyle.ToString() + "," + node.m_CondDayCount.ToString() + "," + node.m_Maximum.ToString() + "," +
                                            node.m_Accumulative.ToString() + "," + node.m_AccumYearly.ToString() + "," + node.m_Nigative.ToString() + ",'" + BaseClass.GetOracleString(node.m_ArroundParam) + "'," + node.Type.ToString() + "," + node.m_Lenient.ToString() + ")";
                    cmd.ExecuteNonQuery();

                    
                    int i = 0;
                    foreach ( OperatorParam op in ops ) {
                        i++;
                        cmd.CommandText = "INSERT INTO AttParamCalculated(GUID, ParentGUID, Operator, AttParamGUID, Value, Number) VALUES(newid(),'" + AttParamCalcTemplateGUID.ToString() + "'," + ((int)op.m_op).ToString() + ",'" + op.guidNode.ToString() + "'," + op.customeVal.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + i.ToString() + ")";
                        cmd.ExecuteNonQuery();
                    }

                    i = 0;
                    foreach ( ParamLevelNode node1 in PLNC ) {
                        i++;
                        cmd.CommandText = "INSERT INTO paramvaluelevels(GUID, ParentGUID, FromValue, ToValue, Value) VALUES(sys_Guid(),'" + BaseClass.GetOracleString(AttParamCalcTemplateGUID) + "'," + node1.FromValue.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + node1.ToValue.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + node1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")";
                        cmd.ExecuteNonQuery();
                    }
                }
                catch ( OracleException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }
            }
        }

        // internal function for coupon.like nextnum
        public static int designnextnum()
        {
            // Returns the next number for a coupon design: the highest stored Number plus 1. An
            // empty table or a NULL top value gives 1, and since every exception is swallowed, a
            // failed query also gives 1. Example: stored numbers 3, 7 and 5 give 8.
            int res = 0;
            SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = CommandType.Text;

            cmd.CommandText = "Select Number from couponDesign order by number DESC";

            try
            {
                SqlDataReader sdr = cmd.ExecuteReader();
                // The descending sort puts the highest number first, so a single Read is enough.
                if (sdr.Read() && !sdr.IsDBNull(0))
                    res = sdr.GetInt32(0);
                sdr.Close();
            }
            catch
            {
            }
            finally
            {
                cmd.Dispose();
            }

            res++;
            return res;
        }

        // internal function for coupon.Save new designcoupon.
        public static void Insertnewdesign(CouponNode cn) {

            // Inserts a CouponDesign row under the design's own guidNode with the next free
            // number. cn.id is stored as Type and cn.tempguid as ReportTemplateId. Width and
            // height are written as quoted text, which the server converts. Nothing is written for
            // other databases.
            if ( m_DataType == DataBaseType.SQLServer ) {
                int num = designnextnum();

                SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.Text;

                cmd.CommandText = "insert into CouponDesign(guid,name,number,LatinName,ReportTemplateId,Type, CustomPageWidth, CustomPageHeight) values ('" +
                    cn.guidNode.ToString() + "',@Name," + num.ToString() + ",@LatinName,'" + cn.tempguid.ToString() + "','" + cn.id.ToString() + "','" + cn.CustomPageWidth.ToString()+ "','" + cn.CustomPageHeight.ToString()+"')";
                cmd.Parameters.AddWithValue( "@Name", (object) cn.Name ?? "" );
                cmd.Parameters.AddWithValue( "@LatinName", (object) cn.LatinName ?? "" );

                try {
                    cmd.ExecuteNonQuery();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Binds the four text fields of a design element and sends an empty string wherever a
        /// field is null.
        /// </summary>
        private static void AddDesignTextParams ( SqlCommand cmd, CouponDataRow cdr ) {
            cmd.Parameters.AddWithValue( "@FontName", (object) cdr.FontName ?? "" );
            cmd.Parameters.AddWithValue( "@StrValue", (object) cdr.StrValue ?? "" );
            cmd.Parameters.AddWithValue( "@FieldName", (object) cdr.FieldName ?? "" );
            cmd.Parameters.AddWithValue( "@ValueFormat", (object) cdr.ValueFormat ?? "" );
        }

        // internal function for coupon.Save new designcoupondetail.
        public static void Insertnewdesigndetail(CouponDataRow cdr) {

            // Inserts one layout element of a coupon design. The image form adds an @temp
            // parameter for the Image column, and the other form leaves that column out. Numbers
            // and GUIDs are written into the SQL text; the four text fields go in as parameters.
            if ( m_DataType == DataBaseType.SQLServer ) {
                SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.Text;

                SqlParameter p;
                try {
                    if ( cdr.image != null ) {
                        cmd.CommandText = "insert into CouponDesigndetail(guid,parentGUID,number,type,fontname,fontsize,x,y,w,h,valuetype,strvalue,GUIDvalue,FieldName,ValueFormat,TextAlign,bordertop,borderbottom,borderleft,borderright,bordercolor,borderwidth, BackColor,Image)";
                        cmd.CommandText += " values ('" + cdr.GUID.ToString() + "'" + ",'" + cdr.Parent_GUID.ToString() + "'," + cdr.Number.ToString() + "," + cdr.Type.ToString() + ",@FontName," +
                        cdr.FontSiza.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + cdr.X.ToString() + "," + cdr.Y.ToString() + "," + cdr.W.ToString() + "," + cdr.H.ToString() + "," + cdr.ValueType.ToString() + ",@StrValue,'" + cdr.GUID_Value.ToString() + "',@FieldName,@ValueFormat," + cdr.TextAlign + "," + cdr.BorderTop + "," + cdr.BorderBottom + "," + cdr.BorderLeft + "," + cdr.BorderRight + "," + cdr.BorderColor + "," + cdr.BorderWidth + ","+cdr.BackColor+",@temp)";
                        AddDesignTextParams ( cmd, cdr );

                        // The SqlParameter(name, value) constructor already sets Value, and the
                        // next line sets it again to the same array.
                        p = new SqlParameter("@temp",cdr.image);
                        p.Value = cdr.image;

                        cmd.Parameters.Add(p);

                        cmd.ExecuteNonQuery();                    
                    }
                    else {
                        cmd.CommandText = "insert into CouponDesigndetail(guid,parentGUID,number,type,fontname,fontsize,x,y,w,h,valuetype,strvalue,GUIDvalue,FieldName,ValueFormat,TextAlign,bordertop,borderbottom,borderleft,borderright,bordercolor,borderwidth, BackColor)";
                        cmd.CommandText += " values ('" + cdr.GUID.ToString() + "'" + ",'" + cdr.Parent_GUID.ToString() + "'," + cdr.Number.ToString() + "," + cdr.Type.ToString() + ",@FontName," +
                        cdr.FontSiza.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + cdr.X.ToString() + "," + cdr.Y.ToString() + "," + cdr.W.ToString() + "," + cdr.H.ToString() + "," + cdr.ValueType.ToString()
                        + ",@StrValue,'" + cdr.GUID_Value.ToString() + "',@FieldName,@ValueFormat," + cdr.TextAlign + "," + cdr.BorderTop + "," +
                        cdr.BorderBottom + "," + cdr.BorderLeft + "," + cdr.BorderRight + "," + cdr.BorderColor + "," + cdr.BorderWidth + "," + cdr.BackColor + ")";
                        AddDesignTextParams ( cmd, cdr );
                        cmd.ExecuteNonQuery();
                    }
                }
                catch ( SqlException ) {
                    // The detail may already exist; store it again under a new GUID.
                    cmd.Parameters.Clear ();
                    // The failed command still holds its parameters, so they are cleared and bound
                    // again. The retry stores the element under Guid.NewGuid(), so cdr.GUID no
                    // longer matches the stored row. An exception from the retry is not caught
                    // here.
                    AddDesignTextParams ( cmd, cdr );

                    if ( cdr.image != null ) {
                        cmd.CommandText = "insert into CouponDesigndetail(guid,parentGUID,number,type,fontname,fontsize,x,y,w,h,valuetype,strvalue,GUIDvalue,FieldName,ValueFormat,TextAlign,bordertop,borderbottom,borderleft,borderright,bordercolor,borderwidth, BackColor, Image)";
                        cmd.CommandText += " values ('" + Guid.NewGuid().ToString() + "'" + ",'" + cdr.Parent_GUID.ToString() + "'," + cdr.Number.ToString() + "," + cdr.Type.ToString() + ",@FontName," +
                        cdr.FontSiza.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + cdr.X.ToString() + "," + cdr.Y.ToString() + "," + cdr.W.ToString() + "," + cdr.H.ToString() + "," + cdr.ValueType.ToString() + ",@StrValue,'" + cdr.GUID_Value.ToString() + "',@FieldName,@ValueFormat," + cdr.TextAlign + "," + cdr.BorderTop + "," + cdr.BorderBottom + "," + cdr.BorderLeft + "," + cdr.BorderRight + "," + cdr.BorderColor + "," + cdr.BorderWidth + "," + cdr.BackColor + ",@temp)";

                        p = new SqlParameter("@temp", cdr.image);
                        p.Value = cdr.image;

                        cmd.Parameters.Add(p);

                        cmd.ExecuteNonQuery();
                    }
                    else {
                        cmd.CommandText = "insert into CouponDesigndetail(guid,parentGUID,number,type,fontname,fontsize,x,y,w,h,valuetype,strvalue,GUIDvalue,FieldName,ValueFormat,TextAlign,bordertop,borderbottom,borderleft,borderright,bordercolor,borderwidth, BackColor)";
                        cmd.CommandText += " values ('" + Guid.NewGuid().ToString() + "'" + ",'" + cdr.Parent_GUID.ToString() + "'," + cdr.Number.ToString() + "," + cdr.Type.ToString() + ",@FontName," +
                        cdr.FontSiza.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + cdr.X.ToString() + "," + cdr.Y.ToString() + "," + cdr.W.ToString() + "," + cdr.H.ToString() + "," + cdr.ValueType.ToString()
                        + ",@StrValue,'" + cdr.GUID_Value.ToString() + "',@FieldName,@ValueFormat," + cdr.TextAlign + "," + cdr.BorderTop + "," +
                        cdr.BorderBottom + "," + cdr.BorderLeft + "," + cdr.BorderRight + "," + cdr.BorderColor + "," + cdr.BorderWidth + "," + cdr.BackColor + ")";
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        //internal function for coupon.delete design
        public static void Deletedesign(Guid designguid)
        {
            // Deletes a coupon design with its elements. Each detail from GetCouponDetails is
            // removed first through Deletedesigndetail, which also removes the column details of
            // Type 6 elements, and the CouponDesign row goes last. The details are read and
            // deleted through SqlClient whatever m_DataType says.
            foreach ( CouponObjectData cd in GetCouponDetails( designguid ) ) {
                Deletedesigndetail ( cd.CouD );
            }

            if ( m_DataType == DataBaseType.SQLServer ) {
                SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "delete  from coupondesign where GUID='" + designguid.ToString() + "'";

                try {
                    cmd.ExecuteNonQuery();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }
            }
        }

        //internal function for coupon.delete paper
        public static void DeletePaper(Guid guid)
        {
            // Deletes the Paper row with this GUID; no row changes if the GUID is unknown.
            SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "delete  from Paper where GUID='" + guid.ToString() + "'";

            try {
                cmd.ExecuteNonQuery();
            }
            catch ( SqlException ex ) {
                throw ex;
            }
            finally {
                cmd.Dispose();
            }
        }

        //internal function for coupon.delete design
        public static void DeleteEmpInfoDesign(Guid designguid)
        {
            // The elements come from EmpInfoDesignRepDetail, and each is deleted from there.
            foreach ( DataInfoDesignDataRow d in GetEmpInfoDesignDetails( designguid ) ) {
                // Deleting an element needs only its GUID and Type, so a CouponDataRow carrying
                // just these two is built for DeleteEmpInfoDesignDetail.
                CouponDataRow cd = new CouponDataRow ();
                cd.GUID = d.GUID;
                cd.Type = d.Type;
                DeleteEmpInfoDesignDetail ( cd );
            }

            // The design row goes last, after all of its elements.
            if ( m_DataType == DataBaseType.SQLServer ) {
                SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "delete  from EmpInfoDesignRep where GUID='" + designguid.ToString() + "'";

                try {
                    cmd.ExecuteNonQuery();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }
            }
        }
        
        //internal function for coupon.delete coupondesigndetail
        public static void Deletedesigndetail(CouponDataRow cdr)
        {
            // Deletes one coupon design element matched by both its GUID and its ParentGUID. A
            // null element does nothing.
            if ( m_DataType == DataBaseType.SQLServer ) {
                SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.Text;

                if ( cdr != null ) {
                    // Elements of Type 6 lose their column details in coupondesigncoldetail before
                    // the element itself is deleted.
                    if (cdr.Type == 6) {
                        Deletedesigncoldetail(cdr);
                    }

                    cmd.CommandText = "delete  from coupondesigndetail where GUID='" + cdr.GUID.ToString() + "' and ParentGUID='" + cdr.Parent_GUID.ToString() + "'";

                    try {
                        cmd.ExecuteNonQuery();
                    }
                    catch ( SqlException ex ) {
                        throw ex;
                    }
                    finally {
                        cmd.Dispose();
                    }
                }
            }
        }
        
        //internal function for coupon.delete EmpInfoDesignDetail
        public static void DeleteEmpInfoDesignDetail(CouponDataRow cdr)
        {
            // Deletes one employee-info element by GUID alone. A null cdr throws on the Type
            // check. For Type 6 it also clears the coupondesigncoldetail rows under that GUID.
            if ( m_DataType == DataBaseType.SQLServer ) {
                SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.Text;

                if (cdr.Type == 6)
                {
                    Deletedesigncoldetail(cdr);
                }

                cmd.CommandText = "delete  from EmpInfoDesignRepDetail where GUID='" + cdr.GUID.ToString() + "'";

                try {
                    cmd.ExecuteNonQuery();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }
            }
        }

        //internal function for coupon.delete coupondesigncoldetail
        public static void Deletedesigncoldetail(CouponDataRow cdr)
        {
            // Removes every column detail whose ParentGUID is the element's GUID; the other fields
            // of cdr are ignored.
            if ( m_DataType == DataBaseType.SQLServer ) {
                SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "delete  from coupondesigncoldetail where parentGUID='" + cdr.GUID.ToString() + "'";

                try {
                    cmd.ExecuteNonQuery();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }
            }
        }
        
        // internal function for coupon.Save new coupondesigncoldetail.
        public static void InsertnewColDesigndetail(CouponDataRow cdr) {
            // Inserts one column detail under its parent element. Unlike CouponDesigndetail rows,
            // these have no BackColor or Image column.
            if ( m_DataType == DataBaseType.SQLServer ) {
                SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.Text;

                cmd.CommandText = "insert into coupondesigncoldetail(guid,parentGUID,number,type,fontname,fontsize,x,y,w,h,valuetype,strvalue,GUIDvalue,FieldName,ValueFormat,TextAlign,bordertop,borderbottom,borderleft,borderright,bordercolor,borderwidth) values ('" +
                    cdr.GUID.ToString() + "'" + ",'" + cdr.Parent_GUID.ToString() + "'," + cdr.Number.ToString() + "," + cdr.Type.ToString() + ",@FontName," + cdr.FontSiza.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," +
                    cdr.X.ToString() + "," + cdr.Y.ToString() + "," + cdr.W.ToString() + "," + cdr.H.ToString() + "," + cdr.ValueType.ToString() + ",@StrValue,'" + cdr.GUID_Value.ToString() + "',@FieldName,@ValueFormat," + cdr.TextAlign + "," + cdr.BorderTop + "," +
                    cdr.BorderBottom + "," + cdr.BorderLeft + "," + cdr.BorderRight + "," + cdr.BorderColor + "," + cdr.BorderWidth + ")";
                AddDesignTextParams ( cmd, cdr );

                try {
                    cmd.ExecuteNonQuery();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }
            }
        }

        // internal function for coupon.Save new coupondesignheight and width.
        public static void updatDesigndetail(int width,int height,Guid desin)
        {
            // Stores a new page width and height on the CouponDesign row desin; no row changes if
            // the GUID is unknown.
            if ( m_DataType == DataBaseType.SQLServer ) {
                SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.Text;

                cmd.CommandText = "update CouponDesign set CustomPageHeight=" + height.ToString() + ",CustomPageWidth=" + width.ToString()
                                + " where GUID='" + desin.ToString() + "'";

                try {
                    cmd.ExecuteNonQuery();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }
            }
        }

        // internal function for coupon.getcouponDetails
        public static CouponObjectDataCollection GetCouponDetails(Guid parentGuid)
        {
            // Loads every element of a design into CouponObjectData wrappers, highest Number
            // first.
            CouponObjectDataCollection cdCol = new CouponObjectDataCollection();
            CouponObjectData cd;

            SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = CommandType.Text;
            // SELECT * makes the 24 ordinals read below follow the table's column order. A NULL
            // column leaves the wrapper's default value in place.
            cmd.CommandText = "select * from CouponDesigndetail where ParentGUID='" + parentGuid.ToString() + "' Order by Number DESC ";

            try {
                SqlDataReader sdr = cmd.ExecuteReader();
                while ( sdr.Read() ) {
                    cd = new CouponObjectData ();
                    if(!sdr.IsDBNull(0)) cd.CouD.GUID = sdr.GetGuid(0);
                    if(!sdr.IsDBNull(1)) cd.CouD.Parent_GUID = sdr.GetGuid(1);
                    if(!sdr.IsDBNull(2)) cd.CouD.Number = sdr.GetInt32(2);
                    if(!sdr.IsDBNull(3)) cd.CouD.Type = sdr.GetInt32(3);
                    if(!sdr.IsDBNull(4)) cd.CouD.FontName = sdr.GetString(4);
                    if(!sdr.IsDBNull(5)) cd.CouD.FontSiza = sdr.GetInt32(5);
                    if(!sdr.IsDBNull(6)) cd.CouD.X = sdr.GetInt32(6);
                    if(!sdr.IsDBNull(7)) cd.CouD.Y = sdr.GetInt32(7);
                    if(!sdr.IsDBNull(8)) cd.CouD.W = sdr.GetInt32(8);
                    if(!sdr.IsDBNull(9)) cd.CouD.H = sdr.GetInt32(9);
                    if(!sdr.IsDBNull(10)) cd.CouD.ValueType = sdr.GetInt32(10);
                    if(!sdr.IsDBNull(11)) cd.CouD.StrValue = sdr.GetString(11);
                    if(!sdr.IsDBNull(12)) cd.CouD.GUID_Value = sdr.GetGuid(12);
                    if(!sdr.IsDBNull(13)) cd.CouD.FieldName =sdr.GetString(13);
                    if(!sdr.IsDBNull(14)) cd.CouD.ValueFormat =sdr.GetString(14);
                    if(!sdr.IsDBNull(15)) cd.CouD.TextAlign = sdr.GetInt32(15);
                    if(!sdr.IsDBNull(16)) cd.CouD.BorderTop = sdr.GetInt32(16);
                    if(!sdr.IsDBNull(17)) cd.CouD.BorderBottom = sdr.GetInt32(17);
                    if(!sdr.IsDBNull(18)) cd.CouD.BorderLeft = sdr.GetInt32(18);
                    if(!sdr.IsDBNull(19)) cd.CouD.BorderRight = sdr.GetInt32(19);
                    if(!sdr.IsDBNull(20)) cd.CouD.BorderColor = sdr.GetInt32(20);
                    if(!sdr.IsDBNull(21)) cd.CouD.BorderWidth = sdr.GetInt32(21);
                    if(!sdr.IsDBNull(22)) cd.CouD.BackColor = sdr.GetInt32(22);
                    // The image column comes back as a byte array and is kept as it is.
                    if(!sdr.IsDBNull(23)) cd.CouD.image = (byte[])(sdr.GetValue(23));
                    cdCol.AddNode ( cd);
                }
                sdr.Close ();
            }
            catch ( SqlException ex ) {
                throw ex;
            }
            finally {
                cmd.Dispose();
            }

            return cdCol;
        }

        // internal function for coupon.getcouponDetails
        public static bool DelCouponDetails(Guid parentGuid)
        {
            // Deletes every element of a design in one statement, without the Type 6 column-detail
            // cleanup that Deletedesigndetail performs. Returns true on success and throws
            // otherwise.
            SqlCommand cmd = new SqlCommand ( "", (SqlConnection) BaseClass.GetConnection () );
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "DELETE CouponDesigndetail where ParentGUID='" + parentGuid.ToString() + "'";
           
            try {
                cmd.ExecuteNonQuery ();
                return true;
            }
            catch ( SqlException ex ) {
                throw ex;
            }
            finally {
                cmd.Dispose();
            }
        }

        /// <summary>
        /// internal function for coupon.getcouponDetails
        /// </summary>
        public static System.Collections.ArrayList GetEmpInfoDesignDetails ( Guid parentGuid ) {
            // Loads the elements of an employee-info design in ascending Number order as
            // DataInfoDesignDataRow objects. Ordinals 0 to 8 follow the table's column order, and
            // NULL columns keep their defaults. Returns null for other databases.
            if ( m_DataType == DataBaseType.SQLServer ) {

                System.Collections.ArrayList cdCol = new System.Collections.ArrayList ();
                DataInfoDesignDataRow cd;

                SqlCommand cmd = new SqlCommand ( "", (SqlConnection) BaseClass.GetConnection () );
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "select * from EmpInfoDesignRepDetail where ParentGUID='" + parentGuid.ToString() + "' Order by Number ";

                try {
                    SqlDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        cd = new DataInfoDesignDataRow ();
                        if ( !sdr.IsDBNull ( 0 ) ) cd.GUID = sdr.GetGuid ( 0 );
                        if ( !sdr.IsDBNull ( 1 ) ) cd.Parent_GUID = sdr.GetGuid ( 1 );
                        if ( !sdr.IsDBNull ( 2 ) ) cd.RowNum = sdr.GetInt32 ( 2 );
                        if ( !sdr.IsDBNull ( 3 ) ) cd.ColNum = sdr.GetInt32 ( 3 );
                        if ( !sdr.IsDBNull ( 4 ) ) cd.ColCount = sdr.GetInt32 ( 4 );
                        if ( !sdr.IsDBNull ( 5 ) ) cd.Type = sdr.GetInt32 ( 5 );
                        if ( !sdr.IsDBNull ( 6 ) ) cd.Value = sdr.GetString ( 6 );
                        if ( !sdr.IsDBNull ( 7 ) ) cd.Field = sdr.GetString ( 7 );
                        if ( !sdr.IsDBNull ( 8 ) ) cd.Table = sdr.GetString ( 8 );
                        cdCol.Add ( cd);
                    }
                    sdr.Close ();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return cdCol;
            }
            else {
                return null; 
            }
        }

        // internal function for coupon.getcoupon ColDetails
        public static System.Collections.ArrayList GetCouponColDetails(Guid parentGuid)
        {
            // Loads the column details of one element in ascending Number order. It uses the same
            // ordinal layout as the first 22 columns of GetCouponDetails, with no BackColor or
            // image.
            System.Collections.ArrayList cdCol = new System.Collections.ArrayList ();
            CouponDataRow cd;

            SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "select * from CouponDesigncoldetail where ParentGUID='" + parentGuid.ToString() + "' Order by Number " ;

            try {
                SqlDataReader sdr = cmd.ExecuteReader();
                while ( sdr.Read() ) {
                    cd = new CouponDataRow ();
                    if(!sdr.IsDBNull(0)) cd.GUID = sdr.GetGuid(0);
                    if(!sdr.IsDBNull(1)) cd.Parent_GUID= sdr.GetGuid(1);
                    if(!sdr.IsDBNull(2)) cd.Number = sdr.GetInt32(2);
                    if(!sdr.IsDBNull(3)) cd.Type = sdr.GetInt32(3);
                    if(!sdr.IsDBNull(4)) cd.FontName = sdr.GetString(4);
                    if(!sdr.IsDBNull(5)) cd.FontSiza = sdr.GetInt32(5);
                    if(!sdr.IsDBNull(6)) cd.X = sdr.GetInt32(6);
                    if(!sdr.IsDBNull(7)) cd.Y = sdr.GetInt32(7);
                    if(!sdr.IsDBNull(8)) cd.W = sdr.GetInt32(8);
                    if(!sdr.IsDBNull(9)) cd.H = sdr.GetInt32(9);
                    if(!sdr.IsDBNull(10)) cd.ValueType = sdr.GetInt32(10);
                    if(!sdr.IsDBNull(11)) cd.StrValue = sdr.GetString(11);
                    if(!sdr.IsDBNull(12)) cd.GUID_Value = sdr.GetGuid(12);
                    if(!sdr.IsDBNull(13)) cd.FieldName = sdr.GetString(13);
                    if(!sdr.IsDBNull(14)) cd.ValueFormat = sdr.GetString(14);
                    if(!sdr.IsDBNull(15)) cd.TextAlign = sdr.GetInt32(15);
                    if(!sdr.IsDBNull(16)) cd.BorderTop = sdr.GetInt32(16);
                    if(!sdr.IsDBNull(17)) cd.BorderBottom = sdr.GetInt32(17);
                    if(!sdr.IsDBNull(18)) cd.BorderLeft = sdr.GetInt32(18);
                    if(!sdr.IsDBNull(19)) cd.BorderRight = sdr.GetInt32(19);
                    if(!sdr.IsDBNull(20)) cd.BorderColor = sdr.GetInt32(20);
                    if(!sdr.IsDBNull(21)) cd.BorderWidth = sdr.GetInt32(21);
                    cdCol.Add (cd);
                }
                sdr.Close ();
            }
            catch ( SqlException ex ) {
                throw ex;
            }
            finally {
                cmd.Dispose();
            }

            return cdCol;
        }

        /// <summary>
        /// Returns the native Name of a parameter, or an empty string when there is no row or the
        /// Name is NULL.
        /// </summary>
        public static string Getparamname(Guid Guid) {
            string name = "";

            SqlCommand cmd = new SqlCommand ( "", (SqlConnection) BaseClass.GetConnection () );
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "select Name from AttendanceParam where GUID='" + Guid.ToString () + "'";

            try {
                SqlDataReader sdr = cmd.ExecuteReader();
                while ( sdr.Read() ) {
                    if ( !sdr.IsDBNull ( 0 ) )
                        name = sdr.GetString ( 0 );
                }
                sdr.Close ();
            }
            catch ( SqlException ex ) {
                throw ex;
            }
            finally {
                cmd.Dispose();
            }

            return name;
        }

        /// <summary>
        /// Saves an edited parameter for one calculation template. It updates the AttendanceParam
        /// row, then updates this template's link row or inserts one if there is none. It then
        /// deletes the parameter's whole operator and formula tree and writes it again, and finally
        /// replaces the value levels.
        /// </summary>
        public static void UpdateAddendanceParam(AttendanceParamNode node, OperatorParamCollection ops, Guid CalcTemplate, ParamLevelNode[] PLNC, Formula formula = null) {
            if ( m_DataType == DataBaseType.SQLServer ) {
                SqlCommand cmd = new SqlCommand ( "", (SqlConnection) BaseClass.GetConnection () );
                try {
                    cmd.CommandType = CommandType.Text;

                    cmd.CommandText = "UPDATE AttendanceParam SET Name = @Name, ShortName = @ShortName, Code = @Code, LatinName = @LatinName, LatinShortName = @LatinShortName" +
                        ", ValueType = " + node.ValueType.ToString() + ",Visible = " + node.m_Visible.ToString() + ",Around = " + node.m_Around.ToString() + ",AroundType = " + node.m_AroundType.ToString() + ",CalcToNow = " + node.m_CalcToNow.ToString()
                        + " WHERE GUID = '" + node.guidNode.ToString() + "'";                   
                    // The five text columns are bound as parameters and cleared straight after the
                    // update, so later statements on this command do not carry them.
                    AddNodeTextParams ( cmd, node );
                    cmd.ExecuteNonQuery();
                    cmd.Parameters.Clear ();



                    // Guid.Empty marks that no link row was found, and the branch below depends on
                    // that.
                    Guid AttParamCalcTemplateGUID = Guid.Empty;
                    cmd.CommandText = "select GUID from AttParamCalcTemplate WHERE AttParamGUID = '" + node.guidNode.ToString() + "' AND CalcTemplateGUID = '" + CalcTemplate.ToString() + "'";
                    SqlDataReader sdr = cmd.ExecuteReader();
                    if ( sdr.Read() ) {
                        AttParamCalcTemplateGUID = sdr.GetGuid (0 );
                    }
                    // The reader is closed before the next statement runs on the same command and
                    // connection.
                    sdr.Close ();

                    if ( AttParamCalcTemplateGUID != Guid.Empty ) {
                        cmd.CommandText = "UPDATE AttParamCalcTemplate SET CalcType = " + node.CalcType.ToString()
                        + ",CondParam = '" + node.m_CondParam.ToString() + "',CondType = " + node.m_CondType.ToString() + ",DependOnTimeState = '" + node.m_DependOnTimeState.ToString() + "',LenientMinutes = " + node.m_Lenient.ToString() + ",CondStyle = " + node.m_CondStyle.ToString()
                        + ",CondDayCount = " + node.m_CondDayCount.ToString() + ",Maximum = " + node.m_Maximum.ToString() + ",Accumulative = " + node.m_Accumulative.ToString() + ",AccumYearly = " + node.m_AccumYearly.ToString() + ",Nigative = " + node.m_Nigative.ToString()
                        + ",ArroundParam = '" + node.m_ArroundParam.ToString() + "',Type = " + node.Type.ToString() + ",LenientCount = " + node.m_LenientCount.ToString () + ",Options = " + node.m_Options.ToString ()
                        + " WHERE GUID = '" + AttParamCalcTemplateGUID.ToString() + "'";

                        cmd.ExecuteNonQuery();
                    }
                    else {

                        // A new link row gets a new GUID, which is used as the parent for the
                        // operators and levels written below.
                        AttParamCalcTemplateGUID = Guid.NewGuid();

                        cmd.CommandText = "INSERT INTO AttParamCalcTemplate(GUID, AttParamGUID, CalcTemplateGUID, ExistTimeState, NotExistTimeState, CalcType, CondParam, CondType, DependOnTimeState, LenientMinutes, CondStyle, CondDayCount, Maximum, Accumulative, AccumYearly, Nigative, ArroundParam,Type, LenientCount, Options) VALUES('" +
                                                AttParamCalcTemplateGUID.ToString() + "','" + node.guidNode.ToString() + "','" + CalcTemplate.ToString() + "'" +
                                                ",0,0," + node.CalcType.ToString() + ",'" + node.m_CondParam.ToString() + "'," + node.m_CondType.ToString() + ",'" + node.m_DependOnTimeState.ToString() + "'," +
                                                node.m_Lenient.ToString() + "," + node.m_CondStyle.ToString() + "," + node.m_CondDayCount.ToString() + "," + node.m_Maximum.ToString() + "," +
                                                node.m_Accumulative.ToString() + "," + node.m_AccumYearly.ToString() + "," + node.m_Nigative.ToString() + ",'" + node.m_ArroundParam.ToString() + "','" + node.Type.ToString() + "',"
                                                + node.m_LenientCount.ToString () + "," + node.m_Options.ToString () + ")";

                        cmd.ExecuteNonQuery();
                    }

                    // fnGetOperationsOfParam returns the GUIDs of every operation row of the
                    // parameter in this template, the same set GetFormulaOperators reads with
                    // nested rows included. One statement therefore clears the old tree before the
                    // new one is written.
                    cmd.CommandText = "delete AttParamCalculated where guid in (select guid from  [dbo].[fnGetOperationsOfParam](@AttParamGUID, @CalcTemplateGUID))";
                    cmd.Parameters.Add ( new SqlParameter ( "@AttParamGUID", node.guidNode ) );
                    cmd.Parameters.Add(new SqlParameter("@CalcTemplateGUID", CalcTemplate));
                    cmd.ExecuteNonQuery ();
                    cmd.Parameters.Clear ();
                    
                    // The plain operator list is written only when CalcType is 6, and the formula
                    // tree only when it is 17. For any other CalcType the old rows are deleted and
                    // nothing replaces them.
                    if ( node.CalcType == 6 ) {
                        int i = 0;
                        foreach ( OperatorParam op in ops ) {
                            i++;
                            cmd.CommandText = "INSERT INTO AttParamCalculated(GUID, ParentGUID, Operator, AttParamGUID, Value, Number) VALUES(newid(),'" + AttParamCalcTemplateGUID.ToString() + "'," + ((int)op.m_op).ToString() + ",'" + op.guidNode.ToString() + "'," + op.customeVal.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + i.ToString() + ")";
                            cmd.ExecuteNonQuery();
                        }
                    }

                    

                    if ( node.CalcType == 17 ) {
                        // With CalcType 17 and a null formula nothing is written, because
                        // insertFormula returns false at once.
                        insertFormula ( formula, 0, cmd, AttParamCalcTemplateGUID );
                    }


                    // Levels are replaced as a whole: every row under the link row is deleted and
                    // PLNC is inserted again in array order.
                    cmd.CommandText = "DELETE paramvaluelevels WHERE ParentGUID = '" + AttParamCalcTemplateGUID.ToString() + "'";
                    cmd.ExecuteNonQuery();

                    int j = 0;
                    foreach ( ParamLevelNode node1 in PLNC ) {
                        j++;
                        cmd.CommandText = "INSERT INTO paramvaluelevels(GUID, ParentGUID, FromValue, ToValue, Value) VALUES(newid(),'" + AttParamCalcTemplateGUID.ToString() + "'," + node1.FromValue.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + node1.ToValue.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + node1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")";
                        cmd.ExecuteNonQuery();
                    }
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }
            }
            else {
                // The Oracle branch rewrites the operator list whatever the CalcType is, and
                // stores no formula tree.
                OracleCommand cmd = new OracleCommand("", (OracleConnection)BaseClass.GetConnection());
                try {
                    cmd.CommandText = "UPDATE AttendanceParam SET Name = :Name, ShortName = :ShortName, Code = :Code, LatinName = :LatinName, LatinShortName = :LatinShortName" +
                        ", ValueType = " + node.ValueType.ToString() + ",Visible = " + node.m_Visible.ToString() + ",Around = " + node.m_Around.ToString() + ",AroundType = " + node.m_AroundType.ToString() + ",CalcToNow = " + node.m_CalcToNow.ToString()
                        + " WHERE GUID = '" + DataAccess.BaseClass.GetOracleString(node.guidNode) + "'";
                    AddNodeTextParams ( cmd, node );
                 
                    cmd.ExecuteNonQuery();
                    cmd.Parameters.Clear ();

                    Guid AttParamCalcTemplateGUID = Guid.Empty;
                    cmd.CommandText = "select GUID from AttParamCalcTemplate WHERE AttParamGUID = '" + DataAccess.BaseClass.GetOracleString(node.guidNode) + "' AND CalcTemplateGUID = '" + DataAccess.BaseClass.GetOracleString(CalcTemplate) + "'";
                    OracleDataReader sdr = cmd.ExecuteReader();
                    if ( sdr.Read() ) {
                        AttParamCalcTemplateGUID = new Guid ( (byte[])sdr.GetValue(0) );
                    }
                    sdr.Close ();

                    if ( AttParamCalcTemplateGUID != Guid.Empty ) {
                        cmd.CommandText = "UPDATE AttParamCalcTemplate SET CalcType = " + node.CalcType.ToString()
                            + ",CondParam = '" + DataAccess.BaseClass.GetOracleString(node.m_CondParam) + "',CondType = " + node.m_CondType.ToString() + ",DependOnTimeState = '" + DataAccess.BaseClass.GetOracleString(node.m_DependOnTimeState) + "',LenientMinutes = " + node.m_Lenient.ToString() + ",CondStyle = " + node.m_CondStyle.ToString()
                            + ",CondDayCount = " + node.m_CondDayCount.ToString() + ",Maximum = " + node.m_Maximum.ToString() + ",Accumulative = " + node.m_Accumulative.ToString() + ",AccumYearly = " + node.m_AccumYearly.ToString() + ",Nigative = " + node.m_Nigative.ToString()
                            + ",ArroundParam = '" + DataAccess.BaseClass.GetOracleString(node.m_ArroundParam) + "',Type = " + node.Type.ToString()
                            + ",LenientCount = " + node.m_LenientCount.ToString() + " WHERE GUID = '" + DataAccess.BaseClass.GetOracleString(AttParamCalcTemplateGUID) +"'";

                        cmd.ExecuteNonQuery();
                    }
                    else {
                        AttParamCalcTemplateGUID = Guid.NewGuid();

                        cmd.CommandText = "INSERT INTO AttParamCalcTemplate(GUID, AttParamGUID, CalcTemplateGUID, ExistTimeState, NotExistTimeState, CalcType, CondParam, CondType, DependOnTimeState, LenientMinutes, CondStyle, CondDayCount, Maximum, Accumulative, AccumYearly, Nigative, ArroundParam, Type, LenientCount) VALUES('" +
                                                DataAccess.BaseClass.GetOracleString(AttParamCalcTemplateGUID) + "','" + DataAccess.BaseClass.GetOracleString(node.guidNode) + "','" + DataAccess.BaseClass.GetOracleString(CalcTemplate) + "'" + 
                                                ",0,0," + node.CalcType.ToString() + ",'" + DataAccess.BaseClass.GetOracleString(node.m_CondParam) + "'," + node.m_CondType.ToString() + ",'" + DataAccess.BaseClass.GetOracleString(node.m_DependOnTimeState) + "'," +
                                                node.m_Lenient.ToString() + "," + node.m_CondStyle.ToString() + "," + node.m_CondDayCount.ToString() + "," + node.m_Maximum.ToString() + "," +
                                                node.m_Accumulative.ToString() + "," + node.m_AccumYearly.ToString() + "," + node.m_Nigative.ToString() + ",'" + DataAccess.BaseClass.GetOracleString (node.m_ArroundParam) + "'," + node.Type.ToString() + "," + node.m_LenientCount.ToString() + ")";
                        cmd.ExecuteNonQuery();
                    }

                    cmd.CommandText = "DELETE AttParamCalculated WHERE ParentGUID = '" + DataAccess.BaseClass.GetOracleString(AttParamCalcTemplateGUID) + "'";
                    cmd.ExecuteNonQuery();

                    int i = 0;
                    foreach ( OperatorParam op in ops ) {
                        i++;
                        cmd.CommandText = "INSERT INTO AttParamCalculated(GUID, ParentGUID, Operator, AttParamGUID, Value, Number) VALUES(newid(),'" + DataAccess.BaseClass.GetOracleString(AttParamCalcTemplateGUID) + "'," + ((int)op.m_op).ToString() + ",'" + op.guidNode.ToString() + "'," + op.customeVal.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + i.ToString() + ")";
                        cmd.ExecuteNonQuery();
                    }

                    cmd.CommandText = "DELETE paramvaluelevels WHERE ParentGUID = '" + DataAccess.BaseClass.GetOracleString(AttParamCalcTemplateGUID) + "'";
                    cmd.ExecuteNonQuery();

                    i = 0;
                    foreach ( ParamLevelNode node1 in PLNC ) {
                        i++;
                        cmd.CommandText = "INSERT INTO paramvaluelevels(GUID, ParentGUID, FromValue, ToValue, Value) VALUES(newid(),'" + DataAccess.BaseClass.GetOracleString(AttParamCalcTemplateGUID) + "'," + node1.FromValue.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + node1.ToValue.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + node1.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")";
                        cmd.ExecuteNonQuery();
                    }
                }
                catch ( OracleException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Deletes the row with GUID g from the table named TableName inside a local transaction.
        /// The table name goes into the SQL text as given, so it must name a real table with a GUID
        /// column. Rows elsewhere that refer to g are not touched here.
        /// </summary>
        public static void Delete(string TableName,Guid g)
        {
            if ( m_DataType == DataBaseType.SQLServer ) {

                SqlTransaction Mytrans = ((SqlConnection)BaseClass.GetConnection()).BeginTransaction();
                string sqlqu = "DELETE " + TableName + " ";
                sqlqu += "WHERE  GUID ='" + g.ToString() + "'";
                SqlCommand cmd = new SqlCommand(sqlqu, (SqlConnection)BaseClass.GetConnection());
                cmd.Transaction = Mytrans;

                try {
                    cmd.ExecuteNonQuery();
                }
                catch ( SqlException ex ) {
                    Mytrans.Rollback();
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }


                // Commit runs after the finally block has disposed the command. It is reached only
                // when no exception was thrown, since the catch rolls back and rethrows.
                Mytrans.Commit();

            }
            else {
                OracleTransaction Mytrans = ((OracleConnection)BaseClass.GetConnection()).BeginTransaction();
                string sqlqu = "DELETE " + TableName + " ";
                sqlqu += "WHERE  GUID ='" + g.ToString() + "'";
                OracleCommand cmd = new OracleCommand(sqlqu, (OracleConnection)BaseClass.GetConnection());
                cmd.Transaction = Mytrans;
                try {
                    cmd.ExecuteNonQuery();
                }
                catch ( OracleException ex ) {
                    Mytrans.Rollback();
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                Mytrans.Commit();
            }
        }

        /// <summary>
        /// Loads a parameter with all of its settings for one calculation template. When g matches
        /// nothing, the result is a default node with guidNode Guid.Empty rather than null.
        /// </summary>
        public static AttendanceParamNode GetRec(Guid g, Guid CalcTemplateGUID) {
            if ( m_DataType == DataBaseType.SQLServer ) {

	            AttendanceParamNode att = new AttendanceParamNode();

                SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.Text;
                // The LEFT JOIN returns the parameter even without a link row for this template.
                // Each NULL setting below then falls back to the value set in its else branch, and
                // CalcType -1 tells callers that there are no settings.
                cmd.CommandText =
                
                " SELECT ap.guid " +
                ",Code, Name, LatinName, ShortName, LatinShortName, Type, ValueType, CalcType" +
                ", Visible, Around, AroundType, CalcToNow, CondParam, CondType, DependOnTimeState, LenientMinutes, " +
                "CondStyle, CondDayCount, Maximum, Accumulative, AccumYearly, Nigative" +
			      ",ArroundParam, LenientCount, Options " +
                "FROM AttendanceParam AS ap LEFT JOIN AttParamCalcTemplate AS apct ON apct.AttParamGUID = ap.GUID AND CalcTemplateGUID = '" + CalcTemplateGUID.ToString() + "'" +
                " WHERE ap.GUID = '" + g.ToString() + "'";

                try {
                    SqlDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        att.guidNode = sdr.GetGuid ( 0 );
                        att.codeNode = sdr.GetString ( 1 );
                        att.nameNode = sdr.GetString ( 2 );
                        att.latinNameNode = sdr.GetString ( 3 );
                        att.shortNameNode = sdr.GetString ( 4 );
                        att.latinSHortNameNode = sdr.GetString ( 5 );
						
						if ( !sdr.IsDBNull ( 6 ) )
							att.Type = sdr.GetInt32 ( 6 );
						else
							att.CalcType = 0;

                        att.ValueType = sdr.GetInt32 ( 7 );

                        if ( !sdr.IsDBNull ( 8 ) )
                            att.CalcType = sdr.GetInt32 ( 8 );
                        else
                            att.CalcType = -1;

                        if ( !sdr.IsDBNull ( 9 ) )
                            att.m_Visible = sdr.GetInt32 ( 9 );
                        else
                            att.m_Visible = 0;

                        if ( !sdr.IsDBNull ( 10 ) )
                            att.m_Around = sdr.GetInt32 ( 10 );
                        else
                            att.m_Around = (int) ( Around.Arround0_1 );

                        if ( !sdr.IsDBNull ( 11 ) )
                            att.m_AroundType = sdr.GetInt32 ( 11 );
                        else
                            att.m_AroundType = (int) ( AroundType.Non );

                        if ( !sdr.IsDBNull ( 12 ) )
                            att.m_CalcToNow = sdr.GetInt32 ( 12 );
                        else
                            att.m_CalcToNow = 1;

                        if ( !sdr.IsDBNull ( 13 ) )
                            att.m_CondParam = sdr.GetGuid ( 13 );
                        else
                            att.m_CondParam = Guid.Empty;

                        if ( !sdr.IsDBNull ( 14 ) )
                            att.m_CondType = sdr.GetInt32 ( 14 );
                        else
                            att.m_CondType = -1;

                        if ( !sdr.IsDBNull ( 15 ) )
                            att.m_DependOnTimeState = sdr.GetGuid ( 15 );
                        else
                            att.m_DependOnTimeState = Guid.Empty;

                        if ( !sdr.IsDBNull ( 16 ) )
                            att.m_Lenient = sdr.GetInt32 ( 16 );
                        else
                            att.m_Lenient = 0;

                        if ( !sdr.IsDBNull ( 17 ) )
                            att.m_CondStyle = sdr.GetInt32 ( 17 );
                        else
                            att.m_CondStyle = 0;

                        // A NULL CondDayCount becomes 0 here, while a new node starts at 1.
                        if ( !sdr.IsDBNull ( 18 ) )
                            att.m_CondDayCount = sdr.GetInt32 ( 18 );
                        else
                            att.m_CondDayCount = 0;

                        if ( !sdr.IsDBNull ( 19 ) )
                            att.m_Maximum = sdr.GetInt32 ( 19 );
                        else
                            att.m_Maximum = 0;

                        if ( !sdr.IsDBNull ( 20 ) )
                            att.m_Accumulative = sdr.GetInt32 ( 20 );
                        else
                            att.m_Accumulative = 0;

                        if ( !sdr.IsDBNull ( 21 ) )
                            att.m_AccumYearly = sdr.GetInt32 ( 21 );
                        else
                            att.m_AccumYearly = 0;

                        if ( !sdr.IsDBNull ( 22 ) )
                            att.m_Nigative = sdr.GetInt32 ( 22 );
                        else
                            att.m_Nigative = 0;

                        if ( !sdr.IsDBNull ( 23 ) )
                            att.m_ArroundParam = sdr.GetGuid ( 23 );
                        else
                            att.m_ArroundParam = Guid.Empty;

                        if ( !sdr.IsDBNull ( 24 ) )
                            att.m_LenientCount =  sdr.GetInt32 ( 24 );
                        else
                            att.m_LenientCount = 0;

                        // Options is read as a 64-bit integer to match the long m_Options field.
                        if ( !sdr.IsDBNull ( 25 ) )
                            att.m_Options = sdr.GetInt64 ( 25 );
                        else
                            att.m_Options = 0;
                    }

                    sdr.Close ();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return att;
            }
            else {
	            AttendanceParamNode att = new AttendanceParamNode();

                OracleCommand cmd = new OracleCommand("", (OracleConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.Text;
                // The Oracle query uses an inner join, so without a link row for this template
                // nothing is read and the default node comes back. Options is not selected in this
                // branch.
                cmd.CommandText = "SELECT ap.guid ,Code, Name, LatinName, ShortName, LatinShortName, Type, ValueType, CalcType" +
                ", Visible, Around, AroundType, CalcToNow, CondParam, CondType, DependOnTimeState, LenientMinutes, " + 
                "CondStyle, CondDayCount, Maximum, Accumulative, AccumYearly, Nigative, ArroundParam, LenientCount " +
                "FROM AttendanceParam ap, AttParamCalcTemplate  apct where CalcTemplateGUID = '" + DataAccess.BaseClass.GetOracleString(CalcTemplateGUID) + "'" +                
                " and ap.GUID = '" + DataAccess.BaseClass.GetOracleString(g) + "'and apct.AttParamGUID = ap.GUID ";

                try {
                    OracleDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
				        att.guidNode = new Guid ((byte[])sdr.GetValue ( 0 ));
			            att.codeNode = sdr.GetString ( 1 );
			            att.nameNode = sdr.GetString ( 2 );
			            att.latinNameNode = sdr.GetString ( 3 );
			            att.shortNameNode = sdr.GetString ( 4 );
			            att.latinSHortNameNode = sdr.GetString ( 5 );
			            att.Type = sdr.GetInt32 ( 6 );
                        att.ValueType = sdr.GetInt32 ( 7 );

                        if ( !sdr.IsDBNull ( 8 ) )
                            att.CalcType = sdr.GetInt32 ( 8 );
                        else
				            att.CalcType = -1;

                        if ( !sdr.IsDBNull ( 9 ) )
                            att.m_Visible = sdr.GetInt32 ( 9 );
                        else
                            att.m_Visible = 0;

                        if ( !sdr.IsDBNull ( 10 ) )
                            att.m_Around = sdr.GetInt32 ( 10 );
                        else
                            att.m_Around = (int) ( Around.Arround0_1 );

                        if ( !sdr.IsDBNull ( 11 ) )
                            att.m_AroundType = sdr.GetInt32 ( 11 );
                        else
                            att.m_AroundType = (int) ( AroundType.Non );

                        if ( !sdr.IsDBNull ( 12 ) )
                            att.m_CalcToNow = sdr.GetInt32 ( 12 );
                        else
                            att.m_CalcToNow = 1;

                        if ( !sdr.IsDBNull ( 13 ) )
                            att.m_CondParam = new Guid((byte[])sdr.GetValue ( 13 ));
                        else
                            att.m_CondParam = Guid.Empty;

                        if ( !sdr.IsDBNull ( 14 ) )
                            att.m_CondType = sdr.GetInt32 ( 14 );
                        else
                            att.m_CondType = -1;

                        if ( !sdr.IsDBNull ( 15 ) )
                            att.m_DependOnTimeState = new Guid ( (byte[])sdr.GetValue(15) );
                        else
                            att.m_DependOnTimeState = Guid.Empty;

                        if ( !sdr.IsDBNull ( 16 ) )
                            att.m_Lenient = sdr.GetInt32 ( 16 );
                        else
                            att.m_Lenient = 0;

                       if ( !sdr.IsDBNull ( 17 ) )
                            att.m_CondStyle = sdr.GetInt32 ( 17 );
                        else
                            att.m_CondStyle = 0;

                       if ( !sdr.IsDBNull ( 18 ) )
                            att.m_CondDayCount = sdr.GetInt32 ( 18 );
                        else
                            att.m_CondDayCount = 0;

                       if ( !sdr.IsDBNull ( 19 ) )
                            att.m_Maximum = sdr.GetInt32 ( 19 );
                        else
                            att.m_Maximum = 0;

                       if ( !sdr.IsDBNull ( 20 ) )
                            att.m_Accumulative = sdr.GetInt32 ( 20 );
                        else
                            att.m_Accumulative = 0;

                       if ( !sdr.IsDBNull ( 21 ) )
                            att.m_AccumYearly = sdr.GetInt32 ( 21 );
                        else
                            att.m_AccumYearly = 0;

                       if ( !sdr.IsDBNull ( 22 ) )
                            att.m_Nigative = sdr.GetInt32 ( 22 );
                        else
                            att.m_Nigative = 0;

                       if(!sdr.IsDBNull(23))
                         att.m_ArroundParam = new Guid((byte[])sdr.GetValue(23));
                       else
                         
                             att.m_ArroundParam = Guid.Empty;

                       if ( !sdr.IsDBNull ( 24 ) )
                           att.m_LenientCount = sdr.GetInt32 ( 24 );
                       else
                           att.m_LenientCount = 0;
                    }
                    sdr.Close ();
                }
                catch ( OracleException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return att;
            }
        }

        /// <summary>
        /// Reads the operator rows stored directly under this parameter's link row for the
        /// template, in Number order. Code and names come from whichever of AttendanceParam or
        /// GlobalParam holds the referenced GUID, and a reference found in neither gets empty
        /// strings. Other databases get an empty collection.
        /// </summary>
        public static OperatorParamCollection GetOperators(Guid g, Guid CalcTemplateGUID) {
            OperatorParamCollection oCol = new OperatorParamCollection();

            if ( m_DataType == DataBaseType.SQLServer ) {
                SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "select d.Operator, d.AttParamGUID, d.Value, a.Code, a.Name, a.LatinName ";
                cmd.CommandText += "from AttParamCalculated AS d ";
                cmd.CommandText += "INNER JOIN AttParamCalcTemplate AS apct ON apct.GUID = d.ParentGUID ";
                cmd.CommandText += "LEFT JOIN (select guid, code, Name, LatinName from AttendanceParam union select guid, code, Name, LatinName from GlobalParam) AS a on a.GUID = d.AttParamGUID ";
                cmd.CommandText += "WHERE apct.AttParamGUID = '" + g.ToString() + "' AND apct.CalcTemplateGUID = '" + CalcTemplateGUID.ToString() + "' ORDER By d.Number";

                try {
                    SqlDataReader sdr = cmd.ExecuteReader();
                    while ( sdr.Read() ) {
                        OperatorParam op = new OperatorParam ();

                        // Only Operator, AttParamGUID, Value and the names are read. Type and
                        // nested lists are not, so formula items stored under the link row come
                        // back as a flat list.
                        op.m_op = (Operators)sdr.GetInt32 ( 0 );
                        op.guidNode = sdr.GetGuid ( 1 );
                        op.customeVal = sdr.GetDouble ( 2 );

                        if ( !sdr.IsDBNull ( 3 ) ) {
                            op.codeNode = sdr.GetString ( 3 );
                            op.nameNode = sdr.GetString ( 4 );
                            op.latinNameNode = sdr.GetString ( 5 );
                        }
                        else {
                            op.codeNode = "";
                            op.nameNode = "";
                            op.latinNameNode = "";
                        }

                        oCol.AddNode ( op );
                    }
                    sdr.Close ();
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    cmd.Dispose();
                }

                return oCol;
            }

            return oCol;
        }

        /// <summary>
        /// Reads every operation row that fnGetOperationsOfParam returns for the parameter and
        /// template, with its Level from that function and display names from AttendanceParam or
        /// GlobalParam. FillFormula uses Level 0 to find the top list, and the ParentGUID and
        /// FormulaType columns to rebuild the rest. It runs on SqlClient whatever m_DataType says.
        /// </summary>
        public static DataTable GetFormulaOperators ( Guid g, Guid CalcTemplateGUID ) {
            // SQL SERVER
            SqlDataAdapter da = new SqlDataAdapter("", (SqlConnection)BaseClass.GetConnection());
            da.SelectCommand.CommandType = CommandType.Text;

            da.SelectCommand.CommandText = "select f.Level, d.Number, d.GUID, d.ParentGUID, d.Operator, d.AttParamGUID, d.Value, d.Type, d.FormulaType, atp.Name, atp.LatinName ";
            da.SelectCommand.CommandText += "from AttParamCalculated AS d ";
            da.SelectCommand.CommandText += "INNER JOIN dbo.[fnGetOperationsOfParam]('" + g.ToString() + "', '" + CalcTemplateGUID.ToString () + "') as f on f.GUID = d.GUID ";
            da.SelectCommand.CommandText += "LEFT JOIN (select guid, code, Name, LatinName from AttendanceParam union select guid, code, Name, LatinName from GlobalParam) as atp on atp.GUID = d.AttParamGUID ";
            da.SelectCommand.CommandText += "ORDER By d.Number";

            try {
                DataTable res = new DataTable();
                da.Fill( res );
                return res;
            }
            catch ( SqlException ex ) {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the value levels of a parameter in one template, ascending by FromValue. A
        /// SqlException and any database other than SQL Server both give null instead of a table,
        /// so callers must check.
        /// </summary>
        public static DataTable GetValueLevels(Guid g,Guid CalcTemplateGUID) {
            if ( m_DataType == DataBaseType.SQLServer ) {
                SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.Text;
                string sql = "SELECT L.*FROM paramvaluelevels AS L "+
                    "INNER JOIN AttParamCalcTemplate AS apct ON apct.GUID = L.ParentGUID "+
                    "INNER JOIN CalcTemplate AS ct ON ct.GUID = apct.CalcTemplateGUID " +
                    "INNER JOIN AttendanceParam AS ap on ap.GUID = apct.AttParamGUID " +
                    "where ap.GUID = '" + g.ToString() + "' AND ct.GUID = '" + CalcTemplateGUID.ToString() + "' " +
                    "ORDER BY FromValue";
                cmd.CommandText = sql;
                try {
                    SqlDataAdapter daParam = new SqlDataAdapter(cmd);
                    DataTable dt = new DataTable();


                    daParam.Fill(dt);
                    return dt;
                }
                catch ( SqlException ) {
                    return null;
                }
            }
            else {
                return null;
            }
        }

        /// <summary>
        /// The day of the date is sent as a typed parameter, so culture and server date format do
        /// not matter. A missing row gives 0.
        /// </summary>
        public static double GetDayEmpAttendanceParamValue(Guid empGUID, Guid attendanceParamGUID, DateTime date) {
            if ( m_DataType == DataBaseType.SQLServer ) {
                SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.Text;
                string sql = "SELECT Value FROM EmpCustomParamDaily where EmpGUID = '" + empGUID.ToString() + "' AND ParamGUID = '" +attendanceParamGUID.ToString()+"' AND Date = @Date ";
                cmd.CommandText = sql;
                cmd.Parameters.Add("@Date", SqlDbType.DateTime).Value = date.Date;
                try {

                    SqlDataAdapter n = new SqlDataAdapter(cmd);
                    DataTable dt = new DataTable();

                    n.Fill(dt);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // This unboxing cast needs the Value column to hold a float, which arrives
                        // as a double. Only the first row is read if several exist for the day.
                        return (double)dt.Rows[0]["Value"];
                    }
                    return 0;
                   
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
            }
            else {
                return 0;
            }
        }

        /// <summary>
        /// Returns the native name of the parameter, or an empty string when nothing matches. Code
        /// and LatinName are selected but not read.
        /// </summary>
        public static string GetParamName(Guid g) {
            string res = "";

            if ( m_DataType == DataBaseType.SQLServer ) {
                SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.Text;

                cmd.CommandText = "select Name, LatinName, Code from AttendanceParam WHERE GUID = '" + g.ToString() + "'";

                SqlDataReader r=null;
                try {
                    r = cmd.ExecuteReader();
                    if ( r.Read() ) {
                       res = r.GetString ( 0 );
                    }
                }
                catch ( SqlException ex ) {
                    throw ex;
                }
                finally {
                    r.Close();
                }
            }
            else {
                return "";
            }

            return res;
        }

        /// <summary>
        /// Swaps the Code values of two parameters with two updates on one command. Any exception
        /// in either update is swallowed, so the method returns true in every case, and if the
        /// second update fails the first stays applied.
        /// </summary>
        public static bool SwapParamSortCode ( Guid pGUID1, string pCode1, Guid pGUID2, string pCode2 ) {
            SqlCommand cmd = new SqlCommand ( "", (SqlConnection) BaseClass.GetConnection () );
            cmd.CommandType = CommandType.Text;
            try {
                cmd.CommandText = "Update AttendanceParam set Code = @pCode2 WHERE GUID = @pGUID1";
                cmd.Parameters.Clear ();
                cmd.Parameters.Add ( new SqlParameter ( "@pGUID1", pGUID1 ) );
                cmd.Parameters.Add ( new SqlParameter ( "@pCode2", pCode2 ) );
                cmd.ExecuteNonQuery ();

                cmd.CommandText = "Update AttendanceParam set Code = @pCode1 WHERE GUID = @pGUID2";
                cmd.Parameters.Add ( new SqlParameter ( "@pGUID2", pGUID2 ) );
                cmd.Parameters.Add ( new SqlParameter ( "@pCode1", pCode1 ) );
                cmd.ExecuteNonQuery ();

                cmd.Parameters.Clear ();
            }
            catch {
            }

            return true;
        }

        /// <summary>
        /// Stores one monthly result row through the insert procedure, taking the GUID, month,
        /// employee, parameter and value from the DataRow columns named in DbConst.Fields. It runs
        /// in a named read-committed transaction, and any exception rolls back under that name and
        /// is rethrown. Returns the row's GUID, or Guid.Empty for other databases.
        /// </summary>
        public static Guid InsertMonthEmpAttendanceParam (System.Data.DataRow r)
        {
            if ( m_DataType == DataBaseType.SQLServer )
            {
                SqlConnection conn = (SqlConnection) BaseClass.GetConnection();
                SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.PrcMonthEmpAttendanceParam_Insert, conn );

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add( DbConst.Param.GUID, SqlDbType.UniqueIdentifier ).Value = r[DbConst.Fields.FldGUID];
                cmd.Parameters.Add( DbConst.Param.MonthGUID, SqlDbType.UniqueIdentifier ).Value = r[DbConst.Fields.FldMonthGUID];
                cmd.Parameters.Add( DbConst.Param.EmpGUID, SqlDbType.UniqueIdentifier ).Value = r[DbConst.Fields.FldEmpGUID];
                cmd.Parameters.Add( DbConst.Param.AttendanceParamGUID, SqlDbType.UniqueIdentifier ).Value = r[DbConst.Fields.FldAttendanceParamGUID];
                cmd.Parameters.Add( DbConst.Param.Value, SqlDbType.Float ).Value = r[DbConst.Fields.FldValue];

                SqlTransaction trans = conn.BeginTransaction ( IsolationLevel.ReadCommitted, DbConst.Trans.InsertMonthEmpAttendanceParam );
                cmd.Transaction = trans;

                try
                {
                    cmd.ExecuteNonQuery ();
                    trans.Commit ();

                    // The GUID returned is the one the caller put in the row, not one generated by
                    // the procedure.
                    return (Guid) r[DbConst.Fields.FldGUID];
                }
                catch ( Exception exp )
                {
                    trans.Rollback ( DbConst.Trans.InsertMonthEmpAttendanceParam );

                    throw exp;
                }
            }
            
            return Guid.Empty;            
        }

        //HRMS
        public static Guid InsertDayEmpAttendanceParam(System.Data.DataRow r)
        {
            // Same flow as InsertMonthEmpAttendanceParam, for a daily result row keyed by date
            // instead of month.
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection conn = (SqlConnection)BaseClass.GetConnection();
                SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.PrcDayEmpAttendanceParam_Insert, conn);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldGUID];
                cmd.Parameters.Add(DbConst.Param.EmpGUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldEmpGUID];
                cmd.Parameters.Add(DbConst.Param.AttendanceParamGUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldAttendanceParamGUID];
                // The date is rebuilt as midnight of its day, so values at 14:30 and at 08:00 on
                // the same day are both stored at 00:00. That is the form the range deletes below
                // compare against.
                cmd.Parameters.Add(DbConst.Param.Date, SqlDbType.DateTime).Value = new DateTime(((DateTime)r[DbConst.Fields.FldDate]).Year, ((DateTime)r[DbConst.Fields.FldDate]).Month, ((DateTime)r[DbConst.Fields.FldDate]).Day, 0, 0, 0);
                cmd.Parameters.Add(DbConst.Param.Value, SqlDbType.Float).Value = r[DbConst.Fields.FldValue];

                SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.InsertDayEmpAttendanceParam);
                cmd.Transaction = trans;

                try
                {
                    cmd.ExecuteNonQuery();
                    trans.Commit();

                    return (Guid)r[DbConst.Fields.FldGUID];
                }
                catch (Exception exp)
                {
                    trans.Rollback(DbConst.Trans.InsertDayEmpAttendanceParam);

                    throw exp;
                }
            }

            return Guid.Empty;
        }

        //HRMS
        public static bool DeleteEmpAttendanceParam (Guid EmpGUID, Guid MonthGUID)
        {
            // Removes every monthly result row of one employee and month through the DeleteAll
            // procedure, in a named transaction. Returns true on success and false for other
            // databases, and rethrows any exception after rolling back.
            if ( m_DataType == DataBaseType.SQLServer )
            {
                SqlConnection conn = (SqlConnection) BaseClass.GetConnection();
                SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.prcMonthEmpAttendanceParam_DeleteAll, conn );

                cmd.CommandType = CommandType.StoredProcedure;
 
                cmd.Parameters.Add( DbConst.Param.EmpGUID, SqlDbType.UniqueIdentifier ).Value = EmpGUID;
                cmd.Parameters.Add( DbConst.Param.MonthGUID, SqlDbType.UniqueIdentifier ).Value = MonthGUID;

                SqlTransaction trans = conn.BeginTransaction ( IsolationLevel.ReadCommitted, DbConst.Trans.MonthEmpAttendanceParam_DeleteAll );
                cmd.Transaction = trans;

                try
                {
                    cmd.ExecuteNonQuery ();
                    trans.Commit ();

                    return true;
                }
                catch ( Exception exp )
                {
                    trans.Rollback ( DbConst.Trans.MonthEmpAttendanceParam_DeleteAll );

                    throw exp;
                }
            }
            
            return false;
        }

        //HRMS
        public static bool DeleteMonthAttParamResult ( Guid monthGUID )
        {
            // Removes the monthly results of every employee for one month, in a named transaction.
            if ( m_DataType == DataBaseType.SQLServer )
            {
                SqlConnection conn = (SqlConnection) BaseClass.GetConnection();
                SqlCommand cmd = new SqlCommand("DELETE MonthEmpAttendanceParam WHERE MonthGUID = '"+monthGUID.ToString() + "'", conn);

                cmd.CommandType = CommandType.Text;

                SqlTransaction trans = conn.BeginTransaction ( IsolationLevel.ReadCommitted, DbConst.Trans.MonthEmpAttendanceParam_DeleteAll );
                cmd.Transaction = trans;

                try
                {
                    cmd.ExecuteNonQuery ();
                    trans.Commit ();

                    return true;
                }
                catch ( Exception exp )
                {
                    trans.Rollback ( DbConst.Trans.MonthEmpAttendanceParam_DeleteAll );

                    throw exp;
                }
            }

            return false;
        }

		// HRMS
        public static bool DeleteMonthLoanInstallment(Guid monthGUID)
        {
            // Removes every loan installment booked in the month, using the same transaction name
            // as the result deletes.
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection conn = (SqlConnection)BaseClass.GetConnection();
                SqlCommand cmd = new SqlCommand("DELETE LoanInstallment WHERE MonthGUID = '" + monthGUID.ToString() + "'", conn);

                cmd.CommandType = CommandType.Text;

                SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.MonthEmpAttendanceParam_DeleteAll);
                cmd.Transaction = trans;

                try
                {
                    cmd.ExecuteNonQuery();
                    trans.Commit();

                    return true;
                }
                catch (Exception exp)
                {
                    trans.Rollback(DbConst.Trans.MonthEmpAttendanceParam_DeleteAll);

                    throw exp;
                }
            }

            return false;
        }

        //HRMS
        public static bool DeleteDaysAttParamResult(DateTime startDate, DateTime endDate)
        {
            // Removes the daily results of every employee whose Date lies between the two days,
            // both included. Both bounds are cut to midnight and daily rows are stored at
            // midnight, so a call ending at 17:00 still removes that last day's rows. No explicit
            // transaction is used.
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection conn = (SqlConnection)BaseClass.GetConnection();
                SqlCommand cmd = new SqlCommand("DELETE DayEmpAttendanceParam WHERE Date Between @StartDate AND @EndDate", conn);

                cmd.CommandType = CommandType.Text;

                cmd.Parameters.AddWithValue("@StartDate", startDate.Date);
                cmd.Parameters.AddWithValue("@EndDate", endDate.Date);

                try
                {
                    cmd.ExecuteNonQuery();


                    return true;
                }
                catch (Exception exp)
                {
                    throw exp;
                }
            }

            return false;
        }

        //HRMS
        public static bool DeleteMonthAttParamResult(Guid monthGUID, Guid EmpGUID)
        {
            // Removes one employee's monthly results for one month, with both GUIDs sent as
            // parameters, in a named transaction.
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection conn = (SqlConnection)BaseClass.GetConnection();
                SqlCommand cmd = new SqlCommand("DELETE MonthEmpAttendanceParam WHERE MonthGUID = @MonthGUID and EmpGUID = @EmpGUID", conn);

                cmd.CommandType = CommandType.Text;

                cmd.Parameters.AddWithValue("@MonthGUID", monthGUID);
                cmd.Parameters.AddWithValue("@EmpGUID", EmpGUID);

                SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.MonthEmpAttendanceParam_DeleteAll);
                cmd.Transaction = trans;

                try
                {
                    cmd.ExecuteNonQuery();
                    trans.Commit();

                    return true;
                }
                catch (Exception exp)
                {
                    trans.Rollback(DbConst.Trans.MonthEmpAttendanceParam_DeleteAll);

                    throw exp;
                }
            }

            return false;
        }

		// HRMS
        public static bool DeleteMonthLoanInstallment(Guid monthGUID, Guid EmpGUID)
        {
            // The employee comes from the Loan each installment belongs to, which is why the join
            // is needed. This overload does not check m_DataType.
            SqlConnection conn = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmd = new SqlCommand(
                "DELETE LoanInstallment FROM LoanInstallment as li inner join Loan as l on l.GUID = li.LoanGUID WHERE MonthGUID = @MonthGUID AND EmpGUID = @EmpGUID",
                conn
            );

            cmd.CommandType = CommandType.Text;

            cmd.Parameters.AddWithValue("@MonthGUID", monthGUID);
            cmd.Parameters.AddWithValue("@EmpGUID", EmpGUID);

            SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.MonthEmpAttendanceParam_DeleteAll);
            cmd.Transaction = trans;

            try
            {
                cmd.ExecuteNonQuery();
                trans.Commit();

                return true;
            }
            catch (Exception exp)
            {
                trans.Rollback(DbConst.Trans.MonthEmpAttendanceParam_DeleteAll);

                throw exp;
            }
        }

        //HRMS
        public static bool DeleteDaysAttParamResult(DateTime startDate, DateTime endDate, Guid EmpGUID)
        {
            // Removes one employee's daily results in the range. Unlike the overload above, the
            // bounds keep their time of day: a startDate at 09:00 excludes that day's midnight
            // rows, while an endDate at 09:00 still includes them.
            SqlConnection conn = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmd = new SqlCommand("DELETE DayEmpAttendanceParam WHERE Date Between @StartDate AND @EndDate AND EmpGUID = @EmpGUID", conn);

            cmd.CommandType = CommandType.Text;

            cmd.Parameters.AddWithValue("@StartDate", startDate);
            cmd.Parameters.AddWithValue("@EndDate", endDate);
            cmd.Parameters.AddWithValue("@EmpGUID", EmpGUID);

            try
            {
                cmd.ExecuteNonQuery();


                return true;
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Returns every stored monthly result of one employee in one month as a table of parameter
        /// GUID and value. The table is empty when there are no results.
        /// </summary>
        public static DataTable GetMonthEmpAttendanceParam ( Guid monthGUID, Guid empGUID )
        {
            DataTable res = new DataTable();

            SqlDataAdapter da = new SqlDataAdapter("select AttendanceParamGUID, Value from MonthEmpAttendanceParam where empguid = @EmpGUID and MonthGUID = @MonthGUID", (SqlConnection)BaseClass.GetConnection());
            da.SelectCommand.Parameters.AddWithValue("@EmpGUID", empGUID);
            da.SelectCommand.Parameters.AddWithValue("@MonthGUID", monthGUID);
            da.Fill(res);

            return res;
        }

        /// <summary>
        /// Runs the report procedure for the month in a named transaction and returns the DataSet
        /// created at the start; ExecuteNonQuery reads no rows into it. Other databases get null.
        /// </summary>
        public static DataSet prcAttendanceParamReport ( Guid MonthGUID )
        {
            DataSet ds = new DataSet();

            if ( m_DataType == DataBaseType.SQLServer )
            {
                SqlConnection conn = (SqlConnection) BaseClass.GetConnection();
                SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.prc_AttendanceParamReport, conn );

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add ( DbConst.Param.MonthGUID, SqlDbType.UniqueIdentifier ).Value = MonthGUID;

                SqlTransaction trans = conn.BeginTransaction ( IsolationLevel.ReadCommitted, DbConst.Trans.AttendanceParam_Report );
                cmd.Transaction = trans;

                try
                {
                    cmd.ExecuteNonQuery ();
                    trans.Commit ();

                    return ds;
                }
                catch ( Exception exp )
                {
                    trans.Rollback ( DbConst.Trans.AttendanceParam_Report );

                    throw exp;
                }
            }
            
            return null;
        }

        #region Global Parameter

        /// <summary>
        /// Lists every stored global parameter value with the names of its parameter and of the
        /// department, class, job, month and template it applies to. The outer joins keep values
        /// that have none of these links, and isnull fills their names. Rows come ordered by Date,
        /// then Number.
        /// </summary>
        public static DataTable GetEmpGlobalParamList()
        {
            DataSet ds = new DataSet();
            SqlCommand cmd = new SqlCommand("\r" +
                "\nselect " +
                "\n\tgpv.*, " +
                "\n\tgp.Name, " +
                "\n\tgp.LatinName," +
                "\n\tisnull(css.Name, 0x00) as ClassName," +
                "\n\tisnull(css.LatinName, 0x00) as ClassLatinName," +
                "\n\tisnull(j.Name, 0x00) as JobName," +
                "\n\tisnull(j.LatinName, 0x00) as JobLatinName," +
                "\n\tisnull(d.Name, 0x00) as DeptName," +
                "\n\tisnull(d.LatinName, 0x00) as DeptLatinName," +
                "\n\tisnull(m.Name, 0x00) as MonthName," +
                "\n\tisnull(m.LatinName, 0x00) as MonthLatinName," +
                "\n\tisnull(ct.Name, 0x00) as CalcTemplateName," +
                "\n\tisnull(ct.LatinName, 0x00) as CalcTemplateLatinName" +
                "\nfrom " +
                "\n\tGlobalParamVal as gpv " +
                "\n\tinner join GlobalParam as gp on gp.GUID = gpv.GlobalParamGUID " +
                "\n\tleft outer join DepartmentHierarchy as d on gpv.DeptGUID = d.GUID" +
                "\n\tleft outer join Class as css on gpv.ClassGUID = css.GUID" +
                "\n\tleft outer join Jobs as j on gpv.JobGUID = j.GUID" +
                "\n\tleft outer join Month as m on gpv.MonthGUID = m.GUID" +
                "\n\tleft outer join CalcTemplate as ct on gpv.CalcTemplateGUID = ct.GUID" +
                "\n\torder by gpv.Date, gpv.Number" +
                "\n            ", (SqlConnection)BaseClass.GetConnection());

            cmd.CommandType = CommandType.Text;

            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            da.Fill(ds);

            return ds.Tables[0];
        }

        /// <summary>
        /// Adds a global parameter with a new GUID. INSERT ... SELECT without a column list fills
        /// GlobalParam by position, so its columns must be GUID followed by these seven values in
        /// this order.
        /// </summary>
        public static bool InsertGlobalParam(GlobalParamItem item)
        {
            SqlCommand cmd = new SqlCommand("INSERT INTO GlobalParam SELECT newid(), @Number, @Code, @Name, @LatinName, @Type, @ValueType, @Options", (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = CommandType.Text;
            
            cmd.Parameters.AddWithValue("@Number", item.m_Number);
            cmd.Parameters.AddWithValue("@Code", item.m_Code);
            cmd.Parameters.AddWithValue("@Name", item.m_Name);
            cmd.Parameters.AddWithValue("@LatinName", item.m_LatinName);
            cmd.Parameters.AddWithValue("@Type", item.m_Type);
            cmd.Parameters.AddWithValue("@ValueType", item.m_ValueType); 
            cmd.Parameters.AddWithValue("@Options", item.m_Options);

            try
            {
                cmd.ExecuteNonQuery();
                return true;
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }


        /// <summary>
        /// Overwrites every column of the global parameter whose GUID is item.m_GUID. Returns true
        /// on success; no row changes if the GUID is unknown.
        /// </summary>
        public static bool UpdateGlobalParam(GlobalParamItem item)
        {
            SqlCommand cmd = new SqlCommand("UPDATE GlobalParam set Number = @Number, Code = @Code, Name = @Name, LatinName = @LatinName, Type = @Type, ValueType = @ValueType, Options = @Options WHERE GUID = @GUID", (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = CommandType.Text;

            cmd.Parameters.AddWithValue("@GUID", item.m_GUID);
            cmd.Parameters.AddWithValue("@Number", item.m_Number);
            cmd.Parameters.AddWithValue("@Code", item.m_Code);
            cmd.Parameters.AddWithValue("@Name", item.m_Name);
            cmd.Parameters.AddWithValue("@LatinName", item.m_LatinName);
            cmd.Parameters.AddWithValue("@Type", item.m_Type);
            cmd.Parameters.AddWithValue("@ValueType", item.m_ValueType); 
            cmd.Parameters.AddWithValue("@Options", item.m_Options);

            try
            {
                cmd.ExecuteNonQuery();
                return true;
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Returns all global parameters ordered by Number, as the table named GlobalParam.
        /// </summary>
        public static DataTable GetGlobalParamList()
        {
            SqlDataAdapter da = new SqlDataAdapter();

            da.SelectCommand = new SqlCommand("SELECT * FROM GlobalParam ORDER BY Number", (SqlConnection)BaseClass.GetConnection());
            da.SelectCommand.CommandType = CommandType.Text;

            DataSet ds = new DataSet();
            da.Fill(ds, "GlobalParam");

            return ds.Tables["GlobalParam"];


        }

        /// <summary>
        /// Replaces the whole GlobalParamVal table with the rows of gbDataTable in one transaction.
        /// Every existing value is deleted, not only those of the given month or template, and each
        /// row is inserted again with a new GUID. Any exception rolls everything back, so the old
        /// values survive a failed save. Column values come from the DataTable rows, not from the
        /// GUID arguments.
        /// </summary>
        public static bool SaveGlobalParamTable(DataTable gbDataTable, Guid monthGUID, Guid DebtGUID, Guid JobGUID, Guid ClassGUID, Guid calcTemplateGUID)
        {
            int Number = 0;
            SqlTransaction Mytrans = ((SqlConnection)BaseClass.GetConnection()).BeginTransaction();

            SqlCommand cmd = new SqlCommand("DELETE GlobalParamVal", (SqlConnection)BaseClass.GetConnection());
            cmd.Transaction = Mytrans;
            try
            {
            cmd.ExecuteNonQuery();

            // INSERT ... SELECT without a column list fills GlobalParamVal by position, so the
            // eleven values must follow the table's column order.
            cmd.CommandText = "INSERT INTO GlobalParamVal select @GUID, @GlobalParamGUID, @Number, @Value, @Date, @MonthGUID, @DeptGUID, @JobGUID, @ClassGUID, @CalcTemplateGUID, @Notes";
            foreach (DataRow r in gbDataTable.Rows)
            {

                Guid GUID = System.Guid.NewGuid();

                Number++;
                // Parameters are cleared for each row because one command is reused for every
                // insert.
                cmd.Parameters.Clear();

                cmd.Parameters.AddWithValue("@GUID", GUID);
                cmd.Parameters.AddWithValue("@GlobalParamGUID", r["GlobalParamGUID"]);
                cmd.Parameters.AddWithValue("@Number", r["Number"]);
                cmd.Parameters.AddWithValue("@Value", r["Value"]);
                cmd.Parameters.AddWithValue("@Date", r["Date"]);
                cmd.Parameters.AddWithValue("@MonthGUID", r["MonthGUID"]);
                cmd.Parameters.AddWithValue("@DeptGUID", r["DeptGUID"]);
                cmd.Parameters.AddWithValue("@JobGUID", r["JobGUID"]);
                cmd.Parameters.AddWithValue("@ClassGUID", r["ClassGUID"]);
                cmd.Parameters.AddWithValue("@CalcTemplateGUID", r["CalcTemplateGUID"]);

                cmd.Parameters.AddWithValue("@Notes", r.IsNull("Notes") ? "" : r["Notes"]);
                cmd.ExecuteNonQuery();
            }

            Mytrans.Commit();
            }
            catch
            {
                Mytrans.Rollback();
                // throw with no operand rethrows the original exception with its stack trace.
                throw;
            }
            finally
            {
                cmd.Dispose();
                Mytrans.Dispose();
            }

            return true;
        }

        /// <summary>
        /// Copies a calculation template under a new name through prcCalcTemplate_CopyFrom and
        /// returns the GUID column of the first row it returns. An empty result throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static Guid CopyCalcTemplate(Guid calcTemplateGUID, string newName)
        {
            string cmdText = "prcCalcTemplate_CopyFrom";

            SqlCommand cmd = new SqlCommand(cmdText, (SqlConnection)BaseClass.GetConnection());

            cmd.Parameters.AddWithValue("@CalcTemplateGUID", calcTemplateGUID);
            cmd.Parameters.AddWithValue("@NewName", newName);

            cmd.CommandType = CommandType.StoredProcedure;

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            DataTable dt = new DataTable();

            da.Fill(dt);

            return (Guid)dt.Rows[0]["GUID"];
        }

        #endregion
    }
}
