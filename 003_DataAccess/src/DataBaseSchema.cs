/*
 * Loads database creation scripts from disk into the dataSchema field. FillAllSchema runs the load
 * in a fixed order (tables, indexes, types, views, triggers, stored procedures, functions, upgrade
 * scripts) and stops at the first step whose ResultCreate reports failure. Each step first
 * resolves a base folder, either from WindowsReg.GetDataScriptPath() or from appPath, plus the
 * provider folder chosen by m_DataType. It then reads a list file there. Except for indexes, it
 * loads each listed script from a subfolder and names it with GetObjectName. Results accumulate in
 * dataSchema, and nothing here clears it between calls.
 */
using System;
using System.IO;
using System.Collections.Generic;




namespace DataAccess
{
    /// <summary>
    /// Script loader whose folder layout depends on m_DataType; only SQLServer and Oracle get a
    /// provider subfolder appended.
    /// </summary>
    public class DataBaseSchema : BaseClass
    {
        #region Files information

        /// <summary>
        /// Provider subfolders appended to the base script folder; m_DataType picks which one is
        /// used.
        /// </summary>
        public const string FolderSqlSeverScript = "SqlServer";
        public const string FolderOracleScript = "Oracle";

        /// <summary>
        /// Subfolders under the provider folder that hold one script file per object; FillAllSchema
        /// pairs each with the list file of the same kind.
        /// </summary>
        public const string FolderTables = "Tables";
        public const string FolderTypes = "Types";
        public const string FolderViews = "Views";
        public const string FolderTriggers = "Triggers";
        public const string FolderStoedProc = "StoredProc";
        public const string FolderFunctions = "Functions";
        public const string FolderUpgaradeProce = "Upgrade";

        /// <summary>
        /// List files read from the provider folder itself. Each one names script files, one per
        /// line. Indexes.SQL is the exception: its lines are semicolon-separated index definitions.
        /// </summary>
        public const string TablesFileName =        "Tables.SQL";                
        public const string IndexesFileName =       "Indexes.SQL";                        
        public const string TypesFileName =         "TYPES.SQL";
        public const string ViewsFileName =         "VIEWS.SQL";
        public const string TriggersFileName =      "TRIGGER.SQL";
        public const string StoredProcduresFileName="STOREDPROC.SQL";
        public const string FunctionsFileName =     "Functions.SQL";
        public const string UpgaradeProceFileName =  "Upgrade.SQL";
        #endregion

        /// <summary>
        /// Target of every Fill method. Items are only appended, so loading twice yields each entry
        /// twice.
        /// </summary>
        public DataSchema dataSchema = new DataSchema();       
                
        /// <summary>
        /// Tag stored on each DataScriptItem. FillAllSchema tags upgrade scripts as PROCEDURE too,
        /// so Type alone does not separate them from stored procedures.
        /// </summary>
        public enum DataSecriptTypes 
        {
            TABLE =  1,
            VIEW =  2,
            TRIGGER =  3,
            PROCEDURE = 4,
            FUNCTION = 5,
            Type = 6
        }

        /// <summary>
        /// One data line of the index list file: index name, table, field, and whether the optional
        /// fourth column said unique.
        /// </summary>
        public class IndexeItem
        {            
            public string IndexName = "";
            public string TableName = "";
            public string FieldName = "";
            public bool m_IsUnique;            

            
            public IndexeItem(string m_IndexName, string m_TableName,string m_FieldName, bool isUnique)             
            {
                IndexName = m_IndexName;
                TableName = m_TableName;
                FieldName = m_FieldName;
                m_IsUnique = isUnique;                
            }
        }

        /// <summary>
        /// Typed wrapper over CollectionBase. The indexer casts with 'as', so reading an entry that
        /// is not an IndexeItem gives null instead of throwing.
        /// </summary>
        public class IndexesCollection : System.Collections.CollectionBase
        {

            public IndexeItem this[int index]
            {
                get
                {
                    return this.List[index] as IndexeItem;
                }
                set
                {
                    this.List[index] = value;
                }
            }
            public void Add(IndexeItem item)
            {
                this.List.Add(item);
            }
            public void Remove(IndexeItem item)
            {
                List.Remove(item);
            }
        }


