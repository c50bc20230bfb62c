/*
 * Business-layer entry point for employee data: lists, single cards, saving, deleting and monthly
 * attendance-system data. Most methods open an EmployeeData in a using block, keep the data
 * layer's result in a local and return it after disposal; a few call static EmployeeData members
 * instead. The nested EmployeeTypes only re-exposes the data layer's type under this class.
 */
using System;
using System.Data;
using DataAccess;

namespace Business
{
    public class EmployeeBusiness : BaseClass
    {
        public class EmployeeTypes : DataAccess.EmployeeData.EmployeeTypes
        {

        }
        
        public EmployeeBusiness()
        {
        }
        
        #region Get    
        /// <summary>
        /// The Guid is passed straight to EmployeeData.GetEmployeesListOfDepartment; the table is
        /// returned after the instance is disposed.
        /// </summary>
        public DataTable GetEmployeesListOfDepartment(Guid g)
        {
            DataTable Dt;
            using (EmployeeData Employee = new EmployeeData())
            {
                Dt = Employee.GetEmployeesListOfDepartment(g);
            }            
            return Dt;
        }
        
        public DataTable GetList()
        {
            DataTable Dt;
            using (EmployeeData Employee = new EmployeeData())
            {
                Dt = Employee.GetList();
            }
            return Dt;
        }

        public DataSet GetEmployeesList()
        {
            DataSet Ds;
            using (EmployeeData Employee = new EmployeeData())
            {
                Ds = EmployeeData.GetEmployeesList();
                return Ds;
            }
        }
        
        /// <summary>
        /// Card data arrives as a DataSet rather than a DataTable, as returned by
        /// EmployeeData.GetEmployeeCard.
        /// </summary>
        public DataSet GetEmployeeCard(Guid g)
        {
            DataSet ds;
            using(EmployeeData Emp = new EmployeeData())
            {
                ds = Emp.GetEmployeeCard(g);
            }
            return ds;
        }
      
        #endregion

        #region Delete

        /// <summary>
        /// Reports the data layer's bool unchanged.
        /// </summary>
        public bool DeleteEmployeeCard(Guid g)
        {
            bool r;
            using(EmployeeData Emp = new EmployeeData())
            {
                r = Emp.DeleteEmployeeCard(g);
            }
            if(r == true)
                return true;
            else 
                return false;
        }
        #endregion

        #region Update/Insert
        /// <summary>
        /// Returns the Guid that EmployeeData.UpdateInsertEmployee produces for the given DataSet.
        /// </summary>
        public Guid UpdateInsertEmployee(DataSet ds)
        {
            Guid g;
            using(EmployeeData Emp = new EmployeeData())
            {
                g = Emp.UpdateInsertEmployee(ds);
            }
            return g;
        }
        #endregion
        #region  Find
        public DataTable SearshEmpByNamePart(string partName)
        {
            DataTable dt = new DataTable();

            return dt;
        }
       
        #endregion

        #region EmployeeAtt

       
        public DataTable GetEmployeeAttSysOfMonth(Guid EmployeeGUID, Guid MonthGUID)
        {
            // Starts as null so the variable is definitely assigned; the data-layer call
            // overwrites it before the return.
            DataTable dt = null;
            using(EmployeeData Emp = new EmployeeData())
            {
                dt = Emp.GetEmployeeAttSysOfMonth(EmployeeGUID, MonthGUID);
            }
            return dt;
        }

        #endregion
        /// <summary>
        /// Static data-layer call; no EmployeeData instance is created here.
        /// </summary>
        public System.Data.DataTable GetListOfEmployee(Guid g)
        {
            return EmployeeData.GetListOfEmployee(g);
        }



    }
}
