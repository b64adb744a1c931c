/*
 * Connects to the master database of the server named in the Erp section of HXErp.ini, and
 * resolves an account entry to the database name stored for it.
 */
using System;
using System.Data;
using Pub_Class;

namespace ObriRen.ERP
{
    class ClsCNmaster: ClsSqlHelper
    {
        public ClsCNmaster()
        {
            ClsIni oIni = new ClsIni();
            sServer = oIni.ReadIni("Erp", "Server", "HXErp.ini");
            sDataBase = "master";
            sUser = oIni.ReadIni("Erp", "UserName", "HXErp.ini");
            sPassword = oIni.ReadIni("Erp", "PassWord", "HXErp.ini");
        }

        /// <summary>
        /// sItem must look like number-name: for example 001-Main sets AccNumber to 001 and AccName
        /// to Main, then looks up number 001. Without a hyphen sParts[1] throws. The globals are
        /// set before the query, and an unknown number returns an empty string.
        /// </summary>
        public string GetDataBase(string sItem)
        {
            ClsCNmaster oCn = new ClsCNmaster();

            string[] sParts = sItem.Split('-');
            ClsPub.AccNumber = sParts[0];
            ClsPub.AccName = sParts[1];
            DataSet oDs = oCn.RunProcReturn("select databasesname from hdsystem_databases where number='" + ClsPub.SqlStr(sParts[0]) + "'", "hdsystem_databases");
            if (oDs.Tables[0].Rows.Count > 0)
                return oDs.Tables[0].Rows[0]["databasesname"].ToString();
            else
                return "";
        }

    }
}
