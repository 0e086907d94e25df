// 替身（stand-in）：苏通ETC库的停车工具（车牌颜色代码、出场订单号）
using System;

namespace SuTongETCLib.Util
{
    /// <summary>
    /// 停车工具
    /// </summary>
    public static class ParkUtil
    {
        /// <summary>
        /// 车牌颜色转ETC车牌颜色代码：0 蓝，1 黄，2 黑，3 白，4 渐变绿，5 黄绿双拼，6 蓝白渐变，11 绿，12 红；无法识别按蓝色
        /// </summary>
        /// <param name="plateColor">识别的车牌颜色（如“蓝色”“黄色”“绿色”）</param>
        /// <returns>颜色代码</returns>
        public static string GetVehplateColor(string plateColor)
        {
            string color = plateColor ?? "";
            if (color.Contains("黄绿")) return "5";
            if (color.Contains("渐变绿") || color.Contains("新能源")) return "4";
            if (color.Contains("蓝白")) return "6";
            if (color.Contains("黄")) return "1";
            if (color.Contains("黑")) return "2";
            if (color.Contains("白")) return "3";
            if (color.Contains("绿")) return "11";
            if (color.Contains("红")) return "12";
            return "0";
        }

        /// <summary>
        /// 生成出场订单号：出场时间（yyyyMMddHHmmssfff）+ 3位通道编号
        /// </summary>
        /// <param name="outTime">出场时间</param>
        /// <param name="channelID">通道编号</param>
        /// <returns>出场订单号</returns>
        public static string BuildExitOrderNo(DateTime outTime, int channelID)
        {
            return outTime.ToString("yyyyMMddHHmmssfff") + channelID.ToString().PadLeft(3, '0');
        }
    }
}
