/*
 * Shared test fixture. Reset drops and recreates the acs_parking_test MySQL database over a Unix
 * socket from the schema script, the demo data and any per-test SQL, then reloads caches and
 * cameras into one Process_Camera core kept for the whole run. Wait polls because the core writes
 * to the database and acts on gates from background threads. LogMark and LogSince let a test read
 * only log text appended after a chosen point. The assembly attribute turns off parallel tests,
 * because the database, static config and core are shared.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using ACS_Parking.Commons;
using ACS_Parking.DAL;
using Rennemex.Parking.Process_Trigger;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Process_Trigger.Tests
{
    /// <summary>
    /// 测试库：每个测试重建 acs_parking_test（结构 + 示例车场数据），共用一个核心实例
    /// </summary>
    public static class TestDb
    {
        public static Process_Camera Core;

        static string Root()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Rennemex.Parking.Process_Trigger.csproj"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }

        /// <summary>
        /// 重建测试库并加载示例数据及附加语句，重新加载缓存与相机
        /// </summary>
        public static Process_Camera Reset(string extraSql = "")
        {
            ThreadPool.SetMinThreads(64, 64);
            CultureInfo zh = new CultureInfo("zh-CN");
            CultureInfo.DefaultThreadCurrentCulture = zh;
            Thread.CurrentThread.CurrentCulture = zh;
            string socket = "Server=/run/mysqld/mysqld.sock;Protocol=Unix;User ID=root;AllowUserVariables=true;Character Set=utf8mb4;";
            DbHelperMySQL.ConnectionString = socket;
            // The first connection has no database, so it can drop and create one. The database
            // name is appended only afterwards.
            DbHelperMySQL.ExecuteSql("DROP DATABASE IF EXISTS acs_parking_test");
            DbHelperMySQL.ExecuteSql("CREATE DATABASE acs_parking_test CHARACTER SET utf8mb4");
            DbHelperMySQL.ConnectionString = socket + "Database=acs_parking_test";
            string root = Root();
            string sql = File.ReadAllText(Path.Combine(root, "sql/acs_parking.sql")) + "\n" + File.ReadAllText(Path.Combine(root, "examples/ParkingHost/demo.sql")) + "\n" + extraSql;
            // Splits at semicolons that end a line and skips pieces that are empty once whole-line
            // -- comments are removed. For example, "-- note;\n" yields nothing to execute.
            foreach (string stmt in Regex.Split(sql, @";\s*\n"))
                if (Regex.Replace(stmt, @"(?m)^\s*--.*$", "").Trim().Length > 0) DbHelperMySQL.ExecuteSql(stmt);
            TableDataCache.LoadAll();
            // A zero interval means repeated recognitions from one camera are not suppressed
            // inside this process, unlike the child host in ServiceTests.
            ModelInfo.CameraResultTimeInterval = 0;
            // The waiting-car list is static, so entries left by an earlier test are cleared here.
            Process_Camera.List_tempCarWaitInfo.Clear();
            // The core is created only once. Later resets reuse it and just reload the camera list
            // from the refreshed cache.
            if (Core == null) Core = new Process_Camera(true);
            Core.Load_UpSelectCamera(TableDataCache.AllModelCameraList);
            return Core;
        }

        /// <summary>
        /// 等待条件成立（后台线程写库、开闸）
        /// </summary>
        public static bool Wait(Func<bool> condition, int milliseconds = 5000)
        {
            // Polls every 100 ms until the deadline, then checks one last time, so a condition
            // that becomes true at the very end still passes.
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                if (condition()) return true;
                Thread.Sleep(100);
            }
            return condition();
        }

        public static object Scalar(string sql)
        {
            return DbHelperMySQL.GetSingle(sql);
        }

        public static int Count(string sql)
        {
            return Convert.ToInt32(Scalar(sql));
        }

        /// <summary>
        /// 当天日志中本测试开始后写入的内容（dir 为写日志进程的工作目录，默认本进程）
        /// </summary>
        public static string LogSince(long start, string dir = null)
        {
            // Logs go to one file per day named yyyy-MM-dd.log under Log in the given directory,
            // or under the current directory by default.
            string file = Path.Combine(dir ?? Environment.CurrentDirectory, "Log", DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            if (!File.Exists(file)) return "";
            // ReadWrite sharing allows reading while the logger still has the file open.
            using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // The offset is clamped to the file length. For example, a mark of 5000 on a new
                // day's 300-byte file seeks to 300 and returns an empty string.
                fs.Seek(Math.Min(start, fs.Length), SeekOrigin.Begin);
                return new StreamReader(fs).ReadToEnd();
            }
        }

        public static long LogMark()
        {
            string file = Path.Combine(Environment.CurrentDirectory, "Log", DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            // Returns 0 when no log file exists yet, so a later LogSince reads the whole file once
            // it appears.
            return File.Exists(file) ? new FileInfo(file).Length : 0;
        }
    }
}
