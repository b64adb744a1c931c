// Working replacement for the maker's shared library Pub_Class: the members this module calls.
// PostgreSQL, through Npgsql, stands in for SQL Server.
using System;
using System.Data;
using System.IO;
using Npgsql;

namespace Pub_Class
{
    /// <summary>
    /// Runs SQL on the server and database in its fields, which default to the Erp section of
    /// HXErp.ini in the program's folder. Between BeginTran and Commit or RollBack every call runs
    /// in that one transaction. Values passed after the SQL are bound as @p0, @p1, ...
    /// </summary>
    public class ClsSqlHelper
    {
        public string sServer;
        public string sDataBase;
        public string sUser;
        public string sPassword;

        private NpgsqlConnection oTranConn;
        private NpgsqlTransaction oTran;

        public ClsSqlHelper()
        {
            string sIni = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HXErp.ini");
            sServer = ClsIni.ReadIni("Erp", "Server", sIni);
            sDataBase = ClsIni.ReadIni("Erp", "DataBase", sIni);
            sUser = ClsIni.ReadIni("Erp", "UserName", sIni);
            sPassword = ClsIni.ReadIni("Erp", "PassWord", sIni);
        }

        private NpgsqlConnection Open()
        {
            NpgsqlConnectionStringBuilder oBuilder = new NpgsqlConnectionStringBuilder();
            oBuilder.Host = sServer;
            oBuilder.Database = sDataBase;
            oBuilder.Username = sUser;
            oBuilder.Password = sPassword;
            NpgsqlConnection oConn = new NpgsqlConnection(oBuilder.ConnectionString);
            oConn.Open();
            return oConn;
        }

        private T Run<T>(string sSql, object[] values, Func<NpgsqlCommand, T> oWork)
        {
            NpgsqlConnection oConn = oTran != null ? oTranConn : Open();
            try
            {
                using (NpgsqlCommand oCmd = new NpgsqlCommand(sSql, oConn, oTran))
                {
                    for (int i = 0; i < values.Length; i++)
                        oCmd.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
                    return oWork(oCmd);
                }
            }
            finally
            {
                if (oTran == null)
                    oConn.Dispose();
            }
        }

        /// <summary>
        /// Runs a statement and gives the number of rows it touched. A failure throws.
        /// </summary>
        public int RunProc(string sSql, params object[] values)
        {
            return Run(sSql, values, oCmd => oCmd.ExecuteNonQuery());
        }

        /// <summary>
        /// Gives the rows in a table named sTable, or null when the query fails.
        /// </summary>
        public DataSet RunProcReturn(string sSql, string sTable, params object[] values)
        {
            string sReturn = "";
            return RunProcReturn(sSql, sTable, ref sReturn, values);
        }

        public DataSet RunProcReturn(string sSql, string sTable, ref string sReturn)
        {
            return RunProcReturn(sSql, sTable, ref sReturn, new object[0]);
        }

        private DataSet RunProcReturn(string sSql, string sTable, ref string sReturn, object[] values)
        {
            try
            {
                return Run(sSql, values, oCmd =>
                {
                    DataSet oDs = new DataSet();
                    new NpgsqlDataAdapter(oCmd).Fill(oDs, sTable);
                    return oDs;
                });
            }
            catch (Exception e)
            {
                sReturn = e.Message;
                return null;
            }
        }

        public void BeginTran()
        {
            oTranConn = Open();
            oTran = oTranConn.BeginTransaction();
        }

        public void Commit()
        {
            oTran.Commit();
            EndTran();
        }

        public void RollBack()
        {
            if (oTran == null)
                return;
            oTran.Rollback();
            EndTran();
        }

        private void EndTran()
        {
            oTran.Dispose();
            oTran = null;
            oTranConn.Dispose();
            oTranConn = null;
        }
    }
}
