/*
 * Pins down the shared conversion and formatting rules that the module relies on. Conversions turn
 * null, DBNull and unparsable text into zero, false or DateTime.MinValue. Rounding goes half away
 * from zero. Dates become fixed text forms, and dotted codes are checked and split by segment.
 * Other tests cover the monthly period math, bill numbering and its peek-or-take behaviour,
 * case-insensitive ini files, and the saving and restoring of grid layouts. The password digest,
 * the update check against Xt_SystemUpdate, copying a grid to the clipboard, and letter-to-index
 * conversion are checked as well.
 */
using System;
using System.IO;
using System.Windows.Forms;
using AxVSFlex7;
using Xunit;

namespace ObriRen.ERP.Tests
{
    /// <summary>
    /// The Pub_Class rules, through ObriRen.ERP.ClsPub as the module calls them.
    /// </summary>
    public class PubClassTests : TestBase
    {
        [Fact]
        public void ConversionsGiveEmptyValuesAtTheirEdges()
        {
            // The same three bad inputs run through every converter, so each converter must treat
            // a missing value and garbage text the same way.
            foreach (object o in new object[] { null, DBNull.Value, "abc" })
            {
                Assert.Equal(0, ClsPub.isLong(o));
                Assert.Equal(0, ClsPub.isInt(o));
                Assert.Equal(0, ClsPub.isDoule(o));
                Assert.Equal(0f, ClsPub.isSingle(o));
                Assert.False(ClsPub.isBool(o));
                Assert.False(ClsPub.GridToBool(o));
                Assert.Equal(DateTime.MinValue, ClsPub.isDate(o));
            }
            Assert.Equal("", ClsPub.isStrNull(DBNull.Value));
            Assert.Equal("", ClsPub.GridToStr(null));
            // The surrounding spaces are trimmed before parsing.
            Assert.Equal(12, ClsPub.isLong(" 12 "));
            // With a digit count, isDoule returns text padded to that many decimals (2.5 becomes
            // "2.50"), not a number.
            Assert.Equal("2.50", ClsPub.isDoule("2.5", 2));
            Assert.Equal("1", ClsPub.BoolToString(true));
            Assert.Equal("0", ClsPub.BoolToString(false));
        }

        [Fact]
        public void FlagsAreTrueForTrueOneAndNonZeroNumbers()
        {
            // Text flags ignore case and surrounding spaces, and any non-zero number counts as
            // true, including a long.
            foreach (object o in new object[] { true, 1, 2L, "1", "true", " True " })
                Assert.True(ClsPub.isBool(o), o.ToString());
            // An empty string is false, not an error.
            foreach (object o in new object[] { false, 0, "0", "" })
                Assert.False(ClsPub.GridToBool(o), o.ToString());
        }

        [Fact]
        public void ChinaRoundRoundsHalfAwayFromZero()
        {
            // Half away from zero: 2.5 gives 3 and -2.5 gives -3, where Math.Round's default would
            // give 2 and -2.
            Assert.Equal(3, ClsPub.ChinaRound(2.5f, 0));
            Assert.Equal(-3, ClsPub.ChinaRound(-2.5f, 0));
            // The float nearest 2.675 lies just below it, yet 2.68 is expected. The rounding
            // therefore has to absorb that representation error.
            Assert.Equal(2.68, ClsPub.ChinaRound(2.675f, 2));
        }