        /// <summary>
        /// Holds one collection per script kind. The constructor creates all eight, so a fresh
        /// DataSchema has empty collections, not null ones.
        /// </summary>
        public class DataSchema
        {
            public DataScriptCollection m_Tables;
            public DataScriptCollection m_Types;
            public DataScriptCollection m_Viewes;
            public DataScriptCollection m_Triggers;
            public DataScriptCollection m_StoredProc;
            public DataScriptCollection m_Function;
            public IndexesCollection m_Indexes;    
            public DataScriptCollection m_Upgrade;    
            public DataSchema()
            {
                m_Tables = new DataScriptCollection();
                m_Indexes = new IndexesCollection();
                m_Types = new DataScriptCollection();
                m_Viewes = new DataScriptCollection();
                m_Triggers = new DataScriptCollection();
                m_StoredProc = new DataScriptCollection();
                m_Function = new DataScriptCollection();
                m_Upgrade = new DataScriptCollection();
            }

        }



        /// <summary>
        /// One loaded script. FileName is the name as listed (spaces trimmed), Script is the whole
        /// file text, and ObjectName is whatever GetObjectName found in it.
        /// </summary>
        public class DataScriptItem
        {
            public string FileName;
            public string Script;
            public string ObjectName;
            public DataSecriptTypes Type;

        }

        public class DataScriptCollection : System.Collections.CollectionBase
        {
            
            public DataScriptItem this[int index]
            {
                get
                {
                    return this.List[index] as DataScriptItem;
                }
                set
                {
                    this.List[index] = value;
                }
            }
            public void Add(DataScriptItem item)
            {
                this.List.Add(item);
            }
            
        }

