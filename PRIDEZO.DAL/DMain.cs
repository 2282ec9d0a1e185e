/*
 * Runs single SQL statements against the main database, each call opening its own ICommonAccess
 * from Config's connection string and closing it in a finally block. Get, Run, RunUpdate and
 * RunInsert turn failures into null, false or -1 instead of throwing; Execute lets exceptions
 * through to the two wrappers that catch them.
 */
using System;
using System.Data;
using DBUtility.Data;
using PRIDEZO.Common;

namespace PRIDEZO.DAL
{
    /// <summary>
    /// 主数据库(Config/data/db.s3db)的访问入口
    /// </summary>
    public class DMain
    {
        public static ICommonAccess GetObj()
        {
            return DataFactory.GetInstance(DataProvider.SQLite, Config.GetConnectionString());
        }

        /// <summary>
        /// 查询，失败时返回null
        /// </summary>
        public static DataTable Get(string sql)
        {
            ICommonAccess ica = GetObj();
            ica.CommandString = sql;
            try
            {
                return ica.GetDataTable();
            }
            catch
            {
                return null;
            }
            finally
            {
                ica.Close();
            }
        }

        /// <summary>
        /// 执行成功返回true
        /// </summary>
        public static bool Run(string sql)
        {
            try
            {
                Execute(sql);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 至少更新了一行返回true
        /// </summary>
        public static bool RunUpdate(string sql)
        {
            try
            {
                // Zero affected rows, such as an UPDATE whose WHERE matches nothing, counts as a
                // failure just like an exception.
                return Execute(sql) > 0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 插入一行，返回新行的Id，失败返回-1
        /// </summary>
        public static int RunInsert(string sql)
        {
            ICommonAccess ica = GetObj();
            ica.CommandString = sql;
            try
            {
                ica.RunSql();
                // Runs on the same still-open connection, which last_insert_rowid needs because
                // SQLite tracks the last inserted row per connection.
                ica.CommandString = "select last_insert_rowid()";
                // Converts the 64-bit row id; an id beyond int range throws OverflowException and
                // gives -1.
                return Convert.ToInt32(ica.GetScalar());
            }
            catch
            {
                return -1;
            }
            finally
            {
                ica.Close();
            }
        }

        private static int Execute(string sql)
        {
            ICommonAccess ica = GetObj();
            ica.CommandString = sql;
            try
            {
                return ica.RunSql();
            }
            finally
            {
                ica.Close();
            }
        }
    }
}
