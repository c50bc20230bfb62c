/*
 * Forwards record lookups on a named table, by number, by Guid or relative to a current
 * NavigatorRec, to DataAccess.Navigator. Every method creates its own DataAccess.Navigator,
 * disposes it after one call and returns the result, so this class keeps no position; the caller
 * must pass the current record back in for next, previous, first and last moves.
 */
using System;
using DataAccess;

namespace Business
{
	public class Navigator
	{
		public Navigator()
		{
		}
		/// <summary>
		/// extraCondition and withoutSec are passed on untouched; what they do is up to
		/// DataAccess.Navigator.
		/// </summary>
		public DataAccess.Navigator.NavigatorRec GetRecOfNum(string DataTable, long num, string extraCondition, bool withoutSec)
		{
			DataAccess.Navigator.NavigatorRec ret;
			using(DataAccess.Navigator nav = new DataAccess.Navigator())
			{
				ret = nav.GetRecOfNum(DataTable, num, extraCondition, withoutSec);
			}
			return ret;
		}

        

        /// <summary>
        /// Static, unlike the other methods, so it can be called without creating a Navigator.
        /// </summary>
        public static DataAccess.Navigator.NavigatorRec GetRecOfGUID(string DataTable, Guid GUID)
		{
			DataAccess.Navigator.NavigatorRec ret;
			using(DataAccess.Navigator nav = new DataAccess.Navigator())
			{
				ret = nav.GetRecOfGUID(DataTable, GUID);
			}
			return ret;
		}

		public DataAccess.Navigator.NavigatorRec GetNextRec(string DataTable, DataAccess.Navigator.NavigatorRec currentRec, string extraCondition, bool withoutSec)
		{
			DataAccess.Navigator.NavigatorRec ret;
			using(DataAccess.Navigator nav = new DataAccess.Navigator())
			{
				ret = nav.GetNextRec(DataTable, currentRec, extraCondition, withoutSec);
			}
			return ret;
		}

		public DataAccess.Navigator.NavigatorRec GetPrevRec(string DataTable, DataAccess.Navigator.NavigatorRec currentRec, string extraCondition, bool withoutSec)
		{
			DataAccess.Navigator.NavigatorRec ret;
			using(DataAccess.Navigator nav = new DataAccess.Navigator())
			{
				ret = nav.GetPrevRec(DataTable, currentRec, extraCondition, withoutSec);
			}
			return ret;
		}

		/// <summary>
		/// First and last lookups also take currentRec, passed on as given.
		/// </summary>
		public DataAccess.Navigator.NavigatorRec GetFirstRec(string DataTable, DataAccess.Navigator.NavigatorRec currentRec, string extraCondition, bool withoutSec)
		{
			DataAccess.Navigator.NavigatorRec ret;
			using(DataAccess.Navigator nav = new DataAccess.Navigator())
			{
				ret = nav.GetFirstRec(DataTable, currentRec, extraCondition, withoutSec);
			}
			return ret;
		}

		public DataAccess.Navigator.NavigatorRec GetLastRec(string DataTable, DataAccess.Navigator.NavigatorRec currentRec, string extraCondition, bool withoutSec)
		{
			DataAccess.Navigator.NavigatorRec ret;
			using(DataAccess.Navigator nav = new DataAccess.Navigator())
			{
				ret = nav.GetLastRec(DataTable, currentRec, extraCondition, withoutSec);
			}
			return ret;
		}

		public int GetNumberOfGUID(string DataTable, Guid g)
		{
			int ret;
			using(DataAccess.Navigator nav = new DataAccess.Navigator())
			{
				ret = nav.GetNumberOfGUID(DataTable, g);
			}
			return ret;
		}
        /// <summary>
        /// The caller supplies cloudConn and keeps ownership of it; this method only passes it on
        /// and does not open, close or dispose it.
        /// </summary>
        public int GetNumberOfGUID_FromCloud(string DataTable, Guid g, System.Data.SqlClient.SqlConnection cloudConn)
        {
            int ret;
            using (DataAccess.Navigator nav = new DataAccess.Navigator())
            {
                ret = nav.GetNumberOfGUID_FromCloud(DataTable, g, cloudConn);
            }
            return ret;
        }


	}
}
