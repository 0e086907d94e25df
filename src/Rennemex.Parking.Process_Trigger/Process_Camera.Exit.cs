/*
 * Handles a vehicle leaving the lot, records auxiliary-channel entries, and provides helpers for
 * charge rules and arrears recovery. Process_OutRecord routes each exit event. Auxiliary-channel
 * cases are handled directly; everything else goes through ProcessChannelOut. That method either
 * handles a car with no plate or calls Bind_CarInList to match the car against in-lot records.
 * With one exact match, ProcessOutWithInRecord checks channel control and then runs
 * GetReceivableAmount. GetReceivableAmount applies adjustments in a fixed order: fee library,
 * appointment price, platform pre-exit reply, special vehicles, stored value, arrears, withholding
 * and non-secret pay. Almost all state moves on the shared OutUserinfo instance, which each step
 * changes, so the order of these calls decides the final amounts and gate decision.
 */
using ACS_Parking.BLL;
using ACS_Parking.Commons;
using ACS_Parking.Commons.CommonData;
using ACS_Parking.Commons.CommonInterface;
using ACS_Parking.Model;
using PakingVideo_ParkingCharge;
using RFInterfaceLib;
using RFInterfaceModel;
using RFInterfaceModel.LocalParkingData;
using Util;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CommonData = ACS_Parking.Commons.CommonData;

