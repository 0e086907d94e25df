// 替身（stand-in）：优财支付平台服务（服务器版直连），只记录上传内容；支付登记与支付查询默认回答未支付，只有测试自己设置 NextPaid 时才支付
using System;
using Util;

namespace ACS_SocketLib
{
    /// <summary>
    /// 优财平台消息（替身）
    /// </summary>
    public class Send_YouCaiServerMseeage
    {
        /// <summary>
        /// 下一次支付登记或支付查询回答已支付（由测试设置，用一次后清空；未设置时回答未支付）
        /// </summary>
        public static bool NextPaid;

        /// <summary>
        /// 上传停车数据到优财平台（线程方法）
        /// </summary>
        /// <param name="data">SendDataToYouCai 数据</param>
        public void SendParkingMessage(object data)
        {
            LogFile.WriteLogMessage("【优财平台】上传停车数据：" + JSONConvert.GetJson(data));
        }

        /// <summary>
        /// 向优财平台登记已付费/后付费
        /// </summary>
        /// <param name="acountNo">流水号</param>
        /// <param name="carCode">车牌号</param>
        /// <param name="inTime">进场时间</param>
        /// <param name="outTime">出场时间</param>
        /// <param name="payType">支付类型</param>
        /// <param name="amount">金额（分）</param>
        /// <param name="errMsg">未支付的原因</param>
        /// <returns>true：平台确认已支付</returns>
        public bool DSendPayInfo(string acountNo, string carCode, DateTime inTime, DateTime outTime, string payType, int amount, ref string errMsg)
        {
            bool paid = NextPaid;
            NextPaid = false;
            errMsg = paid ? "" : "优财平台未确认支付，车牌：" + carCode + "，金额：" + (amount / 100m).ToString("0.00") + "元";
            LogFile.WriteLogMessage("【优财平台】支付登记，流水号：" + acountNo + "，车牌：" + carCode + "，进场：" + inTime.ToString("yyyy-MM-dd HH:mm:ss")
                + "，出场：" + outTime.ToString("yyyy-MM-dd HH:mm:ss") + "，支付类型：" + payType + "，金额（分）：" + amount + "，结果：" + (paid ? "已支付" : "未支付"));
            return paid;
        }

        /// <summary>
        /// 向优财平台查询是否已支付
        /// </summary>
        /// <param name="acountNo">流水号</param>
        /// <param name="carCode">车牌号</param>
        /// <param name="inTime">进场时间</param>
        /// <param name="receivableAmount">应收金额（元）</param>
        /// <param name="parkingLotID">区域编号</param>
        /// <returns>true：已支付</returns>
        public bool YouCaiQueryPay(string acountNo, string carCode, DateTime inTime, decimal receivableAmount, int parkingLotID)
        {
            bool paid = NextPaid;
            NextPaid = false;
            LogFile.WriteLogMessage("【优财平台】支付查询，流水号：" + acountNo + "，车牌：" + carCode + "，进场：" + inTime.ToString("yyyy-MM-dd HH:mm:ss")
                + "，应收：" + receivableAmount + "，区域：" + parkingLotID + "，结果：" + (paid ? "已支付" : "未支付"));
            return paid;
        }
    }
}
