/*
 * Keeps the current branch, its point-of-sale GUID and row, and its EInvConf settings in one
 * static BranchInfo shared by all code using ExtendedBaseClass.
 */
using DataAccess;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Data.SqlClient;


namespace AccDataAccess
{
    public class BranchInfo
    {
        public Guid m_BranchGUID = Guid.Empty;
        public string m_BranchID = "";
        public string m_BranchName = "";
        public Guid m_posGUID = Guid.Empty ;
        public EInvConf m_EInvConf = new EInvConf();
        public DataRow m_POSRow = null;
    }

    public class ExtendedBaseClass:BaseClass
    {

        public static BranchInfo g_BranchInfo = new BranchInfo();
    }
}
