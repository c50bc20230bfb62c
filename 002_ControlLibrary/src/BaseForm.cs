/*
 * Base form for the application's windows. When shown, it centers itself over its owner. On load
 * it rewrites control texts through the cached terms table, and F1 opens the help file at TopicId.
 * Static helpers resolve display names for fields and attendance parameters from the database,
 * with fallbacks, and checkDate rejects dates on or before the effective freeze date.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data.SqlClient;
using System.Data;
using DataAccess;
using System.ComponentModel;

namespace ControlLibrary
{
    public class BaseForm : Form
    {
        private Container components;
        protected LogFileData.Objects m_object;
        /// <summary>
        /// Help topic passed to ShowHelp. The constructor calls the virtual settopicId, so a
        /// derived override runs before the derived constructor body.
        /// </summary>
        protected string TopicId = "1";

        private static string m_ApplicationName = "";

        public BaseForm()
        {
            InitializeComponent();
            settopicId();
        }


        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Forms named "Info" or "Picture" keep their own position. For example, owner Left
            // 100, Width 800 and this Width 300 give x = 100 + 400 - 150 = 350.
            if (Owner != null && Name != "Info" && Name != "Picture")
            {
                int x = Owner.Left + (Owner.Width / 2) - (Width / 2);
                int y = Owner.Top + (Owner.Height / 2) - (Height / 2);
                Point np = new Point(x, y);
                Location = np;
            }
        }

        /// <summary>
        /// The windows this one owns, such as a message box it showed, let go of it when it
        /// closes, so that finalizing them later doesn't lay out this closed window.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            foreach (Form owned in OwnedForms)
                owned.Owner = null;
            base.OnFormClosed(e);
        }

        public virtual void settopicId()
        {
            this.TopicId = "1";
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // A window that is finalized leaves its owner and the other windows alone: they
                // belong to the UI thread, not to the finalizer's.
                base.Dispose(disposing);
            }
        }


        /// <summary>
        /// Besides sizing and font, this hooks up the Load handler that translates terms and the
        /// HelpRequested handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(296, 245);
            this.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Name = "BaseForm";
            this.Text = "BaseForm";
            this.Load += new System.EventHandler(BaseForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(BaseForm_HelpRequested);
            this.ResumeLayout(false);

        }

        public static string GetString(string name)
        {
            return ResourceTools.GetString(name);
        }
        /// <summary>
        /// Chooses a source by prefix. The test is case-insensitive, but the rest of the text keeps
        /// its case. "Calculated:Total" returns "Total"; "calculated:a:b" returns only "a", the
        /// piece between the first two colons.
        /// </summary>
        public static string GetChangedString(string name)
        {
            string tmp;
            if (name.ToLower().StartsWith("calculated:"))
            {
                string[] p = name.Split(':');
                return p[1];
            }
            else if (name.ToLower().StartsWith("param="))
            {

                // The six characters of "param=" are dropped and the rest is treated as a
                // parameter GUID string.
                return GetparamName(name.Substring(6));
            }
            else if (BaseClass.m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                SqlCommand command1 = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                // Right-to-left mode always takes ArabicName; otherwise LatinName is used unless
                // it is empty, in which case ArabicName is used.
                if (BaseClass.m_RToL == true)
                {
                    command1.CommandText = "Select ArabicName from FieldNames where FieldName=@name";
                }
                else
                {
                    command1.CommandText = "Select case latinName when '' then ArabicName else LatinName End from FieldNames where FieldName=@name";
                }
                command1.Parameters.AddWithValue("@name", name);
                tmp = command1.ExecuteScalar() as string;
                // A missing row or an empty name falls back to the resource string of the same
                // key.
                if ((tmp == "") || (tmp == null))
                {
                    return ResourceTools.GetString(name);
                }
                else
                {
                    return tmp;
                }
            }
            else
            {
                // Any database type other than SQL Server goes through ODBC, whose "?"
                // placeholders are bound by position, so the parameter name given below has no
                // effect.
                System.Data.Odbc.OdbcCommand command1 = new System.Data.Odbc.OdbcCommand("", (System.Data.Odbc.OdbcConnection)BaseClass.GetConnection());
                if (BaseClass.m_RToL == true)
                {
                    command1.CommandText = "Select ArabicName from FieldNames where FieldName=?";
                }
                else
                {
                    command1.CommandText = "Select case latinName when '' then ArabicName else LatinName End from FieldNames where FieldName=?";
                }
                command1.Parameters.AddWithValue("@name", name);
                tmp = command1.ExecuteScalar() as string;
                if ((tmp == "") || (tmp == null))
                {
                    return ResourceTools.GetString(name);
                }
                else
                {
                    return tmp;
                }
            }
        }

        /// <summary>
        /// Returns the localized name of an attendance parameter, or the literal "Param" when no
        /// name is found.
        /// </summary>
        public static string GetparamName(string guid)
        {
            if (BaseClass.m_DataType == BaseClass.DataBaseType.Oracle)
            {
                // new Guid throws FormatException if the text is not a valid GUID.
                AttendanceParamData.AttendanceParamNode node = AttendanceParamData.GetAttendanceParamNode(new Guid(guid));
                // Uses the same rule as field names: Arabic in right-to-left mode or when there is
                // no Latin name.
                string name = (BaseClass.m_RToL || string.IsNullOrEmpty(node.latinNameNode)) ? node.nameNode : node.latinNameNode;
                return string.IsNullOrEmpty(name) ? "Param" : name;
            }
            SqlCommand command1 = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            if (BaseClass.m_RToL == true)
            {
                command1.CommandText = "select Name from attendanceparam where guid=@guid";

            }
            else
            {
                command1.CommandText = "select case latinname when '' then name else LatinName end from attendanceparam where guid=@guid";

            }
            // A null argument is bound as an empty string rather than left without a value.
            command1.Parameters.AddWithValue("@guid", (object)guid ?? "");

            string tmp = command1.ExecuteScalar() as string;
            if ((tmp == "") || (tmp == null))
            {
                return "Param";
            }
            else
            {
                return tmp;
            }
        }



        /// <summary>
        /// Returns true by default; derived forms may override it to return false.
        /// </summary>
        public virtual bool DockingClose()
        {
            return true;
        }

        /// <summary>
        /// Recursively replaces terms in control texts. Types are compared exactly, so subclasses
        /// of TextBox, ComboBox or CheckedListBox are not matched here and fall to the recursive
        /// branch.
        /// </summary>
        private void ProcessTerms(Control ParentControl)
        {
            if (ParentControl.GetType() == typeof(TextBox) || ParentControl.GetType() == typeof(searhcEdit) || ParentControl.GetType() == typeof(DateTimePicker))
                return;
            if (ParentControl.Text != "")
            {
                ParentControl.Text = ResourceTools.ReplaceTerms(ParentControl.Text);
            }
            if (ParentControl.GetType() == typeof(CheckedListBox))
            {
                for (int i = 0; i < ((CheckedListBox)ParentControl).Items.Count; i++)
                {
                    // Only string items are rewritten, so bound or custom objects keep their
                    // identity.
                    if (((CheckedListBox)ParentControl).Items[i].GetType() == typeof(string))
                    {
                        string s = ((CheckedListBox)ParentControl).Items[i].ToString();
                        ((CheckedListBox)ParentControl).Items[i] = ResourceTools.ReplaceTerms(s);
                    }
                }
            }
            else if (ParentControl.GetType() == typeof(ComboBox))
            {
                for (int i = 0; i < ((ComboBox)ParentControl).Items.Count; i++)
                {
                    string s = ResourceTools.ReplaceTerms(((ComboBox)ParentControl).Items[i].ToString());
                    // An item is replaced only when its text changes, so unchanged items remain
                    // the original objects instead of becoming strings.
                    if (s != ((ComboBox)ParentControl).Items[i].ToString())
                        ((ComboBox)ParentControl).Items[i] = s;
                }
            }
            else
            {
                // Children are visited only for controls that are not list boxes or combo boxes.
                foreach (Control ctrl in ParentControl.Controls)
                    ProcessTerms(ctrl);
            }
        }

        private void BaseForm_Load(object sender, EventArgs e)
        {
            // Translation is skipped when no terms are cached.
            if (CashingData.m_Terms != null && CashingData.m_Terms.Rows.Count > 0)
                ProcessTerms(this);
        }

        private void BaseForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            System.Windows.Forms.Help.ShowHelp(this, ".\\WelbeRixHelp.CHM", HelpNavigator.TopicId, TopicId);
        }

        public static bool checkDate(DateTime Value, bool ShowMessage = true)
        {
            bool ActiveFreezEntryDate = OptionsData.GetBool("ActiveFreezEntryDate", false);
            DateTime FreezEntryDate = OptionsData.GetDate("FreezEntryDate");

            // The time of day is dropped, so only calendar days are compared.
            DateTime Entered = new DateTime(Value.Year, Value.Month, Value.Day);

            int FreezeDays = OptionsData.GetInt("FreezDays");
            // For non-admins, the stricter of the global and per-user settings wins: a later user
            // freeze date and a larger user day count.
            if (!BaseClass.GetCurrentUserInfo().m_Admin)
            {
                UserData.FreezInfo info = UserData.getCurrentUserFreezInfo();
                if (info.m_FreezDate != null && info.m_FreezDate > FreezEntryDate)
                {
                    FreezEntryDate = info.m_FreezDate.Value;
                    ActiveFreezEntryDate = true;
                }
                if (info.m_FreezDay > FreezeDays)
                    FreezeDays = info.m_FreezDay;
            }
            if (FreezeDays != 0)
            {
                ActiveFreezEntryDate = true;
                
                // This is today's date at midnight minus the day count. With today the 20th and
                // FreezeDays 3, minDate is the 17th.
                DateTime minDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Date.Day).AddDays(-FreezeDays);
                // The freeze date only moves forward. In the example above, a configured freeze
                // date of the 18th stays the 18th, while the 10th becomes the 17th.
                if (FreezEntryDate < minDate)
                    FreezEntryDate = minDate;
            }


            // A date equal to the freeze date is rejected too. With the freeze on the 17th, the
            // 17th fails and the 18th passes.
            if (ActiveFreezEntryDate && Entered <= FreezEntryDate)
            {
                if (ShowMessage)
                    MessageBox.Show(GetString("DateLessThanFreezDate"), GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
    }

}
