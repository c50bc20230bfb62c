/*
 * Load and every send call FillLists, which reads the waiting and sent receipts for this device's
 * POS serial and copies six columns into display tables. Send gathers the stored JSON of each
 * waiting receipt and gets a bearer token from the identity service. It then posts all the
 * receipts in one receiptsubmissions request and turns the answer into a submission record plus
 * updates for each receipt. Any failure in that chain is shown in the state label, and the lists
 * are reloaded either way.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DataAccess;
using AccDataAccess;

namespace WindowsInterface.Tools.EG_Receipt
{
    /// <summary>
    /// Sends this POS device's e-receipts to the tax authority: the receipts not sent yet and
    /// those sent, and a Send button that submits the waiting ones with the branch's e-invoice
    /// settings (identity and API addresses, client credentials, POS serial) and records the
    /// answer: accepted receipts as sent with their long ID and hash key, rejected ones with
    /// state 2, and the submission itself.
    /// </summary>
    public class EGReceipt_Sending : ControlLibrary.BaseForm
    {
        private DataGridView readyGrid;
        private DataGridView sentGrid;
        private Label readyLabel;
        private Label sentLabel;
        private Label stateLabel;
        private Button sendButton;
        private Button closeButton;
        /// <summary>
        /// These are the waiting rows as read, including the jsonDoc column that the grid view
        /// leaves out; Send builds its request from them.
        /// </summary>
        private DataTable m_Ready;

        public EGReceipt_Sending()
        {
            InitializeComponent();
        }

        private string PosSerial
        {
            get
            {
                DataRow pos = ExtendedBaseClass.g_BranchInfo.m_POSRow;
                // A missing POS row or a null serial gives "", which Send treats as incomplete
                // configuration.
                return pos == null || pos.IsNull("posserial") ? "" : (string)pos["posserial"];
            }
        }

        private void EGReceipt_Sending_Load(object sender, EventArgs e)
        {
            FillLists();
        }

        private void FillLists()
        {
            m_Ready = EInvData.GetReceiptReadyToSend(PosSerial).Tables[0];
            readyGrid.DataSource = ReceiptView(m_Ready);
            sentGrid.DataSource = ReceiptView(EInvData.GetSentReceipt(PosSerial).Tables[0]);
            // Send is enabled only when at least one receipt is waiting.
            sendButton.Enabled = m_Ready.Rows.Count > 0;
        }

        /// <summary>
        /// Copies only the displayed columns, taking the Customer column from cuName.
        /// </summary>
        private static DataTable ReceiptView(DataTable receipts)
        {
            DataTable view = new DataTable();
            view.Columns.Add("InternalNumber");
            view.Columns.Add("DocType");
            view.Columns.Add("Customer");
            view.Columns.Add("DateTimeCreated");
            view.Columns.Add("DocState");
            view.Columns.Add("UUID");
            foreach (DataRow r in receipts.Rows)
                view.Rows.Add(r["InternalNumber"], r["DocType"], r["cuName"], r["DateTimeCreated"], r["DocState"], r["UUID"]);
            return view;
        }

        /// <summary>
        /// The access token of the POS device (client credentials grant of the identity service).
        /// </summary>
        private static string GetAccessToken(EInvConf conf)
        {
            using (WebClient client = new WebClient())
            {
                // These device headers go only with the token request; the submission carries the
                // bearer token instead.
                client.Headers["posserial"] = conf.posserial;
                client.Headers["pososversion"] = conf.pososversion;
                client.Headers["posmodelframework"] = conf.posmodelframework;
                client.Headers["presharedkey"] = conf.presharedkey;
                NameValueCollection form = new NameValueCollection();
                form.Add("grant_type", "client_credentials");
                form.Add("client_id", conf.client_id);
                form.Add("client_secret", conf.client_secret);
                // TrimEnd makes a base address with or without a trailing '/' give a single slash
                // before connect/token. UploadValues posts the form URL-encoded.
                byte[] answer = client.UploadValues(conf.idSrvBaseUrl.TrimEnd('/') + "/connect/token", "POST", form);
                // If the answer has no access_token field, the result is null.
                return (string)JObject.Parse(Encoding.UTF8.GetString(answer))["access_token"];
            }
        }

        private void sendButton_Click(object sender, EventArgs e)
        {
            EInvConf conf = ExtendedBaseClass.g_BranchInfo.m_EInvConf;
            // The API and identity addresses and the POS serial must all be set before any network
            // call.
            if (conf == null || conf.apiBaseUrl == "" || conf.idSrvBaseUrl == "" || PosSerial == "")
            {
                MessageBox.Show(GetString("ERecieptConfigNotCompleted"), GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // The start time is taken before the token request, so the recorded span includes it.
            DateTime start = DateTime.Now;
            JArray receipts = new JArray();
            foreach (DataRow r in m_Ready.Rows)
            {
                // Rows with a null or empty jsonDoc are skipped and stay waiting. If every row is
                // skipped, nothing is sent.
                if (!r.IsNull("jsonDoc") && (string)r["jsonDoc"] != "")
                    receipts.Add(JObject.Parse((string)r["jsonDoc"]));
            }
            if (receipts.Count == 0)
                return;
            try
            {
                Cursor = Cursors.WaitCursor;
                string token = GetAccessToken(conf);
                string answer;
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    client.Headers[HttpRequestHeader.Authorization] = "Bearer " + token;
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    // All receipts go in one unindented body of the form {"receipts":[...]}.
                    answer = client.UploadString(conf.apiBaseUrl.TrimEnd('/') + "/api/v1/receiptsubmissions", "POST", new JObject(new JProperty("receipts", receipts)).ToString(Formatting.None));
                }
                JObject result = JObject.Parse(answer);
                // receipts.Count here is the number actually sent, which can be fewer than the
                // waiting rows.
                EInvData.EInvSubmission submission = new EInvData.EInvSubmission(Guid.NewGuid(), (string)result["submissionId"], start, DateTime.Now,
                    BaseClass.GetCurrentUserInfo().m_Guid, Environment.MachineName, "receiptsubmissions", receipts.Count, 0, 0);
                // The cast gives null when a list is absent from the answer, so that count stays
                // as constructed.
                JArray accepted = result["acceptedDocuments"] as JArray;
                JArray rejected = result["rejectedDocuments"] as JArray;
                if (accepted != null)
                {
                    foreach (JToken doc in accepted)
                    {
                        EInvData.EInvReceipt receipt = new EInvData.EInvReceipt();
                        receipt.UUID = (string)doc["uuid"];
                        receipt.SubmissionGUID = submission.GUID;
                        receipt.SubmissionUUID = submission.UUID;
                        // Each accepted receipt is matched by its UUID and marked sent with the
                        // returned long ID and hash key.
                        receipt.SetSentState((string)doc["longId"], (string)doc["hashKey"]);
                    }
                    submission.AcceptedDocsCount = accepted.Count;
                }
                if (rejected != null)
                {
                    foreach (JToken doc in rejected)
                        EInvData.SetReceiptState((string)doc["uuid"], 2);
                    submission.rejectedDocsCount = rejected.Count;
                }
                // It is saved after both lists so that the stored counts are final.
                submission.save();
                // For example, 8 accepted out of 10 sent shows "8 / 10".
                stateLabel.Text = submission.AcceptedDocsCount.ToString() + " / " + receipts.Count.ToString();
            }
            catch (Exception ex)
            {
                // A failure in the token request, the post, the parsing or a save ends here.
                // Receipt updates written before the failure remain.
                stateLabel.Text = ex.Message;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
            // This runs after success or failure alike, so sent receipts move to the lower grid
            // and Send stays enabled only if receipts remain.
            FillLists();
        }

        private void InitializeComponent()
        {
            this.readyLabel = new Label();
            this.readyGrid = new DataGridView();
            this.sentLabel = new Label();
            this.sentGrid = new DataGridView();
            this.stateLabel = new Label();
            this.sendButton = new Button();
            this.closeButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.readyGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sentGrid)).BeginInit();
            this.SuspendLayout();
            this.readyLabel.Location = new Point(12, 9);
            this.readyLabel.Size = new Size(300, 18);
            this.readyLabel.Text = "إيصالات بانتظار الإرسال";
            this.readyGrid.Location = new Point(12, 30);
            this.readyGrid.Size = new Size(660, 150);
            this.readyGrid.ReadOnly = true;
            this.readyGrid.AllowUserToAddRows = false;
            this.readyGrid.Name = "readyGrid";
            this.sentLabel.Location = new Point(12, 188);
            this.sentLabel.Size = new Size(300, 18);
            this.sentLabel.Text = "إيصالات مرسلة";
            this.sentGrid.Location = new Point(12, 209);
            this.sentGrid.Size = new Size(660, 150);
            this.sentGrid.ReadOnly = true;
            this.sentGrid.AllowUserToAddRows = false;
            this.sentGrid.Name = "sentGrid";
            this.stateLabel.Location = new Point(12, 369);
            this.stateLabel.Size = new Size(480, 36);
            this.stateLabel.Name = "stateLabel";
            this.sendButton.Location = new Point(516, 370);
            this.sendButton.Size = new Size(75, 25);
            this.sendButton.Text = "إرسال";
            this.sendButton.Name = "sendButton";
            this.sendButton.Click += new EventHandler(this.sendButton_Click);
            this.closeButton.Location = new Point(597, 370);
            this.closeButton.Size = new Size(75, 25);
            this.closeButton.Text = "إغلاق";
            this.closeButton.DialogResult = DialogResult.Cancel;
            this.CancelButton = this.closeButton;
            this.ClientSize = new Size(684, 410);
            this.Controls.AddRange(new Control[] { readyLabel, readyGrid, sentLabel, sentGrid, stateLabel, sendButton, closeButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.RightToLeft = BaseClass.m_RToL ? RightToLeft.Yes : RightToLeft.No;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "EGReceipt_Sending";
            this.Text = "إرسال الإيصالات الإلكترونية";
            this.Load += new EventHandler(this.EGReceipt_Sending_Load);
            ((System.ComponentModel.ISupportInitialize)(this.sentGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.readyGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
