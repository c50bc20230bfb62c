/*
 * Seeds salary reference data from XML files in the InitData folder: each file is read into a
 * DataSet, and every row of every table after the first goes to SaveData, which routes it to the
 * Degree, Certificate or DegreeSalary upsert by the table's name.
 */
using System.Data;
using System.Data.SqlClient;
using System.Data.OracleClient;
using DataAccess;


namespace DataAccess
{
    public class XmlSystemSalary : BaseClass
    {
        #region çáÊ ÇáæÕæá Çáì ÇáãÌáÏ 
        private static string FolderInitData = "InitData";
        /// <summary>
        /// Builds an init-data file's path under the folder from WindowsReg.GetDataScriptPath, or
        /// under Datascript beside the executable when that returns null; for example, a null
        /// registry path and "syria.xml" give StartupPath\Datascript\InitData\syria.xml.
        /// </summary>
        private static string GetInitDataPath(string XmlName)
        {
            string Path = "";
            Path = DataAccess.WindowsReg.GetDataScriptPath();
            if (Path == null)
            {
                Path = System.Windows.Forms.Application.StartupPath + "\\Datascript\\" + FolderInitData + "\\" + XmlName;
            }
            else
            {
                Path = Path + "\\" + FolderInitData + "\\" + XmlName;
            }

            return Path;
        }
        #endregion
        #region ãä ãáÝÇÊ XML áÊåíÆÉ Setup Database 
        public static void InitializeDataBase()
        {
            string[] XmlFile = new string[] {"syria"};
            for (int i = 0; i < XmlFile.Length; i++)
            {// ãÑæÑ Úáì Ýí XmlFile
                DataSet XmlData = new DataSet();
                // ÞÑÇÁÉ ãáÝÇÊ XML 
                XmlData.ReadXml(GetInitDataPath(XmlFile[i] + ".xml"));

                // The loop starts at index 1, so the first table in each file is never saved.
                for (int iTable = 1; iTable < XmlData.Tables.Count; iTable++)
                {
                    // ÞÑÇÁÉ ÇáäãÇÐÌ ãä ãáÝÇÊ XML
                    for (int iRow = 0; iRow < XmlData.Tables[iTable].Rows.Count; iRow++)
                    {
                        SaveData(XmlData.Tables[iTable].Rows[iRow], XmlData.Tables[iTable].ToString());

                    }
                }

            }
        }
        #endregion
        #region    ÍÝÙ  ÇáÇÓÑ
        /// <summary>
        /// Table names are compared exactly, and rows of any other table are ignored without error.
        /// </summary>
        public static void SaveData(DataRow dr, string TableName)
        {
            if (TableName == "Degree")
                Degree.UpdateInsertDegree(dr);

            if (TableName == "Certificate")
                Certificate.UpdateInsertCertificate(dr);

            if (TableName == "DegreeSalary")
                DegreeSalary.UpdateInsertDegreeSalary(dr);

        }
        #endregion
    }
}
