/*
 * Holds merchant coupons for a vehicle leaving the lot and saves one tc_Charge_JMRecord per
 * coupon. It fills each record from the coupon and from the Serial, CarCode, InTime and ChannelID
 * members of the base class.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.Model;
using Util;

namespace ACS_Parking.Commons
{
    /// <summary>
    /// 线上商户优惠券减免（客户端扫码获取后设置到出场信息）
    /// </summary>
    public class ReliefOnline : DisCountBarCodeAbstractClass
    {
        /// <summary>
        /// 商户优惠券
        /// </summary>
        public List<MallConsumerReliefModel> MallConsumerReliefModelList { get; set; } = new List<MallConsumerReliefModel>();

        /// <summary>
        /// 每张优惠券保存一条减免记录（tc_Charge_JMRecord）
        /// </summary>
        public override bool SaveJMRecord(DateTime operatorDate, long chargeRecordID, int operatorID)
        {
            // A null or empty coupon list counts as success.
            bool result = true;
            if (MallConsumerReliefModelList == null || MallConsumerReliefModelList.Count == 0)
                return result;

            // An operatorID of 0 falls back to the operator held in OperatorInfo.
            int opID = operatorID != 0 ? operatorID : OperatorInfo.Model_operator.OperatorID;
            ACS_Parking.BLL.tc_Charge_JMRecord bll = new ACS_Parking.BLL.tc_Charge_JMRecord();
            // Each coupon is saved on its own. A failed Add or an exception marks the result false
            // but the loop goes on, so some records may be saved while the method returns false.
            foreach (MallConsumerReliefModel item in MallConsumerReliefModelList)
            {
                try
                {
                    tc_Charge_JMRecord record = new tc_Charge_JMRecord()
                    {
                        UserName = item.ShopName ?? "",
                        Serial = Serial ?? "",
                        CarCode = CarCode ?? "",
                        InTime = InTime,
                        DeviceSysID = ChannelID,
                        JMMoney = item.ReliefMoney,
                        JMTime = item.ReliefMinutes,
                        JMCodes = item.BarCode ?? "",
                        OperatorId = opID.ToString(),
                        OperatorDate = operatorDate
                    };
                    // chargeRecordID is not written into the record. It only appears in the log
                    // messages.
                    if (!bll.Add(record))
                    {
                        result = false;
                        LogFile.WriteLogMessage("【出场】" + CarCode + "保存商户优惠券减免记录失败，券号：" + item.BarCode + "，收费记录：" + chargeRecordID);
                    }
                    else
                    {
                        LogFile.WriteLogMessage("【出场】" + CarCode + "保存商户优惠券减免记录，券号：" + item.BarCode + "，减免" + item.ReliefMoney + "元，收费记录：" + chargeRecordID);
                    }
                }
                catch (Exception ex)
                {
                    result = false;
                    LogFile.WriteErrorLogMessage("【出场】" + CarCode + "保存商户优惠券减免记录异常：" + ex.ToString());
                }
            }
            return result;
        }
    }
}
