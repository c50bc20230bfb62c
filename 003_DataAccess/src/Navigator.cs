using System;
using System.Linq;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.OracleClient;

namespace DataAccess
{
    public class Navigator: BaseClass
    {
        public Navigator()
        {

        }

        /// <summary>
        /// Navigator Rec Struct
        /// </summary>
        public class NavigatorRec
        {
            public Guid m_Guid;
            public long m_Number;
            public NavigatorRec()
            {
                m_Guid = Guid.Empty;
            }
            public void Empty()
            {
                m_Guid = Guid.Empty;
                m_Number = 0;
            }
        }

        /// <summary>
        /// the Oracle form of the security join the SQL Server statements add for a user without
        /// full record rights; empty when withoutSec is set or the user has those rights
        /// </summary>
        private string GetOracleSecurityJoin(string DataTable, bool withoutSec)
        {
            if (withoutSec || GetCurrentUserInfo().m_AllRec)
            {
                return "";
            }
            return " INNER JOIN Security ON Security.GUID = " + DataTable + "." + (DataTable.Contains("Material") ? "GroupGUID" : "GUID") + " AND BITAND(" + GetCurrentUserInfo().m_Flag.ToString() + ", Security.BrowseFlag) <> 0";
        }

        /// <summary>
        /// this function returns the sql statement for the next
        /// rec which equals the sql statement SELECT TOP 1 GUID, CAST(NUMBER AS int) as Number FROM 
        /// TableName WHERE NUMBER > 5 OR(NUMBER = 5 AND GUID > '9FBCCD13-184D-44A0-9D0D-04AB00CDC457') ORDER BY NUMBER ASC, GUID ASC;<br/>
        /// for both access and sql server, for Oracle:SELECT GUID, Num FROM (SELECT GUID, Num FROM TableName WHERE Num > 5 ORDER BY Num ASC)<br/>
        /// WHERE ROWNUM =1
        /// </summary>
        /// <param name="DataTable">the data table name without [] </param>
        /// <param name="currentRec">the current record used as a reference for the next</param>
        /// <param name="extraCondition">an extra condition to add to the where clause</param>
        /// <returns>return the sql statement</returns>
        /// <param name="withoutSec">Get Next Record without Security</param>
        public string GetSQLStatementForNextRec(string DataTable, NavigatorRec currentRec, string extraCondition, bool withoutSec )
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                string sql;
                sql = "SELECT TOP 1 " + DataTable + ".GUID, cast(Number as int) as Number  FROM ";
                sql += DataTable;
                if (!withoutSec)
                {
                    if (GetCurrentUserInfo().m_AllRec == false)
                    {
                        string field;
                        field = "GUID";
                        if (DataTable.Contains("Material"))
                        {
                            field = "GroupGUID";
                        }
                        sql += " INNER JOIN Security ON Security.GUID = " + DataTable + "."+ field + " AND ";
                        sql += GetCurrentUserInfo().m_Flag.ToString() + "& Security.BrowseFlag <> 0";
                    }
                }
                if (string.IsNullOrEmpty(extraCondition))
                {
                    sql += " WHERE Number > ";
                    sql += currentRec.m_Number.ToString();
                    sql += "OR (Number = " + currentRec.m_Number.ToString() + " AND " + DataTable + ".GUID > '" + currentRec.m_Guid.ToString() + "')";
                }
                else
                {
                    sql += " WHERE " + extraCondition + " AND (Number  > ";
                    sql += currentRec.m_Number.ToString();
                    sql += " OR (Number = " + currentRec.m_Number.ToString() + " AND " + DataTable + ".GUID > '" + currentRec.m_Guid.ToString() + "'))";
                }
                

