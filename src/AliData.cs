/*
 * Gives static access to a local OLE DB data file in the program's startup folder. Each method
 * opens its own connection from AccessStr, runs one statement and then closes it, so calls share
 * no connection or transaction. Single-value lookups return the first column of the first row as
 * text, or an empty string when no row matches. Table queries fill a DataSet and return its first
 * table. Plain values are bound as positional ? parameters, while table names, column names and
 * IN-lists are spliced into the SQL text exactly as given.
 */
using System;
using System.Linq;
using System.Data.OleDb;
using System.Data;

namespace ImgDownMethod
{
    public class AliData
    {
        /// <summary>
        /// Looks up a colour ID by its text, and filters on color_main only when that argument is
        /// not the string "0". For example, GetColorID("red") binds one parameter, while
        /// GetColorID("red", "2") appends " and color_main=?" and binds a second one.
        /// </summary>
        public static string GetColorID(string colorstr, string color_main = "0")
        {
            string SQLstr2 = "";
            if (color_main != "0")
                SQLstr2 = " and color_main=?";
            OleDbConnection myConn = new OleDbConnection(AccessStr);
            myConn.Open();
            string s1 = "select top 1 tb_color_id from Colors where color_str=?" + SQLstr2;
            OleDbCommand myCmd = new OleDbCommand(s1, myConn);
            // OLE DB binds ? placeholders by position, not by name, so color_str must be added
            // before color_main to match their order in s1.
            myCmd.Parameters.AddWithValue("@color_str", colorstr ?? "");
            if (color_main != "0")
                myCmd.Parameters.AddWithValue("@color_main", color_main ?? "");
            object ret = myCmd.ExecuteScalar();
            myConn.Close(); myCmd.Dispose();
            // ExecuteScalar gives null when no row matches, and that case becomes an empty string.
            if (ret != null)
            {
                return ret.ToString();
            }
            return "";
        }

        /// <summary>
        /// Returns the ID of every colour whose text is outside instr, optionally limited to one
        /// color_main. instr goes verbatim inside NOT IN (...), so the caller must pass a ready SQL
        /// list with its own quotes and commas, such as 'red','blue'.
        /// </summary>
        public static DataTable GetAllcolor(string instr, string color_main = "0")
        {
            string SQLstr2 = "";
            if (color_main != "0")
                SQLstr2 = " and color_main=?";
            OleDbConnection myConn = new OleDbConnection(AccessStr);
            myConn.Open();
            string s1 = "select  tb_color_id from Colors where color_str not in (" + instr + ")"+ SQLstr2;
            OleDbDataAdapter objOleDbDataAdapter = new OleDbDataAdapter(s1, myConn);
            if (color_main != "0")
                objOleDbDataAdapter.SelectCommand.Parameters.AddWithValue("@color_main", color_main ?? "");
            DataSet ds = new DataSet();
            objOleDbDataAdapter.Fill(ds);
            myConn.Close();
            objOleDbDataAdapter.Dispose();
            if (ds != null)
                return ds.Tables[0];
            else
                return null;
        }

        /// <summary>
        /// Built once from the startup directory when the class is first used, so the data file
        /// must sit there.
        /// </summary>
        public static string AccessStr = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + ClassLibrary._Appinfo.StartupPath + "\\Taobao.dat;";

        public static DataTable Getdata(string tabelstr)
        {
            OleDbConnection myConn = new OleDbConnection(AccessStr);
            myConn.Open();
            string s1 = string.Format("select * from {0}", tabelstr);
            OleDbDataAdapter objOleDbDataAdapter = new OleDbDataAdapter(s1, myConn);
            DataSet ds = new DataSet();
            objOleDbDataAdapter.Fill(ds);
            myConn.Close();
            objOleDbDataAdapter.Dispose();
            if (ds != null)
                return ds.Tables[0];
            else
                return null;
        }

