/*
 * Normalizes a plate for display, mapping empty and unrecognized values to 无车牌.
 */
using System;

namespace ACS_Parking.Commons.CommonBusiness
{
    /// <summary>
    /// 数据处理：显示用的车牌文字
    /// </summary>
    public static class OperateDataClass
    {
        /// <summary>
        /// 显示用车牌：空、未识别（ff/FF/未识别/无牌...）统一为“无车牌”，其余为去空格的车牌
        /// </summary>
        /// <param name="carCode">识别或存储的车牌</param>
        public static string GetDisPlayCarCode(string carCode)
        {
            if (string.IsNullOrWhiteSpace(carCode))
                return "无车牌";

            // Trimming comes first, so " FF " becomes "FF", matches ff ignoring case and yields
            // 无车牌; "无牌" matches by its prefix.
            string code = carCode.Trim();
            if (code.Equals("ff", StringComparison.OrdinalIgnoreCase)
                || code.StartsWith("无", StringComparison.Ordinal)
                || code.StartsWith("未识别", StringComparison.Ordinal))
                return "无车牌";

            return code;
        }
    }
}
