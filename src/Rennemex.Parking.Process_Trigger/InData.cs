/*
 * Represents one vehicle entry event at a parking channel, built on AbstractDevice. It holds the
 * entry record's own serial (InGuid), the snapshot image bytes and the allow/deny trigger type,
 * which the constructor starts at Allow. Its overrides turn the inherited event state (ChannelID,
 * IsOpenDeviceInfo, IsLongUser, IsLongUserToTemp, IsValidity, ValidityDaty, Balance,
 * IsChannleControl and others) into the channel's output. That output is voice prompts for the
 * screens of LedType 4, 5 and 6, text lines for several screen models, and the plate text for a
 * ticket-box station. On entry it also cleans up the pending-release table and plays local sounds.
 * DeepCopy clones the whole event through XML serialization.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Collections.Generic;
using ACS_Parking.Commons;
using ACS_Parking.Commons.VideoRecognition;
using ACS_Parking.Model;
using ACS_SocketLib;
using Util;
using CommonData = ACS_Parking.Commons.CommonData;

namespace Rennemex.Parking.Process_Trigger
{
    public class InData : AbstractDevice
    {

        /// <summary>
        /// 进场入口自带记录流水号 X86/XA转X64进出场信息联系不一致
        /// </summary>
        private String _InGuid;

        /// <summary>
        /// 进场入口自带记录流水号 X86/XA转X64进出场信息联系不一致
        /// </summary>
        public String InGuid
        {
            get { return _InGuid; }
            set { _InGuid = value; }
        }

        private String _InterfaceEx;

        public String InterfaceEx
        {
            get { return _InterfaceEx; }
            set { _InterfaceEx = value; }
        }

        /// <summary>
        /// 图片二进制数据
        /// </summary>
        private byte[] _imgStream;
        /// <summary>
        /// 图片数据
        /// </summary>
        public byte[] imgStream
        {
            get { return _imgStream; }
            set { _imgStream = value; }
        }
        #region 下发控制信息类型
        /// <summary>
        /// 下发允许禁止入场信息类型： 0：允许; 1：允许脉冲; 2:禁止
        /// </summary>
        private CommonData.TriggerCarCodeInType _triggerCarCodeInType;
        /// <summary>
        /// 下发允许禁止入场信息类型： 0：允许; 1：允许脉冲; 2:禁止
        /// </summary>
        public CommonData.TriggerCarCodeInType triggerCarCodeInType
        {
            get { return _triggerCarCodeInType; }
            set { _triggerCarCodeInType = value; }
        }

        /// <summary>
        /// 判断是否允许入场
        /// </summary>
        public Boolean IsAllowIn
        {
            get
            {
                // The result depends only on triggerCarCodeInType. The constructor sets that to
                // Allow, so a freshly built entry reports whatever TriggerCarCodeInData.IsAllowIn
                // returns for Allow until a caller assigns another type.
                return CommonData.TriggerCarCodeInData.IsAllowIn(triggerCarCodeInType);
            }
        }
        #endregion
        #region 构造
        /// <summary>
        /// Chains with null plate, serial, camera result, channel view and guid, and with the
        /// current time. XmlSerializer, which DeepCopy uses, needs a public parameterless
        /// constructor to rebuild the copy.
        /// </summary>
        public InData()
            : this(null, null, DateTime.Now, null, null, null)
        { }

        /// <summary>
        /// Once the base constructor has stored the recognition data, the entry-specific state is
        /// set. InGuid comes from the caller, the trigger type starts at Allow and InOrOut is 0 for
        /// this entry type.
        /// </summary>
        public InData(String carCode, String serial, DateTime currentTime, CameraResult result, view_camerabychannel triggerCamerabychannel, String inGuid)
            : base(carCode, serial, currentTime, result, triggerCamerabychannel)
        {
            InGuid = inGuid;
            triggerCarCodeInType = CommonData.TriggerCarCodeInType.Allow;
            InOrOut = 0;
        }

        #endregion

        #region 发送语音
        /// <summary>
        /// 发送语音
        /// </summary>
        public override void SendMessagePlayVideo()
        {
            try
            {
                // Blocks the calling thread for 100 ms before the screen list is read.
                Thread.Sleep(100);

                // The filter text is built by concatenating ChannelID. It selects only this
                // channel's screens whose LedType is 4, 5 or 6.
                List<tc_ledinfo> LedList = bll_led.GetModelList("ChannelID='" + ChannelID + "' and (LedType='4'or LedType='5' or LedType='6')");
                if (LedList != null && LedList.Count > 0)
                {
                    String VedioMsg = "";

                    foreach (var item in LedList)
                    {
                        // Reachability is tested per screen, so an offline screen is logged and
                        // skipped while the remaining screens still get their prompt.
                        if (!PingHelper.TestNetConnectity(item.LedIp))
                        {
                            LogFile.WriteLogMessage("条屏不在线，IP：" + item.LedIp + "条屏名称：" + item.LedName);
                            continue;
                        }
                        // The message is reset for each screen, so one screen's prompt never
                        // carries text built for the screen before it.
                        VedioMsg = "";
                        // When the gate opens, a welcome variant is chosen; otherwise a refusal
                        // variant. The first matching condition wins. For example, a long-term car
                        // that was converted to temporary and is also expired gets the
                        // converted-to-temporary text, not the expired text.
                        if (IsOpenDeviceInfo)
                        {
                            //长期车临时化
                            if (IsLongUserToTemp)
                            {
                                VedioMsg += Socket_SendLedMessage.GetPlayHYGL("欢迎光临");
                                VedioMsg += Socket_SendLedMessage.GetPlayHYGL("场内已停其它车辆");
                            }
                            //提示5天有效
                            else if (ValidityDaty > 0 && ValidityDaty <= ModelInfo.LongUserValidReminder)
                            {
                                VedioMsg += Socket_SendLedMessage.GetReplayValidity("欢迎光临", this.ValidityDaty);
                            }
                            //长期车过期
                            else if (IsLongUser && IsValidity)
                            {
                                VedioMsg += Socket_SendLedMessage.GetPlayHYGL("欢迎光临");
                                VedioMsg += Socket_SendLedMessage.GetPlayHYGL("长期车过期");
                            }
                            else
                            {
                                VedioMsg += Socket_SendLedMessage.GetPlayHYGL("欢迎光临");
                            }

                        }
                        else
                        {
                            // In the refusal branch, channel control is checked first. If none of
                            // the four conditions holds, VedioMsg stays empty when it is converted
                            // and sent.
                            if (IsChannleControl)
                            {
                                VedioMsg += Socket_SendLedMessage.GetPlayHYGL("禁止入内");
                            }
                            //长期车临时化
                            else if (IsLongUserToTemp)
                            {
                                VedioMsg += Socket_SendLedMessage.GetPlayHYGL("场内已停其它车辆");
                                VedioMsg += Socket_SendLedMessage.GetPlayHYGL("禁止入内");
                            }
                            else if (IsNoCarCodeUserInAlter)
                            {
                                VedioMsg += Socket_SendLedMessage.GetPlayHYGL("无车牌禁止入内");
                            }
                            //长期车过期
                            else if (IsLongUser && IsValidity)
                            {
                                VedioMsg += Socket_SendLedMessage.GetPlayHYGL("长期车过期");
                                VedioMsg += Socket_SendLedMessage.GetPlayHYGL("禁止入内");
                            }

                        }
                        // The concatenated prompt text is turned into bytes by
                        // StringToByte.strToToHexByte and sent to the screen's configured IP and
                        // port.
                        Socket_SendLedMessage.SendClientMessage(Util.StringToByte.strToToHexByte(VedioMsg), item.LedIp, item.Port);
                    }
                }
            }
            catch (Exception ee)
            {
                // One try block covers the whole loop, so an exception stops the screens not yet
                // processed; the exception is only logged.
                LogFile.WriteLogMessage("一体屏发送语音失败！" + ee);
            }
        }
        /// <summary>
        /// RV150一体屏发送语音
        /// </summary>
        public override void SendRV150OnLinePlayVideo()
        {
            try
            {
                // One sender instance is reused for every screen on the channel.
                Send_RV150PlayVoideMessage m = new Send_RV150PlayVoideMessage();

                List<tc_ledinfo> LedList = bll_led.GetModelList("ChannelID='" + ChannelID + "' and (LedType='4'or LedType='5' or LedType='6')");
                if (LedList != null && LedList.Count > 0)
                {
                    string ledIp;
                    int ledPort;
                    foreach (var item in LedList)
                    {
                        if (!PingHelper.TestNetConnectity(item.LedIp))
                        {
                            LogFile.WriteLogMessage("条屏不在线，IP：" + item.LedIp + "条屏名称：" + item.LedName);
                            continue;
                        }
                        ledIp = item.LedIp;
                        // RV150 voice goes to the port one above the configured screen port; for
                        // example, a screen configured on 5005 receives voice on 5006.
                        ledPort = item.Port + 1;
                        // Uses the same decision order as SendMessagePlayVideo, but each branch
                        // sends a list of audio files instead of text. If no refusal condition
                        // matches, nothing is sent to that screen.
                        if (IsOpenDeviceInfo)
                        {
                            //长期车临时化
                            if (IsLongUserToTemp)
                            {
                                //场内已停其它车辆
                                m.RV150PlayVoide(ledIp, ledPort, Send_RV150PlayVoideMessage.GetPlayVoidPathList("17.mp3", "25.mp3", "", 0, "", "", "", "", 0, ""));
                            }
                            else if (ValidityDaty > 0 && ValidityDaty <= ModelInfo.LongUserValidReminder)
                            {
                                //欢迎光临,您的长期车即将到期,请尽快联系管理人员续费
                                m.RV150PlayVoide(ledIp, ledPort, Send_RV150PlayVoideMessage.GetPlayVoidPathList("17.mp3", "20.mp3", "", 0, "", "", "", "", ValidityDaty, ""));
                            }
                            //长期车过期
                            else if (IsLongUser && IsValidity)
                            {
                                //欢迎光临,长期车已到期
                                m.RV150PlayVoide(ledIp, ledPort, Send_RV150PlayVoideMessage.GetPlayVoidPathList("17.mp3", "28.mp3", "", 0, "", "", "", "", 0, ""));
                            }
                            else
                            {
                                m.RV150PlayVoide(ledIp, ledPort, Send_RV150PlayVoideMessage.GetPlayVoidPathList("17.mp3", "", "", 0, "", "", "", "", 0, ""));
                            }

                        }
                        else
                        {
                            if (IsChannleControl)
                            {
                                //禁止入内
                                m.RV150PlayVoide(ledIp, ledPort, Send_RV150PlayVoideMessage.GetPlayVoidPathList("22.mp3", "", "", 0, "", "", "", "", 0, ""));

                            }
                            //长期车临时化
                            else if (IsLongUserToTemp)
                            {
                                //场内已停其它车辆,禁止入内
                                m.RV150PlayVoide(ledIp, ledPort, Send_RV150PlayVoideMessage.GetPlayVoidPathList("25.mp3", "22.mp3", "", 0, "", "", "", "", 0, ""));
                            }
                            else if (IsNoCarCodeUserInAlter)
                            {
                                //无车牌禁止入内
                                m.RV150PlayVoide(ledIp, ledPort, Send_RV150PlayVoideMessage.GetPlayVoidPathList("26.mp3", "", "", 0, "", "", "", "", 0, ""));
                            }
                            //长期车过期
                            else if (IsLongUser && IsValidity)
                            {
                                //长期车已到期,禁止入内
                                m.RV150PlayVoide(ledIp, ledPort, Send_RV150PlayVoideMessage.GetPlayVoidPathList("28.mp3", "22.mp3", "", 0, "", "", "", "", 0, ""));
                            }
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                LogFile.WriteLogMessage("一体屏发送语音失败！" + ee);
            }
        }

        public override void LedShowMoney()
        {
            // The base display runs first; the plate is then pushed to the ticket box.
            base.LedShowMoney();

            //发送小票机卡号
            Send_TicketLedCarCode();
        }

        /// <summary>
        /// 发送小票机卡号消息
        /// </summary>
        public void Send_TicketLedCarCode()
        {
            //外部发送车牌号才显示
            var station = ACS_Parking.Commons.TableDataCache.AllStationInfoList.Find(r => r.ChannelID == this.ChannelID &&
                (r.StationType == "D" || r.StationType == "B" || r.StationType == "E"));
            // Only a channel that has a station of type D, B or E gets the plate; otherwise
            // nothing is sent.
            if (station == null)
            {
                return;
            }
            // An explicit ledMsg takes priority over the recognised plate. If both are empty,
            // nothing is sent.
            string ledShowMessage = !string.IsNullOrEmpty(this.ledMsg) ? this.ledMsg : this.NewCarCode;
            if (!string.IsNullOrEmpty(ledShowMessage))
            {
                //判断中英文长度，以少于4个判断
                string str1 = string.Empty;
                string str2 = string.Empty;
                // Length is measured in bytes of Encoding.Default, not in characters. Under a code
                // page where a Chinese character takes two bytes, "粤B12345" counts as 8 bytes and
                // fits on one line. "粤B123456" counts as 9 bytes and is split by characters into
                // "粤B12" and "3456".
                Int32 length = System.Text.Encoding.Default.GetByteCount(ledShowMessage);
                if (length <= 8)
                {
                    str1 = ledShowMessage;
                }
                else
                {
                    str1 = ledShowMessage.Substring(0, 4);
                    str2 = ledShowMessage.Substring(4, ledShowMessage.Length - 4);
                }
                // The payload is StationType@StationNo@line1@line2. The second part is empty when
                // the text fits on one line.
                string msg = station.StationType + "@" + station.StationNo + "@" + str1 + "@" + str2;
                //发送到小票机间接获取到显示屏
                Send_TicketBoxTcpService service = new Send_TicketBoxTcpService();
                // The send runs on a background thread, so the caller does not wait on the TCP
                // send and the thread cannot keep the process alive. The payload is passed through
                // Start.
                Thread thSendTicketLedCarCode = new Thread(service.Send_TicketLedCarCode)
                {
                    IsBackground = true
                };
                thSendTicketLedCarCode.Start(msg);
            }
        }
        #endregion
        public override void GetLineShow(out String twoLineShow, out String threeLineShow, out String fourLineShow)
        {
            // All three outputs are set before the try, so on an exception the caller still gets
            // empty strings or whatever was already assigned.
            twoLineShow = string.Empty;
            threeLineShow = string.Empty;
            fourLineShow = string.Empty;
            try
            {
                // The second line is the event time plus the weekday name in the current culture's
                // language.
                twoLineShow = CurrentTime.ToString("yyyy年MM月dd日 HH时mm分ss秒") + " " + CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(CurrentTime.DayOfWeek);
                if (IsLongUser)
                {
                    // For long-term users, the exact ValidityDaty values -1 and -2 each pick their
                    // own text. Only after those does a positive Balance select the stored-value
                    // text; any other case gets the validity tip.
                    if (this.ValidityDaty == -1)
                    {
                        threeLineShow = CustomOverdueShowInfo();
                    }
                    else if (this.ValidityDaty == -2)
                    {
                        threeLineShow = CustomLongUserShowInfo();
                    }
                    //储值用户余额显示
                    else if (this.Balance > 0)
                    {
                        threeLineShow = CustomStoredValueUsersShowInfo();
                    }
                    else
                    {
                        threeLineShow = CustomLongUserValidTips();
                    }
                }
                else
                {
                    if (IsLongUserToTemp)
                    {
                        threeLineShow = CustonOverStopShowInfo();
                    }
                    else
                    {
                        string name = String.Empty;
                        ACS_Parking.BLL.tc_chargerule bll_chargerule = new ACS_Parking.BLL.tc_chargerule();
                        name = bll_chargerule.Get_ChargeruleNameByChargeRuleID(ChargeRuleID);
                        // The third line takes the charge rule name only when the lookup returns a
                        // non-empty name; otherwise it stays empty.
                        if (name != String.Empty)
                        {
                            threeLineShow = name;
                        }
                    }
                }

                // Checked last, so channel control replaces both lines whatever user type was
                // resolved above.
                if (IsChannleControl)
                {
                    twoLineShow = CustomChannelControlShowInfo();
                    threeLineShow = CustomChannelControl2ShowInfo();
                }

                // The fourth line always comes from configuration, even under channel control.
                fourLineShow = ConfigInfo.LedInShowMessage;
            }
            catch (Exception exception)
            {
                LogFile.WriteLogMessage("发送组合屏信息失败！" + exception);
            }
        }


        /// <summary>
        /// 获取RV170需要显示的信息
        /// </summary>
        public override void GetRV170LineShow(ref string OneLineCarCode, out String TwoLineShow)
        {
            // OneLineCarCode is not changed here; the caller's plate line is kept.
            TwoLineShow = String.Empty;
            try
            {
                // Unlike GetLineShow, the date line is only a default. For a temporary car without
                // a rule name it stays; every other case overwrites it with the user text.
                TwoLineShow = CurrentTime.ToString("yyyy年MM月dd日 HH时mm分ss秒") + " " + CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(CurrentTime.DayOfWeek);
                if (IsLongUser)
                {
                    if (this.ValidityDaty == -1)
                    {
                        TwoLineShow = CustomOverdueShowInfo();
                    }
                    else if (this.ValidityDaty == -2)
                    {
                        TwoLineShow = CustomLongUserShowInfo();
                    }
                    //储值用户余额显示
                    else if (this.Balance > 0)
                    {
                        TwoLineShow = CustomStoredValueUsersShowInfo();
                    }
                    else
                    {
                        TwoLineShow = CustomLongUserValidTips();
                    }
                }
                else
                {
                    if (IsLongUserToTemp)
                    {
                        TwoLineShow = CustonOverStopShowInfo();
                    }
                    else
                    {
                        string name = String.Empty;
                        ACS_Parking.BLL.tc_chargerule bll_chargerule = new ACS_Parking.BLL.tc_chargerule();
                        name = bll_chargerule.Get_ChargeruleNameByChargeRuleID(ChargeRuleID);
                        if (name != String.Empty)
                        {
                            TwoLineShow = name;
                        }
                    }
                }

                // Channel control again has the final say over the single text line.
                if (IsChannleControl)
                {
                    TwoLineShow = CustomChannelControlShowInfo();
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("发送RV170调屏显示信息异常：" + ex.ToString());
            }
        }

        /// <summary>
        /// 获取BV50调屏需要显示的信息
        /// </summary>
        public override void GetBV50LineShow(ref string OneLineCarCode, out String TwoLineShow, out String ThreeLineShow, out bool IsSpecialShow)
        {
            // IsSpecialShow is always false here, and OneLineCarCode is left as the caller passed
            // it.
            TwoLineShow = String.Empty;
            ThreeLineShow = String.Empty;
            IsSpecialShow = false;
            try
            {

                // The line layout matches GetLineShow: date on line two, user or rule text on line
                // three, and channel control overriding both.
                TwoLineShow = CurrentTime.ToString("yyyy年MM月dd日 HH时mm分ss秒") + " " + CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(CurrentTime.DayOfWeek);
                if (IsLongUser)
                {
                    if (this.ValidityDaty == -1)
                    {
                        ThreeLineShow = CustomOverdueShowInfo();
                    }
                    else if (this.ValidityDaty == -2)
                    {
                        ThreeLineShow = CustomLongUserShowInfo();
                    }
                    //储值用户余额显示
                    else if (this.Balance > 0)
                    {
                        ThreeLineShow = CustomStoredValueUsersShowInfo();
                    }
                    else
                    {
                        ThreeLineShow = CustomLongUserValidTips();
                    }
                }
                else
                {
                    if (IsLongUserToTemp)
                    {
                        ThreeLineShow = CustonOverStopShowInfo();
                    }
                    else
                    {
                        string name = String.Empty;
                        ACS_Parking.BLL.tc_chargerule bll_chargerule = new ACS_Parking.BLL.tc_chargerule();
                        name = bll_chargerule.Get_ChargeruleNameByChargeRuleID(ChargeRuleID);
                        if (name != String.Empty)
                        {
                            ThreeLineShow = name;
                        }
                    }
                }

                if (IsChannleControl)
                {
                    TwoLineShow = CustomChannelControlShowInfo();
                    ThreeLineShow = CustomChannelControl2ShowInfo();
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("发送BV50条屏信息显示异常：" + ex.ToString());
            }
        }



        public override string GetCarCodeLedLongUserValidReminder()
        {
            // Returns the stored-value text for every entry, without the long-user checks that the
            // line-show methods apply.
            return CustomStoredValueUsersShowInfo();
        }

        /// <summary>
        /// Deletes the pending-release record matching NewCarCode and EventDt. All follow-up work
        /// runs only when that delete reports success.
        /// </summary>
        public override void UpdateGetTempcarwaitinfoList()
        {
            ACS_Parking.BLL.tc_tempcarwaitinfo bll = new ACS_Parking.BLL.tc_tempcarwaitinfo();
            //删除数据库数据
            if (bll.DeleteByCarCode(NewCarCode, EventDt))
            {
                #region 通知区域线程删除对应待放行数据
                //通知清理
                List<ACS_Parking.Model.tc_tempcarwaitinfo> list = bll.GetModelList("");
                if (list != null)
                {
                    foreach (var model in list)
                    {
                        model.LastOpenDt = DateTime.Now;
                        bll.Update(model);
                    }
                }
                Util.LogFile.WriteLogMessage("待放行表成功放行后删除对应的数据库信息：");
                #endregion

                #region 用于通知服务端从新写入列表缓存
                // Online, a background thread asks the service to rebuild its cache for the named
                // table. Offline, the local cache is reloaded on this thread.
                if (ConfigInfo.IsOnline)
                {
                    Send_ServiceMessage serviceMessage = new Send_ServiceMessage();
                    Thread thUpdateTableCacle = new Thread(serviceMessage.UpdateTableCacle)
                    {
                        IsBackground = true
                    };
                    thUpdateTableCacle.Start("tc_tempcarwaitinfo");
                }
                else
                {
                    TableDataCache.GetAllTempcarwaitinfoList();
                }
                #endregion
            }
        }

        /// <summary>
        /// 线程播放语音
        /// </summary>
        public override void DXPlaySound()
        {
            try
            {
                // Sets the shared ConfigInfo.isPlaying flag to false before any sound starts.
                ConfigInfo.isPlaying = false;

                int remainingDays = 0;
                ACS_Parking.BLL.tc_deptcarinfo deptCarBll = new ACS_Parking.BLL.tc_deptcarinfo();

                //播放进场语音
                LogFile.WriteLogMessage("开始播放进场语音");
                Thread.Sleep(50);
                // The welcome sound plays for every entry before the user type is checked.
                DXPlaySound("欢迎光临.wav", 1500);
                LogFile.WriteLogMessage("结束播放进场语音");

                ACS_Parking.BLL.tc_userinfo UserInfoBll = new ACS_Parking.BLL.tc_userinfo();
                // A registered long-term user is checked first. The department car table is
                // consulted only when the plate is not a long-term user. The follow-up sound plays
                // only when the matching helper returns true and has filled remainingDays.
                if (UserInfoBll.IsLongUserByCarCode(NewCarCode))
                {
                    if (PublicClass.GetLongUserInfor(NewCarCode, ref remainingDays))
                    {
                        //进出场
                        DXPlayLongUserSoundIn(800, remainingDays);
                    }
                }
                else if (deptCarBll.IsExist_CarCode(NewCarCode))
                {
                    if (PublicClass.GetDeptLongUserInfor(NewCarCode, ref remainingDays))
                    {
                        DXPlayLongUserSoundIn(800, remainingDays);
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("播放进出场语音失败+" + ex.ToString());
            }
        }

        public override AbstractDevice DeepCopy()
        {
            // The copy holds what XmlSerializer can round-trip, which means public read/write
            // members. imgStream is a byte array and is written as base64 and restored.
            return DeepCopyHelper.DeepCopyWithXmlSerializer(this);
        }

    }
}
