/*
 * Keeps the program's session state in static fields and forwards most helpers to
 * Pub_Class.ClsPub, adding AppPath or CurUserName where the library needs them. Other classes
 * write this state: ClsCNmaster.GetDataBase sets AccNumber and AccName, and Sub_GetCurPeriod fills
 * CurYear and CurPeriod. Grid layout calls and the INI wrapper build paths from AppPath, so it
 * must be set before they run. A few members work on their own: SQL quote escaping, a bill-code
 * lookup in Gy_BillNumber, and a colour-code mapping.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Pub_Class;

//  功能: 
//   1. 多数函式輔助類別
//   2. 自動設置Grid欄位文字
// 
namespace ObriRen.ERP
{
    class ClsPub
    {
        // 設置 Grid 底色的顏色圖示   

        public static Color EditColor = Color.White;    //输入色
        public static Color ViewColor = Color.WhiteSmoke;    // 背景色
        // 全域變數

        //工作台功能	
        public static string CurUserName;                    		    // 目前登入人員
        /// <summary>
        /// Clsxt_ICSchemeMain.AddBill passes this by ref to CreateBillID, so it holds the message
        /// from that call.
        /// </summary>
        public static string sExeReturnInfo;						        // 執行傳回資訊
        /// <summary>
        /// Must be set before any INI read or grid layout call, since each builds its file path by
        /// prefixing this folder.
        /// </summary>
        public static string AppPath;	                                    //应用程序的启动路径	
        /// <summary>
        /// Set together with AccName by ClsCNmaster.GetDataBase from the part of the entry before
        /// the hyphen.
        /// </summary>
        public static string AccNumber;			    // 帐套号		
        public static string AccName;		        // 帐套名称	

        /// <summary>
        /// Filled through ref by Sub_GetCurPeriod; as a static int it is zero until then.
        /// </summary>
        public static int CurYear;							// 目前年度		
        public static int CurPeriod;						// 目前期別		
        public static int CBCurYear;						// 目前年度		
        public static int CBCurPeriod;						// 目前期別		
        public static DateTime CBCurBDate;					// 成本日期区间		
        public static DateTime CBCurEDate;					// 成本日期区间	


        #region "无数据库连接"
        // 获取服务器当前日期
        public static string GetServerDate(long iType)
        {
            // iType is passed through untouched; its meaning and the returned format belong to the
            // library.
            return Pub_Class.ClsPub.GetServerDate(iType);
        }

        /// <summary>
        /// 获取Grid位置信息
        /// </summary>
        /// <param name="oGrd">需要获得位置的Grid</param>
        /// <param name="KeyItem">需要获得的特征码</param>
        public static void GetGrid(AxVSFlex7.AxVSFlexGrid oGrd, string KeyItem)
        {
            // Restores the layout stored for KeyItem; SaveGrid passes the same AppPath, so a save
            // and a later restore refer to the same folder.
            Pub_Class.ClsPub.GetGrid(oGrd, KeyItem, AppPath);
        }

        //保存Grid
        public static void SaveGrid(AxVSFlex7.AxVSFlexGrid oGrd, string KeyItem)
        {
            Pub_Class.ClsPub.SaveGrid(oGrd, KeyItem, AppPath);
        }

        // 修正Grid
        public static void DefaultGrid(AxVSFlex7.AxVSFlexGrid oGrd)
        {
            Pub_Class.ClsPub.DefaultGrid(oGrd);
        }

        /// <summary>
        /// 获取DataGridView位置信息
        /// </summary>
        /// <param name="oGrd">需要获得位置的Grid</param>
        /// <param name="KeyItem">需要获得的特征码</param>
        public static void GetGridView(DataGridView oGrd, string KeyItem)
        {
            // Same pairing as GetGrid and SaveGrid, for a DataGridView.
            Pub_Class.ClsPub.GetGridView(oGrd, KeyItem, AppPath);
        }

        // 保存DataGridView
        public static void SaveGridView(DataGridView oGrd, string KeyItem)
        {
            Pub_Class.ClsPub.SaveGridView(oGrd, KeyItem, AppPath);
        }

        // DataGridView修正
        public static void DefaultGridView(DataGridView oGrd)
        {
            Pub_Class.ClsPub.DefaultGridView(oGrd);
        }
        #endregion
        // 判断输入的代码是否符合要求
        public bool AllowNumber(String sCode)
        {
            // Unlike the static helpers around them, the four code helpers are instance methods,
            // so callers need a ClsPub object to use them.
            return Pub_Class.ClsPub.AllowNumber(sCode);
        }
        // 获取上级编码
        public string GetParentCode(string sCode)
        {
            return Pub_Class.ClsPub.GetParentCode(sCode);
        }
        // 获取当前编号
        public string GetShortNumber(string sCode)
        {
            return Pub_Class.ClsPub.GetShortNumber(sCode);
        }
        // 获取所在层数
        public int GetLevel(string sCode)
        {
            return Pub_Class.ClsPub.GetLevel(sCode);
        }
        #region "Grid资料处理与大小比较"
        /// <summary>
        /// The conversions from here to isDate forward their argument unchanged, so null and
        /// malformed cell values come back however the library converts them.
        /// </summary>
        public static string GridToStr(Object message)
        {
            return Pub_Class.ClsPub.GridToStr(message);
        }
        public static bool GridToBool(Object message)
        {
            return Pub_Class.ClsPub.GridToBool(message);
        }
        public static long isLong(Object message)
        {
            return Pub_Class.ClsPub.isLong(message);
        }
        public static int isInt(Object message)
        {
            return Pub_Class.ClsPub.isInt(message);
        }
        public static String isStrNull(Object message)
        {
            return Pub_Class.ClsPub.isStrNull(message);
        }
        public static double isDoule(Object message)
        {
            return Pub_Class.ClsPub.isDoule(message);
        }
        /// <summary>
        /// This overload returns a string rather than a double, with n passed on to the library.
        /// </summary>
        public static String isDoule(Object message, int n)
        {
            return Pub_Class.ClsPub.isDoule(message, n);
        }
        public static String BoolToString(bool b)
        {
            return Pub_Class.ClsPub.BoolToString(b);
        }
        public static bool isBool(Object message)
        {
            return Pub_Class.ClsPub.isBool(message);
        }
        public static float isSingle(Object message)
        {
            return Pub_Class.ClsPub.isSingle(message);
        }
        public static double ChinaRound(float value, int decimals)
        {
            return Pub_Class.ClsPub.ChinaRound(value, decimals);
        }
        public static DateTime isDate(Object message)
        {
            return Pub_Class.ClsPub.isDate(message);
        }

        public static String isDate(Object message, int n)
        {
            return Pub_Class.ClsPub.isDate(message, n);
        }
        #endregion
        // SQL字符串中的单引号转义
        public static string SqlStr(string sValue)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal: it's
            // becomes it''s, and null becomes an empty string. Only quotes change, so it suits
            // string literals, not numbers placed unquoted in a statement.
            return sValue == null ? "" : sValue.Replace("'", "''");
        }
        //根据年度月度,得出对应日期
        public static string Sub_GetDateByPeriod(int sYear, int sPeriod)
        {
            return Pub_Class.ClsPub.Sub_GetDateByPeriod(sYear, sPeriod);
        }
        //根据日期得出年度月度
        public static bool Sub_GetPeriodByDate(String sDate, ref int sYear, ref int sPeriod)
        {
            return Pub_Class.ClsPub.Sub_GetPeriodByDate(sDate, ref sYear, ref sPeriod);
        }
        // 获取当前年度期别
        public static bool Sub_GetCurPeriod()
        {
            // The result lands in the static CurYear and CurPeriod through ref, so callers read
            // those fields afterwards; the bool only reports success.
            return Pub_Class.ClsPub.Sub_GetCurPeriod(ref CurYear, ref CurPeriod);
        }
        // 根据单号编码产生新编码 传入编号 传出返回信息 是否加一
        public static String CreateBillCode(String BillCode, ref String sReturn, bool Add)
        {
            return Pub_Class.ClsPub.CreateBillCode(BillCode, ref sReturn, Add);
        }
        // 取新单据号码
        public static long CreateBillID(String BillCode, ref String sReturn)
        {
            // Clsxt_ICSchemeMain.AddBill calls this with its MvarItemKey to get the HInterID of a
            // new scheme.
            return Pub_Class.ClsPub.CreateBillID(BillCode, ref sReturn);
        }
        // 写系统日志
        public static bool Security_Log(String gnsy, int LogTF, bool Msg)
        {
            // Adds CurUserName as the acting user, so it should be set first; ClsShowMod.Zxxymk
            // stops when this returns false.
            return Pub_Class.ClsPub.Security_Log(gnsy, LogTF, Msg, CurUserName);
        }
        public static bool Add_Log(String UserID, String WorkList)
        {
            // Also passes CurUserName as the acting user, alongside the explicit UserID.
            return Pub_Class.ClsPub.Add_Log(UserID, WorkList, CurUserName);
        }
        // 字符串小写变大写
        public static String StrToPsd(string Str)
        {
            return Pub_Class.ClsPub.StrToPsd(Str);
        }
        // 求(字符 - A) 表示的数值
        public static int ChrToAsc(string character)
        {
            return Pub_Class.ClsPub.ChrToAsc(character);
        }

        // 求 字符表示的编码
        public static String AscToChr(int asciiCode)
        {
            return Pub_Class.ClsPub.AscToChr(asciiCode);
        }
        // 求查询更新日期   < = False; = True; > = System;
        public static bool CheckUpdate()
        {
            return Pub_Class.ClsPub.CheckUpdate();
        }
        // 导出表格
        public static bool ExportGrid(Form oFrm)
        {
            return Pub_Class.ClsPub.ExportGrid(oFrm);
        }
        public static bool CopyGrid(Form oFrm)
        {
            return Pub_Class.ClsPub.CopyGrid(oFrm);
        }
        // 取分配比例内码
        public static int Fun_GetCol(AxVSFlex7.AxVSFlexGrid oGrd, string KeyItem)
        {
            return Pub_Class.ClsPub.Fun_GetCol(oGrd, KeyItem);
        }

        public static bool BillCode(string Str)
        {
            //获取与工程项目共通的单据编号
            ClsCN oCN = new ClsCN();
            // A new ClsCN is opened on each call, and the statement returns every column even
            // though only the row count is used.
            DataSet oDs = oCN.RunProcReturn("select * from Gy_BillNumber where BillCode='" + SqlStr(Str) + "'", "Gy_BillNumber");
            // A null DataSet and an empty result both count as not found; any matching row gives
            // true.
            if (oDs == null || oDs.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            return true;
        }
        public static Enum_Color GridToColor(Object message)
        {
            try
            {
                // A null cell converts to 0 and so yields hx_Black through case 0.
                long i = Convert.ToInt64(message);
                // Only the listed integer codes map to named members; any other number falls
                // through to hx_Black.
                switch (i)
                {
                    case 0: return Enum_Color.hx_Black;
                    case 16777215: return Enum_Color.hx_Write;
                    case 65535: return Enum_Color.hx_Yellow;
                    case 255: return Enum_Color.hx_Red;
                    case 16711680:
                        return Enum_Color.hx_Blue;
                    case 13425104:
                        return Enum_Color.hx_Control;
                    case 65280:
                        return Enum_Color.hx_Green;

                    default:
                        return Enum_Color.hx_Black;
                }

            }
            catch (Exception)
            {
                // Values Convert.ToInt64 cannot handle, such as non-numeric text, also give
                // hx_Black instead of an exception.
                return Enum_Color.hx_Black;
            }     
        }

        public static string Get_GetDeptRelation(bool lst)
        {
            // lst is ignored; the result is always an empty string.
            return "";//默认在使用的地方限定业务状态
        }

        public static string Get_GetGroupRelation(bool lst)
        {
            return "";//默认在使用的地方限定业务状态
        }
    }
}