        /// <summary>
        /// Reads indexFileName from the resolved provider folder and appends one IndexeItem per
        /// data line to dataSchema.m_Indexes, then reports true. Only FileLoadException is turned
        /// into a false result; other read errors, such as a missing file, propagate to the caller.
        /// </summary>
        public NewDatabase.ResultCreate FillIndexesInCollection(string appPath, string indexFileName)
        {
            NewDatabase.ResultCreate result = new NewDatabase.ResultCreate();

            #region Variables
            string IndexName = "";
            string TableName = "";
            string FiledName = "";
            string IsUnique = "";
            string path = "";
            string dataFiles = "";
            string line; 
            #endregion


            // When this returns null, the folder is built from appPath:
            // appPath\Datascript\SqlServer for SQL Server, or appPath\Oracle for Oracle, with no
            // Datascript level. For any other m_DataType, dataFiles keeps the value returned here.
            dataFiles = WindowsReg.GetDataScriptPath();

            if (dataFiles == null)
            {
                #region SqlServer
                //SQlServer
                if (m_DataType == DataBaseType.SQLServer)
                {
                    dataFiles = appPath + @"\" + "Datascript" + @"\" + DataBaseSchema.FolderSqlSeverScript;
                }
                #endregion

                #region Oracle
                if (m_DataType == DataBaseType.Oracle)
                {
                    dataFiles = appPath + @"\" + DataBaseSchema.FolderOracleScript;
                }
                #endregion
            }
            else
            {
                #region SqlServer
                //SQlServer
                if (m_DataType == DataBaseType.SQLServer)
                {
                    dataFiles = WindowsReg.GetDataScriptPath() + @"\" + DataBaseSchema.FolderSqlSeverScript;
                }
                #endregion

                #region Oracle
                if (m_DataType == DataBaseType.Oracle)
                {
                    dataFiles = WindowsReg.GetDataScriptPath() + @"\" + DataBaseSchema.FolderOracleScript;
                }
                #endregion
            }


            #region Read Files
            // Example: with no registry value, appPath 'App', SQL Server and indexFileName
            // 'Indexes.SQL', this gives App\Datascript\SqlServer\Indexes.SQL.
            path = dataFiles + @"\" + indexFileName;
            try
            {
                using (StreamReader sr = new StreamReader(path))
                {
                    while ((line = sr.ReadLine()) != null)
                    {
                        #region while
                        // Blank lines and lines whose first non-space text is '--' are skipped.
                        // Only space characters are trimmed, so tabs stay part of the values.
                        if (line != "")
                        {
                            // clear line from ignore code 
                            if (!line.TrimStart(' ').StartsWith("--"))
                            {
                                // remove white
                                line = line.TrimStart(' ');

                                // remove white        
                                line = line.TrimEnd(' ');

                                // Read Data For Schema
                                string[] array = line.Split(';');
                                // Lines with fewer than three ';' fields are skipped without any
                                // message. Example: 'IX_Ord;Orders;CustomerID;Unique' gives
                                // IndexName IX_Ord, TableName Orders, FieldName CustomerID and
                                // unique true, while 'IX_Ord;Orders;CustomerID' gives unique
                                // false. Columns after the fourth are ignored.
                                if (array.Length >= 3)
                                {
                                    IndexName = array[0];
                                    TableName = array[1];
                                    FiledName = array[2];

                                    if (array.Length > 3)
                                    {
                                        IsUnique = array[3];
                                    }
                                    else
                                    {
                                        // IsUnique is declared outside the loop, so it must be
                                        // reset here. Otherwise a three-column line would inherit
                                        // the previous line's fourth column.
                                        IsUnique = null;
                                    }
                                    // The test ignores case and surrounding whitespace. Any other
                                    // text in the fourth column, for example 'clustered', counts
                                    // as not unique.
                                    if (IsUnique != null && IsUnique.ToLower().TrimStart().TrimEnd().CompareTo("unique") == 0)
                                    {
                                        dataSchema.m_Indexes.Add(new IndexeItem(IndexName, TableName, FiledName, true));
                                    }
                                    else
                                    {
                                        dataSchema.m_Indexes.Add(new IndexeItem(IndexName, TableName, FiledName, false));
                                    }

                                }

                            }
                        }

                        #endregion

                    }                    
                }
            }
            #endregion

            catch (FileLoadException e)
            {
                // Index items added before the failure stay in m_Indexes.
                result.result = false;
                result.Message = e.Message + "\r" + dataFiles + @"\" + path;
                return result;
            }

            result.result = true;
            return result;
        }

        /// <summary>
        /// Loads every script kind in a fixed order and returns the first failing ResultCreate as
        /// is, so later kinds are then not loaded. On full success, the result returned is the one
        /// from the upgrade load.
        /// </summary>
        public NewDatabase.ResultCreate FillAllSchema(string appPath)
        {
            NewDatabase.ResultCreate result = new NewDatabase.ResultCreate();

            result = FillObjectInCollection(appPath, TablesFileName, FolderTables, dataSchema.m_Tables, DataSecriptTypes.TABLE);
            if (!result.result)
            {
                return result;
            }

            // Each step reads its own list file independently. The order therefore only decides
            // which kinds are already loaded when a later step fails.
            result = FillIndexesInCollection(appPath, IndexesFileName);
            if (!result.result)
            {
                return result;
            }

            result = FillObjectInCollection(appPath, TypesFileName, FolderTypes, dataSchema.m_Types, DataSecriptTypes.Type);
            if (!result.result)
            {
                return result;
            }

            result = FillObjectInCollection(appPath, ViewsFileName, FolderViews, dataSchema.m_Viewes, DataSecriptTypes.VIEW);
            if (!result.result)
            {
                return result;
            }

            result = FillObjectInCollection(appPath, TriggersFileName, FolderTriggers, dataSchema.m_Triggers, DataSecriptTypes.TRIGGER);
            if (!result.result)
            {
                return result;
            }


            result = FillObjectInCollection(appPath, StoredProcduresFileName, FolderStoedProc, dataSchema.m_StoredProc, DataSecriptTypes.PROCEDURE);
            if (!result.result)
            {
                return result;
            }

            result = FillObjectInCollection(appPath, FunctionsFileName, FolderFunctions, dataSchema.m_Function, DataSecriptTypes.FUNCTION);
            if (!result.result)
            {
                return result;
            }

            // Upgrade scripts are tagged PROCEDURE. Their result is returned without a check
            // because no step follows.
            result = FillObjectInCollection(appPath, UpgaradeProceFileName, FolderUpgaradeProce, dataSchema.m_Upgrade, DataSecriptTypes.PROCEDURE);

            return result;            
        }

