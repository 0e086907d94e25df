/*
 * Handles gate and camera events for a parking channel. Remote or hand-control gate openings
 * (OperateGate, ProcessHandControlFinished) produce a trigger record, and ProcessInOrOutRecords
 * turns it into entry or exit records and then deletes it. ProcessReTriggerCarCode rewrites the
 * plate on a stored trigger record and replays it through Process_InRecord or Process_OutRecord.
 * SendInData and SendCarChargeData raise CarInEvent and CarChargeEvent on thread-pool tasks. A
 * timer refreshes the space counts and can auto-admit waiting cars, and a background loop takes
 * periodic snapshots. Most entry points share TableDataCache, ConfigInfo and the static
 * List_tempCarWaitInfo, and they catch and log exceptions instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using ACS_Parking.Model;
using ACS_Parking.Commons.CommonInterface;
using ACS_Parking.Commons;
using System.Threading;
using ACS_Parking.Commons.VideoRecognition;
using PakingVideo_ParkingCharge;
using ACS_Parking.Commons.CommonBusiness;
using ACS_SocketLib;
using ACS_Parking.Commons.CommonData;
using SuTongETCLib;
using Util;
using System.Threading.Tasks;

namespace Rennemex.Parking.Process_Trigger
{
    /// <summary>
    /// 识别相机摄像机触发相关
    /// </summary>
    public partial class Process_Camera : ICoreControl
    {
        #region 方法

        /// <summary>
        /// Returns true only when RemoteOpenWay.OpenGate reports 0. Codes 2 and 3 also set
        /// data.error_message. Any other non-zero code, or an exception, returns false and leaves
        /// the message unchanged.
        /// </summary>
        public bool OperateGate(OperateGateData data)
        {
            bool isSuccess = false;
            try
            {
                int channelID = data.channelID;
                OpenGateType openType = data.openType;
                int operatorID = data.operatorID;
                string reason = data.reason;

                // The channel model is loaded by ID and passed to OpenGate. OpenGate also fills
                // the out trigger record that is used below.
                tc_channel model_channel = bll_channel.GetModel(channelID);
                tc_cartriggerrecords model = null;
                int openResult = RemoteOpenWay.OpenGate(model_channel, openType, out model, operatorID, reason);

                // Only Remote and HandControl openings write entry or exit records, and only when
                // OpenGate returned a trigger record. For example, Remote with result 0 and a
                // non-null model calls ProcessInOrOutRecords, while other open types only open the
                // gate.
                if (openResult == 0 && (openType == OpenGateType.Remote || openType == OpenGateType.HandControl) && model != null)
                {
                    ProcessInOrOutRecords(model_channel, model);//调用此类中方法
                }
                if (openResult == 2)
                {
                    data.error_message = "道闸处于紧急开闸状态请先解除紧急";
                }
                if (openResult == 3)
                {
                    data.error_message = "道闸处于紧急关闸状态请先解除紧急";
                }
                // Set after the message checks, so an exception thrown earlier leaves the result
                // at its initial false.
                isSuccess = openResult == 0;
            }
            catch (Exception e)
            {
                Util.LogFile.WriteErrorLogMessage("处理道闸操作异常" + e.ToString());
            }
            return isSuccess;
        }

        /// <summary>
        /// Copies the LED fields into a short-lived OutUserinfo, mapping isChargeAfter to
        /// IsChargeOK, and lets LedShowMoney do the actual display. Errors are logged and not
        /// rethrown.
        /// </summary>
        public void ShowLed(LedInfoData data)
        {
            try
            {

                string newCarCode = data.carCode;
                int channelID = data.channelID;
                decimal money = data.chargeMoney;
                string stopTime = data.stopTime;
                bool isLongUser = data.isLongUser;
                bool isChargeOK = data.isChargeAfter;

                OutUserinfo model_OutUserinfo = new OutUserinfo
                {
                    NewCarCode = newCarCode,
                    ChannelID = channelID,
                    PaidAmount = money,
                    StopTime = stopTime,
                    IsLongUser = isLongUser,
                    IsChargeOK = isChargeOK
                };
                model_OutUserinfo.LedShowMoney();
            }
            catch (Exception ee)
            {
                Util.LogFile.WriteErrorLogMessage("条屏显示,异常" + ee.ToString());
            }
        }

        /// <summary>
        /// obj carries the JSON text of a ReTriggerCarCodeData. The stored trigger record gets the
        /// new plate and time, and the car is then replayed as a fresh entry or exit on the
        /// camera's channel. A null obj makes ToString throw, and the catch below logs it.
        /// </summary>
        public void ProcessReTriggerCarCode(object obj)
        {
            try
            {
                string res = obj.ToString();
                if (!string.IsNullOrEmpty(res))
                {
                    Util.LogFile.WriteLogMessage("*****处理二次触发,数据：" + res);

                    ReTriggerCarCodeData data = Util.JSONConvert.Newtonsoft_JsonDeserialize<ReTriggerCarCodeData>(res);
                    // A non-positive triggerRecordID or an empty carCode is ignored without
                    // logging.
                    if (null != data && data.triggerRecordID > 0 && !string.IsNullOrEmpty(data.carCode))
                    {
                        tc_cartriggerrecords modeltc_cartriggerrecords = bll_Trigger.GetModel(data.triggerRecordID);
                        if (null != modeltc_cartriggerrecords)
                        {
                            //表示正在播放，已经进出场识别了
                            ConfigInfo.isPlaying = true;
                            // The camera is found by the trigger record's CameraID. Only the first
                            // match supplies the channel, direction, brand and parking lot used
                            // below.
                            List<view_camerabychannel> lst = TableDataCache.AllModelCameraList.FindAll(t => t.CameraID == modeltc_cartriggerrecords.CameraID);
                            if (null == lst || lst.Count == 0)
                            {
                                return;
                            }
                            // Stops when CheckCameraMode rejects the channel or the gate is in an
                            // emergency state. ConfigInfo.isPlaying has already been set by this
                            // point.
                            if (!this.CheckCameraMode(lst[0].ChannelID))
                            {
                                Util.LogFile.WriteLogMessage("*****处理二次触发,相机触发识别:相机模式不一致不处理");
                                return;
                            }
                            if (this.CheckCameraUrgentState(lst[0].CameraID, lst[0].CameraBrandType))
                            {
                                return;     //如果为紧急状态，则直接中断。
                            }

                            #region  如果出场无车牌，不能扫码进场

                            // At an entrance with allowHasPlateNoScanCodeIn equal to 0, a
                            // re-trigger may only replace a recognition whose displayed plate is
                            // "无车牌". A stored real plate is rejected here.
                            if (lst[0].InOrOut == 0)
                            {
                                if (data.allowHasPlateNoScanCodeIn == 0 && OperateDataClass.GetDisPlayCarCode(modeltc_cartriggerrecords.CarCode) != "无车牌")
                                {
                                    Util.LogFile.WriteLogMessage("*****处理二次触发,当前车牌识别结果为：" + modeltc_cartriggerrecords.CarCode + ",不是无车牌,不允许进场");
                                    return;
                                }
                            }
                            #endregion


                            DateTime now = DateTime.Now;
                            // Keeps the old plate before it is overwritten, so the head of the
                            // waiting list can still be matched by its original plate.
                            string NewCarCode = modeltc_cartriggerrecords.CarCode;
                            modeltc_cartriggerrecords.CarCode = data.carCode;
                            modeltc_cartriggerrecords.TriggerDate = now;

                            // The corrected plate and trigger time are saved before any entry or
                            // exit processing runs.
                            bll_Trigger.Update(modeltc_cartriggerrecords);
                            tc_cartriggerrecords_ExtendJsonObject modeltc_cartriggerrecords_Extend = modeltc_cartriggerrecords.GetExtendJsonObject();

                            // Splits CarImage at the last backslash. For "D:\img\a.jpg", i is 6,
                            // FilePath is "D:\img\" and imgName is "a.jpg". With no backslash, or
                            // one at index 0, both stay empty.
                            int i = modeltc_cartriggerrecords.CarImage.LastIndexOf("\\");
                            // Brand type 1 maps to 'D', 2 to 'B' and anything else to 'E'. Without
                            // an extension object, the attribute strings default to "" and CarType
                            // to 1. ParkingLotID.Value throws if the camera has no lot.
                            CameraResult result = new CameraResult()
                            {
                                cameraID = lst[0].CameraID.ToString(),
                                cameraip = lst[0].CameraIP,
                                channelid = lst[0].ChannelID,
                                Direction = lst[0].InOrOut,
                                pateno = data.carCode,
                                imagePath = modeltc_cartriggerrecords.CarImage,
                                EventDt = now,
                                FilePath = i > 0 ? modeltc_cartriggerrecords.CarImage.Substring(0, i + 1) : "",
                                imgName = i > 0 ? modeltc_cartriggerrecords.CarImage.Substring(i + 1, modeltc_cartriggerrecords.CarImage.Length - i - 1) : "",
                                CameraBrand = lst[0].CameraBrandType == 1 ? 'D' : lst[0].CameraBrandType == 2 ? 'B' : 'E',
                                ParkingLotID = lst[0].ParkingLotID.Value,

                                CarBrand = null != modeltc_cartriggerrecords_Extend ? modeltc_cartriggerrecords_Extend.CarBrand : "",
                                FeaturesCode = null != modeltc_cartriggerrecords_Extend ? modeltc_cartriggerrecords_Extend.FeaturesCode : "",
                                Plate_Color = null != modeltc_cartriggerrecords_Extend ? modeltc_cartriggerrecords_Extend.Plate_Color : "",
                                CarColor = null != modeltc_cartriggerrecords_Extend ? modeltc_cartriggerrecords_Extend.Vehicle_Color : "",
                                CarType = null != modeltc_cartriggerrecords_Extend && modeltc_cartriggerrecords_Extend.Vehicle_Type != null ? modeltc_cartriggerrecords_Extend.Vehicle_Type.Value : 1,
                                Reliability = null != modeltc_cartriggerrecords_Extend ? modeltc_cartriggerrecords_Extend.Reliability : "",
                            };

                            if (lst[0].InOrOut == 0)
                            {
                                // Only the first waiting entry is compared. If it holds the old
                                // plate, it is removed and the waiting-record grid is rebound
                                // before the entry is processed.
                                if (Process_Camera.List_tempCarWaitInfo != null &&
                                    Process_Camera.List_tempCarWaitInfo.Count > 0 &&
                                    Process_Camera.List_tempCarWaitInfo[0].NewCarCode == NewCarCode)
                                {
                                    Process_Camera.List_tempCarWaitInfo.RemoveAt(0);
                                    //进口触发等待记录
                                    BindDridControlTempWaitInRecord(Process_Camera.List_tempCarWaitInfo);
                                }
                                //进口记录
                                InData inData = new InData(result.pateno, "", now, result, lst[0], ConfigInfo.GetGUID());
                                // The entry uses the corrected plate, the new time and a fresh
                                // GUID.
                                this.Process_InRecord(inData);
                            }
                            else
                            {
                                //出口记录
                                OutUserinfo modeluserinfo = new OutUserinfo(result.pateno, "", now, result, lst[0]);
                                this.Process_OutRecord(modeluserinfo);
                            }
                        }
                        else
                        {
                            Util.LogFile.WriteLogMessage("*****处理二次触发,找不到对应触发表");
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                Util.LogFile.WriteErrorLogMessage("*****处理二次触发,异常" + ex.ToString());
            }
        }

        /// <summary>
        /// Skips when IsSendJQRX is false. Otherwise CarInEvent runs on a thread-pool task so the
        /// caller is not blocked, and that is why the task catches and logs its own exceptions: the
        /// outer try cannot see them.
        /// </summary>
        public void SendInData(InData data)
        {
            try
            {
                if (!data.IsSendJQRX)
                {
                    LogFile.WriteLogMessage("IsSendJQRX为false,不发送机器人进场信息");
                    return;
                }

                if (null != CarInEvent)
                {
                    // IsLongUser is sent as 1 or 0, and the last argument is an empty string.
                    var triggerCarCodeInData = new TriggerCarCodeInData(data.NewCarCode, data.ChannelID, data.CurrentTime, data.triggerCarCodeInType, data.IsLongUser ? 1 : 0, "");

                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            CarInEvent(triggerCarCodeInData);
                        }
                        catch (Exception ex)
                        {
                            Util.LogFile.WriteErrorLogMessage("触发延时发送封装数据异常,触发数据：" + triggerCarCodeInData.ToString() + "," + ex.ToString());
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("进场识别发送封装数据,异常" + ex.ToString());
            }
        }

        /// <summary>
        /// Does nothing when no handler is attached. Otherwise it raises CarChargeEvent on a
        /// thread-pool task and returns at once, with no error handling of its own.
        /// </summary>
        public void SendCarChargeData(CarChargeData data)
        {
            #region 发送机器人缴费信息
            if (CarChargeEvent != null)
            {
                Task.Factory.StartNew(() =>
                {
                    CarChargeEvent(data);
                });
            }
            #endregion
        }

        /// <summary>
        /// Builds CarChargeData for an exit in one of two ways. Without an in-park record it sends
        /// a record with zero amounts and no entry time. With one, it links the channel's trigger
        /// record to that record and sends the full charge details.
        /// </summary>
        public void SendCarChargeDataByOutUserinfo(OutUserinfo outUserinfo, GateStatusType gateStatusType, CarChargeType carChargeType)
        {
            try
            {

                // Skips only when nothing was paid and IsSendJQRX is false. For example,
                // PaidAmount 5 with IsSendJQRX false is still sent.
                if (outUserinfo.PaidAmount <= 0 && !outUserinfo.IsSendJQRX)
                {
                    LogFile.WriteLogMessage("PaidAmount=0,IsSendJQRX为false,不发送机器人出场信息");
                    return;
                }
                // 机器人发送的通道信息
                int channelID = null != outUserinfo.TriggerCamerabychannel ? outUserinfo.TriggerCamerabychannel.ChannelID : outUserinfo.ChannelID;
                // The channel comes from the trigger camera when one is attached. Otherwise the
                // name is looked up from outUserinfo.ChannelID.
                string channelName = null != outUserinfo.TriggerCamerabychannel ? outUserinfo.TriggerCamerabychannel.ChannelName : bll_channel.Get_ChannelName(channelID);

                #region 车辆触发相关信息
                tc_usercrdtm_in model_CarCrd = outUserinfo.model_UserCrdtmIn;

                // A RecordID of 0 counts the same as a missing in-park record.
                if (null == model_CarCrd || model_CarCrd.RecordID == 0)
                {
                    LogFile.WriteLogMessage("#####-----######未找到场内实体，发送缴费信息");
                    string carCodeIn = "";
                    DateTime? inTime = null;
                    // Uses an empty in-plate and a null entry time. The trigger time and exit time
                    // are both CurrentTime, and all money fields are 0. Result must be non-null
                    // here because imagePath is read from it.
                    CarChargeData data = new CarChargeData(carCodeIn, inTime, outUserinfo.CurrentTime, outUserinfo.ChargeRuleID, channelID, channelName, outUserinfo.NewCarCode,
                        outUserinfo.CurrentTime, 0, 0, 0, 0, 0, 0, gateStatusType, carChargeType, outUserinfo.Result.imagePath, 0, 0, outUserinfo.IsLongUser ? 1 : 0, null, null, "",
                        0, "", 0, null, false, null, outUserinfo.Remark);
                    data.featuresCode = outUserinfo.Result.FeaturesCode;
                    this.SendCarChargeData(data);
                }
                else
                {
                    // Without a trigger record on this channel, nothing is sent and only a log
                    // line is written.
                    tc_cartriggerrecords modelTrigger = bll_Trigger.GetModelByChannelID(channelID, 0);
                    if (null != modelTrigger)
                    {
                        //场内车牌
                        string carCodeIn = model_CarCrd.CarCode;
                        //场内进场时间
                        DateTime inTime = model_CarCrd.Crdtm;

                        Util.LogFile.WriteLogMessage(string.Format("#####-----######发送缴费信息,缴费车牌:{0};进场时间:{1};触发车牌:{2},触发时间:{3}", carCodeIn, inTime, modelTrigger.CarCode, modelTrigger.TriggerDate));
                        // Updates the link only when the trigger plate differs from the in-park
                        // plate and the stored link is missing or different. Times are compared to
                        // the second: a trigger "A" already linked to in-park "B" at the same
                        // second is left alone.
                        if ((modelTrigger.CarCode != carCodeIn &&
                                    (string.IsNullOrEmpty(modelTrigger.CarCodeIn) ||
                                        modelTrigger.CarCodeIn != carCodeIn ||
                                        modelTrigger.InTime == null ||
                                        modelTrigger.InTime.Value.ToString("yyyy-MM-dd HH:mm:ss") != inTime.ToString("yyyy-MM-dd HH:mm:ss")
                                    )
                                ))
                        {
                            // The in-memory record is updated along with the database, so the
                            // values sent below stay consistent with what was saved.
                            modelTrigger.CarCodeIn = carCodeIn;
                            modelTrigger.InTime = inTime;
                            //关联触发记录：更新触发记录的场内车牌与进场时间
                            bll_Trigger.UpdateCarCodeIn(modelTrigger.Id, carCodeIn, inTime);
                            Util.LogFile.WriteLogMessage("#####-----######触发记录相关联的场内记录更新，场内车牌：" + carCodeIn + ";进场时间：" + inTime.ToString("yyyy-MM-dd HH:mm:ss"));
                        }

                        // The unpaid difference (receivable minus paid) is passed on its own. The
                        // trigger plate is used as the exit plate, and TriggerDate.Value throws if
                        // the trigger has no date.
                        CarChargeData data = new CarChargeData(carCodeIn, inTime, modelTrigger.TriggerDate.Value, outUserinfo.ChargeRuleID, channelID, channelName, modelTrigger.CarCode,
                               outUserinfo.CurrentTime, outUserinfo.ReceivableAmount, outUserinfo.PaidAmount, (outUserinfo.ReceivableAmount - outUserinfo.PaidAmount), outUserinfo.ReceivedAmount, outUserinfo.ReductionCost, outUserinfo.NotCharge, gateStatusType,
                               carChargeType, outUserinfo.Result.imagePath, outUserinfo.currentReceivedAmount, outUserinfo.currentUsedReceivedAmount, outUserinfo.IsLongUser ? 1 : 0, outUserinfo.lstMallConsumerReliefModel,
                               outUserinfo.ListChargeTime, outUserinfo.model_UserCrdtmIn.ImagePath, model_CarCrd.ChannelID, outUserinfo.InChannelName, model_CarCrd.ParkingLotID, null, outUserinfo.IsNeedPursue, outUserinfo.lstArrearData, outUserinfo.Remark);
                        data.featuresCode = null != outUserinfo.Result ? outUserinfo.Result.FeaturesCode : "";
                        // cashChargeRecordID is 0 when there is no ChargeClassModelEx.
                        data.cashChargeRecordID = outUserinfo.ChargeClassModelEx != null ? outUserinfo.ChargeClassModelEx.BusinessId : 0;

                        this.SendCarChargeData(data);
                    }
                    else
                    {
                        Util.LogFile.WriteLogMessage(outUserinfo.NewCarCode + "未找到当前通道下的车辆触发记录，通道ID：" + channelID);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage(" 出场识别发送(根据出场封装类),异常" + ex.ToString());
            }
        }

        /// <summary>
        /// Stores the exit feature parameters in instance fields. IsHavePic is kept as 1 or 0.
        /// </summary>
        public void SetOut_FeaturesCode_Param(bool IsHavePic, string Out_FeaturesCode, int CameraBrandType)
        {
            this.IsHavePic = IsHavePic ? 1 : 0;
            this.Out_FeaturesCode = Out_FeaturesCode;
            this.CameraBrandType = CameraBrandType;
        }


        #endregion

        #region 辅助方法

        /// <summary>
        /// Each tick reloads the space counts first. Only then, and only when IsAutoComeIn is set,
        /// CheckHavePreCount runs on the freshly loaded lot list.
        /// </summary>
        void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                Get_ParkingNumber();

                if (ConfigInfo.IsAutoComeIn)
                {
                    CheckHavePreCount();
                }
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("定时刷新车位异常！" + ex.ToString());
            }
        }

        /// <summary>
        /// Reloads the lot cache and reports counts for the lot of the first entry in LstCamera
        /// only. Nothing is raised when there are no cameras, the lot is not found or no handler is
        /// attached.
        /// </summary>
        public static void Get_ParkingNumber()
        {
            //识别相机显示的车位
            TableDataCache.GetAllParkinglotinfoList();
            if (null != LstCamera && LstCamera.Count != 0)
            {
                tc_parkinglotinfo parkinglotinfo = TableDataCache.AllParkinglotinfoList.Find(b => b.RecordId == LstCamera[0].ParkingLotID.Value);

                if (null != parkinglotinfo)
                {
                    int maxNum_i, stopNum_i;
                    int preNum_i = 0;

                    // Each count is padded and parsed back to an int. For example, 25 becomes
                    // "0025" and then 25.
                    maxNum_i = int.Parse(parkinglotinfo.CountCw.ToString().PadLeft(4, '0'));
                    stopNum_i = int.Parse(parkinglotinfo.StopCw.ToString().PadLeft(4, '0'));
                    preNum_i = int.Parse(parkinglotinfo.PrepCw.ToString().PadLeft(4, '0'));
                    // A negative prepared count is reported as 0.
                    preNum_i = preNum_i > 0 ? preNum_i : 0;
                    if (null != ShowParkingNumberEvent)
                        ShowParkingNumberEvent(maxNum_i, stopNum_i, preNum_i);
                }
            }
        }

        /// <summary>
        /// For each top-level lot (ParentId 0) with prepared spaces, takes the first waiting car
        /// and admits it through Process_InRecord. It relies on AllParkinglotinfoList having been
        /// refreshed by Get_ParkingNumber earlier in the same tick.
        /// </summary>
        protected void CheckHavePreCount()
        {
            try
            {
                var list_Parking = TableDataCache.AllParkinglotinfoList.FindAll(b => b.ParentId == 0);
                if (list_Parking != null && list_Parking.Count != 0)
                {
                    foreach (var item in list_Parking)
                    {
                        if (item.PrepCw > 0)
                        {
                            tc_tempcarwaitinfo model_waitinfo = bll_tempcarwaitinfo.GetFirstCarWaiInfo((int)item.RecordId);

                            if (null != model_waitinfo)
                            {
                                //更新获取时间
                                if (model_waitinfo.GetDt == null)
                                {
                                    // GetDt is stamped only once, so later ticks do not overwrite
                                    // the first time the car was picked. The cache refresh below
                                    // also runs only on that first stamp.
                                    model_waitinfo.GetDt = DateTime.Now;
                                    bll_tempcarwaitinfo.Update(model_waitinfo);
                                    // When online, a background thread asks the service to refresh
                                    // the "tc_tempcarwaitinfo" cache. Offline, the local cache is
                                    // reloaded directly.
                                    if (ConfigInfo.IsOnline)
                                    {
                                        ACS_SocketLib.Send_ServiceMessage socketsend = new ACS_SocketLib.Send_ServiceMessage();
                                        Thread threadRestart = new Thread(new ParameterizedThreadStart(socketsend.UpdateTableCacle));
                                        threadRestart.IsBackground = true;
                                        threadRestart.Start("tc_tempcarwaitinfo");
                                    }
                                    else
                                    {
                                        TableDataCache.GetAllTempcarwaitinfoList();
                                    }
                                }

                                //获取数据
                                InData data = GetCarWaitInfo(model_waitinfo.CarCode, Convert.ToDateTime(model_waitinfo.EventDt));
                                // GetCarWaitInfo may return null, and then this car is not
                                // admitted on this tick.
                                if (null != data)
                                {
                                    //进场事件
                                    this.Process_InRecord(data);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("进口自动放行异常！" + ex.ToString());
            }
        }

        /*
         自动抓拍线程
         */
        private void AutoSnapShot()
        {
            // Waits 5 seconds, then loops forever, triggering the entrance camera and the exit
            // camera in turn by IP. Each is triggered only if connected. With AutoSnapShotTime
            // 3000, each camera fires about every 6 seconds.
            try
            {
                Thread.Sleep(5 * 1000);                                 //延时5秒执行(等待无需抓拍的相机连接成功)

                while (true)
                {
                    //抓拍进口相机
                    Thread.Sleep(ModelInfo.AutoSnapShotTime);
                    tc_recognitioncamera modelrecognitioncamera = TableDataCache.RecognitioncameraList.Find(b => b.CameraIP == ModelInfo.InCaremaIp);
                    // Brand type 1 uses camera_dahua.SnapShot, and every other brand uses
                    // new_Camera.NoIdentifyCameraSDKTrigger. A camera with no matching IP is
                    // skipped.
                    if (null != modelrecognitioncamera && modelrecognitioncamera.CameraBrandType == 1)   //新增大华进口手动抓拍
                    {
                        if (null != modelrecognitioncamera)
                        {
                            if (camera_dahua.IsConnect(modelrecognitioncamera.CameraID.ToString()))
                            {
                                camera_dahua.SnapShot(modelrecognitioncamera.CameraID.ToString(), true);
                            }
                        }
                    }
                    else
                    {
                        //2017-4-7 新识别抓拍
                        if (null != modelrecognitioncamera)
                        {
                            if (new_Camera.IsConnect(modelrecognitioncamera.CameraID.ToString()))
                            {
                                new_Camera.NoIdentifyCameraSDKTrigger(modelrecognitioncamera.CameraID.ToString());
                            }
                        }
                    }

                    // The second sleep staggers the exit snapshot from the entrance one.
                    Thread.Sleep(ModelInfo.AutoSnapShotTime);
                    //抓拍出口相机
                    modelrecognitioncamera = TableDataCache.RecognitioncameraList.Find(b => b.CameraIP == ModelInfo.OutCaremaIp);
                    if (null != modelrecognitioncamera && modelrecognitioncamera.CameraBrandType == 1)   //新增大华出口手动抓拍
                    {
                        if (null != modelrecognitioncamera)
                        {
                            if (camera_dahua.IsConnect(modelrecognitioncamera.CameraID.ToString()))
                            {
                                camera_dahua.SnapShot(modelrecognitioncamera.CameraID.ToString(), true);
                            }
                        }
                    }
                    else
                    {
                        //2017-4-7 新识别抓拍
                        modelrecognitioncamera = TableDataCache.RecognitioncameraList.Find(b => b.CameraIP == ModelInfo.OutCaremaIp);
                        if (null != modelrecognitioncamera)
                        {
                            if (new_Camera.IsConnect(modelrecognitioncamera.CameraID.ToString()))
                            {
                                new_Camera.NoIdentifyCameraSDKTrigger(modelrecognitioncamera.CameraID.ToString());                                
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("自动抓拍异常，重新启动抓拍线程！" + ex.ToString());
                // Any exception ends this loop, and a new background thread running the same
                // method replaces it. That thread waits 5 seconds again before it starts.
                new Thread(new ThreadStart(AutoSnapShot)) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// 处理手控盒 开闸完成事件相关逻辑，生成车辆触发记录，并进行进出场处理
        /// </summary>
        /// <param name="result">手动开闸抓拍结果</param>
        public void ProcessHandControlFinished(CameraResult result)
        {
            try
            {
                // The camera IP must belong to one of this process's channels, and that channel's
                // mode must match. Otherwise the event is only logged.
                DoubleCamera modeldouble = GetDoubleCameraByIp(result.cameraip);
                if (modeldouble == null)
                {
                    Util.LogFile.WriteLogMessage(string.Format("处理手控盒开闸事件,异常连接，相机ip:{0}不属于当前通道", result.cameraip));
                    return;
                }
                if (!this.CheckCameraMode(modeldouble.channel.ChannelID))
                {
                    Util.LogFile.WriteLogMessage(string.Format("处理手控盒开闸事件,相机模式不一致不处理，相机ip:{0}", result.cameraip));
                    return;
                }
                tc_cartriggerrecords model = null;

                // The trigger record is created with the logged-in operator's ID and the snapshot
                // image. It comes back through the out parameter for the shared processing below.
                ACS_Parking.Commons.CommonBusiness.OperateRecordsClass.ProcessHandControlRecords(modeldouble.channel.ChannelID, ACS_Parking.Commons.OperatorInfo.Model_operator.OperatorID, result.imagePath, out model);

                ProcessInOrOutRecords(modeldouble.channel, model);  //调用关键方法
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("处理手控盒开闸事件异常！" + ex.ToString());
            }
        }

        /// <summary>
        /// Turns a gate-opening trigger record into data. At an entrance it writes entry records.
        /// At an exit it charges, writes the exit record and clears the in-park data. A null
        /// trigger record does nothing.
        /// </summary>
        public void ProcessInOrOutRecords(tc_channel model, tc_cartriggerrecords model_cartriggerrecords)
        {
            try
            {
                if (model_cartriggerrecords == null)
                {
                    LogFile.WriteLogMessage("【遥控或者手控盒开闸】 不存在触发记录，不添加对应的记录");
                    return;
                }

                tc_parkinglotinfo inOrOutModel = null;
                ValidationGateClass validateGateClass = new ValidationGateClass();
                // The returned flag decides which entry branch runs. inOrOutModel is filled by
                // reference but is not read here.
                bool isInNoBrakeList = validateGateClass.IsAuxiliaryChannelInOrOut(model.ParkingLotID, TableDataCache.AllParkinglotinfoList, ref inOrOutModel);
                // The first camera on the channel is attached to the records, and it stays null if
                // none is cached.
                var lst = TableDataCache.AllModelCameraList.FindAll(t => t.ChannelID == model.ChannelID);

                view_camerabychannel theCamerabychannelmodel = null;
                if (null != lst && lst.Count > 0)
                    theCamerabychannelmodel = lst[0];

                // Only the image and plate are set, so the other recognition fields keep their
                // default values.
                CameraResult result = new CameraResult
                {
                    imagePath = model_cartriggerrecords.CarImage,
                    pateno = model_cartriggerrecords.CarCode
                };

                ACS_Parking.BLL.tc_cartriggerrecords modelcartriggerrecords = new ACS_Parking.BLL.tc_cartriggerrecords();
                //进口
                if (model.InOrOut == 0)
                {
                    LogFile.WriteLogMessage("【遥控开闸】" + model_cartriggerrecords.CarCode + " 开始添加进场记录");
                    InData inData = new InData(model_cartriggerrecords.CarCode, "", System.DateTime.Now, result, theCamerabychannelmodel, ConfigInfo.GetGUID());
                    // A non-auxiliary lot first gets main processing, then a copy of the entry for
                    // every cached camera whose AuxiliaryChannelInOrOut is 0. An auxiliary lot
                    // gets auxiliary processing only.
                    if (!isInNoBrakeList)
                    {
                        //主进口
                        ProcessMainInData(inData);
                        //辅助进口
                        List<view_camerabychannel> auxiliaryList = TableDataCache.AllModelCameraList.FindAll(b => b.AuxiliaryChannelInOrOut == 0);
                        if (auxiliaryList != null && auxiliaryList.Count != 0)
                        {
                            foreach (var item in auxiliaryList)
                            {
                                //辅助进口通道无抬杆
                                InData data = Util.DeepCopyHelper.DeepCopyWithXmlSerializer(inData);
                                // Each auxiliary channel gets a deep copy, so setting its channel
                                // and lot does not change inData, which is still used by
                                // ShowInList.
                                data.TriggerCamerabychannel = item;
                                data.ChannelID = item.ChannelID;
                                data.ParkingLotInfoID = Convert.ToInt32(item.ParkingLotID);
                                ProcessAuxiliaryInData(data);
                            }
                        }
                    }
                    else
                    {
                        ProcessAuxiliaryInData(inData);
                    }
                    // Both branches then list the entry and update the prepared-space count.
                    ShowInList(inData);
                    inData.UpdatePreNumber(theCamerabychannelmodel);
                    LogFile.WriteLogMessage("【遥控开闸】" + model_cartriggerrecords.CarCode + " 结束添加进场记录");
                }
                else
                {
                    // An exit recognized as "无车牌" cannot be matched to an in-park record, so only
                    // the final trigger delete runs.
                    if (model_cartriggerrecords.CarCode != "无车牌")
                    {
                        ACS_Parking.BLL.tc_usercrdtm_in bll_incrdtm = new ACS_Parking.BLL.tc_usercrdtm_in();
                        ACS_Parking.BLL.tc_usercrdtm_in_auxiliary bll_incrdtm_auxiliary = new ACS_Parking.BLL.tc_usercrdtm_in_auxiliary();

                        //出口
                        tc_usercrdtm_in modelincrd = bll_incrdtm.GetModelByCarCode(model_cartriggerrecords.CarCode);
                        // An exit plate with no in-park record writes nothing apart from the final
                        // trigger delete.
                        if (null != modelincrd)
                        {
                            LogFile.WriteLogMessage("【遥控开闸】" + modelincrd.CarCode + " 开始数据处理");
                            OutUserinfo modelOutUserInfo = new OutUserinfo(modelincrd, DateTime.Now, result, theCamerabychannelmodel);
                            modelOutUserInfo.ChargeType = 99;   //手动开闸
                            // Fills the receivable, paid and reduction fields before they are
                            // saved.
                            this.GetReceivableAmount(modelOutUserInfo);
                            ParkingChargeClass bll_Charge = new ParkingChargeClass();
                            // The third argument is the unpaid part plus WebJMAmount, and the
                            // later total is receivable plus WebJMAmount. With receivable 10, paid
                            // 0 and WebJMAmount 2, both are 12.
                            bll_Charge.Save_BusinessByCarCode(modelOutUserInfo.AmountType,
                                modelOutUserInfo.PaidAmount,
                                (modelOutUserInfo.ReceivableAmount - modelOutUserInfo.PaidAmount + modelOutUserInfo.WebJMAmount),
                                modelOutUserInfo.ReductionName,
                                modelOutUserInfo.CurrentTime,
                                modelOutUserInfo.NewCarCode,//修改为回写新车牌-白天车牌-夜间车牌
                                ACS_Parking.Commons.OperatorInfo.Model_operator.OperatorID,
                                modelOutUserInfo.ChargeType,
                                modelOutUserInfo.ChannelID,
                                modelOutUserInfo.ParkingLotInfoID,
                                modelOutUserInfo.InTime,
                                modelOutUserInfo.ChargeRuleID,
                                modelOutUserInfo.StopTime,
                                "",
                                modelOutUserInfo.ReceivableAmount + modelOutUserInfo.WebJMAmount, 0, 0, modelOutUserInfo.ChargeClassModelEx, modelOutUserInfo.Serial);

                            int carType = 0;
                            string carColor = string.Empty, platecolor = string.Empty, carBrand = string.Empty;
                            // The vehicle attributes are copied only when a plate is present. Here
                            // pateno comes from the trigger record's CarCode.
                            if (modelOutUserInfo.Result.pateno != string.Empty)
                            {
                                carType = modelOutUserInfo.Result.CarType;
                                carColor = modelOutUserInfo.Result.CarColor;
                                platecolor = modelOutUserInfo.Result.Plate_Color;
                                carBrand = modelOutUserInfo.Result.CarBrand;
                            }
                            int recordID = 0;
                            // 1 marks the record as an exit. The in-park, auxiliary and channel
                            // trigger rows are deleted afterwards, so the car no longer counts as
                            // in the lot.
                            ACS_Parking.Commons.CarInOutRecords.Save_CarInOrOutRecordByCarCode(modelOutUserInfo.ChannelID, modelOutUserInfo.ParkingLotInfoID,
                                modelOutUserInfo.NewCarCode, modelOutUserInfo.CarCode2, modelOutUserInfo.CurrentTime, 1,
                                modelOutUserInfo.OutImagePath, modelOutUserInfo.ChargeRuleID, modelOutUserInfo.InGuid,
                                carType, carColor, platecolor, carBrand, modelOutUserInfo.Result.Reliability, out recordID, modelOutUserInfo.Serial, modelOutUserInfo.Result);

                            //从信用卡内外转记录表中删除
                            bll_incrdtm.Delete(modelOutUserInfo.model_UserCrdtmIn.RecordID);

                            //从中转表中删除
                            bll_incrdtm_auxiliary.DeleteByCarCode(modelOutUserInfo.model_UserCrdtmIn.CarCode);

                            //从触发表中删除
                            modelcartriggerrecords.DeleteByChannelIDAndCarCode(modelOutUserInfo.ChannelID.ToString(), modelOutUserInfo.NewCarCode);

                            //---------------------------------------------添加订单信息------------------------------------------------
                            modelOutUserInfo.UpdatePreNumber(theCamerabychannelmodel);
                            //---------------------------------------------添加订单信息-----------------------------------------------
                            //开闸后关闸
                            this.CancelCortol(modelOutUserInfo);
                            LogFile.WriteLogMessage("【遥控开闸】" + modelincrd.CarCode + " 结束数据处理");
                        }
                    }
                }
                // Runs for every path past the null check, entrance or exit, so a processed
                // trigger record is not handled twice. An exception before this line leaves it
                // stored.
                modelcartriggerrecords.Delete(model_cartriggerrecords.Id);
            }
            catch (Exception ee)
            {
                Util.LogFile.WriteErrorLogMessage("遥控开闸,数据处理异常！" + ee.ToString());
            }
        }

        #endregion

        ///<summary>
        /// 检查道闸是否在紧急状态
        ///</summary>
        ///<param name="cameraID">相机编号</param>
        ///<param name="cameraBrandType">相机类型</param>
        /// <returns>true：紧急状态  false:正常</returns>
        public bool CheckCameraUrgentState(int cameraID, int cameraBrandType)
        {
            // Brand types other than 1, 2 and 3, and any exception during the query, are reported
            // as not urgent.
            bool isUrgent = false;
            try
            {
                if (cameraBrandType == 1)
                {
                    Util.LogFile.WriteLogMessage("RV140开始查询是否紧急关...");
                    ALARM_CONTROL[] DoControl = camera_dahua.QueryIOControlState(cameraID.ToString());
                    // Brand type 1 is treated as urgent when the second IO control entry has state
                    // 1.
                    if (DoControl[1].state == 1)
                    {
                        AlertIn("信息提示", "道闸处于紧急状态，无法开闸");
                        Util.LogFile.WriteLogMessage("RV140道闸处于紧急状态，无法开闸...");
                        isUrgent = true;
                    }
                    Util.LogFile.WriteLogMessage("结束查询是否紧急关...");
                }
                else if (cameraBrandType == 2)
                {
                    int doValue = 1;
                    Util.LogFile.WriteLogMessage("RV140B相机开始查询是否紧急关...");
                    // An alert is shown whenever the check reports urgent, but true is returned
                    // only when doValue comes back as 3. For example, doValue 2 shows the alert
                    // yet lets ProcessReTriggerCarCode continue.
                    if (new_Camera.CheckGateStateIsUrgent(cameraID.ToString(), OpenGateType.Remote, ref doValue))
                    {
                        AlertIn("信息提示", "道闸处于紧急状态，无法开闸");
                        if (doValue == 3)
                        {
                            Util.LogFile.WriteLogMessage("RV140B道闸处于紧急关闸状态，无法开闸..." + cameraID);
                            isUrgent = true;
                        }
                    }
                }
                else if (cameraBrandType == 3)
                {
                    int doValue = 1;
                    Util.LogFile.WriteLogMessage("RV140E相机开始查询是否紧急关...");
                    // Same rule as brand type 2, applied through cameraE.
                    if (cameraE.CheckGateStateIsUrgent(cameraID.ToString(), OpenGateType.Remote, ref doValue))
                    {
                        AlertIn("信息提示", "道闸处于紧急状态，无法开闸");
                        if (doValue == 3)
                        {
                            Util.LogFile.WriteLogMessage("RV140E道闸处于紧急关闸状态，无法开闸..." + cameraID);
                            isUrgent = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Util.LogFile.WriteErrorLogMessage("判断相机紧急状态,异常" + ex.ToString());
            }
            return isUrgent;
        }
    }
}
