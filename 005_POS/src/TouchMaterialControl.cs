/*
 * Builds touch buttons for a tree of material groups and their products in two panels that the
 * caller supplies. The constructor loads every group, plus the materials and pictures under the
 * head group, once. After that, FillCatagorys and FillProducts only filter those tables in memory.
 * A group button drills down when the group has children and otherwise lists its products. A back
 * button climbs up through GoBackCatagorys, and a product button raises OnSelectProduct with its
 * row. Each refill first removes and disposes the old buttons together with their images and their
 * own fonts.
 */
using System;
using System.Windows.Forms;
using AccDataAccess;
using System.Data;
using System.Drawing;
using System.IO;

namespace POS
{
    public class TouchMaterialControl
    {
        /// <summary>
        /// Both panels belong to the caller; this class only replaces their child buttons.
        /// </summary>
        public FlowLayoutPanel m_CatagoryPanel;
        public FlowLayoutPanel m_ProductPanel;

        /// <summary>
        /// All groups, filtered by ParentGUID on each fill.
        /// </summary>
        public DataTable catagoryTable;
        /// <summary>
        /// Materials loaded for the head group, filtered by GroupGUID on each fill.
        /// </summary>
        public DataTable productTable;
        /// <summary>
        /// Picture rows keyed by matGUID; only the first row for each material is used.
        /// </summary>
        public DataTable MatPicture;

        /// <summary>
        /// HeadCatagory is the top level and gets no back button. CurrParentCatagory is the level
        /// whose children are shown. CurrCatagory is the highlighted group, and only SelectCatagory
        /// sets it.
        /// </summary>
        public Guid HeadCatagory = Guid.Empty;
        public Guid CurrParentCatagory = Guid.Empty;
        public Guid CurrCatagory = Guid.Empty;

        /// <summary>
        /// Raised with the clicked product's data row; with no subscribers a click does nothing.
        /// </summary>
        public event EventHandler<DataRow> OnSelectProduct;

        /// <summary>
        /// All data is loaded here once and the class never reloads it, so data saved later needs a
        /// new instance to show up.
        /// </summary>
        public TouchMaterialControl(FlowLayoutPanel catagoryPanel, FlowLayoutPanel productPanel, Guid headCatagory)
        {
            m_CatagoryPanel = catagoryPanel;
            m_ProductPanel = productPanel;
            HeadCatagory = headCatagory;
            MatGroupData matGrp = new MatGroupData();
            catagoryTable = matGrp.GetMatGroupsList().Tables[0];
            productTable = MaterialData.GetAllMaterialsListOfOfMatGroup(headCatagory);
            MatPicture = MaterialData.GetPicturesListOfMaterials(headCatagory);
        }

        /// <summary>
        /// Shows the child groups of newParentCatagory and returns how many there are. With none,
        /// the panel keeps only a back button, or nothing at the head level. It then returns 0 and
        /// leaves CurrParentCatagory and the product panel unchanged.
        /// </summary>
        public int FillCatagorys(Guid newParentCatagory)
        {
            m_CatagoryPanel.SuspendLayout();
            ClearAndDispose(m_CatagoryPanel);

            // The back button stores the level being shown, and GoBackCatagorys then looks up that
            // group's own parent.
            if (HeadCatagory != newParentCatagory)
            {
                NoSelectButton parentCatagoryBtn = new NoSelectButton();
                m_CatagoryPanel.Controls.Add(parentCatagoryBtn);
                parentCatagoryBtn.BackColor = Color.White;
                parentCatagoryBtn.Name = "parentCatagoryBtn";
                parentCatagoryBtn.Text = ". .";
                //newParentCatagory : old parentCatagory :D
                parentCatagoryBtn.objGUID = newParentCatagory;
                parentCatagoryBtn.Size = new Size(54, 54);
                parentCatagoryBtn.Font = new Font(parentCatagoryBtn.Font.FontFamily, 18);
                parentCatagoryBtn.TabStop = false;
                parentCatagoryBtn.UseVisualStyleBackColor = false;
                parentCatagoryBtn.Click += new EventHandler(parentCatagoryBtn_Click);
            }

            // Filters in memory by the GUID's text, ordered by LenCode and then Code.
            DataRow[] catagorys = catagoryTable.Select("ParentGUID='" + newParentCatagory.ToString() + "'", "LenCode,Code");
            if (catagorys.Length > 0)
            {
                int i = 0;
                NoSelectButton btnToSelect = null;
                foreach (DataRow row in catagorys)
                {
                    Guid catGUID = (Guid)row["GUID"];
                    string btnName = "";
                    // Name is used in right-to-left mode or when LatinName is empty. The casts
                    // need both columns to hold strings, because DBNull would make them throw.
                    if (DataAccess.BaseClass.m_RToL || (string)row["LatinName"] == "")
                        btnName = (string)row["Name"];
                    else btnName = (string)row["LatinName"];
                    NoSelectButton catBtn = new NoSelectButton();
                    catBtn.objGUID = (Guid)row["GUID"];
                    catBtn.objectRow = row;
                    m_CatagoryPanel.Controls.Add(catBtn);
                    catBtn.BackColor = Color.LightSkyBlue;
                    catBtn.ForeColor = Color.White;
                    catBtn.Name = "catButton";
                    catBtn.Text = btnName;
                    catBtn.TabStop = false;
                    catBtn.FlatStyle = FlatStyle.Flat;
                    catBtn.Size = new Size(100, 38);
                    catBtn.UseVisualStyleBackColor = false;
                    catBtn.Click += new EventHandler(CatagoryBtn_Click);
                    // Remembers the first button in sort order so it can be selected
                    // automatically.
                    if (i == 0)
                        btnToSelect = catBtn;
                    i++;
                }
                
                CurrParentCatagory = newParentCatagory;
                // The level's own products are listed first, and only if it has none is the first
                // child selected. Example: a group with 0 products and children A and B shows A
                // highlighted along with A's products. If A has no products either, nothing is
                // highlighted.
                if (FillProducts(CurrParentCatagory) == 0 && btnToSelect != null)
                    SelectCatagory(btnToSelect);
                m_CatagoryPanel.ResumeLayout(false);
                m_CatagoryPanel.PerformLayout();
                return i;
            }
            
            m_CatagoryPanel.ResumeLayout(false);
            return 0;

        }

