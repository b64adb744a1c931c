/*
 * Covers the round trip of saved query schemes, each a header with a list of key and value
 * details. A scheme is added, shown, changed and deleted, and AddBill takes its internal id from
 * the bill-number counter of type 0001. The current user's "默认方案" is loaded as that user's
 * default. Name clashes are found, with the scheme's own id excused when modifying. A failure
 * halfway through an add or modify leaves that scheme's stored rows as they were before.
 */
using System.Collections.Generic;
using System.Linq;
using Pub_Class;
using Xunit;

namespace ObriRen.ERP.Tests
{
    public class SchemeTests : TestBase
    {
        /// <summary>
        /// keyValues alternates key and value and must have an even length; an odd count reads past
        /// the end of the array.
        /// </summary>
        private static Clsxt_ICSchemeMain NewScheme(string sName, string sBillName, params string[] keyValues)
        {
            Clsxt_ICSchemeMain oScheme = new Clsxt_ICSchemeMain();
            oScheme.HName = sName;
            oScheme.HUserCode = ClsPub.CurUserName;
            oScheme.HBillName = sBillName;
            oScheme.HBillType = "0001";
            for (int i = 0; i < keyValues.Length; i += 2)
                oScheme.DetailColl.Add(new Clsxt_ICSchemeSub { HKey = keyValues[i], HValue = keyValues[i + 1] });
            return oScheme;
        }

