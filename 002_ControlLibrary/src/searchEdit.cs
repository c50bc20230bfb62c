/*
 * A text box that binds to one database record, chosen through a search, and shows that record as
 * code-name text. The bound record is held in m_GUID, m_code and m_name. Setting GUID fills them
 * through DbTools.GetRec, and Search fills them from the first SearchEngine result; Search runs on
 * Enter, F3, the embedded button, or on leaving the box with unresolved text. Any edit the user
 * makes unbinds the record, so text the control writes itself goes through
 * SetTextWithoutProcessChanged, which raises a one-shot flag that m_TextChanged consumes.
 * OnChangeGUID is raised when the binding changes, except through setData or direct writes to the
 * public m_GUID field.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace ControlLibrary
{
     /// <summary>
     /// Button that cannot take focus, so clicking it leaves focus in the owning text box instead
     /// of moving focus away and firing the box's Leave handler first.
     /// </summary>
     internal class NoSelectButton : System.Windows.Forms.Button
     {
        public NoSelectButton()
        {
            this.SetStyle(System.Windows.Forms.ControlStyles.Selectable, false);
        }
    } 
    /// <summary>
    /// The lookup settings (TableName, Fields, captions and the code, name and Latin name field
    /// names) are read by the GUID setter, Search and OpenCard, so they need values before a key is
    /// assigned or a search runs.
    /// </summary>
    public class searhcEdit : TextBox
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Search button placed inside the text box's own Controls collection; SetButtonLocation
        /// decides which side it sits on.
        /// </summary>
        NoSelectButton m_searchButtom;
		private string m_TableName;
		private string m_OrderByCmd;
		private string m_Fields;
        private string m_FieldsCaption;
        private string m_FieldsCaptionLatin;
        private string m_NameField;
        private string m_LatinNameField;
        private string m_CodeField;
        /// <summary>
        /// One-shot flag: set by SetTextWithoutProcessChanged just before a programmatic Text
        /// change and cleared by the next m_TextChanged, which then skips unbinding the record.
        /// </summary>
        private bool m_StopProcessChangText = false;
        
        /// <summary>
        /// Edit-control margin message and its side flags for SendMessage; EM_SETMARGINS takes the
        /// flags in wParam and packs the left margin into the low word and the right margin into
        /// the high word of lParam.
        /// </summary>
        private const Int32 EC_LEFTMARGIN = 0x1;
        private const Int32 EC_RIGHTMARGIN = 0x2;
        private const Int32 EM_SETMARGINS = 0xD3;
        private const Int32 EM_GETMARGINS = 0xD4;
        
        private const Int32 GWL_EXSTYLE = -20;
        private const Int32 WS_EX_RIGHT = 0x00001000;
        private const Int32 WS_EX_LEFT = 0x00000000;
        private const Int32 WS_EX_RTLREADING = 0x00002000;
        private const Int32 WS_EX_LTRREADING = 0x00000000;
        private const Int32 WS_EX_LEFTSCROLLBAR = 0x00004000;
        private const Int32 WS_EX_RIGHTSCROLLBAR = 0x00000000;
        
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern Int32 SendMessage(IntPtr hwnd, Int32 wMsg,
        Int32 wParam, Int32 lParam);
        
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern Int32 GetWindowLong(IntPtr hWnd, Int32 dwStyle);

        /// <summary>
        /// Raised after the bound record changes or is cleared; handlers can read GUID, CodeVal and
        /// NameVal for the new state.
        /// </summary>
        public event System.EventHandler OnChangeGUID;

        /// <summary>
        /// Public field: writing it directly skips the lookup, the text update and the OnChangeGUID
        /// event that the GUID setter performs.
        /// </summary>
        public Guid m_GUID = Guid.Empty;


        /// <summary>
        /// Code and name of the bound record; both are empty when nothing is bound.
        /// </summary>
        private string m_code = "";
        private string m_name = "";
		



        /// <summary>
        /// Designer constructor; adding itself to the container lets the container dispose it.
        /// </summary>
        public searhcEdit(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            initializeAll();
        }

        public searhcEdit()
        {
            initializeAll();
        }
        public string TableName
        {
            get
            {
                return m_TableName;
            }
            set
            {
                m_TableName = value;
            }
        }
        public string OrderByCmd
        {
            get
            {
                return m_OrderByCmd;
            }
            set
            {
                m_OrderByCmd = value;
            }
        }
        public string Fields
        {
            get
            {
                return m_Fields;
            }
            set
            {
                m_Fields = value;
            }
        }
        public string FieldsCaption
        {
            get
            {
                return m_FieldsCaption;
            }
            set
            {
                m_FieldsCaption = value;
            }
        }
        public string FieldsCaptionLatin
        {
            get
            {
                return m_FieldsCaptionLatin;
            }
            set
            {
                m_FieldsCaptionLatin = value;
            }
        }
        public string NameField
        {
            get
            {
                return m_NameField;
            }
            set
            {
                m_NameField = value;
            }
        }
        public string LatinNameField
        {
            get
            {
                return m_LatinNameField;
            }
            set
            {
                m_LatinNameField = value;
            }
        }
        public string CodeField
        {
            get
            {
                return m_CodeField;
            }
            set
            {
                m_CodeField = value;
            }
        }
        /// <summary>
        /// The setter resets code and name, then either clears the text for Guid.Empty or loads the
        /// record from TableName. It raises OnChangeGUID in every case, including when the record
        /// is missing.
        /// </summary>
        public Guid GUID
        {
            get
            {
                return m_GUID;
            }
            set
            {
                m_GUID = value;
                m_code = "";
                m_name = "";
                if (m_GUID == Guid.Empty)
                {
                    SetTextWithoutProcessChanged("");
                }
                else
                {
                    // Only the first row of the first returned table is used.
                    System.Data.DataSet ds = DataAccess.DbTools.GetRec(m_TableName, m_GUID);
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        m_code = (string)ds.Tables[0].Rows[0][CodeField];
                        string s = (string)ds.Tables[0].Rows[0][NameField];
                        // The Latin name replaces the name only in left-to-right layout and only
                        // when that column is neither null nor empty; with RightToLeft.Yes the
                        // NameField value is always shown.
                        if (this.RightToLeft == System.Windows.Forms.RightToLeft.No && !ds.Tables[0].Rows[0].IsNull(LatinNameField) && ((string)ds.Tables[0].Rows[0][LatinNameField] != ""))
							s = (string)ds.Tables[0].Rows[0][LatinNameField];
                        m_name = s;
						// The display text is built by GetCodeName from the chosen name and the
						// code, and is written without triggering the unbinding in m_TextChanged.
						SetTextWithoutProcessChanged(DataAccess.DbTools.GetCodeName(s,(string)ds.Tables[0].Rows[0][CodeField]));
                    }
                    else
                    {
                        // Unknown key: the text is cleared and a message box names the key and the
                        // table, while m_GUID keeps the assigned value.
                        SetTextWithoutProcessChanged("");
						MessageBox.Show("This value: [" + value.ToString() + "] \r does not exist in the table Source :" + this.TableName, "Application");
                    }
                }
                if (OnChangeGUID != null)
                    OnChangeGUID.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Read-only; it changes only through the GUID setter, Search, m_TextChanged and setData.
        /// </summary>
        public string CodeVal
        {
            get
            {
                return m_code;
            }
        }
        public string NameVal
        {
            get
            {
                return m_name;
            }
        }
        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if(disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        /// <summary>
        /// Sets the designer size and wires every event handler; it runs once from initializeAll,
        /// after the button already exists.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // searchEdit
            // 
            this.Location = new System.Drawing.Point(160, 48);
            this.Size = new System.Drawing.Size(88, 20);
            this.RightToLeftChanged += new System.EventHandler(this.searhcEdit_RightToLeftChanged);

            this.TextChanged += new System.EventHandler(this.m_TextChanged);
            this.DoubleClick += searhcEdit_DoubleClick;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.searchEdit_KeyDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EnterHndling);
            this.Leave += new System.EventHandler(this.searchEdit_Leave);
            this.Resize += new System.EventHandler(this.searhcEdit_Resize);
            this.ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// The order matters: the button is created and added first, the designer setup then sizes
        /// the box and hooks events, and the button is placed last so SetButtonLocation reads the
        /// final client size.
        /// </summary>
        private void initializeAll()
        {
            //
            // search button
            initializeButton();
            this.Controls.Add(m_searchButtom);
            //
            // search edit;
            InitializeComponent();
            // Switches the input language on every construction; see m_changeLanguage.
            this.m_changeLanguage();
            SetButtonLocation();
            

        }
        /// <summary>
        /// Places the button top-left at (1,1) in right-to-left layout, otherwise against the right
        /// edge; for a client area of 84 by 16 that gives x = 84 - 16 - 1 = 67. The anchor keeps
        /// the button on its side when the box is resized.
        /// </summary>
        private void SetButtonLocation()
        {
            if (this.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
            {
                m_searchButtom.Location = new System.Drawing.Point(1, 1);
                m_searchButtom.Anchor = AnchorStyles.Top | AnchorStyles.Left;

            }
            else
            {
                m_searchButtom.Location = new System.Drawing.Point(this.ClientSize.Width - this.ClientSize.Height - 1, 1);
                m_searchButtom.Anchor = AnchorStyles.Top | AnchorStyles.Right;

            }
        }
        /// <summary>
        /// The button side is this.Size.Height - 1. It is read before InitializeComponent sets the
        /// 88 by 20 size, so it takes the control's height at that moment.
        /// </summary>
        private void initializeButton()
        {
            m_searchButtom = new NoSelectButton();
            m_searchButtom.Cursor = System.Windows.Forms.Cursors.Hand;
            this.SuspendLayout();
            m_searchButtom.Name = "button1";

            // The button image is read from a resource embedded in this assembly.
            System.Drawing.Image image = ImageTools.CreateImageFromResources("ControlLibrary.images.Trace.bmp", typeof(searhcEdit).Assembly);
            m_searchButtom.BackgroundImage = image;
            m_searchButtom.BackgroundImageLayout = ImageLayout.Stretch;
            m_searchButtom.Size = new System.Drawing.Size(this.Size.Height-1,this.Size.Height-1);
            // TabStop false, together with NoSelectButton, keeps the button out of keyboard focus
            // entirely.
            m_searchButtom.TabStop = false;
            m_searchButtom.Text = "";
            m_searchButtom.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            m_searchButtom.FlatAppearance.BorderColor = System.Drawing.Color.White;
            m_searchButtom.FlatAppearance.BorderSize = 1;
            m_searchButtom.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            m_searchButtom.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            m_searchButtom.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;

            m_searchButtom.Click += new System.EventHandler(this.m_searchButtom_Click);
            this.ResumeLayout();
        }
        /// <summary>
        /// Makes the last installed input language whose culture English name starts with Arabic
        /// the current one; if none matches, nothing changes.
        /// </summary>
        public void m_changeLanguage()
        {
            foreach (InputLanguage lang in InputLanguage.InstalledInputLanguages)
            {
                if (lang.Culture.EnglishName.StartsWith("Arabic"))
                {
                    InputLanguage.CurrentInputLanguage = lang;
                }

            }
        }
        public string getText()
        {
            return this.Text;
        }
        /// <summary>
        /// The Enter key arrives as character 13, the same value as Keys.Enter, and starts a
        /// search.
        /// </summary>
        private void EnterHndling(Object sender,KeyPressEventArgs arg)
        {
            if(arg.KeyChar == (char)Keys.Enter)
            {
                Search();
            }
        }
        /// <summary>
        /// F3 searches, and Ctrl+F2 opens the card for the bound record.
        /// </summary>
        private void searchEdit_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.F3)
            {
                Search();
            }
            if(e.KeyCode == Keys.F2 && ModifierKeys.HasFlag(Keys.Control))
            {
                OpenCard();
            }
        }
        /// <summary>
        /// Opens the card form for the bound record. It does nothing when no record is bound, for a
        /// table name not listed, or when the user lacks browse permission for a table that checks
        /// it. Department, employee, job, class, attendance and company tables open without any
        /// permission check.
        /// </summary>
        private void OpenCard()
        {
            if (m_GUID != Guid.Empty)
            {
                Type formType = null;

                switch (m_TableName)
                {
                    case "Store":
						if(AccDataAccess.Security.GetSecOfFunc_FromCash(AccDataAccess.Permission.CardPermissionGUID.StoreCard).m_Browse)
							formType = ControlLibrary.SearchResultForm.m_StoreCard;
                        break;
                    case "CostCenter":
						if (AccDataAccess.Security.GetSecOfFunc_FromCash(AccDataAccess.Permission.CardPermissionGUID.CostCenterCard).m_Browse)
						formType = ControlLibrary.SearchResultForm.m_CostCard;
                        break;
                    case "vwAccFinal":
                    case "vwAccGroup":
                    case "AccGroup":
                    case "vwAccParentsAndFinal":
						if (AccDataAccess.Security.GetSecOfFunc_FromCash(AccDataAccess.Permission.CardPermissionGUID.AccGroupCard).m_Browse)
							formType = ControlLibrary.SearchResultForm.m_AccGroupCard;
                        break;
                    case "Account":
						if (AccDataAccess.Security.GetSecOfFunc_FromCash(AccDataAccess.Permission.CardPermissionGUID.AccountCard).m_Browse)
							formType = ControlLibrary.SearchResultForm.m_AccountCard;
                        break;
                    case "MatGroup":
						if (AccDataAccess.Security.GetSecOfFunc_FromCash(AccDataAccess.Permission.CardPermissionGUID.MatGroup).m_Browse)
							formType = ControlLibrary.SearchResultForm.m_MatGroupCard;
                        break;
					case "Material":
					case "vwNVMaterial":
						if (AccDataAccess.Security.GetSecOfFunc_FromCash(AccDataAccess.Permission.CardPermissionGUID.MaterialCard).m_Browse)
							formType = ControlLibrary.SearchResultForm.m_MaterialCard;
                        break;
					case "vwNVCustomer":
						if (AccDataAccess.Security.GetSecOfFunc_FromCash(AccDataAccess.Permission.CardPermissionGUID.CustomerCard).m_Browse)
							formType = ControlLibrary.SearchResultForm.m_CustomerCard;
                        break;
					case "Department":
					case "vwDepartment":
						formType = ControlLibrary.SearchResultForm.m_DepartmentCard;
                        break;
					case "vwEmployee":
					case "Employee":
						formType = ControlLibrary.SearchResultForm.m_EmployeeCard;
                        break;
					case "vwJob":
					case "Job":
					case "Jobs":
						formType = ControlLibrary.SearchResultForm.m_JobCard;
                        break;
					case "Class":
					case "vwClass":
						formType = ControlLibrary.SearchResultForm.m_ClassCard;
                        break;
					case "vwAttSys":
					case "AttendanceSys":
					case "AttSys":
						formType = ControlLibrary.SearchResultForm.m_AttSysCard;
                        break;
					case "CompInfo":
						formType = ControlLibrary.SearchResultForm.m_CompanyCard;
                        break;
					case "AssetGroup":
						if (AccDataAccess.Security.GetSecOfFunc_FromCash(AccDataAccess.Permission.CardPermissionGUID.AssetGroupCard).m_Browse)
							formType = ControlLibrary.SearchResultForm.m_AssetGroupCard;
                        break;
					case "Asset":
						if (AccDataAccess.Security.GetSecOfFunc_FromCash(AccDataAccess.Permission.CardPermissionGUID.AssetCard).m_Browse)
							formType = ControlLibrary.SearchResultForm.m_AssetCard;
                        break;
                }
                if (formType != null)
                {
                    // The chosen form type needs a constructor that takes the Guid; the form is
                    // shown as a modal dialog.
                    System.Windows.Forms.Form searcheForm = Activator.CreateInstance(formType, GUID) as System.Windows.Forms.Form;
                    searcheForm.ShowDialog();
                }

            }
        }
		private void m_searchButtom_Click(object sender, System.EventArgs e)
		{
			
			Search();
        }
        /// <summary>
        /// Runs SearchEngine and binds the first result, or clears the binding when there is no
        /// result; OnChangeGUID is raised either way.
        /// </summary>
        private void Search()
        {

            // Caption choice: in left-to-right layout a non-empty FieldsCaptionLatin wins, and a
            // null or empty choice falls back to Fields. For example, a null FieldsCaptionLatin
            // passes the first test, yields null, and so ends up as Fields.
            string fieldsCaption = FieldsCaption;
            if (this.RightToLeft == System.Windows.Forms.RightToLeft.No && FieldsCaptionLatin != "")
            {
                fieldsCaption = FieldsCaptionLatin;
            }

            if (fieldsCaption == null || fieldsCaption == "")
                fieldsCaption = Fields;

            SearchEngine se = new SearchEngine(TableName, Fields, fieldsCaption, OrderByCmd);
            SearchEngine.SearchResults s;
            // Unbound: search by the typed text. Bound: the box shows the code-name display, so an
            // empty string is searched instead.
            if (GUID.Equals(Guid.Empty))
                s = se.Search(this.Text);
            else
                s = se.Search("");//search blank
            if (s != null && s.Count > 0)
            {
                // Only the first result is taken, and its text is written without the unbinding
                // step in m_TextChanged.
                m_GUID = s[0].m_Guid;
                m_code = s[0].m_Code;
                string s1 = s[0].m_Name;
                if (this.RightToLeft == System.Windows.Forms.RightToLeft.No && s[0].m_LatinName != "")
                    s1 = s[0].m_LatinName;
                m_name = s1;
                SetTextWithoutProcessChanged(DataAccess.DbTools.GetCodeName(s1,s[0].m_Code));
                if (OnChangeGUID != null)
                    OnChangeGUID.Invoke(this, new System.EventArgs());

            }
            else
            {
                // No result: the binding and text are cleared. Text is set directly here, so
                // m_TextChanged also runs normally when the text was not already empty.
                m_GUID = System.Guid.Empty;
                m_code = "";
                m_name = "";
                this.Text = "";
                if (OnChangeGUID != null)
                    OnChangeGUID.Invoke(this, new System.EventArgs());
            }
        }


        /// <summary>
        /// Any text change not made through SetTextWithoutProcessChanged unbinds the record and
        /// raises OnChangeGUID; a flagged change only resets the flag.
        /// </summary>
        private void m_TextChanged(object sender, System.EventArgs e)
        {
            if (!m_StopProcessChangText)
            {

                m_GUID = Guid.Empty;
                m_code = "";
                m_name = "";
                if (OnChangeGUID != null)
                    OnChangeGUID.Invoke(this, new EventArgs());
            }
            else
               m_StopProcessChangText = false;
        }



        /// <summary>
        /// Leaving with typed text but no bound record resolves the text through Search, which
        /// binds the first match or clears the box.
        /// </summary>
        private void searchEdit_Leave(object sender, System.EventArgs e)
        {
            if (m_GUID == System.Guid.Empty && this.Text != "")
            {
                Search();
            }



        }
		/// <summary>
		/// The flag is set only when the text actually differs. An equal value raises no
		/// TextChanged, so a flag left set would swallow the user's next real edit.
		/// </summary>
		public void SetTextWithoutProcessChanged(String str)
		{
			if (this.Text != str)
			{
				m_StopProcessChangText = true;
				this.Text = str;
			}
		}

		/// <summary>
		/// Sets the margin on the side where text ends: left in right-to-left layout, right
		/// otherwise. A left margin keeps its low 16 bits, and a right margin moves into the high
		/// word; for example, 20 becomes 0x140000.
		/// </summary>
		private void FarMargin(int margin)
		{
			int NewMargin;
			if (RightToLeft == RightToLeft.Yes)
				NewMargin = EC_LEFTMARGIN;
            else
				NewMargin = EC_RIGHTMARGIN;
			if (NewMargin == EC_LEFTMARGIN)
				margin = margin & 0xFFFF;
			else
				margin = margin * 0x10000;
			SendMessage(this.Handle, EM_SETMARGINS, NewMargin, margin);
		}

		/// <summary>
		/// Uses the same packing as FarMargin, for the side where text starts: right in
		/// right-to-left layout, left otherwise.
		/// </summary>
		private void NearMargin(int margin)
		{
			int NewMargin;
			if (RightToLeft == RightToLeft.Yes)
				NewMargin = EC_RIGHTMARGIN;
			else
				NewMargin = EC_LEFTMARGIN;
			if (NewMargin == EC_LEFTMARGIN)
				margin = margin & 0xFFFF;
			else
				margin = margin * 0x10000;
			SendMessage(this.Handle, EM_SETMARGINS, NewMargin, margin);
		}

        private void searhcEdit_Resize(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Moves the button to the correct side after the layout direction changes.
        /// </summary>
        private void searhcEdit_RightToLeftChanged(object sender, System.EventArgs e)
        {
            SetButtonLocation();
        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }
        /// <summary>
        /// Binds key, code and name from the caller without a database lookup and without raising
        /// OnChangeGUID; an empty Name clears the text instead of calling GetCodeName.
        /// </summary>
        public void setData(Guid g, string Code,string Name)
        {
            m_GUID = g;
            m_code = Code;
            m_name = Name;
            SetTextWithoutProcessChanged(Name == "" ? "" : DataAccess.DbTools.GetCodeName(Name, Code));
        }

        /// <summary>
        /// Double-click opens the card, the same as Ctrl+F2.
        /// </summary>
        private void searhcEdit_DoubleClick(object sender, System.EventArgs e)
        {
            OpenCard();
        }
    }
}
