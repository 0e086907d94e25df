/*
 * Holds one plate or card recognition event at a parking channel and drives how it is handled. The
 * constructor copies the channel, lot and charge rule from the triggering camera. It then looks
 * the vehicle up as a long-term user, by plate or, when there is no plate, by card serial, and
 * falls back to a department user. Process_DeviceInfo settles which camera belongs to the channel
 * and starts gate opening on a background thread. It then optionally plays sound, calls the
 * subclass display hook, and recalculates free-space counts per lot and for ground-level lots.
 * Subclasses supply the display and sound steps and may override the waiting-list update; most
 * lookups read shared lists from TableDataCache and switches from ConfigInfo.
 */
using ACS_Parking.Commons;
using ACS_Parking.Commons.VideoRecognition;
using ACS_Parking.Model;
using ACS_SocketLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Util;

namespace Rennemex.Parking.Process_Trigger
{
    /// <summary>
    /// 识别数据信息
    /// </summary>
    public abstract class BaseData
    {
        #region 属性

        /// <summary>
        /// 车牌号
        /// </summary>
        public String NewCarCode { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public String Serial { get; set; }

        /// <summary>
        /// 当前时间
        /// </summary>
        public DateTime CurrentTime { get; set; }

        /// <summary>
        /// 计费规则ID
        /// </summary>
        public Int32 ChargeRuleID { get; set; }

        /// <summary>
        /// 是否是长期车
        /// </summary>
        public Boolean IsLongUser { get; set; }

        /// <summary>
        /// 图像处理信息
        /// </summary>
        public CameraResult Result = new CameraResult();

        /// <summary>
        /// 触发相机信息
        /// </summary>
        public view_camerabychannel TriggerCamerabychannel { get; set; }

        /// <summary>
        /// 单位信息
        /// </summary>
        public view_deptuser View_deptuser { get; set; }

        /// <summary>
        /// 卡号信息
        /// </summary>
        public tc_userinfo Userinfo { get; set; }

        /// <summary>
        /// 通道信息
        /// </summary>
        public Int32 ChannelID { get; set; }

        /// <summary>
        /// 区域信息
        /// </summary>
        public Int32 ParkingLotInfoID { get; set; }

        /// <summary>
        /// 是否启动相机转发成功应答
        /// </summary>
        public Boolean IsSendJQRX = true;

        /// <summary>
        /// 是否管理员机架设备,用来判断备案是否可控制道闸
        /// </summary>
        public Boolean IsChannleControl { get; set; }

        /// <summary>
        /// 是否抬杆
        /// </summary>
        public Boolean IsValidity { get; set; }

        /// <summary>
        /// 短期用户是否有长度卡
        /// </summary>
        public Boolean IsLongUserToTemp { get; set; }

        /// <summary>
        /// 提示消息
        /// </summary>
        public String ledMsg { set; get; }

        /// <summary>
        /// 播放长期卡提示
        /// </summary>
        public Boolean IsPlayLongUserAlter { set; get; }

        /// <summary>
        /// 包车备注
        /// </summary>
        public String Remark { get; set; }

        /// <summary>
        /// 进场还是出场 =》0: 进场 ；1: 出场
        /// </summary>
        public int InOrOut { get; set; }

        /// <summary>
        /// 160识别时间
        /// </summary>
        public DateTime EventDt
        {
            // Falls back to the current local time when no recognition result is set, because the
            // constructor may store a null result; gate commands always get a timestamp.
            get
            {
                if (Result != null)
                    return Result.EventDt;
                return DateTime.Now;
            }
        }

        /// <summary>
        /// 识别图片地址
        /// </summary>
        public String ImagePath
        {
            get
            {
                // Returns the empty string only when Result itself is null; a result whose
                // imagePath is null still passes null through, which is why the ticket-box call
                // checks for null again.
                if (Result != null)
                    return Result.imagePath;
                return string.Empty;
            }
        }

        /// <summary>
        /// 是否打开设备信息（针对无牌车）
        /// </summary>
        public Boolean IsOpenDeviceInfo { get; set; }
        #endregion

        /// <summary>
        /// 车位区域信息
        /// </summary>
        public tc_parkinglotinfo ParkingLotInfo = null;

        /// <summary>
        /// 处理条件判断
        /// </summary>
        public ValidationGateClass GateClass = new ValidationGateClass();

        #region 构造方法
        /// <summary>
        /// 构造函数
        /// </summary>
        public BaseData()
        { }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="carCode">车牌号</param>
        /// <param name="serial">卡号</param>
        /// <param name="currentTime">录像时间</param>
        /// <param name="result">相关识别出来的数据</param>
        /// <param name="triggerCamerabychannel">相机触发号ID</param>
        public BaseData(string carCode, string serial, DateTime currentTime, CameraResult result, view_camerabychannel triggerCamerabychannel)
        {
            //设置车牌号
            NewCarCode = carCode;
            //设置当前识别卡号
            Serial = serial;
            //图像识别处理返回的数据
            Result = result;
            //设置当前时间
            CurrentTime = currentTime;
            //触发相机
            TriggerCamerabychannel = triggerCamerabychannel;
            //通道信息
            if (triggerCamerabychannel != null)
            {
                // Channel, lot and charge rule come from the camera first; a long-term or
                // department match found below overwrites ChargeRuleID with the user's own rule.
                ChannelID = triggerCamerabychannel.ChannelID;
                ParkingLotInfoID = Convert.ToInt32(triggerCamerabychannel.ParkingLotID);
                //设置计费规则
                ChargeRuleID = triggerCamerabychannel.ChargeRuleID;
            }

            //通过车牌获取用户信息
            if (!string.IsNullOrEmpty(carCode) && carCode != "无车牌")
            {
                //根据车牌获取用户信息
                GetUserinfoByCarCode(carCode);
            }
            else if (!String.IsNullOrEmpty(serial))
            {
                //根据卡号获取用户信息
                GetUserinfoBySerial(serial);
            }
        }

        /// <summary>
        /// 根据卡号获取长期用户信息
        /// </summary>
        /// <param name="serial">卡号</param>
        private void GetUserinfoBySerial(String serial)
        {
            // Reached only when the plate is empty or is the literal "无车牌" and a serial is
            // present.
            LogFile.WriteLogMessage(serial + "卡号开始判断车辆是否为长期车...");

            //创建一个长期车用户
            var _userinfoBLL = new ACS_Parking.BLL.tc_userinfo();
            // When no user has this serial, Userinfo stays null, IsLongUser stays false and
            // NewCarCode keeps the constructor value.
            Userinfo = _userinfoBLL.GetModelBySerial(serial);
            if (Userinfo != null)
            {
                // The recognised plate is replaced by the registered plate, so logging, gate
                // commands and the appointment check in UpdatePreNumber use the registered one.
                NewCarCode = Userinfo.CarCode;
                ChargeRuleID = Userinfo.ChargeRuleID;
                //是否有进场权限
                IsValidity = GateClass.EachIssue_IsValidity(Userinfo);
                IsLongUser = true;
            }

            LogFile.WriteLogMessage(serial + "卡号结束判断车辆是否为长期车...");
        }

        /// <summary>
        /// 获取门禁卡信息或者单位信息
        /// </summary>
        protected void GetUserinfoByCarCode(String carCode)
        {
            LogFile.WriteLogMessage("车牌号" + carCode + ",开始判断车辆是否为长期车...");
            //创建一个长期车用户
            Boolean isLongUser = false;
            tc_userinfo model = null;
            // Get_CarCode returns the plate that is used from here on and reports through its ref
            // arguments whether the vehicle is long-term and which user record matched. The
            // department lookup below therefore searches by the returned plate, not by the raw
            // carCode.
            this.NewCarCode = QueryCarCodeClass.Get_CarCode(carCode, ref isLongUser, ref model);
            IsLongUser = isLongUser;
            Userinfo = model;
            
            LogFile.WriteLogMessage("车牌号" + NewCarCode + ",结束判断车辆是否为长期车...");

            
            //未找到的情况下，查询单位用户
            if (!IsLongUser)
            {
                // The department lookup runs only when the plate lookup did not report a long-term
                // user.
                LogFile.WriteLogMessage("车牌号" + NewCarCode + ",开始判断车辆是否为单位用户...");
                ACS_Parking.BLL.view_deptuser _deptuserBLL = new ACS_Parking.BLL.view_deptuser();
                View_deptuser = _deptuserBLL.GetModelByCarCode(NewCarCode);
                if (View_deptuser != null)
                {
                    LogFile.WriteLogMessage("单位车辆，车牌号码：" + NewCarCode + ",单位ID：" + View_deptuser.DeptId);
                    // A department vehicle is treated as long-term from here on, although Userinfo
                    // stays as returned above; its department charge rule and permission replace
                    // the camera defaults.
                    IsLongUser = true;
                    ChargeRuleID = View_deptuser.ChargeRuleId;
                    //是否有进场权限
                    IsValidity = GateClass.EachIssue_IsValidity(View_deptuser);
                }
                LogFile.WriteLogMessage("车牌号" + NewCarCode + ",结束判断车辆是否为单位用户...");
            }
            else if (Userinfo != null)
            {
                // Runs only when the lookup reported a long-term user and also returned a record.
                // If it reported long-term without a record, Serial, ChargeRuleID and IsValidity
                // keep their earlier values.
                Serial = Userinfo.Serial;
                ChargeRuleID = Userinfo.ChargeRuleID;
                //是否有进场权限
                IsValidity = GateClass.EachIssue_IsValidity(Userinfo);
            }
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 判断是否是辅助通道
        /// </summary>
        /// <returns></returns>
        public bool IsAuxiliaryChannelInOrOut()
        {
            // ParkingLotInfo is passed by ref, so this call may also fill that field as a side
            // effect.
            return GateClass.IsAuxiliaryChannelInOrOut(ParkingLotInfoID, TableDataCache.AllParkinglotinfoList, ref ParkingLotInfo);
        }

        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="msg">消息内容</param>
        public void WriteLogMessage(String msg)
        {
            // Any InOrOut value other than 0 is logged as an exit.
            var inOrOutDscp = ((InOrOut == 0) ? "【进场】" : "【出场】");
            LogFile.WriteLogMessage(inOrOutDscp + NewCarCode + "," + msg);
        }
        #endregion

        #region 1：显示屏处理，播放语音
        /// <summary>
        /// 相机显示屏处理，播放语音
        /// </summary>
        public void Process_DeviceInfo()
        {
            try
            {
                //通道信息
                var model_channel = TableDataCache.AllChannelList.Find(b => b.ChannelID == ChannelID);
                // Without a cached channel the whole step stops here, so no gate opening, sound or
                // count update happens.
                if (model_channel == null) { LogFile.WriteLogMessage("未找到相机对应的通道信息,开闸失败,通道id" + ChannelID.ToString()); return; }

               // If the trigger camera is missing or is not the channel's configured camera, it is
               // replaced by the cached entry matching both the channel and that camera. Gate
               // commands and the count updates below then go to the channel's own camera.
               if (TriggerCamerabychannel == null || TriggerCamerabychannel.CameraID != model_channel.CameraID)
                {
                   var model_camera = TableDataCache.AllModelCameraList.Find(b => b.ChannelID == ChannelID && b.CameraID == model_channel.CameraID);
                   if (model_camera != null) TriggerCamerabychannel = model_camera;
                   else
                   {
                       LogFile.WriteLogMessage("未找到相机对应的通道信息,开闸失败,通道id" + ChannelID.ToString()); return;
                   }
                }

                // The gate is opened on its own background thread so that display, sound and count
                // updates do not wait for ticket-box calls or up to three camera retries.
                // Open_DeviceInfo catches its own exceptions, because the catch below does not
                // cover that thread.
                System.Threading.Thread thread2 = new System.Threading.Thread(Open_DeviceInfo);
                thread2.IsBackground = true;
                thread2.Start();


                // Sound plays only when ConfigInfo.IsCarInRecord is set and Process_Camera reports
                // someone on duty for this channel.
                if (ConfigInfo.IsCarInRecord && Process_Camera.IsPeopleOnduty(ChannelID) == true)
                {
                    System.Threading.Thread thread_sound = new System.Threading.Thread(DXPlaySound);
                    thread_sound.IsBackground = true;
                    thread_sound.Start();
                }
                //发送160显示，播放160小视频
                SendMessageRV150Video();
                // Every camera entry sharing the trigger camera's ID is updated, so a camera
                // linked to several lots changes the count of each one.
                var model_cameraList = TableDataCache.AllModelCameraList.FindAll(b => b.CameraID == TriggerCamerabychannel.CameraID);
                if (model_cameraList != null && model_cameraList.Count > 0)
                {
                    foreach (var model_vcamer in model_cameraList)
                    {
                        //更新区域余位
                        UpdatePreNumber(model_vcamer);
                    }
                }
               


                //地面余位发送处理
                UpdateGroundNumber();

                // The base version of this hook does nothing; subclasses may override it.
                UpdateGetTempcarwaitinfoList();
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("开闸失败，失败原因+" + ex.ToString());
            }
        }
        /// <summary>
        /// 发送160显示，播放160小视频
        /// </summary>
        public abstract void SendMessageRV150Video();

        /// <summary>
        /// 声音播放
        /// </summary>
        public abstract void DXPlaySound();

        /// <summary>
        /// 更新临时车等待信息
        /// </summary>
        public virtual void UpdateGetTempcarwaitinfoList()
        {
        }
        #endregion

        #region 2：开闸落闸处理
        /// <summary>
        /// //开闸落闸处理
        /// </summary>
        public void Open_DeviceInfo()
        {
            try
            {
                LogFile.WriteLogMessage("------------------准备开闸--------------------" + NewCarCode);
                // Starts at -1 so that the camera path below runs when the channel has no ticket
                // box.
                Int32 intRet = -1;

                //票箱开闸
                var model_station = TableDataCache.AllStationInfoList.Find(b => b.ChannelID == TriggerCamerabychannel.ChannelID && (b.StationType == "D" || b.StationType == "B" || b.StationType == "E"));
                // Only stations on this channel with type "D", "B" or "E" are used; the first
                // match opens the barrier.
                if (model_station != null)
                {
                    //调用通知服务的方法
                    ACS_SocketLib.Send_TicketBoxTcpService _ticketBLL = new Send_TicketBoxTcpService();
                    intRet = _ticketBLL.TOCS_TB_OpenBarrier(model_station.StationType, model_station.StationNo,
                        InOrOut, model_station.ServerIp, NewCarCode, TriggerCamerabychannel.ChannelID, ImagePath == null ? "" : ImagePath,
                        OperatorInfo.Model_operator.OperatorID, EventDt);
                    LogFile.WriteLogMessage("当前通道存在票箱，票箱优先开闸，返回ret：" + intRet);
                }

                // The camera is used when there is no ticket box or when the ticket box returned
                // anything other than 0.
                if (intRet != 0)
                {
                    ACS_Parking.Commons.VideoRecognition.AbstractCamera _camera = null;
                    // Brand codes 1, 2 and 3 select a camera class. Any other code leaves _camera
                    // null, so no command is sent and intRet keeps the ticket-box result or -1.
                    switch (TriggerCamerabychannel.CameraBrandType)
                    {
                        case 1: _camera = new Dahua_Camera(); break;
                        case 2: _camera = new NewIdentify_Camera(); break;
                        case 3: _camera = new CameraE(); break;
                    }
                    if (_camera != null)
                    {
                        Boolean _isFind = false;
                        // With the camera white list enabled, a connected camera that already
                        // lists the plate is left to open the gate itself. No command is sent and
                        // intRet is left as it was.
                        if (ConfigInfo.IsCameraWhiteList)
                        {
                            LogFile.WriteLogMessage("相机类型:" + TriggerCamerabychannel.CameraBrandType + ";车牌号:" + NewCarCode + "启用了相机白名单开闸，相机判断白名单开始");
                            if (_camera.IsConnect(TriggerCamerabychannel.CameraID.ToString()) && _camera.FindWhiteItem(NewCarCode, TriggerCamerabychannel.CameraID))
                            {
                                _isFind = true;
                                LogFile.WriteLogMessage("相机类型:" + TriggerCamerabychannel.CameraBrandType + ";车牌号:" + NewCarCode + "相机白名单，相机开闸");
                            }
                            LogFile.WriteLogMessage("相机类型:" + TriggerCamerabychannel.CameraBrandType + ";车牌号:" + NewCarCode + "启用了相机白名单开闸，相机判断白名单结束");
                        }
                        if (!_isFind)
                        {
                            //开闸最多尝试3次
                            int nCount = 1;
                            // Sends at most three commands and stops at the first that returns 0.
                            // For example, fail, fail, success makes nCount 1, 2 and 3 and breaks
                            // on the third. Three failures raise nCount to 4 and keep the last
                            // return code.
                            do
                            {
                                LogFile.WriteLogMessage(string.Format("相机类型:{0},车牌号:{1},第{2}次发送开闸命令,CameraID:{3},ChannelID：{4}",
                                    TriggerCamerabychannel.CameraBrandType, NewCarCode, nCount,
                                    TriggerCamerabychannel.CameraID.ToString(), ChannelID));

                                intRet = _camera.OperateGate(TriggerCamerabychannel.CameraID.ToString(), OpenGateType.Auto_Open, TriggerCamerabychannel.ChannelID, ImagePath, OperatorInfo.Model_operator.OperatorID, NewCarCode, EventDt, "");
                                if (intRet == 0)
                                {
                                    break;
                                }
                                nCount++;
                            } while (nCount < 4);
                        }
                    }
                    LogFile.WriteLogMessage("道闸处理完毕，先发送开闸命令后发送落闸命令:" + ChannelID + ",返回值：" + intRet);
                }
                // Success is judged only by intRet being 0.
                LogFile.WriteLogMessage("------------------结束开闸--------------------" + NewCarCode + (intRet == 0 ? "开闸成功" : "开闸失败"));
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("开闸失败，失败原因+" + ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// 更新区域余位
        /// </summary>
        /// <param name="model_vcamer">相机通道信息</param>
        /// <returns></returns>
        public bool UpdatePreNumber(view_camerabychannel model_vcamer)
        {
            //查找预约信息
            ACS_Parking.BLL.tc_appointment _appointmentBLL = new ACS_Parking.BLL.tc_appointment();
            // Checks whether the plate has an appointment that is valid at the current time, not
            // at the recognition time.
            bool appointMentIsTrue = _appointmentBLL.IsValidByCarCode(NewCarCode, DateTime.Now);

            int preCount = 0;
            // Finds the cached lot whose RecordId matches the camera's ParkingLotID. preCount
            // starts as that lot's cached PrepCw, or 0 if no lot matches.
            var model_pkInfo = TableDataCache.AllParkinglotinfoList.Find(b => b.RecordId == Convert.ToInt32(model_vcamer.ParkingLotID));
            if (model_pkInfo != null) preCount = model_pkInfo.PrepCw;

            if (model_pkInfo != null)
                LogFile.WriteLogMessage(model_pkInfo.ParkingLotName + ",更新区域余位更新前余位数，" + "CountCw：" + model_pkInfo.CountCw + "，StopCw：" + model_pkInfo.StopCw + "，prepCw：" + model_pkInfo.PrepCw);
            var model_charge = TableDataCache.AllChargeruleList.Find(b => b.ChargeRuleID == ChargeRuleID);
            // Vehicles on a fixed-space charge rule, or with a valid appointment, do not change
            // the count. The current cached value is still shown on the LED, and the method
            // returns false without refreshing the car-park totals.
            if ((model_charge != null && model_charge.IsFixed) || appointMentIsTrue)
            {
                new SendLedDate() { InOrOut = model_vcamer.InOrOut, PreCount = preCount, ParkingLotInfoID = Convert.ToInt32(model_vcamer.ParkingLotID) }.LedShowPreCount();
                LogFile.WriteLogMessage("车位固定不更新余位数：" + preCount);
                return false;
            }

            //系统参数，判断是否进场更新余位数
            ACS_Parking.BLL.pb_sysParam _pBllParam = new ACS_Parking.BLL.pb_sysParam();
            // Reads the system parameter record with ID 35. When its IntParam is 0, vehicles with
            // the literal "无车牌" plate leave the count unchanged.
            pb_sysparam _pModelParm = _pBllParam.GetModel(35);

            if (_pModelParm.IntParam.Value == 0 && NewCarCode == "无车牌")
            {
                LogFile.WriteLogMessage("无牌车不更新余位数：" + preCount);
            }
            else
            {
                //修改停车场
                if(!ConfigInfo.IsPreNumByRecord)CarInOutRecords.Edit_ParkingNumber(model_vcamer.InOrOut, Convert.ToInt32(model_vcamer.ParkingLotID), model_vcamer.ChannelID, ref preCount);
                else CarInOutRecords.Edit_ParkingNumberByRecord(model_vcamer.InOrOut, Convert.ToInt32(model_vcamer.ParkingLotID), model_vcamer.ChannelID, ref preCount);
            }

            // preCount now holds the count written back by Edit_ParkingNumber or
            // Edit_ParkingNumberByRecord, whichever ConfigInfo.IsPreNumByRecord selects. For a
            // skipped plateless car it is still the cached value.
            LogFile.WriteLogMessage("打开道闸修改车位数,当前余位数：" + preCount + ",ParkingLotID:" + model_vcamer.ParkingLotID);
            //余位屏处理
            new SendLedDate() { InOrOut = model_vcamer.InOrOut, PreCount = preCount, ParkingLotInfoID = Convert.ToInt32(model_vcamer.ParkingLotID) }.LedShowPreCount();
            LogFile.WriteLogMessage("更新区域余位发送余位屏，InOrOut：" + model_vcamer.InOrOut + ",preCount：" + preCount + "，parkingLotID：" + model_vcamer.ParkingLotID);
            // Free-space data is uploaded only for a top-level lot (ParentId 0) and only when
            // ConfigInfo.IsUpLoadMobilceService is set.
            if (model_pkInfo != null && model_pkInfo.ParentId == 0 && ConfigInfo.IsUpLoadMobilceService)
            {
                //发送余位数据
                ParkingNumberInfo _pkNumber = new ParkingNumberInfo() { emptyNum = preCount };
                // Offline sends to the mobile server and online sends through Send_ServiceMessage.
                // In both cases Wait blocks this thread until the send finishes, and the returned
                // bool is not used.
                if (!ConfigInfo.IsOnline)
                {
                    var _isOvertimeTask = Task<bool>.Factory.StartNew(() =>
                    {
                        return Send_MobileServerMessage.SetParkingNumber(_pkNumber);
                    });
                    _isOvertimeTask.Wait();

                }
                else
                {
                    Send_ServiceMessage _serviceBLL = new Send_ServiceMessage();
                    var _isOvertimeTask = Task<bool>.Factory.StartNew(() =>
                   {
                       return _serviceBLL.SetParkingNumber(_pkNumber);
                   });
                    _isOvertimeTask.Wait();
                }
 
            }

            // Refreshes the car-park free-space totals after the lot count has changed.
            Process_Camera.Get_ParkingNumber();//车场余位
            return true;
        }

        /// <summary>
        /// 修改地面余位数
        /// </summary>
        private void UpdateGroundNumber()
        {
            // Picks cached lots whose ParkingLotDesc is the literal "地面". With none, the method
            // returns before refreshing totals.
            var _Parkinglotinfolist = TableDataCache.AllParkinglotinfoList.FindAll(b => b.ParkingLotDesc == "地面");

            if (_Parkinglotinfolist == null || _Parkinglotinfolist.Count == 0)
                return;
            foreach (var item in _Parkinglotinfolist)
            {
                ACS_Parking.BLL.tc_parkinglotinfo _tc_parkinglotinfo = new ACS_Parking.BLL.tc_parkinglotinfo();
                // Loads from the database the ground lot's sibling lots plus their parent, meaning
                // rows whose ParentId or RecordId equals the ground lot's ParentId.
                List<tc_parkinglotinfo> list = _tc_parkinglotinfo.GetModelList("ParentId='" + item.ParentId + "' or  RecordId='" + item.ParentId + "'");
                if (list == null || list.Count == 0)
                    continue;
                // The parent is the loaded row with ParentId 0; the occupied count of the other
                // child lots is summed below, excluding ground lots.
                tc_parkinglotinfo _m = list.Find(b => b.ParentId == 0);
                //其他区域数据失位总和
                int _otherCw = list.FindAll(b => b.ParentId != 0 && b.ParkingLotDesc != "地面").Sum(b => b.StopCw);
                #region
                // Ground occupancy is the parent's occupancy minus that of the other child lots,
                // clamped to the range 0 to the parent's occupancy. Example: parent StopCw 120 and
                // others 90 gives 30; others 130 gives -10, clamped to 0.
                int tStopCw = _m.StopCw - _otherCw;
                tStopCw = tStopCw < 0 ? 0 : tStopCw;
                item.StopCw = tStopCw > _m.StopCw ? _m.StopCw : tStopCw;
                // Free spaces are capacity minus occupancy, clamped to 0 to CountCw. Example:
                // CountCw 50 and StopCw 30 gives PrepCw 20, while StopCw 60 gives 0.
                int preCount = item.CountCw - item.StopCw;
                preCount = preCount < 0 ? 0 : preCount;
                item.PrepCw = preCount > item.CountCw ? item.CountCw : preCount;
                #endregion

                // item is the cached object itself, so the cache already holds the new values
                // before the database update runs.
                _tc_parkinglotinfo.Update(item);
                
                LogFile.WriteLogMessage(item.ParkingLotName + ",更新地面余位，CountCw：" + item.CountCw + "，StopCw：" + item.StopCw + "，prepCw：" + item.PrepCw);


                // The ground-lot count is always sent to the LED with InOrOut fixed at 1.
                new SendLedDate() { InOrOut = 1, PreCount = item.PrepCw, ParkingLotInfoID = Convert.ToInt32(item.RecordId) }.LedShowPreCount();
            }
            // Refreshes the car-park free-space totals once after all ground lots are processed.
            Process_Camera.Get_ParkingNumber();//车场余位

        }
    }
}
