/*
 * Encodes an Image as PNG bytes and returns an empty array, never null, when the image is null or
 * saving throws.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Util;

namespace ACS_Parking.Commons
{
    /// <summary>
    /// 图片处理
    /// </summary>
    public static class ImageInfo
    {
        /// <summary>
        /// 图片转为二进制数据（PNG）
        /// </summary>
        public static byte[] ImageToBytes(Image image)
        {
            if (image == null)
                return new byte[0];
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // Encoding errors are logged in the catch below instead of being passed to the
                    // caller.
                    image.Save(ms, ImageFormat.Png);
                    return ms.ToArray();
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("图片转二进制数据异常：" + ex.ToString());
                return new byte[0];
            }
        }
    }
}
