/*
 * Shared test set-up. Before any test, the ini is pointed at the test database. Each test then
 * sets the application path and gets helpers for queries, fresh codes, users and groups. The form
 * helpers find controls by name anywhere in a form and fill or click them. Parallel test runs are
 * turned off for the whole assembly because the tests share static state such as
 * ClsPub.CurUserName and the sequence counter.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObriRen.ERP.Tests
{
    /// <summary>
    /// What the start does before it opens a screen, and the database and form helpers the tests
    /// share. Every test makes its own users, groups and schemes under fresh names.
    /// </summary>
    public abstract class TestBase
    {
        /// <summary>
        /// Counter added to every generated code so that two codes made in the same millisecond
        /// still differ.
        /// </summary>
        private static int iSeq;

        static TestBase()
        {
            // The tests run on hxerp_test, loaded by db/start.sh from the same hxerp.sql, so that the
            // shipped database keeps only its seed rows.
            string sIni = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HXErp.ini");
            Pub_Class.ClsIni.WriteIni("Erp", "DataBase", "hxerp_test", sIni);
            Pub_Class.ClsIni.WriteIni("K32Erp", "DataBase", "hxerp_test", sIni);
        }

        protected TestBase()
        {
            // Set per test so that bare ini file names resolve beside the test binaries.
            ClsPub.AppPath = AppDomain.CurrentDomain.BaseDirectory;
        }

        protected static string DataBase
        {
            get { return new ClsIni().ReadIni("Erp", "DataBase", "HXErp.ini"); }
        }

        protected static string NewCode()
        {
            // Milliseconds since year one, cut to eight digits, plus the counter. For example,
            // 63800000000123 ms with counter 1 gives "t123_1".
            return "t" + (DateTime.Now.Ticks / 10000 % 100000000) + "_" + (++iSeq);
        }

        protected static DataTable Query(string sSql, params object[] values)
        {
            // Values bind in order to @p0, @p1 and so on.
            return new ClsCN().RunProcReturn(sSql, "t", values).Tables[0];
        }

        protected static string NewUser(string sCode)
        {
            // New users get an empty password and the name code + "名". The tests rely on that
            // suffix when they pick entries.
            new ClsCN().RunProc("insert into Gy_Czygl (Czybm,Czymc,Czmm,Explain) values (@p0,@p1,'','')", sCode, sCode + "名");
            return sCode;
        }

        protected static long NewGroup(string sName)
        {
            // PostgreSQL's returning clause hands back the new GroupID in the same statement.
            return ClsPub.isLong(Query("insert into System_UserGroup (GroupName,Explain) values (@p0,'') returning GroupID", sName).Rows[0][0]);
        }

        protected static string[] Column(string sSql, params object[] values)
        {
            // Values are trimmed and sorted so that tests can compare sets without caring about
            // order or padding.
            return Query(sSql, values).Rows.Cast<DataRow>().Select(r => r[0].ToString().Trim()).OrderBy(s => s).ToArray();
        }

        protected static T Get<T>(Control oForm, string sName) where T : Control
        {
            // Searches all nested controls. Single throws if there is no match or more than one,
            // and the cast throws if the control has another type.
            return (T)oForm.Controls.Find(sName, true).Single();
        }

        protected static void Type(Control oForm, string sName, string sText)
        {
            Get<TextBox>(oForm, sName).Text = sText;
        }

        protected static void Click(Control oForm, string sName)
        {
            Get<Button>(oForm, sName).PerformClick();
        }

        protected static string Error(Control oForm)
        {
            return Get<Label>(oForm, "lblError").Text;
        }

        protected static string[] Items(Control oForm, string sName)
        {
            return Get<ListBox>(oForm, sName).Items.Cast<object>().Select(o => o.ToString()).ToArray();
        }

        protected static void Choose(Control oForm, string sName, string sItem)
        {
            ListBox oList = Get<ListBox>(oForm, sName);
            // An entry that is not found gives index -1, which clears the selection instead of
            // throwing.
            oList.SelectedIndex = oList.Items.IndexOf(sItem);
        }
    }
}