namespace Rennemex.Parking.Process_Trigger
{
    public partial class Process_Camera : ICoreControl
    {
        /// <summary>
        /// 处理辅通道车辆数据
        /// </summary>
        /// <param name="inData"></param>
        public static void ProcessAuxiliaryInData(BaseData inData)
        {

            //处理数据
            try
            {
                // Only non-long-term cars take the channel camera's charge rule, and only when
                // field charging is on; long-term cars keep the rule already on inData.
                if (!inData.IsLongUser && ConfigInfo.IsFieldCharge)
                {
                    inData.ChargeRuleID = inData.TriggerCamerabychannel.ChargeRuleID;
                }
                LogFile.WriteLogMessage("【进场】" + inData.NewCarCode + "开始添加进出记录");
                // A fresh GUID is the default. If the car already has an in-lot record, that
                // record's GUID is reused so the new in/out record links to the same stay.
                string guid = ConfigInfo.GetGUID();
                var modelIn = bll_crdtmIn.GetModelByCarCode(inData.NewCarCode);
                if (modelIn != null)
                    guid = modelIn.GUID;
                // The general in/out record is written first, using the GUID chosen above; the
                // auxiliary records below are separate writes.
                CarInOutRecords.Save_CarInOrOutRecordByCarCode(inData.ChannelID, Convert.ToInt32(inData.TriggerCamerabychannel.ParkingLotID), inData.NewCarCode, inData.Result.secondCarCode, inData.CurrentTime, 0, inData.Result.imagePath, inData.ChargeRuleID, guid, inData.Result.CarType, inData.Result.CarColor, inData.Result.Plate_Color, inData.Result.CarBrand, inData.Serial, "");
                LogFile.WriteLogMessage("【进场】" + inData.NewCarCode + "结束添加进出记录");
                LogFile.WriteLogMessage("【进场】" + inData.NewCarCode + "开始添加辅通道进场场内记录");
                // Auxiliary entry also creates an in-lot record under the lot from
                // inData.ParkingLotInfoID, which may differ from the camera's own ParkingLotID
                // used above.
                CarInOutRecords.Save_CarInRecordByCarCodeAuxiliary(inData.ChannelID, inData.ParkingLotInfoID, inData.NewCarCode, inData.Result.secondCarCode, inData.CurrentTime, inData.Result.imagePath, inData.ChargeRuleID);
                LogFile.WriteLogMessage("【进场】" + inData.NewCarCode + "结束添加辅通道进场场内记录");
                LogFile.WriteLogMessage("【进场】" + inData.NewCarCode + "开始添加辅通道进出记录");
                CarInOutRecords.SaveAuxiliaryChannelInOutRecord(inData.ChannelID, inData.ParkingLotInfoID, inData.NewCarCode, inData.Result.secondCarCode, inData.CurrentTime, 0, inData.Result.imagePath, inData.Serial);
                LogFile.WriteLogMessage("【进场】" + inData.NewCarCode + "结束添加辅通道进出记录");
                // The pending trigger row for this channel and plate is removed only after all
                // three saves succeed. If any save throws, the catch skips this delete and any
                // earlier writes stay in place.
                bll_Trigger.DeleteByChannelIDAndCarCode(inData.ChannelID.ToString(), inData.NewCarCode);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so the caller never sees a failure of
                // auxiliary entry processing.
                LogFile.WriteErrorLogMessage("辅通道车辆进场后数据处理，" + ex.ToString());
            }
        }
        /// <summary>
        /// 根据车牌颜色获得收费规则
        /// 红色	收费规则1
        /// 黄色	收费规则2
        /// 蓝色	收费规则3
        /// 黑色	收费规则4
        /// 白色	收费规则5
        /// 绿色	收费规则6
        /// </summary>
        /// <param name="PlateColor">车牌颜色</param>
        /// <returns>收费规则ID</returns>
        public static int GetPlateColorChargeRule(string PlateColor)
        {
            // Stays 0 when the colour matches no case, including a null colour, because a switch
            // on a null string matches no case and does not throw.
            int result = 0;
            try
            {
                // Colour strings must match exactly; the rule IDs come from configuration. For
                // example, "蓝色" yields ConfigInfo.BlueChargeRule, whatever value that holds.
                switch (PlateColor)
                {
                    case "红色":
                        result = ConfigInfo.RedChargeRule;
                        break;
                    case "黑色":
                        result = ConfigInfo.BlackChargeRule;
                        break;
                    case "白色":
                        result = ConfigInfo.WhiteChargeRule;
                        break;
                    case "蓝色":
                        result = ConfigInfo.BlueChargeRule;
                        break;
                    case "黄色":
                        result = ConfigInfo.YellowChargeRule;
                        break;
                    case "绿色":
                        result = ConfigInfo.GreenChargeRule;
                        break;
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("根据车牌颜色获得收费规则异常！" + ex.ToString());
            }
            return result;
        }

        #region 追缴

        /// <summary>
        /// Returns at once; the arrears check and record update run on a thread-pool task, so the
        /// caller gets no result or exception from them.
        /// </summary>
        public static void ProcessPursue_Thread(string CarCode, DateTime InTime, string GUID)
        {
            // Skipped entirely when arrears recovery is off or the plate is the no-plate marker,
            // since such a plate cannot identify past debt.
            if (ConfigInfo.IsUsePursue && !"无车牌".Equals(CarCode))
            {
                Task.Factory.StartNew(() =>
                {
                    //加线程
                    if (JudgePursue(CarCode, InTime))
                    {
                        //获取追缴的出场记录
                        ACS_Parking.BLL.tc_out_all bll_outAll = new ACS_Parking.BLL.tc_out_all();
                        // Single quotes in the GUID are doubled before it is placed in the where
                        // clause, and a null GUID becomes an empty string.
                        var outModel = bll_outAll.GetModelByWhere(string.Format(" GUID='{0}' ", (GUID ?? string.Empty).Replace("'", "''")));
                        if (outModel != null)
                        {
                            //标记追缴记录
                            outModel.IsArrearsCar = true;
                            // Only the exit record with this GUID is flagged as an arrears car,
                            // and only when JudgePursue says the car owes money.
                            bll_outAll.Update(outModel);
                        }
                    }
                });
            }
        }
        #endregion

        /// <summary>
        /// 出场处理
        /// </summary>
        protected void Process_OutRecord(OutUserinfo outUserinfo)
        {
            // Stops handling when Judge_TriggerRecord rejects the event; nothing below runs.
            if (!Judge_TriggerRecord(outUserinfo)) return;
            // Auxiliary-channel cases that match neither branch below fall through to normal exit
            // handling at the end.
            if (outUserinfo.IsAuxiliaryChannelInOrOut())
            {
                //辅通道车辆处理
                if (JudeIsMainChannelId(outUserinfo.TriggerCamerabychannel.ChannelID))
                {
                    // On a main channel the auxiliary exit is processed without a channel-control
                    // check.
                    ProcessAuxiliaryOutData(outUserinfo);
                    // ProcessOtherChannel gets an XML-serialised deep copy, so its changes do not
                    // reach the instance used here, and it cannot see later changes either.
                    ProcessOtherChannel(Util.DeepCopyHelper.DeepCopyWithXmlSerializer(outUserinfo));
                    return;
                }//辅通道直接出，通道管制
                else if (ConfigInfo.IsAuxiliaryOutAirectly && JudgeCarOut(outUserinfo) && (!ConfigInfo.AuxiliaryOutJugeCarcode || outUserinfo.NewCarCode != "无车牌"))
                {
                    // Device info is processed before the exit data is saved; the LED and voice
                    // are then shown with an empty message.
                    outUserinfo.Process_DeviceInfo();
                    ProcessAuxiliaryOutData(outUserinfo);
                    outUserinfo.ShowLedAndVideo("");
                    ProcessOtherChannel(Util.DeepCopyHelper.DeepCopyWithXmlSerializer(outUserinfo));
                    return;
                }
            }
            ProcessChannelOut(outUserinfo);
        }

        private void ProcessChannelOut(OutUserinfo outUserinfo)
        {
            //无牌车算费
            if (outUserinfo.NewCarCode == "无车牌")
            {
                // The feature code is passed on only when an image was captured; it is logged only
                // when it is not null.
                if (!string.IsNullOrEmpty(outUserinfo.Result.imagePath))
                {
                    SetOut_FeaturesCode_Param(true, outUserinfo.Result.FeaturesCode, outUserinfo.TriggerCamerabychannel.CameraBrandType);
                    if (outUserinfo.Result.FeaturesCode != null)
                    {
                        LogFile.WriteLogMessage("无牌车识别特征值为：" + outUserinfo.Result.FeaturesCode);
                    }
                }
                // No-plate exits never look for an in-lot record: the car is alerted, an exit
                // record is added, and the no-plate prompt is shown.
                NullCarCodeAler(outUserinfo);

                AddCrdtmout(outUserinfo);
                //语音界面提示增加
                outUserinfo.ShowLedAndVideo(ConfigInfo.NoPlateOutAlert);
                return;
            }
            else
            {
                //绑定场内记录
                Bind_CarInList(outUserinfo);
            }
        }

        public void Bind_CarInList(OutUserinfo outUserinfo)
        {
            //绑定进场记录获取进场图片
            bool isLongUser = false;
            LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + "开始匹配场内记录");
            // The query asks for up to 100 in-lot records for the plate, newest first.
            List<ACS_Parking.Model.tc_usercrdtm_in> modelList = ACS_Parking.Commons.QueryCarCodeClass.Get_CarCodeList(100, outUserinfo.NewCarCode, "", " Recordid desc", ref isLongUser);
            LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + "结束匹配场内记录");
            //筛选出来的场内记录可能大于1条，去除误识度数据中包含的误识度数据
            RemoveSimilarCarCode(outUserinfo, modelList);
            if (modelList != null && modelList.Count > 0)
            {
                // Automatic processing needs exactly one record whose CarCode or CarCode2 equals
                // the plate, ignoring case. A single record that only matched loosely, such as one
                // differing by a character, goes to the operator list like multiple records do.
                if (modelList.Count == 1 && (outUserinfo.NewCarCode.Equals(modelList[0].CarCode, StringComparison.OrdinalIgnoreCase)
                    || outUserinfo.NewCarCode.Equals(modelList[0].CarCode2, StringComparison.OrdinalIgnoreCase)))
                {
                    outUserinfo.model_UserCrdtmIn = modelList[0];
                    ProcessOutWithInRecord(outUserinfo);
                    ShowCrdtmInImage(outUserinfo);
                }
                else
                {
                    //展示多条场内记录
                    if (!JugeIsLongUserNoInRecord(outUserinfo, false))
                    {
                        ShowInRecordList(outUserinfo, modelList);
                    }
                }
            }

