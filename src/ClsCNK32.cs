/*
 * Builds a SQL helper whose server, database, user and password come from the K32Erp section of
 * HXErp.ini, found through the ClsPub.AppPath folder.
 */
using Pub_Class;

namespace ObriRen.ERP
{
    class ClsCNK32 : ClsSqlHelper
    {
        public ClsCNK32()
        {
            ClsIni oIni = new ClsIni();
            sServer = oIni.ReadIni("K32Erp", "Server", "HXErp.ini");
            sDataBase = oIni.ReadIni("K32Erp", "DataBase", "HXErp.ini");
            sUser = oIni.ReadIni("K32Erp", "UserName", "HXErp.ini");
            sPassword = oIni.ReadIni("K32Erp", "PassWord", "HXErp.ini");
        }
    }
}
