/*
 * Wraps MySqlConnector for the parking database, opening a new connection for each call. Entity
 * classes are mapped to tables by reflection. Queries fill same-named simple-type properties,
 * matching names without regard to case, and Add and Update build their SQL from those same
 * properties. The connection string is adjusted once for each distinct value so that GUID columns
 * are not converted and zero dates become DateTime.MinValue. Every public method logs a failure
 * together with its SQL and rethrows it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using MySqlConnector;
using Util;

namespace ACS_Parking.DAL
{
    /// <summary>
    /// MariaDB 数据访问帮助类（MySqlConnector）
    /// 实体类的简单类型公共属性与同名列对应（不区分大小写）
    /// </summary>
    public static class DbHelperMySQL
    {
        /// <summary>
        /// 默认连接字符串（本机数据库 acs_parking）
        /// </summary>
        private const string DefaultConnectionString = "Server=/run/mysqld/mysqld.sock;Protocol=Unix;Database=acs_parking;User ID=root;Password=;AllowUserVariables=true;Character Set=utf8mb4";

        /// <summary>
        /// The environment variable is read once, when the class is first used; later changes to it
        /// take effect only if ConnectionString is set.
        /// </summary>
        private static string connectionString = ReadConnectionString();

        /// <summary>
        /// 打开连接用的连接字符串缓存：{ 原连接字符串, 调整后的连接字符串 }
        /// </summary>
        private static string[] openCache;

        /// <summary>
        /// 属性缓存：每个实体类型的简单类型可读写公共属性
        /// </summary>
        private static readonly ConcurrentDictionary<Type, PropertyInfo[]> propertyCache = new ConcurrentDictionary<Type, PropertyInfo[]>();

        /// <summary>
        /// 数据库连接字符串：取环境变量 ACS_PARKING_DB，未设置时为本机默认库
        /// </summary>
        public static string ConnectionString
        {
            get { return connectionString; }
            // Setting null or empty restores the default instead of storing an empty string.
            set { connectionString = string.IsNullOrEmpty(value) ? DefaultConnectionString : value; }
        }

        private static string ReadConnectionString()
        {
            string value = Environment.GetEnvironmentVariable("ACS_PARKING_DB");
            return string.IsNullOrEmpty(value) ? DefaultConnectionString : value;
        }

        /// <summary>
        /// 打开连接；GUID 按字符串读写，零日期转为 DateTime.MinValue
        /// </summary>
        private static MySqlConnection OpenConnection()
        {
            string raw = ConnectionString;
            // The raw and adjusted strings are kept together in one array that is read into a
            // local. Another thread replacing openCache therefore cannot pair one raw string with
            // a different adjusted one. The builder runs again only when ConnectionString has
            // changed.
            string[] cache = openCache;
            if (cache == null || cache[0] != raw)
            {
                MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder(raw);
                // With GuidFormat None no column is read as a Guid, so char(36) and binary(16)
                // values come back as a string and as bytes.
                builder.GuidFormat = MySqlGuidFormat.None;
                // Reading a zero date would otherwise throw; with this setting it comes back as
                // DateTime.MinValue.
                builder.ConvertZeroDateTime = true;
                cache = new string[] { raw, builder.ConnectionString };
                openCache = cache;
            }
            MySqlConnection conn = new MySqlConnection(cache[1]);
            conn.Open();
            return conn;
        }

        private static MySqlCommand CreateCommand(MySqlConnection conn, string sql, MySqlParameter[] parameters)
        {
            MySqlCommand cmd = new MySqlCommand(sql, conn);
            if (parameters != null)
            {
                foreach (MySqlParameter p in parameters)
                {
                    // A C# null value is swapped for DBNull so that SQL NULL is sent; this changes
                    // the caller's parameter object itself.
                    if (p.Value == null) p.Value = DBNull.Value;
                    cmd.Parameters.Add(p);
                }
            }
            return cmd;
        }

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        public static int ExecuteSql(string sql, params MySqlParameter[] parameters)
        {
            try
            {
                using (MySqlConnection conn = OpenConnection())
                using (MySqlCommand cmd = CreateCommand(conn, sql, parameters))
                {
                    // The count is whatever the server reports; the stored-balance deduction, for
                    // example, treats 0 as no row matched.
                    return cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("执行SQL语句异常：" + sql + "，" + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// 执行查询，返回第一行第一列（无结果或DBNull时返回null）
        /// </summary>
        public static object GetSingle(string sql, params MySqlParameter[] parameters)
        {
            try
            {
                using (MySqlConnection conn = OpenConnection())
                using (MySqlCommand cmd = CreateCommand(conn, sql, parameters))
                {
                    object obj = cmd.ExecuteScalar();
                    // An empty result and a NULL first column both come back as null, so callers
                    // cannot tell them apart.
                    if (obj == null || obj == DBNull.Value)
                        return null;
                    return obj;
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("执行查询语句异常：" + sql + "，" + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// 执行查询，把每一行转换为实体（列与同名属性对应，不区分大小写）
        /// </summary>
        public static List<T> GetList<T>(string sql, params MySqlParameter[] parameters) where T : new()
        {
            List<T> list = new List<T>();
            try
            {
                using (MySqlConnection conn = OpenConnection())
                using (MySqlCommand cmd = CreateCommand(conn, sql, parameters))
                using (MySqlDataReader reader = cmd.ExecuteReader())
                {
                    PropertyInfo[] props = GetProperties(typeof(T));
                    // Columns are matched to properties once, before any row is read. A column
                    // without a matching property stays null here and is skipped on every row.
                    PropertyInfo[] columns = new PropertyInfo[reader.FieldCount];
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        string name = reader.GetName(i);
                        columns[i] = Array.Find(props, p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
                    }

                    while (reader.Read())
                    {
                        T model = new T();
                        for (int i = 0; i < columns.Length; i++)
                        {
                            // NULL values and unmapped columns leave the property as the
                            // parameterless constructor set it, e.g. 0 for an int.
                            if (columns[i] == null || reader.IsDBNull(i))
                                continue;
                            columns[i].SetValue(model, ConvertValue(reader.GetValue(i), columns[i].PropertyType));
                        }
                        list.Add(model);
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("执行查询语句异常：" + sql + "，" + ex.Message);
                throw;
            }
            return list;
        }

        /// <summary>
        /// 执行查询，返回第一行的实体（无记录时返回null）
        /// </summary>
        public static T GetModel<T>(string sql, params MySqlParameter[] parameters) where T : class, new()
        {
            List<T> list = GetList<T>(sql, parameters);
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// 新增一条记录：插入实体的每个简单类型属性（自增列identity除外，值为null的属性取列默认值）
        /// </summary>
        /// <returns>自增编号（LAST_INSERT_ID()），无自增列时返回1</returns>
        public static int Add<T>(T model, string table, string identity)
        {
            StringBuilder cols = new StringBuilder();
            StringBuilder vals = new StringBuilder();
            List<MySqlParameter> parameters = new List<MySqlParameter>();
            foreach (PropertyInfo p in GetProperties(typeof(T)))
            {
                // The identity column is left out so that the database assigns it; with identity
                // null, every non-null property is inserted.
                if (identity != null && string.Equals(p.Name, identity, StringComparison.OrdinalIgnoreCase))
                    continue;
                object value = p.GetValue(model);
                if (value == null)
                    continue;
                if (cols.Length > 0)
                {
                    cols.Append(",");
                    vals.Append(",");
                }
                cols.Append("`").Append(p.Name).Append("`");
                vals.Append("@").Append(p.Name);
                parameters.Add(new MySqlParameter("@" + p.Name, value));
            }

            // Table and property names go into the SQL text inside backticks, while values go
            // through parameters named after the properties. E.g. non-null properties A and B give
            // insert into `t` (`A`,`B`) values (@A,@B).
            string sql = "insert into `" + table + "` (" + cols + ") values (" + vals + ")";
            if (identity == null)
            {
                ExecuteSql(sql, parameters.ToArray());
                // Without an identity column the result is always 1, so it cannot serve as a
                // record number.
                return 1;
            }
            try
            {
                using (MySqlConnection conn = OpenConnection())
                using (MySqlCommand cmd = CreateCommand(conn, sql, parameters.ToArray()))
                {
                    cmd.ExecuteNonQuery();
                    // LastInsertedId comes from the same command and connection as the insert;
                    // converting it to int throws for a value beyond int range.
                    return Convert.ToInt32(cmd.LastInsertedId);
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("执行SQL语句异常：" + sql + "，" + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// 按主键修改记录：更新实体的所有简单类型属性
        /// </summary>
        public static bool Update<T>(T model, string table, string key)
        {
            StringBuilder sets = new StringBuilder();
            List<MySqlParameter> parameters = new List<MySqlParameter>();
            PropertyInfo keyProp = null;
            foreach (PropertyInfo p in GetProperties(typeof(T)))
            {
                // The key is matched without regard to case and kept out of the SET list. Unlike
                // Add, null values are written as NULL, so every mapped column is overwritten.
                if (string.Equals(p.Name, key, StringComparison.OrdinalIgnoreCase))
                {
                    keyProp = p;
                    continue;
                }
                if (sets.Length > 0) sets.Append(",");
                sets.Append("`").Append(p.Name).Append("`=@").Append(p.Name);
                parameters.Add(new MySqlParameter("@" + p.Name, p.GetValue(model) ?? DBNull.Value));
            }
            if (keyProp == null)
                throw new ArgumentException("实体" + typeof(T).Name + "没有主键属性" + key);

            parameters.Add(new MySqlParameter("@key__", keyProp.GetValue(model) ?? DBNull.Value));
            string sql = "update `" + table + "` set " + sets + " where `" + keyProp.Name + "`=@key__";
            return ExecuteSql(sql, parameters.ToArray()) > 0;
        }

        /// <summary>
        /// 取实体的简单类型可读写公共属性（即数据库列）
        /// </summary>
        private static PropertyInfo[] GetProperties(Type type)
        {
            // The property list is built once per type and kept for the life of the process.
            // GetOrAdd may run the factory twice if two threads ask first at the same time, but
            // both results are equal.
            return propertyCache.GetOrAdd(type, t =>
            {
                List<PropertyInfo> list = new List<PropertyInfo>();
                foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    // Only public, non-indexed instance properties with a public setter and a
                    // simple type count as columns; GetSetMethod excludes private setters, and
                    // nested objects and collections are ignored.
                    if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0
                        && p.GetSetMethod() != null && IsSimpleType(p.PropertyType))
                        list.Add(p);
                }
                return list.ToArray();
            });
        }

        private static bool IsSimpleType(Type type)
        {
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            return t == typeof(string) || t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(byte)
                || t == typeof(decimal) || t == typeof(double) || t == typeof(float) || t == typeof(bool) || t == typeof(DateTime);
        }

        /// <summary>
        /// 把数据库值转换为属性类型（含Nullable；tinyint/字符串转bool）
        /// </summary>
        private static object ConvertValue(object value, Type propertyType)
        {
            Type t = Nullable.GetUnderlyingType(propertyType) ?? propertyType;
            if (t.IsInstanceOfType(value))
                return value;
            if (t == typeof(string))
            {
                if (value is DateTime)
                    return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss");
                if (value is byte[])
                    return Encoding.UTF8.GetString((byte[])value);
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            if (t == typeof(bool))
            {
                string s = value as string;
                if (s != null)
                {
                    s = s.Trim();
                    // A string becomes true only for "1" or "true" in any letter case after
                    // trimming; "yes" or "2" give false.
                    return s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
                }
                // A ulong, the form in which BIT columns are read, is tested directly. Other
                // numbers go through decimal, so any non-zero value, e.g. 2 or -1, gives true.
                if (value is ulong)
                    return (ulong)value != 0;
                return Convert.ToDecimal(value, CultureInfo.InvariantCulture) != 0;
            }
            if (t == typeof(DateTime) && value is string)
                return Convert.ToDateTime(value);
            // Everything else goes through Convert.ChangeType, e.g. a long column into an int
            // property. An out-of-range value throws OverflowException, which GetList logs and
            // rethrows.
            return Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
        }
    }
}
