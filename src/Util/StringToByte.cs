/*
 * Parses a hex string into bytes, two characters per byte, after removing spaces.
 */
using System;

namespace Util
{
    /// <summary>
    /// 十六进制字符串转换
    /// </summary>
    public static class StringToByte
    {
        /// <summary>
        /// 十六进制字符串转字节数组（忽略空格；奇数长度时最后一个字符按一位十六进制处理）
        /// </summary>
        /// <param name="hexString">十六进制字符串，如"0A1B"或"0A 1B"</param>
        /// <returns>字节数组</returns>
        public static byte[] strToToHexByte(string hexString)
        {
            if (string.IsNullOrEmpty(hexString))
                return new byte[0];
            hexString = hexString.Replace(" ", "");
            // On odd length a 0 is inserted before the last character, so "ABC" becomes "AB0C" and
            // yields 0xAB, 0x0C.
            if ((hexString.Length % 2) != 0)
                hexString = hexString.Substring(0, hexString.Length - 1) + "0" + hexString.Substring(hexString.Length - 1);
            byte[] returnBytes = new byte[hexString.Length / 2];
            // Convert.ToByte with base 16 throws FormatException on any non-hex character, and
            // nothing here catches it.
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            return returnBytes;
        }
    }
}