        [Fact]
        public void DatesAreTextInTheServerDateForms()
        {
            Assert.Equal("2026-03-05", ClsPub.isDate("2026-03-05 10:11:12", 0));
            Assert.Equal("2026-03-05 10:11:12", ClsPub.isDate("2026-03-05 10:11:12", 1));
            // Assumes the database server and this machine are on the same calendar day, since the
            // server date is compared with the local DateTime.Today.
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), ClsPub.GetServerDate(0));
            // Mode 1 adds a time after a single space.
            Assert.StartsWith(DateTime.Today.ToString("yyyy-MM-dd") + " ", ClsPub.GetServerDate(1));
        }

        [Fact]
        public void CodesAreDotSeparated()
        {
            ClsPub oPub = new ClsPub();
            Assert.True(oPub.AllowNumber("01.02.003"));
            // Empty codes, empty segments at the start, end or middle, spaces and both quote marks
            // are all refused.
            foreach (string s in new[] { "", ".01", "01.", "01..02", "01 02", "01'02", "01\"02" })
                Assert.False(oPub.AllowNumber(s), s);
            // For "01.02.003" the parent is "01.02", the last segment is "003" and the level is 3.
            // A one-segment code has no parent, so it gives "" and level 1.
            Assert.Equal("01.02", oPub.GetParentCode("01.02.003"));
            Assert.Equal("", oPub.GetParentCode("01"));
            Assert.Equal("003", oPub.GetShortNumber("01.02.003"));
            Assert.Equal(3, oPub.GetLevel("01.02.003"));
            Assert.Equal(1, oPub.GetLevel("01"));
        }

        [Fact]
        public void PeriodsAreCalendarMonths()
        {
            // A period is a month number, and the period date is the first of that month.
            Assert.Equal("2026-03-01", ClsPub.Sub_GetDateByPeriod(2026, 3));
            int iYear = 0, iPeriod = 0;
            Assert.True(ClsPub.Sub_GetPeriodByDate("2025-11-30", ref iYear, ref iPeriod));
            Assert.Equal(2025, iYear);
            Assert.Equal(11, iPeriod);
            // Text that is not a date returns false. The ref values are then not checked.
            Assert.False(ClsPub.Sub_GetPeriodByDate("无日期", ref iYear, ref iPeriod));
            // Sub_GetCurPeriod fills the static CurYear and CurPeriod from today's date.
            Assert.True(ClsPub.Sub_GetCurPeriod());
            Assert.Equal(DateTime.Today.Year, ClsPub.CurYear);
            Assert.Equal(DateTime.Today.Month, ClsPub.CurPeriod);
        }

        [Fact]
        public void NumberingAdvancesAKnownCodeAndRefusesAnUnknownOne()
        {
            string sReturn = "";
            long lId = ClsPub.CreateBillID("0001", ref sReturn);
            // Each CreateBillID call takes the next number, so two calls differ by exactly one.
            Assert.Equal(lId + 1, ClsPub.CreateBillID("0001", ref sReturn));

            string sNext = ClsPub.CreateBillCode("0001", ref sReturn, false);
            Assert.Matches("^FA[0-9]{6}$", sNext);
            // With false the next code is only looked at, so asking twice gives the same code.
            // With true that code is taken, so the next look gives a new one.
            Assert.Equal(sNext, ClsPub.CreateBillCode("0001", ref sReturn, false));
            Assert.Equal(sNext, ClsPub.CreateBillCode("0001", ref sReturn, true));
            Assert.NotEqual(sNext, ClsPub.CreateBillCode("0001", ref sReturn, false));

            // sReturn is cleared first so that the NotEqual check proves the call itself wrote a
            // message. An unknown bill type gives 0 or "".
            sReturn = "";
            Assert.Equal(0, ClsPub.CreateBillID("无此单据", ref sReturn));
            Assert.NotEqual("", sReturn);
            sReturn = "";
            Assert.Equal("", ClsPub.CreateBillCode("无此单据", ref sReturn, true));
            Assert.NotEqual("", sReturn);
        }

        [Fact]
        public void IniKeepsOtherSectionsAndGivesEmptyForMissingKeys()
        {
            string sFile = NewCode() + ".ini";
            ClsIni oIni = new ClsIni();
            // A file that does not exist yet reads as "", not as an error.
            Assert.Equal("", oIni.ReadIni("A", "x", sFile));
            oIni.WriteIni("A", "x", "1", sFile);
            oIni.WriteIni("B", "y", "2", sFile);
            oIni.WriteIni("a", "Z", "3", sFile);
            // Section and key names match regardless of case. ("a","Z") was written into section A
            // and is read back as "z". Writing section B left section A intact.
            Assert.Equal("1", oIni.ReadIni("A", "X", sFile));
            Assert.Equal("3", oIni.ReadIni("A", "z", sFile));
            Assert.Equal("2", oIni.ReadIni("B", "y", sFile));
            Assert.Equal("", oIni.ReadIni("B", "x", sFile));
            Assert.Equal("", oIni.ReadIni("C", "x", sFile));
            File.Delete(Path.Combine(ClsPub.AppPath, sFile));
        }

        [Fact]
        public void FlexGridLayoutIsSavedRestoredAndReset()
        {
            string sKey = NewCode();
            AxVSFlexGrid oGrd = new AxVSFlexGrid();
            oGrd.Cols = 3;
            oGrd.set_TextMatrix(0, 1, " 数量 ");
            oGrd.set_TextMatrix(0, 2, "Hid");
            oGrd.set_ColWidth(1, 240);
            ClsPub.SaveGrid(oGrd, sKey);
            // DefaultGrid resets every width to 100. GetGrid then restores the 240 saved under
            // this test's own key, so other saved layouts are not touched.
            ClsPub.DefaultGrid(oGrd);
            Assert.Equal(100, oGrd.get_ColWidth(1));
            ClsPub.GetGrid(oGrd, sKey);
            Assert.Equal(240, oGrd.get_ColWidth(1));

            Assert.Equal(1, ClsPub.Fun_GetCol(oGrd, "数量"));
            // Header lookup trims and ignores case, so "hid " finds "Hid". A header that is not
            // present gives 0.
            Assert.Equal(2, ClsPub.Fun_GetCol(oGrd, "hid "));
            Assert.Equal(0, ClsPub.Fun_GetCol(oGrd, "金额"));
        }

        [Fact]
        public void PasswordDigestIsStableAndNotThePlainText()
        {
            string sDigest = ClsPub.StrToPsd("abc123");
            Assert.Equal(sDigest, ClsPub.StrToPsd("abc123"));
            Assert.NotEqual(sDigest, ClsPub.StrToPsd("abc124"));
            // The digest is upper-case hex of at least 32 characters and is the same every time
            // for the same text.
            Assert.Matches("^[0-9A-F]{32,}$", sDigest);
            Assert.DoesNotContain("abc123", sDigest);
        }

        [Fact]
        public void UpdateCheckComparesTheProgramDateWithTheSystems()
        {
            ClsCN oCn = new ClsCN();
            // A recorded date far in the future makes the check return false.
            oCn.RunProc("delete from Xt_SystemUpdate; insert into Xt_SystemUpdate (HUpdateDate) values ('2999-01-01')");
            Assert.False(ClsPub.CheckUpdate());

            oCn.RunProc("update Xt_SystemUpdate set HUpdateDate='2000-01-01'");
            // With an old recorded date the check returns true and replaces the date. It still
            // keeps exactly one row.
            Assert.True(ClsPub.CheckUpdate());
            string[] recorded = Column("select HUpdateDate from Xt_SystemUpdate");
            Assert.Single(recorded);
            Assert.NotEqual(new DateTime(2000, 1, 1), ClsPub.isDate(recorded[0]));
            Assert.True(ClsPub.CheckUpdate());
            // A second check right after returns true again and leaves the recorded row as it was.
            Assert.Equal(recorded, Column("select HUpdateDate from Xt_SystemUpdate"));
        }

        [Fact]
        public void CopyGridPutsTheVisibleColumnsOnTheClipboard()
        {
            using (Form oForm = new Form())
            {
                // A form with no grid gives false.
                Assert.False(ClsPub.CopyGrid(oForm));
                DataGridView oGrd = new DataGridView();
                oGrd.Columns.Add("a", "功能");
                oGrd.Columns.Add("b", "hid");
                oGrd.Columns.Add("c", "是否权限");
                oGrd.Columns[1].Visible = false;
                oGrd.Rows.Add("用户", 2, 1);
                Panel oPanel = new Panel();
                oPanel.Controls.Add(oGrd);
                oForm.Controls.Add(oPanel);
                // The grid is found inside a panel, not only among the form's direct controls.
                Assert.True(ClsPub.CopyGrid(oForm));
                // Hidden columns are left out. Cells are tab-separated, and every line, the header
                // included, ends with Environment.NewLine.
                Assert.Equal("功能\t是否权限" + Environment.NewLine + "用户\t1" + Environment.NewLine, Clipboard.GetText());
            }
        }

        [Fact]
        public void LettersAndNumbersCountFromA()
        {
            // Letters count from zero at "A", so "C" is 2, and the conversion goes both ways.
            Assert.Equal(2, ClsPub.ChrToAsc("C"));
            Assert.Equal("C", ClsPub.AscToChr(2));
        }
    }
}
