/*
 * Loads the recognition cameras, subscribes to camera events and routes each plate recognition
 * into entry or exit handling. Load_UpSelectCamera keeps one row per CameraID through
 * Judge_IsMainCamera, connects each camera and builds one DoubleCamera per channel in
 * DicDoubleCamera, then subscribes Dahua_TransferFinished and ProcessHandControlFinished to
 * AbstractCamera's static events. A recognition event goes to Dahua_TransferFinished, which looks
 * up the channel's DoubleCamera to merge or drop paired results. It then passes to
 * Process_TriggerRecords, which filters the event, stores a trigger record in the background,
 * notifies the local parking interface and sends entries to Process_InRecord or exits to
 * Process_OutRecord. Entry handling either opens the gate or puts the car on the shared
 * List_tempCarWaitInfo wait list, which holds at most five cars.
 */
using System;
using System.Collections.Generic;
using Util;
using ACS_Parking.Model;
using ACS_Parking.Commons;
using ACS_Parking.BLL;
using ACS_Parking.Commons.VideoRecognition;
using SuTongETCLib;
using System.Threading;
using System.Threading.Tasks;
using RFInterfaceLib;
using ACS_Parking.Commons.CommonInterface;
using tc_parkinglotinfo = ACS_Parking.Model.tc_parkinglotinfo;
using tc_recognitioncamera = ACS_Parking.Model.tc_recognitioncamera;
using view_camerabychannel = ACS_Parking.Model.view_camerabychannel;

namespace Rennemex.Parking.Process_Trigger
{
    public partial class Process_Camera : ICoreControl
    {
        #region 加载使用相机