            else
            {
                //需要判断如果是长期车不走下面流程
                if (!JugeIsLongUserNoInRecord(outUserinfo))
                {
                    AlterNoInRecord(outUserinfo);
                }
            }
        }

        /// <summary>
        /// 筛选出场记录误识别度时，如果包含了对应的误识别数据，则去除该数据
        /// </summary>
        /// <param name="outUserinfo"></param>
        /// <param name="modelList"></param>
        public void RemoveSimilarCarCode(OutUserinfo outUserinfo, List<ACS_Parking.Model.tc_usercrdtm_in> modelList)
        {
            if (modelList != null && modelList.Count > 0)
            {
                // Works in both directions over the cached similar-plate pairs. For a pair (A, B),
                // an exit by A removes in-lot records with CarCode B, and an exit by B removes
                // records with CarCode A. Only CarCode is compared, not CarCode2. The list is
                // changed in place for the caller.
                List<ACS_Parking.Model.pb_similarcarcode> li = TableDataCache.AllSimilarcarcode.FindAll(t => t.Carcode.Equals(outUserinfo.NewCarCode, StringComparison.OrdinalIgnoreCase));
                if (li != null)
                {
                    foreach (var item in li)
                    {
                        modelList.RemoveAll(t => t.CarCode.Equals(item.Similarcarcode, StringComparison.OrdinalIgnoreCase));
                    }
                }

                li = TableDataCache.AllSimilarcarcode.FindAll(t => t.Similarcarcode.Equals(outUserinfo.NewCarCode, StringComparison.OrdinalIgnoreCase));
                if (li != null)
                {
                    foreach (var item in li)
                    {
                        modelList.RemoveAll(t => t.CarCode.Equals(item.Carcode, StringComparison.OrdinalIgnoreCase));
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the car was auto-released here. On false, the no-in-record prompt
        /// and exit record are added only when isNoInRecord is true.
        /// </summary>
        private bool JugeIsLongUserNoInRecord(OutUserinfo outUserinfo, bool isNoInRecord = true)
        {
            //是否允许长期车无入场记录放行
            if (outUserinfo.IsLongUser && ConfigInfo.IsLongUserAutoOpen)
            {
                // The person user's rule takes priority over the department user's; with neither
                // present, no auto-open is decided here.
                if (outUserinfo.Userinfo != null || outUserinfo.View_deptuser != null)
                {
                    int chargeRuleID = 0;
                    if (outUserinfo.Userinfo != null)
                        chargeRuleID = outUserinfo.Userinfo.ChargeRuleID;
                    else if (outUserinfo.View_deptuser != null)
                        chargeRuleID = outUserinfo.View_deptuser.ChargeRuleId;
                    ACS_Parking.Model.tc_chargerule chargeRule = ACS_Parking.Commons.TableDataCache.AllChargeruleList.Find(t => t.ChargeRuleID == chargeRuleID);

                    int holidaysID = 0, holidayStep = 0;
                    // The holiday lookup uses outUserinfo.ChargeRuleID, not the chargeRuleID
                    // resolved above. Any holiday index or step found blocks auto-open.
                    JiSCost.GetHolidayIndex(TableDataCache.AllHolidayinfoList, outUserinfo.ChargeRuleID, ref holidaysID, ref holidayStep);

                    //未到有效期无法自动放行
                    if (chargeRule != null && chargeRule.ChargeRuleDescribe != "行呗月租收费规则" && !ConfigInfo.IsNoChargeLongUserAlter && (chargeRule.ChildRuleID == -1 || chargeRule.ChildRuleID == 0) && !outUserinfo.IsValidity && holidaysID == 0 && holidayStep == 0)
                    {
                        outUserinfo.IsAutoOpen = true;
                        outUserinfo.IsLongUser = true;
                    }
                }
            }
            else if (JugeIsEspecial(outUserinfo))
            {
                outUserinfo.IsAutoOpen = true;
            }
            // IsAutoOpen may already be true from earlier steps, so this check is not limited to
            // the flags set just above.
            if (outUserinfo.IsAutoOpen)
            {
                if (JudgeCarOut(outUserinfo))
                {
                    // Charge confirmation and release happen here; returning true tells callers to
                    // skip the record list or no-in-record handling.
                    Sure_Charge(outUserinfo);
                    LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + "特殊车辆放行");
                    outUserinfo.ShowLedAndVideo(outUserinfo.Remark);
                    return true;
                }
                else
                {
                    // A blocked auto-open car still falls through to the steps below, so without
                    // an in-lot record it also gets the staff prompt and an exit record.
                    SendCarChargeDataByOutUserinfo(outUserinfo, CommonData.GateStatusType.禁止通行, outUserinfo.carChargeType);
                    AlertOut("信息提示", outUserinfo.NewCarCode + outUserinfo.Remark);
                }
            }
            //多条场内记录由操作员选择，不按无入场记录处理
            if (!isNoInRecord)
                return false;
            // The no-in-record exit record is written after the prompt.
            outUserinfo.ShowLedAndVideo("请联系工作人员");
            //无入场记录
            AddCrdtmout(outUserinfo);
            return false;
        }

        /// <summary>
        /// 车辆离开 并有场内记录的 处理
        /// </summary>
        public void ProcessOutWithInRecord(OutUserinfo outUserinfo)
        {
            // The in-lot record must be set first, as Bind_CarInList does; a null record throws
            // instead of being handled as no-in-record.
            if (outUserinfo.model_UserCrdtmIn != null)
            {
                // Fees are computed only when the channel allows the car to leave. Otherwise the
                // gate is refused and an exit record is added without a fee calculation.
                if (JudgeCarOut(outUserinfo))
                {
                    //算费流程
                    GetReceivableAmount(outUserinfo);
                    JugeAutoOpen(outUserinfo);
                }
                else
                {
                    SendCarChargeDataByOutUserinfo(outUserinfo, CommonData.GateStatusType.禁止通行, outUserinfo.carChargeType);
                    AlertOut("信息提示", outUserinfo.NewCarCode + "," + outUserinfo.Remark);
                    AddCrdtmout(outUserinfo);
                }
                // Remark is shown in both branches; on a blocked exit, JudgeCarOut has set it to
                // the channel-control text.
                outUserinfo.ShowLedAndVideo(outUserinfo.Remark);
            }
            else
            {
                throw new Exception("调用ProcessOutWithInRecord方法，场内记录不可为null！！！");
            }
        }

        /// <summary>
        /// 判断车辆是否可以离开
        /// </summary>
        /// <param name="outUserinfo"></param>
        /// <returns></returns>
        private bool JudgeCarOut(OutUserinfo outUserinfo)
        {
            // The car is blocked either when it is a flagged control vehicle, or when the
            // channel-control rules for this channel, charge rule, time and long-term status
            // reject it.
            bool result = GateClass.JudgeControlVehicle(outUserinfo.NewCarCode, 1);
            if (!channelControlBll.Judge_ChannleCutUserIsGate(outUserinfo.ChannelID, outUserinfo.ChargeRuleID, DateTime.Now.ToString(), outUserinfo.IsLongUser, TableDataCache.AllChannelcontrol) || result)
            {
                // A blocked car is marked with channel-control remark and charge type before
                // returning false, and callers read these fields afterwards.
                outUserinfo.Remark = "通道管制";
                outUserinfo.carChargeType = CommonData.CarChargeType.其它;
                // Only a flagged vehicle triggers an operator alert; a rule-based block is only
                // logged.
                if (result)
                {
                    LogFile.WriteLogMessage("通道管制，指定管制标识车辆 车牌：" + outUserinfo.NewCarCode + " 时间：" + outUserinfo.Result.EventDt);
                    AlertOut("【出场】信息提示", "通道管制，指定标识车辆不允许直接出场");
                }
                else
                {
                    LogFile.WriteLogMessage("【出场】通道管制，请从其他通道出入 车牌：" + outUserinfo.NewCarCode + " 时间：" + outUserinfo.Result.EventDt);
                }
                outUserinfo.IsChannleControl = true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 计算应收费用
        /// </summary>
        /// <param name="outUserinfo"></param>
        public void GetReceivableAmount(OutUserinfo outUserinfo)
        {
            LogFile.WriteLogMessage("【出场】开始算费");
            // The exit time is fixed once so the fee library, appointment query and pre-exit
            // request all use the same moment.
            DateTime changeOutTime = outUserinfo.CurrentTime;
            decimal totalCost = 0;
            ParkingChargeClass pc = new ParkingChargeClass();

            //动态库计算金额
            {
                //出场免费车辆也不需要开启一位多车功能
                if (outUserinfo.IsLongUser && outUserinfo.IsValidity)
                {
                    AlertOut("信息提示", outUserinfo.NewCarCode + "长期车已过期");
                }
                //一位多车的临时车记录也需要处理，特殊车辆点声不需要处理
                int chargeRuleID = 0;
                // When GateClass reports a temporary-rule charge for this long-term car, both the
                // in-lot record and outUserinfo take that rule before the fee library runs, so the
                // car is billed under it.
                if (outUserinfo.IsLongUser && outUserinfo.ChargeRuleID < 1000)
                {
                    if (GateClass.LongUerInTempUserCharge(outUserinfo.NewCarCode, ref chargeRuleID))
                    {
                        //进场车辆为长期车，查询的临时车记录且入场时间大于查询到的进场时间
                        outUserinfo.model_UserCrdtmIn.ChargeRuleID = chargeRuleID;
                        outUserinfo.ChargeRuleID = chargeRuleID;
                        AlertOut("信息提示", outUserinfo.NewCarCode + "长期车一位多车算费");
                    }
                }
                // This block only alerts the operator with the previous car's stay; it changes no
                // amounts.
                if (ConfigInfo.IsLongUserToTemp)
                {
                    LogFile.WriteLogMessage("【出场】开始判断是否启用一位多车的临时车转换成长期车");
                    ACS_Parking.BLL.tc_longusertocasualuser bll = new ACS_Parking.BLL.tc_longusertocasualuser();
                    var lasttcmodel = bll.GetModeByCarCodeInTime(outUserinfo.NewCarCode, outUserinfo.InTime);
                    if (lasttcmodel != null)
                    {
                        string str = outUserinfo.NewCarCode + "本次临时收费时段：" + outUserinfo.model_UserCrdtmIn.Crdtm + "--" + lasttcmodel.LastUserOutTime + "\r\n" + "上一辆车:" + lasttcmodel.LastUserCarCode + ",停车时段：" + lasttcmodel.LastUserInTime + "--" + lasttcmodel.LastUserOutTime + "\r\n";
                        AlertOut("长期车一位多车切换算费提示", str);
                    }
                    LogFile.WriteLogMessage("【出场】结束判断是否启用一位多车的临时车转换成长期车");
                }
                LogFile.WriteLogMessage("【出场】开始动态库计费");
                // The fee library fills many outUserinfo fields by ref, including total, received,
                // reduction, not-charged amounts, alert data and charge periods.
                outUserinfo.ReceivableAmount = pc.GetReceivableAmount(outUserinfo.model_UserCrdtmIn, changeOutTime, ref outUserinfo.TotalAmount, ref outUserinfo.ReceivedAmount, ref outUserinfo.ReductionCost, ref outUserinfo.NotCharge, ref outUserinfo.outAlertType, ref outUserinfo.outAlertMessage, ref outUserinfo.ListChargeTime, ref outUserinfo.WebJMAmount, ref outUserinfo.currentReceivedAmount, ref outUserinfo.currentUsedReceivedAmount);
                outUserinfo.WebReliefInfo = pc.WebReliefInfo;
                outUserinfo.ReceivableAmount += totalCost;
                // PaidAmount starts equal to the receivable amount; later steps such as special
                // vehicles, stored value or the platform reply reduce it.
                outUserinfo.PaidAmount = outUserinfo.ReceivableAmount;
                if (outUserinfo.NotCharge != 0 && outUserinfo.TotalAmount > 0)
                {
                    // Example: Total 60, Received 20, NotCharge 5, Reduction 10, Receivable 25
                    // gives 60 − 15 − 10 − 25 = 10.
                    outUserinfo.NotChargeDK = outUserinfo.TotalAmount - (outUserinfo.ReceivedAmount - outUserinfo.NotCharge) - outUserinfo.ReductionCost - outUserinfo.ReceivableAmount;
                }
                // ReceivableAmount is clamped at zero after PaidAmount has been copied from it.
                if (outUserinfo.ReceivableAmount < 0)
                    outUserinfo.ReceivableAmount = 0;
                LogFile.WriteLogMessage("【出场】结束动态库计费");
                LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + "开始出场前接口判断...");
                //停车场平台判断本机应收是否比平台应收大,大的话则用平台的费用
                decimal AppointmentMoney = 0;
                // When the appointment interface supplies a price, it replaces both the receivable
                // and paid amounts.
                bool isUseAppointmentMoney = InterfaceConfigInfo.localUpLoadExtendClass.IsUseAppointmentMoney(outUserinfo.NewCarCode, outUserinfo.InTime, changeOutTime, ref AppointmentMoney);
                if (isUseAppointmentMoney)
                {
                    outUserinfo.ReceivableAmount = outUserinfo.PaidAmount = AppointmentMoney;
                    LogFile.WriteLogMessage("【出场】出场计费：使用预约接口获取的收费金额：" + AppointmentMoney);
                }
                try
                {
                    LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + "开始出场前接口判断结束...");
                    BeforeOutRequest localInOrOutRequest = new BeforeOutRequest();
                    localInOrOutRequest.carCode = outUserinfo.NewCarCode;
                    localInOrOutRequest.outChannelId = outUserinfo.ChannelID.ToString();
                    localInOrOutRequest.inOrOut = "1";
                    localInOrOutRequest.inTime = outUserinfo.InTime.ToString("yyyy-MM-dd HH:mm:ss");
                    localInOrOutRequest.passTime = changeOutTime.ToString("yyyy-MM-dd HH:mm:ss");
                    localInOrOutRequest.GUID = outUserinfo.model_UserCrdtmIn.GUID;
                    // Amounts are sent in cents, truncated by the int cast. For example, 12.345
                    // becomes 1234. Both fields carry ReceivableAmount.
                    localInOrOutRequest.chargeMoney = ((int)(outUserinfo.ReceivableAmount * 100)).ToString();
                    localInOrOutRequest.paidMoney = ((int)(outUserinfo.ReceivableAmount * 100)).ToString();
                    LocalInOrOutResponse localInOrOutResponse = InterfaceConfigInfo.localUpLoadExtendClass.ProcessLocalParkingData(localInOrOutRequest);
                    // A platform reply with isOpenGate == 1 frees the car by zeroing both amounts.
                    if (localInOrOutResponse.isOpenGate == 1)
                    {
                        outUserinfo.ReceivableAmount = outUserinfo.PaidAmount = 0;
                        LogFile.WriteLogMessage("【出场】车牌号：" + outUserinfo.NewCarCode + ",出场前开闸");
                    }
                    LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + "结束出场前接口判断...");
                }
                catch (Exception ex)
                {
                    LogFile.WriteErrorLogMessage("【出场】" + outUserinfo.NewCarCode + "出场前判断异常" + ex.ToString());
                }
            }

            // Called for its side effects only. For special vehicles it can zero PaidAmount and
            // set the reduction name. Its result is ignored here, and it runs before the
            // stored-value check so a freed car is not charged to its account.
            JugeIsEspecial(outUserinfo);
            JugeIsElectronicPay(outUserinfo);
            IsNeedPursue(ref outUserinfo);


            //ETCChargeFirst为True时特殊车辆不走ETC
            if (ConfigInfo.ETCChargeFirst)
            {
                //增加线程，显示等待发送信号
                Action<object> etcAction = new Action<object>((object a) =>
                {
                    //放行方式
                    if (outUserinfo.IsAutoOpen)
                    {
                        SendSoundWave("2");
                    }
                });
                BeginAction(etcAction, "处理ETC中...");
                JudgeWithholdAmount(outUserinfo);
            }
            else
            {
                JudgeWithholdAmount(outUserinfo);
                //如果是代扣的,特殊车辆就不能走ETC了
                Action<object> etcAction = new Action<object>((object a) =>
                {
                    //放行方式
                    if (a != null && (bool)a == true)
                    {
                        SendSoundWave("2");
                    }
                });
                BeginAction(etcAction, "处理ETC中...");
            }
            // Non-secret pay is judged last, after all other steps have adjusted the amounts.
            JudgeNonSecretPay(outUserinfo, changeOutTime);
            LogFile.WriteLogMessage("【出场】结束算费");
        }

        /// <summary>
        /// 判断是否储值用户
        /// </summary>
        /// <param name="outUserinfo"></param>
        private void JugeIsElectronicPay(OutUserinfo outUserinfo)
        {
            // Deduction applies only when account deduction is enabled, something is still owed,
            // and isEnoughToPay returns null or empty.
            if (ConfigInfo.DeductMoneyByAccount && outUserinfo.PaidAmount != 0 && string.IsNullOrEmpty(UserAcount.isEnoughToPay(outUserinfo.PaidAmount, outUserinfo.NewCarCode)))
            {
                LogFile.WriteLogMessage("【出场】确认收费，开始判断是否代扣...");
                //扣款成功
                outUserinfo.ElectronicPayAmount = outUserinfo.PaidAmount;
                outUserinfo.PaidAmount = 0;
                outUserinfo.AmountType = 3;
                outUserinfo.ChargeClassModelEx.ChargeSource = "1";
                AlertOut("信息提示", outUserinfo.NewCarCode + "储值用户算费");
                LogFile.WriteLogMessage("【出场】确认收费，结束判断是否代扣...");
            }
        }

        /// <summary>
        /// 判断特殊车辆自动开闸
        /// </summary>
        /// <param name="outUserinfo"></param>
        /// <returns></returns>
        protected bool JugeIsEspecial(OutUserinfo outUserinfo)
        {
            // Types 2, 3 and 11 pass free unless their matching charge setting is on. Types 6 to 9
            // are whitelist types; any other type returns false.
            int CarType = GateClass.GetCarType(outUserinfo.NewCarCode);
            //军车判断
            if (((CarType == 2 && !ConfigInfo.IsMilitaryCharge) || (CarType == 3 && !ConfigInfo.IsPliceCharge) || (CarType == 11 && !ConfigInfo.IsConsulateCharge)))
            {
                // Without an in-lot record, a car of these types is still released free; only the
                // log differs.
                if (outUserinfo.model_UserCrdtmIn == null)
                {
                    LogFile.WriteLogMessage("【出场】未找到进出记录,但是识别为公检法车辆,免费放行,车牌号" + outUserinfo.NewCarCode);
                }
                outUserinfo.PaidAmount = 0;
                //设置特殊车辆减免规则
                outUserinfo.ReductionName = "公检法减免@7";
                outUserinfo.IsGjfUser = true;
                return true;
            }
            //白名单判断
            if (CarType == 6 || CarType == 7 || CarType == 8 || CarType == 9)
            {
                if (outUserinfo.model_UserCrdtmIn != null)
                {
                    // The whitelist entry is deleted, the fee is recalculated with the entry gone,
                    // and the same entry is added back. ReceivableAmount is replaced by this
                    // recalculation whether or not the car qualifies.
                    ACS_Parking.BLL.tc_usercarcodewhiteinfo bll = new ACS_Parking.BLL.tc_usercarcodewhiteinfo();
                    List<ACS_Parking.Model.tc_usercarcodewhiteinfo> wmodel = bll.GetModelList(" CarCode='" + (outUserinfo.model_UserCrdtmIn.CarCode ?? string.Empty).Replace("'", "''") + "' and Type>0  and (isDelete=0 or isDelete is null)");
                    if (wmodel != null && wmodel.Count != 0)
                    {
                        if (bll.Delete(wmodel[0].RecordID))
                        {
                            LogFile.WriteLogMessage("【出场】" + outUserinfo.model_UserCrdtmIn.CarCode + " 计算白名单减免金额，白名单删除成功");
                        }
                        outUserinfo.ReceivableAmount = chargeClass.GetReceivableAmount(outUserinfo.model_UserCrdtmIn, outUserinfo.CurrentTime, 0);
                        if (bll.Add(wmodel[0]))
                        {
                            LogFile.WriteLogMessage("【出场】" + outUserinfo.model_UserCrdtmIn.CarCode + " 计算白名单减免金额，白名单添加成功");
                        }
                        // A whitelist reduction counts only when the full fee exceeds what is
                        // still owed. For example, a full fee of 20 against PaidAmount 5 marks the
                        // car; equal amounts return false.
                        if (outUserinfo.ReceivableAmount > outUserinfo.PaidAmount)
                        {
                            outUserinfo.WhiteUser = true;
                            //设置特殊车辆减免规则
                            outUserinfo.ReductionName = "白名单减免@6";
                            LogFile.WriteLogMessage("【出场】识别为白名单,免费放行,车牌号" + outUserinfo.NewCarCode);
                            return true;
                        }
                    }
                }
                else
                {
                    // A whitelisted car with no in-lot record owes nothing.
                    outUserinfo.PaidAmount = 0;
                    outUserinfo.WhiteUser = true;
                    //设置特殊车辆减免规则
                    outUserinfo.ReductionName = "白名单减免@6";
                    LogFile.WriteLogMessage("【出场】未找到进出记录,但是识别为白名单,免费放行,车牌号" + outUserinfo.NewCarCode);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 判断是否需要追缴
        /// </summary>
        /// <param name="outUserinfo"></param>
        /// <returns></returns>
        public static bool IsNeedPursue(ref OutUserinfo outUserinfo)
        {
            // The check needs recovery enabled, a non-auxiliary channel, the arrears flag set, and
            // either staff on duty at the channel or a time inside the recovery timetable.
            bool result = false;
            try
            {
                if (ConfigInfo.IsUsePursue
                    && !outUserinfo.IsAuxiliaryChannelInOrOut()
                    && outUserinfo.IsArrearsCar
                    && (IsPeopleOnduty(outUserinfo.ChannelID) || new ACS_Parking.BLL.pb_timetable().IsBelongPursueTime(outUserinfo.CurrentTime))
                    )
                {
                    List<CommonData.ArrearData> arreardata = send.SendQueryArrearsCar(outUserinfo.NewCarCode, 0, 10);
                    if (arreardata != null && arreardata.Count > 0)
                    {
                        // Only a non-empty arrears query sets IsNeedPursue and stores the list;
                        // errors are logged and leave result false.
                        outUserinfo.IsNeedPursue = result = true;
                        outUserinfo.lstArrearData = arreardata;
                        LogFile.WriteLogMessage("车牌：" + outUserinfo.NewCarCode + "有欠费记录,需要追缴");
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("判断是否追缴,异常" + ex.ToString());
            }
            return result;
        }


        /// <summary>
        /// 判断是否为代扣
        /// </summary>
        /// <param name="outUserinfo"></param>
        private void JudgeWithholdAmount(OutUserinfo outUserinfo)
        {
            try
            {
                // Cars already released by an earlier step skip withholding.
                if (!outUserinfo.IsAutoOpen)
                {
                    ACS_Parking.Model.tc_withholdinfo model = bll_withhold.GetModelByCarCode(outUserinfo.NewCarCode);
                    if (model != null
                        && model.act == "1"//账户状态:0:未开启,1:账户开启
                        && model.withhold_confirm == "0"//:0:无感,1:手动确认
                        && model.EndTime >= DateTime.Now
                        && outUserinfo.PaidAmount > 0
                       )
                    {
                        LogFile.WriteLogMessage("代扣车辆不确认放行 车牌:" + outUserinfo.NewCarCode);
                        bool isNonSecretOrWithhold = true;
                        if (ConfigInfo.EnableJudgeWithholdAmount)
                        {
                            decimal balance = 0;
                            // The balance text is divided by 100 before comparing. For example,
                            // "1500" gives 15, so PaidAmount 20 is refused. Empty or unparsable
                            // balance text skips this check, and withholding goes ahead.
                            if (!string.IsNullOrEmpty(model.balance) && Decimal.TryParse(model.balance, out balance) && outUserinfo.PaidAmount > balance / 100)
                            {
                                isNonSecretOrWithhold = false;
                                LogFile.WriteLogMessage(string.Format("临停代扣余额不足 车牌:{0} 余额:{1} 本次应收:{2}", outUserinfo.NewCarCode, balance / 100, outUserinfo.PaidAmount));
                            }
                        }
                        if (isNonSecretOrWithhold)
                        {
                            // Withholding sets charge type 4 and source "200", creating
                            // ChargeClassModelEx if it is missing, and releases the car
                            // automatically.
                            outUserinfo.IsNonSecretOrWithhold = true;
                            outUserinfo.ChargeType = 4;
                            if (outUserinfo.ChargeClassModelEx == null) outUserinfo.ChargeClassModelEx = new ChargeClassModelEx();
                            outUserinfo.ChargeClassModelEx.ChargeSource = "200";
                            outUserinfo.IsAutoOpen = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("判断代扣金额异常:" + ex);
            }
        }
    }
}
