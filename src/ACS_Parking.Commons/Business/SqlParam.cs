using System;
using System.Collections.Generic;
using MySqlConnector;

namespace ACS_Parking.Commons
{
    /// <summary>
    /// 业务类的SQL参数帮助（时间取整到秒，与库中DATETIME一致）
    /// </summary>
    internal static class SqlParam
    {
        /// <summary>
        /// 普通参数（null转DBNull）
        /// </summary>
        public static MySqlParameter Param(string name, object value)
        {
            return new MySqlParameter(name, value ?? DBNull.Value);
        }

        /// <summary>
        /// 时间参数：去掉毫秒
        /// </summary>
        public static MySqlParameter TimeParam(string name, DateTime value)
        {
            return new MySqlParameter(name, TrimToSecond(value));
        }

        /// <summary>
        /// 时间去掉毫秒
        /// </summary>
        public static DateTime TrimToSecond(DateTime value)
        {
            return new DateTime(value.Ticks - value.Ticks % TimeSpan.TicksPerSecond, value.Kind);
        }

        /// <summary>
        /// 生成 IN (@p0,@p1,...) 参数列表
        /// </summary>
        /// <param name="prefix">参数名前缀</param>
        /// <param name="values">参数值</param>
        /// <param name="parameters">生成的参数</param>
        /// <returns>“@p0,@p1”形式的参数名列表</returns>
        public static string InList(string prefix, IList<string> values, List<MySqlParameter> parameters)
        {
            List<string> names = new List<string>();
            for (int i = 0; i < values.Count; i++)
            {
                string name = "@" + prefix + i;
                names.Add(name);
                parameters.Add(Param(name, values[i]));
            }
            return string.Join(",", names);
        }
    }
}
