/*
 * Keeps one shared static OLE DB connection to an Access file whose path must be set through
 * DbPath before any query. QueryData opens a new connection via OpenDb, fills a DataSet table
 * named "ShowSql", closes the connection and then raises setSql with the executed statement so
 * subscribers can react. Failures are shown in message boxes rather than thrown, so callers get a
 * DataSet back even after an error.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Windows.Forms;

namespace TestSql
{
    //delegate用来接受要显示Access数据库的的表的Sql语句
    internal delegate void SetData(string txt);

    /// <summary>
    /// 数据库访问类库
    /// </summary>
    class DbClass
    {
        /// <summary>
        /// 服务设置Sql代理
        /// </summary>
        public delegate void SetSql(string sql);
        /// <summary>
        /// Raised only after Fill has succeeded, so subscribers never receive a statement that
        /// failed.
        /// </summary>
        public static event SetSql setSql;
        private static string dbpath = string.Empty;

        /// <summary>
        /// 数据库实例(默认Microsoft Access文件格式)
        /// </summary>
        public static OleDbConnection Conn = null;

        /// <summary>
        /// 数据库路径
        /// </summary>
        public static string DbPath
        {
            get
            {
                return dbpath;
            }
            set
            {
                dbpath = value;
            }
        }
        /// <summary>
        /// 打开数据库
        /// </summary>
        public static void OpenDb()
        {
            try
            {      //初始化数据库连接,连接到MicrosoftJet.OLEDB.4.0驱动通过数据库路径
                DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
                builder["Provider"] = "Microsoft.Jet.OLEDB.4.0";
                // DbPath must already hold the file path, since each open builds the connection
                // string from it.
                builder["Data Source"] = DbPath;
                Conn = new OleDbConnection(builder.ConnectionString);
                Conn.Open();
            }
            catch (Exception)
            {
                // The exception is swallowed here, so QueryData still goes on to Fill after this
                // message.
                MessageBox.Show("数据库连接打开失败\n请检查连接字符串是否有误.", "Mdb打开错误!");
            }
        }
        
        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        public static void CloseDb()
        {
            Conn?.Close();
        }

        /// <summary>
        ///激发SetSql事件
        /// </summary>
        /// <param name="sql">sql语句</param>
        public static DataSet QueryData(string sql)
        {
            DataSet ds = new DataSet();
            try
            {
                OpenDb();
                //初始化数据适配器，Sql语句，数据库连接
                OleDbDataAdapter adapter = new OleDbDataAdapter(sql, Conn);
                
                // A statement that returns no rows, such as an update, may leave the DataSet with
                // no table.
                adapter.Fill(ds, "ShowSql");  //将DataSet"ShowSql"

                CloseDb();//并自动关闭数据库
                //如果有方法订阅
                if (setSql != null)
                {
                    setSql(sql);
                }
                MessageBox.Show("命令已执行完成!", "提示"); //提示

            }
            catch (Exception ex)
            {
                // The error may come after OpenDb succeeded, so the connection is closed here as
                // well.
                CloseDb();
                MessageBox.Show(ex.Source + "\nSql语法有误,请重新输入!", "操作数据库出错! ");
            }
            // After an error this is the DataSet as Fill left it, possibly empty.
            return ds;
        }
    }
}
