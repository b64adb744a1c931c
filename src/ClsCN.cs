/*
 * Exposes the shared SQL helper base unchanged, keeping its default connection settings.
 */
using System.Data.SqlClient;
//数据中心基类
namespace ObriRen.ERP
{
    class ClsCN : Pub_Class.ClsSqlHelper
    {
        public ClsCN()
        {
            
        }  
    }
}
