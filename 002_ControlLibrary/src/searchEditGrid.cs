/*
 * A grid cell editor item that resolves typed text to a record through SearchEngine. Its handlers
 * receive the cell's TextEdit as sender. Enter, Tab, the arrow keys, or leaving the cell search
 * when text is present, F3 always searches, and Escape suppresses the search on leave. The match's
 * key and display name are stored in this item's own GUID and Text, which are separate from the
 * editor's text.
 */
using System;
using System.Windows.Forms;
using Business;
using DataAccess;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace ControlLibrary
{
    public class SearchEditGrid : DevExpress.XtraEditors.Repository.RepositoryItemTextEdit
    {
		/// <summary>
		/// True always shows the name; false shows the Latin name whenever it is not empty.
		/// </summary>
		public bool Arabic =true ;
		private System.ComponentModel.IContainer components;
		private string m_TableName;
		private string m_OrderByCmd;
		private string m_Fields;
		private string m_NameField;
		private string m_CodeField;
		private System.Guid m_GUID = System.Guid.Empty;
		private string m_Text;
		/// <summary>
		/// Escaped and m_change suppress the search in SearchEditGrid_Leave, which resets both of
		/// them.
		/// </summary>
		private bool Escaped = false;
		private bool m_change=false;
		private bool m_StopProcessChangText=false;
		
		
		public SearchEditGrid()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		public SearchEditGrid(bool Arab)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			Arabic = Arab ;
		}

		public SearchEditGrid(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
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
		#endregion

		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.Leave += new EventHandler(SearchEditGrid_Leave);
			this.KeyDown += new KeyEventHandler(SearchEditGrid_KeyDown);

			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		}

		
		/// <summary>
		/// Searches on leave only for non-empty text that was not just resolved by a key search and
		/// was not abandoned with Escape, then resets both flags for the next edit.
		/// </summary>
		private void SearchEditGrid_Leave(object sender, System.EventArgs e)
		{
			if(((TextEdit)sender).Text != "" && !m_change && !Escaped)
			{
				Search(sender);
			}
			m_change = false;
			Escaped = false;
		}

		private void SearchEditGrid_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			TextEdit se = (TextEdit)sender;
			// Return, Tab and the arrow keys commit non-empty text; F3 below searches even when
			// the text is empty.
			if(e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab || e.KeyCode == Keys.Down || e.KeyCode == Keys.Up || e.KeyCode == Keys.Right || e.KeyCode == Keys.Left)
			{
				if(((TextEdit)sender).Text != "")
				{
					Search(sender);
				}
			}
			if(e.KeyCode == Keys.F3)
			{
				Search(sender);
			}
			if(e.KeyCode == Keys.Escape)
			{
				Escaped = true;
			}
		}
		
		/// <summary>
		/// Fields doubles as the caption list. The first result's key and chosen name are stored
		/// and written back into the editor; with no result, the key and the editor text are
		/// cleared.
		/// </summary>
		private void Search(object sender)
		{
			
			SearchEngine se = new SearchEngine (TableName,Fields, Fields , OrderByCmd);
			TextEdit tx = (TextEdit)sender;
			SearchEngine.SearchResults s = se.Search(tx.Text);
            if (s != null && s.Count > 0 )
			{
				m_GUID = s[0].m_Guid;
				if (Arabic || s[0].m_LatinName == "")
					m_Text = s[0].m_Name;
				else
					m_Text = s[0].m_LatinName;
				// Marks the text as resolved so the following Leave does not search again.
				m_change = true;
				((TextEdit)sender).Text = m_Text;
			}
			else
			{
				m_GUID = Guid.Empty;
				tx.Text="";
				m_change = false;
			}
		}
		/// <summary>
		/// Clears the stored key and display text; the editor's own text is left unchanged.
		/// </summary>
		public void EmptyGuidAndText()
		{
			GUID = Guid.Empty;
			Text ="";
		}

		private void SetTextWithoutProcessChanged(String str)
		{
		}
		public System.Guid GUID
		{
			get
			{
				return m_GUID;
			}
			set
			{
				m_GUID = value;
			}
		}
		public bool Change
		{
			get
			{
				return m_change;
			}
			set
			{
				m_change = value;
			}
		}
		/// <summary>
		/// Holds the last resolved display name, not the editor's current text.
		/// </summary>
		public string Text
		{
			get
			{
				return m_Text;
			}
			set
			{
				m_Text = value;
			}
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
		
		
    }
}
