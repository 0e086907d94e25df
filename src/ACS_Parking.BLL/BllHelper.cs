/*
 * Helpers shared by the business classes. They create MySqlParameter objects that send null as SQL
 * NULL, trim times to whole seconds to match second-precision columns, expand a list into numbered
 * parameters for an in clause, and build "select *" statements from a table name and optional
 * filter text.
 */
using System;
using System.Collections.Generic;
using MySqlConnector;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 业务层内部帮助方法（参数、时间精度、查询条件）
    /// </summary>
    internal static class BllHelper
    {
        /// <summary>
        /// 创建SQL参数（null 转 DBNull）
        /// </summary>
        public static MySqlParameter Param(string name, object value)
        {
            // A null value becomes DBNull.Value, so the parameter is sent as SQL NULL instead of
            // being left without a value.
            return new MySqlParameter(name, value ?? DBNull.Value);
        }

        /// <summary>
        /// 时间参数：去掉毫秒（数据库 datetime 只存到秒）
        /// </summary>
        public static MySqlParameter TimeParam(string name, DateTime value)
        {
            return new MySqlParameter(name, TrimToSecond(value));
        }

        /// <summary>
        /// 时间截到秒（数据库时间精确到秒）
        /// </summary>
        public static DateTime TrimToSecond(DateTime value)
        {
            // Removes the sub-second remainder of the ticks and keeps the Kind, so 12:00:05.789
            // becomes 12:00:05.000.
            return new DateTime(value.Ticks - value.Ticks % TimeSpan.TicksPerSecond, value.Kind);
        }

        /// <summary>
        /// 生成 in (...) 的参数列表
        /// </summary>
        public static string InList(string prefix, IList<string> values, List<MySqlParameter> parameters)
        {
            // Names run @prefix0, @prefix1 and so on, and each parameter is appended to the
            // caller's list. With prefix "c" and two values the result is "@c0,@c1". An empty list
            // returns an empty string.
            List<string> names = new List<string>();
            for (int i = 0; i < values.Count; i++)
            {
                string name = "@" + prefix + i;
                names.Add(name);
                parameters.Add(Param(name, values[i]));
            }
            return string.Join(",", names);
        }

        /// <summary>
        /// 查询语句：strWhere 为空时查全部
        /// </summary>
        public static string SelectSql(string table, string strWhere)
        {
            // The table name is wrapped in backticks. A filter that is not blank is appended
            // verbatim after "where", and a blank or null filter returns every row.
            string sql = "select * from `" + table + "`";
            if (!string.IsNullOrWhiteSpace(strWhere))
                sql += " where " + strWhere;
            return sql;
        }
    }
}
