/*
 * Stores and reads saved attendance filters, kept as a Filter header row plus FilterItem condition
 * rows, on SQL Server or Oracle depending on m_DataType. SaveType writes a header with type 0, and
 * SaveLine writes each condition line keyed by that header's GUID. LoadTypes lists the headers of
 * one type with their page setup, and LoadTypeItems turns a header's lines back into FilterItem
 * objects. DeleteType removes a header by GUID. Each method builds one command on the connection
 * from BaseClass.GetConnection, runs it, rethrows any error and disposes the command without
 * closing the connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Collections;


namespace DataAccess
{
    public class DayAttParam:BaseClass
    {
       
        /// <summary>
        /// Fields a filter line can test. The stored number column does not follow this declaration
        /// order: LoadTypeItems maps stored 4 to DayState, 5 to In and 6 to Out, but their ordinals
        /// here are 6, 4 and 5. Casting a stored number straight to this enum therefore gives the
        /// wrong field for those three.
        /// </summary>
        public enum ClassicFields
        {    
          Code,
            Name,
            Department,
            AttSys,
            In,
            Out,
            DayState,
            EarlyIn,
            Late,
            EarlyOut,
            OverTime,
            ReqIn,
            ReqOut
        }
        
        /// <summary>
        /// One saved filter header as read by LoadTypes, plus the static methods that load its
        /// condition lines and delete it.
        /// </summary>
        public class FilterLoadNode
        {
            
        public System.Guid GUID;
        public string Name;
        /// <summary>
        /// Written by SaveType as a long and read back by LoadTypes with GetInt64, so the column
        /// must hold a 64-bit integer.
        /// </summary>
        public long Fields;
        /// <summary>
        /// SaveType always writes 0 here, so headers it creates are listed by LoadTypes(0).
        /// </summary>
        public int Type;
      
        /// <summary>
        /// Page layout loaded with the header: header file name, four margins and orientation, each
        /// filled by LoadTypes from columns 4 to 9.
        /// </summary>
        public EmpInfo.PageSetup m_PageSetup = new EmpInfo.PageSetup();
        /// <summary>
        /// Returning Name makes a list or combo box that holds these nodes display the filter's
        /// name.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
        /// <summary>
        /// Returns an ArrayList of FilterLoadNode for every Filter row whose Type equals type, and
        /// an empty list if none match. Columns are read by position, so the select list order must
        /// match each Get index. The typed getters do not accept NULL, so every selected column
        /// needs a value.
        /// </summary>
        public static ArrayList LoadTypes(int type)
        {
         ArrayList a = new ArrayList();
            // Any database type other than SQLServer takes the Oracle branch.
            if (m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                cmd.CommandType = System.Data.CommandType.Text;

                // type is an int, so it goes into the SQL text as a plain number.
                cmd.CommandText = " select GUID, Type, Name, Fields, HeaderFile, MarginTop, MarginBottom, MarginLeft, MarginRight, PageOrientation from Filter where Type = " + type.ToString();
                try
                {
                    SqlDataReader darTmp = cmd.ExecuteReader();
                    while (darTmp.Read())
                    {
                        FilterLoadNode n = new FilterLoadNode();
                        n.GUID = darTmp.GetGuid(0);
                        n.Type = darTmp.GetInt32(1);
                        n.Name = darTmp.GetString(2);
                        n.Fields = darTmp.GetInt64(3);
                        n.m_PageSetup.m_pageHeaderFile = darTmp.GetString(4);
                        n.m_PageSetup.m_marginTop = darTmp.GetInt32(5);
                        n.m_PageSetup.m_marginBottom = darTmp.GetInt32(6);
                        n.m_PageSetup.m_marginLeft = darTmp.GetInt32(7);
                        n.m_PageSetup.m_marginRight = darTmp.GetInt32(8);
                        n.m_PageSetup.m_pageOrientation = darTmp.GetInt32(9);

                        // Repeats the WHERE test in code, so a row is added only when its Type
                        // equals the argument.
                        if (type == n.Type)
                        {
                            a.Add(n);
                        }

                    }
                    darTmp.Close();

                }
                catch (Exception ex)
                {
                    // Rethrows so the caller sees the database error; the finally block still
                    // disposes the command.
                    throw ex;
                }
                finally
                {
                    // Only the command is disposed; the connection returned by GetConnection is
                    // not closed here.
                    cmd.Dispose();
                }

               

            
            }

            else
            {
                OracleCommand cmd = new OracleCommand("", (OracleConnection)BaseClass.GetConnection());
                cmd.CommandType = System.Data.CommandType.Text;

                // Same query and the same column positions as the SQL Server branch, read through
                // OracleDataReader.
                cmd.CommandText = " select GUID, Type, Name, Fields, HeaderFile, MarginTop, MarginBottom, MarginLeft, MarginRight, PageOrientation from Filter where Type = " + type.ToString();

                try
                {
                    OracleDataReader darTmp = cmd.ExecuteReader();
                    while (darTmp.Read())
                    {
                        FilterLoadNode n = new FilterLoadNode();
                        n.GUID = darTmp.GetGuid(0);
                        n.Type = darTmp.GetInt32(1);
                        n.Name = darTmp.GetString(2);
                        n.Fields = darTmp.GetInt64(3);
                        n.m_PageSetup.m_pageHeaderFile = darTmp.GetString(4);
                        n.m_PageSetup.m_marginTop = darTmp.GetInt32(5);
                        n.m_PageSetup.m_marginBottom = darTmp.GetInt32(6);
                        n.m_PageSetup.m_marginLeft = darTmp.GetInt32(7);
                        n.m_PageSetup.m_marginRight = darTmp.GetInt32(8);
                        n.m_PageSetup.m_pageOrientation = darTmp.GetInt32(9);
                        if (type == n.Type)
                        {
                            a.Add(n);
                        }

                    }
                    darTmp.Close();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    cmd.Dispose();
                }

            
            }
            return a;
       }
       /// <summary>
       /// Loads every FilterItem row whose FilterGUID matches g and returns them as FilterItem
       /// objects in reader order. The Contain and NotContain columns are reused. Text conditions
       /// keep them as strings, minute-based conditions read them as lower and upper times, and
       /// amount conditions read them as lower and upper numbers.
       /// </summary>
       public static ArrayList LoadTypeItems(System.Guid g)
        {
          ArrayList a = new ArrayList();
            if (m_DataType == BaseClass.DataBaseType.SQLServer)
            { SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = System.Data.CommandType.Text;

            // The GUID is written as its default hyphenated text inside quotes; the Oracle branch
            // formats it with GetOracleString instead.
            cmd.CommandText = " select number ,Contain ,NotContain,BoolAnd from FilterItem where FilterGUID='" + g.ToString() + "'";
            try
            {
                SqlDataReader darTmp = cmd.ExecuteReader();
                while (darTmp.Read())
                {
                    FilterItem n = new FilterItem();
                    int num = darTmp.GetInt32(0);
                    // BoolAnd 0 gives And = false; any other value, including a negative one,
                    // gives true.
                    if (darTmp.GetInt32(3) == 0)
                    {
                        n.And = false;
                    }
                    else
                    {
                        n.And = true;
                    }
                    // num is the stored field code, not the enum ordinal. A code outside 0 to 12
                    // matches no case, so the item keeps its defaults (Name and empty strings)
                    // plus the And value set above, and is still added.
                    switch (num)
                    {
                        // Codes 0 to 4 are text conditions, so Contain and NotContain are copied
                        // as strings.
                        case 0: n.m_Field = ClassicFields.Code; n.m_Contain = darTmp.GetString(1); n.m_NotContain = darTmp.GetString(2); break;
                        case 1: n.m_Field = ClassicFields.Name; n.m_Contain = darTmp.GetString(1); n.m_NotContain = darTmp.GetString(2); break;
                        case 2: n.m_Field = ClassicFields.Department; n.m_Contain = darTmp.GetString(1); n.m_NotContain = darTmp.GetString(2); break;
                        case 3: n.m_Field = ClassicFields.AttSys; n.m_Contain = darTmp.GetString(1); n.m_NotContain = darTmp.GetString(2); break;
                        case 4: n.m_Field = ClassicFields.DayState; n.m_Contain = darTmp.GetString(1); n.m_NotContain = darTmp.GetString(2); break;
                        case 5:
                            {
                                n.m_Field = ClassicFields.In;
                                // Contain holds minutes after midnight as text. For example, "510"
                                // gives hour 510 / 60 = 8 and min 510 % 60 = 30, which is 08:30.
                                // Int32.Parse throws on non-numeric text. A value of 1440 or more
                                // (hour 24 or above) or a negative value makes the DateTime
                                // constructor throw.
                                int l = Int32.Parse(darTmp.GetString(1));
                                int hour = l / 60;
                                int min = l % 60;
                                // The date part is a constant, so items built here differ only by
                                // time of day.
                                n.m_DateGreaterThan = new DateTime(2008, 10, 21, hour, min, 0);

                                // NotContain gives the upper time the same way; for example,
                                // "1020" gives 17:00.
                                int l1 = Int32.Parse(darTmp.GetString(2));
                                int hour1 = l1 / 60;
                                int min1 = l1 % 60;
                                n.m_DateLessThan = new DateTime(2008, 10, 21, hour1, min1, 0);

                            } break;
                        case 6:
                            {
                                // Same minute decoding as code 5, applied to the Out field.
                                n.m_Field = ClassicFields.Out;
                                int l = Int32.Parse(darTmp.GetString(1));
                                int hour = l / 60;
                                int min = l % 60;
                                n.m_DateGreaterThan = new DateTime(2008, 10, 21, hour, min, 0);

                                int l1 = Int32.Parse(darTmp.GetString(2));
                                int hour1 = l1 / 60;
                                int min1 = l1 % 60;
                                n.m_DateLessThan = new DateTime(2008, 10, 21, hour1, min1, 0);
                            } break;
                        // Codes 7 to 10 parse Contain into m_GreaterThan and NotContain into
                        // m_LessThan with double.Parse. That call follows the current culture's
                        // number format and throws on empty or non-numeric text.
                        case 7: n.m_Field = ClassicFields.EarlyIn; n.m_GreaterThan = double.Parse(darTmp.GetString(1)); n.m_LessThan = double.Parse(darTmp.GetString(2)); break;
                        case 8: n.m_Field = ClassicFields.Late; n.m_GreaterThan = double.Parse(darTmp.GetString(1)); n.m_LessThan = double.Parse(darTmp.GetString(2)); break;
                        case 9: n.m_Field = ClassicFields.EarlyOut; n.m_GreaterThan = double.Parse(darTmp.GetString(1)); n.m_LessThan = double.Parse(darTmp.GetString(2)); break;
                        case 10: n.m_Field = ClassicFields.OverTime; n.m_GreaterThan = double.Parse(darTmp.GetString(1)); n.m_LessThan = double.Parse(darTmp.GetString(2)); break;
                        case 11:
                            {
                                // Codes 11 and 12 use the same minute decoding as codes 5 and 6.
                                n.m_Field = ClassicFields.ReqIn;
                                int l = Int32.Parse(darTmp.GetString(1));
                                int hour = l / 60;
                                int min = l % 60;
                                n.m_DateGreaterThan = new DateTime(2008, 10, 21, hour, min, 0);

                                int l1 = Int32.Parse(darTmp.GetString(2));
                                int hour1 = l1 / 60;
                                int min1 = l1 % 60;
                                n.m_DateLessThan = new DateTime(2008, 10, 21, hour1, min1, 0);

                            } break;
                        case 12:
                            {
                                n.m_Field = ClassicFields.ReqOut;
                                int l = Int32.Parse(darTmp.GetString(1));
                                int hour = l / 60;
                                int min= l % 60;
                                n.m_DateGreaterThan = new DateTime(2008, 10, 21, hour, min, 0);

                                int l1 = Int32.Parse(darTmp.GetString(2));
                                int hour1= l1 / 60;
                                int min1 = l1 % 60;
                                n.m_DateLessThan = new DateTime(2008, 10, 21, hour1, min1, 0);
                            } break;
                    }

                    // Every row read produces one item, whatever its code.
                    a.Add(n);
                }
                darTmp.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                cmd.Dispose();
            }

              
            
            }

            else
            {
                // Oracle branch with identical decoding; the GUID text comes from GetOracleString.
                OracleCommand cmd = new OracleCommand("", (OracleConnection)BaseClass.GetConnection());
                cmd.CommandType = System.Data.CommandType.Text;

                cmd.CommandText = " select number ,Contain ,NotContain,BoolAnd from FilterItem where FilterGUID='" + BaseClass.GetOracleString(g) + "'";
                try
                {
                    OracleDataReader darTmp = cmd.ExecuteReader();
                    while (darTmp.Read())
                    {
                        FilterItem n = new FilterItem();
                        int num = darTmp.GetInt32(0);
                        if (darTmp.GetInt32(3) == 0)
                        {
                            n.And = false;
                        }
                        else
                        {
                            n.And = true;
                        }
                        // Same code-to-field mapping as the SQL Server switch, so a change to one
                        // switch must be repeated in the other.
                        switch (num)
                        {
                            case 0: n.m_Field = ClassicFields.Code; n.m_Contain = darTmp.GetString(1); n.m_NotContain = darTmp.GetString(2); break;
                            case 1: n.m_Field = ClassicFields.Name; n.m_Contain = darTmp.GetString(1); n.m_NotContain = darTmp.GetString(2); break;
                            case 2: n.m_Field = ClassicFields.Department; n.m_Contain = darTmp.GetString(1); n.m_NotContain = darTmp.GetString(2); break;
                            case 3: n.m_Field = ClassicFields.AttSys; n.m_Contain = darTmp.GetString(1); n.m_NotContain = darTmp.GetString(2); break;
                            case 4: n.m_Field = ClassicFields.DayState; n.m_Contain = darTmp.GetString(1); n.m_NotContain = darTmp.GetString(2); break;
                            case 5:
                                {
                                    n.m_Field = ClassicFields.In;
                                    int l = Int32.Parse(darTmp.GetString(1));
                                    int hour = l / 60;
                                    int min = l % 60;
                                    n.m_DateGreaterThan = new DateTime(2008, 10, 21, hour, min, 0);

                                    int l1 = Int32.Parse(darTmp.GetString(2));
                                    int hour1 = l1 / 60;
                                    int min1 = l1 % 60;
                                    n.m_DateLessThan = new DateTime(2008, 10, 21, hour1, min1, 0);
                                } break;
                            case 6:
                                {
                                    n.m_Field = ClassicFields.Out;
                                    int l = Int32.Parse(darTmp.GetString(1));
                                    int hour = l / 60;
                                    int min = l % 60;
                                    n.m_DateGreaterThan = new DateTime(2008, 10, 21, hour, min, 0);

                                    int l1 = Int32.Parse(darTmp.GetString(2));
                                    int hour1 = l1 / 60;
                                    int min1 = l1 % 60;
                                    n.m_DateLessThan = new DateTime(2008, 10, 21, hour1, min1, 0);

                                } break;
                            case 7: n.m_Field = ClassicFields.EarlyIn; n.m_GreaterThan = double.Parse(darTmp.GetString(1)); n.m_LessThan = double.Parse(darTmp.GetString(2)); break;
                            case 8: n.m_Field = ClassicFields.Late; n.m_GreaterThan = double.Parse(darTmp.GetString(1)); n.m_LessThan = double.Parse(darTmp.GetString(2)); break;
                            case 9: n.m_Field = ClassicFields.EarlyOut; n.m_GreaterThan = double.Parse(darTmp.GetString(1)); n.m_LessThan = double.Parse(darTmp.GetString(2)); break;
                            case 10: n.m_Field = ClassicFields.OverTime; n.m_GreaterThan = double.Parse(darTmp.GetString(1)); n.m_LessThan = double.Parse(darTmp.GetString(2)); break;
                            case 11:
                                {
                                    n.m_Field = ClassicFields.ReqIn;      
                                    int l = Int32.Parse(darTmp.GetString(1));
                                    int hour = l / 60;
                                    int min = l % 60;
                                    n.m_DateGreaterThan = new DateTime(2008, 10, 21, hour, min, 0);

                                    int l1 = Int32.Parse(darTmp.GetString(2));
                                    int hour1 = l1 / 60;
                                    int min1 = l1 % 60;
                                    n.m_DateLessThan = new DateTime(2008, 10, 21, hour1, min1, 0);

                                } break;
                            case 12:
                                {
                                    n.m_Field = ClassicFields.ReqOut;
                                    int l = Int32.Parse(darTmp.GetString(1));
                                    int hour = l / 60;
                                    int min = l % 60;
                                    n.m_DateGreaterThan = new DateTime(2008, 10, 21, hour, min, 0);

                                    int l1 = Int32.Parse(darTmp.GetString(2));
                                    int hour1 = l1 / 60;
                                    int min1 = l1 % 60;
                                    n.m_DateLessThan = new DateTime(2008, 10, 21, hour1, min1, 0);
                                } break;
                        }

                        a.Add(n);
                    }
                    darTmp.Close();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    cmd.Dispose();
                }
            
            }
            return a;
            }
        

            /// <summary>
            /// Issues a single delete of the Filter row with GUID g; no statement here touches
            /// FilterItem rows with that FilterGUID. A GUID with no matching row deletes nothing,
            /// and ExecuteNonQuery simply affects zero rows.
            /// </summary>
            public static void DeleteType(System.Guid g)
            {
            if (m_DataType == BaseClass.DataBaseType.SQLServer)
            {
               SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = System.Data.CommandType.Text;

            cmd.CommandText = " Delete from Filter where GUID='" + g.ToString() + "'";
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                cmd.Dispose();
            }
            
            
            
            }

            else
            {
                OracleCommand cmd = new OracleCommand("", (OracleConnection)BaseClass.GetConnection());
                cmd.CommandType = System.Data.CommandType.Text;

                // Oracle form of the same delete, with the GUID text from GetOracleString.
                cmd.CommandText = " Delete from Filter where GUID='" + BaseClass.GetOracleString(g) + "'";
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    cmd.Dispose();
                }
            
            }

            }
      }
    


        /// <summary>
        /// One condition line of a filter. Which bound fields apply depends on m_Field: text fields
        /// use m_Contain and m_NotContain, time fields use m_DateGreaterThan and m_DateLessThan,
        /// and amount fields use m_GreaterThan and m_LessThan.
        /// </summary>
        public class FilterItem
     {
       
            
            /// <summary>
            /// This default stays in place when a stored code matches no case in LoadTypeItems.
            /// </summary>
            public ClassicFields m_Field = ClassicFields.Name;
            public string m_Contain = "";

            public double m_GreaterThan;
            public double m_LessThan;

            public DateTime m_DateGreaterThan;
            public DateTime m_DateLessThan;

            public string m_NotContain = "";
            /// <summary>
            /// Loaded from the BoolAnd column, and true unless that column is 0.
            /// </summary>
            public bool And = true;

        }
      /// <summary>
      /// Inserts one FilterItem row under FilterGUID, with a fresh GUID of its own as the first
      /// value. Values are given positionally, so the table's column order must be: id, FilterGUID,
      /// number, Contain, NotContain, BoolAnd. To load back, Num must be a stored code 0 to 12 as
      /// mapped in LoadTypeItems. Time bounds must be minutes after midnight as text, and amount
      /// bounds must be text that double.Parse accepts.
      /// </summary>
      public static void SaveLine( Guid FilterGUID, int Num, string Contain, string NotContain,int booland)
       {
          if (m_DataType == BaseClass.DataBaseType.SQLServer)
          {
          SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = System.Data.CommandType.Text;
            // Contain and NotContain go in as parameters, with null turned into an empty string.
            // Num and booland are ints written directly into the text.
            cmd.CommandText = "insert into FilterItem Values('" + Guid.NewGuid().ToString() + "','" + FilterGUID.ToString() + "'," + Num.ToString() + ",@Contain,@NotContain," +booland.ToString()+ ")";
            cmd.Parameters.AddWithValue("@Contain", Contain ?? "");
            cmd.Parameters.AddWithValue("@NotContain", NotContain ?? "");
           
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                cmd.Dispose();
            }
          
          
          }
          
          else
          {
              // Oracle branch: it uses ':' parameter markers and GetOracleString for both GUIDs.
              OracleCommand cmd = new OracleCommand("", (OracleConnection)BaseClass.GetConnection());
              cmd.CommandType = System.Data.CommandType.Text;
              cmd.CommandText = "insert into FilterItem Values('" + BaseClass.GetOracleString(Guid.NewGuid()) + "','" + BaseClass.GetOracleString(FilterGUID) + "'," + Num.ToString() + ",:Contain,:NotContain," + booland.ToString() + ")";
              cmd.Parameters.AddWithValue("Contain", Contain ?? "");
              cmd.Parameters.AddWithValue("NotContain", NotContain ?? "");

              try
              {
                  cmd.ExecuteNonQuery();
              }
              catch (Exception ex)
              {
                  throw ex;
              }
              finally
              {
                  cmd.Dispose();
              }
          
          }
       
       }

      /// <summary>
      /// Inserts a Filter header with type 0, the given name and Fields; HeaderFile, the margins
      /// and orientation are not in the column list. SaveLine rows for this header must pass the
      /// same g as FilterGUID for LoadTypeItems to find them. A null Name is stored as an empty
      /// string.
      /// </summary>
      public static void SaveType(Guid g, string Name, long Fields)
       {
            // The branch test is the reverse of the other methods. Here any type other than Oracle
            // goes to SQL Server, while elsewhere any type other than SQLServer goes to Oracle.
            if (m_DataType == BaseClass.DataBaseType.Oracle)
            {
                OracleCommand cmd = new OracleCommand("", (OracleConnection)BaseClass.GetConnection());
                cmd.CommandType = System.Data.CommandType.Text;
                // 0.ToString() writes the literal type 0 into the SQL, and Fields is written as
                // its decimal text.
                cmd.CommandText = "insert into Filter (guid,type,name,fields) Values('" + BaseClass.GetOracleString(g) + "'," + 0.ToString() + ",:Name," + Fields.ToString() + ")";
                cmd.Parameters.AddWithValue("Name", Name ?? "");
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            else
            {
                SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                cmd.CommandType = System.Data.CommandType.Text;
                // SQL Server form of the same insert, with '@' parameter markers and the GUID's
                // default text form.
                cmd.CommandText = "insert into Filter (guid,type,name,fields) Values('" + g.ToString() + "'," + 0.ToString() + ",@Name," + Fields.ToString() + ")";
                cmd.Parameters.AddWithValue("@Name", Name ?? "");
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
        }
       }

    }
