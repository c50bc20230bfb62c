// Stand-in for DevExpress.XtraEditors, part of a commercial control suite that can't be had here: only a
// text editor and the repository item that holds its settings and events, as the program's grid search
// editor uses them. The editor is a plain TextBox that hands its KeyDown and Leave to its item, with itself
// as sender.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemTextEdit : Component, ISupportInitialize
    {
        public event KeyEventHandler KeyDown;
        public event EventHandler Leave;

        public void BeginInit()
        {
        }
        public void EndInit()
        {
        }

        internal void RaiseKeyDown(object editor, KeyEventArgs e)
        {
            if (KeyDown != null)
                KeyDown(editor, e);
        }
        internal void RaiseLeave(object editor, EventArgs e)
        {
            if (Leave != null)
                Leave(editor, e);
        }
    }
}

namespace DevExpress.XtraEditors
{
    public class TextEdit : TextBox
    {
        /// <summary>The item whose settings and events this editor uses.</summary>
        public Repository.RepositoryItemTextEdit Properties { get; set; }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (Properties != null)
                Properties.RaiseKeyDown(this, e);
        }
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            if (Properties != null)
                Properties.RaiseLeave(this, e);
        }
    }
}
