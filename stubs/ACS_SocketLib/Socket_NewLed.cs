// 替身（stand-in）：新协议车牌条屏/余位屏/收费屏（led_set_* 接口），只记录屏IP与显示内容
using Util;

namespace ACS_SocketLib
{
    /// <summary>
    /// 新协议条屏（替身）：每个命令返回0表示已发送
    /// </summary>
    public static class Socket_NewLed
    {
        /// <summary>
        /// 车牌条屏显示文字
        /// </summary>
        /// <param name="command">命令字</param>
        /// <param name="ledNo">屏号</param>
        /// <param name="ip">屏IP</param>
        /// <param name="port">屏端口</param>
        /// <param name="showTime">显示时间（秒）</param>
        /// <param name="text">显示内容</param>
        /// <returns>0：已发送</returns>
        public static int led_set_carcode(char command, int ledNo, string ip, int port, int showTime, string text)
        {
            LogFile.WriteLogMessage("LED " + ip + ":" + port + " 显示: " + text + "（屏号" + ledNo + "，命令" + command + "，" + showTime + "秒）");
            return 0;
        }

        /// <summary>
        /// 车牌条屏显示余位数
        /// </summary>
        /// <param name="ledNo">屏号</param>
        /// <param name="ip">屏IP</param>
        /// <param name="port">屏端口</param>
        /// <param name="preCount">余位数</param>
        /// <returns>0：已发送</returns>
        public static int led_set_yuwei(int ledNo, string ip, int port, int preCount)
        {
            LogFile.WriteLogMessage("LED " + ip + ":" + port + " 显示: 余位" + preCount + "（屏号" + ledNo + "）");
            return 0;
        }

        /// <summary>
        /// 余位屏显示数字
        /// </summary>
        /// <param name="command">命令字</param>
        /// <param name="ledNo">屏号</param>
        /// <param name="ip">屏IP</param>
        /// <param name="port">屏端口</param>
        /// <param name="color">颜色</param>
        /// <param name="mode">显示模式</param>
        /// <param name="stayTime">停留时间</param>
        /// <param name="number">数字</param>
        /// <param name="decimalDigits">小数位数</param>
        /// <returns>0：已发送</returns>
        public static int led_set_shownumber(char command, int ledNo, string ip, int port, int color, int mode, int stayTime, int number, int decimalDigits)
        {
            LogFile.WriteLogMessage("LED " + ip + ":" + port + " 显示: " + FormatNumber(number, decimalDigits) + "（屏号" + ledNo + "，命令" + command + "）");
            return 0;
        }

        /// <summary>
        /// 收费屏显示金额
        /// </summary>
        /// <param name="command">命令字</param>
        /// <param name="ledNo">屏号</param>
        /// <param name="ip">屏IP</param>
        /// <param name="port">屏端口</param>
        /// <param name="color">颜色</param>
        /// <param name="decimalDigits">小数位数</param>
        /// <param name="amountValue">金额（按小数位数放大的整数）</param>
        /// <returns>0：已发送</returns>
        public static int led_set_balance(char command, int ledNo, string ip, int port, int color, int decimalDigits, int amountValue)
        {
            LogFile.WriteLogMessage("LED " + ip + ":" + port + " 显示: " + FormatNumber(amountValue, decimalDigits) + "元（屏号" + ledNo + "，命令" + command + "）");
            return 0;
        }

        /// <summary>
        /// 按小数位数还原数字
        /// </summary>
        private static string FormatNumber(int value, int decimalDigits)
        {
            decimal number = value;
            for (int i = 0; i < decimalDigits; i++)
                number /= 10;
            return number.ToString();
        }
    }
}
