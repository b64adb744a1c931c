// Working replacement for the maker's shared library Pub_Class: the helpers this module calls.
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using AxVSFlex7;

namespace Pub_Class
{
    public class ClsPub
    {
        /// <summary>The width that grids start from and are reset to.</summary>
        private const int DefaultWidth = 100;

        #region "无数据库连接"
        /// <summary>The machine's date as yyyy-MM-dd (iType 0), else with the time.</summary>
        public static string GetServerDate(long iType)
        {
            return DateFormat(DateTime.Now, iType);
        }

        private static string DateFormat(DateTime d, long iType)
        {
            return d.ToString(iType == 0 ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        // Column layouts are kept in Grid.ini in sPath: a section per grid, a width per column.
        private static string GridIni(string sPath)
        {
            return Path.Combine(sPath, "Grid.ini");
        }

        public static void GetGrid(AxVSFlexGrid oGrd, string KeyItem, string sPath)
        {
            for (int i = 0; i < oGrd.Cols; i++)
            {
                int iWidth = isInt(ClsIni.ReadIni(KeyItem, i.ToString(), GridIni(sPath)));
                if (iWidth > 0)
                    oGrd.set_ColWidth(i, iWidth);
            }
        }

        public static void SaveGrid(AxVSFlexGrid oGrd, string KeyItem, string sPath)
        {
            for (int i = 0; i < oGrd.Cols; i++)
                ClsIni.WriteIni(KeyItem, i.ToString(), oGrd.get_ColWidth(i).ToString(), GridIni(sPath));
        }

        public static void DefaultGrid(AxVSFlexGrid oGrd)
        {
            for (int i = 0; i < oGrd.Cols; i++)
                oGrd.set_ColWidth(i, DefaultWidth);
        }

        public static void GetGridView(DataGridView oGrd, string KeyItem, string sPath)
        {
            foreach (DataGridViewColumn oCol in oGrd.Columns)
            {
                int iWidth = isInt(ClsIni.ReadIni(KeyItem, oCol.Name, GridIni(sPath)));
                if (iWidth > 0)
                    oCol.Width = iWidth;
            }
        }

        public static void SaveGridView(DataGridView oGrd, string KeyItem, string sPath)
        {
            foreach (DataGridViewColumn oCol in oGrd.Columns)
                ClsIni.WriteIni(KeyItem, oCol.Name, oCol.Width.ToString(), GridIni(sPath));
        }

        public static void DefaultGridView(DataGridView oGrd)
        {
            foreach (DataGridViewColumn oCol in oGrd.Columns)
                oCol.Width = DefaultWidth;
        }
        #endregion

        #region 编码
        /// <summary>A dot-separated code with no empty part, blank or quote.</summary>
        public static bool AllowNumber(string sCode)
        {
            if (string.IsNullOrEmpty(sCode) || sCode.IndexOf('\'') >= 0 || sCode.IndexOf('"') >= 0)
                return false;
            foreach (string sPart in sCode.Split('.'))
            {
                if (sPart == "")
                    return false;
            }
            foreach (char c in sCode)
            {
                if (char.IsWhiteSpace(c))
                    return false;
            }
            return true;
        }

        public static string GetParentCode(string sCode)
        {
            int i = sCode.LastIndexOf('.');
            return i < 0 ? "" : sCode.Substring(0, i);
        }

        public static string GetShortNumber(string sCode)
        {
            return sCode.Substring(sCode.LastIndexOf('.') + 1);
        }

        public static int GetLevel(string sCode)
        {
            return sCode == "" ? 0 : sCode.Split('.').Length;
        }
        #endregion

        #region "Grid资料处理与大小比较"
        // Null, DBNull or text that does not convert gives the type's empty value.
        public static string GridToStr(object message)
        {
            return isStrNull(message);
        }

        public static bool GridToBool(object message)
        {
            return isBool(message);
        }

        public static long isLong(object message)
        {
            try { return Convert.ToInt64(message); }
            catch (Exception) { return 0; }
        }

        public static int isInt(object message)
        {
            try { return Convert.ToInt32(message); }
            catch (Exception) { return 0; }
        }

        public static string isStrNull(object message)
        {
            return message == null || message is DBNull ? "" : message.ToString();
        }

        public static double isDoule(object message)
        {
            try { return Convert.ToDouble(message); }
            catch (Exception) { return 0; }
        }

        public static string isDoule(object message, int n)
        {
            return isDoule(message).ToString("F" + n);
        }

        public static string BoolToString(bool b)
        {
            return b ? "1" : "0";
        }

        /// <summary>True for true, "true", and any number other than 0, "1" among them.</summary>
        public static bool isBool(object message)
        {
            if (message is bool)
                return (bool)message;
            if (isStrNull(message).Trim().ToLower() == "true")
                return true;
            return isDoule(message) != 0;
        }

        public static float isSingle(object message)
        {
            try { return Convert.ToSingle(message); }
            catch (Exception) { return 0; }
        }

        /// <summary>Rounds half away from zero.</summary>
        public static double ChinaRound(float value, int decimals)
        {
            return (double)Math.Round((decimal)value, decimals, MidpointRounding.AwayFromZero);
        }

        public static DateTime isDate(object message)
        {
            try { return Convert.ToDateTime(message); }
            catch (Exception) { return DateTime.MinValue; }
        }

        public static string isDate(object message, int n)
        {
            return DateFormat(isDate(message), n);
        }
        #endregion

        #region 期间
        // A period is a calendar month.
        public static string Sub_GetDateByPeriod(int sYear, int sPeriod)
        {
            return new DateTime(sYear, sPeriod, 1).ToString("yyyy-MM-dd");
        }

        public static bool Sub_GetPeriodByDate(string sDate, ref int sYear, ref int sPeriod)
        {
            DateTime d;
            if (!DateTime.TryParse(sDate, out d))
                return false;
            sYear = d.Year;
            sPeriod = d.Month;
            return true;
        }

        public static bool Sub_GetCurPeriod(ref int CurYear, ref int CurPeriod)
        {
            CurYear = DateTime.Today.Year;
            CurPeriod = DateTime.Today.Month;
            return true;
        }
        #endregion

        #region 单据编号
        // The Gy_BillNumber row that sSql reads or advances for BillCode; null, with the reason in
        // sReturn, when the code has none.
        private static DataRow BillNumberRow(string sSql, string BillCode, ref string sReturn)
        {
            DataSet oDs = new ClsSqlHelper().RunProcReturn(sSql, "Gy_BillNumber", BillCode);
            if (oDs == null || oDs.Tables[0].Rows.Count == 0)
            {
                sReturn = "单据类型" + BillCode + "不存在！";
                return null;
            }
            sReturn = "";
            return oDs.Tables[0].Rows[0];
        }

        /// <summary>
        /// The next bill number of BillCode: the prefix, then the number padded to its width. The
        /// advanced number is stored only when Add is true.
        /// </summary>
        public static string CreateBillCode(string BillCode, ref string sReturn, bool Add)
        {
            DataRow oRow = BillNumberRow(Add
                ? "update Gy_BillNumber set BillNumber=BillNumber+1 where BillCode=@p0 returning Prefix,BillNumber,NumberLength"
                : "select Prefix,BillNumber+1 as BillNumber,NumberLength from Gy_BillNumber where BillCode=@p0", BillCode, ref sReturn);
            if (oRow == null)
                return "";
            return isStrNull(oRow["Prefix"]).Trim() + isLong(oRow["BillNumber"]).ToString().PadLeft(isInt(oRow["NumberLength"]), '0');
        }

        /// <summary>The next internal id of BillCode, advanced in the same statement.</summary>
        public static long CreateBillID(string BillCode, ref string sReturn)
        {
            DataRow oRow = BillNumberRow("update Gy_BillNumber set BillID=BillID+1 where BillCode=@p0 returning BillID", BillCode, ref sReturn);
            return oRow == null ? 0 : isLong(oRow["BillID"]);
        }
        #endregion

        #region 权限与日志
        /// <summary>
        /// True when CurUserName holds the function keyed gnsy, himself or through one of his
        /// groups. LogTF 1 logs the attempt; Msg tells a refused user so.
        /// </summary>
        public static bool Security_Log(string gnsy, int LogTF, bool Msg, string CurUserName)
        {
            DataSet oDs = new ClsSqlHelper().RunProcReturn("select a.id from Xt_Xtgnb a where a.gnsy=@p0 and (a.id in (select HItemID from Xt_CzyQuanX where Czybm=@p1 and useflag=1)"
                + " or a.id in (select q.HItemID from Xt_GroupQuanX q, System_UserGroupInfo g where q.HGroupID=g.GroupID and g.UserID=@p1 and q.useflag=1))", "Xt_Xtgnb", gnsy, CurUserName);
            bool bAllow = oDs != null && oDs.Tables[0].Rows.Count > 0;
            if (LogTF == 1)
                Add_Log(CurUserName, gnsy + (bAllow ? "" : " 无权限"), CurUserName);
            if (!bAllow && Msg)
                MessageBox.Show("您没有此功能的权限！", "提示");
            return bAllow;
        }

        public static bool Add_Log(string UserID, string WorkList, string CurUserName)
        {
            try
            {
                new ClsSqlHelper().RunProc("insert into Xt_SystemLog (HUserID,HWorkList,HOperator,HDate) values (@p0,@p1,@p2,@p3)", UserID, WorkList, CurUserName, DateTime.Now);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        /// <summary>The stored form of a password: its SHA-256 digest in upper-case hex.</summary>
        public static string StrToPsd(string Str)
        {
            using (SHA256 oSha = SHA256.Create())
            {
                return BitConverter.ToString(oSha.ComputeHash(Encoding.UTF8.GetBytes(Str ?? ""))).Replace("-", "");
            }
        }

        public static int ChrToAsc(string character)
        {
            return character[0] - 'A';
        }

        public static string AscToChr(int asciiCode)
        {
            return ((char)('A' + asciiCode)).ToString();
        }

        /// <summary>
        /// Compares the program file's date with the update date in Xt_SystemUpdate: older gives
        /// false; newer becomes the system's date.
        /// </summary>
        public static bool CheckUpdate()
        {
            Assembly oExe = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();
            DateTime dFile = File.GetLastWriteTime(oExe.Location).Date;
            ClsSqlHelper oCn = new ClsSqlHelper();
            DataSet oDs = oCn.RunProcReturn("select max(HUpdateDate) from Xt_SystemUpdate", "Xt_SystemUpdate");
            DateTime dSystem = oDs == null ? DateTime.MinValue : isDate(oDs.Tables[0].Rows[0][0]).Date;
            if (dFile < dSystem)
                return false;
            if (dFile > dSystem)
            {
                oCn.RunProc("delete from Xt_SystemUpdate");
                oCn.RunProc("insert into Xt_SystemUpdate (HUpdateDate) values (@p0)", dFile);
            }
            return true;
        }

        #region 导出
        private static DataGridView FindGrid(Control oCtl)
        {
            foreach (Control oChild in oCtl.Controls)
            {
                DataGridView oGrd = oChild as DataGridView ?? FindGrid(oChild);
                if (oGrd != null)
                    return oGrd;
            }
            return null;
        }

        // The visible columns of the filled rows, header row first, tab-separated; null when the form
        // has no grid.
        private static string GridText(Form oFrm)
        {
            DataGridView oGrd = FindGrid(oFrm);
            if (oGrd == null)
                return null;
            StringBuilder sb = new StringBuilder();
            for (int i = -1; i < oGrd.Rows.Count; i++)
            {
                if (i >= 0 && oGrd.Rows[i].IsNewRow)
                    continue;
                string sTab = "";
                foreach (DataGridViewColumn oCol in oGrd.Columns)
                {
                    if (!oCol.Visible)
                        continue;
                    sb.Append(sTab).Append(i < 0 ? oCol.HeaderText : GridToStr(oGrd.Rows[i].Cells[oCol.Index].Value));
                    sTab = "\t";
                }
                sb.AppendLine();
            }
            return sb.ToString();
        }

        public static bool ExportGrid(Form oFrm)
        {
            string sText = GridText(oFrm);
            if (sText == null)
                return false;
            using (SaveFileDialog oDlg = new SaveFileDialog())
            {
                oDlg.Filter = "文本文件(*.txt)|*.txt";
                if (oDlg.ShowDialog(oFrm) != DialogResult.OK)
                    return false;
                File.WriteAllText(oDlg.FileName, sText, Encoding.UTF8);
            }
            return true;
        }

        public static bool CopyGrid(Form oFrm)
        {
            string sText = GridText(oFrm);
            if (sText == null)
                return false;
            Clipboard.SetText(sText);
            return true;
        }
        #endregion

        /// <summary>The column whose header text is KeyItem, ignoring case and outer blanks; else 0.</summary>
        public static int Fun_GetCol(AxVSFlexGrid oGrd, string KeyItem)
        {
            for (int i = 0; i < oGrd.Cols; i++)
            {
                if (oGrd.get_TextMatrix(0, i).Trim().ToUpper() == KeyItem.Trim().ToUpper())
                    return i;
            }
            return 0;
        }
    }
}
