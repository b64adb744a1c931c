/*
 * Starts the program from its command line. The first argument picks one of three forms. When
 * there are two or more arguments, the last one is the key that form opens on. The DataBase value
 * of the Erp section of HXErp.ini is handed to each form. Any other first argument, or none,
 * prints the usage line and ends without opening a window.
 */
using System;
using System.Windows.Forms;

namespace ObriRen.ERP
{
    /// <summary>
    /// Opens the screen that the arguments name, with the fields its caller fills:
    /// UserNew [Czybm], UserGroup [GroupID], Authorization 用户 Czybm, Authorization 用户组 GroupID.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            ClsPub.AppPath = Application.StartupPath;
            string sDataBase = new ClsIni().ReadIni("Erp", "DataBase", "HXErp.ini");
            // With one argument sKey stays null, so UserNew and UserGroup open in add mode, while
            // "UserGroup 12" gives sKey "12" and modify mode. For "Authorization 用户" alone, sKey
            // is "用户", the same text as sDisplay.
            string sKey = args.Length > 1 ? args[args.Length - 1] : null;
            Form oForm;
            switch (args.Length > 0 ? args[0] : "")
            {
                case "UserNew":
                    Xt_UserNew oUser = new Xt_UserNew();
                    oUser.InputMode = sKey == null ? Enum_InputMode.InputMode_AddNew : Enum_InputMode.InputMode_Modify;
                    oUser.Czybm = sKey;
                    oUser.sDataBase = sDataBase;
                    oForm = oUser;
                    break;
                case "UserGroup":
                    Xt_UserGroup oGroup = new Xt_UserGroup();
                    oGroup.InputMode = sKey == null ? Enum_InputMode.InputMode_AddNew : Enum_InputMode.InputMode_Modify;
                    oGroup.HGroupID = ClsPub.isLong(sKey);
                    oGroup.sDataBase = sDataBase;
                    oForm = oGroup;
                    break;
                case "Authorization":
                    Xt_Authorization_Del oRight = new Xt_Authorization_Del();
                    oRight.sDisplay = args.Length > 1 ? args[1] : "";
                    oRight.czybm = sKey;
                    oRight.HGroupID = ClsPub.isLong(sKey);
                    oRight.sDataBase = sDataBase;
                    oForm = oRight;
                    break;
                default:
                    Console.Error.WriteLine("usage: ObriRen.ERP.exe UserNew [Czybm] | UserGroup [GroupID] | Authorization 用户|用户组 Czybm|GroupID");
                    return;
            }
            // Only reached after a case has set oForm; the default case returns before here.
            Application.Run(oForm);
        }
    }
}
