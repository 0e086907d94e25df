// 替身（stand-in）：客户端与停车场服务端（中心服务）之间的Socket消息，只记录发给服务端的内容；追缴欠费、优财支付查询按替身数据回答（默认无欠费、未支付）
using System.Collections.Concurrent;
using System.Collections.Generic;
using ACS_Parking.Commons.CommonData;
using Util;

namespace ACS_SocketLib
{
    /// <summary>
    /// 发给停车场服务端的消息（替身）
    /// </summary>
    public class Send_ServiceMessage
    {
        /// <summary>
        /// 服务端（追缴服务器）记录的欠费：车牌 → 欠费记录（由运行或测试设置，默认无欠费）
        /// </summary>
        public static readonly ConcurrentDictionary<string, List<ArrearData>> ArrearsCars = new ConcurrentDictionary<string, List<ArrearData>>();

        /// <summary>
        /// 通知服务端重新加载表缓存（线程方法）
        /// </summary>
        /// <param name="tableName">表名</param>
        public void UpdateTableCacle(object tableName)
        {
            LogFile.WriteLogMessage("【服务端】通知重新加载缓存表：" + tableName);
        }

        /// <summary>
        /// 发送车场余位到服务端
        /// </summary>
        /// <param name="parkingNumber">余位信息</param>
        /// <returns>true：已发送</returns>
        public bool SetParkingNumber(ParkingNumberInfo parkingNumber)
        {
            LogFile.WriteLogMessage("【服务端】发送余位：" + parkingNumber.emptyNum);
            // Fixed true; the count is only logged.
            return true;
        }

        /// <summary>
        /// 发送无感支付请求到服务端（支付结果由服务端另行通知客户端）
        /// </summary>
        /// <param name="nonSecretPay">无感支付请求</param>
        public void SendNonSecretPay(NonSecretPay nonSecretPay)
        {
            LogFile.WriteLogMessage("【服务端】发送无感支付请求：" + JSONConvert.GetJson(nonSecretPay));
        }

        /// <summary>
        /// 通过服务端向优财平台登记已付费/后付费（替身：按 Send_YouCaiServerMseeage 回答，默认未支付）
        /// </summary>
        /// <param name="acountNo">流水号</param>
        /// <param name="carCode">车牌号</param>
        /// <param name="inTime">进场时间</param>
        /// <param name="outTime">出场时间</param>
        /// <param name="payType">支付类型</param>
        /// <param name="amount">金额（分）</param>
        /// <param name="errMsg">错误信息</param>
        /// <returns>true：平台确认已支付</returns>
        public bool SendYouCaiPayInfo(string acountNo, string carCode, System.DateTime inTime, System.DateTime outTime, string payType, int amount, ref string errMsg)
        {
            LogFile.WriteLogMessage("【服务端】转发优财支付登记，流水号：" + acountNo + "，车牌：" + carCode + "，金额（分）：" + amount);
            // The answer comes from Send_YouCaiServerMseeage, which clears its one-shot NextPaid
            // flag on each call, so this returns false unless a test set that flag first.
            return new Send_YouCaiServerMseeage().DSendPayInfo(acountNo, carCode, inTime, outTime, payType, amount, ref errMsg);
        }

        /// <summary>
        /// 通过服务端向优财平台查询是否已支付（替身：按 Send_YouCaiServerMseeage 回答，默认未支付）
        /// </summary>
        /// <param name="acountNo">流水号</param>
        /// <param name="carCode">车牌号</param>
        /// <param name="inTime">进场时间</param>
        /// <param name="receivableAmount">应收金额（元）</param>
        /// <param name="parkingLotID">区域编号</param>
        /// <returns>true：已支付</returns>
        public bool SendYouCaiQureyPayInfo(string acountNo, string carCode, System.DateTime inTime, decimal receivableAmount, int parkingLotID)
        {
            LogFile.WriteLogMessage("【服务端】转发优财支付查询，流水号：" + acountNo + "，车牌：" + carCode);
            return new Send_YouCaiServerMseeage().YouCaiQueryPay(acountNo, carCode, inTime, receivableAmount, parkingLotID);
        }

        /// <summary>
        /// 向服务端（追缴服务器）查询车辆欠费记录
        /// </summary>
        /// <param name="carCode">车牌号</param>
        /// <param name="pageIndex">页码</param>
        /// <param name="pageSize">每页条数</param>
        /// <returns>欠费记录（无欠费为空列表）</returns>
        public List<ArrearData> SendQueryArrearsCar(string carCode, int pageIndex, int pageSize)
        {
            List<ArrearData> list;
            List<ArrearData> result = new List<ArrearData>();
            // Answers only from ArrearsCars; a null or unknown plate gives an empty list, never
            // null.
            if (carCode != null && ArrearsCars.TryGetValue(carCode, out list) && list != null)
            {
                // pageIndex counts from 0: index 1 with size 10 returns items 10 to 19, fewer or
                // none past the end of the list.
                int start = pageIndex * pageSize;
                for (int i = start; i < list.Count && i < start + pageSize; i++)
                    result.Add(list[i]);
            }
            LogFile.WriteLogMessage("【服务端】查询欠费，车牌：" + carCode + "，欠费记录数：" + result.Count);
            return result;
        }

        /// <summary>
        /// 上传进出场记录到服务端（手机平台，线程方法）
        /// </summary>
        /// <param name="message">记录（JSON）</param>
        public void UploadInOutRecordsToService(object message)
        {
            LogFile.WriteLogMessage("【服务端】上传进出场记录到手机平台：" + message);
        }

        /// <summary>
        /// 通过服务端上传停车数据到优财平台（线程方法）
        /// </summary>
        /// <param name="data">SendDataToYouCai 数据</param>
        public void UploadInOutRecordsToYouCaiService(object data)
        {
            LogFile.WriteLogMessage("【服务端】上传停车数据到优财平台：" + JSONConvert.GetJson(data));
        }
    }
}
