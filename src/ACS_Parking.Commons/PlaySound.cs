/*
 * Plays voice prompt files from the Sound folder under the application base directory, and spells
 * money amounts in Chinese uppercase characters that each have their own voice file. getRMB splits
 * an amount into yuan, jiao and fen. IntegerToRMB cuts the yuan into four-digit sections, and
 * SectionToRMB spells each section. checkandDXplaySound maps one character to its file name. Both
 * public play methods go through Play, which issues MCI commands under one lock on a single alias,
 * so a new prompt cuts off the previous one.
 */
using System;
using System.IO;
using System.Text;
using ACS_SocketLib;
using Util;

namespace ACS_Parking.Commons
{
    /// <summary>
    /// 语音播放：通过MCI（SoundPlayerAsync）播放程序目录 Sound 下的语音文件，金额转中文大写
    /// </summary>
    public static class PlaySound
    {
        /// <summary>
        /// 中文大写数字
        /// </summary>
        private const string RMBDigits = "零壹贰叁肆伍陆柒捌玖";

        /// <summary>
        /// 有语音文件的字（数字、单位）
        /// </summary>
        private const string SoundChars = "零壹贰叁肆伍陆柒捌玖两拾佰仟万亿元角分";

        /// <summary>
        /// Guards the close/open/play sequence so two threads cannot interleave commands on the
        /// shared alias song.
        /// </summary>
        private static readonly object lockPlay = new object();

        /// <summary>
        /// 播放语音文件（异步播放，调用方自行等待）
        /// </summary>
        /// <param name="fileName">语音文件名，如“欢迎光临.wav”</param>
        public static void PlayVoiceFile(string fileName)
        {
            Play(fileName);
        }

        /// <summary>
        /// 播放进出场语音（异步播放，调用方等待timer毫秒后关闭）
        /// </summary>
        /// <param name="fileName">语音文件名</param>
        /// <param name="timer">播放时长（毫秒）</param>
        public static void playInSound(string fileName, int timer)
        {
            // timer is only written to the log; this method neither waits nor stops playback after
            // it.
            LogFile.WriteLogMessage("播放语音：" + fileName + "，时长：" + timer + "毫秒");
            Play(fileName);
        }

        /// <summary>
        /// 取一个中文大写字（数字或单位）对应的语音文件名
        /// </summary>
        /// <param name="value">中文大写字，如“伍”“拾”“元”</param>
        /// <returns>语音文件名，如“伍.wav”；无对应语音时为空字符串</returns>
        public static string checkandDXplaySound(char value)
        {
            // '伍' gives 伍.wav, while a character outside SoundChars, such as 整, gives an empty
            // string.
            if (SoundChars.IndexOf(value) < 0)
                return string.Empty;
            return value + ".wav";
        }

        /// <summary>
        /// 金额转中文大写，如 15 → “壹拾伍元”，2.5 → “贰元伍角”；0 为空字符串
        /// </summary>
        /// <param name="money">金额（取两位小数，按绝对值）</param>
        public static string getRMB(decimal money)
        {
            // Negative amounts are spelt as their absolute value. Rounding first keeps the cent
            // arithmetic exact: 2.456 becomes 2.46, which gives yuan 2, jiao 4 and fen 6.
            money = Math.Round(Math.Abs(money), 2);
            if (money == 0)
                return string.Empty;

            long yuan = (long)Math.Floor(money);
            int cents = (int)((money - yuan) * 100);
            int jiao = cents / 10;
            int fen = cents % 10;

            StringBuilder sb = new StringBuilder();
            if (yuan > 0)
                sb.Append(IntegerToRMB(yuan)).Append("元");
            // A missing jiao between yuan and fen is spoken as 零, so 2.05 gives 贰元零伍分, but 0.05
            // gives just 伍分.
            if (jiao > 0)
                sb.Append(RMBDigits[jiao]).Append("角");
            else if (fen > 0 && yuan > 0)
                sb.Append("零");
            if (fen > 0)
                sb.Append(RMBDigits[fen]).Append("分");
            return sb.ToString();
        }

        /// <summary>
        /// 整数转中文大写（每四位一节：万、亿）
        /// </summary>
        private static string IntegerToRMB(long value)
        {
            string[] sectionUnits = { "", "万", "亿", "万亿" };
            int[] sections = new int[4];
            int count = 0;
            // Sections are stored lowest first, at most four of them (units up to 万亿); for
            // example, 10005 gives sections 5 and 1.
            while (value > 0 && count < sections.Length)
            {
                sections[count++] = (int)(value % 10000);
                value /= 10000;
            }

            StringBuilder sb = new StringBuilder();
            bool needZero = false;
            for (int i = count - 1; i >= 0; i--)
            {
                int section = sections[i];
                if (section == 0)
                {
                    if (sb.Length > 0) needZero = true;
                    continue;
                }
                // A 零 is added after a skipped all-zero section, or before a section below 1000,
                // so 10005 gives 壹万零伍. Trailing zero sections add nothing, so 100000000 gives 壹亿.
                if (sb.Length > 0 && (needZero || section < 1000))
                    sb.Append("零");
                sb.Append(SectionToRMB(section)).Append(sectionUnits[i]);
                needZero = false;
            }
            return sb.ToString();
        }

        /// <summary>
        /// 四位以内的数转中文大写（仟佰拾）
        /// </summary>
        private static string SectionToRMB(int section)
        {
            string[] units = { "", "拾", "佰", "仟" };
            StringBuilder sb = new StringBuilder();
            bool zeroPending = false;
            for (int pos = 3; pos >= 0; pos--)
            {
                // A zero only marks a pending 零 once some digit has been written, and that 零 is
                // emitted just before the next nonzero digit, so 1010 gives 壹仟零壹拾 and 100 gives
                // 壹佰.
                int digit = section / (int)Math.Pow(10, pos) % 10;
                if (digit == 0)
                {
                    if (sb.Length > 0) zeroPending = true;
                    continue;
                }
                if (zeroPending)
                    sb.Append("零");
                sb.Append(RMBDigits[digit]).Append(units[pos]);
                zeroPending = false;
            }
            return sb.ToString();
        }

        /// <summary>
        /// 通过MCI打开并播放语音文件（别名song，先关闭上一个）
        /// </summary>
        private static void Play(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return;
            try
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sound", fileName);
                lock (lockPlay)
                {
                    // Closing first stops any prompt that is still playing and frees the alias so
                    // the open below can reuse it.
                    SoundPlayerAsync.mciSendString("close song", null, 0, 0);
                    SoundPlayerAsync.mciSendString("open \"" + path + "\" alias song", null, 0, 0);
                    SoundPlayerAsync.mciSendString("play song", null, 0, 0);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so callers get no signal that a prompt failed
                // to play.
                LogFile.WriteErrorLogMessage("播放语音文件" + fileName + "失败，" + ex.Message);
            }
        }
    }
}
