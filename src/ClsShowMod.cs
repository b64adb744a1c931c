/*
 * Checks access through ClsPub.Security_Log and returns early when it fails, then branches on the
 * first two characters of the trimmed gnbm; a gnbm shorter than two characters makes Substring
 * throw.
 */
using System;
using Pub_Class;
using System.Windows.Forms;
namespace ObriRen.ERP
{
    class ClsShowMod
    {
        //业务查询
        public void Zxxymk(string gnsy, string gnbm, Form oMain)
        {
            if (!ClsPub.Security_Log(gnsy.Trim(), 1, true))
                return;
            switch (gnbm.Trim().Substring(0, 2))
            {
                case "01": //是报表应用
                    break;
                case "02": //制单查询
                    break;
                case "03": //清单查询
                    break;
            }

        }
    }
}
