/*
 * Starts the point-of-sale application. It picks the UI language and reading direction, checks the
 * licence, opens a data registry, logs the user on and then runs the sales bill form. Main drives
 * OpenAndLogOn, which calls checkLicense, then OpenSelectedData to match the database version,
 * then the user-count and log-on dialogs. A false result at any step ends the program before a
 * form runs. After log-on, the user's POS configuration is stored on PosBill2, and a replication
 * subscriber also gets its paths set and a replication browser. For the USB edition, checkLicense
 * also starts a one-minute timer whose handler keeps rechecking the dongle while the bill form
 * runs.
 */
using System;
using System.Windows.Forms;
using System.Data;
using DataAccess;

namespace POS
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // Set first, before any option below is read.
            DataAccess.WindowsReg.PROGRAMROOTE = "NordelixSoft";
            Application.EnableVisualStyles();
            
            // The language chosen last time; it is read again below if the language dialog runs.
            string cult = DataAccess.OptionsData.GetLanguage();
            // When GetShowLang returns 0, the language dialog is shown first. Both branches then
            // do the same culture, direction and log-on steps.
            if (DataAccess.OptionsData.GetShowLang() == 0)
            {
                // Closing the language dialog with anything but OK quits the program.
                if (new WindowsInterface.LanguageForm().ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;
                // Read again because the dialog may have stored a new choice.
                cult = DataAccess.OptionsData.GetLanguage();
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(cult);
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(cult);
                // A culture name beginning with ar, such as ar-EG, switches both the docking UI
                // and the data layer to right-to-left; a name such as en-US sets both back to
                // left-to-right.
                if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name.ToLower().StartsWith("ar"))
                {
                    WindowsInterface.DockingMainForm.m_RToL = true;
                    DataAccess.BaseClass.m_RToL = true;
                }
                else
                {
                    WindowsInterface.DockingMainForm.m_RToL = false;
                    DataAccess.BaseClass.m_RToL = false;
                }

                // A failure at any step of opening and logging on ends Main without running a
                // form.
                if (OpenAndLogOn())
                {
                    // Loaded for the logged-on user and stored in a static field before the
                    // PosBill2 form is constructed.
                    POS.PosBill2.s_POSConfigTbl = AccDataAccess.POS.GetPostConfigOfUser(DataAccess.BaseClass.GetCurrentUserInfo().m_Guid);
                    // On a replication subscriber the branch id is set first, then the paths, and
                    // then the replication browser is shown beside the bill form.
                    if (AccDataAccess.ReplData.IsReplicationSateSub())
                    {
                        DataAccess.BaseClass.CurrentBranchGUID = AccDataAccess.ReplData.GetCurSubGUID();
                        initPathis();
                        ShowDockingReplBrowser();
                    }
                    FillSearchEnginCardsClass();
                    // Run blocks until this bill form closes, and that ends the application.
                    Application.Run(new PosBill2("SalesBillType", true));
                }
                else return;

            }
            else
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(cult);
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(cult);
                // Same direction rule as in the language-dialog branch.
                if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name.ToLower().StartsWith("ar"))
                {
                    WindowsInterface.DockingMainForm.m_RToL = true;
                    DataAccess.BaseClass.m_RToL = true;
                }
                else
                {
                    WindowsInterface.DockingMainForm.m_RToL = false;
                    DataAccess.BaseClass.m_RToL = false;
                }

                if (OpenAndLogOn())
                {
                    POS.PosBill2.s_POSConfigTbl = AccDataAccess.POS.GetPostConfigOfUser(DataAccess.BaseClass.GetCurrentUserInfo().m_Guid);
                    if (AccDataAccess.ReplData.IsReplicationSateSub())
                    {
                        DataAccess.BaseClass.CurrentBranchGUID = AccDataAccess.ReplData.GetCurSubGUID();
                        initPathis();
                        ShowDockingReplBrowser();
                    }
                    FillSearchEnginCardsClass();
                    Application.Run(new PosBill2("SalesBillType", true));
                }
                else return;

            }
        }


        /// <summary>
        /// Hands the customer card type to the search result form through its static field.
        /// </summary>
        public static void FillSearchEnginCardsClass()
        {
            ControlLibrary.SearchResultForm.m_CustomerCard = typeof(WindowsInterface.CustomerCard);
        }
        /// <summary>
        /// Uses Show, not ShowDialog, so Main goes on to Application.Run while the browser stays
        /// open.
        /// </summary>
        public static void ShowDockingReplBrowser()
        {
            WindowsInterface.Replication.ReplBrowser replForm = new WindowsInterface.Replication.ReplBrowser();
            replForm.Show();
        }

        /// <summary>
        /// Uses the desktop path stored in the registry, or else a desktop subfolder of the startup
        /// folder. Icons sit in an images folder beneath it: with no stored path and a startup
        /// folder of C:\App, icons go to C:\App\desktop\images\. A stored path must end with a
        /// backslash, because images\ is appended to it directly.
        /// </summary>
        static public void initPathis()
        {
            if (DataAccess.WindowsReg.GetDesktopPath() != null)
            {

                WindowsInterface.HomeForm.m_desktopPath = DataAccess.WindowsReg.GetDesktopPath();
            }
            else
                WindowsInterface.HomeForm.m_desktopPath = Application.StartupPath + "\\desktop\\";
            WindowsInterface.HomeForm.m_IconsPath = WindowsInterface.HomeForm.m_desktopPath + "images\\";
        }
        /// <summary>
        /// Starts true and is cleared whenever a licence or user-count check fails.
        /// </summary>
        static bool m_hasLicense = true;

        /// <summary>
        /// Returns true only after the licence check, the opening of a database of the required
        /// version, the user-count check and the log-on dialog all succeed.
        /// </summary>
        private static bool OpenAndLogOn()
        {

            if (!checkLicense())
                return false;

            bool success = false;
            Business.OpenDatabase.DataRegistry RegUser = null;

            // Holding Ctrl alone at start-up, with no other modifier, forces the database chooser
            // even when only one registry is saved.
            if (Control.ModifierKeys == Keys.Control)
            {
                // فتح اجباري
                WindowsInterface.OpenForm openForm = new WindowsInterface.OpenForm(1);
                if (openForm.ShowDialog() == DialogResult.OK)
                {
                    RegUser = openForm.m_SelectedDataRegistry;
                    success = OpenSelectedData(RegUser);
                }

            }
            else
            {

                // جلب النتائج من الريجستري
                Business.OpenDatabase.DataRegistryCollection dataRegistrys = Business.OpenDatabase.LoadDataRegistriesFromReg();
                // With exactly one saved registry the database opens without asking; with none or
                // several, the chooser is shown.
                if (dataRegistrys.Count == 1)
                {
                    RegUser = dataRegistrys[0];
                    success = OpenSelectedData(RegUser);
                }
                else
                {
                    WindowsInterface.OpenForm openForm = new WindowsInterface.OpenForm(1);
                    if (openForm.ShowDialog() == DialogResult.OK)
                    {
                        RegUser = openForm.m_SelectedDataRegistry;
                        success = OpenSelectedData(RegUser);
                    }
                }
            }

            //نفتح واجهة الدخول
            if (success && RegUser != null)
            {
                DataSet lic = null;
                // The user-count check runs only after a database is open. On failure, lic, which
                // the call fills, is passed to the notice form.
                if (!DataAccess.HardwareKey.CheckUserCount(ref lic))
                {
                    m_hasLicense = false;
                    WindowsInterface.USB_Version.UserCountLicenseIsNotEnough freeVerForm = new WindowsInterface.USB_Version.UserCountLicenseIsNotEnough(lic);
                    freeVerForm.ShowDialog();
                    return false;
                }
                // A cancelled log-on falls through to return false.
                WindowsInterface.LogonFrom logonForm = new WindowsInterface.LogonFrom(RegUser, RegUser.m_defaultUser, RegUser.m_Name, RegUser.m_connectionInfo, 1);
                if (logonForm.ShowDialog() == DialogResult.OK)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Accepts the database only when its version equals reqVersion exactly. On SQL Server the
        /// version comes from the HRMSVersion extended property, and for other types from
        /// GetVersion. Any exception while reading is shown to the user and yields false; an
        /// HrmsException also gets the network-error text.
        /// </summary>
        public static bool OpenSelectedData(Business.OpenDatabase.DataRegistry DataRegistry)
        {
            int hrmsVer = 0;
            int reqVersion = 39;

            string ConnectionString = DataRegistry.m_connectionInfo.GetConnectionString();
            try
            {
                if (BaseClass.m_DataType == BaseClass.DataBaseType.SQLServer)
                {
                    hrmsVer = Convert.ToInt32(ExtendedProperties.GetHRDBProp(DataRegistry.m_connectionInfo, DataRegistry.m_connectionInfo.DataBaseName, "HRMSVersion"));
                    int hrmsExtVer = Convert.ToInt32(ExtendedProperties.GetHRDBProp(DataRegistry.m_connectionInfo, DataRegistry.m_connectionInfo.DataBaseName, "HRMSExtVer"));
                }
                else
                {
                    hrmsVer = ExtendedProperties.GetVersion(DataRegistry.m_connectionInfo);
                    int hrmsExtVer = ExtendedProperties.GetExtVer(DataRegistry.m_connectionInfo);
                }
            }
            catch (HrmsException ex)
            {
                MessageBox.Show(ControlLibrary.BaseForm.GetString("ErrorInNetWork") + "\n" + ex.Message, ControlLibrary.BaseForm.GetString("SOFTWARENAME"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ControlLibrary.BaseForm.GetString("SOFTWARENAME"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }

            // With reqVersion 39: version 39 sets the connection string and returns true. Version
            // 40 reports a database newer than the application and 38 one older, and both return
            // false.
            if (hrmsVer == reqVersion)
            {
                // Set only on an exact match, so no other version leaves the connection pointed at
                // this database.
                Business.BaseClass.SetConnectionString(ConnectionString);
                return true;
            }
            else if (hrmsVer > reqVersion)
            {
                MessageBox.Show(ControlLibrary.BaseForm.GetString("DBVersionGreaterThanAppVersion"), ControlLibrary.BaseForm.GetString("SOFTWARENAME"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
            else if (hrmsVer < reqVersion)
            {
                MessageBox.Show(ControlLibrary.BaseForm.GetString("DBVersionSmallerThanAppVersion"), ControlLibrary.BaseForm.GetString("SOFTWARENAME"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Non-USB editions pass at once. The USB edition needs a valid dongle, or an activation
        /// dialog closed with something other than Cancel, and an expiry date that has not passed.
        /// </summary>
        private static bool checkLicense()
        {
            if (WindowsInterface.DockingMainForm.isUSBver())
            {
                DateTime ExpierDate = DateTime.MinValue;
                if (!WindowsInterface.USBVerion.CheckUSBLicense(out ExpierDate))
                {
                    WindowsInterface.ActivateByHDDSerial ActivateByHDDSerialFrom = new WindowsInterface.ActivateByHDDSerial();
                    if (ActivateByHDDSerialFrom.ShowDialog() == DialogResult.Cancel)
                    {
                        MessageBox.Show("License key isn't correct, please check USB Dongle or check it with support teams.", ControlLibrary.BaseForm.GetString("Application"));
                        m_hasLicense = false;
                        return false;
                    }
                }
                else
                {
                    // TimeSpan.Days counts whole days, truncated toward zero. An expiry 3 days 5
                    // hours away gives 3 and a warning. An expiry 10 hours ago gives 0, not a
                    // negative number, so it passes with a 0-day warning.
                    if ((ExpierDate - DateTime.Now).Days < 0)
                    {
                        MessageBox.Show("License is Expired, please Contact your Supplier.", ControlLibrary.BaseForm.GetString("Application"));
                        m_hasLicense = false;
                        return false;
                    }
                    else if ((ExpierDate - DateTime.Now).Days < 7)
                    {
                        int days = (ExpierDate - DateTime.Now).Days;
                        MessageBox.Show("License will Expire in : " + days.ToString() + " Days" + System.Environment.NewLine + "please Contact your Supplier.", ControlLibrary.BaseForm.GetString("Application"));
                    }
                }

                // Replaces PosBill2.usbTimer and starts it. A Windows Forms timer ticks on the UI
                // thread, here every 60000 ms, once the message loop is running.
                PosBill2.usbTimer = new System.Windows.Forms.Timer();
                PosBill2.usbTimer.Interval = 60000; // every min
                PosBill2.usbTimer.Tick += new EventHandler(CheckUSBLicense_Tick);
                PosBill2.usbTimer.Start();

            }
            return true;
        }

        /// <summary>
        /// Does nothing while the licensed serial number is plugged in. Otherwise it rechecks the
        /// licence: a failed check opens the WhereUSBLicense dialog with the timer, and an expired
        /// date opens it with the expiry message. A licence that is still valid leaves the handler
        /// silent. The dialogs are modal, so the bill form stays blocked until they close.
        /// </summary>
        private static void CheckUSBLicense_Tick(object sender, EventArgs e)
        {
            if (!WindowsInterface.USBSerialNumber.IsSerialNumberPlugin2(WindowsInterface.USBVerion.g_LicenseSerialNumber))
            {
                string menssage = "";

                DateTime ExpierDate = DateTime.MinValue;
                if (!WindowsInterface.USBVerion.CheckUSBLicense(out ExpierDate))
                {
                    WindowsInterface.WhereUSBLicense whereUSBLicense = new WindowsInterface.WhereUSBLicense(POS.PosBill2.usbTimer, "");
                    whereUSBLicense.ShowDialog();
                    return;
                }
                if ((ExpierDate - DateTime.Now).Days < 0)
                {
                    menssage = "License is Expired, please Contact your Supplier.";
                    m_hasLicense = false;

                    WindowsInterface.WhereUSBLicense whereUSBLicense = new WindowsInterface.WhereUSBLicense(POS.PosBill2.usbTimer, menssage);
                    whereUSBLicense.ShowDialog();
                }
            }

        }

    }
}
