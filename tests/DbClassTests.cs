/*
 * Runs DbClass.QueryData against temporary database files, recording the statements reported
 * through setSql and the titles of message boxes, which Boxes closes as they appear. DbPath and
 * setSql are static and shared, so each test sets its own path and removes its listener before
 * asserting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TestSql.Tests
{
    public class DbClassTests
    {
        // Runs the action, closing each message box it shows; returns the boxes' titles.
        private static List<string> Boxes(Action action)
        {
            List<string> titles = new List<string>();
            // A Windows Forms timer ticks through the message loop that a modal MessageBox runs,
            // so it fires while the box blocks action; without it the test would hang.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Copied to a list because closing a form changes OpenForms during enumeration.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    titles.Add(form.Text);
                    form.Close();
                }
            };
            timer.Start();
            action();
            timer.Stop();
            return titles;
        }

        [Fact]
        public void QueryDataRunsStatementsAndReturnsRows()
        {
            // The file name contains a semicolon, so the rows come back only if the path survives
            // the connection string intact.
            File.WriteAllText(DbClass.DbPath = Path.GetTempPath() + "a;b", "");
            List<string> heard = new List<string>();
            DbClass.SetSql listener = heard.Add;
            DbClass.setSql += listener;
            string[] statements =
            {
                "CREATE TABLE t (name TEXT, qty INTEGER)",
                "INSERT INTO t VALUES ('b', 2), ('a', 1)",
                "SELECT name FROM t ORDER BY qty"
            };
            DataSet ds = null;
            List<string> titles = Boxes(() => Array.ForEach(statements, sql => ds = DbClass.QueryData(sql)));
            DbClass.setSql -= listener;
            Assert.Equal(statements, heard);
            Assert.Equal(new[] { "提示", "提示", "提示" }, titles);
            // Ordering by qty puts a (1) before b (2); ds holds only the last statement's result.
            Assert.Equal(new object[] { "a", "b" }, ds.Tables["ShowSql"].Rows.Cast<DataRow>().Select(r => r[0]));
        }

        [Fact]
        public void QueryDataBadSqlReturnsNoTablesAndRaisesNothing()
        {
            // An existing empty file, so opening succeeds and only the misspelled SQL fails,
            // showing one box.
            DbClass.DbPath = Path.GetTempFileName();
            bool heard = false;
            DbClass.SetSql listener = sql => heard = true;
            DbClass.setSql += listener;
            DataSet ds = null;
            List<string> titles = Boxes(() => ds = DbClass.QueryData("SELEC x"));
            DbClass.setSql -= listener;
            Assert.Empty(ds.Tables);
            Assert.False(heard);
            Assert.Equal(new[] { "操作数据库出错! " }, titles);
        }

        [Fact]
        public void MissingFileShowsOpenErrorBox()
        {
            // A fresh GUID name means no such file exists, so the open error box and then the
            // query error box appear.
            DbClass.DbPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mdb");
            DataSet ds = null;
            List<string> titles = Boxes(() => ds = DbClass.QueryData("SELECT 1"));
            Assert.Equal(new[] { "Mdb打开错误!", "操作数据库出错! " }, titles);
            Assert.Empty(ds.Tables);
        }
    }
}
