using System;
using System.Collections.Generic;
using ACS_Parking.Commons.CommonData;
using ACS_Parking.Model;
using Rennemex.Parking.Process_Trigger;

namespace ACS_Parking.Commons.CommonInterface
{
    /// <summary>
    /// 核心处理（Process_Camera）供客户端程序调用的入口
    /// </summary>
    public interface ICoreControl
    {
        /// <summary>
        /// 加载使用相机：连接相机、建立通道双相机、注册识别事件
        /// </summary>
        void Load_UpSelectCamera(List<view_camerabychannel> lstCamera);

        /// <summary>
        /// 收费确认并放行
        /// </summary>
        void Sure_Charge(OutUserinfo outUserinfo);

        /// <summary>
        /// ETC收费，返回是否交易成功
        /// </summary>
        bool ETC_Charge(OutUserinfo outUserinfo, int etcPayType, int timeOut = 5000);

        /// <summary>
        /// 操作员开关闸
        /// </summary>
        bool OperateGate(OperateGateData data);

        /// <summary>
        /// 通道条屏显示收费信息
        /// </summary>
        void ShowLed(LedInfoData data);

        /// <summary>
        /// 无配置相机的入口触发进场
        /// </summary>
        bool TriggerCarCodeIn(TriggerCarCodeInData data);

        /// <summary>
        /// 无配置相机的出口触发出场
        /// </summary>
        bool TriggerCarCodeOut(TriggerCarCodeOutData data);

        /// <summary>
        /// 二次触发（参数为ReTriggerCarCodeData的JSON）
        /// </summary>
        void ProcessReTriggerCarCode(object obj);

        /// <summary>
        /// 车牌或卡模式：该车牌是否已由卡片处理
        /// </summary>
        bool Process_CarCodeOrSerial(int parkingLotID, int ChannelID, string CarCode, string ImagePath, string IsIn);

        /// <summary>
        /// 车牌和卡模式：卡片是否已为该车牌触发
        /// </summary>
        bool Process_CarCodeAndSerial(string StationType, string StationNo, string CarCode, string ChargeNo, string IsIn, string ImagePath, int ChannelID);

        /// <summary>
        /// 手机缴费成功后放行
        /// </summary>
        void ProcessAppChargeSuccess(string carCode, DateTime inTime, DateTime outTime);

        /// <summary>
        /// 票箱：发送允许取卡命令
        /// </summary>
        void Send_GetCardInterval(pb_station model_station, string NewCarCode, int inOrOut);

        /// <summary>
        /// 票箱：发送车位已满
        /// </summary>
        void Send_ParkingFull(pb_station model_station);
    }
}
