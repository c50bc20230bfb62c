/*
 * Shows shared state held in ReplData. Load opens the local connection, marks the state ready and
 * fills the grid. A one-second timer then redraws the state label from ReplData's globals. The
 * sync button resets the progress info and runs SyncArticals on a BackgroundWorker, which sets
 * InSync while it works. Completion sets the state back to ready, records any error and refreshes
 * the grid. An error stays under the state until the next sync starts.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using AccDataAccess;

namespace WindowsInterface.Replication
{
    /// <summary>
    /// Replication window of a sub-site, opened beside the sales screen: the state of the running
    /// synchronisation, the last pull and push and the changes still waiting, and a button that
    /// synchronises with the publisher in the background.
    /// </summary>
    public class ReplBrowser : ControlLibrary.BaseForm
    {
        private Label stateLabel;
        private DataGridView lastSyncGrid;
        private Button syncButton;
        private Timer refreshTimer;
        private BackgroundWorker syncWorker;
        /// <summary>
        /// Holds the last error message, shown by ShowState and cleared when a sync starts.
        /// </summary>
        private string m_LastError = "";
        /// <summary>
        /// The waiting-change count as text; an empty value hides that line.
        /// </summary>
        private string m_WaitingCount = "";

        public ReplBrowser()
        {
            InitializeComponent();
        }

        private void ReplBrowser_Load(object sender, EventArgs e)
        {
            try
            {
                ReplData.EstablishLocalConnection();
                ReplData.g_SyncState = ReplData.SyncState.ReadyToSync;
                FillLastSyncInfo();
            }
            catch (Exception ex)
            {
                // A load failure keeps the window open; its message is shown and the timer still
                // starts.
                m_LastError = ex.Message;
            }
            ShowState();
            refreshTimer.Start();
        }

        /// <summary>
        /// The last pull and the last push (Repl2_Sync rows) in the grid, and the count of changes
        /// not yet published beside the state.
        /// </summary>
        private void FillLastSyncInfo()
        {
            DataSet ds = ReplData.GetLastSyncInfo();
            // With fewer than three tables, the grid and the waiting count keep their previous
            // values.
            if (ds == null || ds.Tables.Count < 3)
                return;
            // The last pull and last push tables are merged into one copy so that the grid shows
            // both rows without changing the DataSet's own table.
            DataTable syncs = ds.Tables[0].Copy();
            syncs.Merge(ds.Tables[1]);
            lastSyncGrid.DataSource = syncs;
            // If table 2 has no row, the count is empty and the waiting line is hidden.
            m_WaitingCount = ds.Tables[2].Rows.Count > 0 ? ds.Tables[2].Rows[0]["TransCount"].ToString() : "";
        }

        private void ShowState()
        {
            string state = ReplData.g_SyncState.ToString();
            // While a sync runs, the step name and the done/total counts are appended. For
            // example, 40 of 120 gives "40/120".
            if (ReplData.g_SyncState == ReplData.SyncState.InSync)
                state += " " + ReplData.g_CurSyncInfo.Func + " " + ReplData.g_CurSyncInfo.TransDid.ToString() + "/" + ReplData.g_CurSyncInfo.TransCount.ToString();
            if (m_WaitingCount != "")
                state += Environment.NewLine + "بانتظار الإرسال: " + m_WaitingCount;
            if (m_LastError != "")
                state += Environment.NewLine + m_LastError;
            stateLabel.Text = state;
            // The button stays disabled while the worker runs, and the timer re-checks this each
            // second.
            syncButton.Enabled = !syncWorker.IsBusy;
        }

        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            ShowState();
        }

        private void syncButton_Click(object sender, EventArgs e)
        {
            // A second RunWorkerAsync while the worker is busy would throw, so the click is
            // ignored instead.
            if (syncWorker.IsBusy)
                return;
            m_LastError = "";
            // New progress info, so that counts from the previous run are not shown.
            ReplData.g_CurSyncInfo = new ReplData.CurSyncInfo();
            ReplData.g_SyncState = ReplData.SyncState.EstablishConnections;
            syncWorker.RunWorkerAsync();
            ShowState();
        }

        private void syncWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // This runs on a worker thread and only writes the shared state; the UI-thread timer
            // displays it.
            ReplData.EstablishLocalConnection();
            ReplData.g_SyncState = ReplData.SyncState.InSync;
            e.Result = ReplData.SyncArticals();
        }

        private void syncWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The state is reset first, so it returns to ready whether the worker failed or not.
            ReplData.g_SyncState = ReplData.SyncState.ReadyToSync;
            // An exception thrown in DoWork arrives here as e.Error instead of being raised.
            if (e.Error != null)
                m_LastError = e.Error.Message;
            else
            {
                try
                {
                    FillLastSyncInfo();
                }
                catch (Exception ex)
                {
                    m_LastError = ex.Message;
                }
            }
            ShowState();
        }

        private void ReplBrowser_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops the timer so that ShowState no longer runs after the form closes.
            refreshTimer.Stop();
        }

        private void InitializeComponent()
        {
            this.stateLabel = new Label();
            this.lastSyncGrid = new DataGridView();
            this.syncButton = new Button();
            this.refreshTimer = new Timer();
            this.syncWorker = new BackgroundWorker();
            ((ISupportInitialize)(this.lastSyncGrid)).BeginInit();
            this.SuspendLayout();
            this.stateLabel.Location = new Point(12, 9);
            this.stateLabel.Size = new Size(360, 40);
            this.stateLabel.Name = "stateLabel";
            this.lastSyncGrid.Location = new Point(12, 52);
            this.lastSyncGrid.Size = new Size(360, 120);
            this.lastSyncGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lastSyncGrid.ReadOnly = true;
            this.lastSyncGrid.AllowUserToAddRows = false;
            this.lastSyncGrid.RowHeadersVisible = false;
            this.lastSyncGrid.Name = "lastSyncGrid";
            this.syncButton.Location = new Point(272, 180);
            this.syncButton.Size = new Size(100, 25);
            this.syncButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.syncButton.Text = "مزامنة الآن";
            this.syncButton.Name = "syncButton";
            this.syncButton.Click += new EventHandler(this.syncButton_Click);
            this.refreshTimer.Interval = 1000;
            this.refreshTimer.Tick += new EventHandler(this.refreshTimer_Tick);
            this.syncWorker.DoWork += new DoWorkEventHandler(this.syncWorker_DoWork);
            this.syncWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.syncWorker_RunWorkerCompleted);
            this.ClientSize = new Size(384, 217);
            this.Controls.AddRange(new Control[] { stateLabel, lastSyncGrid, syncButton });
            this.RightToLeft = DataAccess.BaseClass.m_RToL ? RightToLeft.Yes : RightToLeft.No;
            this.Name = "ReplBrowser";
            this.Text = "المزامنة";
            this.Load += new EventHandler(this.ReplBrowser_Load);
            this.FormClosed += new FormClosedEventHandler(this.ReplBrowser_FormClosed);
            ((ISupportInitialize)(this.lastSyncGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
