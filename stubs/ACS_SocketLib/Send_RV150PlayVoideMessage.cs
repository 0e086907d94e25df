// 替身（stand-in）：RV150一体屏在线语音播放，只记录屏IP与播放的语音文件
using System.Collections.Generic;
using Util;

namespace ACS_SocketLib
{
    /// <summary>
    /// RV150一体屏语音（替身）
    /// </summary>
    public class Send_RV150PlayVoideMessage
    {
        /// <summary>
        /// 组织播放列表：依次为语音文件，金额（大于0时）、有效天数（大于0时）
        /// </summary>
        /// <param name="file1">语音文件1</param>
        /// <param name="file2">语音文件2</param>
        /// <param name="file3">语音文件3</param>
        /// <param name="money">金额（元）</param>
        /// <param name="file4">语音文件4</param>
        /// <param name="file5">语音文件5</param>
        /// <param name="file6">语音文件6</param>
        /// <param name="file7">语音文件7</param>
        /// <param name="validityDays">长期车剩余有效天数</param>
        /// <param name="file8">语音文件8</param>
        /// <returns>播放列表</returns>
        public static List<string> GetPlayVoidPathList(string file1, string file2, string file3, decimal money, string file4, string file5, string file6, string file7, int validityDays, string file8)
        {
            List<string> list = new List<string>();
            foreach (string file in new string[] { file1, file2, file3 })
            {
                if (!string.IsNullOrEmpty(file)) list.Add(file);
            }
            if (money > 0) list.Add(money.ToString("0.##") + "元");
            foreach (string file in new string[] { file4, file5, file6, file7 })
            {
                if (!string.IsNullOrEmpty(file)) list.Add(file);
            }
            if (validityDays > 0) list.Add(validityDays + "天");
            if (!string.IsNullOrEmpty(file8)) list.Add(file8);
            return list;
        }

        /// <summary>
        /// 一体屏播放语音
        /// </summary>
        /// <param name="ip">屏IP</param>
        /// <param name="port">语音端口</param>
        /// <param name="playList">播放列表</param>
        /// <returns>true：已发送</returns>
        public bool RV150PlayVoide(string ip, int port, List<string> playList)
        {
            // Only logs the playlist, joined by full-width commas; nothing is played and the
            // result is a fixed true.
            LogFile.WriteLogMessage("LED " + ip + ":" + port + " 播放: " + string.Join("，", playList));
            return true;
        }
    }
}
