/*
 * Finishes vehicle exits for a parking controller. OutUserinfoHandle removes the in-yard, trigger,
 * abnormal-exit and withhold records for a plate and writes the exit pass record. It then runs
 * optional uploads, each gated by a ConfigInfo flag: the Shanghai direct upload, the mobile
 * platform, and the post-exit interface. Smaller helpers save one-day charges, clear
 * long-term-to-temporary switch records, deduct unreturned change, and send exit data to the
 * external platform; all of them read and change one OutUserinfo. ProcessAppChargeSuccess turns a
 * mobile payment into an exit through the newest matching trigger. Auxiliary cameras flow through
 * ProcessOtherChannel and ProcessAuxiliary into the entry or exit handlers, and ETC_Charge checks
 * the limits before any ETC deduction.
 */
using ACS_Parking.BLL;
using ACS_Parking.Commons;
using ACS_Parking.Commons.CommonInterface;
using ACS_Parking.Commons.VideoRecognition;
using ACS_Parking.Model;
using PakingVideo_ParkingCharge;
using RFInterfaceLib;
using RFInterfaceModel.LocalParkingData;
using SuTongETCLib;
using System;
using ACS_SocketLib;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Util;
using Parking_UploadDataToYouCaiService;


namespace Rennemex.Parking.Process_Trigger
{
    /// <summary>
    /// 进出场处理逻辑
    /// </summary>
    public partial class Process_Camera : ICoreControl
    {
        //单队列处理事件
        private void OutUserinfoHandle(OutUserinfo outUserinfo)
        {
            #region 删除场内记录

            Util.LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 开始删除场内记录");
            // The in-yard record and the auxiliary in-records are removed only when an in-record
            // was matched. The auxiliary rows are found by the in-record's plate, not by
            // NewCarCode.
            if (outUserinfo.model_UserCrdtmIn != null)
            {
                bll_crdtmIn.Delete(outUserinfo.model_UserCrdtmIn.RecordID);
                bll_auxiliary_in.DeleteByCarCode(outUserinfo.model_UserCrdtmIn.CarCode);
            }
            Util.LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 结束删除场内记录");

            // The channel's pending trigger must be read before the pass record is saved. When
            // OutImagePath is empty, the save at the next step uses the trigger's image instead.
            var model_trigger = bll_Trigger.GetModelByChannelID(outUserinfo.ChannelID, 0);
            if (model_trigger != null)
            {
                if (string.IsNullOrEmpty(outUserinfo.OutImagePath))
                {
                    outUserinfo.OutImagePath = model_trigger.CarImage;
                }
                // Removes the abnormal-exit row keyed by the trigger's own channel, plate and
                // trigger time, which can differ from NewCarCode.
                bll_crdtmout.DeleteByOutCrdtm(Convert.ToInt32(model_trigger.ChannelID), model_trigger.CarCode, Convert.ToDateTime(model_trigger.TriggerDate));
            }
            #endregion

            // Filled by the save below. If it stays 0, the Shanghai upload block is skipped.
            int soleRecordId = 0;

            #region 执行添加通行记录
            Util.LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 开始添加进出记录");

            // The direction argument 1 marks an exit. The saved record's id comes back through
            // soleRecordId.
            CarInOutRecords.Save_CarInOrOutRecordByCarCode(outUserinfo.ChannelID, outUserinfo.ParkingLotInfoID, outUserinfo.NewCarCode, outUserinfo.CarCode2, outUserinfo.CurrentTime, 1, outUserinfo.OutImagePath, outUserinfo.ChargeRuleID, outUserinfo.InGuid, outUserinfo.CarType, outUserinfo.CarColor, outUserinfo.Plate_Color, outUserinfo.CarBrand, outUserinfo.Reliability, out soleRecordId, outUserinfo.Serial, outUserinfo.Result);

            Util.LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 结束添加进出记录");
            Util.LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 开始删除当前车牌的触发记录");
            //删除当前车牌的触发记录
            bll_Trigger.DeleteByChannelIDAndCarCode(outUserinfo.ChannelID.ToString(), outUserinfo.NewCarCode);
            Util.LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 结束删除当前车牌的触发记录");

            //删除出场异常记录
            bll_crdtmout.DeleteByChannelID(outUserinfo.ChannelID, outUserinfo.NewCarCode, outUserinfo.InTime);
            //删除截流出场记录
            bll_withhold.Delete(outUserinfo.NewCarCode);
            //追缴
            if (ConfigInfo.IsUsePursue)
            {
                // Arrears for the plate are cleared only when pursuit is enabled.
                blltc_carin_flag.DeleteArrearsByCarCode(outUserinfo.NewCarCode);
            }

            // Raised only after the pass record is saved and the per-plate cleanup is done. With
            // no subscriber, nothing happens.
            if (ChargedAlterEvent != null)
                ChargedAlterEvent(outUserinfo);

            #endregion

            #region 上海直传
            //上海上传，进场时间
            var inTime = outUserinfo.InTime;

            // Stays 0 unless the Shanghai block below runs and saves a linked record.
            int outInId = 0;
            //上海上传，出入标识（1是出场）
            string inOrout = "1";
            //上海直传
            if (ConfigInfo.IsUpLoadSHData && soleRecordId > 0)
            {
                Util.LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 开始主通道添加上海直传数据");
                int UserType = 101;
                // Example: ChargeRuleID 1500 gives UserType 51 and direction flag "0".
                // ChargeRuleID 1000 or 2001 keeps 101 and "1".
                if (outUserinfo.ChargeRuleID > 1000 && outUserinfo.ChargeRuleID <= 2000)
                {
                    UserType = 51;
                    inOrout = "0";
                }
                // The Shanghai record is tied to the pass record through soleRecordId, and its id
                // is passed to the uploader.
                outInId = CarInOutRecords.Save_CarInOut_RecordByCarCode(UserType, "", outUserinfo.NewCarCode, inTime, outUserinfo.CurrentTime, "1", soleRecordId, 0);

                // An upload failure is only logged, so the mobile and post-exit steps below still
                // run.
                try
                {
                    // Parking duration is sent in seconds. Example: in at 08:00:00 and out at
                    // 09:30:00 gives 5400.
                    ClientUpLoadSHData upLoadClass = new ClientUpLoadSHData(outInId, inOrout, "1", outUserinfo.CurrentTime.ToString(), (outUserinfo.CurrentTime - inTime).TotalSeconds.ToString(), outUserinfo.ReceivableAmount.ToString(), outUserinfo.PaidAmount.ToString(), "0");
                    upLoadClass.UpLoadInOutRecord();
                }
                catch (Exception ex)
                {
                    LogFile.WriteErrorLogMessage("【出场】（客户端）发送出场数据(直传)到平台异常@@@" + ex.Message);
                }

                Util.LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 结束主通道添加上海直传数据");
            }
            #endregion

            #region 临时车--上传到手机平台
            // Find returns null for an unknown rule id, and the condition below then skips the
            // mobile upload.
            ACS_Parking.Model.tc_chargerule model_ChargeRule = TableDataCache.AllChargeruleList.Find(x => x.ChargeRuleID == outUserinfo.ChargeRuleID);
            //收费方式是手机扫码收费的时候上传到手机平台，车辆入场时，内场触发的是上传场内记录，出场上传全部进出记录
            if (ConfigInfo.IsUpLoadMobilceService && model_ChargeRule != null && model_ChargeRule.ChargeNo.ToString() == "10007")
            {
                Util.LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 开始临时车上传出场记录到手机平台");
                // The in-record id is looked up by plate and entry time. 0 means no match, and
                // then nothing is uploaded.
                int recordId = bll_userCrdtm.Get_InIDByCarCode(outUserinfo.NewCarCode, outUserinfo.InTime);
                if (recordId == 0)
                    recordId = bll_userCrdtm.Get_InIDByCarCode(outUserinfo.NewCarCode, outUserinfo.InTime);
                if (recordId != 0)
                {
                    // Offline terminals call the uploader directly. Online terminals build a JSON
                    // message and send it on a thread.
                    if (!ConfigInfo.IsOnline)
                    {
                        UpLoadInOutInfoToMobileService.UpLoadInOutRecords("1", recordId, outUserinfo.NewCarCode, outUserinfo.CurrentTime.ToString(), outUserinfo.OutImagePath);
                    }
                    else
                    {
                        UpLoadInRecordsInfo uploadInfo = new UpLoadInRecordsInfo();
                        uploadInfo.record_id = recordId.ToString();
                        // The inTime field of this message carries the exit time, formatted as
                        // yyyy-MM-dd HH:mm:ss.
                        uploadInfo.inTime = outUserinfo.CurrentTime.ToString("yyyy-MM-dd HH:mm:ss");
                        uploadInfo.licensePlateNumber = outUserinfo.NewCarCode;
                        uploadInfo.imgName = outUserinfo.OutImagePath;
                        uploadInfo.key = "1";
                        var msgStr = JSONConvert.GetJson(uploadInfo);
                        // Turns a key such as <record_id>k__BackingField into record_id. It also
                        // strips every < and > from the values, including the image path.
                        msgStr = msgStr.Replace("k__BackingField", "").Replace("<", "").Replace(">", "");
                        // A background thread, so this handler does not wait for the send, and the
                        // thread does not keep the process alive.
                        new Thread(new ParameterizedThreadStart(send.UploadInOutRecordsToService)) { IsBackground = true }.Start(msgStr);
                    }
                }
                else
                {
                    Util.LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + "没有找到对应的进场记录，无法上传出场信息到手机平台");
                }
                Util.LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 结束临时车上传出场记录到手机平台");
            }
            #endregion
            
