/*
 * Handles charging and release for a vehicle leaving the car park. One OutUserinfo object carries
 * the state for that vehicle, and each step reads and changes its flags, mainly IsAutoOpen.
 * JugeAutoOpen first checks for a YouCai payment, which can set IsAutoOpen, and only then calls
 * JudgeCarChargeStatus. From there the vehicle either takes the automatic-release path
 * (AutoOpenSure, Sure_Charge, CheckBeforeCharge, Save_BusinessAndRelief, ProcessChargeReleaseData)
 * or the manual path, which shows the fee, writes a pending exit record and sends the charge data
 * out. JudgeNonSecretPay and JudgeETCPay are separate checks that can also change IsAutoOpen.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ACS_Parking.Commons.CommonInterface;
using ACS_Parking.Commons.CommonData;
using ACS_Parking.BLL;
using ACS_Parking.Commons;
using ACS_SocketLib;
using ACS_Parking.Model;

using PakingVideo_ParkingCharge;
using Util;

using RFInterfaceLib;
using RFInterfaceModel;
using Parking_UploadDataToYouCaiService;
using SuTongETCLib;
using CommonData = ACS_Parking.Commons.CommonData;

namespace Rennemex.Parking.Process_Trigger
{
    public partial class Process_Camera : ICoreControl
    {
        /// <summary>
        /// 是否发送无感支付请求
        /// </summary>
        /// <param name="outUserinfo"></param>
        private void JudgeNonSecretPay(OutUserinfo outUserinfo, DateTime TempCurrentTime)
        {
            // Any exception is only logged, so a failed request never stops the exit flow, and the
            // flags may be left partly set.
            try
            {
                // Vehicles already marked to open automatically skip non-secret payment
                // completely.
                if (!outUserinfo.IsAutoOpen) //服务器版/其他车场自动开闸的不进行无感支付
                {
                    //是否有默认代扣车如果有默认代扣车，就强制选择默认代扣方式
                    bool isNonSecretPayCar = bll_withhold.IsNonSecretPay(outUserinfo.NewCarCode, outUserinfo.model_UserCrdtmIn.Crdtm);
                    // All four conditions must hold: the feature is enabled, the car is registered
                    // for it, the camera triggered the exit, and a positive amount is due.
                    if (ConfigInfo.EnableNonSecretPay && isNonSecretPayCar && outUserinfo.IsTriggerCar &&
                        outUserinfo.ReceivableAmount > 0)
                    {
                        // Marks the exit as handled by non-secret payment or withholding, while
                        // the actual result arrives asynchronously.
                        outUserinfo.IsNonSecretOrWithhold = true;
                        // Both datetime fields and due_datetime use this second-precision format.
                        string timeFormat = "yyyy-MM-dd HH:mm:ss";
                        CommonData.NonSecretPay nonsecretpay = new CommonData.NonSecretPay();
                        nonsecretpay.car_park_id = ConfigInfo.publicParam.xb_car_park_id;
                        nonsecretpay.car_park_name = ConfigInfo.publicParam.xb_car_park_name;
                        nonsecretpay.license_plate_number = outUserinfo.NewCarCode;
                        nonsecretpay.entering_datetime = outUserinfo.InTime.ToString(timeFormat);
                        nonsecretpay.charge_datetime = TempCurrentTime.ToString(timeFormat);

                        // Amounts are sent as whole cents in strings; the int cast truncates, so
                        // 12.345 becomes "1234".
                        nonsecretpay.receivable_amount = ((int)(outUserinfo.ReceivableAmount * 100)).ToString();
                        nonsecretpay.actual_amount = ((int)(outUserinfo.PaidAmount * 100)).ToString();
                        // The discount is receivable minus paid, so receivable 20.00 and paid
                        // 15.00 give "500".
                        nonsecretpay.discount_amount = ((int)((outUserinfo.ReceivableAmount - outUserinfo.PaidAmount) * 100)).ToString();
                        nonsecretpay.received_amount = ((int)(outUserinfo.ReceivedAmount * 100)).ToString();
                        nonsecretpay.total_amount = ((int)(outUserinfo.TotalAmount * 100)).ToString();
                        nonsecretpay.discounted_amount = ((int)(outUserinfo.ReductionCost * 100)).ToString();
                        // The due time is the charge time plus ConfigInfo.LeaveTime minutes; with
                        // LeaveTime 15 and a charge at 10:00:00 it is 10:15:00.
                        nonsecretpay.due_datetime = TempCurrentTime.AddMinutes(Convert.ToDouble(ConfigInfo.LeaveTime)).ToString(timeFormat);
                        // Links the payment to the entry record's ID, found by plate and entry
                        // time.
                        nonsecretpay.old_parking_record_id = bll_userCrdtm.Get_InIDByCarCode(outUserinfo.NewCarCode, outUserinfo.model_UserCrdtmIn.Crdtm).ToString();
                        LogFile.WriteLogMessage(string.Format("无感支付开始 车牌:{0} 金额:{1}", outUserinfo.NewCarCode, outUserinfo.ReceivableAmount));


                        //无需等待再发送
                        if (Process_CameraInterface != null)
                        {
                            // The waiter and the sender run as two independent tasks, so the code
                            // does not fix which one starts first; the first argument is 1 here
                            // and 0 in the zero-amount branch below.
                            Task.Factory.StartNew(() =>
                            {
                                WaitOneNonSecretResult(1, ModelInfo.WaitNonSecretPayInterval);
                            });

                            // The request object is passed as task state and cast back inside the
                            // task.
                            Task.Factory.StartNew(nonpay =>
                            {
                                send.SendNonSecretPay(nonpay as CommonData.NonSecretPay);
                            }, nonsecretpay);
                        }
                        else//数据库客户端
                        {
                            // On this path the request goes through Receive_ClientMessage and no
                            // waiter task is started.
                            Task.Factory.StartNew(nonpay =>
                            {
                                Receive_ClientMessage.SendNonSecretPay(nonpay as CommonData.NonSecretPay);
                            }, nonsecretpay);
                        }

                        // Keeps the gate closed on this pass, since the payment outcome is not
                        // known yet.
                        outUserinfo.IsAutoOpen = false;
                    }
                    // This condition excludes the block above because it needs an amount of
                    // exactly zero; a negative amount matches neither block.
                    if (ConfigInfo.EnableNonSecretPay && isNonSecretPayCar && outUserinfo.IsTriggerCar &&
                        outUserinfo.ReceivableAmount == 0)
                    {
                        LogFile.WriteLogMessage(string.Format("无感支付结束 车牌:{0}", outUserinfo.NewCarCode, outUserinfo.ReceivableAmount));
                        if (Process_CameraInterface != null)
                        {
                            // Only the waiter is started here, with 0, and no payment request is
                            // sent.
                            Task.Factory.StartNew(() =>
                            {
                                WaitOneNonSecretResult(0, ModelInfo.WaitNonSecretPayInterval);
                            });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogFile.WriteErrorLogMessage("调用免密支付接口异常:" + e);
            }
        }
        /// <summary>
        /// ETC支付
        /// </summary>
        /// <param name="outUserinfo"></param>
        private void JudgeETCPay(OutUserinfo outUserinfo)
        {
            try
            {
                // Only camera-triggered exits that are not already opening automatically try ETC.
                if (outUserinfo.IsAutoOpen == false && outUserinfo.IsTriggerCar == true)
                {
                    // ETC_Charge is called with 0 and 5000; only a true result sets IsAutoOpen,
                    // which JudgeCarChargeStatus later treats as paid.
                    LogFile.WriteLogMessage(outUserinfo.NewCarCode + "开始处理ETC缴费");
                    //ETC支付
                    if (ETC_Charge(outUserinfo, 0, 5000))
                    {
                        //支付成功开闸
                        outUserinfo.IsAutoOpen = true;
                    }
                    LogFile.WriteLogMessage(outUserinfo.NewCarCode + "结束处理ETC缴费");
                }
            }
            catch (Exception ex)
            {
                // A failure leaves IsAutoOpen as it was, so the vehicle falls back to normal
                // charging.
                LogFile.WriteErrorLogMessage(outUserinfo.NewCarCode + "ETC支付[异常]:" + ex);
            }
        }
        #region 汽车出场收费计算
        /// <summary>
        /// The order matters: the YouCai check can set IsAutoOpen, and JudgeCarChargeStatus reads
        /// that flag.
        /// </summary>
        private void JugeAutoOpen(OutUserinfo outUserinfo)
        {
            //优财已付费或后付费
            JugeIsYouCaiCharge(outUserinfo);
            JudgeCarChargeStatus(outUserinfo);
        }
        /// <summary>
        /// Writes a pending exit record with channel, plate, image, rule, times, paid amount and
        /// current operator; it is called only on the manual-charge path.
        /// </summary>
        private void AddCrdtmout(OutUserinfo outUserinfo)
        {
            LogFile.WriteLogMessage("【出场】开始添加到出场异常报表,收费确认后删除（非免费自动放行车辆）...");

            bll_crdtmout.Add(outUserinfo.TriggerCamerabychannel.ChannelID, outUserinfo.NewCarCode,
                                       outUserinfo.Result.imagePath, outUserinfo.ChargeRuleID, outUserinfo.InTime, outUserinfo.CurrentTime,
                                       outUserinfo.PaidAmount, OperatorInfo.Model_operator.OperatorID);
            LogFile.WriteLogMessage("【出场】结束添加到出场异常报表,收费确认后删除（非免费自动放行车辆）...");
        }
        /// <summary>
        /// Decides between automatic release and manual charging for the exiting vehicle.
        /// </summary>
        private void JudgeCarChargeStatus(OutUserinfo outUserinfo)
        {

            // Automatic release happens when IsAutoOpen is already set or when nothing is due and
            // no arrears have to be collected.
            if (outUserinfo.IsAutoOpen || (outUserinfo.PaidAmount == 0 && outUserinfo.IsNeedPursue == false))//已支付或免费
            {
                // If AutoOpenSure returns false, the method stops before any charge is saved or
                // sent.
                var chargeAfterHandle = AutoOpenSure(outUserinfo);
                if (!chargeAfterHandle)
                {
                    return;
                }



                // Setting the flag before Sure_Charge matters because Sure_Charge uses IsAutoOpen
                // to choose the auxiliary shortcut and the Free charge type.
                outUserinfo.IsAutoOpen = true;
                Sure_Charge(outUserinfo);
                // An outAlertType of -1 means no charged-exit alert is raised.
                if (outUserinfo.outAlertType != -1)
                    InnerChargedAler(outUserinfo);
            }
            else
            {
                // Manual path: the fee is shown first, then the pending exit record is added.
                ShowOutUserinfo(outUserinfo);
                AddCrdtmout(outUserinfo);
                ////发送出场金额
                if (outUserinfo.model_UserCrdtmIn != null && outUserinfo.Result != null && !string.IsNullOrEmpty(outUserinfo.Result.pateno))//无人值守或出场无牌车双面耳机需要发送缴费金额
                {
                    // Without a triggering camera, the channel ID comes from outUserinfo and its
                    // name from a channel lookup.
                    int channelId = outUserinfo.TriggerCamerabychannel != null ? outUserinfo.TriggerCamerabychannel.ChannelID : outUserinfo.ChannelID;
                    string channelName = outUserinfo.TriggerCamerabychannel != null ? outUserinfo.TriggerCamerabychannel.ChannelName : bll_channel.Get_ChannelName(channelId);
                    // Sent as Unclose/Free while the charge is still pending; the discount
                    // argument is receivable minus paid.
                    CommonData.CarChargeData chargeData = new CommonData.CarChargeData(
                        outUserinfo.model_UserCrdtmIn.CarCode,
                        outUserinfo.model_UserCrdtmIn.Crdtm,
                        outUserinfo.CurrentTime,
                        outUserinfo.ChargeRuleID,
                        channelId,
                        channelName,
                        outUserinfo.Result.pateno,
                        outUserinfo.CurrentTime,
                        outUserinfo.ReceivableAmount,
                        outUserinfo.PaidAmount,
                        outUserinfo.ReceivableAmount - outUserinfo.PaidAmount,
                        outUserinfo.ReceivedAmount,
                        outUserinfo.ReductionCost,
                        outUserinfo.NotCharge,
                        CommonData.GateStatusType.Unclose,
                        CommonData.CarChargeType.Free, outUserinfo.Result.imagePath,
                        outUserinfo.currentReceivedAmount, outUserinfo.currentUsedReceivedAmount,
                        outUserinfo.IsLongUser ? 1 : 0, outUserinfo.lstMallConsumerReliefModel, outUserinfo.ListChargeTime, outUserinfo.model_UserCrdtmIn.ImagePath, outUserinfo.model_UserCrdtmIn.ChannelID
                        , outUserinfo.InChannelName, outUserinfo.model_UserCrdtmIn.ParkingLotID, null, outUserinfo.IsNeedPursue, outUserinfo.lstArrearData, "");
                    // Result is already known to be non-null inside this branch, so FeaturesCode
                    // is always used.
                    chargeData.featuresCode = outUserinfo.Result != null ? outUserinfo.Result.FeaturesCode : "";
                    // A missing ChargeClassModelEx gives a cash record ID of 0.
                    chargeData.cashChargeRecordID = outUserinfo.ChargeClassModelEx != null ? outUserinfo.ChargeClassModelEx.BusinessId : 0;
                    SendCarChargeData(chargeData);
                }
                else
                {
                    LogFile.WriteLogMessage("++++++++++++++++++++无人值守服务识别车牌或匹配场内车牌不可为空，不发送机器人");
                }

                // The fee is also shown per ticket, with null as the second argument.
                ShowMoneyByTicket(outUserinfo, null);
            }
        }

        /// <summary>
        /// Runs only when the YouCai service is enabled and a positive amount is due; on success it
        /// marks the exit as paid.
        /// </summary>
        protected void JugeIsYouCaiCharge(OutUserinfo outUserinfo)
        {
            if (ConfigInfo.IsYouCaiService
                && outUserinfo.PaidAmount > 0
                  )
            {
                LogFile.WriteLogMessage("开始处理优财已付费或后付费的数据__开始");
                bool result = false;
                // Without an entry record, the current time is used as the entry time.
                DateTime InTime = outUserinfo.model_UserCrdtmIn == null ? System.DateTime.Now : outUserinfo.InTime;
                ACS_Parking.BLL.tc_youcaipayafter bll_YouCaiPayAfer = new ACS_Parking.BLL.tc_youcaipayafter();
                Send_YouCaiServerMseeage send_YouCai = new Send_YouCaiServerMseeage();
                ACS_Parking.BLL.tc_youcaichargeinfo bll_YouCaichargeinfo = new ACS_Parking.BLL.tc_youcaichargeinfo();
                // When a pay-after record exists for the plate and entry time, the payment is
                // reported; otherwise an optional query is made.
                if (bll_YouCaiPayAfer.IsExiscByCarCode(outUserinfo.NewCarCode, outUserinfo.InTime.ToString()))
                {
                    //优财已付费或后付费
                    string errMsg = "";
                    // The server calls the YouCai service directly, while a client sends the
                    // request through send.
                    if (ConfigInfo.IsServer)
                    {
                        // The amount is sent in truncated cents, so 8.50 becomes 850; "07" is
                        // passed as is.
                        result = send_YouCai.DSendPayInfo(DateTime.Now.ToString("yyyyMMddHHmmss"), outUserinfo.NewCarCode, InTime, outUserinfo.CurrentTime, "07", (int)(outUserinfo.PaidAmount * 100), ref errMsg);
                    }
                    else
                    {
                        result = send.SendYouCaiPayInfo(DateTime.Now.ToString("yyyyMMddHHmmss"), outUserinfo.NewCarCode, InTime, outUserinfo.CurrentTime, "07", (int)(outUserinfo.PaidAmount * 100), ref errMsg);
                    }

                    if (result)
                    {
                        // Success marks the exit as paid for JudgeCarChargeStatus, with charge
                        // type 101 and source "101".
                        outUserinfo.IsAutoOpen = true;
                        outUserinfo.IsPayOrAfterPay = true;
                        outUserinfo.ChargeType = 101;
                        outUserinfo.ChargeClassModelEx.ChargeSource = "101";
                    }
                    else
                    {
                        // The message is the plate followed by the configured text, and errMsg
                        // replaces it when that text is empty; nothing is shown when errMsg is
                        // empty.
                        string message = "车牌号：" + outUserinfo.NewCarCode + "\r\n" + ConfigInfo.ShowMessageInfo;
                        if (errMsg != "")
                        {
                            if (string.IsNullOrEmpty(ConfigInfo.ShowMessageInfo))
                                message = errMsg;

                            // The server cannot show a dialog, so it pushes the message to a
                            // connected client; a client shows it locally.
                            if (ConfigInfo.IsServer)
                            {
                                YouCaiPayAfterMessageToClient payAfterMessage = new YouCaiPayAfterMessageToClient()
                                {
                                    CarCode = outUserinfo.NewCarCode,
                                    ChannelId = outUserinfo.ChannelID,
                                    Message = message

                                };
                                var send_ClientMessage = new Send_ClientMessage();
                                Task.Factory.StartNew(() =>
                                {
                                    // The predicate accepts every candidate, so the socket is
                                    // chosen only by the HalfWayThroughPostProcessingResponse
                                    // state.
                                    TcpClientSocket.ClientSize.FindFirstReceiveSocketByItem(
                                        (int)SocketState.HalfWayThroughPostProcessingResponse, (c, d) => true,
                                        s =>
                                        {
                                            var parameterModel = new List<Send_ParameterModel>
                                            {
                                                new Send_ParameterModel  {
                                                    Parameter = payAfterMessage,
                                                    ParameterType = typeof(YouCaiPayAfterMessageToClient).Name
                                                }
                                            };
                                            send_ClientMessage.SendMessage(s.Client, (int)SocketState.HalfWayThroughPostProcessingResponse, parameterModel);
                                        });

                                });
                            }
                            else
                                AlertOutEvent("信息提示", message);
                        }
                    }
                }
                else
                {
                    // The query path runs only when IsYouCaiQueryCharge is enabled.
                    if (ConfigInfo.IsYouCaiQueryCharge)
                    {
                        // The YouCai query is made only when a charge-info record exists for the
                        // plate and entry time.
                        if (bll_YouCaichargeinfo.IsExisByCarCodeInTime(outUserinfo.NewCarCode, InTime.ToString())
                        && outUserinfo.PaidAmount != 0)
                        {
                            bool isyoucai = false;
                            // ParkingLotID.Value needs a triggering camera with a parking lot ID,
                            // and this method has no try block around it.
                            if (ConfigInfo.IsServer)
                                isyoucai = send_YouCai.YouCaiQueryPay(DateTime.Now.ToString("yyyyMMddHHmmss"),
                            outUserinfo.NewCarCode, InTime,
                            outUserinfo.ReceivableAmount, outUserinfo.TriggerCamerabychannel.ParkingLotID.Value);
                            else
                                isyoucai = send.SendYouCaiQureyPayInfo(DateTime.Now.ToString("yyyyMMddHHmmss"),
                            outUserinfo.NewCarCode, InTime,
                            outUserinfo.ReceivableAmount, outUserinfo.TriggerCamerabychannel.ParkingLotID.Value);
                            // A successful query sets the same paid flags as a successful
                            // pay-after report.
                            if (isyoucai)
                            {
                                outUserinfo.IsAutoOpen = true;
                                outUserinfo.IsPayOrAfterPay = true;
                                outUserinfo.ChargeType = 101;
                                outUserinfo.ChargeClassModelEx.ChargeSource = "101";
                            }
                        }
                    }
                }
                LogFile.WriteLogMessage("开始处理优财已付费或后付费的数据__结束");
            }

        }

        /// <summary>
        /// Confirms an automatic release: it runs the checks, saves the charge, sends the charge
        /// data with a closed-gate status and then runs the release steps.
        /// </summary>
        public void Sure_Charge(OutUserinfo outUserinfo)
        {
            // When CheckBeforeCharge fails, nothing is saved or sent.
            if (!CheckBeforeCharge(outUserinfo))
            {
                return;
            }

            //收费确认
            try
            {
                LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + "*************启动开闸线程88888888***********");
                // Device information is processed before the charge is saved.
                outUserinfo.Process_DeviceInfo();
                // On an auxiliary channel with automatic release or nothing paid, saving is
                // skipped because of the short-circuit; otherwise Save_BusinessAndRelief must
                // succeed before data is sent.
                if ((outUserinfo.IsAuxiliaryChannelInOrOut() && (outUserinfo.IsAutoOpen || (outUserinfo.PaidAmount == 0)))
                    || Save_BusinessAndRelief(outUserinfo))
                {
                    // Fee is the default. PartPayReopen applies when change is sent and less
                    // prepaid money was used than received, for example 6 used out of 10. Free
                    // applies when the exit is automatic and nothing was paid or used.
                    CommonData.CarChargeType chargeType = CommonData.CarChargeType.Fee;
                    if (outUserinfo.IsSendJQRXChange && outUserinfo.currentUsedReceivedAmount < outUserinfo.currentReceivedAmount)
                    {
                        chargeType = CommonData.CarChargeType.PartPayReopen;
                    }
                    else if (outUserinfo.IsAutoOpen && outUserinfo.PaidAmount <= 0 && outUserinfo.currentUsedReceivedAmount <= 0)
                    {
                        chargeType = CommonData.CarChargeType.Free;
                    }
                    SendCarChargeDataByOutUserinfo(outUserinfo, CommonData.GateStatusType.Closed, chargeType);
                    ProcessChargeReleaseData(outUserinfo);
                }
            }
            catch (Exception ex)
            {
                // A failure here skips sending and release, and is written to the system error
                // log.
                LogFileCode.Write_SystemErrorLogs("【出场】保存收费信息失败，" + ex.ToString(), 0);
            }
        }

        /// <summary>
        /// Returns false to block the charge, either for an expired long-term user or when the
        /// stored-value deduction fails.
        /// </summary>
        public bool CheckBeforeCharge(OutUserinfo outUserinfo)
        {
            // Under rule number "10003", ConfigInfo.IsLongUserChargeByTemp decides whether
            // charging is allowed; all other rules allow it.
            ACS_Parking.Model.tc_chargerule chargeRule = TableDataCache.AllChargeruleList.Find((o) => { return o.ChargeRuleID == outUserinfo.ChargeRuleID; });
            bool isChargeAllowed = (chargeRule != null && chargeRule.ChargeNo.ToString() == "10003") ? ConfigInfo.IsLongUserChargeByTemp : true;
            if (!isChargeAllowed)
            {
                // When charging is not allowed and this validity check returns true, the expiry
                // event is raised and the charge is blocked.
                var result = GateClass.EachIssue_IsValidity(outUserinfo.NewCarCode);
                if (result)
                {
                    if (LongUserIsExpiredEvent != null)
                        LongUserIsExpiredEvent(outUserinfo);
                    return false;
                }
            }

            // A non-zero electronic amount is taken from the stored-value account first; a
            // non-empty error string means the deduction failed.
            if (outUserinfo.ElectronicPayAmount != 0)
            {
                string storeValueError = UserAcount.PayFeeByAccount(outUserinfo.ElectronicPayAmount, outUserinfo.NewCarCode);
                if (!string.IsNullOrEmpty(storeValueError))
                {
                    AlertOut("信息提示", outUserinfo.NewCarCode + "储值扣费失败：" + storeValueError);
                    return false;
                }

                Util.LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + "储值用户，账户余额缴费成功！");
            }

            return true;
        }

        /// <summary>
        /// Runs the release steps after a charge is saved; an auxiliary-channel exit uses its own
        /// handler instead of the four normal steps.
        /// </summary>
        public void ProcessChargeReleaseData(OutUserinfo outUserinfo)
        {
            //释放收费
            try
            {
                if (outUserinfo.IsAuxiliaryChannelInOrOut())
                {
                    ProcessAuxiliaryOutData(outUserinfo);
                }
                else
                {
                    UpdateNotCharge(outUserinfo);
                    SavePackageDayChargeMoney(outUserinfo);
                    Longusertocasualuser(outUserinfo);
                    OutUserinfoHandle(outUserinfo);
                }

                // The alert and the YouCai upload run on both channel types.
                ChargeReleaseAler(outUserinfo);
                SendDataToYouCai(outUserinfo);

                // The other-channel handler gets an XML-serialised deep copy, so its changes do
                // not reach outUserinfo.
                ProcessOtherChannel(Util.DeepCopyHelper.DeepCopyWithXmlSerializer(outUserinfo));

                #region **********清空控件信息**********
                LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + "开始清空控件信息...");
                // The on-screen controls are cleared last, after all data steps.
                CancelCortol(outUserinfo);
                LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + "结束清空控件信息...");
                #endregion
            }
            catch (Exception ex)
            {
                // An exception stops the remaining steps, including clearing the controls, and is
                // only logged.
                Util.LogFile.WriteErrorLogMessage("【出场】处理收费放行数据，" + ex.ToString());
            }

        }
        /// <summary>
        /// Saves the charge record along with any prepaid and relief records; the return value is
        /// the save result, which Sure_Charge needs before it sends data.
        /// </summary>
        private bool Save_BusinessAndRelief(OutUserinfo outUserinfo)
        {
            string deviceId;
            try
            {
                // A station number that cannot be parsed, or any failure getting it, gives
                // DeviceId 0.
                deviceId = Host.GetMStationNo();
                outUserinfo.ChargeClassModelEx.DeviceId = int.Parse(deviceId);
            }
            catch
            {
                outUserinfo.ChargeClassModelEx.DeviceId = 0;
            }

            #region 保存预收费记录
            // A pre-charge record is saved only when prepaid money was used, with chargeSource 1.
            if (outUserinfo.currentUsedReceivedAmount > 0)
            {
                int chargeSource = 1;
                #region 保存到预收表
                chargeClass.Save_PreBusiness(outUserinfo.Serial, outUserinfo.NewCarCode, outUserinfo.CarCode2,
                    outUserinfo.InTime, outUserinfo.ChargeRuleID,
                    outUserinfo.CurrentTime, outUserinfo.currentUsedReceivedAmount,
                    outUserinfo.ChannelID,
                    outUserinfo.ParkingLotInfoID, PublicClass.Get_StopTime(outUserinfo.CurrentTime, outUserinfo.InTime), chargeSource);
                #endregion
            }
            #endregion

            #region 保存web减免信息
            // The reduction name is worked out first, so the web relief name can be put in front
            // of it, as in "web,existing".
            GetReductionName(outUserinfo);
            if (ConfigInfo.IsWebRelief && outUserinfo.WebJMAmount > 0)
            {
                LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 开始保存web减免信息");
                if (!string.IsNullOrEmpty(outUserinfo.ReductionName))
                    outUserinfo.ReductionName = outUserinfo.WebReliefInfo.GetReductionName() + "," + outUserinfo.ReductionName;
                else
                    outUserinfo.ReductionName = outUserinfo.WebReliefInfo.GetReductionName();

                // The web relief result is saved with the exit channel and the current operator.
                outUserinfo.WebReliefInfo.SaveWebRelidfResult(outUserinfo.ChannelID, OperatorInfo.Model_operator.OperatorID);
                LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 结束保存web减免信息");
            }
            #endregion
            //增加提前停车场ID
            int ParkingLotId = outUserinfo.ParkingLotInfoID;
            // The entry record's parking lot ID takes priority over the exit-side one.
            if (outUserinfo.model_UserCrdtmIn != null)
                ParkingLotId = outUserinfo.model_UserCrdtmIn.ParkingLotID;

            // Invoice fields are set only when re-invoicing is needed; the status follows
            // IsDefultInvoice and the type is always 2.
            if (outUserinfo.ChargeClassModelEx.IsNeedReInvoice)
            {
                outUserinfo.ChargeClassModelEx.InvoiceStatus = ConfigInfo.IsDefultInvoice ? 1 : 0;
                outUserinfo.ChargeClassModelEx.InvoiceType = 2;
            }

            outUserinfo.ChargeClassModelEx.etcExitOrderNo = outUserinfo.etcExitOrderNo;

            #region 保存扣费记录并更新状态
            LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 开始保存收费记录");
            // Paid = PaidAmount + ElectronicPayAmount; relief = Receivable − Paid − Electronic +
            // WebJM; total = Receivable + WebJM. For example, 30, 10, 5 and 5 give paid 15, relief
            // 20 and total 35.
            bool result = chargeClass.Save_BusinessByCarCode(outUserinfo.AmountType,
                outUserinfo.PaidAmount + outUserinfo.ElectronicPayAmount,
                outUserinfo.ReceivableAmount - outUserinfo.PaidAmount - outUserinfo.ElectronicPayAmount + outUserinfo.WebJMAmount,
                outUserinfo.ReductionName,
                outUserinfo.CurrentTime, outUserinfo.NewCarCode, OperatorInfo.Model_operator.OperatorID,
                outUserinfo.ChargeType,
                outUserinfo.ChannelID, ParkingLotId,
                outUserinfo.InTime, outUserinfo.ChargeRuleID, outUserinfo.StopTime, "",
                outUserinfo.ReceivableAmount + outUserinfo.WebJMAmount,
                0.00M, 0.00M, outUserinfo.ChargeClassModelEx, outUserinfo.Serial
            );
            LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 结束保存收费记录" + result);

            #endregion

            #region 特殊记录减免
            // Relief records are written only after the charge record has been saved.
            if (result)
            {
                LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 开始添加减免记录");
                if (outUserinfo.IsGjfUser || outUserinfo.WhiteUser)
                {
                    ACS_Parking.BLL.tc_Charge_JM bll_ChargeJM = new ACS_Parking.BLL.tc_Charge_JM();
                    // Relief kind 7 is used for Gjf users and 6 for white-list users; Gjf wins
                    // when both apply.
                    int userType = outUserinfo.IsGjfUser ? 7 : 6;
                    ACS_Parking.Model.tc_Charge_JM carModel = bll_ChargeJM.GetModelByJMKind(userType);
                    if (carModel != null)
                    {
                        ACS_Parking.Model.tc_Charge_JMRecord carJM = new ACS_Parking.Model.tc_Charge_JMRecord();
                        carJM.UserName = "";
                        carJM.Serial = outUserinfo.Serial;
                        carJM.CarCode = outUserinfo.NewCarCode;
                        carJM.InTime = outUserinfo.InTime;
                        carJM.UserTypeId = Convert.ToInt32(carModel.JMKind);
                        carJM.DeviceSysID = outUserinfo.ChannelID;
                        carJM.JMTypeId = carModel.JMTypeId;
                        // The relief money is receivable plus web relief minus paid, so 30 + 0 − 0
                        // gives 30.
                        carJM.JMMoney = outUserinfo.ReceivableAmount + outUserinfo.WebJMAmount - outUserinfo.PaidAmount;
                        carJM.JMTime = carModel.JMTime;
                        carJM.JMDiscount = carModel.JMDiscount;
                        carJM.JMCodes = carModel.JMCode.ToString();
                        carJM.OperatorId = OperatorInfo.Model_operator.OperatorID.ToString();
                        carJM.OperatorDate = outUserinfo.CurrentTime;
                        ACS_Parking.BLL.tc_Charge_JMRecord jmrecord = new ACS_Parking.BLL.tc_Charge_JMRecord();
                        // A failed relief insert is only logged and does not change the returned
                        // result.
                        if (!jmrecord.Add(carJM))
                        {
                            LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 添加减免记录失败");
                        }
                    }
                    // The special-vehicle alert is shown even when no relief definition was found.
                    AlertOut("信息提示", outUserinfo.NewCarCode + "特殊车辆自动开闸放行");
                }
                else
                {
                    if (outUserinfo.ReliefOnline != null)
                    {
                        // Online relief is tied to the saved charge through BusinessId.
                        outUserinfo.ReliefOnline.SaveJMRecord(outUserinfo.CurrentTime, outUserinfo.ChargeClassModelEx.BusinessId, 0);
                    }
                }
                LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 结束添加减免记录");
            }
            #endregion


            // Only the charge-record save decides the return value; relief failures do not change
            // it.
            return result;
        }

        #endregion


    }
}
