/*
 * Drives the LED screens and voice output for one vehicle event on a parking channel. Subclasses
 * supply the line texts and playback, and this base class turns them into device commands.
 * LedShowMoney or SendCarcodeAndPayLed fill LedTypes under locker, then
 * JudeIsSendLedMessageByService either hands the object to a billing-service thread or calls
 * SendLedMessageInfo. SendLedMessageInfo looks up this channel's screens in
 * TableDataCache.AllLedinfo and starts one task per matching screen type. The combined-screen
 * senders encode each line's text and show mode as hex and push the result to every screen that
 * answers a ping. The plate-screen sender runs its timed message sequence under a per-IP monitor
 * taken from the static lockLeds list. The static DX methods play voice clips, and the entry
 * variant stops early when ConfigInfo.isPlaying is set.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.Commons;
using ACS_Parking.Commons.VideoRecognition;
using ACS_Parking.Model;
using System.Threading;
using Util;
using System.Text;
using System.Text.RegularExpressions;
using ACS_SocketLib;
using System.Threading.Tasks;
using System.Linq;
using ACS_Parking.Commons.CommonBusiness;

namespace Rennemex.Parking.Process_Trigger
{
    /// <summary>
    /// Holds the shared sending logic for all screen types. The abstract members give each subclass
    /// its own line texts and playback. The virtual Custom* methods return fixed default texts
    /// unless the matching ConfigInfo value is non-empty.
    /// </summary>
    public abstract class AbstractDevice : BaseData
    {
        /// <summary>
        /// Days-left value, set once in the constructor. Send_CarCodeLedInfo treats -1 as overdue
        /// and any value at or below ModelInfo.LongUserValidReminder as near expiry. Because the
        /// field is public, GetCustomLineValue templates can read it by name, as in {ValidityDaty}.
        /// </summary>
        public int ValidityDaty;

        /// <summary>
        /// SendMessageRV150PlayVideo runs either this or SendRV150OnLinePlayVideo on a background
        /// thread, chosen by ConfigInfo.IsRV150PlayVoideType.
        /// </summary>
        public abstract void SendMessagePlayVideo();

        public abstract void SendRV150OnLinePlayVideo();

        public abstract AbstractDevice DeepCopy();

        /// <summary>
        /// Supplies lines two to four for SendLedMessage. If ledMsg is non-empty afterwards, it
        /// still replaces line three.
        /// </summary>
        public abstract void GetLineShow(out string twoLineShow, out string threeLineShow, out string fourLineShow);

        /// <summary>
        /// OneLineCarCode is passed by ref, so an override may replace the plate text on line one.
        /// A non-empty ledMsg later replaces TwoLineShow.
        /// </summary>
        public abstract void GetRV170LineShow(ref string OneLineCarCode, out string TwoLineShow);

        /// <summary>
        /// When IsSpecialShow comes back true, SendBV50Message encodes TwoLineShow through
        /// GetHexStringSpicalShow, forces line two to show mode 1 and leaves line three out of the
        /// payload.
        /// </summary>
        public abstract void GetBV50LineShow(ref string OneLineCarCode, out string TwoLineShow, out string ThreeLineShow, out bool IsSpecialShow);

        /// <summary>
        /// Send_CarCodeLedInfo uses its result to replace the computed plate-screen text whenever
        /// Balance is greater than zero.
        /// </summary>
        public abstract string GetCarCodeLedLongUserValidReminder();

        #region 条屏或音箱等所有设备用到的需展示的数据

        /// <summary>
        /// 是否未识别车辆用户重新抓拍的进场
        /// </summary>
        public bool IsNoCarCodeUserInAlter = false;

        #endregion
        /// <summary>
        /// led对象
        /// </summary>
        public List<DeviceEnum> LedTypes = new List<DeviceEnum>();

        public ACS_Parking.BLL.tc_ledinfo bll_led = new ACS_Parking.BLL.tc_ledinfo();

        /// <summary>
        /// Instance lock held while LedTypes is cleared, refilled and dispatched. It stops
        /// concurrent LedShowMoney and SendCarcodeAndPayLed calls on the same object from
        /// interleaving their list edits.
        /// </summary>
        protected object locker = new object();//设备处理对象

        /// <summary>
        /// Does no user lookup, so ValidityDaty stays 0.
        /// </summary>
        public AbstractDevice()
        {
        }

        public AbstractDevice(string carCode, string serial, DateTime currentTime,
            CameraResult result, view_camerabychannel triggerCamerabychannel)
            : base(carCode, serial, currentTime, result, triggerCamerabychannel)
        {
            // Runs after the base constructor, so it reads whatever Userinfo and View_deptuser
            // that constructor left set.
            ValidityDaty = ValidationGateClass.GetLongUserInfor(Userinfo,View_deptuser);
        }

        /// <summary>
        /// 显示余额
        /// </summary>
        public decimal Balance
        {
            // Returns 0 when there is no user, so later "Balance > 0" checks treat a missing user
            // like an empty account.
            get
            {
                if (Userinfo != null)
                    return Userinfo.Balance;
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// 统一处理RV150设备音乐在线播放和离线播放
        /// </summary>
        public void SendMessageRV150PlayVideo()
        {
            // Starts one background thread and returns at once, so the caller never waits for
            // playback or sees its errors.
            if (ConfigInfo.IsRV150PlayVoideType)//语音播报
            {
                new Thread(SendRV150OnLinePlayVideo) { IsBackground = true }.Start();
            }
            else //播报视频文件
            {
                new Thread(SendMessagePlayVideo) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// 音箱语音播报
        /// </summary>
        public override void SendMessageRV150Video()
        {
            //直接设置成true，音箱在售票亭收费完也可以播报余额和车辆提醒信息
            IsOpenDeviceInfo = true;
            // Playback is only dispatched to a background thread, so this method returns before
            // anything is heard.
            SendMessageRV150PlayVideo();
        }

        /// <summary>
        /// PD1X4全屏显示车牌，金额和自定义文字(3个线程处理)
        /// </summary>
        public virtual void LedShowMoney()
        {
            try
            {
                // Refills the list with all five screen types, so every screen configured on this
                // channel is refreshed for the event.
                lock (locker)
                {
                    //每次处理以前先清空
                    LedTypes.Clear();
                    LedTypes.Add(DeviceEnum.CarCodeLed);
                    LedTypes.Add(DeviceEnum.ChargeLed);
                    LedTypes.Add(DeviceEnum.RV150Led);
                    LedTypes.Add(DeviceEnum.RV170Led);
                    LedTypes.Add(DeviceEnum.BV50Led);
                    //新功能 发送LED车牌屏 和 显示车牌价钱屏
                    JudeIsSendLedMessageByService(this);
                  }
            }
            catch (Exception ex)
            {
                // Only exceptions raised while filling LedTypes or dispatching reach this handler.
                // Failures inside the started threads and tasks do not.
                LogFile.WriteErrorLogMessage("条屏显示进出车辆信息失败：" + ex.ToString());
            }
        }
        public virtual void SendCarcodeAndPayLed()
        {
            // Targets the plate screen alone. Nothing is sent at all when NewCarCode is null or
            // empty.
            if (!string.IsNullOrEmpty(NewCarCode))
            {
                lock (locker)
                {
                    //每次处理以前先清空
                    LedTypes.Clear();
                    LedTypes.Add(DeviceEnum.CarCodeLed);
                    JudeIsSendLedMessageByService(this);
                }
            }
        }

        /// <summary>
        /// 调用服务发送 LED计费屏
        /// </summary>
        /// <param name="device"></param>
        public void JudeIsSendLedMessageByService(AbstractDevice device)
        {
          // On the billing-service path, this object is passed as the thread argument. That
          // service therefore reads this instance's state after this method has already returned.
          if (ConfigInfo.IsBillingService)
            {
              new Thread(BillingService.SendLedMessageByService ) { IsBackground = true }.Start(device);
            }
          else
          {
              // On the direct path the call runs on the caller's thread, but SendLedMessageInfo
              // itself only starts tasks and returns.
              device.SendLedMessageInfo();
          }
        }
    
        #region 条屏或音箱等所有设备用到的方法

        public virtual void SendLedMessageInfo()
        {
            // An empty list means no screen type was requested for this event.
            if(LedTypes.Count == 0)
                return;
            try
            {
                // Each case filters the cached LED list by this ChannelID and screen type. Plate
                // and charge screens use Find, so only the first match gets a message. RV150,
                // RV170 and BV50 use FindAll, so every matching screen is sent to.
                foreach (DeviceEnum ledType in LedTypes)
                {
                    switch (ledType)
                    {
                        case DeviceEnum.CarCodeLed:
                            //查询车牌对应的ledinfo
                            var carCode_ledinfo =
                                    TableDataCache.AllLedinfo.Find(b => b.ChannelID == ChannelID
                                        && b.LedType == (int)DeviceEnum.CarCodeLed && b.ObjectExtend.UseCarCodeLed == 1);
                            // A plate screen is used only if its ObjectExtend.UseCarCodeLed equals
                            // 1 and NewCarCode is non-empty.
                            if(!string.IsNullOrEmpty(NewCarCode) && carCode_ledinfo != null)
                                Task.Factory.StartNew(() => Send_CarCodeLedInfo( carCode_ledinfo));
                             break;
                        case DeviceEnum.ChargeLed:
                            //查询计费对应的ledinfo
                            var model_ledinfo =
                                    TableDataCache.AllLedinfo.Find(b =>
                                        b.ChannelID == ChannelID && b.LedType == (int) DeviceEnum.ChargeLed);
                            if(model_ledinfo != null)
                                Task.Factory.StartNew(() => Send_ChargeLedInfo( model_ledinfo));
                            break;
                        case DeviceEnum.RV150Led:
                            //查询rv150对应的ledinfo
                            var modeLedList =
                                        TableDataCache.AllLedinfo.FindAll(b =>
                                            b.ChannelID == ChannelID && b.LedType == (int) DeviceEnum.RV150Led);
                            // FindAll returns an empty list rather than null when nothing matches,
                            // so the Count check is what skips the task.
                            if(modeLedList != null && modeLedList.Count != 0)
                                Task.Factory.StartNew(() => SendLedMessage(modeLedList));
                            break;
                        case DeviceEnum.RV170Led:
                            //查询rv170对应的ledinfo
                            var modeLedRV170List =
                                        TableDataCache.AllLedinfo.FindAll(b =>
                                            b.ChannelID == ChannelID && b.LedType == (int) DeviceEnum.RV170Led);
                            if(modeLedRV170List != null && modeLedRV170List.Count != 0)
                                Task.Factory.StartNew(() => SendRV170Message(modeLedRV170List));
                            break;
                        case DeviceEnum.BV50Led:
                            //查询BV50对应的ledinfo
                            var modelLedBV50List =
                                        TableDataCache.AllLedinfo.FindAll(b =>
                                            b.ChannelID == ChannelID && b.LedType == (int) DeviceEnum.BV50Led);
                            if(modelLedBV50List != null && modelLedBV50List.Count > 0)
                                Task.Factory.StartNew(() => SendBV50Message(modelLedBV50List));
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only lookup errors land here. Exceptions inside the started tasks are not caught
                // by this handler.
                LogFile.WriteErrorLogMessage("屏发送消息(类内部用),异常" + ex.ToString());
            }
        }

        /// <summary>
        /// 发送组合屏信息
        /// </summary>
        /// <param name="modeLedList"></param>
        public void SendLedMessage(List<tc_ledinfo> modeLedList)
        {
            try
            {
                if (modeLedList != null && modeLedList.Count > 0)
                {
                    // Line one is the display form of NewCarCode, with the unrecognized-plate text
                    // substituted by ConvertCarCode.
                    string OneLineCarCode = ConvertCarCode(OperateDataClass.GetDisPlayCarCode(NewCarCode));
                    string TwoLineShow = "";
                    string ThreeLineShow = "";
                    string FourLineShow = "";
                    string LedFristColor = ConfigInfo.LedFristColor;
                    string LedTwoColor = ConfigInfo.LedTwoColor;
                    string LedThreeColor = ConfigInfo.LedThreeColor;
                    string LedFourColor = ConfigInfo.LedFourColor;
                    int OneLineCarCodeByteCount = 0;
                    int TwoLineShowByteCount = 0;
                    int ThreeLineShowByteCount = 0;

                    //调用虚函数
                    GetLineShow(out TwoLineShow, out ThreeLineShow, out FourLineShow);

                    //20181219 如果自定义信息不为空，则以自定义信息为准
                    if (!string.IsNullOrEmpty(ledMsg))
                    {
                        // A custom ledMsg takes precedence over whatever GetLineShow produced for
                        // line three.
                        ThreeLineShow = ledMsg;
                    }
                    // Byte counts use Encoding.Default, so each character's size depends on the
                    // system code page. A line counting more than 8 bytes gets show mode 1,
                    // otherwise mode 0. For example, ASCII "AB12345" is 7 bytes and gets mode 0,
                    // while "AB123456X" is 9 bytes and gets mode 1.
                    OneLineCarCodeByteCount = Encoding.Default.GetByteCount(OneLineCarCode);
                    TwoLineShowByteCount = Encoding.Default.GetByteCount(TwoLineShow);
                    ThreeLineShowByteCount = Encoding.Default.GetByteCount(ThreeLineShow);

                    // The payload is the same for every screen but is rebuilt inside the loop for
                    // each one.
                    foreach (tc_ledinfo modeLed in modeLedList)
                    {
                        // A screen that fails the ping is logged and skipped, and the remaining
                        // screens still get the message.
                        if (!PingHelper.TestNetConnectity(modeLed.LedIp))
                        {
                            LogFile.WriteLogMessage("条屏不在线，IP：" + modeLed.LedIp + "条屏名称：" + modeLed.LedName);
                            continue;
                        }

                        string returnCarCode = "";

                        // The second argument is the line index, 0 to 3. Line two gets a trailing
                        // space before encoding, and that extra byte is not included in
                        // TwoLineShowByteCount.
                        returnCarCode = Socket_SendLedMessage.GetHexStringDate(OneLineCarCode, 0) +
                        Socket_SendLedMessage.GetHexStringDate(TwoLineShow + " ", 1) +
                        Socket_SendLedMessage.GetHexStringDate(ThreeLineShow, 2) +
                        Socket_SendLedMessage.GetHexStringDate(FourLineShow, 3);

                        //第一行处理
                        string returnLineGroup = "";
                        // The show-mode groups follow all four text groups in the same hex string.
                        // Line four always gets mode 1, whatever its length.
                        if (OneLineCarCodeByteCount > 8)
                            returnLineGroup = Socket_SendLedMessage.SetShowModelHex(1, 0, LedFristColor);
                        else
                            returnLineGroup = Socket_SendLedMessage.SetShowModelHex(0, 0, LedFristColor);
                        //第二行处理
                        if (TwoLineShowByteCount > 8)
                            returnLineGroup += Socket_SendLedMessage.SetShowModelHex(1, 1, LedTwoColor);
                        else
                            returnLineGroup += Socket_SendLedMessage.SetShowModelHex(0, 1, LedTwoColor);
                        //第三行处理
                        if (ThreeLineShowByteCount > 8)
                            returnLineGroup += Socket_SendLedMessage.SetShowModelHex(1, 2, LedThreeColor);
                        else
                            returnLineGroup += Socket_SendLedMessage.SetShowModelHex(0, 2, LedThreeColor);
                        //第四行处理
                        returnLineGroup += Socket_SendLedMessage.SetShowModelHex(1, 3, LedFourColor);

                        // Text and mode hex are joined into one string and sent to the screen as a
                        // single message.
                        Socket_SendLedMessage.SendClientMessage(StringToByte.strToToHexByte(returnCarCode + returnLineGroup), modeLed.LedIp, modeLed.Port);

                        LogFile.WriteLogMessage("【发送rv150条屏信息】,OneLineCarCode:" + OneLineCarCode +
                                                ",TwoLineShow:" + TwoLineShow +
                                                ",ThreeLineShow:" + ThreeLineShow +
                                                ",FourLineShow:" + FourLineShow);
                    }
                }
                else
                {
                    // Reached only for a null or empty list. SendLedMessageInfo never starts this
                    // method with an empty one.
                    LogFile.WriteLogMessage("获取组合屏信息失败！");
                }
            }        
            catch(Exception ex)
            {
                LogFile.WriteLogMessage("发送组合屏信息失败！" + ex);
            }
        }

        /// <summary>
        /// 发送rv170调屏指令
        /// </summary>
        /// <param name="modeLedList"></param>
        public void SendRV170Message(List<tc_ledinfo> modeLedList)
        {
            try
            {
                // Unlike SendLedMessage, this builds the payload once before the loop and sends
                // the same string to every screen.
                string OneLineCarCode = ConvertCarCode(OperateDataClass.GetDisPlayCarCode(NewCarCode));

                string TwoLineShow = "";
                string LedFristColor = ConfigInfo.LedFristColor;
                string LedTwoColor = ConfigInfo.LedTwoColor;
                int OneLineCarCodeByteCount = 0;
                int TwoLineShowByteCount = 0;

                //调用虚函数
                GetRV170LineShow(ref OneLineCarCode, out TwoLineShow);

                //20181219 如果自定义信息不为空，则以自定义信息为准
                if (!string.IsNullOrEmpty(ledMsg))
                {
                    // ledMsg replaces line two here, because the RV170 payload carries only two
                    // lines.
                    TwoLineShow = ledMsg;
                }
                OneLineCarCodeByteCount = Encoding.Default.GetByteCount(OneLineCarCode);
                TwoLineShowByteCount = Encoding.Default.GetByteCount(TwoLineShow);

                string strSend = "";
                strSend = Socket_SendLedMessage.GetHexStringDate(OneLineCarCode, 0) +
                Socket_SendLedMessage.GetHexStringDate(TwoLineShow + " ", 1);

                //第一行处理
                if (OneLineCarCodeByteCount > 8)
                    strSend += Socket_SendLedMessage.SetShowModelHex(1, 0, LedFristColor);
                else
                    strSend += Socket_SendLedMessage.SetShowModelHex(0, 0, LedFristColor);
                //第二行处理
                if (TwoLineShowByteCount > 8)
                    strSend += Socket_SendLedMessage.SetShowModelHex(1, 1, LedTwoColor);
                else
                    strSend += Socket_SendLedMessage.SetShowModelHex(0, 1, LedTwoColor);
               
                foreach (tc_ledinfo modeLed in modeLedList)
                {
                    // Each screen is pinged separately. An offline screen is logged and skipped
                    // without stopping the loop.
                    var isPingOk = PingHelper.TestNetConnectity(modeLed.LedIp);
                    if (!isPingOk)
                    {
                        LogFile.WriteLogMessage("条屏不在线，IP：" + modeLed.LedIp + "条屏名称：" + modeLed.LedName);
                        continue;
                    }
                    Socket_SendLedMessage.SendClientMessage(StringToByte.strToToHexByte(strSend), modeLed.LedIp, modeLed.Port);
                    LogFile.WriteLogMessage("【发送rv170条屏信息】,OneLineCarCode:" + OneLineCarCode +
                        ",TwoLineShow:" + TwoLineShow);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one while sending to an earlier screen, ends the loop, so
                // later screens in the list get nothing.
                LogFile.WriteErrorLogMessage("发送RV170调屏显示信息异常：" + ex.ToString());
            }
        }

        /// <summary>
        /// 发送BV50调屏指令
        /// </summary>
        /// <param name="modeLedList"></param>
        public void SendBV50Message(List<tc_ledinfo> modeLedList)
        {
            bool IsSpecialShow = false;
            try
            {
                if (modeLedList != null && modeLedList.Count > 0)
                {
                    string OneLineCarCode = ConvertCarCode(OperateDataClass.GetDisPlayCarCode(NewCarCode));
                    string TwoLineShow = "";
                    string ThreeLineShow = "";
                    string LedFristColor = ConfigInfo.LedFristColor;
                    string LedTwoColor = ConfigInfo.LedTwoColor;
                    string LedThreeColor = ConfigInfo.LedThreeColor;
                    int OneLineCarCodeByteCount = 0;
                    int TwoLineShowByteCount = 0;
                    int ThreeLineShowByteCount = 0;

                    //调用虚函数
                    GetBV50LineShow(ref OneLineCarCode, out TwoLineShow, out ThreeLineShow, out IsSpecialShow);
                   
                    //20181219 如果自定义信息不为空，则以自定义信息为准
                    if (!string.IsNullOrEmpty(ledMsg))
                    {
                        // In special mode, line three is not encoded at all, so a ledMsg placed
                        // here does not reach a BV50 screen in that mode.
                        ThreeLineShow = ledMsg;
                    }
                    OneLineCarCodeByteCount = Encoding.Default.GetByteCount(OneLineCarCode);
                    TwoLineShowByteCount = Encoding.Default.GetByteCount(TwoLineShow);
                    ThreeLineShowByteCount = Encoding.Default.GetByteCount(ThreeLineShow);

                    foreach (tc_ledinfo modeLed in modeLedList)
                    {
                        if (!PingHelper.TestNetConnectity(modeLed.LedIp))
                        {
                            LogFile.WriteLogMessage("条屏不在线，IP：" + modeLed.LedIp + "条屏名称：" + modeLed.LedName);
                            continue;
                        }

                        string returnCarCode = "";

                        returnCarCode = Socket_SendLedMessage.GetHexStringDate(OneLineCarCode, 0);

                        // Special mode sends line one plus a single specially encoded line two.
                        // Normal mode sends three plain text lines, with a space appended to line
                        // two.
                        if (IsSpecialShow)
                        {
                            // A null TwoLineShow is encoded as an empty string.
                            returnCarCode += Socket_SendLedMessage.GetHexStringSpicalShow(TwoLineShow ?? "", 1);
                        }
                        else
                            returnCarCode = returnCarCode + Socket_SendLedMessage.GetHexStringDate(TwoLineShow + " ", 1) + Socket_SendLedMessage.GetHexStringDate(ThreeLineShow, 2);

                        //第一行处理
                        string returnLineGroup = "";
                        if (OneLineCarCodeByteCount > 8)
                            returnLineGroup = Socket_SendLedMessage.SetShowModelHex(1, 0, LedFristColor);
                        else
                            returnLineGroup = Socket_SendLedMessage.SetShowModelHex(0, 0, LedFristColor);
                        //第二行处理
                        if (TwoLineShowByteCount > 8 || IsSpecialShow)
                            returnLineGroup += Socket_SendLedMessage.SetShowModelHex(1, 1, LedTwoColor);
                        else
                            returnLineGroup += Socket_SendLedMessage.SetShowModelHex(0, 1, LedTwoColor);
                        //第三行处理
                        if (!IsSpecialShow)
                        {
                            if (ThreeLineShowByteCount > 8)
                                returnLineGroup += Socket_SendLedMessage.SetShowModelHex(1, 2, LedThreeColor);
                            else
                                returnLineGroup += Socket_SendLedMessage.SetShowModelHex(0, 2, LedThreeColor);
                        }
                        Socket_SendLedMessage.SendClientMessage(StringToByte.strToToHexByte(returnCarCode + returnLineGroup), modeLed.LedIp, modeLed.Port);

                        LogFile.WriteLogMessage("【发送BV50条屏信息】,OneLineCarCode:" + OneLineCarCode +
                                                ",TwoLineShow:" + TwoLineShow +
                                                ",ThreeLineShow:" + ThreeLineShow);
                    }
                }
                else
                {
                    LogFile.WriteLogMessage("获取BV50屏信息失败！");
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("发送BV50条屏信息显示异常：" + ex.ToString());
            }
        }

        /// <summary>
        /// Maps only the exact text 无车牌 to 未识别车辆. Any other value, including null, is returned
        /// unchanged.
        /// </summary>
        public string ConvertCarCode(string CarCode)
        {
            if (CarCode == "无车牌")
                return "未识别车辆";
            else
            {
                return CarCode;
            }
        }

        /// <summary>
        /// 发送车牌显示的 LED屏
        /// </summary>
        /// <param name="modeLed"></param>
        private void Send_CarCodeLedInfo( tc_ledinfo modeLed)
        {
            if (modeLed != null)
            {
                // An unreachable screen ends the whole sequence before any text is built or any
                // lock is taken.
                if (!PingHelper.TestNetConnectity(modeLed.LedIp))
                {
                    LogFile.WriteLogMessage("条屏不在线，IP：" + modeLed.LedIp + "条屏名称：" + modeLed.LedName);
                    return;
                    
                }
                string CarCodeLedInfo = string.Empty;
                int chargeRuleID = 0;
                // The show time comes from the virtual GetMessageShowTime, which is 5 unless a
                // subclass overrides it. The same value is used for every message in the sequence.
                int MessageShowTime = GetMessageShowTime();
                List<tc_usercrdtm_in> crdtm_in_list = null;
                ACS_Parking.BLL.pb_dictype bll_dictype = new ACS_Parking.BLL.pb_dictype();
                //一位多车和车费信息
                if (!string.IsNullOrEmpty(NewCarCode))
                {
                    // Text containing 元 is treated as a ready-made message. No info text is
                    // computed for it, and it is sent unchanged as the last message of the
                    // sequence.
                    if (!NewCarCode.Contains("元"))
                    {
                        // For a long-term user, the text is chosen by ValidityDaty. With
                        // LongUserValidReminder at 7, a value of -1 gives the overdue text, 5
                        // gives the near-expiry tips and 30 gives the long-user text. The balance
                        // and multi-car checks below may then replace that choice.
                        if (Userinfo != null || View_deptuser != null)
                        {
                            if (ValidityDaty == -1)
                            {
                                CarCodeLedInfo = CustomOverdueShowInfo();
                            }
                            else if (ValidityDaty <= ModelInfo.LongUserValidReminder)
                            {
                                //长期车辆过期后的上屏信息
                                CarCodeLedInfo = CustomLongUserValidTips();
                            }
                            else
                            {
                                CarCodeLedInfo = CustomLongUserShowInfo();
                            }

                            //20180917如果用户储值金额>0，则显示储值信息
                            if (Balance > 0)
                            {
                                // A positive balance overrides the validity-based text chosen
                                // above.
                                CarCodeLedInfo = this.GetCarCodeLedLongUserValidReminder();
                            }

                            //长期车内部1X4显示临时车信息
                            if (GateClass.LongUerInTempUserCharge(NewCarCode, ref chargeRuleID))
                            {
                                if (Userinfo != null)
                                {
                                    crdtm_in_list = GateClass.GetLongUserCrdtm_in_List(Userinfo);
                                }
                                string sInfo = "";
                                if (crdtm_in_list != null && crdtm_in_list.Count > 0)
                                {
                                    // Joins the plates with commas. Records with plates "A1" and
                                    // "B2" give "A1,B2", with no trailing comma.
                                    for (int i = 0; i < crdtm_in_list.Count; i++)
                                    {
                                        sInfo += crdtm_in_list[i].CarCode;
                                        if (i != crdtm_in_list.Count - 1)
                                            sInfo += ",";
                                    }
                                }
                                // The first '|' marks where the plate list goes. A template "X|Y"
                                // with plates "A1,B2" gives "XA1,B2Y". Any text after a second '|'
                                // is dropped.
                                string alterTemplate = bll_dictype.Get_DicItemValue("PD1X4参数配置", "一位多车提醒");
                                if (alterTemplate.Contains('|'))
                                    CarCodeLedInfo = alterTemplate.Split('|')[0] + sInfo + alterTemplate.Split('|')[1];
                                else
                                    CarCodeLedInfo = alterTemplate;
                            }
                        }
                        else if (NewCarCode.Contains("@"))
                        {
                            // For a code containing '@', the whole NewCarCode is used as the
                            // dictionary item key.
                            CarCodeLedInfo = bll_dictype.Get_DicItemValue("PD1X4参数配置", NewCarCode);
                        }
                        else if (NewCarCode.Contains("#"))
                        {
                            // For a code containing '#', the first character is dropped, wherever
                            // the '#' is. For example, "#abc" becomes "abc".
                            CarCodeLedInfo = NewCarCode.Substring(1);
                        }
                        else
                        {
                            //20181210 如果有元信息或者无牌信息没必要 显示车牌
                            if (!NewCarCode.Contains("无"))
                            {
                                // Prepends two spaces to the temporary-vehicle text. A code
                                // containing 无 gets no info text, so only the plate line is sent
                                // for it.
                                CarCodeLedInfo = "  " + CustomTempUserShowInfo();
                            }
                        }
                    }
                }
                //从下面的代码开始要加锁，否则led屏显示会不同步
                tc_ledinfo ledLock;
                // Finds or adds the first entry with this screen's IP in the static list, holding
                // a lock on the list itself. That entry then serves as the monitor for the whole
                // timed sequence. Two tasks aimed at the same IP therefore take turns, even when
                // they hold different tc_ledinfo objects.
                lock (lockLeds)
                {
                    if (lockLeds.FindAll(p => p.LedIp == modeLed.LedIp).Count <= 0)
                    {
                        lockLeds.Add(modeLed);//增加到数组中
                    }
                    ledLock = lockLeds.Find(i => i.LedIp == modeLed.LedIp);
                }
                bool isLock = false;
                try
                {
                    // The ref flag records whether the monitor was acquired, and the finally block
                    // exits only in that case.
                    System.Threading.Monitor.Enter(ledLock, ref isLock);
                    // A custom ledMsg is the only message sent. The 1.5 s sleep happens inside the
                    // monitor, so the next sequence for this IP starts no earlier than that.
                    if(!string.IsNullOrEmpty(ledMsg))
                    {
                        Send_LedInfo(modeLed, ledMsg, MessageShowTime);
                        Thread.Sleep(1500);
                        return;
                    }
                    //拼接完毕，准备刷屏
                    if (!NewCarCode.Contains("元"))
                    {
                        // The plate line is cut to at most its last 8 bytes, then shown for
                        // MessageShowTime before the info text follows 1.5 s later.
                        var OneLineCarCode = ConvertCarCode(OperateDataClass.GetDisPlayCarCode(NewCarCode));
                        if (OneLineCarCode == "无车牌")
                        {
                            OneLineCarCode += "  ";
                        }
                        OneLineCarCode = CutStringByte(OneLineCarCode, 8);
                        Send_LedInfo(modeLed, OneLineCarCode, MessageShowTime);
                        Thread.Sleep(1500);
                    }
                    // The channel-control text takes priority over CarCodeLedInfo, and only one of
                    // the two is sent.
                    if (IsChannleControl)
                    {
                        Send_LedInfo(modeLed, CustomChannelControlShowInfo(), MessageShowTime);
                        Thread.Sleep(1500);
                    }
                    else if (!string.IsNullOrEmpty(CarCodeLedInfo))
                    {
                        Send_LedInfo(modeLed, CarCodeLedInfo, MessageShowTime);
                        Thread.Sleep(1500);
                    }
                    // The 元 message is sent last, with no sleep after it, so the monitor is
                    // released right after this send.
                    if (NewCarCode.Contains("元"))
                    {
                        Send_LedInfo(modeLed, NewCarCode, MessageShowTime);
                    }
                }
                finally
                {
                    if (isLock)
                        System.Threading.Monitor.Exit(ledLock);
                }
            }
            else
            {
                LogFile.WriteLogMessage("没有找到相关的车牌条屏信息");
            }
        }

        /// <summary>
        /// 获取消息显示时间
        /// </summary>
        /// <returns></returns>
        public virtual int GetMessageShowTime()
        {
            // Show time passed to Socket_NewLed.led_set_carcode for every plate-screen message in
            // the base class.
            return 5;
        }
        /// <summary>
        /// 前台调屏发送 led屏信息
        /// </summary>
        /// <param name="model"></param>
        /// <param name="LedInfo"></param>
        /// <param name="MessageShowTime"></param>
        private void Send_LedInfo(tc_ledinfo model, string LedInfo, int MessageShowTime)
        {
            // Makes up to three attempts, 50 ms apart, and stops at the first return code of 0.
            // After a third failure only the log lines remain, and no exception is raised.
            for (int i = 0; i < 3; i++)
            {
                int returnCode = -1;
                returnCode = Socket_NewLed.led_set_carcode('s', model.LedNo, model.LedIp, model.Port, MessageShowTime, LedInfo);
                if (returnCode == 0)
                {
                    LogFile.WriteLogMessage("刷新车牌条 屏数字" + LedInfo + "，返回值：" + returnCode);
                    
                    return;
                }
                LogFile.WriteLogMessage("重新刷新车牌条屏数字" + LedInfo + "，返回值：" + returnCode);
                Thread.Sleep(50);
            }           
        }

        /// <summary>
        /// 发送计费显示的 LED屏
        /// </summary>
        /// <param name="model"></param>
        public virtual void Send_ChargeLedInfo(tc_ledinfo model)
        {
        }
        #region 取指定数量的字符
        /// <summary>
        /// 指定字符串的长度 
        /// </summary>
        /// <param name="inputStr">原始字符串</param>
        /// <param name="byteLength"></param>
        /// <returns></returns>
        private static string CutStringByte(string inputStr, int byteLength)
        {
            // Returns the input unchanged when it fits within byteLength, or when trimming throws.
            var rStr = inputStr;
            try
            {
                if (Encoding.Default.GetByteCount(inputStr) > byteLength)
                {
                    int i = inputStr.Length, j = 0;
                    // Walks back from the end, summing byte counts until they exceed byteLength.
                    // For ASCII "ABCDEFGHIJ" with a limit of 8, the loop stops at i=1 with j=9.
                    // The i++ step moves to index 2, giving "CDEFGHIJ", which is 8 bytes.
                    while (j <= byteLength)
                    {
                        j += Encoding.Default.GetByteCount(inputStr[--i].ToString());
                    }
                    // Steps forward past the character that pushed the total over the limit, so
                    // the kept tail stays within byteLength.
                    i++;
                    rStr = inputStr.Substring(i, inputStr.Length - i);
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage(inputStr + "剪切字符串至指定长度,异常" + ex.ToString());
            }

            return rStr;
        }
        #endregion


        #region 一些初始化屏显示的方法
        /// <summary>
        /// Repeats the threshold test itself, so it gives a sensible result even when called
        /// without the check in Send_CarCodeLedInfo. Below the threshold it expands placeholders in
        /// the configured template.
        /// </summary>
        public virtual string CustomLongUserValidTips()
        {
            string CarCodeLedInfo = "";
            //获取长期卡要显示的内容
            #region 使用通用提示
            if (ValidityDaty <= ModelInfo.LongUserValidReminder)
                CarCodeLedInfo = GetCustomLineValue(ConfigInfo.Led_CustomLongUserValidShowInfo);
            else
            {
                CarCodeLedInfo = CustomLongUserShowInfo();
            }
            #endregion
            return CarCodeLedInfo;
        }

        /// <summary>
        /// This method and the Custom* methods after it follow one rule: return the configured
        /// ConfigInfo text when it is non-empty, otherwise the built-in default.
        /// </summary>
        public virtual string CustomLongUserShowInfo()
        {
            string CarCodeLedInfo = "长期车 ";
            if (!string.IsNullOrEmpty(ConfigInfo.Led_CustomLongUserShowInfo))
                CarCodeLedInfo = ConfigInfo.Led_CustomLongUserShowInfo;
            return CarCodeLedInfo;
        }

        public virtual string CustomOverdueShowInfo()
        {
            string message = "过期车辆";
            if (!string.IsNullOrEmpty(ConfigInfo.Led_OverdueShowInfo))
                message = ConfigInfo.Led_OverdueShowInfo;
            return message;
        }

        public virtual string CustomStoredValueUsersShowInfo()
        {
            string message = "储值车辆";
            if (!string.IsNullOrEmpty(ConfigInfo.Led_CustomStoredValueUsersShowInfo))
                message = ConfigInfo.Led_CustomStoredValueUsersShowInfo;
            return message;
        }

        public virtual string CustonOverStopShowInfo()
        {
            string message = "超停车辆";
            if (!string.IsNullOrEmpty(ConfigInfo.Led_CustomOverStopShowInfo))
                message = ConfigInfo.Led_CustomOverStopShowInfo;
            return message;
        }

        public virtual string CustonWithholdShowInfo()
        {
            string message = "代扣车辆";
            if (!string.IsNullOrEmpty(ConfigInfo.Led_CustomWithholdShowInfo))
                message = ConfigInfo.Led_CustomWithholdShowInfo;
            return message;
        }

        public virtual string CustonETCShowInfo()
        {
            string message = "ETC车辆";

            if (!string.IsNullOrEmpty(ConfigInfo.Led_CustomETCCostShowInfo))
                message = ConfigInfo.Led_CustomETCCostShowInfo;

            return message;
        }

        public virtual string CustomTempUserShowInfo()
        {
            string message = "临时车";
            if (!string.IsNullOrEmpty(ConfigInfo.Led_CustomTempUserShowInfo))
                message = ConfigInfo.Led_CustomTempUserShowInfo;
            return message;
        }

        public virtual string CustomChannelControlShowInfo()
        {
            string message = "管制车辆";
            if (!string.IsNullOrEmpty(ConfigInfo.Led_CustomChannelControlShowInfo))
                message = ConfigInfo.Led_CustomChannelControlShowInfo;
            return message;
        }

        public virtual string CustomChannelControl2ShowInfo()
        {
            string message = "禁止入内";
            if (!string.IsNullOrEmpty(ConfigInfo.Led_CustomChannelControl2ShowInfo))
                message = ConfigInfo.Led_CustomChannelControl2ShowInfo;
            return message;
        }

        /// <summary>
        /// 20181223 数据方式播报长期车剩余天数
        /// </summary>
        /// <param name="timer"></param>
        public static void DXPlayLongUserSoundIn(object timer, int LongUserValidReminder)
        {
            int i = Convert.ToInt32(timer);

            // Stops immediately if other playback is already flagged. The same flag is checked
            // again between every clip below.
            if (ConfigInfo.isPlaying)
                return;
            // The intro clip is given 1300 ms. The amount text for LongUserValidReminder is then
            // spoken one character per clip, 400 ms each.
            DXPlaySound("你的有效期剩余R.wav", 1300);
            //获取金额
            string RMBMoney = ACS_Parking.Commons.PlaySound.getRMB(Convert.ToDecimal(LongUserValidReminder));
            // An empty amount text becomes 零元, so at least one value is always spoken.
            if (RMBMoney == string.Empty)
                RMBMoney = "零元";
            if (ConfigInfo.isPlaying)
            {
                return;
            }
           
            //播放元不需要播素元
            if (RMBMoney.Length == 2)
            {
                // A two-character text starting with 贰 becomes 两元.
                string m1 = RMBMoney.Substring(0, 1);
                if (m1 == "贰")
                {
                    RMBMoney = "两元";
                }
            }
            if (RMBMoney.Length == 4)
            {
                // A four-character text starting with 壹 loses that first character, keeping the
                // remaining three.
                string m1 = RMBMoney.Substring(0, 1);
                if (m1 == "壹")
                {
                    RMBMoney = RMBMoney.Substring(1, 3);
                }
            }
           //播放金额
            for (int n = 0; n < RMBMoney.Length; n++)
            {
                // Re-checked before each character, so setting ConfigInfo.isPlaying cuts the
                // readout short between clips.
                if (ConfigInfo.isPlaying)
                {
                    return;
                }
                //语音播写余额
                string tempVal = PlaySound.checkandDXplaySound(RMBMoney[n]);
                DXPlaySound(tempVal, 400);
            }
           
        }

        /// <summary>
        /// Exit variant of the readout. It applies the same amount-text rules but never checks
        /// ConfigInfo.isPlaying, and uses fixed sleeps after each PlayVoiceFile call.
        /// </summary>
        public static void DXPlayLongUserSoundOut(object timer, int LongUserValidReminder)
        {         
            //播放长期车的提示
            PlaySound.PlayVoiceFile("你的有效期剩余R.wav");
            Thread.Sleep(1300);

            //获取金额
            string RMBMoney = ACS_Parking.Commons.PlaySound.getRMB(Convert.ToDecimal(LongUserValidReminder));
            if (RMBMoney == string.Empty)
                RMBMoney = "零元";
            if (RMBMoney.Length == 2)
            {
                string m1 = RMBMoney.Substring(0, 1);
                if (m1 == "贰")
                {
                    RMBMoney = "两元";
                }
            }
            if (RMBMoney.Length == 4)
            {
                string m1 = RMBMoney.Substring(0, 1);
                if (m1 == "壹")
                {
                    RMBMoney = RMBMoney.Substring(1, 3);
                }
            }
            //播放金额
            for (int n = 0; n < RMBMoney.Length; n++)
            {
                //语音播写余额

                string tempVal = PlaySound.checkandDXplaySound(RMBMoney[n]);
                PlaySound.PlayVoiceFile(tempVal);
                Thread.Sleep(400);
            }

        }
        #region MCI播报
        /// <summary>
        /// Starts a clip, then polls ConfigInfo.isPlaying once per Thread.Sleep(1) for timer+1
        /// rounds. The wait therefore lasts at least about timer milliseconds.
        /// </summary>
        public static void DXPlaySound(string VideoFileName, int timer)
        {
            PlaySound.playInSound(VideoFileName, timer);
            for (int i = 0; i <= timer; i++)
            {
                if (ConfigInfo.isPlaying)
                {
                    // When the flag is set mid-wait, the MCI alias "song" is closed at once and
                    // the method returns.
                    SoundPlayerAsync.mciSendString("close song", null, 0, 0);
                    return;
                }
                Thread.Sleep(1);
            }
            // When the wait ends normally, the same MCI alias is closed.
            SoundPlayerAsync.mciSendString("close song", null, 0, 0);
        }  
        #endregion

        #endregion

        /// <summary>
        /// 解析和获取自定义的LED显示字符串
        /// </summary>
        /// <param name="CustomValue">{type}测试{IsAlterUser}-输入自定义的字符串</param>
        /// <returns></returns>
        public virtual string GetCustomLineValue(string CustomValue)
        {
            // Replaces each {Name} placeholder with the value of this object's member of that
            // name. For example, "{ValidityDaty}天" with ValidityDaty 12 becomes "12天".
            string returnCustomValue = CustomValue;
            //获取对象的实体信息
            //正则表达式判断
            var pattern = "{[a-zA-Z]+}";
            // Only ASCII letters are matched inside the braces, so placeholders containing digits
            // or underscores stay as literal text.
            var regex = new Regex(pattern, RegexOptions.Compiled);
            string message;
            if (regex.IsMatch(returnCustomValue))
            {
                MatchCollection avalues = regex.Matches(returnCustomValue);
                foreach (var av in avalues)
                {
                    message = av.ToString().Replace("{", "").Replace("}", "");
                    // Replace changes every occurrence at once, so a placeholder that appears
                    // again later in the match list is already gone and is a no-op. A null from
                    // GetModelValue makes String.Replace delete the placeholder.
                    returnCustomValue = returnCustomValue.Replace(av.ToString(), GetModelValue(message, this));
                }
            }

            return returnCustomValue;
        }

        /// <summary>
        /// 反射方式 根据实体的字段名获取指定对象的值
        /// </summary>
        /// <param name="FieldName"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public string GetModelValue(string FieldName, object obj)
        {
            try
            {
                Type Ts = obj.GetType();
                object o = null;
                // Looks for a public property first, then a public field. If neither exists,
                // GetField returns null and the dereference throws. The catch then logs the error
                // and returns null.
                var propertyInfo = Ts.GetProperty(FieldName);
                if (propertyInfo != null)
                    o = Ts.GetProperty(FieldName).GetValue(obj, null);
                else
                    o = Ts.GetField(FieldName).GetValue(obj);
                // Convert.ToString turns a null member value into an empty string, and the
                // following line also returns "" for it.
                string value = Convert.ToString(o);

                if (string.IsNullOrEmpty(value)) return "";
                return value;
            }
            catch (System.Exception ex)
            {
                LogFile.WriteErrorLogMessage(string.Format("根据字段名:【{0}】获取字段值异常: {1}", FieldName, ex.Message));
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Static list shared by every device instance. It keeps one lock entry per screen IP.
        /// Send_CarCodeLedInfo only ever adds to it.
        /// </summary>
        private static List<tc_ledinfo> lockLeds = new List<tc_ledinfo>();
    }
}
