/*
 * Decides whether a camera-triggered vehicle may enter and records the entry once it is let in.
 * JugdeMainIsIn handles the main entrance and JugdeAuxiliaryIsIn the inner field. Each runs an
 * ordered chain of checks over one InData object and returns false at the first one that refuses.
 * Before returning, the refusing check writes triggerCarCodeInType, ledMsg, Remark and
 * IsChannleControl on that object for the caller to use. Some checks also rewrite IsLongUser and
 * ChargeRuleID. ProcessMainInData then saves the entry records from the final values and sends
 * them to external services, and ShowInList refreshes the on-screen entry lists.
 */
using ACS_Parking.Commons;
using ACS_Parking.Commons.CommonInterface;
using ACS_Parking.Model;
using ACS_SocketLib;
using System;
using System.Collections.Generic;
using System.Threading;
using Util;
using PakingVideo_ParkingCharge;
using System.Drawing.Imaging;
using ACS_Parking.Commons.VideoRecognition;
using Parking_UploadDataToYouCaiService;
using SuTongETCLib;
using CommonData = ACS_Parking.Commons.CommonData;

namespace Rennemex.Parking.Process_Trigger
{
    /// <summary>
    /// 摄像机触发的入场处理流程
    /// </summary>
    public partial class Process_Camera : ICoreControl
    {
        /// <summary>
        /// Runs the main-entrance checks in a fixed order: blacklist, full lot or waiting queue,
        /// temporary-user ban, expired long user, long user already inside, no-plate ban, repeat
        /// entry, external interface, charge-rule swap, and channel control. The first refusal
        /// returns false. A true result means every check passed, and ChargeRuleID may have been
        /// replaced along the way.
        /// </summary>
        private bool JugdeMainIsIn(InData inData)
        {
            LogFile.WriteLogMessage(inData.NewCarCode + "【进场】开始进场条件判断....");
            LogFile.WriteLogMessage("【进场】开始判断车辆是否黑名单");
            string reason = string.Empty;
            // The reason text from the blacklist lookup is appended to the operator alert so the
            // popup shows why the plate is blocked.
            bool isBlack = GateClass.IsBlackCarCode(inData.NewCarCode, out reason);
            LogFile.WriteLogMessage("【进场】结束判断车辆是否黑名单");
            if (isBlack)
            {
                inData.ledMsg = ConfigInfo.BlackCarcodeAlter;
                AlertIn("信息提示", ConfigInfo.BlackCarcodeAlter + "," + reason);
                inData.triggerCarCodeInType = CommonData.TriggerCarCodeInType.BlackCarCode;
                inData.Remark = "黑名单不允许进场";
                inData.IsChannleControl = true;
                LogFile.WriteLogMessage("【进场】黑名单不允许进场:" + reason);

                // Each blocked attempt is written to the blacklist-records table with the plate,
                // event time, channel and current operator, so refused entries leave a trace even
                // though no entry record is created.
                ACS_Parking.BLL.tc_usercarcodeblackrecords bll_tc_usercarcodeblackrecords = new ACS_Parking.BLL.tc_usercarcodeblackrecords();
                bll_tc_usercarcodeblackrecords.Add(inData.NewCarCode, inData.CurrentTime, inData.ChannelID, DateTime.Now, OperatorInfo.Model_operator.OperatorID);

                return false;
            }

            // A charge rule found with IsFixed set skips the whole full-lot and waiting-queue
            // block. A rule that is missing from the cache is handled the same way as a non-fixed
            // rule.
            tc_chargerule tcchargerule = TableDataCache.AllChargeruleList.Find(t => t.ChargeRuleID == inData.ChargeRuleID);
            if (tcchargerule == null || tcchargerule.IsFixed == false)
            {
                bool IsExectFullCome = false;
                // The full-lot check runs only when IsFullComeIn is off. With it on, a full lot
                // never blocks entry here, although an existing waiting entry can still block it
                // below.
                if (!ConfigInfo.IsFullComeIn)
                {
                    //判断车位是否已满
                    if (GateClass.Judge_ParkingFull(inData.ChargeRuleID, TableDataCache.AllChargeruleList, inData.ParkingLotInfo, false))
                    {
                        inData.ledMsg = ConfigInfo.FullComeInAlter;
                        AlertIn("信息提示", ConfigInfo.FullComeInAlter);

                        if (ConfigInfo.IsCarInRecord)
                        {
                            AbstractDevice.DXPlaySound("车位已满R.wav", 1000);
                        }

                        IsExectFullCome = true;
                        LogFile.WriteLogMessage("【进场】车位已满不允许进场");
                    }
                }

                // With auto-entry enabled, any waiting entry already queued for this channel makes
                // this vehicle wait too, even when the lot is not full. This keeps a later car
                // from passing one that is already waiting.
                if (ConfigInfo.IsAutoComeIn && !IsExectFullCome)
                {
                    List<tc_tempcarwaitinfo> tempwaitlist = null;
                    if (TableDataCache.AllTempcarwaitinfoList != null)
                    {
                        tempwaitlist = TableDataCache.AllTempcarwaitinfoList.FindAll(t => t.ChannelID == inData.ChannelID);
                        if (tempwaitlist != null && tempwaitlist.Count != 0)
                        {
                            IsExectFullCome = true;
                        }
                    }
                }

                if (IsExectFullCome)
                {
                    // A vehicle without a plate is refused but never queued, because a waiting
                    // entry needs a plate to release it later.
                    if (ConfigInfo.IsAutoComeIn && inData.NewCarCode != "无车牌")
                    {
                        //待放行车辆添加到待放行表
                        tc_tempcarwaitinfo model = bll_tempcarwaitinfo.GetModelByChannelID(inData.ChannelID);
                        // Each channel holds at most one waiting row. The existing row is
                        // overwritten with this plate and time, and GetDt is reset to null so the
                        // row reads as not yet released.
                        if (model == null)
                        {
                            tc_tempcarwaitinfo model1 = new tc_tempcarwaitinfo();
                            model1.CarCode = inData.NewCarCode;
                            model1.EventDt = inData.CurrentTime;
                            model1.ChannelID = inData.ChannelID;
                            model1.ParkingLotID = inData.ParkingLotInfoID;
                            bll_tempcarwaitinfo.Add(model1);
                        }
                        else
                        {
                            model.CarCode = inData.NewCarCode;
                            model.EventDt = inData.CurrentTime;
                            model.ChannelID = inData.ChannelID;
                            model.GetDt = null;
                            model.ParkingLotID = inData.ParkingLotInfoID;
                            bll_tempcarwaitinfo.UpdateByChannelID(model);
                        }

                        // The waiting-list cache has to be refreshed after the write. When online,
                        // a background thread asks the service to reload the table named
                        // "tc_tempcarwaitinfo". Otherwise the cache is reloaded locally on this
                        // thread.
                        if (ConfigInfo.IsOnline)
                        {
                            ACS_SocketLib.Send_ServiceMessage send = new Send_ServiceMessage();
                            Thread threadSendMsg = new Thread(new ParameterizedThreadStart(send.UpdateTableCacle)) { IsBackground = true };

                            threadSendMsg.Start("tc_tempcarwaitinfo");
                        }
                        else
                        {
                            TableDataCache.GetAllTempcarwaitinfoList();
                        }
                    }

                    // The same FullComeIn type and remark are set whether the lot is actually full
                    // or the vehicle was only queued behind another waiting entry.
                    inData.triggerCarCodeInType = CommonData.TriggerCarCodeInType.FullComeIn;

                    inData.Remark = "车位已满不允许进场";
                    return false;
                }
            }

            bool IsPassableV = false;
            LogFile.WriteLogMessage("【进场】开始判断车辆是否白名单");
            // The result of GetCarType is used only to decide whether the temporary-user ban below
            // can be bypassed.
            int carType = GateClass.GetCarType(inData.NewCarCode);

            LogFile.WriteLogMessage("【进场】结束判断车辆是否白名单");

            //白名单车牌
            if (carType == 6 || carType == 7 || carType == 8 || carType == 9)
            {
                IsPassableV = true;
            }
            // A vehicle is refused here only when all three hold: it is not a long user, temporary
            // users are not allowed in, and its car type is not one of 6 to 9.
            if (!inData.IsLongUser && !ConfigInfo.IsTempUserIn && !IsPassableV)
            {
                inData.ledMsg = ConfigInfo.TempUserInAlter;
                AlertIn("信息提示", ConfigInfo.TempUserInAlter);
                inData.triggerCarCodeInType = CommonData.TriggerCarCodeInType.TempUser;
                inData.Remark = inData.NewCarCode + "临时车辆，不允许进场！";
                LogFile.WriteLogMessage("【进场】" + inData.NewCarCode + "临时车辆，不允许进场！");

                return false;
            }

            //长期用户有效期判断
            if (ConfigInfo.LongUserExpiredComeIn == false && inData.IsLongUser == true)
            {
                // In this code a true IsValidity is the expired case. It refuses entry only when
                // LongUserExpiredComeIn is off.
                if (inData.IsValidity == true)
                {
                    inData.ledMsg = ConfigInfo.LongUserExpiredAlter;
                    AlertIn("信息提示", ConfigInfo.LongUserExpiredAlter);
                    inData.triggerCarCodeInType = CommonData.TriggerCarCodeInType.ExpiredUser;
                    inData.Remark = inData.NewCarCode + "超过有效期，无法进场！";
                    LogFile.WriteLogMessage("【进场】长期车辆：" + inData.NewCarCode + "超过有效期，不允许进场");
                    return false;
                }
            }

            List<tc_usercrdtm_in> User_InList = null;
            // This can change IsLongUser to false and switch ChargeRuleID to the channel's rule,
            // so all later checks treat the vehicle as temporary. That change stands even when no
            // alert is raised.
            inData.IsLongUserToTemp = JudeLongUerInTempUserCharge(inData, out User_InList);
            if (inData.IsLongUserToTemp && User_InList != null && User_InList.Count > 0 && ConfigInfo.IsLongUserCarCodeAlter)
            {
                inData.triggerCarCodeInType = CommonData.TriggerCarCodeInType.InnerCarCode;
                // The prompt is shown only when this instance runs on the client. On other
                // instances the vehicle continues down the chain as a temporary vehicle.
                if (isInstancedByClient)
                {
                    // A false return from ShowLongUserCrdtm_In blocks entry. The loop joins the
                    // plates already inside with commas, for example "A1,B2" for two records, and
                    // the alert names the user from the first record.
                    if (!ShowLongUserCrdtm_In(User_InList))
                    {
                        string s = "";
                        for (int i = 0; i < User_InList.Count; i++)
                        {
                            s += User_InList[i].CarCode;

                            if (i != User_InList.Count - 1) s += ",";
                        }

                        inData.IsPlayLongUserAlter = true;
                        AlertIn("信息提示", "长期用户：" + User_InList[0].UserName + "放入待放行表 \r\n车牌号：" + s + "已在场内。");
                        LogFile.WriteLogMessage("长期用户：" + User_InList[0].UserName + "放入待放行表 \r\n车牌号：" + s + "已在场内。");

                        return false;
                    }
                }
            }

            // No-plate vehicles are refused when the alert switch for the current role is off. The
            // client uses IsNoCarCodeUserInAlter and the server uses
            // IsNoCarCodeUserInAlter_Service. If neither role flag is set, no-plate vehicles pass
            // this check.
            if (inData.NewCarCode == "无车牌" && ((ConfigInfo.IsClient == true && ConfigInfo.IsNoCarCodeUserInAlter == false) ||
                (ConfigInfo.IsServer == true && ConfigInfo.IsNoCarCodeUserInAlter_Service == false)))
            {
                inData.ledMsg = ConfigInfo.NoCarCodeAlter;
                AlertIn("信息提示", ConfigInfo.NoCarCodeAlter);
                inData.triggerCarCodeInType = CommonData.TriggerCarCodeInType.NoCarCodeUser;
                inData.IsNoCarCodeUserInAlter = true;
                inData.Remark = "无牌车不允许进场";
                LogFile.WriteLogMessage("【进场】无牌车不允许进场");
                return false;
            }

            // The repeat-entry check runs only when the triggering camera's channel has
            // IsRepeatInOut set. It refuses any plate that already has an in-record.
            if (inData.TriggerCamerabychannel != null && inData.TriggerCamerabychannel.IsRepeatInOut && inData.NewCarCode != "无车牌")
            {
                tc_usercrdtm_in model = bll_crdtmIn.GetModelByCarCode(inData.NewCarCode);
                if (model != null)
                {
                    inData.ledMsg = inData.NewCarCode + "已存在场内信息";
                    AlertIn("信息提示", inData.NewCarCode + "已存在场内信息");
                    inData.triggerCarCodeInType = CommonData.TriggerCarCodeInType.ExistsInCarCode;
                    inData.Remark = inData.NewCarCode + "已存在场内信息！";
                    inData.IsChannleControl = true;
                    LogFile.WriteLogMessage("【进场】车辆：" + inData.NewCarCode + "已存在场内信息");
                    return false;
                }
            }

            //接口判断
            try
            {
                // Sends a pre-entry request with inOrOut "0" to the local interface extension. A
                // response with isOpenGate equal to 0 vetoes the entry. The response message is
                // kept in InterfaceEx so that ProcessMainInData can save it with the entry record.
                RFInterfaceModel.LocalParkingData.BeforeInRequest localInOrOutRequest = new RFInterfaceModel.LocalParkingData.BeforeInRequest();
                localInOrOutRequest.carCode = inData.NewCarCode;
                localInOrOutRequest.inChannelId = inData.ChannelID.ToString();
                localInOrOutRequest.inOrOut = "0";
                localInOrOutRequest.inTime = inData.CurrentTime.ToString("yyyy-MM-dd HH:mm:ss");
                localInOrOutRequest.passTime = inData.CurrentTime.ToString("yyyy-MM-dd HH:mm:ss");
                localInOrOutRequest.GUID = inData.InGuid;
                localInOrOutRequest.imagePath = inData.Result.imagePath;
                var localOutResponse = RFInterfaceLib.InterfaceConfigInfo.localUpLoadExtendClass.ProcessLocalParkingData(localInOrOutRequest);
                inData.InterfaceEx = localOutResponse.message;
                if (localOutResponse.isOpenGate == 0)
                {
                    LogFile.WriteLogMessage("【进场】" + inData.NewCarCode + "进场前接口判断，不开闸");
                    if (!string.IsNullOrEmpty(localOutResponse.ledMsg))
                    {
                        AlertIn("信息提示", localOutResponse.ledMsg);
                        inData.ledMsg = localOutResponse.ledMsg;
                    }
                    inData.triggerCarCodeInType = CommonData.TriggerCarCodeInType.ExistsInCarCode;
                    inData.IsChannleControl = true;
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteLogMessage("【进场】" + inData.NewCarCode + "进场前判断异常" + ex.ToString());
            }

            // Charge-rule swaps apply to temporary vehicles and to long users whose IsValidity is
            // true. Long users with IsValidity false keep their own rule.
            if (!inData.IsLongUser || (inData.IsLongUser && inData.IsValidity))
            {
                //按照车牌颜色更换收费规则
                if (ConfigInfo.IsPlateColorCharge)
                {
                    LogFile.WriteLogMessage(inData.NewCarCode + "【进场】启用了按照车牌颜色算费，更换收费规则，车牌颜色为：" + inData.Result.Plate_Color + "，原有规则为：" + inData.ChargeRuleID);
                    // GetPlateColorChargeRule is evaluated twice. If it returns a nonzero value,
                    // that value becomes the rule. If it returns 0, BlueChargeRule is used, and if
                    // BlueChargeRule is also 0 the current rule is kept. For example, a color
                    // lookup of 0 with BlueChargeRule 5 gives rule 5, while a lookup of 12 gives
                    // 12.
                    inData.ChargeRuleID = GetPlateColorChargeRule(inData.Result.Plate_Color) == 0 ? (ConfigInfo.BlueChargeRule == 0 ? inData.ChargeRuleID : ConfigInfo.BlueChargeRule) : GetPlateColorChargeRule(inData.Result.Plate_Color);
                    LogFile.WriteLogMessage(inData.NewCarCode + "【进场】启用了按照车牌颜色算费，更换收费规则，转换后规则为：" + inData.ChargeRuleID);
                }

                //按新能源更换收费规则
                if (ConfigInfo.IsNewEnergyCharge)
                {
                    // The new-energy swap runs after the plate-color swap, so for a new-energy
                    // plate it overrides whatever rule the color step chose.
                    if (Extend.isNewEnergyCar(inData.NewCarCode))
                    {
                        inData.ChargeRuleID = ConfigInfo.NewEnergyChargeRule;
                        LogFile.WriteLogMessage(inData.NewCarCode + "【进场】新能源车牌算费，更换收费规则，转换后规则为：" + inData.ChargeRuleID);
                    }
                }
            }

            //管制判断
            var channelJudegeTime = System.DateTime.Now;
            // Entry is refused if the vehicle carries a control flag (direction 0) or if the
            // channel-control table does not allow this charge rule at the current time. Both
            // checks use the ChargeRuleID that results from the swaps above.
            bool result = GateClass.JudgeControlVehicle(inData.NewCarCode, 0);
            if (!channelControlBll.Judge_ChannleCutUserIsGate(inData.ChannelID, inData.ChargeRuleID, channelJudegeTime.ToString(), inData.IsLongUser, TableDataCache.AllChannelcontrol) || result)
            {
                inData.triggerCarCodeInType = CommonData.TriggerCarCodeInType.ExistsInCarCode;
                inData.Remark = "通道管制";
                // The alert text depends on which test refused, so the operator can tell a flagged
                // vehicle apart from a channel restriction.
                if (result)
                {
                    LogFile.WriteLogMessage("通道管制，指定管制标识车辆 车牌：" + inData.NewCarCode + " 时间：" + inData.Result.EventDt.ToString());
                    AlertIn("【进场】信息提示", "通道管制，指定标识车辆不允许直接进场");
                }
                else
                {
                    LogFile.WriteLogMessage("通道管制，请从其他通道出入 车牌：" + inData.NewCarCode + " 时间：" + inData.Result.EventDt.ToString());
                    AlertIn("【进场】信息提示", "通道管制，请从其他通道出入");
                }

                inData.IsChannleControl = true;
                return false;
            }
            else
            {
                LogFile.WriteLogMessage("【进场】" + inData.NewCarCode + "进场条件判断结束....");
                return true;
            }
        }

        /// <summary>
        /// Returns true when the matched personal user, or failing that the department user, counts
        /// as a long user who must be charged as temporary. In that case IsLongUser is cleared and
        /// ChargeRuleID becomes the triggering channel's rule. User_InList receives the in-records
        /// found by whichever check ran. With no user record, it stays null and the method returns
        /// false.
        /// </summary>
        public bool JudeLongUerInTempUserCharge(InData inData, out List<tc_usercrdtm_in> User_InList)
        {
            bool Result = false;
            User_InList = null;

            if (inData.Userinfo != null && GateClass.LongUerInTempUserCharge(inData.NewCarCode, inData.Userinfo, out User_InList))
            {
                inData.IsLongUser = false;
                inData.ChargeRuleID = inData.TriggerCamerabychannel.ChargeRuleID;
                Result = true;
            }
            else if (inData.View_deptuser != null && GateClass.DeptUserInTempUserCharge(inData.View_deptuser, out User_InList))
            {
                inData.IsLongUser = false;
                inData.ChargeRuleID = inData.TriggerCamerabychannel.ChargeRuleID;
                Result = true;
            }

            return Result;
        }

        /// <summary>
        /// 进场后业务处理（主通道）
        /// 主要是保存数据到数据库
        /// </summary>
        /// <param name="obj"></param>
        public static void ProcessMainInData(object obj)
        {
            try
            {
                InData inData = obj as InData;
                string Serial = inData.Serial;
                string CarCode = inData.NewCarCode;
                string CarCode2 = inData.Result.secondCarCode;
                DateTime InTime = inData.CurrentTime;
                int ChannelID = inData.ChannelID;
                int ParkingLotID = inData.ParkingLotInfoID;
                string ImagePath = inData.Result.imagePath;
                int ChargeRuleID = inData.ChargeRuleID;
                bool IsLongUser = inData.IsLongUser;
                string GUID = inData.InGuid;
                string InterfaceEx = inData.InterfaceEx;
                int Vehicle_Type = inData.Result.CarType;
                string Vehicle_Color = inData.Result.CarColor;
                string Plate_Color = inData.Result.Plate_Color;
                string FeaturesCode = inData.Result.FeaturesCode;
                string CarBrand = inData.Result.CarBrand;
                string Reliability = inData.Result.Reliability;

                ProcessMainInData(Serial, CarCode, CarCode2, InTime, ChannelID, ParkingLotID, ImagePath, ChargeRuleID, IsLongUser, GUID, InterfaceEx, Vehicle_Type, Vehicle_Color, Plate_Color, FeaturesCode, CarBrand, Reliability);
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("【进场】主通道车辆进场后数据处理，" + ex.ToString());
            }
        }

        /// <summary>
        /// Saves the entry and then runs the follow-up steps in order. The two record saves and the
        /// trigger-row delete share the outer try, so if any of them throws, every later step is
        /// skipped. The platform upload, interface notice and YouCai upload each have their own
        /// try, so a failure in one still lets the rest run.
        /// </summary>
        public static void ProcessMainInData(string Serial, string CarCode, string CarCode2, DateTime InTime, int ChannelID, int ParkingLotID, string ImagePath, int ChargeRuleID,
           bool IsLongUser, string GUID, string InterfaceEx, int Vehicle_Type, string Vehicle_Color, string Plate_Color, string FeaturesCode, string CarBrand, string Reliability)
        {
            try
            {
                LogFile.WriteLogMessage("【进场】" + CarCode + "开始添加进场记录");
                //保存进场记录表
                CarInOutRecords.Save_CarInRecordByCarCode(ChannelID, ParkingLotID, CarCode, CarCode2, InTime, ImagePath, ChargeRuleID, GUID, InterfaceEx, Vehicle_Type,
                    Vehicle_Color, Plate_Color, FeaturesCode, CarBrand, Serial);
                LogFile.WriteLogMessage("【进场】" + CarCode + "结束添加进场记录");
                // This is filled by the in/out save and identifies the new in/out record. It stays
                // 0 if that save produced no id, and the platform upload below then does not run.
                int record_tc_in_outid = 0;

                LogFile.WriteLogMessage("【进场】" + CarCode + "开始添加进出记录");
                //保存出入场记录表
                CarInOutRecords.Save_CarInOrOutRecordByCarCode(ChannelID, ParkingLotID, CarCode, CarCode2, InTime, 0, ImagePath, ChargeRuleID,
                    GUID, Vehicle_Type, Vehicle_Color, Plate_Color, CarBrand, Reliability, out  record_tc_in_outid, Serial, null);
                LogFile.WriteLogMessage("【进场】" + CarCode + "结束添加进出记录");

                //这里可以直接删除待识别数据库中的信息
                bll_Trigger.DeleteByChannelIDAndCarCode(ChannelID.ToString(), CarCode);

                #region 上传数据到上海数据平台
                int Message_Id = 0;
                // Flag2 defaults to the temporary-user value and changes only inside the
                // free-vehicle range.
                string Flag2 = "1";// 临时用户
                if (ConfigInfo.IsUpLoadSHData && record_tc_in_outid > 0)
                {
                    int FunctionNo = 101; //只有进场信息的FunctionNo==101
                    if (ChargeRuleID > 1000 && ChargeRuleID <= 2000) //该编号下的所有车都为免费车辆
                    {
                        FunctionNo = 51;//FunctionNo =51表示免费用户
                        Flag2 = "0";//免费用户
                    }
                    // Stores a platform message row for the in/out record and returns its id.
                    // ClientUpLoadSHData then uploads that id with the entry time.
                    Message_Id = CarInOutRecords.Save_CarInOut_RecordByCarCode(FunctionNo, "", CarCode, InTime, System.DateTime.Now, "0", record_tc_in_outid, 0);

                    try
                    {
                        ACS_SocketLib.ClientUpLoadSHData address = new ClientUpLoadSHData(Message_Id, Flag2, "0", InTime.ToString("yyyy-MM-dd HH:mm:ss"), "", "", "", "");
                        address.UpLoadInOutRecord();
                    }
                    catch (Exception ex)
                    {
                        LogFile.WriteErrorLogMessage("【进场】发送进场数据(直传)到平台异常@@@" + ex.Message);
                    }
                }
                #endregion

                #region
                try
                {
                    // Sends the post-entry notice to the same local interface used before entry.
                    // The response is ignored, so this call cannot affect the entry that was just
                    // stored.
                    RFInterfaceModel.LocalParkingData.AfterInRequest localInOrOutRequest = new RFInterfaceModel.LocalParkingData.AfterInRequest();
                    localInOrOutRequest.carCode = CarCode;
                    localInOrOutRequest.inChannelId = ChannelID.ToString();
                    localInOrOutRequest.inOrOut = "0";
                    localInOrOutRequest.inTime = InTime.ToString("yyyy-MM-dd HH:mm:ss");
                    localInOrOutRequest.passTime = InTime.ToString("yyyy-MM-dd HH:mm:ss");
                    localInOrOutRequest.GUID = GUID;
                    localInOrOutRequest.imagePath = ImagePath;
                    RFInterfaceLib.InterfaceConfigInfo.localUpLoadExtendClass.ProcessLocalParkingData(localInOrOutRequest);
                }
                catch (Exception ex)
                {
                    LogFile.WriteLogMessage("【进场】" + CarCode + "进场后判断异常" + ex.ToString());
                }
                #endregion
                #region;上传优财红包信息
                if (ConfigInfo.IsYouCaiService == true)
                {
                    try
                    {
                        Parking_UploadDataToYouCaiService.SendDataToYouCai sendmessage = new Parking_UploadDataToYouCaiService.SendDataToYouCai();
                        sendmessage.CarCode = CarCode;
                        sendmessage.InTime = InTime;
                        sendmessage.ImagePath = ImagePath;
                        sendmessage.IsLongUser = IsLongUser;
                        sendmessage.FunctionNo = "07110001";
                        ACS_Parking.BLL.pb_pstation bll = new ACS_Parking.BLL.pb_pstation();
                        // The YouCai upload starts only when at least one pb_pstation row exists.
                        // It runs on a background thread so the entry flow does not wait for the
                        // network.
                        List<ACS_Parking.Model.pb_pstation> model = bll.GetModelList("");
                        if (model != null && model.Count > 0)
                        {
                            Thread threadSendMsg;
                            // The server posts directly through YouCaiService. A client posts
                            // through the send object's UploadInOutRecordsToYouCaiService instead.
                            if (ConfigInfo.IsServer == true)
                            {
                                threadSendMsg = new Thread(new ParameterizedThreadStart(YouCaiService.SendParkingMessage));
                                threadSendMsg.IsBackground = true;
                                threadSendMsg.Start(sendmessage);
                            }
                            else
                            {
                                threadSendMsg = new Thread(new ParameterizedThreadStart(send.UploadInOutRecordsToYouCaiService));
                                threadSendMsg.IsBackground = true;
                                threadSendMsg.Start(sendmessage);
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        LogFile.WriteErrorLogMessage("发送进场数据(直传)到优财平台失败" + ex.Message);
                    }
                }

                #endregion
                // These last two steps run only when every earlier save succeeded. Both use the
                // plate and entry time, and the pursue step also gets the entry GUID.
                ProcessPursue_Thread(CarCode, InTime, GUID);
                WebRelief.UpdateHotelRecordStatusEntry(InTime, CarCode);
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("【进场】主通道车辆进场后数据处理，" + ex.ToString());
            }
        }

        /// <summary>
        /// 显示进场列表
        /// </summary>
        /// <param name="inData"></param>
        public void ShowInList(InData inData)
        {
            // Refreshes the operator view after an entry. It rebinds the in/out list, drops the
            // matching waiting item, and clears the user-record cache for direction 0.
            LogFile.WriteLogMessage("【进场】" + inData.NewCarCode + "开始绑定列表");
            //显示出入场记录
            List<tc_usercrdtm> User_OutList = null;
            // No-plate entries are bound through a separate routine. The User_OutList it fills is
            // not used afterwards.
            if (inData.NewCarCode == "无车牌")
            {
                Bind_InNoCarCodeList(inData.NewCarCode, inData.CurrentTime, inData.ChannelID, out User_OutList);
            }
            else
            {
                Bind_InOutList(inData.NewCarCode, inData.CurrentTime, 0, inData.ChannelID, inData.Result);
            }

            LogFile.WriteLogMessage("【进场】" + inData.NewCarCode + "结束绑定列表");

            if (inData.Result != null)
            {
                // Waiting items are matched by recognition event time rather than by plate, so one
                // item is removed for the event that just entered.
                var model = List_tempCarWaitInfo.Find(t => t.Result.EventDt == inData.Result.EventDt);
                if (model != null)
                {
                    List_tempCarWaitInfo.Remove(model);
                    // The waiting grid is rebound only when an item was actually removed.
                    BindDridControlTempWaitInRecord(List_tempCarWaitInfo);
                }
            }
            ClearUsercrdtmListCache(0, inData.NewCarCode, inData.CurrentTime, inData.Result);

        }

        /// <summary>
        /// 判断内场车辆是否允许进场（内场）
        /// </summary>
        /// <returns></returns>
        private bool JugdeAuxiliaryIsIn(InData inData)
        {
            #region 内场启用
            // The same role-based no-plate test as at the main entrance, but it leaves Remark
            // unset.
            if (inData.NewCarCode == "无车牌" && ((ConfigInfo.IsClient == true && ConfigInfo.IsNoCarCodeUserInAlter == false) ||
                (ConfigInfo.IsServer == true && ConfigInfo.IsNoCarCodeUserInAlter_Service == false)))
            {
                inData.ledMsg = ConfigInfo.NoCarCodeAlter;
                AlertIn("信息提示", ConfigInfo.NoCarCodeAlter);
                inData.triggerCarCodeInType = CommonData.TriggerCarCodeInType.NoCarCodeUser;
                inData.IsNoCarCodeUserInAlter = true;
                return false;
            }
            //1.2长期车有效期过期,不允许进场
            if (ConfigInfo.LongUserExpiredComeInInner == false && inData.IsLongUser && inData.IsValidity)
            {
                AlertIn("信息提示", ConfigInfo.LongUserExpiredAlter);
                inData.ledMsg = ConfigInfo.LongUserExpiredAlter;
                inData.triggerCarCodeInType = CommonData.TriggerCarCodeInType.ExpiredUser;
                LogFile.WriteLogMessage("长期车已过期,不允许进场...");

                return false;
            }

            //2.1 匹配场内车辆,匹配到
            tc_usercrdtm_in model = null;
            //客户端主内场进入不在同一停车场
            tc_parkinglotinfo tempModel = null;
            // When the inner lot is found in the cache, the in-record is looked up under its
            // ParentId, the outer lot the car came in through. Otherwise the lookup is by plate
            // alone.
            tempModel = TableDataCache.AllParkinglotinfoList.Find(t => t.ParkingLotID == inData.ParkingLotInfoID);
            if (tempModel != null)
            {
                model = bll_crdtmIn.GetModelByCarCode(tempModel.ParentId, inData.NewCarCode);
            }
            else
            {
                model = bll_crdtmIn.GetModelByCarCode(inData.NewCarCode);
            }
            if (model != null)
            {
                if (inData.IsLongUser)
                {
                    int ChargeRuleIDTEMP = 0;
                    if (inData.Userinfo != null)
                        ChargeRuleIDTEMP = inData.Userinfo.ChargeRuleID;
                    else if (inData.View_deptuser != null) ChargeRuleIDTEMP = inData.View_deptuser.ChargeRuleId;

                    // A long user whose own charge rule differs from the rule on the in-record is
                    // treated as temporary from here on. The user's rule comes from the personal
                    // user record, or from the department user if there is no personal one.
                    if (ChargeRuleIDTEMP != model.ChargeRuleID)
                    {
                        inData.IsLongUser = false;
                    }
                }
                //以进场为准
                inData.ChargeRuleID = model.ChargeRuleID;
            }
            else
            {
                // Without an in-record, only a long user with IsValidity false gets past this
                // point. Temporary vehicles and expired long users are refused.
                if (!inData.IsLongUser || (inData.IsLongUser && inData.IsValidity))
                {
                    //2.3未进场,不允许出场
                    inData.ledMsg = "未进场";
                    inData.triggerCarCodeInType = CommonData.TriggerCarCodeInType.NoComeIn;
                    AlertIn("信息提示", "未找到场内记录");
                    return false;
                }
            }

            if (!ConfigInfo.IsFullComeIn)
            {
                // Unlike the main entrance, which passes false as the last argument, the inner
                // field passes true. The result is also always a refusal here and never a queued
                // entry.
                if (GateClass.Judge_ParkingFull(inData.ChargeRuleID, TableDataCache.AllChargeruleList, inData.ParkingLotInfo, true))
                {
                    AlertIn("信息提示", ConfigInfo.FullComeInAlter);
                    inData.ledMsg = ConfigInfo.FullComeInAlter;
                    inData.triggerCarCodeInType = CommonData.TriggerCarCodeInType.FullComeIn;
                    if (ConfigInfo.IsCarInRecord)
                    {
                        AbstractDevice.DXPlaySound("车位已满R.wav", 1000);
                    }
                    LogFile.WriteLogMessage("【进场】车位已满，无法开闸...");
                    return false;
                }
            }

            bool IsPassableV = false;

            // This block needs a user record and an in-record. A valid long user admitted without
            // an in-record therefore skips both the repeated-user check and the bypass.
            if (ConfigInfo.ChaeckAuxiliaryUser && (inData.Userinfo != null || inData.View_deptuser != null) && model != null)
            {
                //客户端进入查询，长期用户，超过该长期用户限度不识别...
                if (GateClass.LongUerInCheckAuxiliaryCarCode(inData.NewCarCode) || GateClass.DeputLongUerInCheckAuxiliaryCarCode(inData.View_deptuser))
                {
                    AlertIn("信息提示", "内场已有该用户的长期车");
                    LogFile.WriteLogMessage("【进场】内场已有该用户的长期车......：");
                    inData.IsLongUserToTemp = true;
                    inData.triggerCarCodeInType = CommonData.TriggerCarCodeInType.AuxiliaryLongUser;
                    return false;
                }

                //临时用户
                if (model.ChargeRuleID < 1000) IsPassableV = true;
            }

            ////1.1判断通行规则规则是否在规则中，白名单车辆不不受控制
            if (!IsPassableV)
            {
                // Refuses entry when the charge rule is 0 while any channel-control rows exist, or
                // when the control table does not allow this rule at the current time. When no
                // control rows exist, a rule of 0 is left to Judge_ChannleCutUserIsGate alone.
                if ((inData.ChargeRuleID == 0 && TableDataCache.AllChannelcontrol != null && TableDataCache.AllChannelcontrol.Count != 0) || !channelControlBll.Judge_ChannleCutUserIsGate(inData.ChannelID, inData.ChargeRuleID, System.DateTime.Now.ToString(), inData.IsLongUser, TableDataCache.AllChannelcontrol))
                {
                    LogFile.WriteLogMessage("【进场】通道管制，请从其他通道出入 车牌：" + inData.NewCarCode + " 时间：" + inData.Result.EventDt.ToString());
                    AlertIn("信息提示", "通道管制，请从其他通道出入");
                    inData.IsChannleControl = true;
                    inData.triggerCarCodeInType = CommonData.TriggerCarCodeInType.ExistsInCarCode;
                    return false;
                }
            }

            return true;
            #endregion
        }
    }
}
