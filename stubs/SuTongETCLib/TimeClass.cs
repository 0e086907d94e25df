// 替身（stand-in）：苏通ETC库的时间工具（停车时长）
using System;

namespace SuTongETCLib.Util
{
    /// <summary>
    /// 时间工具
    /// </summary>
    public static class TimeClass
    {
        /// <summary>
        /// 两个时间之间的秒数（不足一秒舍去，结束早于开始为0）
        /// </summary>
        /// <param name="beginTime">开始（进场）时间</param>
        /// <param name="endTime">结束（出场）时间</param>
        /// <returns>秒数</returns>
        public static string GetTimeInterval(DateTime beginTime, DateTime endTime)
        {
            long seconds = (long)(endTime - beginTime).TotalSeconds;
            return (seconds < 0 ? 0 : seconds).ToString();
        }
    }
}
