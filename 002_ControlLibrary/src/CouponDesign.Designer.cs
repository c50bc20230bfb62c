using DataAccess;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace ControlLibrary
{
    public partial class CouponDesign : BaseForm
    {
        public void TextDrag(object sender, DragEventArgs e)
        {
            int mynewX = 0;
            int mynewy = 0;
            if (LablBox.BorderStyle == BorderStyle.FixedSingle)
            {
                if (BaseClass.m_RToL)
                {
                    mynewX = e.X - (this.DesAreaPanel.Location.X + this.Location.X + PrevX + 23);
                    mynewy = e.Y - (this.DesAreaPanel.Location.Y + this.Location.Y + PrevY + 76);
                }
                else
                {
                    mynewX = e.X - (this.DesAreaPanel.Location.X + this.Location.X + PrevX + 6);
                    mynewy = e.Y - (this.DesAreaPanel.Location.Y + this.Location.Y + PrevY + 76);
                }
            }
            else
            {
                if (BaseClass.m_RToL)
                {
                    mynewX = e.X - (this.DesAreaPanel.Location.X + this.Location.X + PrevX + 22);
                    mynewy = e.Y - (this.DesAreaPanel.Location.Y + this.Location.Y + PrevY + 75);
                }
                else
                {
                    mynewX = e.X - (this.DesAreaPanel.Location.X + this.Location.X + PrevX + 5);
                    mynewy = e.Y - (this.DesAreaPanel.Location.Y + this.Location.Y + PrevY + 75);
                }
            }

            if (mynewX < 0)
                mynewX = 3;
            if (mynewy < 0)
                mynewy = 3;
            if (mynewX > this.DesAreaPanel.Size.Width - LablBox.Size.Width)
                mynewX = this.DesAreaPanel.Size.Width - LablBox.Size.Width - 3;
            if (mynewy > this.DesAreaPanel.Size.Height - LablBox.Size.Height)
                mynewy = this.DesAreaPanel.Size.Height - LablBox.Size.Height - 3;
            LablBox.Location = new Point(mynewX, mynewy);

            CouponD.X = mynewX;
            CouponD.Y = mynewy;
            TextBoXRefresh();
        }

        public void TextBoXRefresh()
        {
        }

        private void Text_DragDrop(object sender, DragEventArgs e)
        {
            TextDrag(sender, e);
        }
        private void panel4_DragOver(object sender, DragEventArgs e)
        {

            e.Effect = DragDropEffects.All;

        }
        private void listView3_MouseUp(object sender, MouseEventArgs e)
        {
            drug = false;
            drug1 = false;
            drug3 = false;
        }

        private void FillParamList()
        {
            foreach (string m_FildNAme in m_Fielsd)
            {
                ob1.Avfield.Add(new datafelde((GetString(m_FildNAme) == "" ? m_FildNAme : GetString(m_FildNAme)), m_FildNAme));
            }
            listView3.Items.Clear();
            for (int i = 0; i < ob1.Avfield.Count; i++)
            {
                FieldItem e1 = new FieldItem();
                e1.Text = ((datafelde)ob1.Avfield[i]).Name;
                e1.m_FieldName = ((datafelde)ob1.Avfield[i]).Feldname;
                e1.m_ValueGUID = ((datafelde)ob1.Avfield[i]).GuidValue;
                listView3.Items.Add(e1);
            }
        }

        private void text_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }
        private void Text_Mouseup(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Arrow;
            for (int i = 0; i < selectedlable.Count; i++)
            {
                try
                {
                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                 ((Label)selectedlable[i]).Location.X - 1,
                                 ((Label)selectedlable[i]).Location.Y - 1,
                                 ((Label)selectedlable[i]).Width + 1,
                                 ((Label)selectedlable[i]).Height + 1);
                    ob.DrawRectangle(Pens.Black,
                                 ((Label)selectedlable[i]).Location.X - 1,
                                 ((Label)selectedlable[i]).Location.Y - 1,
                                 ((Label)selectedlable[i]).Width + 1,
                                 ((Label)selectedlable[i]).Height + 1);
                }
                catch { }
            }
            if (this.Cursor == Cursors.Arrow)
                mousedown = false;
            mousemo = false;
        }
        private void pic_Mouseup(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Arrow;
            for (int i = 0; i < selectedpic.Count; i++)
            {
                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                             ((PictureBox)selectedpic[i]).Location.X - 1,
                             ((PictureBox)selectedpic[i]).Location.Y - 1,
                             ((PictureBox)selectedpic[i]).Width + 1,
                             ((PictureBox)selectedpic[i]).Height + 1);
                ob.DrawRectangle(Pens.Black,
                             ((PictureBox)selectedpic[i]).Location.X - 1,
                             ((PictureBox)selectedpic[i]).Location.Y - 1,
                             ((PictureBox)selectedpic[i]).Width + 1,
                             ((PictureBox)selectedpic[i]).Height + 1);
            }
            if (this.Cursor == Cursors.Arrow)
                mousedown = false;
            mousemo = false;
        }

        private void Text_MouseMove(object sender, MouseEventArgs e)
        {
            bool myflag = false;
            for (int i = 0; i < selectedlable.Count; i++)
            {
                if (sender == selectedlable[i])
                {
                    myflag = true;
                    break;
                }
            }
            if (!mousedown)
            {
                if (myflag && mouseselect)
                {
                    if (e.X < ((Label)sender).Width - 5 && e.X > 5 && e.Y < ((Label)sender).Height - 5 && e.Y > 5)
                        this.Cursor = Cursors.Hand;
                    else if (e.X + 2 == ((Label)sender).Width)
                    {
                        this.Cursor = Cursors.SizeWE;
                        mousemo = true;
                    }
                    else if (e.X + 1 == 0 || e.X - 1 == 0)
                    {
                        this.Cursor = Cursors.SizeWE;
                        mousemo = true;
                    }
                    else if (e.Y + 1 == 0 || e.Y - 1 == 0)
                    {
                        this.Cursor = Cursors.SizeNS;
                        mousemo = true;
                    }
                    else if (((Label)sender).Height == e.Y + 2)
                    {
                        this.Cursor = Cursors.SizeNS;
                        mousemo = true;
                    }
                }
            }
            if (mousedown)
            {
                if (this.Cursor == Cursors.SizeWE)
                {
                    if (e.X + 1 >= ((Label)sender).Width / 2)
                    {
                        for (int i = 0; i < selectedlable.Count; i++)
                        {
                            if (selectedlable[i] is Label)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                          ((Label)selectedlable[i]).Location.X - 1,
                                          ((Label)selectedlable[i]).Location.Y - 1,
                                          ((Label)selectedlable[i]).Width + 1,
                                          ((Label)selectedlable[i]).Height + 1);
                                ((Label)selectedlable[i]).Width = ((Label)selectedlable[i]).Width + (e.X - PrevX);
                                ob.DrawRectangle(Pens.Black,
                                          ((Label)selectedlable[i]).Location.X - 1,
                                          ((Label)selectedlable[i]).Location.Y - 1,
                                          ((Label)selectedlable[i]).Width + 1,
                                          ((Label)selectedlable[i]).Height + 1);
                            }
                            else
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                       ((DataGridView)selectedlable[i]).Location.X - 1,
                                       ((DataGridView)selectedlable[i]).Location.Y - 1,
                                       ((DataGridView)selectedlable[i]).Width + 1,
                                       ((DataGridView)selectedlable[i]).Height + 1);
                                ((DataGridView)selectedlable[i]).Width = ((DataGridView)selectedlable[i]).Width + (e.X - PrevX);
                                ob.DrawRectangle(Pens.Black,
                                          ((DataGridView)selectedlable[i]).Location.X - 1,
                                          ((DataGridView)selectedlable[i]).Location.Y - 1,
                                          ((DataGridView)selectedlable[i]).Width + 1,
                                          ((DataGridView)selectedlable[i]).Height + 1);
                            }
                        }
                        for (int i = 0; i < selectedpic.Count; i++)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                      ((PictureBox)selectedpic[i]).Location.X - 1,
                                      ((PictureBox)selectedpic[i]).Location.Y - 1,
                                      ((PictureBox)selectedpic[i]).Width + 1,
                                      ((PictureBox)selectedpic[i]).Height + 1);
                            ((PictureBox)selectedpic[i]).Width = ((PictureBox)selectedpic[i]).Width + (e.X - PrevX);
                            ob.DrawRectangle(Pens.Black,
                                      ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1,
                                      ((PictureBox)selectedpic[i]).Width + 1,
                                      ((PictureBox)selectedpic[i]).Height + 1);
                        }
                        PrevX = e.X;
                        PrevY = e.Y;
                    }
                    else
                    {
                        for (int i = 0; i < selectedlable.Count; i++)
                        {
                            if (selectedlable[i] is Label)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                          ((Label)selectedlable[i]).Location.X - 1,
                                          ((Label)selectedlable[i]).Location.Y - 1,
                                          ((Label)selectedlable[i]).Width + 1,
                                          ((Label)selectedlable[i]).Height + 1);
                                ((Label)selectedlable[i]).Location = new Point(((Label)selectedlable[i]).Location.X + (e.X - PrevX),
                                                                             ((Label)selectedlable[i]).Location.Y);
                                ((Label)selectedlable[i]).Width = ((Label)selectedlable[i]).Width - (e.X - PrevX);
                                ob.DrawRectangle(Pens.Black,
                                        ((Label)selectedlable[i]).Location.X - 1,
                                          ((Label)selectedlable[i]).Location.Y - 1,
                                          ((Label)selectedlable[i]).Width + 1,
                                          ((Label)selectedlable[i]).Height + 1);
                            }
                            else
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                          ((DataGridView)selectedlable[i]).Location.X - 1,
                                          ((DataGridView)selectedlable[i]).Location.Y - 1,
                                          ((DataGridView)selectedlable[i]).Width + 1,
                                          ((DataGridView)selectedlable[i]).Height + 1);
                                ((DataGridView)selectedlable[i]).Location = new Point(((DataGridView)selectedlable[i]).Location.X + (e.X - PrevX),
                                                                             ((DataGridView)selectedlable[i]).Location.Y);
                                ((DataGridView)selectedlable[i]).Width = ((DataGridView)selectedlable[i]).Width - (e.X - PrevX);
                                ob.DrawRectangle(Pens.Black,
                                        ((DataGridView)selectedlable[i]).Location.X - 1,
                                          ((DataGridView)selectedlable[i]).Location.Y - 1,
                                          ((DataGridView)selectedlable[i]).Width + 1,
                                          ((DataGridView)selectedlable[i]).Height + 1);
                            }
                        }
                        for (int i = 0; i < selectedpic.Count; i++)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                      ((PictureBox)selectedpic[i]).Location.X - 1,
                                      ((PictureBox)selectedpic[i]).Location.Y - 1,
                                      ((PictureBox)selectedpic[i]).Width + 1,
                                      ((PictureBox)selectedpic[i]).Height + 1);
                            ((PictureBox)selectedpic[i]).Location = new Point(((PictureBox)selectedpic[i]).Location.X + (e.X - PrevX),
                                                                           ((PictureBox)selectedpic[i]).Location.Y);
                            ((PictureBox)selectedpic[i]).Width = ((PictureBox)selectedpic[i]).Width - (e.X - PrevX);
                            ob.DrawRectangle(Pens.Black,
                                    ((PictureBox)selectedpic[i]).Location.X - 1,
                                      ((PictureBox)selectedpic[i]).Location.Y - 1,
                                      ((PictureBox)selectedpic[i]).Width + 1,
                                      ((PictureBox)selectedpic[i]).Height + 1);
                        }
                    }
                }
                else if (this.Cursor == Cursors.SizeNS)
                {
                    if (e.Y + 1 >= ((Label)sender).Height / 2)
                    {
                        for (int i = 0; i < selectedlable.Count; i++)
                        {
                            if (selectedlable[i] is Label)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                        ((Label)selectedlable[i]).Location.X - 1,
                                        ((Label)selectedlable[i]).Location.Y - 1,
                                        ((Label)selectedlable[i]).Width + 1,
                                        ((Label)selectedlable[i]).Height + 1);
                                ((Label)selectedlable[i]).Height = ((Label)selectedlable[i]).Height + (e.Y - PrevY);
                                ob.DrawRectangle(Pens.Black,
                                        ((Label)selectedlable[i]).Location.X - 1,
                                        ((Label)selectedlable[i]).Location.Y - 1,
                                        ((Label)selectedlable[i]).Width + 1,
                                        ((Label)selectedlable[i]).Height + 1);
                            }
                            else
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                        ((DataGridView)selectedlable[i]).Location.X - 1,
                                        ((DataGridView)selectedlable[i]).Location.Y - 1,
                                        ((DataGridView)selectedlable[i]).Width + 1,
                                        ((DataGridView)selectedlable[i]).Height + 1);
                                ((DataGridView)selectedlable[i]).Height = ((DataGridView)selectedlable[i]).Height + (e.Y - PrevY);
                                ob.DrawRectangle(Pens.Black,
                                        ((DataGridView)selectedlable[i]).Location.X - 1,
                                        ((DataGridView)selectedlable[i]).Location.Y - 1,
                                        ((DataGridView)selectedlable[i]).Width + 1,
                                        ((DataGridView)selectedlable[i]).Height + 1);
                            }
                        }
                        for (int i = 0; i < selectedpic.Count; i++)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                      ((PictureBox)selectedpic[i]).Location.X - 1,
                                      ((PictureBox)selectedpic[i]).Location.Y - 1,
                                      ((PictureBox)selectedpic[i]).Width + 1,
                                      ((PictureBox)selectedpic[i]).Height + 1);
                            ((PictureBox)selectedpic[i]).Height = ((PictureBox)selectedpic[i]).Height + (e.Y - PrevY);
                            ob.DrawRectangle(Pens.Black,
                                        ((PictureBox)selectedpic[i]).Location.X - 1,
                                        ((PictureBox)selectedpic[i]).Location.Y - 1,
                                        ((PictureBox)selectedpic[i]).Width + 1,
                                        ((PictureBox)selectedpic[i]).Height + 1);
                        }
                        PrevX = e.X;
                        PrevY = e.Y;
                    }
                    else
                    {
                        for (int i = 0; i < selectedlable.Count; i++)
                        {
                            if (selectedlable[i] is Label)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                        ((Label)selectedlable[i]).Location.X - 1,
                                        ((Label)selectedlable[i]).Location.Y - 1,
                                        ((Label)selectedlable[i]).Width + 1,
                                        ((Label)selectedlable[i]).Height + 1);
                                ((Label)selectedlable[i]).Location = new Point(((Label)selectedlable[i]).Location.X,
                                                                              ((Label)selectedlable[i]).Location.Y + (e.Y - PrevY));
                                ((Label)selectedlable[i]).Height = ((Label)selectedlable[i]).Height - (e.Y - PrevY);
                                ob.DrawRectangle(Pens.Black,
                                       ((Label)selectedlable[i]).Location.X - 1,
                                        ((Label)selectedlable[i]).Location.Y - 1,
                                        ((Label)selectedlable[i]).Width + 1,
                                        ((Label)selectedlable[i]).Height + 1);
                            }
                            else
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                        ((DataGridView)selectedlable[i]).Location.X - 1,
                                        ((DataGridView)selectedlable[i]).Location.Y - 1,
                                        ((DataGridView)selectedlable[i]).Width + 1,
                                        ((DataGridView)selectedlable[i]).Height + 1);
                                ((DataGridView)selectedlable[i]).Location = new Point(((DataGridView)selectedlable[i]).Location.X,
                                                                              ((DataGridView)selectedlable[i]).Location.Y + (e.Y - PrevY));
                                ((DataGridView)selectedlable[i]).Height = ((DataGridView)selectedlable[i]).Height - (e.Y - PrevY);
                                ob.DrawRectangle(Pens.Black,
                                       ((DataGridView)selectedlable[i]).Location.X - 1,
                                        ((DataGridView)selectedlable[i]).Location.Y - 1,
                                        ((DataGridView)selectedlable[i]).Width + 1,
                                        ((DataGridView)selectedlable[i]).Height + 1);
                            }
                        }
                        for (int i = 0; i < selectedpic.Count; i++)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                       ((PictureBox)selectedpic[i]).Location.X - 1,
                                       ((PictureBox)selectedpic[i]).Location.Y - 1,
                                       ((PictureBox)selectedpic[i]).Width + 1,
                                       ((PictureBox)selectedpic[i]).Height + 1);
                            ((PictureBox)selectedpic[i]).Location = new Point(((PictureBox)selectedpic[i]).Location.X,
                                                                              ((PictureBox)selectedpic[i]).Location.Y + (e.Y - PrevY));
                            ((PictureBox)selectedpic[i]).Height = ((PictureBox)selectedpic[i]).Height - (e.Y - PrevY);
                            ob.DrawRectangle(Pens.Black,
                                    ((PictureBox)selectedpic[i]).Location.X - 1,
                                      ((PictureBox)selectedpic[i]).Location.Y - 1,
                                      ((PictureBox)selectedpic[i]).Width + 1,
                                      ((PictureBox)selectedpic[i]).Height + 1);
                        }
                    }
                }
                else
                {
                    if (this.Cursor == Cursors.SizeNWSE)
                    {
                        for (int i = 0; i < selectedlable.Count; i++)
                        {
                            if (selectedlable[i] is Label)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                            ((Label)selectedlable[i]).Location.X - 1,
                                            ((Label)selectedlable[i]).Location.Y - 1,
                                            ((Label)selectedlable[i]).Width + 1,
                                            ((Label)selectedlable[i]).Height + 1);
                                ((Label)selectedlable[i]).Width = ((Label)selectedlable[i]).Width + (e.X - PrevX);
                                ((Label)selectedlable[i]).Height = ((Label)selectedlable[i]).Height + (e.Y - PrevY);
                                ob.DrawRectangle(Pens.Black,
                                            ((Label)selectedlable[i]).Location.X - 1,
                                            ((Label)selectedlable[i]).Location.Y - 1,
                                            ((Label)selectedlable[i]).Width + 1,
                                            ((Label)selectedlable[i]).Height + 1);
                            }
                            else
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                            ((DataGridView)selectedlable[i]).Location.X - 1,
                                            ((DataGridView)selectedlable[i]).Location.Y - 1,
                                            ((DataGridView)selectedlable[i]).Width + 1,
                                            ((DataGridView)selectedlable[i]).Height + 1);
                                ((DataGridView)selectedlable[i]).Width = ((DataGridView)selectedlable[i]).Width + (e.X - PrevX);
                                ((DataGridView)selectedlable[i]).Height = ((DataGridView)selectedlable[i]).Height + (e.Y - PrevY);
                                ob.DrawRectangle(Pens.Black,
                                            ((DataGridView)selectedlable[i]).Location.X - 1,
                                            ((DataGridView)selectedlable[i]).Location.Y - 1,
                                            ((DataGridView)selectedlable[i]).Width + 1,
                                            ((DataGridView)selectedlable[i]).Height + 1);
                            }
                        }
                        for (int i = 0; i < selectedpic.Count; i++)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                            ((PictureBox)selectedpic[i]).Location.X - 1,
                                            ((PictureBox)selectedpic[i]).Location.Y - 1,
                                            ((PictureBox)selectedpic[i]).Width + 1,
                                            ((PictureBox)selectedpic[i]).Height + 1);
                            ((PictureBox)selectedpic[i]).Width = ((PictureBox)selectedpic[i]).Width + (e.X - PrevX);
                            ((PictureBox)selectedpic[i]).Height = ((PictureBox)selectedpic[i]).Height + (e.Y - PrevY);
                            ob.DrawRectangle(Pens.Black,
                                            ((PictureBox)selectedpic[i]).Location.X - 1,
                                            ((PictureBox)selectedpic[i]).Location.Y - 1,
                                            ((PictureBox)selectedpic[i]).Width + 1,
                                            ((PictureBox)selectedpic[i]).Height + 1);
                        }
                        PrevX = e.X;
                        PrevY = e.Y;
                    }
                    else
                    {
                        for (int i = 0; i < selectedlable.Count; i++)
                        {
                            if (selectedlable[i] is Label)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                            ((Label)selectedlable[i]).Location.X - 1,
                                            ((Label)selectedlable[i]).Location.Y - 1,
                                            ((Label)selectedlable[i]).Width + 1,
                                            ((Label)selectedlable[i]).Height + 1);
                                int imynewX = e.X - PrevX + ((Label)selectedlable[i]).Location.X;
                                int imynewY = e.Y - PrevY + ((Label)selectedlable[i]).Location.Y;
                                ((Label)selectedlable[i]).Location = new Point(imynewX, imynewY);
                                ob.DrawRectangle(Pens.Black,
                                            ((Label)selectedlable[i]).Location.X - 1,
                                            ((Label)selectedlable[i]).Location.Y - 1,
                                            ((Label)selectedlable[i]).Width + 1,
                                            ((Label)selectedlable[i]).Height + 1);

                                CouponD = GetDataFromObject(sender);
                                X.Text = CouponD.X.ToString();
                                Y1.Text = CouponD.Y.ToString();
                                H.Text = CouponD.H.ToString();
                                W.Text = CouponD.W.ToString();
                            }
                            else
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                         ((DataGridView)selectedlable[i]).Location.X - 1,
                                         ((DataGridView)selectedlable[i]).Location.Y - 1,
                                         ((DataGridView)selectedlable[i]).Width + 1,
                                         ((DataGridView)selectedlable[i]).Height + 1);
                                int imynewX = e.X - PrevX + ((DataGridView)selectedlable[i]).Location.X;
                                int imynewY = e.Y - PrevY + ((DataGridView)selectedlable[i]).Location.Y;
                                ((DataGridView)selectedlable[i]).Location = new Point(imynewX, imynewY);
                                ob.DrawRectangle(Pens.Black,
                                         ((DataGridView)selectedlable[i]).Location.X - 1,
                                         ((DataGridView)selectedlable[i]).Location.Y - 1,
                                         ((DataGridView)selectedlable[i]).Width + 1,
                                         ((DataGridView)selectedlable[i]).Height + 1);

                                CouponD = GetDataFromObject(sender);
                                X.Text = CouponD.X.ToString();
                                Y1.Text = CouponD.Y.ToString();
                                H.Text = CouponD.H.ToString();
                                W.Text = CouponD.W.ToString();
                            }
                        }
                    }
                    for (int i = 0; i < selectedpic.Count; i++)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                        ((PictureBox)selectedpic[i]).Location.X - 1,
                                        ((PictureBox)selectedpic[i]).Location.Y - 1,
                                        ((PictureBox)selectedpic[i]).Width + 1,
                                        ((PictureBox)selectedpic[i]).Height + 1);
                        int imynewX = e.X - PrevX + ((PictureBox)selectedpic[i]).Location.X;
                        int imynewY = e.Y - PrevY + ((PictureBox)selectedpic[i]).Location.Y;
                        ((PictureBox)selectedpic[i]).Location = new Point(imynewX, imynewY);
                        ob.DrawRectangle(Pens.Black,
                                        ((PictureBox)selectedpic[i]).Location.X - 1,
                                        ((PictureBox)selectedpic[i]).Location.Y - 1,
                                        ((PictureBox)selectedpic[i]).Width + 1,
                                        ((PictureBox)selectedpic[i]).Height + 1);
                    }
                }
            }
        }


    }
}
