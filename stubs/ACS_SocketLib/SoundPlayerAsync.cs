// 替身（stand-in）：Windows多媒体接口 winmm.dll mciSendString 与声卡，只记录播放的文件与命令
using Util;

namespace ACS_SocketLib
{
    /// <summary>
    /// 声音播放（替身）
    /// </summary>
    public static class SoundPlayerAsync
    {
        /// <summary>
        /// 发送MCI命令（如 open "文件" alias song、play song、close song）
        /// </summary>
        /// <param name="command">MCI命令</param>
        /// <param name="returnString">返回信息缓冲</param>
        /// <param name="returnLength">缓冲长度</param>
        /// <param name="hwndCallback">回调窗口句柄</param>
        /// <returns>0：成功</returns>
        public static int mciSendString(string command, string returnString, int returnLength, int hwndCallback)
        {
            string text = command ?? "";
            int start = text.IndexOf('"');
            int end = start >= 0 ? text.IndexOf('"', start + 1) : -1;
            if (end > start)
                LogFile.WriteLogMessage("【声卡】播放文件：" + text.Substring(start + 1, end - start - 1));
            else
                LogFile.WriteLogMessage("【声卡】" + text);
            return 0;
        }
    }
}