        /// <summary>
        /// Lists the products whose GroupGUID matches and returns their count. The panel is cleared
        /// even when the count is 0.
        /// </summary>
        public int FillProducts(Guid catagoryGUID)
        {
            m_ProductPanel.SuspendLayout();
            
            ClearAndDispose(m_ProductPanel);

            DataRow[] products = productTable.Select("GroupGUID='" + catagoryGUID.ToString() + "'", "Code");
            foreach (DataRow row in products)
            {
                Guid matGUID = (Guid)row["GUID"];
                string btnName = "";
                if (DataAccess.BaseClass.m_RToL || (string)row["LatinName"] == "")
                    btnName = (string)row["Name"];
                else btnName = (string)row["LatinName"];
                NoSelectButton productBtn = new NoSelectButton();
                // Holds the material's own GUID, the same value as matGUID.
                Guid CatGUID = (Guid)row["GUID"];
                productBtn.objGUID = CatGUID;
                productBtn.objectRow = row;

                productBtn.BackColor = Color.White;
                productBtn.Name = "noSelectButton6";
                productBtn.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
                productBtn.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
                productBtn.Text = btnName;
                productBtn.TabStop = false;
                productBtn.Size = new System.Drawing.Size(100, 140);
                productBtn.FlatStyle = FlatStyle.Flat;
                productBtn.FlatAppearance.BorderColor = Color.LightSkyBlue;
                productBtn.FlatAppearance.BorderSize = 1;
                productBtn.UseVisualStyleBackColor = false;
                productBtn.Click += new EventHandler(ProductBtn_Click);

                m_ProductPanel.Controls.Add(productBtn);
                // The first picture row for the material, if it has one.
                DataRow[] picRows = MatPicture.Select("matGUID='" + matGUID.ToString() + "'", "");
                if (picRows.Length > 0)
                {
                    // new Bitmap copies the pixels, so the stream and the decoded image can be
                    // disposed right after resizing.
                    using (MemoryStream picStream = new MemoryStream((byte[])picRows[0]["PictureBinary"]))
                    using (Image pic = Image.FromStream(picStream))
                        productBtn.Image = resizeImage(pic, new Size(100, 100));
                }
                else
                {
                    // Without a picture, the Code is drawn at 200 points from (200, 200) on a 1000
                    // by 1000 transparent bitmap. Scaling to 100 by 100 divides by 10, giving
                    // roughly 20-point text from (20, 20).
                    using (Image imfa = new Bitmap(1000, 1000))
                    {
                        using (Graphics g = Graphics.FromImage(imfa))
                        using (Font codeFont = new Font(productBtn.Font.FontFamily, 200))
                            g.DrawString((string)row["Code"], codeFont, Brushes.Black, new PointF(200, 200));
                        productBtn.Image = resizeImage(imfa, new Size(100, 100));
                    }
                    // Text-only buttons get a 13-point font of their own, which ClearAndDispose
                    // later disposes.
                    productBtn.Font = new Font(productBtn.Font.FontFamily.Name, 13);
                }
            }
            m_ProductPanel.ResumeLayout(false);
            m_ProductPanel.PerformLayout();
            return products.Length;
        }

