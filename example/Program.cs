/*
 * Takes a database path and then SQL statements from the arguments, runs each statement through
 * DbClass.QueryData, echoes every statement that setSql reports, and prints the rows of any
 * ShowSql table, separated by tabs.
 */
using System;
using System.Data;
using System.Linq;

namespace TestSql
{
    class Program
    {
        static void Main(string[] args)
        {
            DbClass.DbPath = args[0];
            DbClass.setSql += sql => Console.WriteLine("ran: " + sql);
            foreach (string sql in args.Skip(1))
            {
                DataSet ds = DbClass.QueryData(sql);
                if (ds.Tables.Contains("ShowSql"))
                {
                    //打印表"ShowSql"的行
                    foreach (DataRow row in ds.Tables["ShowSql"].Rows)
                    {
                        Console.WriteLine(string.Join("\t", row.ItemArray));
                    }
                }
            }
        }
    }
}
