/*
 * Gives the program its own name for the shared totals-row grid class.
 */
using System.Windows.Forms;
using AxVSFlex7;

namespace ObriRen.ERP
{
    class ClsGridSum : Pub_Class.ClsGridSum        // 合计栏类
    {
         
        public ClsGridSum()
        {
           
        }
        
        
 
    }
}
