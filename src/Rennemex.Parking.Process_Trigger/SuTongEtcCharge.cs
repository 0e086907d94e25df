/*
 * Charges a vehicle's exit fee through an ETC box and records the result. SendETCDeductionFee
 * finds the box for the exit channel, builds a pay request from the exit info, and sends it with
 * the caller's timeout. On success it saves a tc_etcpay record that combines request and response
 * fields, then marks outUserinfo as paid by ETC. A missing box, a null or unsuccessful response,
 * or any exception yields false. A failed record save is logged, but the method still returns
 * true.
 */
using System;
using ACS_Parking.Model;
using SuTongETCLib.Box;
using Util;
using ACS_Parking.Commons;
using ACS_Parking.BLL;
using PakingVideo_ParkingCharge;

namespace Rennemex.Parking.Process_Trigger
{
    /// <summary>
    /// 苏通ETC计费实现
    /// </summary>
    public class SuTongEtcCharge : IEtcCharge
    {
        #region 天线操作

        /// <summary>
        /// The body is empty, so calls to change the antenna state have no effect in this
        /// implementation.
        /// </summary>
        public void OperateEtcAntenna(int channelId, int state)
        {
        }

        #endregion

        #region 车辆出口时扣费

        /// <summary>
        /// 车辆出口时进行ETC扣费
        /// </summary>
        /// <param name="outUserinfo">出场信息</param>
        /// <param name="etcPayType">扣费类型</param>
        /// <returns>是否扣费成功</returns>
        public bool SendETCDeductionFee(OutUserinfo outUserinfo, int etcPayType, int timeOut)
        {
            // The message text is built up and replaced as the method moves through the lookup,
            // payment and saving steps, and each path writes it to a log.
            string message = "";

            // The outer try turns any failure in the lookup, request building or box call into a
            // logged false result, so callers only ever see a bool.
            try
            {
                // Only a station of type "Y" bound to the exit channel is used, and its IP and
                // port address the box client.
                ACS_Parking.Model.pb_station _Station = new ACS_Parking.BLL.pb_station().GetModelByChannelIDAndStationType(outUserinfo.ChannelID, "Y");
                if (_Station == null)
                {
                    message = outUserinfo.NewCarCode + " 未找到ETC盒子";
                    Util.LogFile.WriteLogMessage(message);
                    return false;
                }
                // 设置ETC支付请求参数
                var request = new SuTongETCLib.Box.DTO.Request.PayRequest
                {
                    //修改为设备所用的Id
                    laneId = outUserinfo.ChannelID.ToString().PadLeft(3, '0'),
                    tType = etcPayType.ToString(),
                    paySerialNo = ConfigInfo.GetGUID(),
                    transAmount = (long)(outUserinfo.PaidAmount * 100),
                    vehplateNo = outUserinfo.NewCarCode,
                    vehplateColor = SuTongETCLib.Util.ParkUtil.GetVehplateColor(outUserinfo.Plate_Color),
                    parkTime = SuTongETCLib.Util.TimeClass.GetTimeInterval(outUserinfo.InTime, outUserinfo.CurrentTime),
                    enterTime = outUserinfo.InTime.ToString("yyyyMMddHHmmss"),
                    leaveTime = outUserinfo.CurrentTime.ToString("yyyyMMddHHmmss"),
                    exitOrderNo = SuTongETCLib.Util.ParkUtil.BuildExitOrderNo(outUserinfo.CurrentTime, outUserinfo.ChannelID)
                };

                // 执行请求
                var response = new SuTongETCLib.Box.BoxClient(_Station.StationIp, _Station.Port).Execute(request, timeOut);

                // The request sent above pads laneId to three digits, so channel 7 gives "007". It
                // converts PaidAmount to cents by truncation, so 12.345 becomes 1234, and it uses
                // a fresh paySerialNo. A null response, or one with isSuccess false, falls through
                // to the final return false.
                if (response != null && response.isSuccess)
                {
                    message = outUserinfo.NewCarCode + " ETC支付[成功]";
                    // Identity and timing fields come from the request so the record matches what
                    // was sent, while card, device and transaction fields come from the box
                    // response. chargeRecordId starts at 0.
                    ACS_Parking.Model.tc_etcpay _ETCPay = new ACS_Parking.Model.tc_etcpay
                    {
                        addTime = DateTime.Now,
                        algorithmType = response.algorithmType,
                        balance = response.balance.ToString(),
                        cardChipNo = response.cardChipNo,
                        cardNetNo = response.cardNetNo,
                        cardRnd = response.cardRnd,
                        cardSerialNo = response.cardSerialNo,
                        cardType = response.cardType,
                        chargeRecordId = 0,
                        chargingType = response.chargingType,
                        deviceNo = response.deviceNo,
                        deviceType = response.deviceType,
                        enterTime = request.enterTime,
                        exitOrderNo = request.exitOrderNo,
                        issuerIdentifier = response.issuerIdentifier,
                        obuId = response.obuId,
                        originalTransInfo = response.originalTransInfo,
                        parkTime = request.parkTime,
                        paySerialNo = request.paySerialNo,
                        payType = response.payType,
                        psamId = response.psamId,
                        psamSerialNo = response.psamSerialNo,
                        remark = response.remark,
                        serialNumber = response.serialNumber,
                        tac = response.tac,
                        terminalId = response.terminalId,
                        transAmount = response.transAmount.ToString(),
                        transBeforeBalance = response.transBeforeBalance.ToString(),
                        transTime = response.transTime,
                        transType = response.transType,
                        vehicleType = response.vehicleType,
                        vehplateColor = request.vehplateColor,// 车牌颜色存数字
                        vehplateNo = request.vehplateNo // 车牌号存新车牌 
                    };

                    bool isAdd = false;
                    // The save has its own try so a database failure cannot turn an already
                    // reported successful deduction into a false result. In that case isAdd stays
                    // false.
                    try
                    {
                        isAdd = new ACS_Parking.BLL.tc_etcpay().Add(_ETCPay);
                    }
                    catch (Exception ex)
                    {
                        Util.LogFile.WriteErrorLogMessage(outUserinfo.NewCarCode + " 添加ETC支付记录[异常]:" + ex);
                    }
                    if (isAdd)
                    {
                        message = message + ";" + outUserinfo.NewCarCode + " 添加ETC支付记录[成功]";
                    }
                    else
                    {
                        // A failed save goes to the system error log, but the method still returns
                        // true because the box has already deducted the fee.
                        message = message + ";" + outUserinfo.NewCarCode + " 添加ETC支付记录[失败]";
                        LogFileCode.Write_SystemErrorLogs(message, 0);
                    }

                    // The exit order number is copied back so later steps can link this exit to
                    // the saved ETC record.
                    outUserinfo.etcExitOrderNo = request.exitOrderNo;
                    outUserinfo.ChargeType = 5007;   // 表示精确扣费
                    // ChargeClassModelEx may be null on entry, so it is created here before
                    // ChargeSource is set.
                    if (outUserinfo.ChargeClassModelEx == null)
                        outUserinfo.ChargeClassModelEx = new ChargeClassModelEx();
                    outUserinfo.ChargeClassModelEx.ChargeSource = "6003";   // 设置扣费来源为ETC
                    Util.LogFile.WriteLogMessage(message);
                    return true;
                }
            }
            catch (Exception ex)
            {
                // The message keeps only the exception text, while the full exception is appended
                // to the error log entry.
                message = outUserinfo.NewCarCode + " ETC支付[异常]:" + ex.Message;
                Util.LogFile.WriteErrorLogMessage(message + ";ex:" + ex);
            }
            return false;
        }
        #endregion
    }
}