        /// <summary>
        /// 加载使用相机
        /// </summary>
        /// <param name="lstCamera"></param>
        public void Load_UpSelectCamera(List<view_camerabychannel> lstCamera)
        {
            // Exceptions from selecting or connecting cameras are logged here, and the event
            // subscription after this block still runs.
            try
            {
                // LstCamera is replaced, not merged, and IsHavaCamera reads it later.
                LstCamera = Judge_IsMainCamera(lstCamera);

                // Cleared before rebuilding so that channels from an earlier load do not keep
                // stale DoubleCamera objects.
                DicDoubleCamera.Clear();


                #region 连接相机
                if (LstCamera.Count > 0)
                {
                    foreach (var item in LstCamera)
                    {
                        try
                        {

                            // A failed connection is caught per camera and the loop moves on; that
                            // camera's channel then gets no DoubleCamera unless another camera on
                            // it connects.
                            CameraHelp.ConnectCamera(item);


                            //DicDoubleCamera initialization
                            if (!DicDoubleCamera.ContainsKey(item.ChannelID))
                            {
                                // Only the first camera seen on a channel creates the entry, so
                                // cameras sharing a ChannelID share one DoubleCamera with the
                                // timeouts from ModelInfo.
                                DoubleCamera doubleCamera = new DoubleCamera(item.ChannelID,
                                    ModelInfo.DoubleCamera_SameCarTimeOut,
                                    ModelInfo.DoubleCamera_DiffCarTime);
                                DicDoubleCamera.Add(item.ChannelID, doubleCamera);
                            }

                        }
                        catch (Exception ex)
                        {
                            LogFile.WriteErrorLogMessage("加载相机" + item.CameraIP + ",异常" + ex.ToString());
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("加载相机,严重异常" + ex.ToString());
            }

            //注册识别结果事件
            AbstractCamera.TransferFinished -= new AbstractCamera.TransferFinishedHandler(Dahua_TransferFinished);
            // Removing before adding means a repeated load does not stack a second subscription on
            // the static event.
            AbstractCamera.TransferFinished += new AbstractCamera.TransferFinishedHandler(Dahua_TransferFinished);
            AbstractCamera.HandControlFinished -= new AbstractCamera.HandControlHandler(ProcessHandControlFinished);
            // The same remove-then-add pattern keeps a single hand-control handler.
            AbstractCamera.HandControlFinished += new AbstractCamera.HandControlHandler(ProcessHandControlFinished);
            //启动抓图线程
            if (ModelInfo.AutoSnapShot)
            {

                //启动自动抓拍线程
                Thread thread = new Thread(new ThreadStart(AutoSnapShot));
                // A background thread does not keep the process alive on shutdown.
                thread.IsBackground = true;
                thread.Start();
            }
        }
        /// <summary>
        /// Returns true when any loaded camera has exactly the same IP string as the given camera,
        /// with no trimming. Returns false when LstCamera is null or empty.
        /// </summary>
        private bool IsHavaCamera(tc_recognitioncamera modelCamera1)
        {
            if (LstCamera != null && LstCamera.Count != 0)
            {
                foreach (var item in LstCamera)
                {
                    if (item.CameraIP == modelCamera1.CameraIP)
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// 判断是否是主相机，不是，设置相机参数
        /// </summary>
        /// <param name="lstCamera"></param>
        private List<view_camerabychannel> Judge_IsMainCamera(List<view_camerabychannel> lstCamera)
        {
            // Each CameraID is kept once, and the first row inserted for an ID wins, so the
            // insertion order below sets the priority.
            List<view_camerabychannel> lstTemp = new List<view_camerabychannel>();
            Dictionary<int, view_camerabychannel> dicCamera = new Dictionary<int, view_camerabychannel>();

            if (lstCamera != null && lstCamera.Count != 0)
            {
                // Rows on top-level lots (ParentId == 0) are inserted first. Example: camera 7
                // appears under lot 1 (top-level) and again as a ChannelType 0 row under a
                // sub-lot; the lot 1 row is kept.
                List<tc_parkinglotinfo> lstPar = TableDataCache.AllParkinglotinfoList.FindAll(b => b.ParentId == 0);
                if (lstPar != null && lstPar.Count != 0)
                {
                    foreach (tc_parkinglotinfo model_parkinglotinfo in lstPar)
                    {
                        var lst = lstCamera.FindAll(b => b.ParkingLotID == model_parkinglotinfo.ID);
                        if (lst != null && lst.Count != 0)
                        {
                            foreach (var item in lst)
                            {
                                if (!dicCamera.ContainsKey(item.CameraID))
                                    dicCamera[item.CameraID] = item;
                            }
                        }
                    }
                }

                // Second priority: ChannelType 0 rows not already taken by a top-level lot.
                var LstTempCamera = lstCamera.FindAll(b => b.ChannelType == 0);
                if (LstTempCamera != null && LstTempCamera.Count != 0)
                {
                    foreach (var item in LstTempCamera)
                    {
                        if (!dicCamera.ContainsKey(item.CameraID))
                            dicCamera[item.CameraID] = item;
                    }
                }

                // All remaining cameras are added last, so no CameraID from the input is dropped,
                // only its duplicate rows.
                foreach (var item in lstCamera)
                {
                    if (!dicCamera.ContainsKey(item.CameraID))
                        dicCamera[item.CameraID] = item;
                }
            }

            // A null or empty input yields an empty list.
            foreach (var item in dicCamera.Values)
            {
                lstTemp.Add(item);
            }
            return lstTemp;
        }
        #endregion


        #region 触发识别
        /// <summary>
        /// 相机触发识别
        /// </summary>
        /// <param name="result"></param>
        public void Dahua_TransferFinished(CameraResult result)
        {
            LogFile.WriteLogMessage("实时监控接收到触发事件");
            try
            {
                LogFile.WriteLogMessage("InvokeRequired处理,开始判断双相机....");
                // Matches the event's camera IP to a channel's DoubleCamera. A null result means
                // the camera belongs to no loaded channel, and the event is logged and dropped.
                DoubleCamera doubleCamera = GetDoubleCameraByIp(result.cameraip);
                if (doubleCamera != null) //判断是否是双相机
                {
                    // Single-camera channels skip pairing and go straight to trigger processing.
                    if (doubleCamera.IsDoubleCamera)
                    {
                        CameraResult otherCameraResult = null;
                        //根据processCameraResult返回值判断是否需要继续处理
                        if (!doubleCamera.ProcessCameraResult(ref result, ref otherCameraResult, TableDataCache.RecognitioncameraList))
                            return;
                        // Chooses the final result from this camera and its partner.
                        result = doubleCamera.GetRightResult(result, otherCameraResult);
                    }
                }
                else
                {
                    LogFile.WriteLogMessage(string.Format("相机触发识别,异常连接，相机ip:{0}不属于当前通道", result.cameraip));
                    return;
                }

                LogFile.WriteLogMessage("InvokeRequired处理,结束判断双相机....");
                Process_TriggerRecords(result);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so a faulty event does not break the
                // camera event source.
                LogFile.WriteErrorLogMessage("相机触发识别处理异常：" + ex.ToString());
            }
        }

        /// <summary>
        /// 处理触发记录
        /// 判断相机模式，入场出场
        /// </summary>
        protected  void Process_TriggerRecords(CameraResult result)
        {
            try
            {
                LogFile.WriteLogMessage("开始处理触发事件....");
                // A true return from Judge_TimeIsCorrect ends processing of this trigger.
                if (Judge_TimeIsCorrect(result)) return;
                ConfigInfo.isPlaying = true; //LED播放中

                // IPs are trimmed on both sides. Only list[0] is used, so if a camera is listed on
                // several channels, the first match decides the channel and direction.
                List<view_camerabychannel> list = TableDataCache.AllModelCameraList.FindAll(p => p.CameraIP.Trim() == result.cameraip.Trim());
                if (list == null || list.Count == 0) return;

                // Drops the trigger when CheckCameraMode reports that the channel's camera mode
                // does not match.
                if (!CheckCameraMode(list[0].ChannelID)) //判断相机模式是否一致
                {
                    LogFile.WriteLogMessage("相机触发识别:相机模式不一致不处理");
                    return;
                }

                // A true return from CheckCameraUrgentState stops the trigger here.
                if (CheckCameraUrgentState(list[0].CameraID, list[0].CameraBrandType))
                {
                    return;
                }

                // One timestamp is shared by the trigger record, the notification and the entry or
                // exit data, so they all agree.
                DateTime currentTime = DateTime.Now;
                #region 存储触发记录
                // Runs on a background task and is not awaited, so entry or exit handling does not
                // wait for the database.
                AddTriggerRecord(list[0].CameraID, currentTime, result);
                #endregion

                Notify_Trigger(result.pateno, currentTime, list[0].ChannelID, list[0].ChannelName, list[0].InOrOut, result.imagePath);

                // InOrOut 0 means entry; any other value is treated as exit.
                if (list[0].InOrOut == 0)//进场
                {
                    InData inData = new InData(result.pateno, "", currentTime, result, list[0], ConfigInfo.GetGUID());
                    Process_InRecord(inData);
                }
                else
                {
                    OutUserinfo outData = new OutUserinfo(result.pateno, "", currentTime, result, list[0]);
                    // Marks the exit data as coming from a camera trigger.
                    outData.IsTriggerCar = true;
                    Process_OutRecord(outData);
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("处理触发记录失败," + ex.ToString());
            }
        }

        /// <summary>
        /// 存储触发记录
        /// </summary>
        /// <param name="cameraID"></param>
        /// <param name="currentTime"></param>
        /// <param name="result"></param>
        private void AddTriggerRecord(int cameraID, DateTime currentTime, CameraResult result)
        {
            // Inside the task the old record for this camera and time is updated first and the new
            // one inserted second. Each failure is only logged, and the insert runs even if the
            // update fails.
            Task.Factory.StartNew(() =>
            {
                if (!UpdateSql.UpdateTriggerInfo(cameraID, currentTime))
                {
                    LogFile.WriteLogMessage("删除重复触发记录失败");
                }
                LogFile.WriteLogMessage("开始存储触发记录");
                if (!UpdateSql.AddCameraTrigger(cameraID, currentTime, result))
                {
                    LogFile.WriteLogMessage("插入触发记录失败");
                }
            });
        }



        /// <summary>
        /// 发送消息到RV150（直播）
        /// </summary>
        /// <param name="carCode"></param>
        /// <param name="eventTime"></param>
        /// <param name="channelID"></param>
        /// <param name="channelName"></param>
        /// <param name="inOrOut"></param>
        /// <param name="imagePath"></param>
        private void Notify_Trigger(string carCode, DateTime eventTime, int channelID, string channelName, int inOrOut, string imagePath)
        {
            try
            {
                // Numbers are sent as strings, and the time uses a 24-hour format with second
                // precision.
                RFInterfaceModel.LocalParkingData.TriggerRequest request = new RFInterfaceModel.LocalParkingData.TriggerRequest()
                {
                    carCode = carCode,
                    channelID = channelID.ToString(),
                    channelName = channelName,
                    inOrOut = inOrOut.ToString(),
                    passTime = eventTime.ToString("yyyy-MM-dd HH:mm:ss"),
                    imagePath = imagePath
                };
                // Exceptions are logged with the plate and not rethrown, so trigger processing
                // continues.
                InterfaceConfigInfo.localUpLoadExtendClass.ProcessLocalParkingData(request);
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("【识别触发】" + carCode + "异常" + ex.ToString());
            }

        }
        #endregion
        #region 进场业务逻辑
        /// <summary>
        /// 入场处理
        /// </summary>
        /// <param name="inData">入场参数</param>
        public void Process_InRecord(InData inData)
        {
            //对触发进场数据正确性判断
            if (!Judge_TriggerRecord(inData)) return;
            // Besides the bool result, IsAuxiliaryChannelInOrOut fills inData.ParkingLotInfo
            // through ref.
            LogFile.WriteLogMessage(inData.NewCarCode + "【进场】开始判断主辅通道....");
            bool isAuxiliaryChannel = GateClass.IsAuxiliaryChannelInOrOut(inData.TriggerCamerabychannel.ParkingLotID.Value, TableDataCache.AllParkinglotinfoList, ref inData.ParkingLotInfo);
            LogFile.WriteLogMessage(inData.NewCarCode + "【进场】结束判断主辅通道....");
            if (!isAuxiliaryChannel)//主通道处理
            {
                LogFile.WriteLogMessage(inData.NewCarCode + "【进场】开始判断是否公检法....");
                //判断是否是公检法
                //是公检法车辆，直接放行
                bool isPublicSecurity = false;
                // Public-security plates skip the capacity check below.
                if (GateClass.IsPublic_Security(inData.NewCarCode))
                {
                    isPublicSecurity = true;
                }

                LogFile.WriteLogMessage("【进场】开始判断车辆是否预约***");
                //判断是否预约，预约车辆优先级比黑白名单高
                bool isVaildAppointment = bllappointment.IsValidByCarCode(inData.NewCarCode, inData.CurrentTime);
                LogFile.WriteLogMessage("【进场】结束判断车辆是否预约***");
                bool isCanIn = true;//判断车位是否已满
                // Capacity is checked only for a car that is not already waiting, not
                // public-security and not booked. A car already waiting skips the check and gets a
                // fresh CurrentTime.
                if (!inData.Result.IsExistsTempCarWait && !isPublicSecurity && !isVaildAppointment)
                {
                    isCanIn = JugdeMainIsIn(inData);
                }
                else if (inData.Result.IsExistsTempCarWait)
                {
                    //手动开闸的临时车辆，不判断主场是不是满，刷新当前时间
                    inData.CurrentTime = DateTime.Now;
                }
                if (!isCanIn)
                {
                    if (inData.NewCarCode != "无车牌")
                    {
                        // Removes earlier wait entries for the same plate so a car is listed once.
                        // Plate-less cars ("无车牌") are not removed, because they would all match
                        // each other.
                        List_tempCarWaitInfo.RemoveAll(item => item.NewCarCode == inData.NewCarCode);
                    }
                    // The flag lets a later re-trigger of this entry pass the capacity check.
                    inData.Result.IsExistsTempCarWait = true;
                    inData.imgStream = ImageInfo.ImageToBytes(Properties.Resources.btn_ok);
                    // The newest car goes to index 0 and the list is cut back to five. Example:
                    // six entries gives RemoveRange(5, 1), which drops the oldest.
                    List_tempCarWaitInfo.Insert(0, inData);
                    if (List_tempCarWaitInfo.Count > 5) List_tempCarWaitInfo.RemoveRange(5, List_tempCarWaitInfo.Count - 5);
                    BindDridControlTempWaitInRecord(List_tempCarWaitInfo);

                    LogFile.WriteLogMessage("【进场】" + inData.NewCarCode + "不允许进场,添加到待放行记录表");
                    //处理进入通道控制表和无车牌车辆
                    //换卡过程的自动进场
                    if (inData.IsChannleControl || inData.NewCarCode == "无车牌" || inData.IsPlayLongUserAlter)
                    {
                        // The video message goes only to channel-controlled cars, plate-less cars
                        // or cars with a long-user alert.
                        inData.SendMessageRV150PlayVideo();
                    }
                    //无车位显示
                    int preCount = 0;
                    // Remaining spaces come from PrepCw of the triggering camera's lot, or 0 if
                    // that lot is not in the cache.
                    tc_parkinglotinfo parkinfo = TableDataCache.AllParkinglotinfoList.Find(info => info.ID == inData.TriggerCamerabychannel.ParkingLotID);
                    if (parkinfo != null)
                        preCount = parkinfo.PrepCw;
                    SendLedDate ledDate = new SendLedDate();
                    ledDate.InOrOut = 0;
                    ledDate.PreCount = preCount;
                    ledDate.ParkingLotInfoID = inData.ParkingLotInfoID;
                    ledDate.LedShowPreCount();
                    LogFile.WriteLogMessage("车辆未进场更新余位信息，preCount：" + preCount + ",parkingLotID：" + inData.ParkingLotInfoID);

                }
                else//车位未满
                {
                    Process_InRecord_Allow_Main_In(inData);
                }
            }
            else //辅场处理
            {
                // Auxiliary lots use their own capacity rule. A refused car here is not added to
                // the wait list.
                bool isCanIn = JugdeAuxiliaryIsIn(inData);
                if (isCanIn)
                {

                    Process_InRecord_Allow_Auxiliary_In(inData);
                }
                else
                {
                    //处理进入通道控制表和无车牌车辆
                    if (inData.IsChannleControl || inData.NewCarCode == "无车牌" || inData.IsPlayLongUserAlter)
                    {
                        // Same video condition as the main-lot refusal.
                        inData.SendMessageRV150PlayVideo();
                    }
                    //无车位显示
                    int preCount = 0;
                    tc_parkinglotinfo parkinfo = TableDataCache.AllParkinglotinfoList.Find(info => info.ID == inData.TriggerCamerabychannel.ParkingLotID);
                    if (parkinfo != null)
                        preCount = parkinfo.PrepCw;
                    SendLedDate ledDate = new SendLedDate();
                    ledDate.InOrOut = 0;
                    ledDate.PreCount = preCount;
                    ledDate.ParkingLotInfoID = inData.ParkingLotInfoID;
                    ledDate.LedShowPreCount();
                    LogFile.WriteLogMessage("车辆未进场更新余位信息，preCount：" + preCount + ",parkingLotID：" + inData.ParkingLotInfoID);

                }
            }
            // Runs whether the car was admitted or refused.
            SendInData(inData);
            inData.LedShowMoney();
        }

        /// <summary>
        /// 主场可以进场处理
        /// </summary>
        /// <param name="inData">入场参数</param>
        private void Process_InRecord_Allow_Main_In(InData inData)
        {
            // Thin wrapper selecting the main-lot path.
            Process_InRecord_Allow_In(inData, true);
        }

        /// <summary>
        /// 辅场可以进场处理逻辑
        /// </summary>
        /// <param name="inData">入场参数</param>
        private void Process_InRecord_Allow_Auxiliary_In(InData inData)
        {
            // Thin wrapper selecting the auxiliary path, which skips ShowInList.
            Process_InRecord_Allow_In(inData, false);
        }



        /// <summary>
        /// 开闸线程
        /// </summary>
        /// <param name="inData"></param>
        /// <param name="isMainChannel"></param>
        private void Process_InRecord_Allow_In(InData inData, bool isMainChannel)
        {
            // After the main or auxiliary branch, other channels receive an XML-serialized deep
            // copy of inData, so changes made there do not affect this instance.
            LogFile.WriteLogMessage("【进场】" + inData.NewCarCode + "*************启动开闸线程88888888***********");

            // Device processing runs before either lot-specific branch.
            inData.Process_DeviceInfo();
            if (isMainChannel)
            {
                ProcessMainInData(inData);
                // Only main-lot entries are added to the shown entry list.
                ShowInList(inData);
            }
            else
            {
                ProcessAuxiliaryInData(inData);
            }


            //处理其他通道
            ProcessOtherChannel(DeepCopyHelper.DeepCopyWithXmlSerializer(inData));
        }
        #endregion
    }
}
