/*
 * Tells whether a plate should skip the long-term validity announcement: empty input, the
 * placeholder texts, or the special prefixes and suffixes.
 */
namespace ACS_Parking.Commons
{
    /// <summary>
    /// 车辆实体辅助判断
    /// </summary>
    public static class EntityHelper
    {
        /// <summary>
        /// 是否特殊情况（未识别车牌，或警车、武警、使领馆等特殊车牌），特殊情况不播报长期车有效期
        /// </summary>
        /// <param name="carCode">车牌</param>
        public static bool IsSpecialCase(string carCode)
        {
            if (string.IsNullOrEmpty(carCode))
                return true;
            string code = carCode.Trim().ToUpper();
            if (code == "无车牌" || code == "未识别")
                return true;
            // The checks run on the upper-cased code, so a lowercase "wj" prefix also matches.
            return code.EndsWith("警") || code.StartsWith("WJ") || code.EndsWith("使") || code.EndsWith("领") || code.StartsWith("使");
        }
    }
}
