/*
 * Lists the print styles of a bill's type and prints or previews the bill with the chosen one.
 * Load fills m_Styles and binds it to the list box, selecting a row flagged isDefault. Preview and
 * Print both call PrintBySelectedStyle, which reads the style row at the list's selected index. It
 * builds a CouponTools.BillPrintStyle from that row and its field list, then gives BillPreview a
 * copy of the bill extended by GenerateExtendedBillItemsTable. That static method is public and,
 * with forDesign true, builds only the columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DataAccess;
using AccDataAccess;
using ControlLibrary;

namespace WindowsInterface.Functions
{
    /// <summary>
    /// Print dialog of a saved bill: the print styles of its bill type, with Preview and Print
    /// by the chosen style.
    /// </summary>
    public class Bill_Print : ControlLibrary.BaseForm
    {
        /// <summary>
        /// The caller's bill. Only Copy() is called on it here, so the ExtDetail table is added to
        /// a private DataSet and never to this one.
        /// </summary>
        private DataSet m_BillDataSet;
        /// <summary>
        /// Only its GUID column is read, to fetch the styles of the bill type.
        /// </summary>
        private DataRow m_BillTypeRow;
        /// <summary>
        /// Filled on Load and bound to the list box. PrintBySelectedStyle reads
        /// Rows[SelectedIndex], so it takes list order and row order as the same.
        /// </summary>
        private DataTable m_Styles;

        private ListBox stylesListBox;
        private Button previewButton;
        private Button printButton;
        private Button closeButton;

        public Bill_Print(DataSet billDataSet, DataRow billTypeRow)
        {
            m_BillDataSet = billDataSet;
            m_BillTypeRow = billTypeRow;
            InitializeComponent();
        }

        private void Bill_Print_Load(object sender, EventArgs e)
        {
            // Fetches the styles of the bill type by its GUID.
            m_Styles = BillData.GetBillPrintStylesListType((Guid)m_BillTypeRow["GUID"], 0);
            stylesListBox.DisplayMember = "Name";
            stylesListBox.DataSource = m_Styles;
            // Every row with isDefault 1 gets selected in turn, so when several rows carry the
            // flag the last one stays selected. Convert.ToInt32 accepts a numeric or a boolean
            // column.
            for (int i = 0; i < m_Styles.Rows.Count; i++)
            {
                if (!m_Styles.Rows[i].IsNull("isDefault") && Convert.ToInt32(m_Styles.Rows[i]["isDefault"]) == 1)
                    stylesListBox.SelectedIndex = i;
            }
        }

        private void previewButton_Click(object sender, EventArgs e)
        {
            PrintBySelectedStyle(true);
        }

        private void printButton_Click(object sender, EventArgs e)
        {
            PrintBySelectedStyle(false);
        }

        /// <summary>
        /// Builds the chosen style (its four designs 101-104, page and row setup, and the fields
        /// that are columns of ExtDetail) and prints or previews a copy of the bill with it.
        /// </summary>
        private void PrintBySelectedStyle(bool preview)
        {
            // With no selection, for example when the type has no styles, the user gets a message
            // and nothing is printed.
            if (stylesListBox.SelectedIndex < 0)
            {
                MessageBox.Show(GetString("PlzSelectPrintStyle"), GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // Null Printer, Width or format GUID values in these rows throw here, because they are
            // cast directly.
            DataRow styleRow = m_Styles.Rows[stylesListBox.SelectedIndex];
            CouponTools.BillPrintStyle style = new CouponTools.BillPrintStyle();
            Guid id = (Guid)styleRow["GUID"];
            style.m_StyleRow = styleRow;
            style.m_HeaderDesigne = CouponTools.Filldesign(id, 101);
            style.m_FooterDesigne = CouponTools.Filldesign(id, 102);
            style.m_PageHeaderDesigne = CouponTools.Filldesign(id, 103);
            style.m_PageFooterDesigne = CouponTools.Filldesign(id, 104);
            style.m_PageSetup.getFromDataRow(styleRow);
            style.m_RowOptionsSetup.getFromDataRow(styleRow);
            style.m_Printer = (string)styleRow["Printer"];
            style.m_FieldsTable = BillData.GetPrintStylesFieldsList(id);
            style.m_avilabfeld = new ArrayList();
            style.m_FildList = new DataAccess.RT.FieldList();
            // Working on a copy keeps the caller's bill unchanged, so each Preview or Print click
            // starts from the same data.
            DataSet billDataSet = m_BillDataSet.Copy();
            // Passing the style's field list adds the material columns it names, so the Contains
            // check below finds them. With forDesign false the rows are filled.
            GenerateExtendedBillItemsTable(ref billDataSet, style.m_FieldsTable, false);
            DataTable ext = billDataSet.Tables["ExtDetail"];
            foreach (DataRow r in style.m_FieldsTable.Rows)
            {
                // A field is skipped when its name is null or "EmptyField", or when ExtDetail has
                // no column of that name: not a BillItem column, not a computed column and not a
                // material column.
                if (r.IsNull("Field") || !ext.Columns.Contains((string)r["Field"]) || (string)r["Field"] == "EmptyField")
                    continue;
                DataAccess.RT.Field field = new DataAccess.RT.Field();
                field.m_FieldName = (string)r["Field"];
                field.m_FieldCaption = r.IsNull("Caption") ? "" : (string)r["Caption"];
                field.m_Checked = true;
                field.m_Width = (int)r["Width"];
                // The type comes from ExtDetail, so a material column carries the type it has in
                // the Material schema.
                field.m_Type = ext.Columns[field.m_FieldName].DataType;
                field.m_HeaderFormatGUID = (Guid)r["HeaderFormatGUID"];
                field.m_DetailFormatGUID = (Guid)r["DetailFormatGUID"];
                // The same Field object goes into both lists.
                style.m_avilabfeld.Add(field);
                style.m_FildList.Add(field);
            }
            // BillPreview receives the extended copy together with the style's printer name.
            BillPreview billPreview = new BillPreview(billDataSet, style);
            billPreview.PrinterName = style.m_Printer;
            if (preview)
                billPreview.ShowPreview();
            else
                billPreview.Print();
        }

        /// <summary>
        /// Adds to the bill's DataSet the table ExtDetail: one row per BillItem row with the item's
        /// columns plus RowNumber, MatCode, MatName, UnitName, UnitQty (quantity in the item's
        /// unit; BillItem keeps base units), TotalPrice (UnitQty * Price) and NetTotal (after
        /// discount, extra and VAT), and every material card column that the style's fields
        /// (Field, FieldLine2, FieldLine3) name. forDesign builds the columns without rows, for
        /// listing what a style can show. An ExtDetail table already there is replaced.
        /// </summary>
        public static void GenerateExtendedBillItemsTable(ref DataSet billDataSet, DataTable fields, bool forDesign)
        {
            // Tables.Add throws on a duplicate table name, so removing the old table lets the
            // method run again on the same DataSet.
            if (billDataSet.Tables.Contains("ExtDetail"))
                billDataSet.Tables.Remove("ExtDetail");
            DataTable items = billDataSet.Tables["BillItem"];
            // Clone copies only the schema and Copy copies schema and rows, so forDesign gives an
            // empty table with every column.
            DataTable ext = forDesign ? items.Clone() : items.Copy();
            ext.TableName = "ExtDetail";
            // When BillItem already has MatCode or MatName, the stored values are kept and filled
            // below only where they are null or empty.
            if (!ext.Columns.Contains("MatCode"))
                ext.Columns.Add("MatCode", typeof(string));
            if (!ext.Columns.Contains("MatName"))
                ext.Columns.Add("MatName", typeof(string));
            // These five columns are added without a check, so BillItem must not already contain
            // them, or Columns.Add throws.
            ext.Columns.Add("RowNumber", typeof(int));
            ext.Columns.Add("UnitName", typeof(string));
            ext.Columns.Add("UnitQty", typeof(double));
            ext.Columns.Add("TotalPrice", typeof(double));
            ext.Columns.Add("NetTotal", typeof(double));

            // The Material schema decides which field names are material columns and what type
            // each one gets.
            DataTable matSchema = DbTools.GetTableSchema("Material");
            List<string> matFields = new List<string>();
            if (fields != null)
            {
                foreach (DataRow f in fields.Rows)
                {
                    foreach (string col in new string[] { "Field", "FieldLine2", "FieldLine3" })
                    {
                        if (!fields.Columns.Contains(col) || f.IsNull(col))
                            continue;
                        string name = (string)f[col];
                        // Each name is added once. Names ExtDetail already has are left alone, so
                        // matFields lists only the new material columns that the row loop copies.
                        if (name != "" && !ext.Columns.Contains(name) && matSchema.Columns.Contains(name))
                        {
                            ext.Columns.Add(name, matSchema.Columns[name].DataType);
                            matFields.Add(name);
                        }
                    }
                }
            }

            // Each material is fetched once per call. In design mode there are no rows, so nothing
            // is fetched.
            Dictionary<Guid, DataRow> materials = new Dictionary<Guid, DataRow>();
            for (int i = 0; i < ext.Rows.Count; i++)
            {
                DataRow r = ext.Rows[i];
                Guid matGUID = (Guid)r["MatGUID"];
                DataRow mat;
                if (!materials.TryGetValue(matGUID, out mat))
                {
                    // A null result is cached too. Rows of a missing material keep their own code
                    // and name, a factor of 1 and no UnitName.
                    mat = DbTools.GetRecDataRow("Material", matGUID);
                    materials[matGUID] = mat;
                }
                // Rows are numbered from 1 in item order.
                r["RowNumber"] = i + 1;
                double fact = 1;
                // A null Unit counts as the base unit 1.
                int unit = r.IsNull("Unit") ? 1 : Convert.ToInt32(r["Unit"]);
                if (mat != null)
                {
                    if (r.IsNull("MatCode") || (string)r["MatCode"] == "")
                        r["MatCode"] = mat["Code"];
                    if (r.IsNull("MatName") || (string)r["MatName"] == "")
                        r["MatName"] = (BaseClass.m_RToL || mat.IsNull("LatinName") || (string)mat["LatinName"] == "") ? mat["Name"] : mat["LatinName"];
                    if (unit == 2 || unit == 3)
                        fact = mat.IsNull("Unit" + unit + "Val") ? 1 : Convert.ToDouble(mat["Unit" + unit + "Val"]);
                    r["UnitName"] = mat["Unit" + unit];
                    foreach (string name in matFields)
                        r[name] = mat[name];
                }
                // A zero factor would make UnitQty infinite, so it falls back to 1.
                if (fact == 0)
                    fact = 1;
                // Example: Qty 24 base units in unit 2 with Unit2Val 12 gives UnitQty 2. With
                // Price 5, TotalPrice is 10. With Disc 1, Extra 0 and VAT 1.35, NetTotal is 10.35.
                // Disc, Extra and VAT are amounts, not ratios.
                double qty = r.IsNull("Qty") ? 0 : Convert.ToDouble(r["Qty"]) / fact;
                double price = r.IsNull("Price") ? 0 : Convert.ToDouble(r["Price"]);
                r["UnitQty"] = qty;
                r["TotalPrice"] = qty * price;
                r["NetTotal"] = qty * price
                    - (r.IsNull("Disc") ? 0 : Convert.ToDouble(r["Disc"]))
                    + (r.IsNull("Extra") ? 0 : Convert.ToDouble(r["Extra"]))
                    + (r.IsNull("VAT") ? 0 : Convert.ToDouble(r["VAT"]));
            }
            // The table is added only after all its rows are filled.
            billDataSet.Tables.Add(ext);
        }

        /// <summary>
        /// Enter triggers Print rather than Preview, and Close returns Cancel. Layout direction
        /// follows BaseClass.m_RToL, and the style list loads in the Load handler wired at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.stylesListBox = new ListBox();
            this.previewButton = new Button();
            this.printButton = new Button();
            this.closeButton = new Button();
            this.SuspendLayout();
            this.stylesListBox.Location = new Point(12, 12);
            this.stylesListBox.Size = new Size(300, 160);
            this.stylesListBox.Name = "stylesListBox";
            this.previewButton.Location = new Point(75, 180);
            this.previewButton.Size = new Size(75, 25);
            this.previewButton.Text = "معاينة";
            this.previewButton.Name = "previewButton";
            this.previewButton.Click += new EventHandler(this.previewButton_Click);
            this.printButton.Location = new Point(156, 180);
            this.printButton.Size = new Size(75, 25);
            this.printButton.Text = "طباعة";
            this.printButton.Name = "printButton";
            this.printButton.Click += new EventHandler(this.printButton_Click);
            this.closeButton.Location = new Point(237, 180);
            this.closeButton.Size = new Size(75, 25);
            this.closeButton.Text = "إغلاق";
            this.closeButton.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.printButton;
            this.CancelButton = this.closeButton;
            this.ClientSize = new Size(324, 217);
            this.Controls.AddRange(new Control[] { stylesListBox, previewButton, printButton, closeButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.RightToLeft = BaseClass.m_RToL ? RightToLeft.Yes : RightToLeft.No;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "Bill_Print";
            this.Text = "طباعة الفاتورة";
            this.Load += new EventHandler(this.Bill_Print_Load);
            this.ResumeLayout(false);
        }
    }
}
