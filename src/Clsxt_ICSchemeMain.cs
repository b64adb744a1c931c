/*
 * Loads and saves a filter scheme: one header row in xt_ICSchemeMain and key and value rows in
 * xt_ICSchemeSub, linked by HInterID. Callers fill the public header fields and DetailColl and
 * then call AddBill or ModifyBill; ShowBill and ShowDefault work the other way, refilling the same
 * fields and list from the database. Each write runs between BeginTran and Commit on the
 * instance's single ClsCN, calling RollBack on any exception and reporting the outcome text
 * through sReturn. MvarItemKey is stored as HBillType, scopes the name check and is used to number
 * new schemes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Windows.Forms;
using Pub_Class;

namespace ObriRen.ERP
{
    public class Clsxt_ICSchemeMain
    {
        /// <summary>
        /// Bill-type key: inserted as HBillType, passed to CreateBillID for new IDs, and used to
        /// limit the duplicate-name search.
        /// </summary>
        private string mvarItemKey;	
        private string mvarReportTitle;	// 單據名稱

        /// <summary>
        /// Key joining header and detail rows; AddBill, ShowBill and ShowDefault set it.
        /// </summary>
        public long HInterID;
        public string HName;
        public string HUserCode;
        public string HBillName;
        public string HBillType;
        /// <summary>
        /// Inserts store 0 whatever this holds, and both load methods reset it to false rather than
        /// reading the column.
        /// </summary>
        public bool HStopflag;

        /// <summary>
        /// Detail rows written by AddBill and ModifyBill in list order; each show method clears it
        /// before refilling.
        /// </summary>
        public List<Clsxt_ICSchemeSub> DetailColl = new List<Clsxt_ICSchemeSub>();
        /// <summary>
        /// Every statement of a save goes through this one object between its BeginTran and Commit
        /// or RollBack.
        /// </summary>
        ClsCN oCn = new ClsCN();

        public Clsxt_ICSchemeMain()	// Class 初始化
        {
            // With these defaults, every scheme saved by a new instance gets HBillType 0001 unless
            // the caller changes MvarItemKey.
            mvarItemKey = "0001";
            mvarReportTitle = "过滤方案";
        }

        public string MvarItemKey		// 單據序號
        {
            get { return mvarItemKey; }
            set { mvarItemKey = value; }
        }
        public string MvarReportTitle	// 單據名稱
        {
            get { return mvarReportTitle; }
            set { mvarReportTitle = value; }
        }

        ~Clsxt_ICSchemeMain()	// Class 終結化
        {
            // Only drops the list reference; nothing on oCn is closed here.
            DetailColl = null;
        }

        public void DeleteBillSub(long lngBillKey) //删除单据子表
        {
            // Runs in a transaction only when the caller has started one, as DeleteBill and
            // ModifyBill do.
            oCn.RunProc("Delete From xt_ICSchemeSub where HInterID=" + lngBillKey);
        }

        public void DeleteBillMain(long lngBillKey) //删除单据主表
        {
            oCn.RunProc("Delete From xt_ICSchemeMain where HInterID=" + lngBillKey);
        }

        /// <summary>
        /// Detail rows are deleted before the header; an exception in either step leads to RollBack
        /// and a false result with the error text.
        /// </summary>
        public bool DeleteBill(long lngBillKey, ref string sReturn)  // 刪除單據
        {
            try
            {
                oCn.BeginTran();
                //判断是否可删除
                DeleteRelation(ref sReturn, lngBillKey);
                //删除单据子表
                DeleteBillSub(lngBillKey);
                //删除单据主表
                DeleteBillMain(lngBillKey);
                // Replaces whatever DeleteRelation left in sReturn.
                sReturn = "删除成功！";
                oCn.Commit();
                return true;
            }
            catch (Exception e)
            {
                sReturn = e.Message;
                oCn.RollBack();
                return false;
            }
        }

        /// <summary>
        /// Returns true only when another scheme of the same bill type already uses the name. A
        /// query failure also returns false, with the exception message in sReturn.
        /// </summary>
        public bool IsExistBillNo(ref string sReturn, string sBillNo, Enum_BillStatus oBillStatus, long lngBillKey) // 檢查單號是否重覆  
        {
            try
            {
                //新增单据时
                string sSql = "";
                if (oBillStatus == Enum_BillStatus.BillStatus_AddNew)
                {
                    // For example, MvarItemKey 0001 and name Stock match rows whose hbilltype is
                    // 0001 and HName is Stock.
                    sSql = "Select HInterID from xt_ICSchemeMain where hbilltype='" + ClsPub.SqlStr(MvarItemKey) + "'and HName ='" + ClsPub.SqlStr(sBillNo) + "'";
                }
                //修改单据时
                else
                {
                    // When editing, the scheme's own HInterID is excluded, so keeping its current
                    // name is not counted as a clash.
                    sSql = "Select HInterID from xt_ICSchemeMain where hbilltype='" + ClsPub.SqlStr(MvarItemKey) + "'and HName ='" + ClsPub.SqlStr(sBillNo) + "' and HInterID<>" + lngBillKey;
                }

                DataSet oDs = oCn.RunProcReturn(sSql, "xt_ICSchemeMain");
                if (oDs.Tables[0].Rows.Count != 0)
                {
                    sReturn = "名称重复";
                    return true;
                }
                else
                    sReturn = "未重复";
                return false;
            }
            catch (Exception e)
            {
                sReturn = e.Message;
                return false;
            }
        } 

        /// <summary>
        /// Details are replaced as a whole: the old rows for the key are deleted and DetailColl is
        /// inserted again, so entries removed from the list are gone afterwards. HStopflag is not
        /// updated.
        /// </summary>
        public bool ModifyBill(long lngBillKey, ref string sReturn)  // 修改單據
        {
            try
            {
                // 啟動異常處理交易
                oCn.BeginTran();
                // 修改主檔
                oCn.RunProc("UpDate xt_ICSchemeMain set   HName='" + ClsPub.SqlStr(HName)
                    + "',HUserCode='" + ClsPub.SqlStr(HUserCode)
                    + "',HBillType='" + ClsPub.SqlStr(HBillType)
                    + "',HBillName='" + ClsPub.SqlStr(HBillName) + "' where HInterID=" + lngBillKey);
                //判断是否可删除
                DeleteRelation(ref sReturn, lngBillKey);
                //删除单据子表
                DeleteBillSub(lngBillKey);
                // 單據單身
                foreach (Clsxt_ICSchemeSub oBillObj in DetailColl)
                {
                    // HKey and HValue are converted with ToString, so a null entry throws and the
                    // whole modification goes to RollBack.
                    oCn.RunProc("Insert into xt_ICSchemeSub  (HInterID,HKey,HValue) values(" + lngBillKey + ",'" + ClsPub.SqlStr(oBillObj.HKey.ToString()) + "','" + ClsPub.SqlStr(oBillObj.HValue.ToString()) + "') ");
                }
                sReturn = "修改单据成功！";
                oCn.Commit();
                return true;
            }
            catch (Exception e)
            {
                sReturn = e.Message;
                oCn.RollBack();
                return false;
            }
        }

        public bool AddBill(ref string sReturn,ref long sInterID)                        // 新增單據
        {
            try
            {
                // The ID is obtained before BeginTran and handed back through sInterID even when
                // the inserts later fail and roll back.
                HInterID = ClsPub.CreateBillID(MvarItemKey, ref ClsPub.sExeReturnInfo);
                sInterID = HInterID;
                // 啟動異常處理交易
                oCn.BeginTran();
                // HBillName.ToString() throws when HBillName is null, while the other text fields
                // pass through SqlStr, which turns null into an empty string.
                oCn.RunProc("Insert Into xt_ICSchemeMain   (HBillType,HInterID,HName,HUserCode,HBillName,HStopflag)  values('" + ClsPub.SqlStr(MvarItemKey) + "'," + HInterID + ",'" + ClsPub.SqlStr(HName) + "','" + ClsPub.SqlStr(HUserCode) + "','" + ClsPub.SqlStr(HBillName.ToString()) + "',0) ");

                // 單據單身
                foreach (Clsxt_ICSchemeSub oBillObj in DetailColl)
                {
                    oCn.RunProc("Insert into xt_ICSchemeSub  (HInterID,HKey,HValue) values(" + HInterID + ",'" + ClsPub.SqlStr(oBillObj.HKey.ToString()) + "','" + ClsPub.SqlStr(oBillObj.HValue.ToString()) + "') ");
                }
                sReturn = "新增单据成功！";
                oCn.Commit();
                return true;
            }
            catch (Exception e)
            {
                sReturn = e.Message;
                oCn.RollBack();
                return false;
            }
        }

        public bool ShowBill(long lngBillKey, ref string sReturn) // 顯示資料
        {
            try
            {
                // A missing key returns false with a message; otherwise the header fields are
                // overwritten and DetailColl is rebuilt in the order the query returns rows.
                DataSet oDs = oCn.RunProcReturn("Select * from xt_ICSchemeMain Where HInterID=" + lngBillKey, "xt_ICSchemeMain");
                if (oDs.Tables[0].Rows.Count == 0)
                {
                    sReturn = "单据未找到！";
                    return false;
                }
                HInterID = ClsPub.isLong(oDs.Tables[0].Rows[0]["HInterID"].ToString());
                HName = oDs.Tables[0].Rows[0]["HName"].ToString().Trim();
                HUserCode = oDs.Tables[0].Rows[0]["HUserCode"].ToString().Trim();
                HBillType = oDs.Tables[0].Rows[0]["HBillType"].ToString().Trim();
                HBillName = oDs.Tables[0].Rows[0]["HBillName"].ToString().Trim();
                HStopflag = false;
                // (!) 顯示單身
                DataSet oDss = oCn.RunProcReturn("Select * from xt_ICSchemeSub Where HInterID=" + lngBillKey, "xt_ICSchemeMain");
                // Cleared first so rows from a previously loaded scheme do not remain.
                DetailColl.Clear();
                for (int i = 0; i < oDss.Tables[0].Rows.Count; i++)
                {
                    Clsxt_ICSchemeSub oBillDetailObj = new Clsxt_ICSchemeSub();
                    oBillDetailObj.HInterID = ClsPub.isLong(oDss.Tables[0].Rows[i]["HInterID"].ToString());
                    oBillDetailObj.HEntryID = ClsPub.isLong(oDss.Tables[0].Rows[i]["HEntryID"].ToString());
                    oBillDetailObj.HKey = oDss.Tables[0].Rows[i]["HKey"].ToString().Trim();
                    oBillDetailObj.HValue = oDss.Tables[0].Rows[i]["HValue"].ToString().Trim();
                    DetailColl.Add(oBillDetailObj);
                }
                sReturn = "显示单据成功！";
                return true;

            }
            catch (Exception e)
            {
                sReturn = e.Message;
                return false;
            }
        }

        public bool ShowDefault(string HBillName) // 顯示默认方案
        {
            try
            {
                // Looks up the scheme named 默认方案 for this HBillName owned by ClsPub.CurUserName; a
                // missing row or any error returns false without a message.
                DataSet oDs = oCn.RunProcReturn("Select * from xt_ICSchemeMain Where HName='默认方案' and HBillName='" + ClsPub.SqlStr(HBillName) + "'and HUserCode='" + ClsPub.SqlStr(ClsPub.CurUserName) + "'", "xt_ICSchemeMain");
                if (oDs.Tables[0].Rows.Count == 0)
                {
                    return false;
                }
                HInterID = ClsPub.isLong(oDs.Tables[0].Rows[0]["HInterID"].ToString());
                HName = oDs.Tables[0].Rows[0]["HName"].ToString().Trim();
                HUserCode = oDs.Tables[0].Rows[0]["HUserCode"].ToString().Trim();
                HBillType = oDs.Tables[0].Rows[0]["HBillType"].ToString().Trim();
                // this. is required because the HBillName parameter hides the field; without it
                // the field would keep its old value.
                this.HBillName = oDs.Tables[0].Rows[0]["HBillName"].ToString().Trim();
                HStopflag = false;
                // (!) 顯示單身
                DataSet oDss = oCn.RunProcReturn("Select * from xt_ICSchemeSub Where HInterID=" + HInterID, "xt_ICSchemeMain");
                DetailColl.Clear();
                for (int i = 0; i < oDss.Tables[0].Rows.Count; i++)
                {
                    Clsxt_ICSchemeSub oBillDetailObj = new Clsxt_ICSchemeSub();
                    oBillDetailObj.HInterID = ClsPub.isLong(oDss.Tables[0].Rows[i]["HInterID"].ToString());
                    oBillDetailObj.HEntryID = ClsPub.isLong(oDss.Tables[0].Rows[i]["HEntryID"].ToString());
                    oBillDetailObj.HKey = oDss.Tables[0].Rows[i]["HKey"].ToString().Trim();
                    oBillDetailObj.HValue = oDss.Tables[0].Rows[i]["HValue"].ToString().Trim();
                    DetailColl.Add(oBillDetailObj);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Ignores lngBillKey, clears sReturn and always reports the key as absent.
        /// </summary>
        public bool IsExistMainID(ref string sReturn, long lngBillKey)	// 檢查單據主鍵是否存在
        {
            sReturn = "";
            return false;

        }

        /// <summary>
        /// Only clears sReturn and cannot throw, so it never stops DeleteBill or ModifyBill.
        /// </summary>
        public void DeleteRelation(ref string sReturn,long lngBillKey)  // 删除关联
        {
            sReturn = "";
        }
    }
}