                sql += " ORDER BY Number ASC, " + DataTable + ".GUID ASC";
                return sql;

            }
            else
            {
                return "SELECT GUID, Num FROM (select " + DataTable + ".GUID, Num FROM " + DataTable + GetOracleSecurityJoin(DataTable, withoutSec) + " WHERE " + (string.IsNullOrEmpty(extraCondition) ? "" : extraCondition + " AND ") + "Num > " + currentRec.m_Number.ToString() + " ORDER BY Num ASC) WHERE ROWNUM =1";
            }
        }

        /// <summary>
        /// //this function returns the sql statement for the which equals the sql statement SELECT TOP 1 GUID,CAST(NUMBER AS int) AS Number  FROM 
        /// TableName Where Number = 5 AND GUID > '9FBCCD13-184D-44A0-9D0D-04AB00CDC457' ORDER BY NUMBER ASC,GUID ASC<br/>;
        /// for both access and sql server, for Oracle: SELECT GUID, Num FROM (SELECT "GUID", "Num" FROM TableName WHERE Num = 5 ORDER BY Num ASC)<br/>
        /// where ROWNUM =1
        /// </summary>
        /// <param name="DataTable">the data table name without [] </param>
        /// <param name="Num">the number of record</param>
        /// <param name="extraCondition">an extra condition to add to the where clause</param>
        /// <returns>return the sql statement</returns>
        /// <param name="withoutSec">Get record of number without Security</param>
        public string GetSQLStatementForNum(string DataTable, long Num, string extraCondition, bool withoutSec)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                string sql;
                sql = "SELECT TOP 1 " + DataTable + ".GUID, cast(Number as int) as Number  FROM ";
                sql += DataTable;
                if (!withoutSec)
                {
                    if (GetCurrentUserInfo().m_AllRec == false)
                    {
                        string field;
                        field = "GUID";
                        if (DataTable.Contains("Material"))
                        {
                            field = "GroupGUID";
                        }
                        sql += " INNER JOIN Security ON Security.GUID = " + DataTable + "." + field + " AND ";
                        sql += GetCurrentUserInfo().m_Flag.ToString() + "& Security.BrowseFlag <> 0";
                    }
                }
                if (string.IsNullOrEmpty(extraCondition))
                {
                    sql += " WHERE Number = ";
                    sql += Num.ToString();
                }
                else
                {
                    sql += " WHERE " + extraCondition + " AND Number  = ";
                    sql += Num.ToString();
                }
                

                sql += " ORDER BY Number ASC";
                return sql;
            }
            else
            {
                return "SELECT GUID, Num FROM (select " + DataTable + ".GUID, Num FROM " + DataTable + GetOracleSecurityJoin(DataTable, withoutSec) + " WHERE " + (string.IsNullOrEmpty(extraCondition) ? "" : extraCondition + " AND ") + "Num = " + Num.ToString() +  " ORDER BY Num ASC) WHERE ROWNUM =1";
            }
        }


        /// <summary>
        /// //this function returns the sql statement for the prev record which equals the sql statement 
        /// SELECT TOP 1 GUID, CAST(NUMBER AS int) as Number FROM 
        /// TableName WHERE NUMBER < 5 OR(NUMBER = 5 AND GUID < '9FBCCD13-184D-44A0-9D0D-04AB00CDC457') ORDER BY NUMBER DESC, GUID DESC;<br/>
        /// for both access and sql server, for Oracle: SELECT GUID, Num FROM (SELECT GUID, Num FROM TableName WHERE Num < 5 ORDER BY Num DESC)<br/>
        /// WHERE ROWNUM =1
        /// </summary>
        /// <param name="DataTable">the data table name without [] </param>
        /// <param name="currentRec">the current record used as a reference for the next</param>
        /// <param name="extraCondition">an extra condition to add to the where clause</param>
        /// <returns>return the sql statement</returns>
        /// <param name="withoutSec">Get precious Record without Security</param>
        public string GetSQLStatementForPrevRec(string DataTable, NavigatorRec currentRec, string extraCondition, bool withoutSec)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {


                string sql;
                sql = "SELECT TOP 1 " + DataTable + ".GUID, cast(Number as int) as Number  FROM ";
                sql += DataTable;
                if (!withoutSec)
                {
                    if (GetCurrentUserInfo().m_AllRec == false)
                    {
                        string field;
                        field = "GUID";
                        if (DataTable.Contains("Material"))
                        {
                            field = "GroupGUID";
                        }
                        sql += " INNER JOIN Security ON Security.GUID = " + DataTable + "." + field + " AND ";
                        sql += GetCurrentUserInfo().m_Flag.ToString() + "& Security.BrowseFlag <> 0";
                    }
                }
                if (string.IsNullOrEmpty(extraCondition))
                {
                    sql += " WHERE Number < ";
                    sql += currentRec.m_Number.ToString();
                    sql += "OR (Number = " + currentRec.m_Number.ToString() + " AND " + DataTable + ".GUID < '" + currentRec.m_Guid.ToString() + "')";
                }
                else
                {
                    sql += " WHERE " + extraCondition + " AND (Number < ";
                    sql += currentRec.m_Number.ToString();
                    sql += " OR (Number = " + currentRec.m_Number.ToString() + " AND " + DataTable + ".GUID < '" + currentRec.m_Guid.ToString() + "'))";
                }

                sql += " ORDER BY Number DESC, " + DataTable + ".GUID DESC";
                return sql;

            }
            else
            {
                return "SELECT GUID, Num FROM (select " + DataTable + ".GUID,Num FROM " + DataTable + GetOracleSecurityJoin(DataTable, withoutSec) + " WHERE " + (string.IsNullOrEmpty(extraCondition) ? "" : extraCondition + " AND ") + "Num < " + currentRec.m_Number.ToString() + " ORDER BY Num DESC) WHERE ROWNUM =1";
            }
        }


        /// <summary>
        /// //this function returns the sql statement for the first rec which equals the sql statement SELECT TOP 1 GUID, CAST(NUMBER AS int) as Number FROM 
        /// TableName  ORDER BY NUMBER ASC, GUID ASC;<br/>
        /// for both access and sql server, for Oracle: SELECT GUID, Num FROM (SELECT GUID, Num FROM TableName ORDER BY Num ASC) WHERE ROWNUM =1
        /// </summary>
        /// <param name="DataTable">the data table name without []</param>
        /// <param name="currentRec">the current record used as a reference for the next</param>
        /// <param name="extraCondition">an extra condition to add to the where clause</param>
        /// <returns>return the sql statement</returns>
        /// <param name="withoutSec">Get first Record without Security</param>
        public string GetSQLStatementForFirstRec(string DataTable,NavigatorRec currentRec, string extraCondition, bool withoutSec)
        {
                if (m_DataType != DataBaseType.SQLServer)
                {
                    return "SELECT GUID, Num FROM (select " + DataTable + ".GUID,Num FROM " + DataTable + GetOracleSecurityJoin(DataTable, withoutSec) + (string.IsNullOrEmpty(extraCondition) ? "" : " WHERE " + extraCondition) + " ORDER BY Num ASC) WHERE ROWNUM =1";
                }
                string sql;
                sql = "SELECT TOP 1 " + DataTable + ".GUID, cast(Number as int) as Number  FROM ";
                sql += DataTable;
                
                if (!withoutSec)
                {
                    if (GetCurrentUserInfo().m_AllRec == false)
                    {
                        string field;
                        field = "GUID";
                        if (DataTable.Contains("Material"))
                        {
                            field = "GroupGUID";
                        }
                        sql += " INNER JOIN Security ON Security.GUID = " + DataTable + "." + field + " AND ";
                        sql += GetCurrentUserInfo().m_Flag.ToString() + "& Security.BrowseFlag <> 0";
                    }
                }
                if (string.IsNullOrEmpty(extraCondition))
                {
                    sql += " ORDER BY Number ASC, " + DataTable + ".GUID ASC";
                }
                else
                {
                    sql += " WHERE " + extraCondition;
                    sql += " ORDER BY Number ASC, " + DataTable + ".GUID ASC";
                }
                return sql;
        }


        /// <summary>
        /// //this function returns the sql statement for the last record which equals the sql statement 
        /// SELECT TOP 1 GUID, CAST(NUMBER AS int) as Number FROM 
        /// TableName  ORDER BY NUMBER DESC, GUID DESC;<br/>
        /// for both access and sql server, for Oracle: SELECT GUID, Num FROM (SELECT Num FROM TableName ORDER BY Num DESC)<br/>
        /// WHERE ROWNUM =1
        /// </summary>
        /// <param name="DataTable">the data table name without [] </param>
        /// <param name="currentRec">the current record used as a reference for the next</param>
        /// <param name="extraCondition">an extra condition to add to the where clause</param>
        /// <returns>return the sql statement</returns>
        /// <param name="withoutSec">Get last record without Security</param>
        public string GetSQLStatementForLastRec(string DataTable,NavigatorRec currentRec, string extraCondition, bool withoutSec)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {


                string sql;
                sql = "SELECT TOP 1 " + DataTable + ".GUID, cast(Number as int) as Number FROM ";
                sql += DataTable;
                if (!withoutSec)
                {
                    if (GetCurrentUserInfo().m_AllRec == false)
                    {
                        string field;
                        field = "GUID";
                        if (DataTable.Contains("Material"))
                        {
                            field = "GroupGUID";
                        }
                        sql += " INNER JOIN Security ON Security.GUID = " + DataTable + "." + field + " AND ";
                        sql += GetCurrentUserInfo().m_Flag.ToString() + "& Security.BrowseFlag <> 0";
                    }
                }
                if (string.IsNullOrEmpty(extraCondition))
                {
                    sql += " ORDER BY Number DESC, " + DataTable + ".GUID DESC";
                }
                else
                {
                    sql += " WHERE " + extraCondition;
                    sql += " ORDER BY Number DESC, " + DataTable + ".GUID DESC";
                }
                

                return sql;
            }
            else
            {
                return "SELECT GUID, Num FROM (select " + DataTable + ".GUID,Num FROM " + DataTable + GetOracleSecurityJoin(DataTable, withoutSec) + (string.IsNullOrEmpty(extraCondition) ? "" : " WHERE " + extraCondition) + " ORDER BY Num DESC) WHERE ROWNUM =1";
            }
        }

        /// <summary>
        /// //this function returns the sql statement for the NUMBER of record which has the GUID g equals the sql statement SELECT
        /// NUMBER FROM TableName WHERE GUID = '9FBCCD13-184D-44A0-9D0D-04AB00CDC457'<br/>
        /// for both access and sql server, for Oracle: SELECT Num FROM TableName WHERE GUID = '9FBCCD13184D44A09D0D04AB00CDC457'
        /// </summary>
        /// <param name="DataTable">the data table name without []</param>
        /// <param name="g">the GUID of the record</param>
        /// <returns>return the sql statement</returns>
        public string GetSQLStatementForGetRec(string DataTable, Guid g)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {

                return "SELECT cast(Number as int) as Number  FROM " + DataTable + " WHERE GUID = '" + g.ToString() + "'";

            }
            else
            {
                return "SELECT Num FROM " + DataTable + " WHERE GUID = '" + GetOracleString(g) + "'";
            }
        }
        /// <summary>
        /// this function returns the NavigatorRec of the record which has the number provided
        /// </summary>
        /// <param name="DataTable">the data table name without []</param>
        /// <param name="num">the number</param>
        /// <param name="extraCondition">extra condition</param>
        /// <returns>returns the record</returns>
        /// <param name="withoutSec">Get record of number without Security</param>
        public NavigatorRec GetRecOfNum(string DataTable, long num, string extraCondition, bool withoutSec)
        {
            NavigatorRec firstRec;
            firstRec = new NavigatorRec();
            SqlCommand ada;
            if (m_DataType != DataBaseType.SQLServer)
            {
                OracleCommand oraCmd = new OracleCommand(GetSQLStatementForNum(DataTable, num, extraCondition, withoutSec), (OracleConnection)GetConnection());
                OracleDataReader oraDir = oraCmd.ExecuteReader();
                while (oraDir.Read())
                {
                    firstRec.m_Guid = oraDir.IsDBNull(0) ? Guid.Empty : new Guid((byte[])oraDir["GUID"]);
                    firstRec.m_Number = oraDir.IsDBNull(1) ? 1 : oraDir.GetInt32(1);
                }
                oraDir.Close();
                return firstRec;
            }
            ada = new SqlCommand(GetSQLStatementForNum(DataTable, num, extraCondition, withoutSec), (SqlConnection)GetConnection());

            SqlDataReader dir;

            dir = ada.ExecuteReader();
            while (dir.Read())
            {

                if (dir.IsDBNull(0))
                {
                    firstRec.m_Guid = Guid.Empty;
                }
                else
                {
                    firstRec.m_Guid = dir.GetGuid(0);
                }
                if (dir.IsDBNull(1))
                {
                    firstRec.m_Number = 1;
                }
                else
                {
                    firstRec.m_Number = dir.GetInt32(1);
                }
            }
            dir.Close();
            return firstRec;
        }
        /// <summary>
        /// this function returns the NavigatorRec of the record which has the ID provided
        /// </summary>
        /// <param name="DataTable">the data table name without []</param>
        /// <param name="GUID">the GUID</param>
        /// <returns>returns the record</returns>
        public NavigatorRec GetRecOfGUID(string DataTable, Guid GUID)
        {
            NavigatorRec firstRec;
            firstRec = new NavigatorRec();
            SqlCommand ada;
            if (m_DataType != DataBaseType.SQLServer)
            {
                OracleCommand oraCmd = new OracleCommand(GetSQLStatementForGetRec(DataTable, GUID), (OracleConnection)GetConnection());
                OracleDataReader oraDir = oraCmd.ExecuteReader();
                while (oraDir.Read())
                {
                    firstRec.m_Guid = oraDir.IsDBNull(0) ? Guid.Empty : GUID;
                    firstRec.m_Number = oraDir.IsDBNull(0) ? 0 : oraDir.GetInt32(0);
                }
                oraDir.Close();
                return firstRec;
            }
            ada = new SqlCommand("SELECT NUMBER FROM " + DataTable  +" WHERE GUID = '" + GUID.ToString() +"'", (SqlConnection)GetConnection());

            SqlDataReader dir;

            dir = ada.ExecuteReader();
            while (dir.Read())
            {

                if (dir.IsDBNull(0))
                {
                    firstRec.m_Guid = Guid.Empty;
                    firstRec.m_Number = 0;
                }
                else
                {
                    firstRec.m_Guid = GUID;
                    firstRec.m_Number = dir.GetInt32(0);
                }
            }
            dir.Close();
            return firstRec;
        }

        /// <summary>
        /// Gets the next record in the database starting from the current record
        /// </summary>
        /// <param name="DataTable">the data table name without []</param>
        /// <param name="currentRec">the current record used as a reference for the next</param>
        /// <param name="extraCondition">an extra condition to add to the where clause</param>
        /// <returns>a navigator rec which contains the guid of the first REC, if there are no data records the GUID will be empty</returns>
        /// <param name="withoutSec">Get Next record without Security</param>
        public NavigatorRec GetNextRec(string DataTable, NavigatorRec currentRec, string extraCondition, bool withoutSec)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                NavigatorRec firstRec;
                firstRec = new NavigatorRec();
                SqlCommand ada = new SqlCommand(GetSQLStatementForNextRec(DataTable, currentRec, extraCondition, withoutSec), (SqlConnection)GetConnection());

                SqlDataReader dir;

                dir = ada.ExecuteReader();
                while (dir.Read())
                {

                    if (dir.IsDBNull(0))
                    {
                        firstRec.m_Guid = Guid.Empty;
                    }
                    else
                    {
                        firstRec.m_Guid = dir.GetGuid(0);
                    }
                    if (dir.IsDBNull(1))
                    {
                        firstRec.m_Number = 1;
                    }
                    else
                    {
                        firstRec.m_Number = dir.GetInt32(1);
                    }
                }
                dir.Close();
                return firstRec;

            }
            else
            {
                NavigatorRec firstRec;
                firstRec = new NavigatorRec();
                OracleCommand ada = new OracleCommand(GetSQLStatementForNextRec(DataTable, currentRec, extraCondition, withoutSec), (OracleConnection)GetConnection());

                OracleDataReader dir;

                dir = ada.ExecuteReader();
                while (dir.Read())
                {
                    if (dir.IsDBNull(0))
                    {
                        firstRec.m_Guid = Guid.Empty;
                    }
                    else
                    {
                        firstRec.m_Guid = new Guid((byte[])dir["GUID"]);
                    }
                    if (dir.IsDBNull(1))
                    {
                        firstRec.m_Number = 1;
                    }
                    else
                    {
                        firstRec.m_Number = dir.GetInt32(1);
                    }
                }
                dir.Close();
                return firstRec;

            }
        }
        /// <summary>
        /// Get Previous Record
        /// </summary>
        /// <param name="DataTable">the data table name without []</param>
        /// <param name="currentRec">the current record used as a reference for the next</param>
        /// <param name="extraCondition">an extra condition to add to the where clause</param>
        /// <returns>a navigator rec which contains the guid of the first REC, if there are no data records the GUID will be empty</returns>
        /// <param name="withoutSec">Get precious Record without Security</param>
        public NavigatorRec GetPrevRec(string DataTable, NavigatorRec currentRec, string extraCondition, bool withoutSec)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                NavigatorRec firstRec;
                firstRec = new NavigatorRec();
                SqlCommand ada = new SqlCommand(GetSQLStatementForPrevRec(DataTable, currentRec, extraCondition, withoutSec), (SqlConnection)GetConnection());

                SqlDataReader dir;

                dir = ada.ExecuteReader();
                while (dir.Read())
                {

                    if (dir.IsDBNull(0))
                    {
                        firstRec.m_Guid = Guid.Empty;
                    }
                    else
                    {
                        firstRec.m_Guid = dir.GetGuid(0);
                    }
                    if (dir.IsDBNull(1))
                    {
                        firstRec.m_Number = 1;
                    }
                    else
                    {
                        firstRec.m_Number = dir.GetInt32(1);
                    }
                }
                dir.Close();
                return firstRec;

            }
            else
            {
                NavigatorRec firstRec;
                firstRec = new NavigatorRec();
                OracleCommand ada = new OracleCommand(GetSQLStatementForPrevRec(DataTable, currentRec, extraCondition, withoutSec), (OracleConnection)GetConnection());

                OracleDataReader dir;

                dir = ada.ExecuteReader();
                while (dir.Read())
                {
                    if (dir.IsDBNull(0))
                    {
                        firstRec.m_Guid = Guid.Empty;
                    }
                    else
                    {
                        firstRec.m_Guid = new Guid((byte[])dir["GUID"]);
                    }
                    if (dir.IsDBNull(1))
                    {
                        firstRec.m_Number = 1;
                    }
                    else
                    {
                        firstRec.m_Number = dir.GetInt32(1);
                    }
                }
                dir.Close();
                return firstRec;

            }
        }
        /// <summary>
        /// Get First Record
        /// </summary>
        /// <param name="DataTable">the data table name without []</param>
        /// <param name="extraCondition">an extra condition to add to the where clause</param>
        /// <returns>a navigator rec which contains the guid of the first REC, if there are no data records the GUID will be empty</returns>
        /// <param name="withoutSec">Get first record without Security</param>
        public NavigatorRec GetFirstRec(string DataTable, NavigatorRec currentRec, string extraCondition, bool withoutSec)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                NavigatorRec firstRec;
                firstRec = new NavigatorRec();
                SqlCommand ada = new SqlCommand(GetSQLStatementForFirstRec(DataTable, currentRec, extraCondition, withoutSec), (SqlConnection)GetConnection());

                SqlDataReader dir;

                dir = ada.ExecuteReader();
                while (dir.Read())
                {

                    if (dir.IsDBNull(0))
                    {
                        firstRec.m_Guid = Guid.Empty;
                    }
                    else
                    {
                        firstRec.m_Guid = dir.GetGuid(0);
                    }
                    if (dir.IsDBNull(1))
                    {
                        firstRec.m_Number = 1;
                    }
                    else
                    {
                        firstRec.m_Number = dir.GetInt32(1);
                    }
                }
                dir.Close();
                return firstRec;

            }
            else
            {
                NavigatorRec firstRec;
                firstRec = new NavigatorRec();
                OracleCommand ada = new OracleCommand(GetSQLStatementForFirstRec(DataTable, currentRec, extraCondition, withoutSec), (OracleConnection)GetConnection());

                OracleDataReader dir;

                dir = ada.ExecuteReader();
                while (dir.Read())
                {
                    if (dir.IsDBNull(0))
                    {
                        firstRec.m_Guid = Guid.Empty;
                    }
                    else
                    {
                        firstRec.m_Guid = new Guid((byte[])dir["GUID"]);
                    }
                    if (dir.IsDBNull(1))
                    {
                        firstRec.m_Number = 1;
                    }
                    else
                    {
                        firstRec.m_Number = dir.GetInt32(1);
                    }
                }
                dir.Close();
                return firstRec;

            }
        }

        /// <summary>
        /// Get Last Record
        /// </summary>
        /// <param name="DataTable">the data table name without []</param>
        /// <param name="extraCondition">an extra condition to add to the where clause</param>
        /// <returns>a navigator rec which contains the guid of the first REC, if there are no data records the GUID will be empty</returns>
        /// <param name="withoutSec">Get last record without Security</param>
        public NavigatorRec GetLastRec(string DataTable, NavigatorRec currentRec, string extraCondition, bool withoutSec)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                NavigatorRec firstRec;
                firstRec = new NavigatorRec();
                SqlCommand ada = new SqlCommand(GetSQLStatementForLastRec(DataTable, currentRec, extraCondition, withoutSec), (SqlConnection)GetConnection());

                SqlDataReader dir;

                dir = ada.ExecuteReader();
                while (dir.Read())
                {

                    if (dir.IsDBNull(0))
                    {
                        firstRec.m_Guid = Guid.Empty;
                    }
                    else
                    {
                        firstRec.m_Guid = dir.GetGuid(0);
                    }
                   
                    if (dir.IsDBNull(1))
                    {
                        firstRec.m_Number = 1;
                    }
                    else
                    {
                        firstRec.m_Number = dir.GetInt32(1);
                    }
                }
                dir.Close();
                return firstRec;

            }
            else
            {
                NavigatorRec firstRec;
                firstRec = new NavigatorRec();
                OracleCommand ada = new OracleCommand(GetSQLStatementForLastRec(DataTable, currentRec, extraCondition, withoutSec), (OracleConnection)GetConnection());

                OracleDataReader dir;

                dir = ada.ExecuteReader();
                while (dir.Read())
                {
                    if (dir.IsDBNull(0))
                    {
                        firstRec.m_Guid = Guid.Empty;
                    }
                    else
                    {
                        firstRec.m_Guid = new Guid((byte[])dir["GUID"]);
                    }
                    if (dir.IsDBNull(1))
                    {
                        firstRec.m_Number = 1;
                    }
                    else
                    {
                        firstRec.m_Number = dir.GetInt32(1);
                    }
                }
                dir.Close();
                return firstRec;

            }
        }

        /// <summary>
        /// Gets the number of the record which has the GUID
        /// </summary>
        /// <param name="DataTable">The data table name without []</param>
        /// <param name="g">the GUID of the record</param>
        /// <returns>return the number</returns>
        public int GetNumberOfGUID (string DataTable, Guid g)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {

                SqlCommand ada = new SqlCommand(GetSQLStatementForGetRec(DataTable, g), (SqlConnection)GetConnection());
                int Rec;
                Rec = 0;
                SqlDataReader dir;

                dir = ada.ExecuteReader();
                while (dir.Read())
                {
                    if (dir.IsDBNull(0))
                    {
                        Rec = 0;
                    }
                    else
                    {
                        Rec = dir.GetInt32(0);
                    }
                }
                dir.Close();
                return Rec;

            }
            else
            {
                OracleCommand ada = new OracleCommand(GetSQLStatementForGetRec(DataTable, g), (OracleConnection)GetConnection());

                int Rec;
                Rec = 0;
                OracleDataReader dir;

                dir = ada.ExecuteReader();
                while (dir.Read())
                {
                    if (dir.IsDBNull(0))
                    {
                        Rec = 0;
                    }
                    else
                    {
                        Rec = dir.GetInt32(0);
                    }
                }
                dir.Close();
                return Rec;

            }
        }

        /// <summary>
        /// Gets the number of the record which has the GUID
        /// </summary>
        /// <param name="DataTable">The data table name without []</param>
        /// <param name="g">the GUID of the record</param>
        /// <returns>return the number</returns>
        public int GetNumberOfGUID_FromCloud(string DataTable, Guid g, SqlConnection cloudeConn)
        {

            SqlConnection connTemp;
            connTemp = (SqlConnection)GetConnection();
            if (cloudeConn != null)
            {
                connTemp = cloudeConn;
            }
            SqlCommand ada = new SqlCommand(GetSQLStatementForGetRec(DataTable, g), connTemp);
            
            int Rec;
            Rec = 0;
            SqlDataReader dir;

            dir = ada.ExecuteReader();
            while (dir.Read())
            {
                if (dir.IsDBNull(0))
                {
                    Rec = 0;
                }
                else
                {
                    Rec = dir.GetInt32(0);
                }
            }
            dir.Close();
            return Rec;

        }
    }
}