        /// <summary>
        /// Returns a new bitmap that the caller owns, stretched to the given size without keeping
        /// the aspect ratio: a 400 by 200 picture becomes 100 by 100.
        /// </summary>
        public static Image resizeImage(Image imgToResize, Size size)
        {
            return new Bitmap(imgToResize, size);
        }

        /// <summary>
        /// Removes and disposes every child, together with its button image and any font of its
        /// own. The controls are copied out first because Clear empties the collection.
        /// </summary>
        private static void ClearAndDispose(Control parent)
        {
            Control[] old = new Control[parent.Controls.Count];
            parent.Controls.CopyTo(old, 0);
            Font[] fonts = new Font[old.Length];
            // Fonts are compared while the children are still attached. A child with no font of
            // its own returns its parent's Font object, and that font must not be disposed.
            for (int i = 0; i < old.Length; i++)
                if (!ReferenceEquals(old[i].Font, parent.Font))
                    fonts[i] = old[i].Font;
            parent.Controls.Clear();
            for (int i = 0; i < old.Length; i++)
            {
                // The image is read before Dispose and freed after it.
                ButtonBase btn = old[i] as ButtonBase;
                Image img = btn != null ? btn.Image : null;
                old[i].Dispose();
                if (img != null)
                    img.Dispose();
                if (fonts[i] != null)
                    fonts[i].Dispose();
            }
        }
        private void ProductBtn_Click(object sender, EventArgs e)
        {

            // Expects the sender to be a NoSelectButton with its row set, as FillProducts builds
            // them.
            DataRow row = (sender as NoSelectButton).objectRow;

            if (OnSelectProduct != null)
                OnSelectProduct(this, row);

        }

        /// <summary>
        /// A group with children drills down a level; a group with no children lists its products
        /// through SelectCatagory.
        /// </summary>
        public void CatagoryBtn_Click(object sender, EventArgs e)
        {
            Guid gg = (sender as NoSelectButton).objGUID;

            DataRow[] catagorys = catagoryTable.Select("ParentGUID='" + gg.ToString() + "'", "LenCode,Code");
            if (catagorys.Length > 0)
            {
                FillCatagorys((sender as NoSelectButton).objGUID);
                return;
            }
            else
                SelectCatagory(sender);
        }

        /// <summary>
        /// Highlights the clicked group only when it has products: every button in the category
        /// panel is reset, then the sender turns DeepSkyBlue and becomes CurrCatagory. When the
        /// group has no products, the product panel is emptied but the old highlight and
        /// CurrCatagory stay.
        /// </summary>
        public void SelectCatagory(object sender)
        {
            if (FillProducts((sender as NoSelectButton).objGUID) > 0)
            {
                foreach (Control ctl in m_CatagoryPanel.Controls)
                {
                    ctl.BackColor = Color.LightSkyBlue;
                    ctl.ForeColor = Color.White;
                }

                (sender as Control).BackColor = Color.DeepSkyBlue;
                (sender as Control).ForeColor = Color.White;
                CurrCatagory = (sender as NoSelectButton).objGUID;
            }
        }

        /// <summary>
        /// The sender's objGUID is the level currently shown.
        /// </summary>
        private void parentCatagoryBtn_Click(object sender, EventArgs e)
        {
            GoBackCatagorys((sender as NoSelectButton).objGUID);
        }

        /// <summary>
        /// Shows the level above the given group by filling the panel with that group's ParentGUID.
        /// Example: while B's children are shown and B's ParentGUID is A, this fills A's children.
        /// An id not in the table, such as Guid.Empty, falls back to the groups whose ParentGUID is
        /// Guid.Empty.
        /// </summary>
        public void GoBackCatagorys(Guid parentCatagory)
        {
            DataRow[] catagorys = catagoryTable.Select("GUID='" + parentCatagory.ToString() + "'", "LenCode,Code");
            if (catagorys.Length > 0)
            {
                // back to old.
                // 'parentCatagory': is the current catGroup, ex: Windows,Products,Mobile,Games,toys 
                //we need to show theirs childrens.
                // take->  current.ParentObj.Parent = 
                //ex: Windwos.ParentObj.Parent = category "Products".

                //  Category.xxx                      parent= 0
                //                        Products.xx parent= 1
                //                                   windows.x parent= 2

                Guid oldParentCatagory = (Guid)catagorys[0]["ParentGUID"];
                FillCatagorys(oldParentCatagory);
            }
            else
                FillCatagorys(Guid.Empty);
        }
    }
}
