/*
 * Shows the rows a SearchEngine finds in a grid, lets the user narrow them by typing, and turns
 * the selected rows into m_SearchResult. Each constructor builds the columns with InitializeTable
 * and fills rows whose Tag holds the source DataRow. OnOk later reads GUID, Code and Name back out
 * of the selected cells. Typing calls reSearch, which rebuilds columns and rows and reloads saved
 * sizes, kept per user under "search_" plus the table name. Keys are routed form-wide: Enter
 * confirms, Up/Down go to the grid, other characters go to the text box, and F2 opens a new card
 * chosen by table name.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Resources;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DataAccess;

namespace ControlLibrary
{
	public class SearchResultForm: System.Windows.Forms.Form
	{
		/// <summary>
		/// Filled by OnOk from the selected rows; callers read it after the dialog closes.
		/// </summary>
		public SearchEngine.SearchResults m_SearchResult = new SearchEngine.SearchResults();		
		/// <summary>
		/// True while columns are rebuilt or saved sizes applied, so the ColumnWidthChanged and
		/// ResizeEnd handlers skip saving intermediate sizes.
		/// </summary>
		bool m_ThrowFillData = false;

		/// <summary>
		/// These static types are assigned from outside. AddNew_CheckCanAddNew picks one by table
		/// name and creates it with Activator, so each must be a Form with a constructor taking one
		/// string.
		/// </summary>
		public static Type m_AccountCard;
		public static Type m_AccGroupCard;

		public static Type m_MaterialCard;
		public static Type m_MatGroupCard;

		public static Type m_StoreCard;
		public static Type m_CostCard;

		public static Type m_CustomerCard;

		public static Type m_DepartmentCard;

		public static Type m_AttSysCard;

		public static Type m_EmployeeCard;

		public static Type m_JobCard;

		public static Type m_ClassCard;

		public static Type m_CompanyCard;

		public static Type m_AssetCard;
		public static Type m_AssetGroupCard;
				 
		private System.Windows.Forms.TextBox SearchTextBox;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button CancelBtn;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Supplies the table name, the field list with captions and the search text; every refill
		/// runs its Search.
		/// </summary>
		SearchEngine m_SearchEngine;
		private System.Windows.Forms.DataGridView m_gridView;
		private System.Windows.Forms.Button OkBtn;
		public System.Windows.Forms.Button AddNewBtn;
	
		public SearchResultForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Font = new System.Drawing.Font("Tahoma", 9F);
			// With no engine given, the columns are made as for a search that shows no further fields.
			m_SearchEngine = new SearchEngine("", "", "", "");
			InitializeTable();
			setababiclatinCaptions();
		}

		/// <summary>
		/// Only a left-to-right layout gets these English captions; a right-to-left layout keeps
		/// the texts set in InitializeComponent.
		/// </summary>
		void setababiclatinCaptions()
		{
			if(this.RightToLeft != RightToLeft.Yes)
			{
				this.Text = "Search engine";
				OkBtn.Text = "Ok";
				CancelBtn.Text = "Cancel";
				label1.Text = "Search";
			}
		}
		/// <summary>
		/// The first three columns are always Name, GUID and Code at indexes 0, 1 and 2, matching
		/// rowarr[0..2] in the fill methods. Further engine fields follow in m_Fields order,
		/// skipping those three names.
		/// </summary>
		void InitializeTable()
		{
			m_gridView.Columns.Clear();

			DataGridViewColumn dgvcName = new DataGridViewColumn(new DataGridViewTextBoxCell());
			DataGridViewColumn dgvcCode = new DataGridViewColumn(new DataGridViewTextBoxCell());
			// Kept hidden; OnOk reads the GUID of each selected row from this cell by column name.
			DataGridViewColumn dgvGUID = new DataGridViewColumn(new DataGridViewButtonCell());
			
			if(this.RightToLeft == RightToLeft.Yes)
			{
				dgvcName.Name = "Name";
				dgvcName.HeaderText = BaseForm.GetString("Name");
				dgvcCode.HeaderText = BaseForm.GetString("Code");
			}
			else
			{
				dgvcName.HeaderText = "Name";
				dgvcName.Name = "Name";

				dgvcCode.HeaderText = "Code";
			}
			dgvcCode.Name = "Code";
			
			dgvGUID.Name = "GUID";
			
			dgvcName.Width = 200;
			dgvGUID.Visible = false;

			m_gridView.Columns.Add(dgvcName);		
		
			m_gridView.Columns.Add(dgvGUID);
			m_gridView.Columns.Add(dgvcCode);

			// Counts every field, including skipped ones, so a caption is taken from the same
			// position as its field. With fields {"GUID","Name","Code","Phone"} and three
			// captions, index 3 is out of range and the catch falls back to the header "Phone".
			int i= 0;
			foreach(string s in m_SearchEngine.m_Fields)
			{
				if(s != "GUID" && s != "Name" && s != "Code")
				{
					DataGridViewColumn dgvcol = new DataGridViewColumn(new DataGridViewTextBoxCell());
					dgvcol.Name = s;
					try
					{
						dgvcol.HeaderText = m_SearchEngine.m_FieldCaptions[i];
					}
					catch
					{
						dgvcol.HeaderText = m_SearchEngine.m_Fields[i];
					}
					dgvcol.Width = 100;				
					m_gridView.Columns.Add(dgvcol);
				}
				i++;
			}
		
			// Whole-row, read-only selection, so GetSelectedRows works on complete rows.
			m_gridView.AllowUserToAddRows = false;
			m_gridView.AllowUserToDeleteRows = false;
			m_gridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			m_gridView.AllowUserToOrderColumns = false;
			m_gridView.ReadOnly = true;
			m_gridView.BackgroundColor = System.Drawing.Color.White;

		}

		/// <summary>
		/// Fills only the display name, GUID and Code from the table, so it needs Name, LatinName,
		/// GUID and Code columns. The table name also keys saved sizes and the Add New lookup.
		/// </summary>
		public SearchResultForm(DataTable dt)
		{
			this.Font = new System.Drawing.Font("Tahoma", 9F); 
			InitializeComponent();
			// The columns are made as for a search of the given table that shows no further fields.
			m_SearchEngine = new SearchEngine(dt.TableName, "", "", "");
			InitializeTable();

			m_gridView.Rows.Clear();
			foreach(DataRow dr in dt.Rows)
			{
				int ind;
				// Name is used in a right-to-left layout or when LatinName is blank. For example,
				// LatinName "  " trims to "" and falls back to Name.
				if(this.RightToLeft == RightToLeft.Yes || dr["LatinName"].ToString().Trim() == "")
					ind = m_gridView.Rows.Add(new object[] {dr["Name"], dr["GUID"], dr["Code"]});
				else
					ind = m_gridView.Rows.Add(new object[] {dr["LatinName"], dr["GUID"], dr["Code"]});
				// The source row travels with the grid row so OnOk can return it without a bound
				// DataSource.
				m_gridView.Rows[ind].Tag = dr;
			}
			setababiclatinCaptions();

		}

		/// <summary>
		/// If the engine already has search text, assigning it to the text box raises TextChanged,
		/// and reSearch fills the grid. Otherwise the search runs here directly.
		/// </summary>
		public SearchResultForm(SearchEngine en)
		{
			this.Font = new System.Drawing.Font("Tahoma", 9F);
			m_SearchEngine = en;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InitializeTable();
			setababiclatinCaptions();

			if(m_SearchEngine.m_SearchText != "")
			{			
				SearchTextBox.Text = m_SearchEngine.m_SearchText;
			}
			else
			{
				DataTable dt = m_SearchEngine.Search(false);

				m_gridView.ReadOnly = true;

				m_gridView.Rows.Clear();
				foreach(DataRow dr in dt.Rows)
				{
					// Extra field values start at index 3 in m_Fields order, the same order
					// InitializeTable used to create their columns.
					object[] rowarr = new object[dt.Columns.Count];
					if(this.RightToLeft == RightToLeft.Yes || dr["LatinName"].ToString().Trim() == "")
						rowarr[0] = dr["Name"];
					else
						rowarr[0] = dr["LatinName"];
	
					rowarr[1] = dr["GUID"];
					rowarr[2] = dr["Code"];
		
					int i=3;
					foreach(string s in m_SearchEngine.m_Fields)
					{
						if(s!= "GUID" && s!="Name" && s!= "Code")
						{
							rowarr[i] = dr[s.Trim()];
							i++;
						}
					}
				
					int ind = m_gridView.Rows.Add(rowarr);
					
					m_gridView.Rows[ind].Tag = dr;
				}
			}
			// Raising the flag keeps the Name width change below from triggering a save.
			m_ThrowFillData = true;
			if(m_gridView.Columns.Contains("Name"))
				m_gridView.Columns["Name"].Width = 200;

			m_ThrowFillData = false;
			// Replaces every header with BaseForm.GetString of the column name, overriding the
			// captions set in InitializeTable.
			SetColNames();

			// Add New is hidden when the table maps to no card type or the user lacks insert
			// permission for it.
			if(!AddNew_CheckCanAddNew(true))
				AddNewBtn.Visible = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			CodeResources resources = DialogLayouts.SearchResultForm();
			this.m_gridView = new System.Windows.Forms.DataGridView();
			this.SearchTextBox = new System.Windows.Forms.TextBox();
			this.CancelBtn = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.OkBtn = new System.Windows.Forms.Button();
			this.AddNewBtn = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.m_gridView)).BeginInit();
			this.SuspendLayout();
			// 
			// m_gridView
			// 
			resources.ApplyResources(this.m_gridView, "m_gridView");
			this.m_gridView.Name = "m_gridView";
			this.m_gridView.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_gridView.RowTemplate.Height = 26;
			this.m_gridView.StandardTab = true;
			this.m_gridView.DoubleClick += new System.EventHandler(this.m_dataGrid_mouseClick);
			this.m_gridView.ColumnWidthChanged += new DataGridViewColumnEventHandler(m_gridView_ColumnWidthChanged);
			// 
			// SearchTextBox
			// 
			resources.ApplyResources(this.SearchTextBox, "SearchTextBox");
			this.SearchTextBox.ForeColor = System.Drawing.SystemColors.WindowFrame;
			this.SearchTextBox.Name = "SearchTextBox";
			this.SearchTextBox.TextChanged += new System.EventHandler(this.SearchTextBox_TextChanged);
			this.SearchTextBox.KeyDown += new KeyEventHandler(SearchTextBox_KeyDown);
			// 
			// CancelBtn
			// 
			resources.ApplyResources(this.CancelBtn, "CancelBtn");
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.TabStop = false;
			this.CancelBtn.UseVisualStyleBackColor = true;
			this.CancelBtn.KeyPress += new KeyPressEventHandler(SearchResultForm_KeyPress);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// OkBtn
			// 
			resources.ApplyResources(this.OkBtn, "OkBtn");
			this.OkBtn.Name = "OkBtn";
			this.OkBtn.UseVisualStyleBackColor = true;
			this.OkBtn.Click += new System.EventHandler(this.OkBtn_Click);
			this.OkBtn.KeyPress += new KeyPressEventHandler(SearchResultForm_KeyPress);
			// 
			// AddNewBtn
			// 
			resources.ApplyResources(this.AddNewBtn, "AddNewBtn");
			this.AddNewBtn.Name = "AddNewBtn";
			this.AddNewBtn.Click += new System.EventHandler(this.AddNewBtn_Click);
			// 
			// SearchResultForm
			// 
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.CancelBtn;
			this.ControlBox = false;
			this.Controls.Add(this.AddNewBtn);
			this.Controls.Add(this.OkBtn);
			this.Controls.Add(this.m_gridView);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.CancelBtn);
			this.Controls.Add(this.SearchTextBox);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SearchResultForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SearchResultForm_FormClosed);
			this.Shown += new System.EventHandler(this.SearchResultForm_Shown);
			this.ResizeEnd += new System.EventHandler(this.SearchResultForm_ResizeEnd);
			this.KeyDown += new KeyEventHandler(SearchResultForm_KeyDown);
			this.KeyPress += new KeyPressEventHandler(SearchResultForm_KeyPress);
			((System.ComponentModel.ISupportInitialize)(this.m_gridView)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Refills rows from the first table only and leaves the columns as they are, so those
		/// columns must already match the engine's fields.
		/// </summary>
		public void prepareDatagrid(DataSet dsource)
		{
			m_gridView.Rows.Clear();
			foreach(DataRow dr in dsource.Tables[0].Rows)
			{
				object[] rowarr = new object[dsource.Tables[0].Columns.Count];
				if(this.RightToLeft == RightToLeft.Yes || dr["LatinName"].ToString().Trim() == "")
					rowarr[0] = dr["Name"];
				else
					rowarr[0] = dr["LatinName"];
		
				rowarr[1] = dr["GUID"];
				rowarr[2] = dr["Code"];
			
				int i=3;
				foreach(string s in m_SearchEngine.m_Fields)
				{
					if(s!= "GUID" && s!="Name" && s!= "Code")
					{
						rowarr[i] = dr[s];
						i++;
					}
				}
				
				int ind = m_gridView.Rows.Add(rowarr);
				m_gridView.Rows[ind].Tag = dr;
			}
		}

		public void setText(string text)
		{
			SearchTextBox.Text = text;
		}

		/// <summary>
		/// The flag stays up throughout because both InitializeTable and LoadDimensions change
		/// column widths. Any field whose name starts with "PR" is formatted by
		/// StsticValue.GetPriceFormates, which requires that column to hold a double.
		/// </summary>
		void reSearch()
		{
			m_ThrowFillData = true;
			m_SearchEngine.m_SearchText = SearchTextBox.Text;
			InitializeTable();
			setababiclatinCaptions();

			DataTable dt = m_SearchEngine.Search(false);

			m_gridView.ReadOnly = true;

			m_gridView.Rows.Clear();
			foreach(DataRow dr in dt.Rows)
			{
				object[] rowarr = new object[dt.Columns.Count];
				if(this.RightToLeft == RightToLeft.Yes || dr["LatinName"].ToString().Trim() == "")
					rowarr[0] = dr["Name"];
				else
					rowarr[0] = dr["LatinName"];

				rowarr[1] = dr["GUID"];
				rowarr[2] = dr["Code"];
		
				int i=3;
				foreach(string s in m_SearchEngine.m_Fields)
				{
					if(s!= "GUID" && s!="Name" && s!= "Code")
					{
						if(s.StartsWith("PR"))
							rowarr[i] = StsticValue.GetPriceFormates((double)dr[s.Trim()]);
						else
							rowarr[i] = dr[s.Trim()];
						i++;
					}
				}
			
				int ind = m_gridView.Rows.Add(rowarr);
				
				m_gridView.Rows[ind].Tag = dr;
			}

			// The columns were just recreated at default widths, so the saved widths are applied
			// again.
			LoadDimensions("search_" + m_SearchEngine.m_TableName,Guid.Empty );

			SetColNames();

			m_ThrowFillData = false;
		}

		/// <summary>
		/// Refills the rows only, keeping the current columns and sizes, and applies no price
		/// formatting.
		/// </summary>
		void reSearch2()
		{
			m_SearchEngine.m_SearchText = SearchTextBox.Text;
			DataTable dt = m_SearchEngine.Search(false);

			m_gridView.Rows.Clear();
			foreach(DataRow dr in dt.Rows)
			{
				object[] rowarr = new object[dt.Columns.Count];
				if(this.RightToLeft == RightToLeft.Yes || dr["LatinName"].ToString().Trim() == "")
					rowarr[0] = dr["Name"];
				else
					rowarr[0] = dr["LatinName"];
		
				rowarr[1] = dr["GUID"];
				rowarr[2] = dr["Code"];
			
				int i=3;
				foreach(string s in m_SearchEngine.m_Fields)
				{
					if(s!= "GUID" && s!="Name" && s!= "Code")
					{
						rowarr[i] = dr[s];
						i++;
					}
				}
				
				int ind = m_gridView.Rows.Add(rowarr);
				m_gridView.Rows[ind].Tag = dr;
			}
		}

		private void SearchTextBox_TextChanged(object sender, System.EventArgs e)
		{
			reSearch();
		}
		
		private void OkBtn_Click(object sender, System.EventArgs e)
		{
			OnOk();
		}

		/// <summary>
		/// Returns the indexes of selected rows in ascending order, or an empty array when nothing
		/// is selected.
		/// </summary>
		public int[] GetSelectedRows(DataGridView DGV)
		{
			ArrayList Selected = new ArrayList();
			for (int i = 0; i < DGV.Rows.Count; i++)
			{
				if (DGV.Rows[i].Selected == true)
				{
					Selected.Add(i);
				}
			}
			if (Selected.Count == 0)
			{
				return new int[0];
				
			}
			else
			{
				int[] Index = new int[Selected.Count];
				for (int i = 0; i < Selected.Count; i++)
				{
					Index[i] = (int)Selected[i];
				}
				return Index;
			}
		}


		/// <summary>
		/// The result is cleared first, so confirming again does not accumulate entries. The form
		/// closes here only when at least one row is selected. Each GUID cell must hold text that
		/// parses as a Guid.
		/// </summary>
		void OnOk()
		{
			int[] ind = GetSelectedRows(m_gridView);

			m_SearchResult.Clear();

			if(m_gridView.Rows.Count > 0 && ind.Length > 0 && ind[0] >= 0)
			{                            
				for(int i=0;i<ind.Length;i++)
				{
					SearchEngine.SearchResult sres = new SearchEngine.SearchResult();
					sres.m_Guid = new Guid(m_gridView.Rows[ind[i]].Cells["GUID"].Value.ToString());
					if( m_gridView.Rows[ind[i]].Tag != null)
					{
						sres.m_DataRow = (DataRow)m_gridView.Rows[ind[i]].Tag;
					}
					else
					{
						// A row without a Tag is read from the bound DataTable's DefaultView at
						// the same index, which requires the grid to be bound to a DataTable.
						DataRowView drview = ((DataTable)(m_gridView.DataSource)).DefaultView[ind[i]];
						sres.m_DataRow =  drview.Row;
					}
					// An empty Code leaves m_Code as the SearchResult default.
					if(m_gridView.Rows[ind[i]].Cells["Code"].Value.ToString() != "")
						sres.m_Code = m_gridView.Rows[ind[i]].Cells["Code"].Value.ToString();
					
					sres.m_Name =  m_gridView.Rows[ind[i]].Cells["Name"].Value.ToString();
					
					m_SearchResult.AddNode(sres);
				}
				Close();
			}
		}

		private void m_dataGrid_mouseClick(object sender, System.EventArgs e)
		{
			OnOk();
			Close();
		}

		/// <summary>
		/// Wired to the form, which previews keys because KeyPreview is true, and to both buttons.
		/// The characters '&amp;' and '(' have codes 38 and 40, equal to Keys.Up and Keys.Down, and
		/// are passed to the grid as WM_KEYDOWN.
		/// </summary>
		private void SearchResultForm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(e.KeyChar == '\r')
			{
				OnOk();
				Close();
			}
			else if(e.KeyChar == '(' || e.KeyChar == '&' )
			{
				if(m_gridView.Focused)
					return;
				Api.SendMessage((int)m_gridView.Handle,Api.WM_KEYDOWN,e.KeyChar,0);
			}
			else
			{
				if(SearchTextBox.Focused)
					return;
				// KeyPreview is switched off during the send, so the form's handler does not
				// receive the forwarded character again.
				KeyPreview = false;
				Api.SendMessage((int)SearchTextBox.Handle,Api.WM_CHAR,e.KeyChar,0);
				KeyPreview = true;
			}
		}
		/// <summary>
		/// Forwards every character except '(' and '&amp;' to the search box as WM_CHAR.
		/// </summary>
		private void m_DataGrid_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(e.KeyChar != '(' && e.KeyChar != '&' )
			{
				Api.SendMessage((int)SearchTextBox.Handle,Api.WM_CHAR,e.KeyChar,0);
			}
		}

		/// <summary>
		/// Up and Down pressed in the search box move the grid's selection without leaving the box.
		/// </summary>
		private void SearchTextBox_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyValue == (int)Keys.Down ||e.KeyValue == (int)Keys.Up )
			{
				Api.SendMessage((int)m_gridView.Handle,Api.WM_KEYDOWN,e.KeyValue,0);
			}
		}

		/// <summary>
		/// Return confirms the selection; F2 tries to open a new card for the current table.
		/// </summary>
		private void SearchResultForm_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return)
			{
				OnOk();
				Close();
			}
			else if(e.KeyCode == Keys.F2)
				AddNew_CheckCanAddNew(false);
		}
		/// <summary>
		/// With forCheck true, it only reports whether a card type is available. Otherwise it opens
		/// that card modally with the search text and then re-runs the search. Department,
		/// Employee, Job, Class, AttSys and CompInfo tables map without any permission check. It
		/// returns false when there is no engine, the table is unmatched or the static type is
		/// null.
		/// </summary>
		bool AddNew_CheckCanAddNew(bool forCheck)
		{
			if(m_SearchEngine != null)
			{
				Type t = null;
				switch(m_SearchEngine.m_TableName)
				{
					case "Store":
						if(AccDataAccess.Security.GetSecOfFunc_FromCash(AccDataAccess.Permission.CardPermissionGUID.StoreCard).m_Insert)
							t = m_StoreCard;
						break;
					case "CostCenter":
						if(AccDataAccess.Security.GetSecOfFunc_FromCash(AccDataAccess.Permission.CardPermissionGUID.CostCenterCard).m_Insert)
							t = m_CostCard;
						break;
					case "vwAccFinal":
					case "vwAccGroup":
					case "AccGroup":
				  case "vwAccParentsAndFinal":
						if(AccDataAccess.Security.GetSecOfFunc_FromCash(AccDataAccess.Permission.CardPermissionGUID.AccountCard).m_Insert)
							t = m_AccGroupCard;
						break;
					case "Account":
					case "vwAccSearch":
					case "vwNVAccount":
						if(AccDataAccess.Security.GetSecOfFunc_FromCash(AccDataAccess.Permission.CardPermissionGUID.AccountCard).m_Insert)
							t = m_AccountCard;
						break;
					
					case "MatGroup":
						if(AccDataAccess.Security.GetSecOfFunc_FromCash(AccDataAccess.Permission.CardPermissionGUID.MatGroup).m_Insert)
							t = m_MatGroupCard;
						break;

					case "Material":
					case "vwNVMaterial":
						if(AccDataAccess.Security.GetSecOfFunc_FromCash(AccDataAccess.Permission.CardPermissionGUID.MaterialCard).m_Insert)
							t = m_MaterialCard;
						break;
					
					case "vwNVCusPOS" :
					case "vwNVCustomer":
						if(AccDataAccess.Security.GetSecOfFunc_FromCash(AccDataAccess.Permission.CardPermissionGUID.CustomerCard).m_Insert)
							t = m_CustomerCard;
						break;
 
					case "Department":
					case "vwDepartment":
					case "DepartmentHierarchy":
							t = m_DepartmentCard;
						break;
					case "vwEmployee":
					case "Employee":
						t = m_EmployeeCard;
						break;
					case "vwJob":
					case "Job":
					case "Jobs":
						t = m_JobCard;
						break;
					
					case "Class":
					case "vwClass":
						t = m_ClassCard;
						break;
					case "vwAttSys":
					case "AttendanceSys":
					case "vwAttSysAndPeriod":
					case "AttSys":
						t = m_AttSysCard;
						break;
					case "CompInfo":
						t = m_CompanyCard;
						break;
				}
				if(forCheck)
				{
					if (t != null)
						return true;
					else
						return false;
				}
				
				if(t != null)
				{
					// The search text becomes the card's constructor argument.
					Form newfrm = Activator.CreateInstance(t, new object[] {SearchTextBox.Text}) as Form;
					newfrm.ShowDialog();
					reSearch();
					return true;
				}
			}
			return false;

		}	
		private void AddNewBtn_Click(object sender, System.EventArgs e)
		{
			AddNew_CheckCanAddNew(false);
		}

		/// <summary>
		/// Clone copies only the structure of the cached Dimensions table. Rows are added for form
		/// width, form height and each column width, keyed by "m_gridView.&lt;column name&gt;"; for
		/// example, Code is stored as "m_gridView.Code". They are written to the cache when it
		/// exists, otherwise to the database.
		/// </summary>
		private void SaveDimensions(string form)
		{
			DataTable m_Dimensions = null;
			
			if(CashingData.m_Dimensions != null)
				m_Dimensions = CashingData.m_Dimensions.Clone();
			else
				m_Dimensions = DbTools.GetTableSchema("Dimensions");

			DataRow dr = m_Dimensions.NewRow();
			dr["Form"] = form;
			dr["UserGUID"] = BaseClass.GetCurrentUserInfo().m_Guid;
			dr["Type"] = Guid.Empty;
			dr["obj"] = "this";
			dr["prop"] = "width";
			dr["Value"] = (double)this.Width;
			m_Dimensions.Rows.Add(dr);

			DataRow dr2 = m_Dimensions.NewRow();
			dr2["Form"] = form;
			dr2["UserGUID"] = BaseClass.GetCurrentUserInfo().m_Guid;
			dr2["Type"] = Guid.Empty;
			dr2["obj"] = "this";
			dr2["prop"] = "height";
			dr2["Value"] = (double)this.Height;
			m_Dimensions.Rows.Add(dr2);

			foreach(DataGridViewColumn col in m_gridView.Columns)
			{
				DataRow drc = m_Dimensions.NewRow();
				drc["Form"] = form;
				drc["UserGUID"] = BaseClass.GetCurrentUserInfo().m_Guid;
				drc["Type"] = Guid.Empty;
				drc["obj"] = m_gridView.Name + "." + col.Name;
				drc["prop"] = "width";
				drc["Value"] = (double)col.Width;
				m_Dimensions.Rows.Add(drc);
			}

			if(CashingData.m_Dimensions != null)
				DbTools.SaveDimensionsTable_ToCash(form, Guid.Empty, m_Dimensions);
			else
				DbTools.SaveDimensionsTable(form, Guid.Empty, m_Dimensions);
		}

		/// <summary>
		/// Widths are stored as doubles and cast back to int, and a missing or null row leaves that
		/// size unchanged.
		/// </summary>
		private void LoadDimensions(string  form, Guid type)
		{
			m_ThrowFillData = true;
			DataTable m_Dimensions = null;
			if(m_Dimensions == null)
				if(CashingData.m_Dimensions != null)
					m_Dimensions = DbTools.GetDimensionsTable_FromCash(form, type);
				else
					m_Dimensions = DbTools.GetDimensionsTable(form, type);
			
			DataRow[] dr = m_Dimensions.Select("obj = 'this' and  prop = 'width'");
			if(dr.Length > 0 && !dr[0].IsNull("Value"))
				this.Width = (int)(double)dr[0]["Value"];
			
			DataRow[] dr2 = m_Dimensions.Select("obj = 'this' and  prop = 'height'");
			if(dr2.Length > 0 && !dr2[0].IsNull("Value"))
				this.Height = (int)(double)dr2[0]["Value"];
			
			LoadColDimensions(form, Guid.Empty, m_Dimensions);
			m_ThrowFillData = false;
		}

		/// <summary>
		/// Columns with no saved width keep their current width.
		/// </summary>
		private void LoadColDimensions(string form, Guid type, DataTable m_Dimensions) 
		{
			if(m_Dimensions == null)
				if(CashingData.m_Dimensions != null)
					m_Dimensions = DbTools.GetDimensionsTable_FromCash(form, type);
				else
					m_Dimensions = DbTools.GetDimensionsTable(form, type);
			
			foreach(DataGridViewColumn col in m_gridView.Columns)
			{
				DataRow[] drc = m_Dimensions.Select("obj = '" + m_gridView.Name + "." + col.Name + "' and  prop = 'width'");
				if(drc.Length > 0 && !drc[0].IsNull("Value"))
					col.Width = (int)(double)drc[0]["Value"];
			}
		}
		void SetColNames()
		{
			foreach(DataGridViewColumn col in m_gridView.Columns)
			{
				col.HeaderText = BaseForm.GetString(col.Name);
			}
		}

		/// <summary>
		/// Saves on close regardless of m_ThrowFillData.
		/// </summary>
		private void SearchResultForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			SaveDimensions("search_" + m_SearchEngine.m_TableName);
		}

		/// <summary>
		/// Applies saved sizes once the form is first shown.
		/// </summary>
		private void SearchResultForm_Shown(object sender, EventArgs e)
		{
		  LoadDimensions("search_" + m_SearchEngine.m_TableName,Guid.Empty );
		
		}

		private void m_gridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
		{
			// Skips saving while the grid is being rebuilt or sizes are being applied.
			if(m_ThrowFillData == false)
				SaveDimensions("search_" + m_SearchEngine.m_TableName);
		}

		private void SearchResultForm_ResizeEnd(object sender, EventArgs e)
		{
			if(m_ThrowFillData == false)
				SaveDimensions("search_" + m_SearchEngine.m_TableName);
		}


	}
}
