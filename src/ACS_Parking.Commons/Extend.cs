/*
 * Tells whether a plate code is a new-energy plate from its length and the letter at one of two
 * positions.
 */
namespace ACS_Parking.Commons
{
    /// <summary>
    /// 车牌扩展判断
    /// </summary>
    public static class Extend
    {
        /// <summary>
        /// 是否新能源车牌：8位车牌，小型车第3位为D/F，大型车末位为D/F
        /// </summary>
        /// <param name="carCode">车牌</param>
        public static bool isNewEnergyCar(string carCode)
        {
            if (string.IsNullOrEmpty(carCode))
                return false;
            string code = carCode.Trim().ToUpper();
            if (code.Length != 8)
                return false;
            // Both positions are checked without knowing the vehicle size, so any 8-character code
            // with D or F at index 2 or 7 returns true, in either case.
            return code[2] == 'D' || code[2] == 'F' || code[7] == 'D' || code[7] == 'F';
        }
    }
}
