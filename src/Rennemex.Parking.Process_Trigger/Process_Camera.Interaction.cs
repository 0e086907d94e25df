/*
 * Filters plate-recognition events for a parking lane and passes results and prompts between the
 * processing logic, the screen and the ticket box. Judge_TimeIsCorrect drops repeat reads from one
 * camera within a configured interval. It uses a shared concurrent dictionary keyed by camera IP.
 * Judge_TriggerRecord reads the channel's trigger mode to decide whether a plate read goes on. It
 * calls Process_CarCodeOrSerial, Process_CarCodeAndSerial and the ticket box senders. The
 * interaction region forwards calls to events or to Process_CameraInterface, with fixed fallbacks
 * when nothing is attached. TriggerCarCodeIn and TriggerCarCodeOut rebuild a CameraResult from the
 * channel's latest trigger record, run the normal entry or exit processing, and return the gate
 * decision through the data object.
 */
using System;
using ACS_Parking.Commons;
using ACS_Parking.Commons.CommonInterface;
using ACS_Parking.Commons.VideoRecognition;
using System.Threading;
using Util;
using System.Collections.Generic;
using ACS_Parking.Model;
using ACS_Parking.Commons.CommonBusiness;

namespace Rennemex.Parking.Process_Trigger
{
    /// <summary>
    /// 抓拍处理类
    /// </summary>
    public partial class Process_Camera : ICoreControl
    {
        /// <summary>
        /// 验证同一相机2秒以内只能识别一次
        /// </summary>
        /// <param name="ResultInfo"></param>
        /// <returns></returns>
        protected bool Judge_TimeIsCorrect(CameraResult ResultInfo)
        {
            // A false result means the read should be processed; true marks it as a repeat to
            // skip.
            bool flag = false;

            // Results flagged IsExistsTempCarWait bypass the check and are never written to the
            // cache, so they cannot count as the earlier read for a later one.
            if (ResultInfo.IsExistsTempCarWait) return flag;

            // The cache holds the last accepted result for each camera IP and is created on first
            // use.
            if (DicResultInfo == null)
            {
                DicResultInfo = new System.Collections.Concurrent.ConcurrentDictionary<string, CameraResult>();
            }

            // The first result from a camera is stored and accepted, so flag stays false.
            if (!DicResultInfo.ContainsKey(ResultInfo.cameraip))
            {
                //加入相机及识识别时间记录
                DicResultInfo[ResultInfo.cameraip] = ResultInfo;
            }
            else
            {
                try
                {
                    // The keys are copied into a list so the loop can write to the dictionary,
                    // when it replaces an entry, while it walks the snapshot.
                    List<string> lt = new List<string>();
                    foreach (string key in DicResultInfo.Keys)
                    {
                        lt.Add(key);
                    }

                    for (int i = 0; i < lt.Count; i++)
                    {
                        CameraResult model = DicResultInfo[lt[i]];
                        // Keys are camera IPs and each stored value was saved under its own IP, so
                        // only the entry for this camera can match.
                        if (model.cameraip == ResultInfo.cameraip)
                        {
                            DateTime result_date1 = model.EventDt;
                            DateTime result_date2 = ResultInfo.EventDt;
                            // Example with an interval of 2: cached read at 10:00:00, new read at
                            // 10:00:01, span 1 s ≤ 2, so it is a repeat. A new read at 10:00:03
                            // gives 3 s > 2, so it replaces the cache entry. A new read stamped
                            // earlier than the cached one gives a negative span, which also counts
                            // as a repeat.
                            TimeSpan ts = result_date2 - result_date1;
                            // Repeats do not refresh the cached time, so the window runs from the
                            // last accepted read. With reads at 0, 1, 2 and 3 s and an interval of
                            // 2, the reads at 0 and 3 s are accepted and the reads at 1 and 2 s
                            // are dropped.
                            if (ts.TotalSeconds <= ModelInfo.CameraResultTimeInterval)
                            {
                                // When the accepted read had no plate ("无车牌") or an unrecognised
                                // one ("未识别") and the repeat carries a different value, the
                                // records made from the first read are renamed to the new plate
                                // before the repeat is dropped.
                                if (model.pateno == "无车牌" || model.pateno == "未识别")
                                {
                                    if (model.pateno != ResultInfo.pateno)
                                    {
                                        Edit_CarCode(model.pateno, model.EventDt.ToString(), ResultInfo.pateno);
                                    }
                                }

                                flag = true;
                                LogFile.WriteLogMessage("同一个摄像机，" + ModelInfo.CameraResultTimeInterval + "秒以内的记录不继续处理。相机：" + model.cameraip + ",第一识别次时间:" + result_date1 + ",第二识别次时间：" + result_date2 + ",第一次识别车牌：" + model.pateno + ",第二次识别车牌:" + ResultInfo.pateno);

                                return flag;
                            }
                            else
                            {
                                //超过间隔则以新识车时间替换缓存中的
                                DicResultInfo[ResultInfo.cameraip] = ResultInfo;
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    // After a logged error, flag is still false, so the result is processed
                    // normally.
                    LogFile.WriteErrorLogMessage("判断同一个相机的识别结果时间是否在2秒以内出错，" + ex.ToString());
                }
            }

            return flag;
        }

        /// <summary>
        /// 【客户端实例化类】修改车牌
        /// </summary>
        protected void Edit_CarCode(string CarCode, string EventTime, string NewCarCode)
        {
            //修改场内待结算记录
            tc_usercrdtm_in crdtmInModel = bll_crdtmIn.GetModelByCarCode(CarCode, Convert.ToDateTime(EventTime));
            // The pending in-lot record is looked up by the old plate and the event time.
            // EventTime arrives as a string and is parsed back with Convert.ToDateTime, so its
            // format must round-trip under the current culture.
            if (crdtmInModel != null)
            {
                crdtmInModel.CarCode = NewCarCode;
                bll_crdtmIn.Update(crdtmInModel);
            }

            //修改出场记录
            ACS_Parking.BLL.tc_usercrdtm _crdtm = new ACS_Parking.BLL.tc_usercrdtm();
            // The completed record with the same plate and time is renamed as well. Either record
            // may be missing, and each is skipped on its own when null.
            tc_usercrdtm userCrdtmModel = _crdtm.GetModelByCarCodeAndTime(CarCode, Convert.ToDateTime(EventTime));
            if (userCrdtmModel != null)
            {
                userCrdtmModel.CarCode = NewCarCode;
                _crdtm.Update(userCrdtmModel);
            }
        }

        /// <summary>
        /// 触发到一次识车以内是否有触发记录
        /// </summary>
        /// <param name="baseData"></param>
        /// <returns></returns>
        private bool Judge_TriggerRecord(BaseData baseData)
        {
            // True lets the caller continue normal plate processing; false stops it.
            bool flag = true;
            LogFile.WriteLogMessage("开始判断车辆触发模式...");
            //1:车牌触发模式;2:出卡触发模式;3:车牌和卡触发模式

            var triggerMode = 1;
            // The mode stays 1 unless the channel is found and both TriggerMode and
            // TempTriggerMode have values. Long-term users then take TriggerMode and other users
            // take TempTriggerMode. If either value is null, both kinds of user fall back to 1.
            tc_channel model_channel = TableDataCache.AllChannelList.Find(b=>b.ChannelID== baseData.TriggerCamerabychannel.ChannelID);
            if (model_channel != null && model_channel.TriggerMode.HasValue && model_channel.TempTriggerMode.HasValue)
            {
                triggerMode = baseData.IsLongUser ? Convert.ToInt32(model_channel.TriggerMode) : Convert.ToInt32(model_channel.TempTriggerMode);
            }

            // This branch runs for mode 0, or for a no-plate read at an entry lane (InOrOut 0)
            // when IsTempUserIn and IsNoCarCodeReadSerial are both on. Either way the plate read
            // is not processed further, and the card path handles the vehicle.
            if (triggerMode == 0 || (ConfigInfo.IsTempUserIn && baseData.TriggerCamerabychannel.InOrOut == 0 && baseData.NewCarCode == "无车牌" && ConfigInfo.IsNoCarCodeReadSerial))
            {
                pb_station model_station = TableDataCache.AllStationInfoList.Find(b => b.ChannelID == baseData.TriggerCamerabychannel.ChannelID);
                if (model_station != null)
                {
                    bool sendResult = true;
                    // Unless IsFullComeIn is set, the lot of the channel is checked. When it is
                    // full, the ticket box gets the parking-full voice and LED instead of the
                    // card-issue permission.
                    if (!ConfigInfo.IsFullComeIn)
                    {
                        if (GateClass.Judge_ParkingFull(baseData.ChargeRuleID, TableDataCache.AllChargeruleList, TableDataCache.AllParkinglotinfoList.Find(f => f.RecordId == baseData.TriggerCamerabychannel.ParkingLotID), true))
                        {
                            sendResult = false;
                            Send_ParkingFull(model_station);
                            LogFile.WriteLogMessage("车位已满，不发送票箱允许取票");
                        }
                    }

                    if (sendResult)
                    {
                        Send_GetCardInterval(model_station, baseData.NewCarCode, baseData.TriggerCamerabychannel.InOrOut);
                    }
                }

                // For long-term users whose card type is "1", the image path of the vehicle's
                // recent record is updated through IsExistOneMinuteRecord.
                if (baseData.IsLongUser)
                {
                    string cardType = bll_user.Get_CardType(baseData.Userinfo.Serial).ToString();
                    if (cardType == "1")
                    {
                        LogFile.WriteLogMessage("长期用户远距离卡片模式修改抓拍车辆图片路径");
                        CarInOutRecords.IsExistOneMinuteRecord(Convert.ToInt32(baseData.TriggerCamerabychannel.ParkingLotID), baseData.NewCarCode, baseData.Result.imagePath, baseData.TriggerCamerabychannel.InOrOut.ToString());
                    }
                }

                // The message shows which condition stopped processing: card mode, or a no-plate
                // read at the entry.
                if (triggerMode == 0)
                    AlertIn("信息提示", "卡片模式，车牌识别:" + baseData.NewCarCode + ",不处理...");
                else AlertIn("信息提示", "无车牌取卡，车牌识别:" + baseData.NewCarCode + ",不处理...");
                flag = false;
            }

            //已使用电子票绑定长期账户时卡车牌
            if (baseData.IsLongUser)
            {
                //车牌或卡模式修改取卡后抓拍的车辆照片路径
                //1：修改照片路径;0：不做修改(长期用户不存在卡取后才识车的情形【极端情况：在刷卡超时去抓拍，导致卡先取车后识别，会认为是临时车入场】)

                if (triggerMode == 2)
                {
                    // Mode 2 means plate or card. If the card side already produced a record
                    // within RepeatRecordTime, the plate read is dropped. The mode 2 and mode 3
                    // checks run only for long-term users and can only turn flag to false.
                    if (Process_CarCodeOrSerial(Convert.ToInt32(baseData.TriggerCamerabychannel.ParkingLotID), baseData.TriggerCamerabychannel.ChannelID, baseData.NewCarCode, baseData.Result.imagePath, baseData.TriggerCamerabychannel.InOrOut.ToString()))
                    {
                        AlertIn("信息提示", "车牌或卡模式，卡片已处理(" + ConfigInfo.RepeatRecordTime + "秒内已存在该车进出记录)，车牌识别:" + baseData.NewCarCode + ",不处理...");
                        flag = false;
                    }
                }
                // Mode 3 means plate and card. The plate read continues only when a matching
                // card-trigger record exists for the channel and is consumed.
                if (triggerMode == 3)
                {
                    if (!Process_CarCodeAndSerial("", baseData.TriggerCamerabychannel.CameraID.ToString(), baseData.NewCarCode, "", baseData.TriggerCamerabychannel.InOrOut.ToString(), baseData.Result.imagePath, baseData.TriggerCamerabychannel.ChannelID))
                    {
                        AlertIn("信息提示", "车牌和卡模式，卡片未处理，车牌识别:" + baseData.NewCarCode + ",不处理...");
                        flag = false;
                    }
                }
            }

            LogFile.WriteLogMessage("结束判断触发模式...");
            return flag;
        }

        /// <summary>
        /// 车牌进场出场记录子处理，卡牌模式判断是否要处理
        /// </summary>
        /// <param name="parkingLotID">停车场编号</param>
        /// <param name="ChannelID">通道编号</param>
        /// <param name="CarCode">当次识别的车牌</param>
        /// <param name="ImagePath">图片路径</param>
        /// <param name="IsIn">是否是进场</param>
        /// <returns></returns>
        public bool Process_CarCodeOrSerial(int parkingLotID, int ChannelID, string CarCode, string ImagePath, string IsIn)
        {
            // True means the plate read is already handled or must be suppressed.
            bool flag = false;

            //车牌或卡模式进场或出场判断是否走原来的抓拍 流程
            if (IsIn == "0")
            {
                // The root lot is the one with ParentId 0. On entry, the image-path update and the
                // repeat-parking check apply only when the channel's lot is the root lot.
                tc_parkinglotinfo model_parkinglotinfo = TableDataCache.AllParkinglotinfoList.Find(b => b.ParentId == 0);
                // The BLL check gets the plate, image path, RepeatRecordTime, direction and lot. A
                // true result is treated as a record the card side already made, so the plate read
                // is suppressed.
                if (bll_userCrdtm.OutTimeInOneMintuesByCarCode(CarCode, ImagePath, ConfigInfo.RepeatRecordTime, IsIn, parkingLotID))
                {
                    if (model_parkinglotinfo != null && model_parkinglotinfo.RecordId == parkingLotID)
                    {
                        //车牌或卡模式进场，已先读到卡数据，修改该条记录图片路径
                        tc_usercrdtm_in in_model = bll_crdtmIn.GetModelByCarCode(CarCode);
                        // The existing in-lot record takes this capture's image path.
                        if (in_model != null)
                        {
                            in_model.ImagePath = ImagePath;
                            bll_crdtmIn.Update(in_model);
                        }
                    }
                    flag = true;
                    LogFile.WriteLogMessage("车牌或卡模式进场，已先读到卡数据，车牌识别不处理。");
                }
                else
                {
                    if (model_parkinglotinfo != null && model_parkinglotinfo.RecordId == parkingLotID)
                    {
                        // With CarCodeOrSerialIsRepeatParking on, an in-lot record that already
                        // exists for this plate counts as repeat parking. The ticket box is sent
                        // "0" and the read is suppressed. With the setting off, the method returns
                        // false.
                        if (ConfigInfo.CarCodeOrSerialIsRepeatParking)
                        {
                            //场内已存在，进入票箱要显示，该车场内已存在
                            tc_usercrdtm_in in_model = bll_crdtmIn.GetModelByCarCode(CarCode);
                            if (in_model != null)
                            {
                                flag = true;
                                ACS_Parking.BLL.pb_station pb_station_bll = new ACS_Parking.BLL.pb_station();
                                pb_station model_station = pb_station_bll.GetModelByChannelID(ChannelID.ToString());
                                if (model_station != null)
                                {
                                    send_TicketBoxTcpService.SendRepeartParkingTicketBoxInfo(model_station, "0");
                                }

                                LogFile.WriteLogMessage("车牌或卡模式进场，已先读到卡数据,且超过1分钟，已存在场内记录，重复停车。");
                            }
                        }
                    }
                }
            }
            else
            {
                //出场
                if (bll_userCrdtm.OutTimeInOneMintuesByCarCode(CarCode, ImagePath, ConfigInfo.RepeatRecordTime, IsIn, parkingLotID))
                {
                    //车牌或卡模式出场，已先读到卡数据，该订单已处理
                    flag = true;
                    LogFile.WriteLogMessage("车牌或卡模式出场，已先读到卡数据，车牌识别不处理。");
                }
                else
                {
                    // This is the exit counterpart. When no in-lot record exists, the ticket box
                    // is sent "1" and the read is suppressed. A missing station only skips the
                    // message; the method still returns true.
                    if (ConfigInfo.CarCodeOrSerialIsRepeatParking)
                    {
                        //场内不存在
                        tc_usercrdtm_in in_model = bll_crdtmIn.GetModelByCarCode(CarCode);
                        if (in_model == null)
                        {
                            flag = true;
                            ACS_Parking.BLL.pb_station pb_station_bll = new ACS_Parking.BLL.pb_station();
                            pb_station model_station = pb_station_bll.GetModelByChannelID(ChannelID.ToString());
                            if (model_station != null)
                            {
                                send_TicketBoxTcpService.SendRepeartParkingTicketBoxInfo(model_station, "1");
                            }
                            LogFile.WriteLogMessage("车牌或卡模式出场，已先读到卡数据,且超过1分钟，没有对应场内记录，未入场。");
                        }
                    }
                }
            }

            return flag;
        }

        /// <summary>
        /// 长期用户车牌和卡模式进场（目前只有临时用户需要 判断卡片是否在触发绑定车牌进场）
        /// </summary>
        /// <param name="StationType">入口类型(1:入口;2:出口)</param>
        /// <param name="StationNo">入口编号</param>
        /// <param name="CarCode">车牌编号</param>
        /// <param name="ChargeNo">卡号</param>
        /// <param name="IsIn">是否是进场</param>
        /// <param name="ImagePath">图片路径</param>
        /// <param name="ChannelID">通道编号</param>
        /// <returns></returns>
        public bool Process_CarCodeAndSerial(string StationType, string StationNo, string CarCode, string ChargeNo, string IsIn, string ImagePath, int ChannelID)
        {
            // True means a card trigger matched this plate and was consumed.
            bool flag = false;

            //车牌和卡模式进场判断是否走卡先触发流程
            tc_cartriggerrecords model_Trigger = bll_Trigger.GetModelByChannelID(ChannelID, 1);
            // The latest trigger record for the channel is fetched with state argument 1. If there
            // is none, or its plate is empty, the method returns false and waits for the card.
            if (model_Trigger != null && !string.IsNullOrEmpty(model_Trigger.CarCode))
            {
                // This is the direct match: same plate and TriggerState 1. Reading
                // TriggerState.Value throws when the state is null.
                if (model_Trigger.CarCode == CarCode && model_Trigger.TriggerState.Value == 1)
                {
                    flag = true;
                }
                else
                {
                    //非第一车牌后识，且在一个长期账户下处理
                    tc_userinfo userinfo_Model = bll_user.GetModelByCarCode(CarCode);
                    // This is the indirect match. The read plate belongs to a user whose account
                    // CarCode equals the plate stored on the trigger record, so another plate of
                    // the same account was read after the card.
                    if (userinfo_Model != null && userinfo_Model.CarCode == model_Trigger.CarCode && model_Trigger.TriggerState.Value == 1)
                    {
                        flag = true;
                        LogFile.WriteLogMessage("长期车车牌和卡：卡片先触发，默认绑定第一车牌：" + model_Trigger.CarCode + ";当前车牌：" + CarCode + "为同一长期账户下，确认匹配");
                    }
                }

                if (flag)
                {
                    // Deleting the matched record means one card swipe lets through only one plate
                    // read.
                    bll_Trigger.Delete(model_Trigger.Id);
                }
                else
                {
                    LogFile.WriteLogMessage("长期车车牌和卡模式，不存在对应车牌的刷卡触发记录,等待卡片处理，当前车牌：" + CarCode);
                }
            }
            else
            {
                LogFile.WriteLogMessage("长期车车牌和卡模式，不存在刷卡触发记录,等待卡片处理，当前车牌：" + CarCode);
            }


            return flag;
        }

        #region 界面交互通用方法
        /// <summary>
        /// 【入库】绑定无牌车进场场内记录列表
        /// </summary>
        /// <param name="CarCode">车牌</param>
        /// <param name="InTime">进场时间</param>
        /// <param name="ChannelID">通道编号</param>
        /// <param name="modelList">场内记录列表集合</param>
        public void Bind_InNoCarCodeList(string CarCode, DateTime InTime, int ChannelID, out List<tc_usercrdtm> modelList)
        {
            // The out parameter must be assigned on every path, so it is null when no handler is
            // attached.
            if (Bind_InNoCarCodeListEvent != null)
                Bind_InNoCarCodeListEvent(CarCode, InTime, ChannelID, out modelList);
            else
                modelList = null;
        }
        /// <summary>
        /// 【入口】语音提示及主界面信息显示委托声明
        /// </summary>
        /// <param name="CarCode">车牌号码</param>
        /// <param name="EventDt">触发时间</param>
        /// <param name="InOrOut">进出场状态0：进场；1：出场</param>
        /// <param name="ChannelID">通道编号</param>
        /// <param name="cameraResult">接收识别结果</param>
        public void Bind_InOutList(string CarCode, DateTime EventDt, int InOrOut, int ChannelID, CameraResult cameraResult)
        {
            // Like the other forwarders below, this does nothing when no handler is attached.
            if (Bind_InOutListEvent != null)
                Bind_InOutListEvent(CarCode, EventDt, InOrOut, ChannelID, cameraResult);
        }

        /// <summary>
        /// 警告提醒
        /// </summary>
        /// <param name="system">系统名</param>
        /// <param name="message">描述信息</param>
        public void AlertIn(string system,string message)
        {
            // Judge_TriggerRecord uses this for its suppression messages. Nothing is shown or
            // logged when no handler is attached.
            if (AlertInEvent != null)
                AlertInEvent(system,message);
        }
        /// <summary>
        /// 警告提醒
        /// </summary>
        /// <param name="system">系统名</param>
        /// <param name="message">描述信息</param>
        public void AlertOut(string system, string message)
        {
            if (AlertOutEvent != null)
                AlertOutEvent(system, message);
        }
        /// <summary>
        /// 警告提醒
        /// </summary>
        /// <param name="system">系统名</param>
        /// <param name="message">描述信息</param>
        public void AlertWarn(string system, string message)
        {
            if (AlertWarnEvent != null)
                AlertWarnEvent(system, message);
        }
        /// <summary>
        /// 【入口】绑定无牌车进场待缴费列表
        /// </summary>
        /// <param name="List_tempCarWaitInfo"></param>
        public void BindDridControlTempWaitInRecord(List<InData> List_tempCarWaitInfo)
        {
            if (BindDridControlTempWaitInRecordEvent != null)
                BindDridControlTempWaitInRecordEvent(List_tempCarWaitInfo);
        }
        /// <summary>
        /// 【出场】界面显示车牌
        /// </summary>
        /// <param name="pateno"></param>
        public void BindtxtCheckCarCode(string pateno)
        {
            if (BindtxtCheckCarCodeEvent != null)
                BindtxtCheckCarCodeEvent(pateno);
        }
        /// <summary>
        /// 【出场】界面显示客户信息
        /// </summary>
        /// <param name="outUserinfo">出场返回车辆参数</param>
        public void ShowOutUserinfo(OutUserinfo outUserinfo)
        {
            if (ShowOutUserinfoEvent != null)
                ShowOutUserinfoEvent(outUserinfo);
        }
        /// <summary>
        /// 【出场】用户选择进场记录委托声明【主线程调用】
        /// </summary>
        /// <param name="modelList">场内记录集合</param>
        public void ShowInRecordList(OutUserinfo outUserinfo, List<tc_usercrdtm_in> modelList)
        {
            if (ShowInRecordListEvent != null)
            {
                ShowInRecordListEvent(outUserinfo, modelList);
            }
        }
        /// <summary>
        /// 【出场】无场内记录
        /// </summary>
        /// <param name="outUserinfo"></param>
        public void AlterNoInRecord(OutUserinfo outUserinfo)
        {
            if (AlterNoInRecordEvent != null)
            {
                AlterNoInRecordEvent(outUserinfo);
            }
        }
        /// <summary>
        /// 【出场】内部优惠提醒  如停车内网|停车内网可抵扣金额￥余额￥应缴金额
        /// </summary>
        /// <param name="outUserinfo"></param>
        public void InnerChargedAler(OutUserinfo outUserinfo)
        {
            if (InnerChargedAlerEvent != null)
                InnerChargedAlerEvent(outUserinfo);
        }
        /// <summary>
        /// 【出场】缴费并放行提醒
        /// </summary>
        /// <param name="outUserinfo"></param>
        public void ChargeReleaseAler(OutUserinfo outUserinfo)
        {
            if (ChargeReleaseAlerEvent != null)
                ChargeReleaseAlerEvent(outUserinfo);
        }
        /// <summary>
        /// 票箱费用提醒
        /// </summary>
        /// <param name="outUserinfo">费用明细</param>
        /// <param name="ledNewDate">票箱led</param>
        public void ShowMoneyByTicket(OutUserinfo outUserinfo, SendLedDate ledNewDate)
        {
            try
            {
                // Handler exceptions are caught and logged here. In the other event forwarders
                // they reach the caller.
                if (ShowMoneyByTicketEvent != null)
                    ShowMoneyByTicketEvent(outUserinfo, ledNewDate);
            }catch(Exception ex)
            {
                LogFile.WriteLogMessage("票箱费用提醒,异常"+ex.ToString());
            }
        }
        /// <summary>
        /// 【出场】无牌车出场提醒
        /// </summary>
        /// <param name="outUserinfo"></param>
        public void NullCarCodeAler(OutUserinfo outUserinfo)
        {
            if (NullCarCodeAlerEvent != null)
                NullCarCodeAlerEvent(outUserinfo);
        }
        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="outUserinfo"></param>
        public void CancelCortol(OutUserinfo outUserinfo = null)
        {
            // The event is raised first. When a vehicle is given, its cached exit-record list is
            // then removed with direction 1.
            if (CancelCortolEvent != null)
                CancelCortolEvent(outUserinfo);

            if (outUserinfo != null)
            {
           
                ClearUsercrdtmListCache(1, outUserinfo.NewCarCode, outUserinfo.CurrentTime, outUserinfo.Result);
            }
        }

        /// <summary>
        /// 电子票支付失败确认
        /// </summary>
        /// <param name="outUserinfo"></param>
        /// <param name="result"></param>
        public bool ElectronicPayFailSure(OutUserinfo outUserinfo, string result)
        {
            // Without an interface, the payment-failure confirmation answers false.
            if (Process_CameraInterface != null)
                return Process_CameraInterface.ElectronicPayFailSure(outUserinfo, result);
            return false;
        }
        /// <summary>
        /// 自动开闸确认
        /// </summary>
        /// <param name="outUserinfo"></param>
        /// <returns></returns>
        public bool AutoOpenSure(OutUserinfo outUserinfo)
        {
            // Without an interface, automatic opening is confirmed with true.
            if (Process_CameraInterface != null)
                return Process_CameraInterface.AutoOpenSure(outUserinfo);
            return true;
        }
        /// <summary>
        /// 显示多场内记录
        /// </summary>
        /// <param name="ListCrdtm_In"></param>
        /// <returns></returns>
        public bool ShowLongUserCrdtm_In(List<tc_usercrdtm_in> ListCrdtm_In)
        {
            // Without an interface, the answer falls back to ConfigInfo.IsTempUserIn.
            if (Process_CameraInterface != null)
                return Process_CameraInterface.ShowLongUserCrdtm_In(ListCrdtm_In);
            else
                return ConfigInfo.IsTempUserIn;
        }
        /// <summary>
        /// 【出场】获取优惠卷名称
        /// </summary>
        /// <param name="outUserinfo"></param>
        public void GetReductionName(OutUserinfo outUserinfo)
        {
            if (Process_CameraInterface != null)
                Process_CameraInterface.GetReductionName(outUserinfo);
        }

        /// <summary>
        /// 【入场】显示当前进场车辆抓拍图片并加入图片广告
        /// </summary>
        /// <param name="outUserinfo"></param>
        public void ShowCrdtmInImage(OutUserinfo outUserinfo)
        {
            if (ShowCrdtmInImageEvent != null)
                ShowCrdtmInImageEvent(outUserinfo);
        }

        /// <summary>
        /// 等待无密图片
        /// </summary>
        public void WaitOneNonSecretResult(int flag, int milliseconds)
        {
            if (Process_CameraInterface != null)
                Process_CameraInterface.WaitOneNonSecretResult(flag, milliseconds);
        }

        /// <summary>
        /// 异步委托
        /// </summary>
        /// <param name="act"></param>
        /// <param name="o"></param>
        public void BeginAction(Action<object> act, object o)
        {
            // A subscriber receives both the action and its argument and decides how to run them.
            if (BeginActionEvent != null)
            {
                BeginActionEvent(act, o);
            }
            else
            {
                // Without a subscriber, the action runs synchronously on the calling thread and
                // receives null as its argument.
                act(null);
            }
        }
        #endregion

        /// <summary>
        /// 查找等待长期用户进场的某个数据对象
        /// </summary>
        /// <param name="CarCode">车牌</param>
        /// <param name="InTime">触发的时间</param>
        /// <returns></returns>
        public static InData GetCarWaitInfo(string CarCode, DateTime InTime)
        {
            // The static wait list returns the first entry whose plate matches and whose
            // CurrentTime falls on the same calendar day as InTime; the time of day is ignored.
            // For example, 08:00 and 23:59 on one day match. The result is null for a null or
            // empty list or when nothing matches.
            if (List_tempCarWaitInfo != null && List_tempCarWaitInfo.Count != 0)
            {
                foreach (InData model in List_tempCarWaitInfo)
                {
                    if (model.NewCarCode == CarCode && model.CurrentTime.ToString("yyyy-MM-dd") == InTime.ToString("yyyy-MM-dd"))
                        return model;
                }
            }
            return null;
        }

        /// <summary>
        /// 【报文】发送允许取卡命令
        /// </summary>
        /// <param name="model_station">入口</param>
        /// <param name="NewCarCode">车牌</param>
        /// <param name="inOrOut">出入0进1</param>
        public void Send_GetCardInterval(pb_station model_station, string NewCarCode,int inOrOut)
        {
            //根据设定的允许取卡时延发送
            send_TicketBoxTcpService.Send_GetCardInterval(model_station, ConfigInfo.GetCardInterval);
            //调音 请取条码
            if (inOrOut == 0)
            {
                // At entry lanes, each further ticket box request waits 100 ms. The voice request
                // goes first, then the two LED lines.
                System.Threading.Thread.Sleep(100);
                send_TicketBoxTcpService.TicketBoxVoice_SendServiceRequest(model_station.StationType, model_station.StationNo, 0, "JFHCC");
                //未识别-请取条码
                System.Threading.Thread.Sleep(100);
                send_TicketBoxTcpService.TicketBoxLed_SendServiceRequest(model_station.StationType, model_station.StationNo, "0", "01006403EA60", " 未识别 ", "02006403EA60", "请取条码");
            }
            else
            {
                System.Threading.Thread.Sleep(100);
                // At exit lanes, station type, station number, a label and the plate are joined
                // with '@'. For example, type 2, number 5 and plate ABC123 give "2@5@车牌号码@ABC123".
                // It is sent on a background thread, so the caller does not wait and the thread
                // does not keep the process alive.
                string CarCodeString = model_station.StationType + "@" + model_station.StationNo + "@车牌号码@" + NewCarCode;
                Thread thtime = new Thread(send_TicketBoxTcpService.Send_TicketLedCarCode) { IsBackground = true };
                thtime.Start(CarCodeString);
            }
        }

        /// <summary>
        /// 【报文】发送车位已满发布语音及led
        /// </summary>
        /// <param name="model_station"></param>
        public void Send_ParkingFull(pb_station model_station)
        {
            // The voice request goes first, then a 100 ms pause, then the LED lines.
            send_TicketBoxTcpService.TicketBoxVoice_SendServiceRequest(model_station.StationType, model_station.StationNo, 0, "cwym");
            System.Threading.Thread.Sleep(100);
            send_TicketBoxTcpService.TicketBoxLed_SendServiceRequest(model_station.StationType, model_station.StationNo, "0", "010064032710", "车位已满", "020064032710", "");
        }

        /// <summary>
        /// 清除出场记录中的缓存数据usercrdtm_ListModelCache
        /// </summary>
        /// <param name="inOrOut">出入0进1</param>
        /// <param name="newCarCode">车辆</param>
        /// <param name="currentTime">触发时间</param>
        /// <param name="result">识别结果</param>
        public void ClearUsercrdtmListCache(int inOrOut, string newCarCode, DateTime currentTime, CameraResult result)
        {
            string key_CarCode = string.Empty;
            DateTime key_TimeStamp = DateTime.Now;
            //检查当前出场记录是否存在当前出场车牌的出场记录
            if (result!=null)
            {
                // When a result is given, its plate and EventDt form the key and the other
                // arguments are ignored. Otherwise newCarCode and currentTime are used for either
                // direction.
                key_CarCode = result.pateno;
                key_TimeStamp = result.EventDt;
            }
            else if (inOrOut == 1)
            {
                key_CarCode = newCarCode;
                key_TimeStamp = currentTime;
            }
            else
            {
                key_CarCode = newCarCode;
                key_TimeStamp = currentTime;
            }

            // The key is the plate, "&" and the timestamp in DateTime's default string form, for
            // example "ABC123&" followed by the time text. A key that is not present is left
            // alone, and the remaining count is logged either way.
            if (TableDataCache.AllUsercrdtmList.ContainsKey(key_CarCode + "&" + key_TimeStamp))
            {
                TableDataCache.AllUsercrdtmList.TryRemove(key_CarCode + "&" + key_TimeStamp,out List<tc_usercrdtm> _usercrdtm_ListModelCache);
            }

            //计算剩余数量
            LogFile.WriteLogMessage("TableDataCache.AllUsercrdtmList缓存个数：" + TableDataCache.AllUsercrdtmList.Count);
        }

        /// <summary>
        /// 检查当前工作相机与当前取流通道是否是相同模式||*模式是否一样
        /// </summary>
        /// <param name="channelID"></param>
        /// <returns></returns>
        public bool CheckCameraMode(int channelID)
        {
            // Returns true when the client-instanced flag equals IsPeopleOnduty for the channel.
            return isInstancedByClient == IsPeopleOnduty(channelID);
        }
        /// <summary>
        /// 通道对应的相机是否人值守（cameraType = 1）
        /// </summary>
        /// <param name="channelID"></param>
        /// <returns></returns>
        public static bool IsPeopleOnduty(int channelID)
        {
            // The default is true. It becomes false only when DicDoubleCamera holds the channel
            // and that entry's modelCamera1 has CameraType 1. An unknown channel or an exception
            // leaves it true.
            var ret = true;
            try
            {
                if (DicDoubleCamera.ContainsKey(channelID))
                {
                    ret = DicDoubleCamera[channelID].modelCamera1.CameraType != 1;
                }
            }catch(Exception ex)
            {
                LogFile.WriteLogMessage("判断是否有人值守异常"+ex.ToString());
            }

            return ret;
        }
        /// <summary>
        /// 返回该相机的双目包含信息
        /// </summary>
        /// <returns></returns>
        public DoubleCamera GetDoubleCameraByIp(string CameraIp)
        {
            // Returns the first entry whose HasCameraByIp matches, in dictionary enumeration
            // order. It returns null when the dictionary is null or nothing matches.
            DoubleCamera doubleCamera = null;
            if (DicDoubleCamera != null)
            {
                foreach (var item in DicDoubleCamera)
                {
                    if (item.Value.HasCameraByIp(CameraIp))
                    {
                        doubleCamera = item.Value;
                        break;
                    }
                }
            }
            return doubleCamera;
        }

        /// <summary>
        /// 检查地感状态
        /// </summary>
        /// <param name="channelID"></param>
        /// <returns></returns>
        public bool CheckIOStatus(int channelID, int cameraID,int cameraBrandType)
        {
            bool flag = false;
            try
            {
                // Any station on the channel returns true without asking the camera. Otherwise the
                // camera overload decides, and an exception gives false.
                List<pb_station> list = TableDataCache.AllStationInfoList.FindAll(b => b.ChannelID == channelID);
                if (list != null && list.Count > 0)
                {
                    return true;
                }
                else
                {
                    flag = CheckIOStatus(cameraID, cameraBrandType);
                }
            }
            catch (Exception ea)
            {
                LogFile.WriteErrorLogMessage("检查地感状态异常" + ea.ToString());
            }

            return flag;
        }

        public bool CheckIOStatus(int cameraID, int cameraBrandType)
        {
            // As written, this returns true for every camera, so the channel check above fails
            // only through an exception.
            return true;
        }
        /// <summary>
        /// 触发无配置入口抬杆到一次识车以内是否有车牌记录已识别
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool TriggerCarCodeIn(ACS_Parking.Commons.CommonData.TriggerCarCodeInData data)
        {
            // True means entry processing ran, not that the gate opens. The gate decision is
            // returned in data.isNeedOpenGate.
            try
            {
                //场内流水号
                var serial = data.serial;
                //车牌
                var carCode = data.carCode;
                //通道编号
                var channelID = data.channelID;
                var inTime = data.inTime;
                LogFile.WriteLogMessage(string.Format("开始处理在其他条件触发下进场开闸,serial={0};carCode={1};channelID={2};currentTime={3}", serial, carCode, channelID, inTime));

                //通道ID 取关联相机的信息
                view_camerabychannel model_Camerabychannel = TableDataCache.AllModelCameraList.Find(b => b.ChannelID ==channelID);
                // Each precondition below logs and returns false: a camera linked to the channel,
                // an entry lane, and the loop-status check.
                if (model_Camerabychannel == null)
                {
                    LogFile.WriteLogMessage("未找到通道id:" + channelID + "的关联相机");
                    return false;
                }

                if (model_Camerabychannel.InOrOut != 0)
                {
                    LogFile.WriteLogMessage("通道id:" + channelID + "竟然不是进口的！！！");
                    return false;
                }


                if (!CheckIOStatus(model_Camerabychannel.ChannelID, model_Camerabychannel.CameraID, model_Camerabychannel.CameraBrandType))
                {
                    LogFile.WriteLogMessage("通道id:" + channelID + "地感没被压住！！！");
                    return false;
                }
                ACS_Parking.BLL.tc_cartriggerrecords bll_cartrigger=new ACS_Parking.BLL.tc_cartriggerrecords();
                // The channel's latest plate-trigger record is fetched with state argument 0. Its
                // display plate must be "无车牌", so this path admits only no-plate vehicles.
                var model_cartrigger = bll_cartrigger.GetModelByChannelID(channelID, 0);
                if (model_cartrigger == null)
                {
                    LogFile.WriteLogMessage("未找到通道id:" + channelID + "的车牌触发记录");
                    return false;
                }
                if (ACS_Parking.Commons.CommonBusiness.OperateDataClass.GetDisPlayCarCode(model_cartrigger.CarCode) != "无车牌")
                {
                    LogFile.WriteLogMessage("通道id:" + channelID + "当前车牌识别结果为：" + model_cartrigger.CarCode + ",不是无车牌,不允许进场");
                    return false;
                }

                tc_cartriggerrecords_ExtendJsonObject carTriggerRecordsExtendJson = model_cartrigger.GetExtendJsonObject();
                // The image path is split at its last backslash. For example, "D:\img\a.jpg" gives
                // FilePath "D:\img\" and imgName "a.jpg". An index of 0 or -1 leaves both empty.
                var pathIndex = model_cartrigger.CarImage.LastIndexOf("\\");
                // pateno comes from data.carCode, not from the trigger record, and EventDt is the
                // given inTime. ParkingLotID.Value throws when the lot is null, which the catch
                // turns into false. CarType falls back to 1 when the extension data or its type is
                // missing.
                CameraResult cameraResult = new CameraResult()
                {
                    cameraID = model_Camerabychannel.CameraID.ToString(),
                    cameraip = model_Camerabychannel.CameraIP,
                    channelid = model_Camerabychannel.ChannelID,//栏杆编号  1:进口;2:出口
                    Direction = model_Camerabychannel.InOrOut,//进出场状态0：进场；1：出场
                    pateno = data.carCode, //车牌号码（无牌车或者未识别为ff）
                    imagePath = model_cartrigger.CarImage,//全路径
                    EventDt = inTime,//识车事件
                    FilePath = pathIndex > 0 ? model_cartrigger.CarImage.Substring(0, pathIndex + 1) : "",
                    imgName = pathIndex > 0 ? model_cartrigger.CarImage.Substring(pathIndex + 1, model_cartrigger.CarImage.Length - pathIndex - 1) : "",
                    CameraBrand = model_Camerabychannel.CameraBrandType == 1 ? 'D' : 'B',//相机厂商             
                    ParkingLotID = model_Camerabychannel.ParkingLotID.Value,//停车场ID
                    CarBrand = carTriggerRecordsExtendJson != null ? carTriggerRecordsExtendJson.CarBrand : "",//车辆品牌名称
                    FeaturesCode = carTriggerRecordsExtendJson != null ? carTriggerRecordsExtendJson.FeaturesCode : "",//车辆品牌编码  
                    Plate_Color = carTriggerRecordsExtendJson != null ? carTriggerRecordsExtendJson.Plate_Color : ""  ,//车牌颜色
                    CarColor = carTriggerRecordsExtendJson != null ? carTriggerRecordsExtendJson.Vehicle_Color : "", //车身颜色
                    CarType = (carTriggerRecordsExtendJson == null || carTriggerRecordsExtendJson.Vehicle_Type == null) ? 1 : Convert.ToInt32(carTriggerRecordsExtendJson.Vehicle_Type),
                    Reliability = carTriggerRecordsExtendJson != null ? carTriggerRecordsExtendJson.Reliability : ""
                };

                // InData初始化
                var currInData = new InData(carCode, serial, inTime, cameraResult, model_Camerabychannel, ConfigInfo.GetGUID());

                // Process_InRecord sets IsAllowIn, and the next line reads it back as the gate
                // decision.
                Process_InRecord(currInData);

                // The caller opens the gate only from this flag; the return value reports only
                // that processing ran.
                data.isNeedOpenGate = currInData.IsAllowIn;

                return true;
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("无牌车在某种触发下进场开闸异常" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 触发无配置出口抬杆--处理触发缴费出场开闸
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool TriggerCarCodeOut(ACS_Parking.Commons.CommonData.TriggerCarCodeOutData data)
        {
            // As on the entry side, a true return means processing ran, and the gate decision
            // comes back through data.isNeedOpenGate.
            try
            {
                var modeltc_usercrdtm_in = data.modeltc_usercrdtm_in;
                var triggerCarCode = data.triggerCarCode;
                var carCode = modeltc_usercrdtm_in.CarCode;
                var channelID = data.channelID;

                //通道ID 取关联相机的信息
                view_camerabychannel model_Camerabychannel = TableDataCache.AllModelCameraList.Find(b => b.ChannelID == channelID);
                if (model_Camerabychannel == null)
                {
                    LogFile.WriteLogMessage("车牌号：" + carCode + ",未找到场内或通道信息，触发缴费后不能自动放行。");
                    return false;
                }

                // Only channels whose camera has CameraType 1 are handled here.
                if (model_Camerabychannel.CameraType != 1)
                {
                    LogFile.WriteLogMessage("触发缴费出场开闸:非无人值守相机不处理");
                    return false;
                }

                if (!CheckIOStatus(model_Camerabychannel.ChannelID, model_Camerabychannel.CameraID, model_Camerabychannel.CameraBrandType))
                {
                    LogFile.WriteLogMessage("车牌号：" + carCode + ",未压地感，触发缴费后不能自动放行。");
                    return false;
                }

                //通过通道找对应的车牌触发记录
                var model_cartrigger = bll_Trigger.GetModelByChannelID(channelID, 0);
                // The channel's latest trigger record must carry exactly triggerCarCode. Otherwise
                // there is no automatic release.
                if (model_cartrigger == null || model_cartrigger.CarCode != triggerCarCode)
                {
                    LogFile.WriteLogMessage("车牌号：" + carCode + ",未找对应的出场触发记录，触发缴费后不能自动放行。");
                    return false;
                }

                tc_cartriggerrecords_ExtendJsonObject carTriggerRecordsExtendJson = model_cartrigger.GetExtendJsonObject();
                var pathIndex = model_cartrigger.CarImage.LastIndexOf("\\");
                // EventDt comes from TriggerDate, and the cast throws when it is null, which the
                // catch turns into false. The path split and the fallbacks follow the same rules
                // as in TriggerCarCodeIn.
                CameraResult result = new CameraResult()
                {
                    cameraID = model_Camerabychannel.CameraID.ToString(),
                    cameraip = model_Camerabychannel.CameraIP,
                    channelid = model_Camerabychannel.ChannelID,//栏杆编号  1:进口;2:出口
                    Direction = model_Camerabychannel.InOrOut,//进出场状态0：进场；1：出场
                    pateno = model_cartrigger.CarCode, //车牌号码（无牌车或者未识别为ff）
                    imagePath = model_cartrigger.CarImage,//全路径
                    EventDt = (DateTime)model_cartrigger.TriggerDate,//识车事件
                    FilePath = pathIndex > 0 ? model_cartrigger.CarImage.Substring(0, pathIndex + 1) : "",
                    imgName = pathIndex > 0 ? model_cartrigger.CarImage.Substring(pathIndex + 1, model_cartrigger.CarImage.Length - pathIndex - 1) : "",
                    CameraBrand = model_Camerabychannel.CameraBrandType == 1 ? 'D' : 'B',//相机厂商             
                    ParkingLotID = model_Camerabychannel.ParkingLotID.Value,//停车场ID
                    CarBrand = carTriggerRecordsExtendJson != null ? carTriggerRecordsExtendJson.CarBrand : "",//车辆品牌名称
                    FeaturesCode = carTriggerRecordsExtendJson != null ? carTriggerRecordsExtendJson.FeaturesCode : "",//车辆品牌编码  
                    Plate_Color = carTriggerRecordsExtendJson != null ? carTriggerRecordsExtendJson.Plate_Color : "",//车牌颜色
                    CarColor = carTriggerRecordsExtendJson != null ? carTriggerRecordsExtendJson.Vehicle_Color : "", //车身颜色
                    CarType = (carTriggerRecordsExtendJson == null || carTriggerRecordsExtendJson.Vehicle_Type == null) ? 1 : Convert.ToInt32(carTriggerRecordsExtendJson.Vehicle_Type),
                    Reliability = carTriggerRecordsExtendJson != null ? carTriggerRecordsExtendJson.Reliability : "",
                };

                // The in-lot plate and entry time are written to the trigger record and saved
                // before exit processing. The update stays stored even if the processing that
                // follows throws.
                model_cartrigger.CarCodeIn = modeltc_usercrdtm_in.CarCode;
                model_cartrigger.InTime = modeltc_usercrdtm_in.Crdtm;
                bll_Trigger.Update(model_cartrigger);

                OutUserinfo new_outUserinfo = new OutUserinfo(modeltc_usercrdtm_in, (DateTime)model_cartrigger.TriggerDate, result, model_Camerabychannel);
                // IsSendJQRX is set for every mode except aloneTrigger. IsSendJQRXChange is set
                // only for triggerChangeCarCode.
                new_outUserinfo.IsSendJQRX = data.triggerCarCodeOutMode != ACS_Parking.Commons.CommonData.TriggerCarCodeOutData.TriggerCarCodeOutMode.aloneTrigger;
                new_outUserinfo.IsSendJQRXChange = data.triggerCarCodeOutMode == ACS_Parking.Commons.CommonData.TriggerCarCodeOutData.TriggerCarCodeOutMode.triggerChangeCarCode;
                //已有场内记录-触发-缴费
                ProcessOutWithInRecord(new_outUserinfo);

                // ProcessOutWithInRecord decides IsAutoOpen, and that value becomes the gate
                // decision for the caller.
                data.isNeedOpenGate = new_outUserinfo.IsAutoOpen;

                return true;
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("处理触发缴费出场开闸异常！" + ex.ToString());
                return false;
            }
        }
    }
}
