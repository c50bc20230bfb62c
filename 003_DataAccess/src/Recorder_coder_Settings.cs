/*
 * Keeps a recorder's communication options as public fields with defaults, using strings for most
 * numeric values. Its static UpdateRecorders writes a setting string to the Recorder row whose
 * GUID matches. It runs a parameterized UPDATE on the connection supplied by BaseClass.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DataAccess
{
    public class Recorder_coder_Settings : BaseClass
    {
        public bool optSerialDevice;  //: 按順序
        public bool chkUDPFlag;   //: UDP Port
        public bool chkUsingModem;    //: 使用 MODEM
        public bool optUSBDevice; //: USB 按順序 * 
        public string cmbComPort;
        public string cmbCommBaudRate;
        public bool optNetworkDevice = true;  //: 網路
        public string txtTelNumber = "801";   //: 電話號碼
        public string txtWaitDialTime = "20"; //: 等待時間(秒)
        public string txtDeviceName = "SelnoVio"; //: 設備名稱
        public string txtIPAddress = "192.168.0.9";   //: 192.168.0.9
        public string txtPortNo = "5005"; //: 5005
        public string txtPassword = "0";  //: 通訊密碼
        public string txtTimeOut = "5000";    //: 通訊逾時
        public int PROTOCOL = 1;  //1:TCP/IP,0:UDP(一次封包約476bytes)
        public string starts = "1";

        public static bool UpdateRecorders(Guid GUID, String sitting)
        {
            // The connection is used as GetConnection returns it. ExecuteNonQuery needs it to be
            // open already.
            SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "UPDATE Recorder Set Setting = @Setting where GUID = @GUID";
            // A null setting is stored as an empty string.
            cmd.Parameters.AddWithValue("@Setting", sitting ?? string.Empty);
            // The GUID is passed as its string form for the comparison.
            cmd.Parameters.AddWithValue("@GUID", GUID.ToString());
            cmd.ExecuteNonQuery();
            
            // Returns true whatever the affected-row count is, including when no row matches.
            return true;
        }
    }
}
