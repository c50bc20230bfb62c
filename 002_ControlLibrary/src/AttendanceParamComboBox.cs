/*
 * Combo box that lists attendance parameters and selects or reports them by GUID. FillData2 loads
 * the list from AttendanceBusiness into Data and adds each parameter to Items after setting its
 * Arabic flag. SetGUID and GetGUID cast every item to Param, so Items should hold only Param
 * objects.
 */
using System;
using System.Windows.Forms;
using DataAccess;
using ControlLibrary;
using Business;
using System.ComponentModel;

namespace ControlLibrary
{
  public class AttendanceParamComboBox : DataComboBox
        {
            private System.ComponentModel.Container components;
            /// <summary>
            /// Holds the list from the last FillData2 call and stays null until that call runs.
            /// </summary>
            public AttendanceBusiness.AttendanceParams Data;
            public AttendanceParamComboBox(System.ComponentModel.IContainer container)
            {
              ///
              /// Required for Windows.Forms Class Composition Designer support
              ///
              container.Add(this);
              InitializeComponent();
            }

            public AttendanceParamComboBox()
            {
                InitializeComponent();
            }

            private void InitializeComponent()
            {
              this.components = new System.ComponentModel.Container();
            }



            public void FillData2(bool ara)
            {
                
                
                AttendanceBusiness attBus = new AttendanceBusiness();
                Data = attBus.GetParamsList();
               foreach (AttendanceBusiness.Param Param in Data.Params)
               {
                   Param.Arabic = ara;
                    this.Items.Add(Param);
               }
                
            }

            /// <summary>
            /// Linear search by GUID; when no item matches, the current selection is left
            /// unchanged.
            /// </summary>
            public void SetGUID(Guid g)
            {
                bool bFound = false;
                int i = 0;
                for (i = 0; i < Items.Count; i++)
                    if (((AttendanceBusiness.Param)Items[i]).GUID == g)
                    {
                        bFound = true; break;
                    }
                if (bFound && i + 1 <= Items.Count)
                    this.SelectedIndex = i;
            }
            public Guid GetGUID()
            {
                // A negative index returns Guid.Empty before Data is read; once an item is
                // selected, Data must already be set by FillData2.
                if (this.SelectedIndex < 0 || this.SelectedIndex >= Data.Params.Count)
                    return Guid.Empty;
                return ((AttendanceBusiness.Param)SelectedItem).GUID;
            }
        
  }
}