        private static string[] Details(Clsxt_ICSchemeMain oScheme)
        {
            // Details become "key=value" strings and are sorted, so comparisons do not depend on
            // the order in which rows come back.
            return oScheme.DetailColl.Select(d => d.HKey + "=" + d.HValue).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void SchemeIsAddedShownModifiedAndDeleted()
        {
            ClsPub.CurUserName = NewCode();
            string sReturn = "";
            long lInterID = 0;
            Clsxt_ICSchemeMain oScheme = NewScheme(NewCode(), "采购订单", "日期", "2026-01-01", "仓库", "01");
            // AddBill takes its id from the same counter as bill type 0001, so the expected id is
            // the stored BillID plus one.
            long lLast = ClsPub.isLong(Query("select BillID from Gy_BillNumber where BillCode='0001'").Rows[0][0]);
            Assert.True(oScheme.AddBill(ref sReturn, ref lInterID), sReturn);
            Assert.Equal(lLast + 1, oScheme.HInterID);

            Clsxt_ICSchemeMain oShown = new Clsxt_ICSchemeMain();
            Assert.True(oShown.ShowBill(oScheme.HInterID, ref sReturn), sReturn);
            Assert.Equal(oScheme.HName, oShown.HName);
            Assert.Equal("采购订单", oShown.HBillName);
            Assert.Equal(new[] { "仓库=01", "日期=2026-01-01" }, Details(oShown));
            // Every loaded detail carries its header's HInterID.
            Assert.All(oShown.DetailColl, d => Assert.Equal(oScheme.HInterID, d.HInterID));

            oShown.HName = oScheme.HName + "改";
            oShown.DetailColl = new List<Clsxt_ICSchemeSub> { new Clsxt_ICSchemeSub { HKey = "部门", HValue = "02" } };
            // Modifying replaces the whole detail list: the two earlier details are gone and only
            // the new one remains.
            Assert.True(oShown.ModifyBill(oScheme.HInterID, ref sReturn), sReturn);
            Assert.True(oScheme.ShowBill(oScheme.HInterID, ref sReturn));
            Assert.Equal(oShown.HName, oScheme.HName);
            Assert.Equal(new[] { "部门=02" }, Details(oScheme));

            Assert.True(oScheme.DeleteBill(oScheme.HInterID, ref sReturn), sReturn);
            // Once deleted, the scheme is not found and the reason is given in sReturn. Its detail
            // rows are removed as well.
            Assert.False(oScheme.ShowBill(oScheme.HInterID, ref sReturn));
            Assert.Equal("单据未找到！", sReturn);
            Assert.Empty(Query("select * from xt_ICSchemeSub where HInterID=@p0", oScheme.HInterID).Rows);
        }

        [Fact]
        public void DefaultSchemeIsTheCurrentUsersOwn()
        {
            string sBill = NewCode();
            string sReturn = "";
            long lInterID = 0;
            ClsPub.CurUserName = NewCode();
            Assert.True(NewScheme("默认方案", sBill, "仓库", "01").AddBill(ref sReturn, ref lInterID), sReturn);

            Clsxt_ICSchemeMain oScheme = new Clsxt_ICSchemeMain();
            // ShowDefault looks up the scheme named "默认方案" for this bill name and the current
            // user.
            Assert.True(oScheme.ShowDefault(sBill));
            Assert.Equal(sBill, oScheme.HBillName);
            Assert.Equal(new[] { "仓库=01" }, Details(oScheme));

            ClsPub.CurUserName = NewCode();
            // The same bill name under another user has no default.
            Assert.False(new Clsxt_ICSchemeMain().ShowDefault(sBill));
        }

        [Fact]
        public void TakenNameIsFoundWhenAddingAndWhenModifyingAnotherScheme()
        {
            ClsPub.CurUserName = NewCode();
            string sName = NewCode();
            string sReturn = "";
            long lInterID = 0;
            Clsxt_ICSchemeMain oScheme = NewScheme(sName, "采购订单");
            // Before the add, the name is free.
            Assert.False(oScheme.IsExistBillNo(ref sReturn, sName, Enum_BillStatus.BillStatus_AddNew, 0));
            Assert.True(oScheme.AddBill(ref sReturn, ref lInterID), sReturn);

            Assert.True(oScheme.IsExistBillNo(ref sReturn, sName, Enum_BillStatus.BillStatus_AddNew, 0));
            Assert.Equal("名称重复", sReturn);
            // In modify mode the scheme's own id is excused, so keeping its name is not a clash.
            // Any other id counts as one.
            Assert.False(oScheme.IsExistBillNo(ref sReturn, sName, Enum_BillStatus.BillStatus_Modify, oScheme.HInterID));
            Assert.True(oScheme.IsExistBillNo(ref sReturn, sName, Enum_BillStatus.BillStatus_Modify, oScheme.HInterID + 1000000));
        }

        [Fact]
        public void FailureInsideAddOrModifyLeavesNothingOfThatBillWritten()
        {
            ClsPub.CurUserName = NewCode();
            string sName = NewCode();
            string sReturn = "";
            long lInterID = 0;
            Clsxt_ICSchemeMain oBad = NewScheme(sName, "采购订单", "仓库", "01");
            // A detail with a null key makes the write fail partway.
            oBad.DetailColl.Add(new Clsxt_ICSchemeSub { HKey = null, HValue = "x" });
            Assert.False(oBad.AddBill(ref sReturn, ref lInterID));
            Assert.Empty(Query("select * from xt_ICSchemeMain where HName=@p0", sName).Rows);
            // Neither the header nor the detail that was valid is left behind, so the header and
            // details are written as one unit.
            Assert.Empty(Query("select * from xt_ICSchemeSub where HInterID=@p0", oBad.HInterID).Rows);

            Clsxt_ICSchemeMain oScheme = NewScheme(sName, "采购订单", "仓库", "01");
            Assert.True(oScheme.AddBill(ref sReturn, ref lInterID), sReturn);
            oBad.HName = sName + "改";
            // A modify that fails on the bad detail leaves the stored name and details unchanged.
            Assert.False(oBad.ModifyBill(oScheme.HInterID, ref sReturn));
            Assert.True(oScheme.ShowBill(oScheme.HInterID, ref sReturn));
            Assert.Equal(sName, oScheme.HName);
            Assert.Equal(new[] { "仓库=01" }, Details(oScheme));
        }
    }
}
