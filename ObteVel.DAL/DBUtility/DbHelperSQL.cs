/*
 * Runs one non-query SQL text against the default Enterprise Library database and returns the
 * affected-row count.
 */
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ObteVel.DBUtility
{
    /// <summary>
    /// 数据访问基础类：在默认数据库（DatabaseFactory.CreateDatabase()，与DAL其他方法同一连接串）上执行SQL
    /// </summary>
    public abstract class DbHelperSQL
    {
        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <param name="SQLString">SQL语句</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteSql(string SQLString)
        {
            Database database = DatabaseFactory.CreateDatabase();
            // The command is disposed after each call, and a new Database object is created every
            // time.
            using (DbCommand dbCommand = database.GetSqlStringCommand(SQLString))
            {
                return database.ExecuteNonQuery(dbCommand);
            }
        }
    }
}
