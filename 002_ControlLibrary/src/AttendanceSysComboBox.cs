/*
 * Combo box bound to the attendance-system list. FillData replaces DataSource with a fresh
 * DataTable from AttendanceBusiness, shows each row's name field and yields its GUID field as
 * SelectedValue.
 */
using System.Windows.Forms;
using DataAccess;
using ControlLibrary;
using Business;
using System.ComponentModel;

namespace ControlLibrary
{
  public class AttendanceSysComboBox : DataComboBox
  {
    private System.ComponentModel.Container components;

    public AttendanceSysComboBox(System.ComponentModel.IContainer container)
    {
      container.Add(this);
      InitializeComponent();
    }

    public AttendanceSysComboBox()
    {
      InitializeComponent();
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }


    public override void FillData()
    {
      System.Data.DataTable dt = new AttendanceBusiness().GetAttendanceSysList();
      DataSource = dt;
      DisplayMember = DataAccess.DbConst.Fields.FldName;
      ValueMember = DataAccess.DbConst.Fields.FldGUID;
    }

  }
}
