/*
 * Stores and loads report templates: a header row with ordered field and filter rows, optional
 * format styles, and an options object kept as XML in XmlOptions. SaveReportTemplate writes
 * header, fields and filters in one transaction, while the read methods fill ADO.NET tables from
 * queries or stored procedures. SaveReportOptions and LoadSaveReportOptions round-trip an
 * AllRepOpt through XmlSerializeObject and XmlDeserializeObject. Methods that check m_DataType
 * return null or false when it is not SQLServer.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using static DataAccess.ReportEnvironment;

namespace DataAccess
{
	public class ReportTemplate : BaseClass
	{
		public ReportTemplate()
		{			
		}

		/// <summary>
		/// Saves a template by replacement: prcReportTemplate_UpdateInsert writes the header, then
		/// every field and filter row for its GUID is deleted and rebuilt from fields and filters.
		/// Rows missing from those tables disappear from the database. formateStyle rows are saved
		/// only after the commit, outside the transaction.
		/// </summary>
		public static bool SaveReportTemplate(DataRow reportTemplate, DataTable fields, DataTable filters, DataTable formateStyle = null)
		{
			if(m_DataType == DataBaseType.SQLServer)
			{
				SqlConnection conn = GetConnection() as SqlConnection;

				// BeginTransaction needs the connection from GetConnection to be open; Rollback
				// below reuses this name.
				SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, "UpdateInsertReportTemplate");
				SqlCommand cmdReportTemplate = new SqlCommand("prcReportTemplate_UpdateInsert", conn, trans);
				cmdReportTemplate.CommandType = CommandType.StoredProcedure;

				// Each column is cast to its exact CLR type, so a DBNull or wrongly typed value
				// throws InvalidCastException before any command runs. The image columns, FlagSec
				// and the AddWithValue parameters pass the raw value, DBNull included.
				cmdReportTemplate.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = (Guid)reportTemplate["GUID"];
				cmdReportTemplate.Parameters.Add("@UserGUID", SqlDbType.UniqueIdentifier).Value = (Guid)reportTemplate["UserGUID"];
				cmdReportTemplate.Parameters.Add("@ReportId", SqlDbType.Int).Value = (int)reportTemplate["ReportId"];
				cmdReportTemplate.Parameters.Add("@Name", SqlDbType.VarChar).Value = (string)reportTemplate["Name"];
				cmdReportTemplate.Parameters.Add("@LatinName", SqlDbType.VarChar).Value = (string)reportTemplate["LatinName"];
				cmdReportTemplate.Parameters.Add("@Number", SqlDbType.Int).Value = (int)reportTemplate["Number"];
				cmdReportTemplate.Parameters.Add("@IsDefault", SqlDbType.Bit).Value = (bool)reportTemplate["IsDefault"];
				cmdReportTemplate.Parameters.Add("@TopMargin", SqlDbType.Int).Value = (int)reportTemplate["TopMargin"];
				cmdReportTemplate.Parameters.Add("@BottomMargin", SqlDbType.Int).Value = (int)reportTemplate["BottomMargin"];
				cmdReportTemplate.Parameters.Add("@LeftMargin", SqlDbType.Int).Value = (int)reportTemplate["LeftMargin"];
				cmdReportTemplate.Parameters.Add("@RightMargin", SqlDbType.Int).Value = (int)reportTemplate["RightMargin"];
				cmdReportTemplate.Parameters.Add("@PageDirection", SqlDbType.Int).Value = (int)reportTemplate["PageDirection"];
				cmdReportTemplate.Parameters.Add("@ReportHeaderImage", SqlDbType.Image).Value = reportTemplate["ReportHeaderImage"];
				cmdReportTemplate.Parameters.Add("@PageHeaderImage", SqlDbType.Image).Value = reportTemplate["PageHeaderImage"];
				cmdReportTemplate.Parameters.Add("@ReportFooterImage", SqlDbType.Image).Value = reportTemplate["ReportFooterImage"];
				cmdReportTemplate.Parameters.Add("@PageFooterImage", SqlDbType.Image).Value = reportTemplate["PageFooterImage"];
				cmdReportTemplate.Parameters.Add("@FlagSec", SqlDbType.BigInt).Value = reportTemplate["FlagSec"];
				cmdReportTemplate.Parameters.AddWithValue("@PaperKind", reportTemplate["PaperKind"]);
				cmdReportTemplate.Parameters.AddWithValue("@CustomPageHeight", reportTemplate["CustomPageHeight"]);
				cmdReportTemplate.Parameters.AddWithValue("@CustomPageWidth", reportTemplate["CustomPageWidth"]);
				cmdReportTemplate.Parameters.AddWithValue("@RowHeight", reportTemplate["RowHeight"]);
				cmdReportTemplate.Parameters.AddWithValue("@XmlOptions", reportTemplate["XmlOptions"]);

				SqlCommand cmdField = new SqlCommand("prcReportTemplateField_Insert", conn, trans);
				cmdField.CommandType = CommandType.StoredProcedure;
				
				SqlCommand cmdFilter = new SqlCommand("prcReportTemplateFilter_Insert", conn, trans);
				cmdFilter.CommandType = CommandType.StoredProcedure;

				Guid reportGUID = (Guid)reportTemplate["GUID"];
				// Both deletes embed the template GUID as a quoted literal and run in the same
				// transaction.
				SqlCommand deleteFieldCmd = new SqlCommand("DELETE ReportTemplateField WHERE ParentGUID = '" + reportGUID.ToString() + "'", conn, trans);
				SqlCommand deleteFilterCmd = new SqlCommand("DELETE ReportTemplateFilter WHERE ParentGUID = '" + reportGUID.ToString() + "'", conn, trans);

				try
				{
					cmdReportTemplate.ExecuteNonQuery();
					// Old fields go before the new ones are inserted, so each kept GUID is written
					// fresh, not merged.
					deleteFieldCmd.ExecuteNonQuery();

                    foreach (DataRow r in fields.Rows)
                    {
                        // One command serves every row, so its parameters are cleared before each
                        // set is added.
                        cmdField.Parameters.Clear();
                        cmdField.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = (Guid)r["GUID"];
                        cmdField.Parameters.Add("@ParentGUID", SqlDbType.UniqueIdentifier).Value = reportGUID;
                        cmdField.Parameters.Add("@Order", SqlDbType.Int).Value = (int)r["Order"];
                        cmdField.Parameters.Add("@FieldName", SqlDbType.VarChar).Value = (string)r["FieldName"];
                        cmdField.Parameters.Add("@Caption", SqlDbType.VarChar).Value = (string)r["Caption"];
                        cmdField.Parameters.Add("@Width", SqlDbType.Int).Value = (int)r["Width"];
                        cmdField.Parameters.Add("@Format", SqlDbType.VarChar).Value = (string)r["Format"];
                        // A null format GUID is sent as Guid.Empty rather than DBNull.
                        cmdField.Parameters.Add("@HeaderFormatGUID", SqlDbType.UniqueIdentifier).Value = (r.IsNull("HeaderFormatGUID") ? Guid.Empty : (Guid)r["HeaderFormatGUID"]);
                        cmdField.Parameters.Add("@DetailFormatGUID", SqlDbType.UniqueIdentifier).Value = (r.IsNull("DetailFormatGUID") ? Guid.Empty : r["DetailFormatGUID"]);

                        cmdField.Parameters.Add("@FooterFormatGUID", SqlDbType.UniqueIdentifier).Value = (r.IsNull("FooterFormatGUID") ? Guid.Empty : r["FooterFormatGUID"]);
                        cmdField.ExecuteNonQuery();
                    }
                    // Filters follow the same delete-then-insert order as fields.
                    deleteFilterCmd.ExecuteNonQuery();
					foreach (DataRow r in filters.Rows)
					{
						cmdFilter.Parameters.Clear();
						cmdFilter.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = (Guid)r["GUID"];
						cmdFilter.Parameters.Add("@ParentGUID", SqlDbType.UniqueIdentifier).Value = reportGUID;
						cmdFilter.Parameters.Add("@Order", SqlDbType.Int).Value = (int)r["Order"];
						cmdFilter.Parameters.Add("@FieldName", SqlDbType.VarChar).Value = (string)r["FieldName"];
						cmdFilter.Parameters.Add("@OrderType", SqlDbType.Int).Value = (int)r["OrderType"];
						cmdFilter.Parameters.Add("@Condition1", SqlDbType.VarChar).Value = (string)r["Condition1"];
						cmdFilter.Parameters.Add("@Condition2", SqlDbType.VarChar).Value = (string)r["Condition2"];
						cmdFilter.Parameters.Add("@Condition3", SqlDbType.VarChar).Value = (string)r["Condition3"];
						cmdFilter.ExecuteNonQuery();
					}

					// Commit runs only after header, fields and filters all succeeded.
					trans.Commit();

				}
				catch (Exception ex)
				{
					// Rolling back by the transaction's name undoes all of it; the rethrow lets
					// the caller see the failure instead of a false result.
					trans.Rollback("UpdateInsertReportTemplate");
					throw ex;
				}
				finally
				{
					cmdReportTemplate.Dispose();
				}
			}
			else
			{
				return false;
			}

			/*
			 * Format style
			 */

			if (formateStyle != null)
			{
				// Each style row is saved by its own FormatStyleData.SaveFormatStyle call; an
				// empty table saves nothing.
				foreach (DataRow row in formateStyle.Rows)
				{
					FormatStyleData.SaveFormatStyle(row);
				}

			}

			// Failures surface as exceptions, so true means every step above completed.
			return true;
		}

		/// <summary>
		/// Returns one report's templates ordered by Number in a table named Template. reportID is
		/// an int, so it enters the SQL as digits.
		/// </summary>
		public static DataTable GetReportTemplateList(int reportID)
		{
			DataTable templateList = new DataTable("Template");

			if(m_DataType == DataBaseType.SQLServer)
			{
				SqlDataAdapter da = new SqlDataAdapter();
				SqlCommand cmd = new SqlCommand();

				cmd.Connection = (SqlConnection) GetConnection();

				da.SelectCommand = cmd;
				
				cmd.CommandText = "SELECT *  from  ReportTemplate WHERE ReportID = " + reportID + " Order by Number";

				// Fill opens and closes the connection itself when it is not already open.
				da.Fill(templateList);
			}
			else
			{
				return null;
			}
			
			return templateList;			
		}

		/// <summary>
		/// Same as above for every report, ordered by ReportID then Number so each report's
		/// templates stay together.
		/// </summary>
		public static DataTable GetReportTemplateList()
		{
			DataTable templateList = new DataTable("Template");

			if(m_DataType == DataBaseType.SQLServer)
			{
				SqlDataAdapter da = new SqlDataAdapter();
				SqlCommand cmd = new SqlCommand();

				cmd.Connection = (SqlConnection) GetConnection();

				da.SelectCommand = cmd;
				cmd.CommandText = "SELECT *  from  ReportTemplate  Order by ReportID, Number";
				
				da.Fill(templateList);
			}
			else
			{
				return null;
			}
			
			return templateList;			
		}

		/// <summary>
		/// Returns whatever result sets prcReportTemplate_GetReportTemplate produces for the GUID,
		/// one DataTable per set in ds.Tables.
		/// </summary>
		public static DataSet GetReportTemplate(Guid reportGUID)
		{
			DataSet ds = new DataSet();

			if(m_DataType == DataBaseType.SQLServer)
			{
				SqlDataAdapter da = new SqlDataAdapter();
				SqlCommand cmd = new SqlCommand();

				cmd.Connection = (SqlConnection) GetConnection();

				da.SelectCommand = cmd;			

				cmd.CommandText = "prcReportTemplate_GetReportTemplate";
				cmd.CommandType = CommandType.StoredProcedure;

				cmd.Parameters.Add("@templateGUID", SqlDbType.UniqueIdentifier).Value = reportGUID;

				da.Fill(ds);
			}
			else
			{
				return null;
			}
			
			return ds;			
		}

		/// <summary>
		/// Deletes through prcReportTemplate_Delete and returns true once the procedure runs
		/// without error, whether or not a row matched.
		/// </summary>
		public static bool DeleteReportTemplate(Guid reportGUID)
		{
			DataSet ds = new DataSet();

			if(m_DataType == DataBaseType.SQLServer)
			{
				SqlDataAdapter da = new SqlDataAdapter();
				SqlCommand cmd = new SqlCommand();

				cmd.Connection = (SqlConnection) GetConnection();

				da.SelectCommand = cmd;			

				cmd.CommandText = "prcReportTemplate_Delete";
				cmd.CommandType = CommandType.StoredProcedure;

				cmd.Parameters.Add("@templateGUID", SqlDbType.UniqueIdentifier).Value = reportGUID;

				try
				{
					// ExecuteNonQuery, unlike Fill, does not open the connection, so GetConnection
					// must return an open one.
					cmd.ExecuteNonQuery();
					return true;
				}
				catch (SqlException type)
				{
					throw type;
				}
			}
			else
			{
				return false;
			}			
		}

		//-------Save Report Options-------
		#region Save Report Options

		public static string XmlSerializeObject(object obj)
		{
			// Produces single-line XML with no declaration, so the string can sit as-is in
			// XmlOptions. A null obj throws NullReferenceException, because its runtime type picks
			// the serializer.
			string result = String.Empty;
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = false;
			settings.OmitXmlDeclaration = true;
			settings.NewLineChars = string.Empty;
			settings.NewLineHandling = NewLineHandling.None;

			using (StringWriter textWriter = new StringWriter())
			{
				using (XmlWriter xmlWriter = XmlWriter.Create(textWriter, settings))
				{
					XmlSerializer serializer = new XmlSerializer(obj.GetType());
					serializer.Serialize(xmlWriter, obj);
					result = textWriter.ToString();
					xmlWriter.Close();
				}
			}
			return result.ToString();
		}

		public static object XmlDeserializeObject(string data, Type objType)
		{
			// objType must match the serialized root type; malformed or mismatched XML makes
			// Deserialize throw InvalidOperationException.
			XmlSerializer serializer = new XmlSerializer(objType);
			StringReader reader = new StringReader(data);
			return serializer.Deserialize(reader);
		}

		/// <summary>
		/// Serializes op into XmlOptions of the template whose GUID is repGUID. It returns true
		/// even when no row has that GUID, as the affected-row count is not checked.
		/// </summary>
		public static bool SaveReportOptions(Guid repGUID, AllRepOpt op)
		{
			SqlConnection conn = (SqlConnection) GetConnection();
			SqlCommand cmd = new SqlCommand("Update ReportTemplate Set XmlOptions = @XmlOptions WHERE GUID = @GUID", conn);

			try
			{
				string xmlString = XmlSerializeObject(op);
				cmd.CommandType = CommandType.Text;				
				cmd.Parameters.AddWithValue("@GUID", repGUID);
				cmd.Parameters.AddWithValue("@XmlOptions", xmlString);

				cmd.ExecuteNonQuery();
			}
			catch (Exception err)
			{
				throw err;
			}
			finally
			{
				cmd.Dispose();
			}

			return true;
		}

		/// <summary>
		/// Reads XmlOptions for repGUID and deserializes it into an AllRepOpt. A missing row, a
		/// NULL or empty column, or any exception, database or XML, leaves the freshly constructed
		/// AllRepOpt, so callers get defaults instead of an error.
		/// </summary>
		public static AllRepOpt LoadSaveReportOptions( Guid repGUID)
		{
			AllRepOpt allRepOption = new AllRepOpt();
			try
			{	
				string xmlString = "";				
				SqlConnection conn = (SqlConnection) GetConnection();
				SqlDataAdapter da = new SqlDataAdapter("SELECT XmlOptions FROM ReportTemplate WHERE GUID = @GUID", conn);
				da.SelectCommand.CommandType = System.Data.CommandType.Text;
				DataTable dt = new DataTable();
				da.SelectCommand.Parameters.AddWithValue("@GUID", repGUID);
				da.Fill(dt);
				if(dt != null && dt.Rows.Count > 0 && 
					!dt.Rows[0].IsNull("XmlOptions"))
				{
					xmlString = (string) dt.Rows[0]["XmlOptions"];					
				}
					// An empty string means nothing was stored, so the default options stay in
					// place.
					if(xmlString != "")
					{
						allRepOption = (AllRepOpt)ReportTemplate.XmlDeserializeObject(xmlString, typeof (AllRepOpt)) ;
						
					}
			}
			catch
			{

			}

			return allRepOption;
		}
		#endregion
	}
}
