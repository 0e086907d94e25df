// 替身（stand-in）：票箱（出票机/读卡机）TCP服务，命令只记录日志，返回“已发送”
using System;
using ACS_Parking.Model;
using Util;

namespace ACS_SocketLib
{
    /// <summary>
    /// 票箱服务（替身）
    /// </summary>
    public class Send_TicketBoxTcpService
    {
        /// <summary>
        /// 票箱开闸
        /// </summary>
        /// <param name="stationType">票箱类型</param>
        /// <param name="stationNo">票箱编号</param>
        /// <param name="inOrOut">0 进场，1 出场</param>
        /// <param name="serverIp">票箱服务IP</param>
        /// <param name="carCode">车牌号</param>
        /// <param name="channelID">通道编号</param>
        /// <param name="imagePath">图片路径</param>
        /// <param name="operatorID">操作员编号</param>
        /// <param name="eventDt">识别时间</param>
        /// <returns>0：开闸命令已发送</returns>
        public int TOCS_TB_OpenBarrier(string stationType, string stationNo, int inOrOut, string serverIp, string carCode, int channelID, string imagePath, int operatorID, DateTime eventDt)
        {
            LogFile.WriteLogMessage("【票箱】" + stationType + stationNo + "（服务" + serverIp + "）开闸，" + (inOrOut == 0 ? "进场" : "出场")
                + "，车牌：" + carCode + "，通道：" + channelID + "，操作员：" + operatorID + "，识别时间：" + eventDt.ToString("yyyy-MM-dd HH:mm:ss"));
            return 0;
        }

        /// <summary>
        /// 票箱屏显示车牌（线程方法，参数格式：类型@编号@第一行@第二行）
        /// </summary>
        /// <param name="message">显示内容</param>
        public void Send_TicketLedCarCode(object message)
        {
            string[] parts = (message == null ? "" : message.ToString()).Split('@');
            if (parts.Length >= 4)
                LogFile.WriteLogMessage("【票箱】" + parts[0] + parts[1] + " 显示: " + parts[2] + " " + parts[3]);
            else
                LogFile.WriteLogMessage("【票箱】显示: " + message);
        }

        /// <summary>
        /// 票箱屏显示应收金额
        /// </summary>
        /// <param name="stationNo">票箱编号</param>
        /// <param name="amount">金额（元）</param>
        /// <returns>true：已发送</returns>
        public bool SendTicketBoxLedShowReceivableAmount(string stationNo, string amount)
        {
            LogFile.WriteLogMessage("【票箱】" + stationNo + " 显示: 应收" + amount + "元");
            return true;
        }

        /// <summary>
        /// 票箱提示重复停车
        /// </summary>
        /// <param name="station">票箱</param>
        /// <param name="type">0 场内已存在（重复进场），1 场内不存在（未入场）</param>
        /// <returns>true：已发送</returns>
        public bool SendRepeartParkingTicketBoxInfo(pb_station station, string type)
        {
            LogFile.WriteLogMessage("【票箱】" + station.StationType + station.StationNo + "（" + station.StationIp + "）提示: "
                + (type == "0" ? "车辆已在场内" : "车辆未入场"));
            return true;
        }

        /// <summary>
        /// 发送允许取卡时延
        /// </summary>
        /// <param name="station">票箱</param>
        /// <param name="interval">允许取卡时延</param>
        /// <returns>true：已发送</returns>
        public bool Send_GetCardInterval(pb_station station, int interval)
        {
            LogFile.WriteLogMessage("【票箱】" + station.StationType + station.StationNo + "（" + station.StationIp + "）允许取卡，时延：" + interval);
            return true;
        }

        /// <summary>
        /// 票箱播放语音
        /// </summary>
        /// <param name="stationType">票箱类型</param>
        /// <param name="stationNo">票箱编号</param>
        /// <param name="volume">音量（0 默认）</param>
        /// <param name="voiceCode">语音代码</param>
        /// <returns>true：已发送</returns>
        public bool TicketBoxVoice_SendServiceRequest(string stationType, string stationNo, int volume, string voiceCode)
        {
            LogFile.WriteLogMessage("【票箱】" + stationType + stationNo + " 播放语音: " + voiceCode);
            return true;
        }

        /// <summary>
        /// 票箱屏显示两行文字
        /// </summary>
        /// <param name="stationType">票箱类型</param>
        /// <param name="stationNo">票箱编号</param>
        /// <param name="screen">屏号</param>
        /// <param name="lineOneMode">第一行显示参数</param>
        /// <param name="lineOneText">第一行文字</param>
        /// <param name="lineTwoMode">第二行显示参数</param>
        /// <param name="lineTwoText">第二行文字</param>
        /// <returns>true：已发送</returns>
        public bool TicketBoxLed_SendServiceRequest(string stationType, string stationNo, string screen, string lineOneMode, string lineOneText, string lineTwoMode, string lineTwoText)
        {
            LogFile.WriteLogMessage("【票箱】" + stationType + stationNo + " 显示: " + lineOneText + " " + lineTwoText);
            return true;
        }
    }
}