        /// <summary>
        /// Reads the list file FilesName from the resolved provider folder. Each listed name is a
        /// script file in the FilesFolder subfolder, and its full text becomes a DataScriptItem,
        /// tagged with type and appended to Object. Returns true once every listed script has been
        /// read.
        /// </summary>
        public NewDatabase.ResultCreate FillObjectInCollection(string appPath, string FilesName, string FilesFolder, DataScriptCollection Object, DataSecriptTypes type)
        {

            NewDatabase.ResultCreate result = new NewDatabase.ResultCreate();

            
            string path = "";
            string objectPath = "";
            string dataFiles="";
            string storeProSting;
            string objectScript;

            // Folder resolution repeats the one in FillIndexesInCollection, so FillAllSchema reads
            // every list file from the same provider folder.
            dataFiles = WindowsReg.GetDataScriptPath();

            if (dataFiles == null)
            {
                #region SqlServer
                //SQlServer
                if (m_DataType == DataBaseType.SQLServer)
                {
                    dataFiles = appPath + @"\" + "Datascript" + @"\" + DataBaseSchema.FolderSqlSeverScript;
                }
                #endregion

                #region Oracle
                if (m_DataType == DataBaseType.Oracle)
                {
                    dataFiles = appPath + @"\" + DataBaseSchema.FolderOracleScript;
                }
                #endregion
            }
            else
            {
                #region SqlServer
                //SQlServer
                if (m_DataType == DataBaseType.SQLServer)
                {
                    dataFiles = WindowsReg.GetDataScriptPath() + @"\" + DataBaseSchema.FolderSqlSeverScript;
                }
                #endregion

                #region Oracle
                if (m_DataType == DataBaseType.Oracle)
                {
                    dataFiles = WindowsReg.GetDataScriptPath() + @"\" + DataBaseSchema.FolderOracleScript;
                }
                #endregion
            }

            // Example: with registry value 'Scripts' and SQL Server, FilesName 'VIEWS.SQL' and
            // FilesFolder 'Views' read the list Scripts\SqlServer\VIEWS.SQL. A listed name
            // 'v_Orders.sql' is then read from Scripts\SqlServer\Views\v_Orders.sql.
            path = dataFiles + @"\" + FilesName;
            objectPath = dataFiles + @"\" + FilesFolder;
            try
            {

                using (StreamReader order = new StreamReader(path))
                {
                    while ((storeProSting = order.ReadLine()) != null)
                    {

                        #region while                       
                        // Same skipping rules as the index file: blank lines and '--' lines are
                        // not taken as script names.
                        if (storeProSting != "")
                        {
                            // clear line from ignore code 
                            if (!storeProSting.TrimStart(' ').StartsWith("--"))
                            {
                                // remove white
                                storeProSting = storeProSting.TrimStart(' ');

                                // remove white        
                                storeProSting = storeProSting.TrimEnd(' ');

                                
                                // FileName keeps the listed name after space trimming, not the
                                // full path.
                                DataScriptItem data = new DataScriptItem();                                
                                data.FileName = storeProSting;
                                data.Type = type;

                                //***read an objecct from file.
                                try
                                {
                                    // A script that cannot be read ends the whole load at once,
                                    // with a message naming its full path. Scripts read before it
                                    // stay in Object.
                                    using (StreamReader objectReader = new StreamReader(objectPath + @"\" + storeProSting))
                                    {
                                        objectScript = objectReader.ReadToEnd();//حفظ محتويات اجرائية
                                        data.Script = objectScript;
                                        // ObjectName comes from the script text, not from the file
                                        // name. It is empty when GetObjectName finds no keyword
                                        // followed by a name.
                                        data.ObjectName = GetObjectName(objectScript);
                                        Object.Add(data);
                                    }
                                }                                    
                                catch (Exception e)
                                {
                                    result.result = false;
                                    result.Message = e.Message + "\r" + objectPath + @"\" + storeProSting;
                                    return result;
                                }
                            }
                        }


                        #endregion
                    }
                }
            }

            catch (Exception e)
            {
                // Errors opening or reading the list file itself end up here. They get a fixed
                // message text instead of a path.
                result.result = false;
                result.Message = e.Message + "\r" + @"ÎØÃ Ýí ÊÍãíá ÇáãáÝÇÊ";
                return result;
            }            

            result.result = true;
            return result;
        }


        /// <summary>
        /// Scans the upper-cased script for the first whole-letter word among TABLE, TYPE, VIEW,
        /// TRIGGER, PROC, PROCEDURE and FUNCTION, and returns the upper-cased name that follows it.
        /// The match is purely lexical, so such a word inside an earlier comment or string is taken
        /// too.
        /// </summary>
        public string GetObjectName(string script)
        {
                       
            // Because of this upper-casing, keyword matching ignores case and the returned name is
            // upper case; for example, 'create view dbo.Sales as select' gives 'DBO.SALES'.
            String referenceAs = script.ToUpper();            
            string word = "";
            char[] array;
            String tableChar = "";


            String s = referenceAs.ToUpper();


            array = s.ToCharArray();
            
            tableChar = "";
            
            // tableChar doubles as the stop flag: the scan ends as soon as one name has been
            // collected.
            for (int j = 0; j < array.Length; j++)
            {
                if(tableChar!= "")
                  break;
  
  
                // Collects a run of letters into word. Digits, underscores and punctuation end the
                // run, and the loop's own j++ then steps past that non-letter character.
                while (Char.IsLetter(array[j]))
                {
                    word += array[j].ToString(); 
                    j++;
                    if (j == array.Length)  
                        break;
                }
                
  
                word = word.ToUpper();
                // Any other word goes to default and is discarded, which is how 'CREATE' before
                // the keyword is passed over.
                switch (word)
                {
                    case "TABLE":
  
                        // Skips the whitespace after the keyword. If the next character is neither
                        // '[' nor a letter, nothing is collected and the scan moves on to later
                        // words.
                        while (Char.IsWhiteSpace(array[j]))
                        {
                            j++;
                        }
                        
                        // A bracketed name runs to its closing ']'. The '[DBO' test lets the first
                        // ']' through only when exactly '[DBO' has been collected, so
                        // '[dbo].[Orders]' yields '[DBO].[ORDERS]'. Other bracketed schemas stop
                        // at their own ']': '[sales].[Orders]' yields '[SALES]'.
                        if (array[j] == '[')
                        {
                            while (array[j] != ']' || tableChar.ToUpper() == "[DBO")
                            {
                                tableChar += array[j].ToString();
                                j++;
                            }
                            tableChar +=  "]";
                        }
                        else  if (Char.IsLetter(array[j]))
                        {
                            // An unbracketed table name runs up to '(', so spaces before it are
                            // kept; 'CREATE TABLE Orders (' gives 'ORDERS '.
                            while (array[j] != '(')
                            {
                                tableChar +=  array[j].ToString();
                                j++; 
                            }
                        }
                        // word is cleared so the next run of letters starts fresh.
                        word = "";
                        break;
                    case "TYPE":
  
                        while (Char.IsWhiteSpace(array[j]))
                        {
                            j++;
                        }
                        
                        if (array[j] == '[')
                        {
                            while (array[j] != ']' || tableChar.ToUpper() == "[DBO")
                            {
                                tableChar +=  array[j].ToString();
                                j++;
                            }
                            tableChar = tableChar + "]";
                        }
                        else  if (Char.IsLetter(array[j]))
                        {
                            // Type names end at the first whitespace character.
                            while (!Char.IsWhiteSpace(array[j]))
                            {
                                tableChar +=  array[j].ToString();
                                j++; 
                            }
                        }
                        word = "";
                        break;
  
                    case "VIEW":
  
                        while (Char.IsWhiteSpace(array[j]))
                        {
                            j++;
                        }
                        
                        if (array[j] == '[')
                        {
                            while (array[j] != ']' || tableChar.ToUpper() == "[DBO")
                            {
                                tableChar +=  array[j].ToString();
                                j++;
                            }
                            tableChar = tableChar +@"]";
                        }
                        else  if (Char.IsLetter(array[j]))
                        {
                            // View names end at whitespace; 'VIEW dbo.Sales AS' gives 'DBO.SALES'.
                            while (!Char.IsWhiteSpace(array[j]))
                            {
                                tableChar +=   array[j].ToString();
                                j++;
                            }
                        }
                       
                        word = "";
                        break;
  
                    case "TRIGGER":
  
                        while (Char.IsWhiteSpace(array[j]))
                        {
                            j++;
                        }
                        
                        if (array[j] == '[')
                        {
                            while (array[j] != ']' || tableChar.ToUpper() == "[DBO")
                            {
                                tableChar += array[j].ToString();
                                j++;
                            }
                            tableChar =  tableChar + "]";
                        }
                        else  if (Char.IsLetter(array[j]))
                        {
                            // Trigger names end at whitespace and may contain any non-space
                            // character; 'TRIGGER trg_Upd ON' gives 'TRG_UPD'.
                            while (!Char.IsWhiteSpace(array[j]))
                            {
                                tableChar += array[j].ToString();
                                j++; 
                            }
                        }
                        
                        word = "";
                        break;
  
                    // PROC and PROCEDURE need separate cases because the letter run must equal the
                    // whole word. Both stop the name at whitespace or '(', so 'PROCEDURE
                    // GetAll(@id int)' gives 'GETALL'.
                    case "PROC":
  
                        while (Char.IsWhiteSpace(array[j]))
                        {
                            j++;
                        }
                        
                        if (array[j] == '[')
                        {
                            while (array[j] != ']' || tableChar.ToUpper() == "[DBO")
                            {
                                tableChar += array[j].ToString();
                                j++;
                            }
                            tableChar = tableChar + "]";
                        }
                        else  if (Char.IsLetter(array[j]))
                        {
                            while ((!Char.IsWhiteSpace(array[j])) && array[j]!= '(')
                            {
                                tableChar += array[j].ToString();
                                j++; 
                            }
                        }                        
                        word = "";
                        break;
  
 
                        case "PROCEDURE":
  
                        while (Char.IsWhiteSpace(array[j]))
                        {
                            j++;
                        }
                        
                        if (array[j] == '[')
                        {
                            while (array[j] != ']' || tableChar.ToUpper() == "[DBO")
                            {
                                tableChar += array[j].ToString();
                                j++;
                            }
                            tableChar =  tableChar + "]";
                        }
                        else  if (Char.IsLetter(array[j]))
                        {
                            while ((!Char.IsWhiteSpace(array[j])) && array[j]!= '(')
                            {
                                tableChar += array[j].ToString();
                                j++; 
                            }
                        }
                        
                        word = "";
                        break;
  
  
                    case "FUNCTION":
  
                        while (Char.IsWhiteSpace(array[j]))
                        {
                            j++;
                        }
                        
                        if (array[j] == '[')
                        {
                            while (array[j] != ']' || tableChar.ToUpper() == "[DBO")
                            {
                                tableChar += array[j].ToString();
                                j++;
                            }
                            tableChar =  tableChar + "]";
                        }
                        else  if (Char.IsLetter(array[j]))
                        {
                            // Function names run to '(' like table names, keeping any spaces
                            // before it; 'FUNCTION fnTotal (@x int)' gives 'FNTOTAL '.
                            while (array[j]!= '(')
                            {
                                tableChar += array[j].ToString();
                                j++; 
                            }
                        }
                        
                        word = "";
                        break;
  
                    default:
                        word = "";
  
                        break;
                }
                
            }
            // Empty when no keyword was followed by '[' or a letter.
            return tableChar;
            
        }

       
    }
}
