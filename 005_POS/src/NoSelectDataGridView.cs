/*
 * A grid built on BaseGridView. The parameterless constructor turns off the Selectable style so
 * clicks don't take focus. The container constructor instead registers the grid and creates its
 * component container.
 */
using System.ComponentModel;
using System.Windows.Forms;
using WindowsInterface.Functions;

namespace POS
{
    class NoSelectDataGridView : BaseGridView
    {
        private System.ComponentModel.IContainer components;

        public NoSelectDataGridView(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            this.InitializeComponent();
        }

        public NoSelectDataGridView()
        {
            this.SetStyle(ControlStyles.Selectable, false);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

    }
}
