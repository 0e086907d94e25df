/*
 * Carries the result of one exit charge calculation to the client. A single constructor takes the
 * values, from the in-lot plate and entry details to the amounts, gate state and related lists,
 * and stores each one unchanged in a settable property. Nothing is computed or checked here, so
 * the amounts agree with each other only if the caller computed them that way.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.Model;

namespace ACS_Parking.Commons.CommonData
{
    /// <summary>
    /// 出场收费数据，发给客户端（机器人）
    /// </summary>
    public class CarChargeData
    {
        /// <summary>
        /// Parameters are positional and many share a type. receivableAmount, paidAmount,
        /// discountAmount, receivedAmount, reductionCost and notCharge are six decimals in a row,
        /// and currentReceivedAmount and currentUsedReceivedAmount follow imagePath. Swapping two
        /// of them at a call site still compiles.
        /// </summary>
        public CarChargeData(string carCodeIn, DateTime? inTime, DateTime triggerTime, int chargeRuleID, int channelID, string channelName, string triggerCarCode,
            DateTime chargeTime, decimal receivableAmount, decimal paidAmount, decimal discountAmount, decimal receivedAmount, decimal reductionCost, decimal notCharge,
            GateStatusType gateStatus, CarChargeType chargeType, string imagePath, decimal currentReceivedAmount, decimal currentUsedReceivedAmount, int isLongUser,
            List<MallConsumerReliefModel> lstMallConsumerReliefModel, List<DateTime> listChargeTime, string inImagePath, int inChannelID, string inChannelName,
            int inParkingLotID, List<tc_chargerecordinfo> lstChargeRecordInfo, bool isNeedPursue, List<ArrearData> lstArrearData, string remark)
        {
            this.carCodeIn = carCodeIn;
            // inTime stays nullable so a car with no in-lot record can still be charged and sent;
            // readers have to handle null.
            this.inTime = inTime;
            this.triggerTime = triggerTime;
            this.chargeRuleID = chargeRuleID;
            this.channelID = channelID;
            this.channelName = channelName;
            // triggerCarCode is the plate read at the exit, while carCodeIn is the plate of the
            // in-lot record. Both are kept, so a difference between them stays visible.
            this.triggerCarCode = triggerCarCode;
            this.chargeTime = chargeTime;
            this.receivableAmount = receivableAmount;
            this.paidAmount = paidAmount;
            // The property comment defines this as receivable minus payable, so 20 and 15 give 5.
            // The constructor keeps whatever value is passed without checking.
            this.discountAmount = discountAmount;
            this.receivedAmount = receivedAmount;
            this.reductionCost = reductionCost;
            this.notCharge = notCharge;
            this.gateStatus = gateStatus;
            this.chargeType = chargeType;
            this.imagePath = imagePath;
            this.currentReceivedAmount = currentReceivedAmount;
            this.currentUsedReceivedAmount = currentUsedReceivedAmount;
            // isLongUser is an int flag, 1 or 0, not a bool.
            this.isLongUser = isLongUser;
            // Lists are stored by reference, null included, so later changes the caller makes to
            // the same list objects show up here too.
            this.lstMallConsumerReliefModel = lstMallConsumerReliefModel;
            this.listChargeTime = listChargeTime;
            this.inImagePath = inImagePath;
            this.inChannelID = inChannelID;
            this.inChannelName = inChannelName;
            this.inParkingLotID = inParkingLotID;
            this.lstChargeRecordInfo = lstChargeRecordInfo;
            // isNeedPursue is stored independently of lstArrearData; nothing here requires the
            // list to hold entries when the flag is true.
            this.isNeedPursue = isNeedPursue;
            this.lstArrearData = lstArrearData;
            // featuresCode and cashChargeRecordID have no constructor parameter, so they stay null
            // and 0 until assigned after construction.
            this.remark = remark;
        }

        /// <summary>
        /// 场内车牌
        /// </summary>
        public string carCodeIn { get; set; }

        /// <summary>
        /// 进场时间（无场内记录为空）
        /// </summary>
        public DateTime? inTime { get; set; }

        /// <summary>
        /// 出口触发时间
        /// </summary>
        public DateTime triggerTime { get; set; }

        /// <summary>
        /// 收费规则
        /// </summary>
        public int chargeRuleID { get; set; }

        /// <summary>
        /// 出口通道编号
        /// </summary>
        public int channelID { get; set; }

        /// <summary>
        /// 出口通道名称
        /// </summary>
        public string channelName { get; set; }

        /// <summary>
        /// 出口触发（识别）车牌
        /// </summary>
        public string triggerCarCode { get; set; }

        /// <summary>
        /// 计费时间
        /// </summary>
        public DateTime chargeTime { get; set; }

        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal receivableAmount { get; set; }

        /// <summary>
        /// 应缴金额
        /// </summary>
        public decimal paidAmount { get; set; }

        /// <summary>
        /// 优惠金额（应收-应缴）
        /// </summary>
        public decimal discountAmount { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal receivedAmount { get; set; }

        /// <summary>
        /// 减免金额
        /// </summary>
        public decimal reductionCost { get; set; }

        /// <summary>
        /// 误差（未找零）金额
        /// </summary>
        public decimal notCharge { get; set; }

        /// <summary>
        /// 道闸状态
        /// </summary>
        public GateStatusType gateStatus { get; set; }

        /// <summary>
        /// 缴费类型
        /// </summary>
        public CarChargeType chargeType { get; set; }

        /// <summary>
        /// 出场图片
        /// </summary>
        public string imagePath { get; set; }

        /// <summary>
        /// 本次预收金额
        /// </summary>
        public decimal currentReceivedAmount { get; set; }

        /// <summary>
        /// 本次使用的预收金额
        /// </summary>
        public decimal currentUsedReceivedAmount { get; set; }

        /// <summary>
        /// 是否长期车 1：是；0：否
        /// </summary>
        public int isLongUser { get; set; }

        /// <summary>
        /// 商户优惠券
        /// </summary>
        public List<MallConsumerReliefModel> lstMallConsumerReliefModel { get; set; }

        /// <summary>
        /// 已缴费时间点
        /// </summary>
        public List<DateTime> listChargeTime { get; set; }

        /// <summary>
        /// 进场图片
        /// </summary>
        public string inImagePath { get; set; }

        /// <summary>
        /// 进场通道编号
        /// </summary>
        public int inChannelID { get; set; }

        /// <summary>
        /// 进场通道名称
        /// </summary>
        public string inChannelName { get; set; }

        /// <summary>
        /// 进场区域编号
        /// </summary>
        public int inParkingLotID { get; set; }

        /// <summary>
        /// 本次停车的收费记录
        /// </summary>
        public List<tc_chargerecordinfo> lstChargeRecordInfo { get; set; }

        /// <summary>
        /// 是否需要追缴
        /// </summary>
        public bool isNeedPursue { get; set; }

        /// <summary>
        /// 欠费记录
        /// </summary>
        public List<ArrearData> lstArrearData { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// 车辆特征码
        /// </summary>
        public string featuresCode { get; set; }

        /// <summary>
        /// 现金收费记录编号
        /// </summary>
        public long cashChargeRecordID { get; set; }
    }
}