        /// <summary>
        /// Column name and value are both spliced into the text, so a text key must arrive already
        /// quoted. Returns true only when at least one row was removed; any exception, including a
        /// failure to open, is swallowed and returns false.
        /// </summary>
        public static bool DelData(string Tablestr,string OnlyIDstr,string onlyValue)
        {
            OleDbConnection myConn = new OleDbConnection(AccessStr);
            try
            {
                myConn.Open();
                OleDbCommand cmd = new OleDbCommand(string.Format("delete from {0} where {1}={2}", Tablestr,OnlyIDstr, onlyValue), myConn);
                int rowid = cmd.ExecuteNonQuery();
                myConn.Close();
                cmd.Dispose();
                if (rowid > 0)
                    return true;
                return false;
            }
            catch 
            {
                myConn.Close();
                return false;
            }
          
        }
        public static string GetSite(string s_str)
        {
            OleDbConnection myConn = new OleDbConnection(AccessStr);
            myConn.Open();
            string s1 = "select top 1 s_id from Site where s_str=?";
            OleDbCommand cmd = new OleDbCommand(s1, myConn);
            cmd.Parameters.AddWithValue("@s_str", s_str ?? "");
            object ret = cmd.ExecuteScalar();
            myConn.Close();
            cmd.Dispose();
            if (ret != null)
                return ret.ToString();
            else
                return "";
        }
        /// <summary>
        /// Returns the IDs of sites under attribute a_id whose s_str is not in the spliced list
        /// instr.
        /// </summary>
        public static DataTable GetAllSiteWhere_aID(string a_id, string instr)
        {
            // A blank or null a_id becomes "0", so the bound parameter always has a value.
            if (string.IsNullOrWhiteSpace(a_id))
                a_id = "0";
            OleDbConnection myConn = new OleDbConnection(AccessStr);
            myConn.Open();
            string s1 = "select  s_id from Site where s_a_id=? and s_str not in (" + instr + ")";
            OleDbDataAdapter objOleDbDataAdapter = new OleDbDataAdapter(s1, myConn);
            objOleDbDataAdapter.SelectCommand.Parameters.AddWithValue("@s_a_id", a_id);
            DataSet ds = new DataSet();
            objOleDbDataAdapter.Fill(ds);
            myConn.Close();
            objOleDbDataAdapter.Dispose();
            if (ds != null)
                return ds.Tables[0];
            else
                return null;
        }
        public static string GetAttrBycolor_main(string aid)
        {
            OleDbConnection myConn = new OleDbConnection(AccessStr);
            myConn.Open();
            string s1 = "select top 1 a_color_main from Attribute where a_id=?";
            OleDbCommand cmd = new OleDbCommand(s1, myConn);
            cmd.Parameters.AddWithValue("@a_id", aid ?? "");
            object ret = cmd.ExecuteScalar();
            myConn.Close();
            cmd.Dispose();
            if (ret != null)
                return ret.ToString();
            else
                return "";
        }
        /// <summary>
        /// Runs any complete non-query statement; the finally block closes the connection even when
        /// execution throws, and the exception still reaches the caller.
        /// </summary>
        public static void InsertData(string SQLstr)
        {
            OleDbConnection myConn = new OleDbConnection(AccessStr);
            myConn.Open();
            OleDbCommand cmd = new OleDbCommand(SQLstr, myConn);
            try
            {
                cmd.ExecuteNonQuery();
            }
            finally
            {
                myConn.Close();
                cmd.Dispose();
            }
        }
        /// <summary>
        /// Wraps the value in wildcards on both sides, so this matches the first ali_id that
        /// contains catid_dcatid anywhere; the table comes back empty when nothing matches.
        /// </summary>
        public static DataTable GetClassListDatatable(string catid_dcatid)
        {
            OleDbConnection myConn = new OleDbConnection(AccessStr);
            myConn.Open();
            string s1 = "select top 1 * from ClassList where ali_id like ?";
            OleDbDataAdapter objOleDbDataAdapter = new OleDbDataAdapter(s1, myConn);
            objOleDbDataAdapter.SelectCommand.Parameters.AddWithValue("@ali_id", "%" + catid_dcatid + "%");
            DataSet ds = new DataSet();
            objOleDbDataAdapter.Fill(ds);
            myConn.Close();
            objOleDbDataAdapter.Dispose();
            if (ds != null)
                return ds.Tables[0] ;
            else
                return null;
        }
      
    }
}