            #region 出场后判断
            // Any failure building or sending the post-exit request is only logged.
            try
            {
                Util.LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + "开始出场后接口判断开始...");
                AfterOutRequest request = new AfterOutRequest();
                request.carCode = outUserinfo.NewCarCode;
                request.outChannelId = outUserinfo.ChannelID.ToString();
                request.inOrOut = "1";
                request.inTime = inTime.ToString("yyyy-MM-dd HH:mm:ss");
                request.passTime = outUserinfo.CurrentTime.ToString("yyyy-MM-dd HH:mm:ss");
                request.GUID = outUserinfo.InGuid;
                request.imagePath = outUserinfo.OutImagePath;
                //以0.01元为最小单位
                request.chargeMoney = ((int)(outUserinfo.ReceivableAmount * 100)).ToString();
                request.paidMoney = ((int)(outUserinfo.PaidAmount * 100)).ToString();
                request.chargeType = outUserinfo.ChargeType.ToString();
                // The charge source falls back to "0" when no extended charge model is attached.
                request.chargeSourse = outUserinfo.ChargeClassModelEx != null ? outUserinfo.ChargeClassModelEx.ChargeSource : "0";
                InterfaceConfigInfo.localUpLoadExtendClass.ProcessLocalParkingData(request);
                Util.LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + "结束出场后接口判断结束...");
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("【出场】" + outUserinfo.NewCarCode + "出场后判断异常" + ex.ToString());
            }
            #endregion
        }

        /// <summary>
        /// 发送数据到优财平台
        /// </summary>
        /// <param name="outUserinfo"></param>
        private void SendDataToYouCai(OutUserinfo outUserinfo)
        {
            #region 优财信息
            // Nothing is sent unless the service flag is on. Any exception while building or
            // starting the send is logged and swallowed.
            if (ConfigInfo.IsYouCaiService)
            {
                try
                {
                    #region 中心系统向优财停车记录查询系统提供显示信息
                    // The message is filled by one of the branches below and then handed to a
                    // sender thread.
                    SendDataToYouCai sendData = new SendDataToYouCai();
                    //如果收缴费记录存在
                    if (bll_YouCaiCharge.IsExisByCarCodeInTime(outUserinfo.NewCarCode, outUserinfo.InTime.ToString()))
                    {
                        sendData.CarCode = outUserinfo.NewCarCode;//车牌号码
                        sendData.InTime = outUserinfo.InTime;//入场时间
                        sendData.OutTime = outUserinfo.CurrentTime;//出场时间
                        sendData.FunctionNo = "07110004";
                    }
                    else
                    {
                        //如果是免费车，发送免费登陆信息
                        if (outUserinfo.PaidAmount == 0 && outUserinfo.NewCarCode != "无车牌" && !outUserinfo.IsPayOrAfterPay)
                        {
                            // The account number is the local send time as a 14-digit
                            // yyyyMMddHHmmss string.
                            sendData.AcountNo = DateTime.Now.ToString("yyyyMMddHHmmss");
                            sendData.CarCode = outUserinfo.NewCarCode;//车牌号码
                            sendData.InTime = outUserinfo.InTime;//入场时间
                            sendData.OutTime = outUserinfo.CurrentTime;//出场时间
                            sendData.PayType = "08";//减免类型
                            // Always 0 here, because this branch requires PaidAmount to be 0.
                            sendData.Amount = (int)(outUserinfo.PaidAmount * 100);//实收金额（分）
                            sendData.FunctionNo = "07110003";
                        }
                        //发送收费登陆信息
                        else if (!outUserinfo.IsPayOrAfterPay)
                        {
                            sendData.AcountNo = DateTime.Now.ToString("yyyyMMddHHmmss");
                            sendData.CarCode = outUserinfo.NewCarCode;//车牌号码
                            sendData.InTime = outUserinfo.InTime;//入场时间
                            sendData.OutTime = outUserinfo.CurrentTime;//出场时间
                            sendData.PayType = "05"; //减免类型
                            // Paid amount in hundredths, truncated. Example: 15.5 becomes 1550.
                            sendData.Amount = (int)(outUserinfo.PaidAmount * 100);//实收金额（分）
                            sendData.FunctionNo = "07110003";

                        }
                    }

                    //发送优财停车数据
                    if (ConfigInfo.IsServer)
                    {
                        Send_YouCaiServerMseeage server = new Send_YouCaiServerMseeage();
                        Thread thSendParkingMessage = new Thread(new ParameterizedThreadStart(server.SendParkingMessage)) { IsBackground = true };
                        thSendParkingMessage.Start(sendData);
                    }
                    else
                    {
                        Thread thSendParkingMessage = new Thread(new ParameterizedThreadStart(send.UploadInOutRecordsToYouCaiService)) { IsBackground = true };
                        thSendParkingMessage.Start(sendData);
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    LogFile.WriteErrorLogMessage("出场上传优财平台参数异常" + ex.ToString());
                }
            }
            #endregion
        }

        /// <summary>
        /// 保存一日游收费金额
        /// </summary>
        /// <param name="outUserinfo"></param>
        private static void SavePackageDayChargeMoney(OutUserinfo outUserinfo)
        {
            // Only saves when one-day charging is enabled. Serial, plate, channel, both times, lot
            // and rule are passed through unchanged.
            if (ConfigInfo.IsOneDayCharge)
            {
                chargeClass.SaveOneDayChargeAmount(outUserinfo.Serial, outUserinfo.NewCarCode, outUserinfo.ChannelID, outUserinfo.InTime, outUserinfo.CurrentTime, outUserinfo.ParkingLotInfoID, outUserinfo.ChargeRuleID);
            }
        }

        /// <summary>
        /// 长租转临时
        /// </summary>
        /// <param name="outUserinfo"></param>
        private static void Longusertocasualuser(OutUserinfo outUserinfo)
        {
            // Failures are logged and swallowed, so exit handling continues.
            try
            {
                // Runs only for long-term users when conversion to temporary is enabled.
                // OperatorInfo.Model_operator must be set, because its OperatorID is passed.
                if (outUserinfo.IsLongUser && ConfigInfo.IsLongUserToTemp)
                {
                    GateClass.JudgeIsLongUserToTempUser(outUserinfo.Userinfo, outUserinfo.View_deptuser, outUserinfo.NewCarCode, outUserinfo.InTime, outUserinfo.CurrentTime, outUserinfo.ChannelID, outUserinfo.ParkingLotInfoID, outUserinfo.ChargeRuleID, outUserinfo.OutImagePath, OperatorInfo.Model_operator.OperatorID, 0);
                    Util.LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 开始判断一位多车");
                    ACS_Parking.BLL.tc_longusertocasualuser longuser = new ACS_Parking.BLL.tc_longusertocasualuser();
                    // Deletion is tried when a switch record exists for the plate and entry time,
                    // or whenever ChargeRuleID is above 1000. Example: rule 1200 attempts deletion
                    // even if no record exists.
                    if (longuser.Is_ExistByCarCode(outUserinfo.NewCarCode, outUserinfo.InTime) || outUserinfo.ChargeRuleID > 1000)
                    {
                        bool isDeleted = longuser.DeleteByCarCodeInTime(outUserinfo.NewCarCode, outUserinfo.InTime);
                        LogFile.WriteLogMessage("【出场】删除一位多车用户信息，车牌号：" + outUserinfo.NewCarCode + " 进场时间：" + outUserinfo.InTime + "是否成功：" + isDeleted);
                    }
                    Util.LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 结束判断一位多车");
                }
            }
            catch (Exception er)
            {
                LogFile.WriteErrorLogMessage("【出场】添加删除一位多车用户场内切换信息异常" + er);
            }
        }

        /// <summary>
        ///未找零抵扣非为零，更新收费记录中的未找零金额
        /// </summary>
        /// <param name="outUserinfo"></param>
        private void UpdateNotCharge(OutUserinfo outUserinfo)
        {
            // Does nothing when there is no unreturned-change deduction. Otherwise
            // model_UserCrdtmIn and ChargeClassModelEx must be non-null, because both are
            // dereferenced below.
            if (outUserinfo.NotChargeDK != 0)
            {
                Util.LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 开始未找零抵扣非为零，更新收费记录中的未找零金额");
                // The filter picks charge records for this plate, lot and entry time dated before
                // the exit. Single quotes in the plate are doubled, for example O'1 becomes O''1,
                // and a null plate becomes empty.
                List<ACS_Parking.Model.tc_chargerecordinfo> lstChargeInfo = chargeRecordInfoBll.GetModelList("NewCarCode='" + (outUserinfo.NewCarCode ?? "").Replace("'", "''") + "' and ParkingLotID='" + outUserinfo.model_UserCrdtmIn.ParkingLotID + "' and InTime='" + outUserinfo.InTime + "' and ChargeDate<'" + outUserinfo.CurrentTime + "'");
                if (lstChargeInfo != null && lstChargeInfo.Count > 0)
                {
                    foreach (ACS_Parking.Model.tc_chargerecordinfo model in lstChargeInfo)
                    {
                        // Only an unsettled record whose outstanding change covers the deduction
                        // qualifies. Example: with a deduction of 3, a record holding 2 is
                        // skipped, one holding 5 drops to 2, and one holding 3 drops to 0 and is
                        // marked settled.
                        if (!model.IsCharge && (model.NotChargeAmount >= outUserinfo.NotChargeDK))
                        {
                            model.NotChargeAmount = model.NotChargeAmount - outUserinfo.NotChargeDK;
                            if (model.NotChargeAmount == 0)
                                model.IsCharge = true;

                            if (!chargeRecordInfoBll.Update(model))
                            {
                                Util.LogFile.WriteLogMessage(outUserinfo.NewCarCode + "未找零抵扣成功，收费记录未找零金额更新失败，未找零抵扣金额：" + outUserinfo.NotChargeDK + "元");
                            }
                            // At most one record is reduced, the first qualifying one in list
                            // order. A failed update is only logged.
                            break;
                        }
                    }
                }
                // outUserinfo is changed in place. Any later step that reads ChargeType or
                // ChargeClassModelEx sees 105, source "4" and IsInner true.
                outUserinfo.ChargeType = 105;
                outUserinfo.ChargeClassModelEx.ChargeSource = "4";
                outUserinfo.ChargeClassModelEx.IsInner = true;
                bool isSaveChargeInfo = false;

                // The deduction is saved as a charge dated one second before the exit, so its date
                // is strictly earlier than CurrentTime, the same bound the lookup above uses.
                isSaveChargeInfo = chargeClass.Save_BusinessByCarCode(outUserinfo.AmountType, outUserinfo.NotChargeDK, 0, "", outUserinfo.CurrentTime.AddSeconds(-1), outUserinfo.NewCarCode, OperatorInfo.Model_operator.OperatorID, outUserinfo.ChargeType, outUserinfo.ChannelID, outUserinfo.model_UserCrdtmIn.ParkingLotID, outUserinfo.InTime, outUserinfo.ChargeRuleID, outUserinfo.StopTime, "", outUserinfo.NotChargeDK, 0, 0, outUserinfo.ChargeClassModelEx, outUserinfo.model_UserCrdtmIn.Serial);

                if (!isSaveChargeInfo)
                    Util.LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 更新未找零金额失败");
                Util.LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 结束未找零抵扣非为零，更新收费记录中的未找零金额");
            }
        }
        /// <summary>
        /// 处理app缴费成功信息
        /// </summary>
        public void ProcessAppChargeSuccess(string carCode, DateTime inTime, DateTime outTime)
        {
            try
            {
                Util.LogFile.WriteLogMessage("开始处理手机收费。。。" + carCode + ";" + inTime);
                // Only a terminal with its own cameras acts on a mobile payment. Each failed
                // lookup below logs why the vehicle cannot be released automatically.
                if (LstCamera != null && LstCamera.Count > 0)
                {
                    //获取入场记录
                    var inRecordModel = bll_crdtmIn.GetModelByCarCodeAndTime(carCode, inTime);
                    if (inRecordModel != null)
                    {
                        var lstTriggerData = bll_Trigger.GetLastModelsOrderByChannel();
                        if (lstTriggerData != null && lstTriggerData.Count > 0)
                        {
                            // Takes the newest trigger for this plate that has IsLED 0. When no
                            // trigger matches, the not-found branch is logged.
                            var trigger = lstTriggerData.OrderByDescending(t => t.TriggerDate).ToList().Find(t =>
                            {
                                if (t.IsLED == 0 && t.CarCode == carCode)
                                    return true;

                                return false;
                            });

                            if (trigger != null)
                            {
                                //获取出场通道
                                var camerabychannel = LstCamera.Find(t => t.ChannelID == trigger.ChannelID);
                                if (camerabychannel != null)
                                {
                                    // A mode mismatch ends processing without building an exit.
                                    if (!CheckCameraMode(trigger.ChannelID.Value))
                                    {
                                        Util.LogFile.WriteLogMessage("触发缴费出场开闸:相机模式不一致不处理");
                                        return;
                                    }

                                    CameraResult result = new CameraResult();
                                    result.pateno = trigger.CarCode;
                                    result.imagePath = trigger.CarImage;

                                    // The exit is built from the stored in-record, the app's exit
                                    // time and the trigger's plate and image.
                                    OutUserinfo outUserinfo = new OutUserinfo(inRecordModel, outTime, result, camerabychannel);

                                    ProcessOutWithInRecord(outUserinfo);

                                    // The alert is shown only when the receivable amount is zero
                                    // or less after processing, meaning nothing more is owed.
                                    if (outUserinfo.ReceivableAmount <= 0)
                                    {
                                        string str = "车牌：" + carCode + "手机收费成功！进场时间：" + inTime.ToString() + ",出场时间：" + outTime.ToString();
                                        AlertOut("收费提示", str);
                                        Util.LogFile.WriteLogMessage(str);
                                    }

                                }
                                else
                                {
                                    Util.LogFile.WriteLogMessage("车牌号：" + carCode + ",未在相机列表找到通道信息，本终端不处理手机缴费。");
                                }
                            }
                            else
                            {
                                Util.LogFile.WriteLogMessage("车牌号：" + carCode + ",未找对应的出场触发记录，手机缴费后不能自动放行。");
                            }

                        }
                        else
                        {
                            Util.LogFile.WriteLogMessage("车牌号：" + carCode + ",未找对应的出场触发记录，手机缴费后不能自动放行。");
                        }
                    }
                    else
                    {
                        Util.LogFile.WriteLogMessage("车牌号：" + carCode + ",未找对应的场内记录，手机缴费后不能自动放行。");
                    }
                }
                else
                {
                    Util.LogFile.WriteLogMessage("车牌号：" + carCode + ",本终端通道相机列表为空，手机缴费后不能自动放行。");
                }
                Util.LogFile.WriteLogMessage("结束处理手机收费。。。" + carCode + ";" + inTime);
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("处理手机收费提示失败！" + ex.ToString());
            }
        }
        /// <summary>
        /// 删除辅通道数据
        /// </summary>
        /// <param name="outUserinfo"></param>
        private void ProcessAuxiliaryOutData(OutUserinfo outUserinfo)
        {
            try
            {
                // Falls back to a lookup by plate when no in-record is attached. Its GUID, or an
                // empty string, links the pass record.
                var modelTmp = outUserinfo.model_UserCrdtmIn != null ? outUserinfo.model_UserCrdtmIn : bll_crdtmIn.GetModelByCarCode(outUserinfo.NewCarCode);
                Util.LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 开始添加进出记录");
                // Saved as an exit (direction 1) on the triggering camera's channel and lot, using
                // the recognition result's image and vehicle attributes.
                CarInOutRecords.Save_CarInOrOutRecordByCarCode(outUserinfo.TriggerCamerabychannel.ChannelID, Convert.ToInt32(outUserinfo.TriggerCamerabychannel.ParkingLotID), outUserinfo.NewCarCode, outUserinfo.Result.secondCarCode, outUserinfo.CurrentTime, 1, outUserinfo.Result.imagePath, outUserinfo.ChargeRuleID, modelTmp == null ? "" : modelTmp.GUID, outUserinfo.Result.CarType, outUserinfo.Result.CarColor, outUserinfo.Result.Plate_Color, outUserinfo.Result.CarBrand, outUserinfo.Serial, "");

                Util.LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 结束添加进出记录");

                // The auxiliary in-record is found by plate and removed before the auxiliary exit
                // record is written.
                var model = bll_auxiliary_in.GetModelByCarCode(outUserinfo.NewCarCode);
                if (model != null)
                    bll_auxiliary_in.Delete(model.RrecordID);

                Util.LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 开始添加辅通道进出记录");
                CarInOutRecords.SaveAuxiliaryChannelInOutRecord(outUserinfo.TriggerCamerabychannel.ChannelID, Convert.ToInt32(outUserinfo.TriggerCamerabychannel.ParkingLotID), outUserinfo.NewCarCode, outUserinfo.Result.secondCarCode, outUserinfo.CurrentTime, 1, outUserinfo.Result.imagePath, "");
                Util.LogFile.WriteLogMessage("【出场】" + outUserinfo.NewCarCode + " 结束添加辅通道进出记录");

                // Same trigger cleanup as the main exit path: the trigger image fills an empty
                // OutImagePath, and the matching abnormal-exit row is deleted and the result
                // logged.
                var modeltrigger = bll_Trigger.GetModelByChannelID(outUserinfo.ChannelID, 0);
                if (modeltrigger != null)
                {
                    if (string.IsNullOrEmpty(outUserinfo.OutImagePath))
                    {
                        outUserinfo.OutImagePath = modeltrigger.CarImage;
                    }
                    var reTmp = bll_crdtmout.DeleteByOutCrdtm(Convert.ToInt32(modeltrigger.ChannelID), modeltrigger.CarCode, Convert.ToDateTime(modeltrigger.TriggerDate));
                    Util.LogFile.WriteLogMessage("【内场出场】" + outUserinfo.NewCarCode + "||" + modeltrigger.CarCode + "删除场内异常记录:" + reTmp+"删除异常记录时间:"+Convert.ToDateTime(modeltrigger.TriggerDate).ToString("yyyy-MM-dd HH:mm:ss"));
                }
                // Pending triggers and abnormal-exit rows for this channel and plate are cleared.
                // Any exception in this method is logged and swallowed.
                bll_Trigger.DeleteByChannelIDAndCarCode(outUserinfo.ChannelID.ToString(), outUserinfo.NewCarCode);
                bll_crdtmout.DeleteByChannelID(outUserinfo.ChannelID, outUserinfo.NewCarCode, outUserinfo.InTime);
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("处理辅通道车辆出场数据，" + ex.ToString());
            }
        }

        /// <summary>
        /// 判断是否主通道
        /// </summary>
        /// <param name="channelID"></param>
        /// <returns></returns>
        private bool JudeIsMainChannelId(int channelID)
        {
            // True only when a type-1 channel names channelID as its main channel and belongs to
            // the first lot with ParentId 0. Example: a channel with MainChannelId 3 in lot 1,
            // with root lot 1, makes channel 3 main.
            var lstChannel = TableDataCache.AllChannelList.FindAll(b => b.ChannelType == 1);
            if (lstChannel != null && lstChannel.Count > 0)
            {
                foreach (var model in lstChannel)
                {
                    if (model.RemarkJsonClass.MainChannelId == channelID)
                    {
                        // Find returns the first root lot. A null result, or a channel in another
                        // lot, keeps searching and ends with false.
                        var parkingLot = TableDataCache.AllParkinglotinfoList.Find(b => b.ParentId == 0);
                        if (parkingLot != null && parkingLot.RecordId == model.ParkingLotID)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// ETC收费
        /// 返回是否交易成功
        /// </summary>
        /// <param name="outUserinfo"></param>
        public bool ETC_Charge(OutUserinfo outUserinfo, int etcPayType, int timeOut = 5000)
        {
            var resultStr = "";
            #region 判断条件
            // Every rejected case logs why and returns false without contacting ETC.
            if (!ConfigInfo.EnableETCPay)
            {
                resultStr = outUserinfo.NewCarCode + " 需要先启用ETC支付";
                Util.LogFile.WriteLogMessage(resultStr);
                return false;
            }

            //金额不大于0，不用扣款
            if (outUserinfo.PaidAmount <= 0)
            {
                resultStr = outUserinfo.NewCarCode + " 0元无需ETC缴费";
                Util.LogFile.WriteLogMessage(resultStr);
                return false;
            }


            // Example: with a maximum of 50 and PaidAmount 60, the deduction is refused.
            if (outUserinfo.PaidAmount > (decimal)ConfigInfo.ETCMaxMoney)
            {
                resultStr = outUserinfo.NewCarCode + " 超过Etc最大扣款金额" + ConfigInfo.ETCMaxMoney + "元";
                Util.LogFile.WriteLogMessage(resultStr);
                return false;
            }
            #endregion

            #region 调用ETC支付

            IEtcCharge etcdeal = null;

            // Only ETCType 1 creates an implementation. Any other type returns false.
            if (ConfigInfo.ETCType == 1)
                etcdeal = new SuTongEtcCharge();

            if (etcdeal != null)
            {
                // True is returned only when the deduction call itself reports success within
                // timeOut milliseconds.
                if (etcdeal.SendETCDeductionFee(outUserinfo, etcPayType, timeOut))
                    return true;
            }

            Util.LogFile.WriteLogMessage(resultStr);

            return false;
            #endregion
        }
        
        /// <summary>
        /// 处理辅通道
        /// </summary>
        public void ProcessOtherChannel(BaseData baseData)
        {
            // Only auxiliary cameras of kind 1 or 2 that are switched on are processed.
            var lstcamera = TableDataCache.AllModelCameraList.FindAll(x => (x.IsAuxiliaryCameras == 1||x.IsAuxiliaryCameras == 2) && x.IsUseAuxiliaryCameras == 1);
            if (lstcamera != null && lstcamera.Count > 0)
            {
                foreach (var model in lstcamera)
                {
                    // The same baseData is overwritten for each camera and processed
                    // synchronously, so each call sees that camera's channel and lot.
                    baseData.TriggerCamerabychannel = model;
                    baseData.ChannelID = model.ChannelID;
                    baseData.ParkingLotInfoID = Convert.ToInt32(model.ParkingLotID);
                    ProcessAuxiliary(model.InOrOut, baseData);
                }
            }
        }
        /// <summary>
        /// 处理辅通道
        /// </summary>
        /// <param name="inOrOut"></param>
        /// <param name="obj"></param>
        private void ProcessAuxiliary(int inOrOut, object obj)
        {
            BaseData data = obj as BaseData;

            #region 辅通道进出场处理
            // The camera's direction decides the path: 0 is entry, and any other value is exit.
            if (inOrOut == 0)
            {
                InData inData = null;
                // When the incoming data was built for the other direction, a fresh entry object
                // is created with a new GUID. Otherwise the data is reused as InData.
                if (data.InOrOut != inOrOut)
                    inData = new InData(data.NewCarCode, data.Serial, data.CurrentTime, data.Result, data.TriggerCamerabychannel, ConfigInfo.GetGUID());
                else
                    inData = data as InData;
                //LED显示
                inData.LedShowMoney();
                // The LED shows the amount before the auxiliary entry data is processed.
                ProcessAuxiliaryInData(inData);
            }
            else
            {
                // For the other direction, a new exit object is built from the recognised plate
                // with the current time as the exit time.
                OutUserinfo outUserinfo = null;
                if (data.InOrOut != inOrOut)
                    outUserinfo = new OutUserinfo(data.Result.pateno, "", DateTime.Now, data.Result, data.TriggerCamerabychannel);
                else
                    outUserinfo = data as OutUserinfo;

                // The lot check may update data.ParkingLotInfo through ref. Its result picks the
                // path below.
                bool isAuxiliaryInOrOut = GateClass.IsAuxiliaryChannelInOrOut(data.TriggerCamerabychannel.ParkingLotID.Value, TableDataCache.AllParkinglotinfoList, ref data.ParkingLotInfo);

                if (!isAuxiliaryInOrOut)
                {
                    // When the lot check is false, the full main-channel exit runs. When it is
                    // true, only the auxiliary records are written.
                    ProcessChannelOut(outUserinfo);
                }
                else
                {
                    ProcessAuxiliaryOutData(outUserinfo);
                }
            }
            #endregion

        }
    }
}
