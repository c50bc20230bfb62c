/*
 * Forwards department list, card read, save and delete calls to a DepartmentData instance,
 * creating one for each call and disposing it before returning.
 */
using System;
using System.Data;
using DataAccess;

namespace Business
{
	public class DepartmentBusiness : BaseClass
	{
		public DepartmentBusiness()
		{
		}
		public DataSet GetDepartmentsList()
		{
			DataSet Ds = new DataSet();
			using(DepartmentData Department = new DepartmentData())
			{
				Ds = Department.GetDepartmentsList();
				return Ds;
			}
		}

		/// <summary>
		/// Returns the Guid produced by DepartmentData.UpdateInsertCard for the DataSet passed in.
		/// </summary>
		public Guid UpdateInsertCard(DataSet ds)
		{
			Guid g;
			using(DepartmentData Dep = new DepartmentData())
			{
				g = Dep.UpdateInsertCard(ds);
			}
			return g;
		}	

		public DataSet GetCard(Guid g)
		{
			DataSet ds;
			using(DepartmentData Dep = new DepartmentData())
			{
				ds = Dep.GetCard(g);
			}
			return ds;
		}
		
		public bool DeleteCard(Guid g)
		{
			bool r;
			using(DepartmentData Dep = new DepartmentData())
			{
				r = Dep.DeleteCard(g);
			}
			// Passes the data layer's bool through as is.
			if(r == true)
				return true;
			else 
				return false;
		}
	}
}
