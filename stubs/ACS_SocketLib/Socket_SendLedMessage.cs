// 替身（stand-in）：一体屏/条屏（RV150、RV170、BV50）的TCP报文协议，按行组出文字与语音报文，发送时只记录屏IP与显示内容
using System;
using System.Collections.Generic;
using System.Text;
using Util;

namespace ACS_SocketLib
{
    /// <summary>
    /// 条屏报文（替身）。报文由若干段组成，每段：类型(1字节) 行号(1字节) 长度(2字节) 内容(UTF-8)；
    /// 类型 01 文字，02 显示模式（内容为模式字节+颜色），03 语音，04 特殊显示文字
    /// </summary>
    public static class Socket_SendLedMessage
    {
        private const byte SegText = 0x01;
        private const byte SegMode = 0x02;
        private const byte SegVoice = 0x03;
        private const byte SegSpecial = 0x04;

        /// <summary>
        /// 组一段报文（十六进制字符串）
        /// </summary>
        private static string BuildSegment(byte type, int line, byte[] content)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(type.ToString("X2"));
            // The line number is cast to a byte, so only its low 8 bits are kept.
            sb.Append(((byte)line).ToString("X2"));
            sb.Append(content.Length.ToString("X4"));
            foreach (byte b in content)
                sb.Append(b.ToString("X2"));
            return sb.ToString();
        }

        /// <summary>
        /// 某行显示文字的报文
        /// </summary>
        /// <param name="text">文字</param>
        /// <param name="line">行号（0起）</param>
        /// <returns>十六进制字符串</returns>
        public static string GetHexStringDate(string text, int line)
        {
            return BuildSegment(SegText, line, Encoding.UTF8.GetBytes(text ?? ""));
        }

        /// <summary>
        /// 某行特殊显示（整屏滚动）文字的报文
        /// </summary>
        /// <param name="text">文字</param>
        /// <param name="line">行号（0起）</param>
        /// <returns>十六进制字符串</returns>
        public static string GetHexStringSpicalShow(string text, int line)
        {
            return BuildSegment(SegSpecial, line, Encoding.UTF8.GetBytes(text ?? ""));
        }

        /// <summary>
        /// 某行显示模式的报文
        /// </summary>
        /// <param name="mode">0 静止，1 滚动</param>
        /// <param name="line">行号（0起）</param>
        /// <param name="color">颜色</param>
        /// <returns>十六进制字符串</returns>
        public static string SetShowModelHex(int mode, int line, string color)
        {
            byte[] colorBytes = Encoding.UTF8.GetBytes(color ?? "");
            byte[] content = new byte[colorBytes.Length + 1];
            content[0] = (byte)mode;
            Array.Copy(colorBytes, 0, content, 1, colorBytes.Length);
            return BuildSegment(SegMode, line, content);
        }

        /// <summary>
        /// 播报一句语音的报文
        /// </summary>
        /// <param name="text">语音内容</param>
        /// <returns>十六进制字符串</returns>
        public static string GetPlayHYGL(string text)
        {
            return BuildSegment(SegVoice, 0, Encoding.UTF8.GetBytes(text ?? ""));
        }

        /// <summary>
        /// 播报语音加长期车有效天数的报文
        /// </summary>
        /// <param name="text">语音内容</param>
        /// <param name="validityDays">剩余有效天数</param>
        /// <returns>十六进制字符串</returns>
        public static string GetReplayValidity(string text, int validityDays)
        {
            return GetPlayHYGL(text + "，您的长期车还有" + validityDays + "天到期");
        }

        /// <summary>
        /// 播报缴费金额的报文
        /// </summary>
        /// <param name="money">金额（元）</param>
        /// <returns>十六进制字符串</returns>
        public static string GetReplayDate(decimal money)
        {
            return GetPlayHYGL("请缴费" + money.ToString("0.##") + "元");
        }

        /// <summary>
        /// 播报余额的报文
        /// </summary>
        /// <param name="balance">余额（元）</param>
        /// <returns>十六进制字符串</returns>
        public static string GetBalanceInfo(decimal balance)
        {
            return GetPlayHYGL("余额" + balance.ToString("0.##") + "元");
        }

        /// <summary>
        /// 语音内容对应的语音：文件名（不含扩展名，按语句命名）或语音报文
        /// </summary>
        /// <param name="text">语音内容</param>
        /// <param name="isHex">true：返回语音报文；false：返回语音文件名</param>
        /// <returns>文件名或十六进制字符串</returns>
        public static string GetPlayVoide(string text, bool isHex)
        {
            return isHex ? GetPlayHYGL(text) : (text ?? "");
        }

        /// <summary>
        /// 把报文发给条屏（替身：解析报文，记录屏IP与显示、播报内容）
        /// </summary>
        /// <param name="data">报文</param>
        /// <param name="ip">屏IP</param>
        /// <param name="port">屏端口</param>
        /// <returns>true：已发送</returns>
        public static bool SendClientMessage(byte[] data, string ip, int port)
        {
            // Nothing reaches a screen; the packet is decoded back into text only for the log.
            LogFile.WriteLogMessage("LED " + ip + ":" + port + " 显示: " + Describe(data));
            return true;
        }

        /// <summary>
        /// 报文内容说明：各行文字与语音
        /// </summary>
        private static string Describe(byte[] data)
        {
            if (data == null || data.Length == 0)
                return "（空）";
            List<string> lines = new List<string>();
            List<string> voices = new List<string>();
            int pos = 0;
            while (pos + 4 <= data.Length)
            {
                byte type = data[pos];
                int line = data[pos + 1];
                // Length is big-endian: bytes 00 05 mean 5 content bytes follow the 4-byte header.
                int length = (data[pos + 2] << 8) | data[pos + 3];
                if (pos + 4 + length > data.Length)
                    break;
                if (type == SegText || type == SegSpecial)
                    lines.Add("第" + (line + 1) + "行:" + Encoding.UTF8.GetString(data, pos + 4, length));
                else if (type == SegVoice)
                    voices.Add(Encoding.UTF8.GetString(data, pos + 4, length));
                pos += 4 + length;
            }
            // A truncated segment or a tail under 4 bytes leaves pos short of the end, and the
            // whole packet is then logged as raw hex instead.
            if (pos != data.Length)
                return "报文" + BitConverter.ToString(data).Replace("-", "");
            string text = string.Join(" ", lines);
            if (voices.Count > 0)
                text += (text.Length > 0 ? " " : "") + "播报:" + string.Join("，", voices);
            return text;
        }
    }
}
