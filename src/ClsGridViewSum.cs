/*
 * Public alias of the shared DataGridView totals-row class, adding nothing.
 */
using System.Windows.Forms;

namespace ObriRen.ERP
{
    public class ClsGridViewSum : Pub_Class.ClsGridViewSum        // 合计栏类
    {

        public ClsGridViewSum()
        {

        }



    }
}
