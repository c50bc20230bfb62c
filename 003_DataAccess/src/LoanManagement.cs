/*
 * Reads and writes loan records and the payment, extra-value, installment and delay rows tied to
 * them, and works out what an employee owes on their loans in a given month. Most methods follow
 * one pattern: build a text command on the connection from GetConnection, run it, copy each row
 * into a node object by column position, then dispose the command. Many branch on m_DataType and
 * return null, an empty result or do nothing when it is not SQL Server; a few also have an Oracle
 * branch. The monthly payment methods chain the helpers: read the employee's loans, add extra
 * values, subtract what was already collected, compare start months, check delays, and for
 * percentage loans look up an attendance value. Insert methods set the node's Number from
 * GetMaxNumber before writing, so callers need not set it.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Data.OracleClient;

namespace DataAccess
{
	/// <summary>
	/// Summary description for Loan.
	/// </summary>
	public class LoanManagement:BaseClass
	{
		/// <summary>
		/// Returns every loan row as a LoanNode, or null when the data type is not SQL Server.
		/// Value, MonthPayment and Mergelastpayment are read as Double, as GetLoanInfo reads the
		/// same columns.
		/// </summary>
		public  static ArrayList GetAllLoans()
		{
            // Every statement below runs on SQL Server types, so this guard keeps the casts to
            // SqlConnection from running on the other data type.
            if (m_DataType == DataBaseType.SQLServer)
            {
                ArrayList EmplanList = new ArrayList();
                SqlCommand C = new SqlCommand("");
                C.Connection = (SqlConnection)GetConnection();
                C.CommandType = CommandType.Text;
                // Reader indexes 0 to 12 below follow this column list. GetLoanInfo selects the
                // same columns in a different order, so a change here needs matching index changes
                // in that method.
                C.CommandText = " Select GUID, Number, EmpGUID, TypeGUID,Value, StartMonth, MonthPayment,Closed,Mergelastpayment,ParamGUID,CalcType, Notes, Date from loan ";
                try
                {
                    SqlDataReader EmpPayR = C.ExecuteReader();
                    while (EmpPayR.Read())
                    {
                        LoanNode ln = new LoanNode();
                        ln.GUID = EmpPayR.GetGuid(0);
                        ln.Number = EmpPayR.GetInt32(1);
                        ln.EmpGUID = EmpPayR.GetGuid(2);
                        ln.TypeGUID = EmpPayR.GetGuid(3);
                        ln.Value = EmpPayR.GetDouble(4);
                        ln.StartMonth = EmpPayR.GetGuid(5);
                        ln.MonthPayment = EmpPayR.GetDouble(6);
                        // Closed is read as Int32 but Mergelastpayment as Double, so the two flags
                        // have different column types and later code compares Mergelastpayment to
                        // 1 as a double.
                        ln.closed = EmpPayR.GetInt32(7);
                        ln.Mergelastpayment = EmpPayR.GetDouble(8);
                        ln.ParamGUID = EmpPayR.GetGuid(9);
                        ln.CalcType = EmpPayR.GetInt32(10);
                        // GetString throws on a database null, so a loan row needs a non-null
                        // Notes value to be read.
                        ln.Notes = EmpPayR.GetString(11);
                        ln.Date = EmpPayR.GetDateTime(12);
                        EmplanList.Add(ln);
                    }
                    // Only the reader is closed here. The connection comes from GetConnection and
                    // this method does not close it.
                    EmpPayR.Close();

                }
                catch (SqlException ex)
                {
                    throw ex;

                }
                finally
                {
                    C.Dispose();
                }
                // The list is empty, not null, when the table has no rows.
                return EmplanList;
            }
            else return null;
		}
		/// <summary>
		/// Same mapping as GetAllLoans, limited to one employee's loans; an employee with no loans
		/// gives an empty list, and other data types give null.
		/// </summary>
		public static ArrayList GetEmpLoans(Guid EmpGuid)
		{
            if (m_DataType == DataBaseType.SQLServer)
            {
                ArrayList EmplanList = new ArrayList();
                SqlCommand C = new SqlCommand("");
                C.Connection = (SqlConnection)GetConnection();
                C.CommandType = CommandType.Text;
                // Guid.ToString() gives the hyphenated 32-digit form, which SQL Server reads as a
                // uniqueidentifier literal inside the quotes.
                C.CommandText = " Select GUID, Number, EmpGUID, TypeGUID,Value, StartMonth, MonthPayment,Closed,Mergelastpayment,ParamGUID,CalcType, Notes,Date from loan where Empguid='"+EmpGuid.ToString()+"'";
                try 
                { 
                SqlDataReader EmpPayR = C.ExecuteReader();
                while(EmpPayR.Read())
                {
                    LoanNode ln = new LoanNode();
                    ln.GUID = EmpPayR.GetGuid(0);
                    ln.Number = EmpPayR.GetInt32(1);
                    ln.EmpGUID = EmpPayR.GetGuid(2);
                    ln.TypeGUID = EmpPayR.GetGuid(3);
                    ln.Value = EmpPayR.GetDouble(4);
                    ln.StartMonth = EmpPayR.GetGuid(5);
                    ln.MonthPayment = EmpPayR.GetDouble(6);
                    ln.closed = EmpPayR.GetInt32(7);
                    ln.Mergelastpayment = EmpPayR.GetDouble(8);
                    ln.ParamGUID = EmpPayR.GetGuid(9);
                    ln.CalcType = EmpPayR.GetInt32(10);
                    ln.Notes = EmpPayR.GetString(11);
                    ln.Date = EmpPayR.GetDateTime(12);
                    EmplanList.Add(ln);
                }
                EmpPayR.Close();
                
                }
                catch(SqlException ex)
                {
                    throw ex;
                 
                }
                finally 
                {
                    C.Dispose();
                }
                return EmplanList; 
            }
            else 
                return null;
		}
		/// <summary>
		/// Loads one loan and then fills its payments, installments and extra values with three
		/// more queries, so one call runs four selects.
		/// </summary>
		public static LoanNode GetLoanInfo(Guid LoanGUID)
		{
			if(BaseClass.m_DataType==DataBaseType.SQLServer)
			{
				LoanNode ln=new LoanNode();
				SqlCommand C=new SqlCommand("");
				C.Connection=(SqlConnection)GetConnection();
				C.CommandType=CommandType.Text;
				// Columns 7 to 10 here are CalcType, ParamGUID, closed and Mergelastpayment, which
				// differs from the order in GetAllLoans and GetEmpLoans.
				C.CommandText=" Select GUID, Number, EmpGUID, TypeGUID,Value, StartMonth, MonthPayment,CalcType,ParamGUID,closed,Mergelastpayment, Notes, Date from loan where guid='"+LoanGUID.ToString()+"'";
				try 
				{ 
					SqlDataReader EmpPayR=C.ExecuteReader();
					// When no loan has this GUID, the node keeps its initial field values but the
					// child lists are still queried and come back empty.
					if(EmpPayR.Read())
					{
						ln.GUID=EmpPayR.GetGuid(0);
						ln.Number=EmpPayR.GetInt32(1);
						ln.EmpGUID=EmpPayR.GetGuid(2);
						ln.TypeGUID=EmpPayR.GetGuid(3);
						ln.Value=EmpPayR.GetDouble(4);
						ln.StartMonth=EmpPayR.GetGuid(5);
						ln.MonthPayment=EmpPayR.GetDouble(6);
						ln.CalcType=EmpPayR.GetInt32(7);
						ln.CalcType = EmpPayR.GetInt32(7);
						ln.ParamGUID=EmpPayR.GetGuid(8);
						ln.closed=EmpPayR.GetInt32(9);
						ln.Mergelastpayment=EmpPayR.GetDouble(10);
						ln.Notes=EmpPayR.GetString(11);
						ln.Date=EmpPayR.GetDateTime(12);
					}
					// The reader is closed before the child lookups, so no reader from this
					// command is still open while their own commands execute.
					EmpPayR.Close();
					// Payments, installments and extra values come from the three helper methods
					// below, each keyed by the same loan GUID.
					ln.payments=GetLoanPayments(LoanGUID);
					ln.installments=GetLoaninstallments(LoanGUID);
					ln.extraValues=GetLoanExtraValues(LoanGUID);
				}
				catch(SqlException ex)
				{
					throw ex;
                    
				}
				finally 
				{
					C.Dispose();
				}
				return ln;
			}
			else return null;
		}
		/// <summary>
		/// Returns every LoanPayment row of the loan as a PaymentNode; an empty list when there are
		/// none, null on other data types.
		/// </summary>
		public static ArrayList GetLoanPayments(Guid LoanGUID)
		{
			ArrayList PaymentList=new ArrayList();
			if(BaseClass.m_DataType==DataBaseType.SQLServer)
			{
				SqlCommand C=new SqlCommand("");
				C.Connection=(SqlConnection)GetConnection();
				C.CommandType=CommandType.Text;
				C.CommandText=" Select GUID, Number, LoanGUID,MonthGUID,Date,value,Notes from LoanPayment where Loanguid='"+LoanGUID.ToString()+"'";
				try 
				{ 
					SqlDataReader EmpPayR=C.ExecuteReader();
					while(EmpPayR.Read())
					{
                        PaymentNode pn = new PaymentNode();
						pn.GUID=EmpPayR.GetGuid(0);
						pn.Number=EmpPayR.GetInt32(1);
						pn.LoanGUID=EmpPayR.GetGuid(2);
						pn.MonthGuid=EmpPayR.GetGuid(3);
						pn.Date=EmpPayR.GetDateTime(4);
						pn.Value=EmpPayR.GetDouble(5);
						pn.Notes=EmpPayR.GetString(6);
						PaymentList.Add(pn);
					}
					EmpPayR.Close();
                    
				}
				catch(SqlException ex)
				{
					throw ex;
                    
				}
				finally 
				{
					C.Dispose();
				}
				return PaymentList; 
			}
			else return null;
		}
		/// <summary>
		/// LoanValue rows reuse PaymentNode. The query has no month column, so MonthGuid stays
		/// unset on these nodes.
		/// </summary>
		public static ArrayList GetLoanExtraValues(Guid LoanGUID)
		{
			ArrayList PaymentList=new ArrayList();
			if(BaseClass.m_DataType==DataBaseType.SQLServer)
			{
				SqlCommand C=new SqlCommand("");
				C.Connection=(SqlConnection)GetConnection();
				C.CommandType=CommandType.Text;
				C.CommandText=" Select GUID, Number, LoanGUID, Date, value, Notes from LoanValue where Loanguid='"+LoanGUID.ToString()+"'";
				try 
				{ 
					SqlDataReader EmpPayR=C.ExecuteReader();
					while(EmpPayR.Read())
					{
                        PaymentNode pn = new PaymentNode();
						pn.GUID=EmpPayR.GetGuid(0);
						pn.Number=EmpPayR.GetInt32(1);
						pn.LoanGUID=EmpPayR.GetGuid(2);
						pn.Date=EmpPayR.GetDateTime(3);
						pn.Value=EmpPayR.GetDouble(4);
						pn.Notes=EmpPayR.GetString(5);
						PaymentList.Add(pn);
					}
					EmpPayR.Close();
                    
				}
				catch(SqlException ex)
				{
					throw ex;
                    
				}
				finally 
				{
					C.Dispose();
				}
				return PaymentList; 
			}
			else return null;
		}
		/// <summary>
		/// Only installments whose month is locked are returned, ordered by year then month, so
		/// installments in an open month are left out until it is locked.
		/// </summary>
		public static ArrayList GetLoaninstallments(Guid LoanGUID)
		{
			ArrayList installmentList=new ArrayList();
			if(BaseClass.m_DataType==DataBaseType.SQLServer)
			{
				SqlCommand C=new SqlCommand("");
				C.Connection=(SqlConnection)GetConnection();
				C.CommandType=CommandType.Text;
				C.CommandText=" Select i.GUID, i.Number, i.LoanGUID, i.MonthGUID, i.value, i.Notes from Loaninstallment as i INNER JOIN Month as m on i.MonthGUID = m.GUID WHERE m.Locked = 1 AND Loanguid='" + LoanGUID.ToString() + "' ORDER BY m.Year, m.Month";
				try 
				{ 
					SqlDataReader LoaninsR=C.ExecuteReader();
					while(LoaninsR.Read())
					{
                        InstallmentNode loanIN = new InstallmentNode();
						loanIN.GUID=LoaninsR.GetGuid(0);
						loanIN.Number=LoaninsR.GetInt32(1);
						loanIN.LoanGUID=LoaninsR.GetGuid(2);
						loanIN.MonthGUID=LoaninsR.GetGuid(3);
						loanIN.Value=LoaninsR.GetDouble(4);
						loanIN.Notes=LoaninsR.GetString(5);
						installmentList.Add(loanIN);
					}
					LoaninsR.Close();
                    
				}
				catch(SqlException ex)
				{
					throw ex;
                    
				}
				finally 
				{
					C.Dispose();
				}
				return installmentList; 
			}
			else return null;
		}
		/// <summary>
		/// Number is assigned before the data type check, so the node gets a number even on types
		/// where no insert runs. With a current maximum of 41 the loan gets 42; with an empty table
		/// it gets 1.
		/// </summary>
		public static void InsertnewLoan(LoanNode LoanN)
		{
			LoanN.Number=GetMaxNumber("Loan")+1;
			if(BaseClass.m_DataType==DataBaseType.SQLServer)
			{
				SqlCommand C=new SqlCommand("");
				C.Connection=(SqlConnection)GetConnection();
				C.CommandType=CommandType.Text;
				try 
				{ 
					// Doubles are written with the invariant culture so the decimal separator is
					// always a dot, for example 1500.5 and not 1500,5 under a comma culture. Notes
					// and Date go in as parameters, and a null Notes is stored as an empty string.
					C.CommandText="insert into Loan(guid,number,EmpGUID,TypeGUID,Value, StartMonth, MonthPayment,CalcType,ParamGUID,closed,Mergelastpayment, Notes, Date) values ('"+LoanN.GUID.ToString()+"',"+LoanN.Number.ToString()+",'"+LoanN.EmpGUID.ToString()+"','"+LoanN.TypeGUID.ToString()+"',"+LoanN.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)+",'"+LoanN.StartMonth.ToString()+"',"+LoanN.MonthPayment.ToString(System.Globalization.CultureInfo.InvariantCulture)+","+LoanN.CalcType.ToString()+",'"+LoanN.ParamGUID.ToString()+"',"+LoanN.closed.ToString(System.Globalization.CultureInfo.InvariantCulture)+","+LoanN.Mergelastpayment.ToString(System.Globalization.CultureInfo.InvariantCulture)+",@Notes,@Date )";
					C.Parameters.AddWithValue("@Notes",LoanN.Notes ?? "");
					C.Parameters.AddWithValue("@Date",LoanN.Date);
					C.ExecuteNonQuery();
				}
				catch(SqlException ex)
				{
					throw ex;
				}
				finally 
				{
					C.Dispose();
				}
			}
		}
		/// <summary>
		/// Deletes one payment by its own GUID, with a matching statement for the Oracle
		/// connection; the SQL Server statement is the same one DeleteLoanPayment runs.
		/// </summary>
		public static void DeletePayment(Guid PGUID)
		{
			if(BaseClass.m_DataType==DataBaseType.SQLServer)
			{
				SqlCommand C=new SqlCommand("");
				C.Connection=(SqlConnection)GetConnection();
				C.CommandType=CommandType.Text;
				C.CommandText="delete from Loanpayment where GUID='"+PGUID.ToString()+"'";
				C.ExecuteNonQuery();
				C.Dispose();
			}
			else
			{
				OracleCommand O=new OracleCommand("");
				O.Connection=(OracleConnection)GetConnection();
				O.CommandType=CommandType.Text;
				O.CommandText="delete from Loanpayment where GUID='"+PGUID.ToString()+"'";
				O.ExecuteNonQuery();
				O.Dispose();
			}
		}
		/// <summary>
		/// Runs on a SQL Server command with no data type check, as does DeleteDelay below.
		/// </summary>
		public static void DeleteExtraVal(Guid PGUID)
		{
				SqlCommand C=new SqlCommand("");
				C.Connection=(SqlConnection)GetConnection();
				C.CommandType=CommandType.Text;
				C.CommandText="delete from LoanValue where GUID='"+PGUID.ToString()+"'";
				C.ExecuteNonQuery();
				C.Dispose();
		}
		public static void DeleteDelay(Guid PGUID)
		{
			SqlCommand C=new SqlCommand("");
			C.Connection=(SqlConnection)GetConnection();
			C.CommandType=CommandType.Text;
			C.CommandText="delete from LoanDelay where GUID='"+PGUID.ToString()+"'";
			C.ExecuteNonQuery();
			C.Dispose();
		}
		/// <summary>
		/// The payment number comes from the LoanPayment table's maximum plus one, independent of
		/// the loan's own number.
		/// </summary>
		public static void InsertnewPayment(PaymentNode paymentN)
		{
			paymentN.Number=GetMaxNumber("LoanPayment")+1;
			if(BaseClass.m_DataType==DataBaseType.SQLServer)
			{
				SqlCommand C=new SqlCommand("");
				C.Connection=(SqlConnection)GetConnection();
				C.CommandType=CommandType.Text;
				try 
				{
					// The date is written as a month-day-year string using the invariant culture,
					// so the text does not vary with the thread culture; the server reads it as
					// that order.
					string day=paymentN.Date.ToString("MM-dd-yyyy", System.Globalization.CultureInfo.InvariantCulture);
					C.CommandText="insert into loanpayment(guid,number,LoanGUID,Date,MonthGUID,value,Notes) values ('"+paymentN.GUID.ToString()+"',"+paymentN.Number.ToString()+",'"+paymentN.LoanGUID.ToString()+"','"+day+"','"+paymentN.MonthGuid.ToString()+"',"+paymentN.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)+",@Notes)";
					C.Parameters.AddWithValue("@Notes",paymentN.Notes ?? "");
					C.ExecuteNonQuery();
				}
				catch(SqlException ex)
				{
					throw ex;
				}
                finally
                {
                    C.Dispose();
                }
			}
			else
			{
				OracleCommand O=new OracleCommand("");
				O.Connection=(OracleConnection)GetConnection();
				O.CommandType=CommandType.Text;
				try 
				{ 
					string day=paymentN.Date.ToString("MM-dd-yyyy", System.Globalization.CultureInfo.InvariantCulture);
					// The Oracle table uses column num rather than number, matching the num column
					// GetMaxNumber reads on that branch. The bind marker is :Notes while the
					// parameter itself is added as Notes without the colon.
					O.CommandText="insert into loanpayment(guid,num,LoanGUID,Date,MonthGUID,value,Notes) values ('"+paymentN.GUID.ToString()+"',"+paymentN.Number.ToString()+",'"+paymentN.LoanGUID.ToString()+"','"+day+"','"+paymentN.MonthGuid.ToString()+"',"+paymentN.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)+",:Notes)";
					O.Parameters.AddWithValue("Notes",paymentN.Notes ?? "");
					O.ExecuteNonQuery();
				}
				catch(OracleException ex)
				{
					throw ex;
				}
                finally
                {
                    O.Dispose();
                }
			}
		}
		/// <summary>
		/// Extra values are stored in LoanValue with no month. GetLoanTotalExtraValue sums them and
		/// the payment calculations add that sum to the loan principal.
		/// </summary>
		public static void InsertnewExtraVal(PaymentNode paymentN)
		{
			paymentN.Number=GetMaxNumber("LoanValue")+1;
			if(BaseClass.m_DataType==DataBaseType.SQLServer)
			{
				SqlCommand C=new SqlCommand("");
				C.Connection=(SqlConnection)GetConnection();
				C.CommandType=CommandType.Text;
				try 
				{
					string day=paymentN.Date.ToString("MM-dd-yyyy", System.Globalization.CultureInfo.InvariantCulture);
					C.CommandText="insert into loanValue(guid,number,LoanGUID,Date,value,Notes) values ('"+paymentN.GUID.ToString()+"',"+paymentN.Number.ToString()+",'"+paymentN.LoanGUID.ToString()+"','"+day+"',"+paymentN.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)+",@Notes)";
					C.Parameters.AddWithValue("@Notes",paymentN.Notes ?? "");
					C.ExecuteNonQuery();
				}
				catch(SqlException ex)
				{
					throw ex;
				}
                finally
                {
                    C.Dispose();
                }
			}
		}
		/// <summary>
		/// Matches by loan and month, not by installment GUID, so every installment of that loan in
		/// that month is removed.
		/// </summary>
		public static void DeleteInstallment(InstallmentNode installmentN)
		{
			SqlCommand C=new SqlCommand("");
			C.Connection=(SqlConnection)GetConnection();
			C.CommandType=CommandType.Text;
			C.CommandText="delete from LoanInstallment where LoanGUID='"+installmentN.LoanGUID.ToString()+"' And MonthGUID='"+installmentN.MonthGUID.ToString()+"'";
			C.ExecuteNonQuery();
			C.Dispose();
		}
		/// <summary>
		/// The number is taken before the old rows are removed, then the same loan and month are
		/// cleared first, so calling this again for one month replaces the installment and this
		/// path keeps at most one installment per loan and month.
		/// </summary>
		public static void Insertnewinstallment(InstallmentNode installmentN)
		{
			installmentN.Number=GetMaxNumber("Loaninstallment")+1;
			if(BaseClass.m_DataType==DataBaseType.SQLServer)
			{
				DeleteInstallment(installmentN);
				SqlCommand C=new SqlCommand("");
				C.Connection=(SqlConnection)GetConnection();
				C.CommandType=CommandType.Text;
				try 
				{ 
					C.CommandText="insert into Loaninstallment(guid,number,LoanGUID,MonthGUID,value,Notes) values ('"+installmentN.GUID.ToString()+"',"+installmentN.Number.ToString()+",'"+installmentN.LoanGUID.ToString()+"','"+installmentN.MonthGUID.ToString()+"',"+installmentN.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)+",@Notes)";
					C.Parameters.AddWithValue("@Notes",installmentN.Notes ?? "");
					C.ExecuteNonQuery();
				}
				catch(SqlException ex)
				{
					throw ex;
				}
                finally
                {
                    C.Dispose();
                }
			}
		}
		/// <summary>
		/// The delay's TypeGUID column is filled from LoanType. Only SQL Server is used here.
		/// </summary>
		public static void InsertNewDelay(DelayNode DelayIN)
		{
			string day=DelayIN.Date.ToString("MM-dd-yyyy", System.Globalization.CultureInfo.InvariantCulture);
			DelayIN.Number=GetMaxNumber("LoanDelay")+1;
			SqlCommand C=new SqlCommand("");
			C.Connection=(SqlConnection)GetConnection();
			C.CommandType=CommandType.Text;
			C.CommandText="insert into LoanDelay(GUID,Number,LoanGUID,EmpGUID,TypeGUID,Date,MonthGUID,Notes)"+
				"values('"+DelayIN.GUID.ToString()+"',"+DelayIN.Number.ToString()+",'"+
				DelayIN.LoanGUID.ToString()+"','"+DelayIN.EmpGUID.ToString()+"','"+
				DelayIN.LoanType.ToString()+"','"+day+"','"+DelayIN.MonthGUID.ToString()+"',"
				+"@Notes)";
			C.Parameters.AddWithValue("@Notes",DelayIN.Notes ?? "");
			try 
			{
				C.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally 
			{
				C.Dispose();
			}
		}
		/// <summary>
		/// Returns the largest number in the given table, or 0 when the table is empty. TableName
		/// is placed straight into the statement, so it must be a table holding an integer number
		/// column, or num on the Oracle branch.
		/// </summary>
		public static int GetMaxNumber(string TableName)
		{
			int numb=0;
			if(BaseClass.m_DataType==DataBaseType.SQLServer)
			{
				SqlCommand C=new SqlCommand("");
				C.Connection= (SqlConnection)GetConnection();
				C.CommandType=CommandType.Text;
				C.CommandText="select max(number)from "+TableName;
				try 
				{
					SqlDataReader LoanR=C.ExecuteReader();
					if(LoanR.Read())
					{
						// MAX over no rows still returns one row holding null, so this null check
						// is what yields 0 for an empty table, giving a first number of 1.
						if(!LoanR.IsDBNull(0))
						{
							numb=LoanR.GetInt32(0);
						}
					}
					else
					{
						numb=0;
					}
					LoanR.Close();
				}
				catch(Exception ex)
				{
					throw ex;
				}
				finally
				{
					C.Dispose();
				}
			}
			else
			{
				OracleCommand O=new OracleCommand("");
				O.Connection=(OracleConnection)GetConnection();
				O.CommandType=CommandType.Text;
				O.CommandText="select max(num)from "+TableName;
				try 
				{
					OracleDataReader MainR=O.ExecuteReader();
					if(MainR.Read())
					{
						if(!MainR.IsDBNull(0))
						{
							numb=MainR.GetInt32(0);
						}
					}
					else
					{
						numb=0;
					}
					MainR.Close();
				}
				catch(Exception ex)
				{
					throw ex;
				}
				finally
				{
					O.Dispose();
				}
			}
			return numb;
		}
		/// <summary>
		/// Removes the loan row, then its payments, then its delays, reusing one command by
		/// swapping CommandText between the three statements.
		/// </summary>
		public static void DeleteLoan(LoanNode LoanN)
		{
			SqlCommand C=new SqlCommand("");
			C.Connection=(SqlConnection)GetConnection();
			C.CommandType=CommandType.Text;
			C.CommandText="Delete from Loan Where GUID='"+LoanN.GUID.ToString()+"'";
			C.ExecuteNonQuery();
			C.CommandText="Delete from LoanPayment Where LoanGUID='"+LoanN.GUID.ToString()+"'";
			C.ExecuteNonQuery();
			C.CommandText="Delete from LoanDelay Where LoanGUID='"+LoanN.GUID.ToString()+"'";
			C.ExecuteNonQuery();
			C.Dispose();
		}
		public static void DeleteLoanPayment(Guid PayGUID)
		{
			SqlCommand C=new SqlCommand("");
			C.Connection=(SqlConnection)GetConnection();
			C.CommandType=CommandType.Text;
			C.CommandText="Delete from LoanPayment Where GUID='"+PayGUID.ToString()+"'";
			C.ExecuteNonQuery();
			C.Dispose();
		}
		public static void DeleteLoanDelay(Guid DelayGUID)
		{
			SqlCommand C=new SqlCommand("");
			C.Connection=(SqlConnection)GetConnection();
			C.CommandType=CommandType.Text;
			C.CommandText="Delete from LoanDelay Where GUID='"+DelayGUID.ToString()+"'";
			C.ExecuteNonQuery();
			C.Dispose();
		}
        /// <summary>
        /// Arabic true reads Name and false reads LatinName. An unknown GUID gives an empty string
        /// on both data types.
        /// </summary>
        public static string GetEmpName(Guid EmpGUID, bool Arabic)
		{
            string str = "";
			if(BaseClass.m_DataType==DataBaseType.SQLServer)
			{
				SqlCommand C=new SqlCommand("");
				C.Connection=(SqlConnection)GetConnection();
				C.CommandType=CommandType.Text;
				C.CommandText="select Name,LatinName from Employee where GUID='"+EmpGUID.ToString()+"'";
				try
				{
					SqlDataReader EmpR=C.ExecuteReader();
					if(EmpR.Read())
					{
						if(Arabic)
						{
							str=EmpR.GetString(0);
						}
						else
						{
							
							str=EmpR.GetString(1);
						}
					}
					EmpR.Close();
				}
				catch(Exception ex)
				{
					throw ex;
				}
				finally
				{
					C.Dispose();
				}
			}
			else
			{
				OracleCommand O=new OracleCommand("");
				O.Connection=(OracleConnection)GetConnection();
				O.CommandType=CommandType.Text;
				O.CommandText="select Name,LatinName from Employee where GUID='"+EmpGUID.ToString()+"'";
				try
				{
					OracleDataReader EmpR=O.ExecuteReader();
					if(EmpR.Read())
					{
						if(Arabic)
						{
							str=EmpR.GetString(0);
						}
						else
						{
							
							str=EmpR.GetString(1);
						}
					}
					EmpR.Close();
				}
				catch(Exception ex)
				{
					throw ex;
				}
				finally
				{
					O.Dispose();
				}
			}
			return str;
		}
		/// <summary>
		/// Months come back ordered by year then month, the order GetinstallmentsINMonth relies on
		/// when it walks forward from a loan's start month.
		/// </summary>
		public static ArrayList GetMonthes()
		{
			ArrayList monthList=new ArrayList();
			if(BaseClass.m_DataType==DataBaseType.SQLServer)
			{
				SqlCommand C=new SqlCommand("");
				C.Connection=(SqlConnection)GetConnection();
				C.CommandType=CommandType.Text;
				C.CommandText="select GUID, Name,year,month,LatinName from month order by year,month";
				try 
				{
					SqlDataReader MonthR=C.ExecuteReader();
					while(MonthR.Read())
					{
                        MonthNode monthN = new MonthNode();
						monthN.GUID=MonthR.GetGuid(0);
						monthN.Name=MonthR.GetString(1);
						monthN.yearnum=MonthR.GetInt32(2);
						monthN.monthnum=MonthR.GetInt32(3);
						monthN.LatinName=MonthR.GetString(4);
						monthList.Add(monthN);
					}
					MonthR.Close();
				}
				catch(Exception ex)
				{
					throw ex;
				}
				finally 
				{
					C.Dispose();
				}
			}
			else
			{
				OracleCommand O=new OracleCommand("");
				O.Connection=(OracleConnection)GetConnection();
				O.CommandType=CommandType.Text;
				O.CommandText="select GUID, Name,year,month,LatinName from month order by year,month";
				try 
				{
					OracleDataReader MonthR=O.ExecuteReader();
					while(MonthR.Read())
					{
                        MonthNode monthN = new MonthNode();
						if(!MonthR.IsDBNull(0))
						{
							// On the Oracle connection the GUID column is read as raw bytes and
							// turned into a Guid, which needs exactly 16 bytes; a null column
							// leaves GUID unset.
							monthN.GUID = new Guid((Byte[])MonthR.GetValue(0));
						}
						monthN.Name=MonthR.GetString(1);
						monthN.yearnum=MonthR.GetInt32(2);
						monthN.monthnum=MonthR.GetInt32(3);
						monthN.LatinName=MonthR.GetString(4);
						monthList.Add(monthN);
					}
					MonthR.Close();
				}
				catch(Exception ex)
				{
					throw ex;
				}
				finally 
				{
					O.Dispose();
				}
			}
			return monthList;
		}

		/// <summary>
		/// Runs the delay stored procedure for this loan's employee, loan and type. On other data
		/// types the empty table named Delays is returned.
		/// </summary>
		public static DataTable GetLoanDelays(LoanNode LoanN)
		{
			DataTable dt=new DataTable("Delays");
			if(BaseClass.m_DataType==DataBaseType.SQLServer)
			{
				SqlDataAdapter sqda=new SqlDataAdapter();
				sqda.SelectCommand=new SqlCommand(DbConst.StoredProcedure.PrcLoan_GetLoanDelay,(SqlConnection)GetConnection());
				sqda.SelectCommand.CommandType=CommandType.StoredProcedure;
				sqda.SelectCommand.Parameters.Add("EGUID",SqlDbType.UniqueIdentifier).Value=LoanN.EmpGUID;
				sqda.SelectCommand.Parameters.Add("LGUID",SqlDbType.UniqueIdentifier).Value=LoanN.GUID;
				sqda.SelectCommand.Parameters.Add("TGUID",SqlDbType.UniqueIdentifier).Value=LoanN.TypeGUID;
				try 
				{
					sqda.Fill(dt);
				}
				catch (SqlException ex)
				{
					throw ex;
				}
				finally 
				{
					sqda.Dispose();
				}
				
			}

			return dt;
		}
		/// <summary>
		/// Returns true when the delay procedure's first cell is nonzero. For example a result of 2
		/// gives true and 0 gives false. On other data types numb stays 0, so the answer is false.
		/// </summary>
		public static bool GetLoanMonthDelays(Guid loanGUID,Guid EmpGUID,Guid TypeGUID,Guid MonthGuid)
		{
			int numb=0;
			DataTable dt=new DataTable("Delays");
			if(BaseClass.m_DataType==DataBaseType.SQLServer)
			{
				SqlDataAdapter sqda=new SqlDataAdapter();
				sqda.SelectCommand=new SqlCommand(DbConst.StoredProcedure.PrcLoan_MonthDelay,(SqlConnection)GetConnection());
				sqda.SelectCommand.CommandType=CommandType.StoredProcedure;
				sqda.SelectCommand.Parameters.Add("LGUID",SqlDbType.UniqueIdentifier).Value=loanGUID;
				sqda.SelectCommand.Parameters.Add("EGUID",SqlDbType.UniqueIdentifier).Value=EmpGUID;
				sqda.SelectCommand.Parameters.Add("TGUID",SqlDbType.UniqueIdentifier).Value=TypeGUID;
				sqda.SelectCommand.Parameters.Add("MGUID",SqlDbType.UniqueIdentifier).Value=MonthGuid;
				try 
				{
					sqda.Fill(dt);
					// The procedure must return at least one row: with none, Rows[0] throws an
					// IndexOutOfRangeException, which the SqlException handler does not catch.
					numb=int.Parse(dt.Rows[0][0].ToString());
				}
				catch (SqlException ex)
				{
					throw ex;
				}
				finally 
				{
					sqda.Dispose();
				}
			}
			if(numb==0)
				return false;
			else
				return true;
		}
    
		/// <summary>
		/// Totals the employee's installments of one loan type for one month and lists a param_loan
		/// entry for each loan that takes part. The result is used together with Param_loans, which
		/// is always a new list.
		/// </summary>
		public static double getLoanMonthPayment(Guid EmpGUID, Guid TypeGUID, Guid MonthGUID,out ArrayList Param_loans)
		{
			double TotalPayValue = 0;
			Param_loans=new ArrayList();
         
			ArrayList LoanList=new ArrayList();
			double loanmonthvalue=0;
			int calctype=0;
			double value=0;
			double LoanValue;
			Guid ParamGUID=Guid.Empty;
			Guid loanGUID=Guid.Empty;
			Guid StartMonth =Guid.Empty;
			SqlCommand LoanC=new SqlCommand("");
			LoanC.Connection=(SqlConnection)GetConnection();
			LoanC.CommandType=CommandType.Text;
			// All of the employee's loans of this type are read, with no closed filter. A fully
			// repaid loan drops out later because its capped amount becomes zero.
			LoanC.CommandText=@"
            Select Monthpayment,CalcType,ParamGUID,GUID,Mergelastpayment,Value,StartMonth 
            from 
            loan where Empguid='" +EmpGUID.ToString()+"' AND TypeGUID='"+TypeGUID.ToString()+"'";
			// Rows are buffered into LoanList, seven values per loan, so this reader is closed
			// before the per-loan queries start. A row with null Monthpayment is skipped entirely.
			SqlDataReader LRea=LoanC.ExecuteReader();
			while(LRea.Read())
			{
				if(!LRea.IsDBNull(0))
				{
					LoanList.Add(LRea.GetDouble(0));
					LoanList.Add(LRea.GetInt32(1));
					LoanList.Add(LRea.GetGuid(2));
					LoanList.Add(LRea.GetGuid(3));
					LoanList.Add(LRea.GetDouble(4));
					LoanList.Add(LRea.GetDouble(5));
                    LoanList.Add(LRea.GetGuid(6));
				}
			}
			LRea.Close();
			LoanC.Dispose();
			// Offsets in each group of seven are 0 monthly payment, 1 calc type, 2 attendance
			// parameter, 3 loan GUID, 4 merge flag, 5 principal and 6 start month.
			for(int i=0;i<LoanList.Count;i+=7)
			{
                param_loan paramloan = new param_loan();
				loanmonthvalue=Convert.ToDouble(LoanList[i]);
				calctype=(int)LoanList[i+1];
				ParamGUID=(Guid)LoanList[i+2];
				loanGUID=(Guid)LoanList[i+3];
				double mergepayment=Convert.ToDouble(LoanList[i+4]);
				LoanValue=Convert.ToDouble(LoanList[i+5]);
                
				// Extra values raise the principal, for example 1000 plus extras of 200 gives
				// 1200.
				double extraval=GetLoanTotalExtraValue(loanGUID);
				LoanValue+=extraval;
                Guid LoanStartMonth = (Guid)LoanList[i + 6];

				// Collected amount is all payments plus locked installments of earlier months, so
				// this month's own installment is not subtracted again.
				double Balance=LoanValue-GetLoancollectedValue(loanGUID,MonthGUID);
                
				// The installment is capped at what remains. With 150 left and a monthly payment
				// of 200, this month takes 150 and the balance becomes 0; with 1000 left it takes
				// 200 and 800 remains.
				if(loanmonthvalue>=Balance)
				{
					loanmonthvalue=Balance;
					Balance=0;
				}
				else
				{
					Balance-=loanmonthvalue;
				}
                MonthNode currentMonth = GetMonthinfo(MonthGUID);
                MonthNode loanStartMonth = GetMonthinfo(LoanStartMonth);

                // Months compare as year times 12 plus month, so month 1 of year Y+1 gives 12Y+13,
                // which is later than month 12 of year Y at 12Y+12. Loans not yet started or with
                // nothing left are skipped and get no entry.
                if (((currentMonth.yearnum * 12 + currentMonth.monthnum) >= (loanStartMonth.yearnum * 12 + loanStartMonth.monthnum)) && (loanmonthvalue > 0 ))
				{
					// A delayed month adds 0 to the total but still adds an entry noted Delayed.
					if(GetLoanMonthDelays(loanGUID,EmpGUID,TypeGUID,MonthGUID))
					{
                        value = 0;
						paramloan.Note="Delayed";
					}
					else
					{
                        
						paramloan.Note="Installment";
						if(calctype==0)
						{
							// With merging on, a remainder smaller than one installment is folded
							// into this one: monthly 200 with 150 left after it gives a value of
							// 350 and a balance of 0.
							if(mergepayment==1 && Balance<loanmonthvalue)
							{
								loanmonthvalue+=Balance;
								Balance=0;

							}
							value=loanmonthvalue;
						}
						else
						{
							// A nonzero calc type makes the installment a percentage of the
							// employee's attendance value for the month. A value of 10 with a
							// monthly amount of 200 gives 10 times 200 divided by 100, which is
							// 20; no row or a null value gives 0.
							SqlCommand C=new SqlCommand("");
							C.Connection=(SqlConnection)GetConnection();
							C.CommandType=CommandType.Text;
							C.CommandText="select value from MonthEmpAttendanceParam where MonthGUID='"+MonthGUID.ToString()+"' AND EmpGUID='"+EmpGUID.ToString()+"' AND AttendanceparamGUID='"+ParamGUID.ToString()+"'";
							SqlDataReader MRea=C.ExecuteReader();
							double empvalue;
							if(MRea.Read())
							{
								if(!MRea.IsDBNull(0))
								{
									empvalue=(double)MRea.GetDouble(0);
								}
								else
								{
									empvalue=0;
								}
							}
							else
							{
								empvalue=0;
							}
							value=(double)(empvalue*loanmonthvalue)/100;
							MRea.Close();
							C.Dispose();
						}
					}
					TotalPayValue+=value;
                    // Param_GUID is filled with the loan GUID, not the attendance parameter GUID.
                    paramloan.Param_GUID = loanGUID;
                    paramloan.mergelastpayment = mergepayment;
                    paramloan.Payment_Value = value;
                    paramloan.LoanValue = LoanValue;
                    Param_loans.Add(paramloan);
				}
			}
			return TotalPayValue;
		}
		/// <summary>
		/// Same per-loan calculation as the first overload, but returns what will remain on all the
		/// employee's loans of this type after this month's installments.
		/// </summary>
		public static double getLoanBalanceMonthPayment(Guid EmpGUID, Guid TypeGUID, Guid MonthGUID, out ArrayList Param_loans)
		{
			double TotalPayValue = 0;
            //get month info with provided month id
            DataSet ds = DbTools.GetRec("Month", MonthGUID);
            int year = 0, month = 0;
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                year = (int)ds.Tables[0].Rows[0]["Year"];
                month = (int)ds.Tables[0].Rows[0]["Month"];
            }
            
			Param_loans=new ArrayList();
         
			ArrayList LoanList=new ArrayList();
			double loanmonthvalue=0;
			int calctype=0;
			double value=0;
			double LoanValue;
			Guid ParamGUID=Guid.Empty;
			Guid loanGUID=Guid.Empty;
            Guid StartMonth = Guid.Empty;
			SqlCommand LoanC=new SqlCommand("");
			LoanC.Connection=(SqlConnection)GetConnection();
			LoanC.CommandType=CommandType.Text;
            // The join with Month keeps only loans whose start month is not after the requested
            // month, using the same year times 12 plus month key.
            LoanC.CommandText = "Select l.Monthpayment, l.CalcType, l.ParamGUID, l.GUID, l.Mergelastpayment, l.Value, l.StartMonth "+
                "from loan AS l INNER JOIN Month AS m On m.GUID = l.StartMonth "+
                "where Empguid='"+EmpGUID.ToString()+"' AND TypeGUID='"+TypeGUID.ToString() + 
                "' AND (m.Year * 12 + m.month) <= (" + (year * 12 + month).ToString() + ")";

			SqlDataReader LRea=LoanC.ExecuteReader();
			while(LRea.Read())
			{
				if(!LRea.IsDBNull(0))
				{
					LoanList.Add(LRea.GetDouble(0));
					LoanList.Add(LRea.GetInt32(1));
					LoanList.Add(LRea.GetGuid(2));
					LoanList.Add(LRea.GetGuid(3));
					LoanList.Add(LRea.GetDouble(4));
					LoanList.Add(LRea.GetDouble(5));
                    LoanList.Add(LRea.GetGuid(6));
				}
			}
			LRea.Close();
			LoanC.Dispose();
            double loanTotalValue = 0, loanBalance = 0;
			for(int i=0;i<LoanList.Count;i+=7)
			{
                param_loan paramloan = new param_loan();
				loanmonthvalue=Convert.ToDouble(LoanList[i]);
				calctype=(int)LoanList[i+1];
				ParamGUID=(Guid)LoanList[i+2];
				loanGUID=(Guid)LoanList[i+3];
				double mergepayment=Convert.ToDouble(LoanList[i+4]);
				LoanValue=Convert.ToDouble(LoanList[i+5]);

				double extraval=GetLoanTotalExtraValue(loanGUID);
				LoanValue+=extraval;
                // loanTotalValue adds every read loan's principal plus extras, including loans
                // later skipped for having nothing left.
                loanTotalValue += LoanValue;
                Guid LoanStartMonth = (Guid)LoanList[i + 6];

                double collectedValue = GetLoancollectedValue(loanGUID, MonthGUID);
                // loanBalance accumulates the collected amounts, not remaining balances.
                loanBalance += collectedValue;
				double Balance=LoanValue-collectedValue;
				if(loanmonthvalue>=Balance)
				{
					loanmonthvalue=Balance;
					Balance=0;
				}
				else
				{
					Balance-=loanmonthvalue;
				}
				MonthNode currentMonth=GetMonthinfo(MonthGUID);
				MonthNode loanStartMonth=GetMonthinfo(LoanStartMonth);

				if( currentMonth.yearnum*12 + currentMonth.monthnum  >=  loanStartMonth.yearnum*12 + loanStartMonth.monthnum && loanmonthvalue>0)
				{
					if(GetLoanMonthDelays(loanGUID,EmpGUID,TypeGUID,MonthGUID))
					{
                        value = 0;
						paramloan.Note="Delayed";
					}
					else
					{
                        
						paramloan.Note="Installment";
						if(calctype==0)
						{
							if(mergepayment==1 && Balance<loanmonthvalue)
							{
								loanmonthvalue+=Balance;
								Balance=0;

							}
							value=loanmonthvalue;
						}
						else
						{
							SqlCommand C=new SqlCommand("");
							C.Connection=(SqlConnection)GetConnection();
							C.CommandType=CommandType.Text;
							C.CommandText="select value from MonthEmpAttendanceParam where MonthGUID='"+MonthGUID.ToString()+"' AND EmpGUID='"+EmpGUID.ToString()+"' AND AttendanceparamGUID='"+ParamGUID.ToString()+"'";
							SqlDataReader MRea=C.ExecuteReader();
							double empvalue;
							if(MRea.Read())
							{
								if(!MRea.IsDBNull(0))
								{
									empvalue=(double)MRea.GetDouble(0);
								}
								else
								{
									empvalue=0;
								}
							}
							else
							{
								empvalue=0;
							}
							value=(double)(empvalue*loanmonthvalue)/100;
							MRea.Close();
							C.Dispose();
						}
					}
					TotalPayValue+=value;
                    paramloan.Param_GUID = loanGUID;
                    paramloan.mergelastpayment = mergepayment;
                    paramloan.Payment_Value = value;
                    paramloan.LoanValue = LoanValue;
                    Param_loans.Add(paramloan);
				}
			}
            // Remaining is total minus collected minus this month's installments: principal 1200,
            // collected 400 and an installment of 200 give 600.
            return loanTotalValue - loanBalance - TotalPayValue;
		}
		/// <summary>
		/// Calculates one loan's installment for the month given by LGUID. It has no start month
		/// check, balance cap or merge, and it truncates amounts to whole numbers.
		/// </summary>
		public static double getLoanMonthPayment(Guid EmpGUID, Guid TypeGUID, Guid MonthGUID,Guid LGUID)
		{
			double TotalPayValue = 0;
         
			ArrayList LoanList=new ArrayList();
			double loanmonthvalue=0;
			int calctype=0;
			double value=0;
				Guid ParamGUID=Guid.Empty;
				Guid loanGUID=Guid.Empty;
			SqlCommand LoanC=new SqlCommand("");
			LoanC.Connection=(SqlConnection)GetConnection();
			LoanC.CommandType=CommandType.Text;
			LoanC.CommandText="Select Monthpayment,CalcType,ParamGUID,GUID from loan where guid='"+LGUID.ToString()+"'";
			SqlDataReader LRea=LoanC.ExecuteReader();
			while(LRea.Read())
			{
				if(!LRea.IsDBNull(0))
				{
					// Monthly payment is read as Double, as in the other overloads, and truncated
					// to a whole number here.
					LoanList.Add((int)LRea.GetDouble(0));
					LoanList.Add(LRea.GetInt32(1));
					LoanList.Add(LRea.GetGuid(2));
					LoanList.Add(LRea.GetGuid(3));
				}
			}
			LRea.Close();
			LoanC.Dispose();
			// Each loan takes four buffered values: monthly payment, calc type, attendance
			// parameter and loan GUID.
			for(int i=0;i<LoanList.Count;i+=4)
			{
                param_loan paramloan = new param_loan();
				loanmonthvalue=(int)LoanList[i];
				calctype=(int)LoanList[i+1];
				ParamGUID=(Guid)LoanList[i+2];
				loanGUID=(Guid)LoanList[i+3];

				if(GetLoanMonthDelays(loanGUID,EmpGUID,TypeGUID,MonthGUID))
				{
                    value = 0;
					paramloan.Note="Delayed";
				}
				else
				{
					paramloan.Note="Installment";
					if(calctype==0)
					{
						value=(int)loanmonthvalue;
					}
					else
					{
						SqlCommand C=new SqlCommand("");
						C.Connection=(SqlConnection)GetConnection();
						C.CommandType=CommandType.Text;
						C.CommandText="select value from MonthEmpAttendanceParam where MonthGUID='"+MonthGUID.ToString()+"' AND EmpGUID='"+EmpGUID.ToString()+"' AND AttendanceparamGUID='"+ParamGUID.ToString()+"'";
						SqlDataReader MRea=C.ExecuteReader();
						int empvalue;
						if(MRea.Read())
						{
							if(!MRea.IsDBNull(0))
							{
								empvalue=(int)MRea.GetDouble(0);
							}
							else
							{
								empvalue=0;
							}
						}
						else
						{
							empvalue=0;
						}
						// The attendance value was truncated to an int before this step and the
						// result is truncated again: 7 times 250 divided by 100 is 17.5, which
						// becomes 17.
						value=(int)(empvalue*loanmonthvalue/100);
						MRea.Close();
						C.Dispose();
					}
				}
				TotalPayValue+=value;
                paramloan.Param_GUID = loanGUID;
                paramloan.Payment_Value = value;
			}
			return TotalPayValue;
		}

        /// <summary>
        /// Returns the month's names, year and month number. When the GUID is unknown or Name is
        /// null, the node comes back without these fields set.
        /// </summary>
        public static MonthNode GetMonthinfo(Guid MonthGUID)
		{
            MonthNode monthN = new MonthNode();
			SqlCommand C=new SqlCommand("");
			C.Connection=(SqlConnection)GetConnection();
			C.CommandText="select Name,year,month,LatinName from month where guid='"+MonthGUID.ToString()+"'" ;
			C.CommandType=CommandType.Text;
			SqlDataReader LoanR=C.ExecuteReader();
			if(LoanR.Read() && !LoanR.IsDBNull(0))
			{
				monthN.Name=LoanR.GetString(0);
				monthN.yearnum=LoanR.GetInt32(1);
				monthN.monthnum=LoanR.GetInt32(2);
				monthN.LatinName=LoanR.GetString(3);
			}
			LoanR.Close();
			C.Dispose();
			return monthN;
		}
		/// <summary>
		/// Sums every payment of the loan and every installment in a locked month, with no month
		/// limit. GetinstallmentsINMonth uses this to get the balance before it walks the months.
		/// </summary>
		public static double GetLoancollectedValue(Guid LoanGUID)
		{
			double checkedCount=0;
			SqlCommand C=new SqlCommand("");
			C.Connection=(SqlConnection)GetConnection();
			C.CommandType=CommandType.Text;
			C.CommandText="select value from LoanPayment where LoanGUID='"+LoanGUID.ToString()+"'";
			SqlDataReader LoanR=C.ExecuteReader();
			while(LoanR.Read())
			{
				if(!LoanR.IsDBNull(0))
				{
					checkedCount+=LoanR.GetDouble(0);
				}
			}
			LoanR.Close();
			C.Dispose(); 

			SqlCommand C1=new SqlCommand("");
			C1.Connection=(SqlConnection)GetConnection();
			C1.CommandType=CommandType.Text;
			C1.CommandText="select value from Loaninstallment as i INNER JOIN Month as m on i.MonthGUID = m.GUID WHERE m.Locked = 1 AND LoanGUID='"+LoanGUID.ToString()+"'";
			SqlDataReader LoanR1=C1.ExecuteReader();
			while(LoanR1.Read())
			{
				if(!LoanR1.IsDBNull(0))
				{
					checkedCount+=LoanR1.GetDouble(0);
				}
			}
			LoanR1.Close();
			C1.Dispose(); 
			return checkedCount;
		}
		/// <summary>
		/// SUM returns one row holding null when the loan has no extra values, so the null check
		/// gives 0.
		/// </summary>
		public static double GetLoanTotalExtraValue(Guid LoanGUID)
		{
			double checkedCount=0;
			SqlCommand C=new SqlCommand("");
			C.Connection=(SqlConnection)GetConnection();
			C.CommandType=CommandType.Text;
			C.CommandText="select sum(value) as Val from LoanValue where LoanGUID='"+LoanGUID.ToString()+"'";
			SqlDataReader LoanR=C.ExecuteReader();
			while(LoanR.Read())
			{
				if(!LoanR.IsDBNull(0))
				{
					checkedCount+=LoanR.GetDouble(0);
				}
			}
			LoanR.Close();
			C.Dispose(); 
			return checkedCount;
		}
		/// <summary>
		/// Payments are summed in full, but installments count only in locked months strictly
		/// before the given month, so recalculating a locked month does not subtract its own
		/// installment.
		/// </summary>
		public static double GetLoancollectedValue(Guid LoanGUID,Guid MonthGUID)
		{
			double checkedCount=0;
			SqlCommand C=new SqlCommand("");
			C.Connection=(SqlConnection)GetConnection();
			C.CommandType=CommandType.Text;
			C.CommandText="select value from LoanPayment where LoanGUID='"+LoanGUID.ToString()+"'";
			SqlDataReader LoanPR=C.ExecuteReader();
			while(LoanPR.Read())
			{
				if(!LoanPR.IsDBNull(0))
				{
					checkedCount+=LoanPR.GetDouble(0);
				}
			}
			LoanPR.Close();
			C.Dispose(); 

			SqlCommand C1=new SqlCommand("");
			C1.Connection=(SqlConnection)GetConnection();
			C1.CommandType=CommandType.Text;
			// The year times 24 plus month key still orders months correctly because month numbers
			// stay below 24: month 12 of year Y gives 24Y+12, below 24Y+25 for month 1 of the next
			// year.
			C1.CommandText="select value from Loaninstallment as i INNER JOIN Month as m on i.MonthGUID = m.GUID WHERE m.Locked = 1 AND LoanGUID='" + LoanGUID.ToString() + "' And MonthGUId <> '" + MonthGUID.ToString() + "' AND (m.Year * 24  + m.Month) < (SELECT (year * 24 + month) FROM Month WHERE GUID = '" + MonthGUID.ToString() + "')";
			SqlDataReader LoanIR=C1.ExecuteReader();
			while(LoanIR.Read())
			{
				if(!LoanIR.IsDBNull(0))
				{
					checkedCount+=LoanIR.GetDouble(0);
				}
			}
			LoanIR.Close();
			C1.Dispose(); 
			return checkedCount;
		}
		/// <summary>
		/// Returns true only when the loan has neither a payment nor a locked-month installment
		/// recorded for the month.
		/// </summary>
		public static bool NotGetPayed(Guid monthguid,Guid loanGUID)
		{
            
			SqlCommand C=new SqlCommand("");
			C.Connection=(SqlConnection)GetConnection();
			C.CommandType=CommandType.Text;
			// This update sets monthguid to its own value, so no data changes. It is used only for
			// its affected-row count: any matching payment means the month was paid.
			C.CommandText="update  loanpayment set  monthguid='"+monthguid.ToString()+"' where monthguid='"+monthguid.ToString()+"' And Loanguid='"+loanGUID.ToString()+"'";
			// With no matching payment the count is 0, so the check falls
			// through to the installment query.
			if(C.ExecuteNonQuery()>0)
				return false;
            
			SqlCommand C1=new SqlCommand("");
			C1.Connection=(SqlConnection)GetConnection();
			C1.CommandType=CommandType.Text;
			// Any locked installment row for that loan and month counts as paid, so Read
			// succeeding gives false.
			C1.CommandText="select value from Loaninstallment as i INNER JOIN Month as m on i.MonthGUID = m.GUID WHERE m.Locked = 1 AND LoanGUID='"+loanGUID.ToString()+"' And MonthGUId = '"+monthguid.ToString()+"'";
			bool checkedCount=false;
			SqlDataReader LoanR=null;
			try 
			{ 
			LoanR=C1.ExecuteReader();
			if(LoanR.Read())
			{
				checkedCount=false;
			}
			else
			{
				checkedCount=true;
			}
			}
			finally 
			{
				// The reader is closed even when Read throws, so the connection is freed for later
				// commands.
				LoanR.Close();
			
			}
			
            
			return checkedCount;
		}
	
   
		/// <summary>
		/// Rewrites every stored column except GUID and Number from the node. Returns false when no
		/// loan has the node's GUID, since zero rows were affected.
		/// </summary>
		public static bool updateLoan(LoanNode ln)
		{
			SqlCommand C=new SqlCommand("");
			C.Connection=(SqlConnection)GetConnection();
			C.CommandType=CommandType.Text;

			C.CommandText="update loan  set empguid ='"+ln.EmpGUID.ToString()+"',typeguid ='"+ln.TypeGUID.ToString()+"',value ="+ln.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)+",startmonth ='"+ln.StartMonth.ToString()+"',MonthPayment ="+ln.MonthPayment.ToString(System.Globalization.CultureInfo.InvariantCulture) +",CalcType ="+ln.CalcType.ToString()+",ParamGUID ='"+ln.ParamGUID.ToString()+"',Closed ="+ln.closed.ToString(System.Globalization.CultureInfo.InvariantCulture)+",Mergelastpayment ="+ln.Mergelastpayment.ToString(System.Globalization.CultureInfo.InvariantCulture)+",Notes =@Notes,Date = @Date where guid ='"+ln.GUID.ToString() +"'";
			C.Parameters.AddWithValue("@Notes",ln.Notes ?? "");
			C.Parameters.AddWithValue("@Date",ln.Date);
			
			if (C.ExecuteNonQuery()==0)
				return false;
			return true;
		}
		/// <summary>
		/// An unknown GUID returns a PaymentNode with no fields set rather than null.
		/// </summary>
		public static PaymentNode GetPaymentInfo(Guid PaymentGUID)
		{

            PaymentNode paymentN = new PaymentNode();
			SqlCommand C=new SqlCommand("");
			C.Connection=(SqlConnection)GetConnection();
			C.CommandType=CommandType.Text;
			C.CommandText=" Select GUID, Number, LoanGUID,MonthGUID,Date,value,Notes from LoanPayment where guid='"+PaymentGUID.ToString()+"'";
			try 
			{ 
				SqlDataReader EmpPayR=C.ExecuteReader();
				if(EmpPayR.Read())
				{
                    paymentN = new PaymentNode();
					paymentN.GUID=EmpPayR.GetGuid(0);
					paymentN.Number=EmpPayR.GetInt32(1);
					paymentN.LoanGUID=EmpPayR.GetGuid(2);
					paymentN.MonthGuid=EmpPayR.GetGuid(3);
					paymentN.Date=EmpPayR.GetDateTime(4);
					paymentN.Value=EmpPayR.GetDouble(5);
					paymentN.Notes=EmpPayR.GetString(6);
				}
				EmpPayR.Close();
                
			}
			catch(SqlException ex)
			{
				throw ex;
                
			}
			finally 
			{
				C.Dispose();
			}
			return paymentN;
		}
		/// <summary>
		/// Works out, for each fixed-amount loan, the installment expected in the given month by
		/// walking forward from the loan's start month and subtracting one payment per month from
		/// the balance. Rows hold raw employee GUID, loan number, type GUID and amount.
		/// </summary>
		public static DataTable GetinstallmentsINMonth(Guid monthGUID)
		{
			DataTable dt=new DataTable();
			dt.Columns.Add("Emp");
			dt.Columns.Add("LoanNum");
			dt.Columns.Add("LoanType");
			dt.Columns.Add("LoanValue");
			// GetAllLoans returns null on other data types, so this loop needs the SQL Server
			// type.
			ArrayList loanNodes = LoanManagement.GetAllLoans();
			foreach(LoanNode ln in loanNodes)
			{
				ArrayList monthes=GetMonthes();
				// The starting balance subtracts everything collected so far, but extra values are
				// not added here as they are in the payment methods.
				double Balance=ln.Value-GetLoancollectedValue(ln.GUID);
				if(ln.CalcType==0)
				{
					MonthNode loanMonth=GetMonthinfo(ln.StartMonth);
					bool getout=false;
					foreach(MonthNode month in monthes)
					{
						if(getout)
						{
							break;
						}
						if(month.yearnum*12+month.monthnum>=loanMonth.yearnum*12+loanMonth.monthnum)
						{
							double value=ln.MonthPayment;
							
							if(Balance>0)
							{
								// Trace with value 1000, nothing collected and monthly 300.
								// Balance goes 700, then 400, then 100 in the third month; with
								// merging on that month's value becomes 400 and the walk stops.
								// Without merging the third month stays 300, and the fourth drops
								// the balance to minus 200, giving 100.
								Balance-=value;
								if(Balance-value<0)
								{
									if(ln.Mergelastpayment==1)
									{
										value+=Balance;
										Balance=0;
										getout=true;
									}
									else
									{
										if(Balance<0)
										{
											value+=Balance;
											Balance=0;
										}
									}
								}
								// A row is added only when the walk reaches the requested month
								// while the balance is still positive, and the walk then stops.
								if(month.GUID==monthGUID)
								{
									dt.Rows.Add(new object[]{ln.EmpGUID,ln.Number,ln.TypeGUID,value});
									getout=true;
								}
							}
							else
							{
								getout=true;
							}
						}
					}
				}
			}
			return dt;
		}

		/// <summary>
		/// Empties TempLoan and then copies loan rows into it. Guid.Empty on either argument means
		/// no filter on that field. Select * needs TempLoan to have the same columns, in the same
		/// order, as loan.
		/// </summary>
		public static void FillTempLoan(Guid EmpGUID, Guid TypeGUID)
		{
			SqlCommand C1=new SqlCommand("");
			C1.Connection=(SqlConnection)GetConnection();
			C1.CommandType=CommandType.Text;
			C1.CommandText="delete from TempLoan";
			SqlCommand C=new SqlCommand("");
			C.Connection=(SqlConnection)GetConnection();
			C.CommandType=CommandType.Text;
			if(EmpGUID==Guid.Empty && TypeGUID==Guid.Empty)
			{
				C.CommandText="insert into TempLoan Select * from loan ";
			}
			else
			{
				if(EmpGUID==Guid.Empty)
				{
					C.CommandText="insert into TempLoan Select * from loan where TypeGUID='"+TypeGUID.ToString()+"'";
				}
				else
				{
					if(TypeGUID==Guid.Empty)
					{
						C.CommandText="insert into TempLoan Select * from loan where Empguid='"+EmpGUID.ToString()+"'";
					}
					else
					{
						C.CommandText="insert into TempLoan Select * from loan where Empguid='"+EmpGUID.ToString()+"' And TypeGUID='"+TypeGUID.ToString()+"'";
					}
				}

			}

			try 
			{
				// The delete must run before the insert so the table holds only this call's
				// selection.
				C1.ExecuteNonQuery();
				C.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

        /// <summary>
        /// Reads every delay row; the TypeGUID column is stored in LoanType, as in GetDelayInfo.
        /// </summary>
        public static ArrayList GetDelays()
        {
            ArrayList DelayList = new ArrayList();
            SqlCommand C = new SqlCommand("");
            C.Connection = (SqlConnection)GetConnection();
            C.CommandType = CommandType.Text;
            C.CommandText = " Select GUID, Number, LoanGUID,EmpGUID, TypeGUID,Date,MonthGUID, Notes from loanDelay";
            try
            {
                SqlDataReader DelayR = C.ExecuteReader();
                while (DelayR.Read())
                {
                    DelayNode delayN = new DelayNode();
                    delayN.GUID = DelayR.GetGuid(0);
                    delayN.Number = DelayR.GetInt32(1);
                    delayN.LoanGUID = DelayR.GetGuid(2);
                    delayN.EmpGUID = DelayR.GetGuid(3);
                    delayN.LoanType = DelayR.GetGuid(4);
                    delayN.Date = DelayR.GetDateTime(5);
                    delayN.MonthGUID = DelayR.GetGuid(6);
                    delayN.Notes = DelayR.GetString(7);
                    DelayList.Add(delayN);
                }
                DelayR.Close();

            }
            catch (SqlException ex)
            {
                throw ex;

            }
            finally
            {
                C.Dispose();
            }
            return DelayList;
        }

        /// <summary>
        /// An unknown GUID returns a DelayNode with no fields set rather than null.
        /// </summary>
        public static DelayNode GetDelayInfo(Guid D_GUID)
        {
            DelayNode delayN = new DelayNode();
            SqlCommand C = new SqlCommand("");
            C.Connection = (SqlConnection)GetConnection();
            C.CommandType = CommandType.Text;
            C.CommandText = " Select GUID, Number, LoanGUID,EmpGUID, TypeGUID,Date,MonthGUID, Notes from loanDelay where guid='" + D_GUID.ToString() + "'";
            try
            {
                SqlDataReader DelayR = C.ExecuteReader();
                if (DelayR.Read())
                {
                    delayN.GUID = DelayR.GetGuid(0);
                    delayN.Number = DelayR.GetInt32(1);
                    delayN.LoanGUID = DelayR.GetGuid(2);
                    delayN.EmpGUID = DelayR.GetGuid(3);
                    delayN.LoanType = DelayR.GetGuid(4);
                    delayN.Date = DelayR.GetDateTime(5);
                    delayN.MonthGUID = DelayR.GetGuid(6);
                    delayN.Notes = DelayR.GetString(7);
                }
                DelayR.Close();

            }
            catch (SqlException ex)
            {
                throw ex;

            }
            finally
            {
                C.Dispose();
            }
            return delayN;
        }

        /// <summary>
        /// Replaces a delay by deleting it and inserting it again with the same GUID. Number is
        /// taken from the node as is, not recomputed by GetMaxNumber as InsertNewDelay does.
        /// </summary>
        public static void UpdateDelay( DelayNode DelayIN)
        {
            LoanManagement.DeleteDelay(DelayIN.GUID);
            string day = DelayIN.Date.ToString("MM-dd-yyyy", System.Globalization.CultureInfo.InvariantCulture);
            SqlCommand C = new SqlCommand("");
            C.Connection = (SqlConnection)GetConnection();
            C.CommandType = CommandType.Text;
            C.CommandText = "insert into LoanDelay(GUID,Number,LoanGUID,EmpGUID,TypeGUID,Date,MonthGUID,Notes)" +
                "values('" + DelayIN.GUID.ToString() + "'," + DelayIN.Number.ToString() + ",'" +
                DelayIN.LoanGUID.ToString() + "','" + DelayIN.EmpGUID.ToString() + "','" +
                DelayIN.LoanType.ToString() + "','" + day + "','" + DelayIN.MonthGUID.ToString() + "',"
                + "@Notes)";
            C.Parameters.AddWithValue("@Notes", DelayIN.Notes ?? "");
            try
            {
                C.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                C.Dispose();
            }
        }



		///Get Balances of loans that the employee has.
		public static DataRow GetBalancesOfEmp(Guid EmpGUID)
		{
			// The procedure must return at least one row, since Rows[0] throws when the result is
			// empty. Only the first row is returned, detached from no adapter state other than its
			// table.
			SqlDataAdapter sda = new SqlDataAdapter("prcLoan_GetBalancesOfEmp", (SqlConnection)GetConnection());
			sda.SelectCommand.CommandType = CommandType.StoredProcedure;
			sda.SelectCommand.Parameters.Add(new SqlParameter("@EmpGUID", EmpGUID));
			DataTable table = new DataTable();
			sda.Fill(table);
			return table.Rows[0];
		}
	}

    /// <summary>
    /// Holds one LoanPayment or LoanValue row. Fields are public and each property reads or writes
    /// its field directly, so both give the same value.
    /// </summary>
    public class PaymentNode
    {
        public Guid mGUID;
        public int mNumber;
        public Guid mLoanGUID;
        public Guid mMonthGuid;
        public DateTime mDate;
        public double mValue;
        public string mNotes;

        public Guid GUID
        {
            get { return mGUID; }
            set { mGUID = value; }
        }
        public int Number
        {
            get { return mNumber; }
            set { mNumber = value; }
        }
        public Guid LoanGUID
        {
            get { return mLoanGUID; }
            set { mLoanGUID = value; }
        }
        public Guid MonthGuid
        {
            get { return mMonthGuid; }
            set { mMonthGuid = value; }
        }
        public DateTime Date
        {
            get { return mDate; }
            set { mDate = value; }
        }
        public double Value
        {
            get { return mValue; }
            set { mValue = value; }
        }
        public string Notes
        {
            get { return mNotes; }
            set { mNotes = value; }
        }
    }

    /// <summary>
    /// Holds one Loaninstallment row, keyed in the table by loan and month as DeleteInstallment
    /// shows. Fields and properties share the same storage.
    /// </summary>
    public class InstallmentNode
    {

        public Guid mGUID;
        public int mNumber;
        public Guid mLoanGUID;
        public Guid mMonthGUID;
        public double mValue;
        public string mNotes;

        public Guid GUID
        {
            get { return mGUID; }
            set { mGUID = value; }
        }
        public int Number
        {
            get { return mNumber; }
            set { mNumber = value; }
        }
        public Guid LoanGUID
        {
            get { return mLoanGUID; }
            set { mLoanGUID = value; }
        }
        public Guid MonthGUID
        {
            get { return mMonthGUID; }
            set { mMonthGUID = value; }
        }
        public double Value
        {
            get { return mValue; }
            set { mValue = value; }
        }
        public string Notes
        {
            get { return mNotes; }
            set { mNotes = value; }
        }
    }
}
