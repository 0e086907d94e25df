/*
 * Holds the state of one vehicle at an exit lane and turns it into LED text, charge-amount
 * displays and voice prompts. When an entry record is attached, plate, serial, charge rule, entry
 * time and stop time come from that record instead of from the base device. The charge figures
 * (PaidAmount, Balance, ElectronicPayAmount) and flags such as IsNonSecretOrWithhold, IsETCOut and
 * IsLongUserToTemp pick which configured template or audio file each display gets. Money reaches
 * the LEDs through Send_ChargeMoney, which sends an XML-serialized copy whose plate text is
 * replaced by the amount, so this object keeps its own plate. Most display and voice methods catch
 * and log their exceptions, so a failing device does not stop the exit flow.
 */
using PakingVideo_ParkingCharge;
using ACS_Parking.BLL;
using ACS_Parking.Commons;
using ACS_Parking.Commons.CommonData;
using ACS_Parking.Commons.CommonInterface;
using ACS_Parking.Commons.VideoRecognition;
using ACS_Parking.Model;
using ACS_SocketLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using Util;
using tc_channel = ACS_Parking.BLL.tc_channel;
using tc_ledinfo = ACS_Parking.Model.tc_ledinfo;
using tc_userinfo = ACS_Parking.BLL.tc_userinfo;
using tc_usercrdtm_in = ACS_Parking.Model.tc_usercrdtm_in;
using view_camerabychannel = ACS_Parking.Model.view_camerabychannel;

namespace Rennemex.Parking.Process_Trigger
{
    /// <summary>
    /// Exit-side vehicle state. The plate constructor sets InOrOut to 1, and DeepCopy and
    /// Send_ChargeMoney rebuild the object through XmlSerializer, so a copy carries only its public
    /// read-write members.
    /// </summary>
    public class OutUserinfo : AbstractDevice
    {
         
        /// <summary>
        /// Backing field for model_UserCrdtmIn. When it is non-null, it takes precedence over the
        /// base values for Serial, NewCarCode, ChargeRuleID, InTime and StopTime, and it also feeds
        /// InGuid and CarCode2.
        /// </summary>
        private tc_usercrdtm_in _model_UserCrdtmIn;
        public bool WhiteUser { get; set; }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to rebuild the object for DeepCopy
        /// and Send_ChargeMoney. It passes a null plate, serial, result and camera, with the
        /// current time.
        /// </summary>
        public OutUserinfo()
            : this(null, null, DateTime.Now, null, null)
        {
        }

        /// <summary>
        /// 出口车辆信息
        /// </summary>
        /// <param name="model_UserCrdtmIn"></param>
        /// <param name="currentTime"></param>
        /// <param name="result"></param>
        /// <param name="triggerCamerabychannel"></param>
        public OutUserinfo(tc_usercrdtm_in model_UserCrdtmIn, DateTime currentTime, CameraResult result, view_camerabychannel triggerCamerabychannel)
            : this(model_UserCrdtmIn.CarCode, model_UserCrdtmIn.Serial,currentTime, result, triggerCamerabychannel)
        {
            // The record is assigned only after the chained constructor has run, so the setter
            // compares the record's plate with base.NewCarCode as the base left it. The model must
            // not be null, because its CarCode and Serial are read while chaining, before this
            // body runs.
            this.model_UserCrdtmIn = model_UserCrdtmIn;
        }
        /// <summary>
        /// 出口有牌车辆信息
        /// </summary>
        /// <param name="carCode"></param>
        /// <param name="serial"></param>
        /// <param name="currentTime"></param>
        /// <param name="result"></param>
        /// <param name="triggerCamerabychannel"></param>
        public OutUserinfo(string carCode, string serial,DateTime currentTime,CameraResult result, view_camerabychannel triggerCamerabychannel)
            : base(carCode, serial,currentTime,result, triggerCamerabychannel)
        {
            // Without a recognition result, the exit image path stays null.
            if (result != null) OutImagePath = result.imagePath;
            // Arrears status is looked up once, from the plate passed in at construction. Later
            // plate changes do not refresh it.
            IsArrearsCar = new tc_carin_flag().IsArrearsCar(carCode);
            // 1 marks the exit side. ShowLedAndVideo logs this value together with the charge
            // data.
            InOrOut = 1;
        }
         
        /// <summary>
        /// 是否欠缴车辆
        /// </summary>
        public bool IsArrearsCar;

        public bool IsNeedPursue;

        public List<ArrearData> lstArrearData;

        public List<DateTime> ListChargeTime;

        public string outAlertMessage;

        /// <summary>
        /// While this is true, GetMessageShowTime keeps its default show time of 5 even for amount
        /// text.
        /// </summary>
        public bool IsAutoOpen;

        /// <summary>
        /// Ticket-box address used by SendTicketBoxLedShowReceivableAmount.
        /// </summary>
        public string StationNo;

        /// <summary>
        /// 是否是城管出口满车
        /// </summary>
        public bool IsTriggerCar = false;
        /// <summary>
        /// 是否是不开账和预缴出场
        /// </summary>
        public bool IsNonSecretOrWithhold = false;
        /// <summary>
        /// 是否多人值守
        /// </summary>
        public bool IsPeopleOnduty = false;

        public decimal currentReceivedAmount = 0;

        public decimal currentUsedReceivedAmount = 0;

        public bool IsSendJQRXChange = false;
        /// <summary>
        /// 追收金额
        /// </summary>
        public decimal TotalAmount = 0;
        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal ReceivedAmount = 0;
        /// <summary>
        /// 挂账金额
        /// </summary>
        public decimal NotChargeDK = 0;
        /// <summary>
        /// 减免金额
        /// </summary>
        public decimal ReductionCost = 0;
        /// <summary>
        /// 误差金额
        /// </summary>
        public decimal NotCharge = 0;
        /// <summary>
        /// 欠费拦截原因类型
        /// out情况是：0有欠费存在 1追收金额大点 2多人收费 3金额关联 4无有效追收记录异常追缴
        /// </summary>
        public int outAlertType = -1;
        
        /// <summary>
        /// ETC车出口交易订单号
        /// </summary>
        public string etcExitOrderNo = "";
        /// <summary>
        /// 应缴金额
        /// </summary>
        public decimal ReceivableAmount = 0;
        /// <summary>
        /// 已交金额
        /// </summary>
        public decimal PaidAmount = 0;
        /// <summary>
        /// 【出场车辆】收费的时候是0，车辆芯片过期是-1，长期卡车验证是-2，挂账抬杆-3
        /// </summary>
        public int ChargeType = 0;

        /// <summary>
        /// Starts as an empty instance rather than null.
        /// </summary>
        public ChargeClassModelEx ChargeClassModelEx = new ChargeClassModelEx();

        public bool IsPayOrAfterPay = false;

        public tc_usercrdtm_in model_UserCrdtmIn
        {
            get { return _model_UserCrdtmIn; }
            set
            {
                _model_UserCrdtmIn = value;
                // A null record skips the lookup, and so does a record whose plate equals the base
                // plate. User info is fetched only when the record brings a different plate.
                // Setting null also makes the overriding getters fall back to the base values.
                if (value != null && _model_UserCrdtmIn.CarCode != base.NewCarCode)
                {
                    GetUserinfoByCarCode(_model_UserCrdtmIn.CarCode);
                }
            }
        }

        /// <summary>
        /// 出场图片路径
        /// </summary>
        public string OutImagePath { get; set; }

         /// <summary>
         /// Fallback text that StopTime returns when no entry record is attached. GetLineShow and
         /// GetBV50LineShow compare StopTime with this default text to choose the auto-departure
         /// line.
         /// </summary>
         public string _stopTime = "0秒";
        public string StopTime
        {
            get
            {
                // With an entry record, the stop time is recomputed on every read from CurrentTime
                // and the entry's Crdtm. While a record is attached, the setter therefore has no
                // visible effect.
                if (model_UserCrdtmIn != null)
                    return PublicClass.Get_StopTime(CurrentTime, model_UserCrdtmIn.Crdtm);
                else
                    return _stopTime;
              
            }
            set { _stopTime = value; }
        }

        public string InGuid
        {
            get
            {
                if (model_UserCrdtmIn != null)
                    return model_UserCrdtmIn.GUID;
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// The setter writes base.Serial, but the getter prefers the entry record, so a value set
        /// here shows only while model_UserCrdtmIn is null.
        /// </summary>
        public string Serial
        {
            get
            {
                if (model_UserCrdtmIn != null)
                    return model_UserCrdtmIn.Serial;
                else
                    return base.Serial;
            }
            set
            {
                base.Serial = value;
            }
        }

        /// <summary>
        /// Same pattern as Serial: the setter writes the base value, and the getter returns the
        /// record's plate whenever a record is attached. Send_ChargeMoney stores its amount text
        /// through this setter on the copy.
        /// </summary>
        public string NewCarCode
        {
            get
            {
                if (model_UserCrdtmIn != null)
                    return model_UserCrdtmIn.CarCode;
                else
                    return base.NewCarCode;
            }
            set
            {
                base.NewCarCode = value;
            }
        }

        public string CarCode2
        {
            get
            {
                if (model_UserCrdtmIn != null)
                    return model_UserCrdtmIn.CarCode2;
                else
                    return string.Empty;
            }

        }


        /// <summary>
        /// Without an entry record, the entry time equals CurrentTime, which gives a zero duration.
        /// </summary>
        public DateTime InTime
        {
            get { if (model_UserCrdtmIn != null) return model_UserCrdtmIn.Crdtm; else return CurrentTime; }
        }

        /// <summary>
        /// Same pattern as Serial. The rule ID read here decides the long-user branches in the line
        /// builders, where any value above 1000 counts as a long-user rule.
        /// </summary>
        public int ChargeRuleID
        {
            get
            {
                if (model_UserCrdtmIn != null)
                    return model_UserCrdtmIn.ChargeRuleID;
                else
                    return base.ChargeRuleID;
            }
            set
            {
                base.ChargeRuleID = value;
            }
        }

        public string InChannelName
        {
            get
            {
                if (model_UserCrdtmIn != null)
                {
                    // The channel name is looked up through tc_channel on every read; it is not
                    // cached.
                    return new tc_channel().Get_ChannelName(model_UserCrdtmIn.ChannelID);
                }
                else
                {
                    return "";
                }
            }
        }

        public int CarType
        {
            get
            {
                // Recognition details come from Result only when a result exists and its pateno is
                // not the empty string. Otherwise 0 is returned. CarColor, Plate_Color, CarBrand
                // and Reliability use the same guard and return an empty string instead.
                if (Result != null && Result.pateno != string.Empty)
                    return Result.CarType;
                else
                    return 0;
            }
        }

        public string CarColor
        {
            get
            {
                if (Result != null && Result.pateno != string.Empty)
                    return Result.CarColor;
                else
                    return string.Empty;
            }
        }

        public string Plate_Color
        {
            get
            {
                if (Result != null && Result.pateno != string.Empty)
                    return Result.Plate_Color;
                else
                    return string.Empty;
            }
        }

        public string CarBrand
        {
            get
            {
                if (Result != null && Result.pateno != string.Empty)
                    return Result.CarBrand;
                else
                    return string.Empty;
            }
        }

        public string Reliability
        {
            get
            {
                if (Result != null && Result.pateno != string.Empty)
                    return Result.Reliability;
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// GetMessageShowTime reads this flag. Once the vehicle is charged, amount text gets a show
        /// time of 0.
        /// </summary>
        public bool IsChargeOK = false;

        /// <summary>
        /// 报警类型
        /// </summary>
        
        public int AmountType;

        private CarChargeType _carChargeType;
        public CarChargeType carChargeType { get { return _carChargeType; } set { _carChargeType = value; } }

        private string _reductionName;
        public string ReductionName { get { return _reductionName; } set { _reductionName = value; } }
        /// <summary>
        /// 微电商优惠券对象
        /// </summary>
        public List<MallConsumerReliefModel> lstMallConsumerReliefModel
        {
            get
            {
                // Without ReliefOnline, each read returns a new empty list, so items added to it
                // are not kept.
                if (ReliefOnline != null)
                {
                    return ReliefOnline.MallConsumerReliefModelList;
                }
                else
                    return new List<MallConsumerReliefModel>();
            }
        }

        /// <summary>
        /// 线上优惠金额
        /// </summary>
        public decimal WebJMAmount;
        /// <summary>
        /// 电子支付金额
        /// </summary>
        public decimal ElectronicPayAmount;

        /// <summary>
        /// An exit counts as ETC whenever an ETC order number is set. The line builders then switch
        /// to their ETC output, unless IsNonSecretOrWithhold is also set, which takes precedence.
        /// </summary>
        public bool IsETCOut { get { return !string.IsNullOrEmpty(etcExitOrderNo); } }

        /// <summary>
        /// 减免优惠信息
        /// </summary>
        public ReliefOnline ReliefOnline;

        public bool IsGjfUser { get; set; }
        /// <summary>
        /// 白名单优惠额
        /// </summary>
        private WebRelief _webReliefInfo;
        /// <summary>
        /// The public wrapper lets XmlSerializer include the relief info in copies.
        /// </summary>
        public WebRelief WebReliefInfo
        {
            get { return _webReliefInfo; }
            set { _webReliefInfo = value; }
        }


        /// <summary>
        /// 显示不带恭喜 播放优惠额 播放余额
        /// </summary>
        public void ShowLedAndVideo(string ledMsgStr = "")
        {
            try
            {
                // ledMsg is replaced, even by an empty string, before LedShowMoney runs, so the
                // LED step and the voice step both see the new text.
                LogFile.WriteLogMessage("【出场】开始RV150显示和播报收费信息");
                //再次时刻LED信息
                this.ledMsg = ledMsgStr;

                //发送收费信息
                LedShowMoney();

                // && binds tighter than ||. Voice plays when a non-zero amount is due on an exit
                // that is neither withhold nor ETC, or whenever message text was passed. Example:
                // PaidAmount 8 with IsETCOut true and an empty ledMsg plays nothing; the same case
                // with ledMsg set plays.
                if (PaidAmount != 0 && !IsNonSecretOrWithhold && !IsETCOut || !string.IsNullOrEmpty(ledMsg))
                {
                    SendMessageRV150PlayVideo();
                }

                LogFile.WriteLogMessage("【发送条屏费用信息】,CarCode:" + NewCarCode + ",ChannelID:" + ChannelID
                                             + ",ChargeMoney:" + PaidAmount + ",StopTime:" + StopTime
                                             + ",InOrOut:" + InOrOut + ",IsLongUser:" + IsLongUser + ",IsChargeOK:" + IsChargeOK);
                LogFile.WriteLogMessage("【出场】结束RV150显示和播报收费信息");
              
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("无人值守RV150显示信息，播放语音失败！" + ex.ToString());
            }
        }

        /// <summary>
        /// 显示条屏语音优惠额和余额
        /// </summary>
        public override void SendMessagePlayVideo()
        {
            try
            {
                Thread.Sleep(100);

                // Only screens on this channel with LedType 4, 5 or 6 are addressed. The filter is
                // SQL text built from ChannelID.
                List<tc_ledinfo> ListLedModel = bll_led.GetModelList("ChannelID='" + ChannelID + "' and (LedType='4'or LedType='5' or LedType='6')");
                if (ListLedModel != null && ListLedModel.Count > 0)
                {

                    foreach (var model in ListLedModel)
                    {
                        // Screens that do not answer a ping are logged and skipped, so one offline
                        // screen does not block the rest.
                        if (!Util.PingHelper.TestNetConnectity(model.LedIp))
                        {
                            LogFile.WriteLogMessage("条屏不在线，IP：" + model.LedIp + "条屏名称：" + model.LedName);
                            continue;
                        }

                        string sendStr = string.Empty;
                        //“祝你一路顺风”换成会员到期提醒
                        if (IsOpenDeviceInfo)
                        {

                            // The expiry reminder shows only when the remaining validity is
                            // between 1 and LongUserValidReminder days. Example: with a reminder
                            // value of 7, ValidityDaty 3 shows the reminder, while 0 or 10 shows
                            // the plain farewell.
                            if (ValidityDaty > 0 && ValidityDaty <= ModelInfo.LongUserValidReminder)
                            {
                                sendStr += Socket_SendLedMessage.GetReplayValidity("祝你一路顺风", ValidityDaty);
                            }
                            else
                                sendStr += Socket_SendLedMessage.GetPlayHYGL("祝你一路顺风");
                         
                        }
                        else
                        {
                            if (PaidAmount > 0)
                            {
                                if (Userinfo != null && Userinfo.Balance > 0)
                                {
                                    // When the balance covers the charge, only the remaining
                                    // balance is sent, and continue skips the shared send at the
                                    // end of the loop. Example: Balance 30 and PaidAmount 10 send
                                    // 20.
                                    if (Userinfo.Balance >= PaidAmount)
                                    {
                                        sendStr += Socket_SendLedMessage.GetBalanceInfo(Userinfo.Balance - PaidAmount);
                                        Socket_SendLedMessage.SendClientMessage(StringToByte.strToToHexByte(sendStr), model.LedIp, model.Port);
                                        continue;
                                    }
                                    else
                                    {
                                        // An insufficient balance adds this prefix, and the amount
                                        // due is still appended below.
                                        sendStr += Socket_SendLedMessage.GetPlayHYGL("余额不足");
                                    }
                                }
                                else if (IsLongUserToTemp)
                                {
                                    sendStr += Socket_SendLedMessage.GetPlayHYGL("场内已停其它车辆");
                                }
                                else if (ValidityDaty == -1)
                                {
                                    sendStr += Socket_SendLedMessage.GetPlayHYGL("长期车过期");
                                }
                                // Whatever prefix was chosen, the amount due is appended. Every
                                // PaidAmount > 0 path except the sufficient-balance one therefore
                                // ends with the amount.
                                sendStr += Socket_SendLedMessage.GetReplayDate(PaidAmount);
                            }
                            else if ("无车牌".Equals(NewCarCode))
                            {
                                sendStr += Socket_SendLedMessage.GetPlayHYGL("请稍候");
                            }
                            else if (!string.IsNullOrEmpty(ledMsg))
                            {
                                sendStr += Socket_SendLedMessage.GetPlayHYGL(ledMsg);
                            }
                        }
                        // One send per online screen, carrying the assembled text converted to hex
                        // bytes.
                        Socket_SendLedMessage.SendClientMessage(StringToByte.strToToHexByte(sendStr), model.LedIp, model.Port);
                       
                    }

                }
            }
            catch (Exception ex)
            {
                LogFile.WriteLogMessage("一体屏发送语音失败！" + ex);
            }
        }

        /// <summary>
        /// 调屏语音
        /// </summary>
        public override void SendRV150OnLinePlayVideo()
        {
            try
            {
                // A single player instance serves every screen in the loop.
                Send_RV150PlayVoideMessage rv150PlayVideo = new Send_RV150PlayVoideMessage();


                List<tc_ledinfo> ListLedModel = bll_led.GetModelList("ChannelID='" + ChannelID + "' and (LedType='4'or LedType='5' or LedType='6')");
                if (ListLedModel != null && ListLedModel.Count > 0)
                {
                    foreach (var model in ListLedModel)
                    {
                        if (!Util.PingHelper.TestNetConnectity(model.LedIp))
                        {
                            LogFile.WriteLogMessage("条屏不在线，IP：" + model.LedIp + "条屏名称：" + model.LedName);
                            continue;
                        }
                        string ledIp = model.LedIp;
                        // Voice commands go to the screen's configured port plus one. For example,
                        // a screen on port 5005 receives voice on 5006.
                        int ledPort = model.Port + 1;

                        if (IsOpenDeviceInfo)
                        {

                            if (ValidityDaty > 0 && ValidityDaty <= ConfigInfo.LongUserValidReminder)
                            {
                                // ValidityDaty is passed only in the reminder call; every other
                                // call passes 0 days.
                                rv150PlayVideo.RV150PlayVoide(ledIp, ledPort, Send_RV150PlayVoideMessage.GetPlayVoidPathList("19.mp3", "20.mp3", "", 0, "", "", "", "", ValidityDaty, ""));
                            }
                            else
                                rv150PlayVideo.RV150PlayVoide(ledIp, ledPort, Send_RV150PlayVoideMessage.GetPlayVoidPathList("19.mp3", "", "", 0, "", "", "", "", 0, ""));
                        }
                        else
                        {
                            if (PaidAmount > 0)
                            {
                                if (Userinfo != null && Userinfo.Balance > 0)
                                {
                                    if (Userinfo.Balance >= PaidAmount)
                                    {
                                        // When the balance covers the charge, the amount spoken is
                                        // the remaining balance, not the charge. Example: Balance
                                        // 30 and PaidAmount 10 speak 20.
                                        rv150PlayVideo.RV150PlayVoide(ledIp, ledPort, Send_RV150PlayVoideMessage.GetPlayVoidPathList("23.mp3", "", "", Userinfo.Balance - PaidAmount, "", "", "", "", 0,""));
                                    }
                                    else
                                    {
                                        rv150PlayVideo.RV150PlayVoide(ledIp, ledPort, Send_RV150PlayVoideMessage.GetPlayVoidPathList("24.mp3", "18.mp3", "", PaidAmount, "", "", "", "", 0, ""));
                                    }
                                }
                                else if (IsPlayLongUserAlter)
                                {
                                    // Unlike the LED text in SendMessagePlayVideo, this branch is
                                    // keyed on IsPlayLongUserAlter rather than IsLongUserToTemp.
                                    rv150PlayVideo.RV150PlayVoide(ledIp, ledPort, Send_RV150PlayVoideMessage.GetPlayVoidPathList("25.mp3", "18.mp3", "", PaidAmount, "", "", "", "", 0, ""));
                                }
                                else if (ValidityDaty == -1)
                                {
                                    rv150PlayVideo.RV150PlayVoide(ledIp, ledPort, Send_RV150PlayVoideMessage.GetPlayVoidPathList("28.mp3", "18.mp3", "", PaidAmount, "", "", "", "", 0, ""));
                                }
                                else
                                    rv150PlayVideo.RV150PlayVoide(ledIp, ledPort, Send_RV150PlayVoideMessage.GetPlayVoidPathList("18.mp3", "", "", PaidAmount, "", "", "", "", 0, ""));
                            }
                            else if ("无车牌".Equals(NewCarCode))
                            {
                                // The audio file name is built from the text through GetPlayVoide
                                // plus the .mp3 extension.
                                rv150PlayVideo.RV150PlayVoide(ledIp, ledPort, Send_RV150PlayVoideMessage.GetPlayVoidPathList(Socket_SendLedMessage.GetPlayVoide("请稍候", false) + ".mp3", "", "", 0, "", "", "", "", 0, ""));
                            }
                            else if (!string.IsNullOrEmpty(ledMsg))
                            {
                                rv150PlayVideo.RV150PlayVoide(ledIp, ledPort, Send_RV150PlayVoideMessage.GetPlayVoidPathList(Socket_SendLedMessage.GetPlayVoide(ledMsg, false) + ".mp3", "", "", 0, "", "", "", "", 0, ""));
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LogFile.WriteLogMessage("一体屏发送语音失败！" + ex);
            }
        }

        #region 发送收费信息

        /// <summary>
        /// 使用默认的方法发送金额给Led
        /// </summary>
        public override void LedShowMoney()
        {
            // The base display runs first and the separate amount copy second, so the charge
            // message follows whatever the base sent.
            base.LedShowMoney();
            Send_ChargeMoney();
        }

        /// <summary>
        /// 同时发送车牌和金额
        /// </summary>
        public override void SendCarcodeAndPayLed()
        {
            // Same order as LedShowMoney: the base plate and amount send runs first, then the
            // amount copy.
            base.SendCarcodeAndPayLed();
            Send_ChargeMoney();
        }

        /// <summary>
        /// 发送收费条屏金额信息
        /// </summary>
        public void Send_ChargeMoney()
        {
            //延时150毫秒接口间隔
            Thread.Sleep(150);

            var outUserinfo = DeepCopyHelper.DeepCopyWithXmlSerializer<OutUserinfo>(this);
            // The copy targets only the plate screen and the charge screen, whatever LED types
            // this object carries.
            outUserinfo.LedTypes.Clear();
            outUserinfo.LedTypes.Add(DeviceEnum.CarCodeLed);
            outUserinfo.LedTypes.Add(DeviceEnum.ChargeLed);
            //clone一个对象，避免在sendService的发送出场车牌LED信息方法里把 NewCarCode改变了，导致丢失 PaidAmount.ToString().PadLeft(6,' ')信息
            if (outUserinfo.PaidAmount.ToString().Length < 3)
                outUserinfo.NewCarCode = "收费" + outUserinfo.PaidAmount.ToString().PadLeft(2, ' ') + "元";
            else
                outUserinfo.NewCarCode = outUserinfo.PaidAmount.ToString().PadLeft(6, ' ') + "元";
            // The amount text replaces the plate on the copy before the copy goes to the service.
            // Amounts shorter than three characters get a prefix and are padded to width 2; longer
            // ones are right-aligned in width 6. Examples: 5 gives "收费 5元", and 12.5 gives "
            // 12.5元". The trailing 元 is what GetMessageShowTime detects.
            JudeIsSendLedMessageByService(outUserinfo);
        }

        #endregion

        /// <summary>
        /// 调用条屏统一入口
        /// </summary>
        public override void SendLedMessageInfo()
        {
            // IsLongUserToTemp is recomputed first, so anything the base reads from it reflects
            // the current plate.
            GetIsLongUserCarCodeAlterAgain();
            base.SendLedMessageInfo();
        }

    
        /// <summary>
        /// 获取出场组合屏显示信息
        /// </summary>
        /// <param name="twoLineShow"></param>
        /// <param name="threeLineShow"></param>
        /// <param name="fourLineShow"></param>
        public override void GetLineShow(out string twoLineShow, out string threeLineShow, out string fourLineShow)
        {
            // The outputs are set before the try, so every path, including a caught exception,
            // returns defined strings. A throw midway can leave earlier lines filled.
            twoLineShow = string.Empty;
            threeLineShow = string.Empty;
            fourLineShow = string.Empty;
            try
            {
                
                // Rule IDs above 1000 take the long-user branches. For example, 1001 does, while
                // 1000 and below use the plain exit-cost template.
                var isLongUserRule = ChargeRuleID > 1000;
                if (isLongUserRule)
                {
                    // The special ValidityDaty values -1 and -2 are checked before balance, so an
                    // expired long user with a balance still sees the overdue template.
                    if (ValidityDaty == -1)
                    {
                        twoLineShow = GetCustomLineValue(ConfigInfo.Led_CustomOverdueCostShowInfo);
                         
                    }
                    else if (ValidityDaty == -2)
                    {
                        twoLineShow = CustomLongUserShowInfo();
                         
                    }
                    else if (Balance > 0 && PaidAmount > 0)
                    {
                       twoLineShow = GetCustomLineValue(ConfigInfo.Led_CustomStoredValueCostShowInfo);
                        
                    }
                    else
                    {
                        // A long user with nothing to pay gets the validity tip; one with a charge
                        // gets the generic exit-cost template.
                        if (PaidAmount == 0)
                        {
                            twoLineShow = CustomLongUserValidTips();
                        }
                        else
                        {
                            twoLineShow = GetCustomLineValue(ConfigInfo.Led_CustomOutCostShowInfo);
                        }
                    }
                }
                else
                {
                     twoLineShow = GetCustomLineValue(ConfigInfo.Led_CustomOutCostShowInfo);
                }
                // The auto-departure line appears only when the stop time still reads the default
                // "0秒" and the rule is a long-user rule.
                if (StopTime == "0秒" && isLongUserRule)
                {
                    
                    threeLineShow = GetCustomLineValue(ConfigInfo.Led_CustomLongUserAutoDepartureShowInfo);
                }
                else
                {
                    if (isLongUserRule)
                    {
                        if (Balance > 0)
                        {
                            // GetBalanceInfo returns empty when there is a balance but no charge
                            // and no electronic payment. In that case the stored-value stop-time
                            // template is used instead.
                            threeLineShow = GetBalanceInfo();
                            if (string.IsNullOrEmpty(threeLineShow))
                            {
                                threeLineShow = GetCustomLineValue(ConfigInfo.Led_CustomStoredValueStopTimeShowInfo);
                            }
                        }
                        else if (ValidityDaty == -1)
                        {
                            threeLineShow = GetCustomLineValue(ConfigInfo.Led_CustomOverdueStopTimeShowInfo);
                        }
                        else
                        {
                            threeLineShow = CustomLongUserShowInfo() + GetCustomLineValue(ConfigInfo.Led_CustomOutStopTimeShowInfo);
                        }
                    }
                    else
                    {
                        if (IsLongUserToTemp)
                        {
                            threeLineShow = GetCustomLineValue(ConfigInfo.Led_CustomOverStopStopTimeShowInfo);
                        }
                        else
                        {
                            threeLineShow = CustomTempUserShowInfo() + GetCustomLineValue(ConfigInfo.Led_CustomOutStopTimeShowInfo);
                        }
                    }
                }
                
                // The withhold and ETC overrides run last and replace both lines, with withhold
                // winning when both apply.
                if (IsNonSecretOrWithhold)
                {
                    twoLineShow = GetCustomLineValue(ConfigInfo.Led_CustomWithholdCostShowInfo);
                    threeLineShow = GetCustomLineValue(ConfigInfo.Led_CustomWithholdStopTimeShowInfo);
                }
                else if (IsETCOut)
                {
                    twoLineShow = GetCustomLineValue(ConfigInfo.Led_CustomETCCostShowInfo);
                    threeLineShow = GetCustomLineValue(ConfigInfo.Led_CustomETCStopTimeShowInfo);
                }
                // The fourth line is the configured exit message, whatever the vehicle.
                fourLineShow = ConfigInfo.LedOutShowMessage;
            }
            catch (Exception ex)
            {
                LogFile.WriteLogMessage("发送组合屏信息失败！" + ex);
            }
        }



        /// <summary>
        /// 条屏余额显示
        /// </summary>
        public decimal SurplusBalance
        {
            get
            {
                // The result can go negative. Example: Balance 50 with ElectronicPayAmount 20
                // gives 30, and Balance 10 with 20 gives -10.
                return Balance - ElectronicPayAmount;
            }
        }

        /// <summary>
        /// No charge with an electronic payment selects the "sufficient" balance template, and any
        /// positive charge selects the "insufficient" one. Every other case returns empty, and
        /// callers substitute their own line.
        /// </summary>
        private string GetBalanceInfo()
        {
            //Balance小于等于ElectronicPayAmount需要给优惠，显示优惠额就可以了
            if (PaidAmount == 0 && ElectronicPayAmount > 0)
            {
                return GetCustomLineValue(ConfigInfo.Led_CustomStoredBalanceSufficientShowInfo);
            }

            //正常余额支付流程,余额够优惠不够PaidAmount>0,余额不够PaidAmount=0
            else if (PaidAmount > 0)
            {
                return GetCustomLineValue(ConfigInfo.Led_CustomStoredBalanceInsufficientShowInfo);
            }

             return string.Empty;
        }

        public override int GetMessageShowTime()
        {
            // The default of 5 applies to plate text. Only amount text containing 元, on a lane
            // that is not auto-opened, changes it: 0 once charged, otherwise CarCodeLedShowTime.
            var showTime = 5;
            if (NewCarCode.Contains("元"))
            {
                if (!IsAutoOpen)
                {
                    if (IsChargeOK)
                        showTime = 0;
                    else
                        showTime = ModelInfo.CarCodeLedShowTime;
                }
            }
            return showTime;
        }

        public override string GetCarCodeLedLongUserValidReminder()
        {
            // The plate screen's long-user reminder always uses the configured long-user balance
            // template.
            return GetCustomLineValue(ConfigInfo.Led_CustomCarCodeLedLongUserBalanceShowInfo);
        }

        //调屏组合屏和一体屏
        public override void GetRV170LineShow(ref string OneLineCarCode, out string TwoLineShow)
        {
            TwoLineShow = string.Empty;
            try
            {
                // The stop-time template is appended to the caller's first line, which is why that
                // line is passed by ref.
                OneLineCarCode = OneLineCarCode + GetCustomLineValue(ConfigInfo.Led_CustomOutStopTimeShowInfo);

                var isLongUserRule = ChargeRuleID > 1000;
                if (isLongUserRule)
                {
                    if (ValidityDaty == -1)
                    {
                         TwoLineShow = GetCustomLineValue(ConfigInfo.Led_CustomOverdueCostShowInfo);
                    }
                    else if (ValidityDaty == -2)
                    {
                        TwoLineShow = CustomLongUserShowInfo();
                    }
                    else if (Balance > 0 && PaidAmount > 0)
                    {
                        TwoLineShow = GetCustomLineValue(ConfigInfo.Led_CustomStoredValueCostShowInfo);
                    }
                    else
                    {
                        if (PaidAmount == 0)
                        {
                            TwoLineShow = CustomLongUserValidTips();
                        }
                        else
                        {
                            TwoLineShow = GetCustomLineValue(ConfigInfo.Led_CustomOutCostShowInfo);
                        }
                    }
                }
                else
                {
                    // Apart from the withhold and ETC overrides, this mirrors GetLineShow's second
                    // line, except that temporary cars converted from long users get the over-stop
                    // cost template here.
                    if (IsLongUserToTemp)
                    {
                        TwoLineShow = GetCustomLineValue(ConfigInfo.Led_CustomOverStopCostShowInfo);
                    }
                    else
                    {
                        TwoLineShow = GetCustomLineValue(ConfigInfo.Led_CustomOutCostShowInfo);
                    }
                }
                // Withhold takes precedence over ETC when both flags hold.
                if (IsNonSecretOrWithhold)
                {
                    TwoLineShow = GetCustomLineValue(ConfigInfo.Led_CustomWithholdCostShowInfo);
                }
                else if (IsETCOut)
                {
                    TwoLineShow = GetCustomLineValue(ConfigInfo.Led_CustomETCCostShowInfo);
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("发送RV170调屏显示信息异常：" + ex);
            }
        }

        //调屏BV50
        public override void GetBV50LineShow(ref string OneLineCarCode, out string TwoLineShow, out string ThreeLineShow, out bool IsSpecialShow)
        {
            TwoLineShow = string.Empty;
            ThreeLineShow = string.Empty;
            IsSpecialShow = false;
            try
            {
                // As in GetRV170LineShow, the caller's first line gets the stop-time template
                // appended.
                OneLineCarCode = OneLineCarCode + GetCustomLineValue(ConfigInfo.Led_CustomOutStopTimeShowInfo);
                var isLongUserRule = ChargeRuleID > 1000;

                if (isLongUserRule)
                {
                    if (ValidityDaty == -1)
                    {
                        // IsSpecialShow marks that TwoLineShow holds the bare amount rather than a
                        // template. For example, PaidAmount 15 gives "15" with IsSpecialShow true.
                        IsSpecialShow = true;
                        TwoLineShow = PaidAmount.ToString();
                    }
                    else if (ValidityDaty == -2)
                    {
                        TwoLineShow = CustomLongUserShowInfo();
                    }
                    else if (Balance > 0 && PaidAmount > 0)
                    {
                        IsSpecialShow = true;
                        TwoLineShow = PaidAmount.ToString();
                    }
                    else
                    {
                        if (PaidAmount == 0)
                        {
                            TwoLineShow = CustomLongUserValidTips();
                        }
                        else
                        {
                            IsSpecialShow = true;
                            TwoLineShow = PaidAmount.ToString();
                        }
                    }
                }
                else
                {
                    IsSpecialShow = true;
                    TwoLineShow = PaidAmount.ToString();
                }
                //满长期车在场无充值记录
                if ((StopTime == "0秒")&&IsLongUser )
                {
                    // This auto-departure check uses IsLongUser together with the default stop
                    // time, not the rule-ID test that GetLineShow uses.
                    ThreeLineShow = GetCustomLineValue(ConfigInfo.Led_CustomLongUserAutoDepartureShowInfo);
                   
                }
                else
                {
                    if (isLongUserRule)
                    {
                        if (Balance > 0)
                        {
                            ThreeLineShow = GetBalanceInfo();
                        }
                        // Falls back to the long-user info when there is no balance or when
                        // GetBalanceInfo returned empty.
                        if (string.IsNullOrEmpty(ThreeLineShow)) ThreeLineShow = CustomLongUserShowInfo();
                    }
                    else
                    {
                        if (IsLongUserToTemp) ThreeLineShow = CustonOverStopShowInfo();
                        else ThreeLineShow = CustomTempUserShowInfo();
                    }
                }
                // Withhold and ETC both show the bare amount with the withhold info line.
                // IsSpecialShow keeps whatever value the earlier branch set.
                if (IsNonSecretOrWithhold)
                {
                    TwoLineShow = PaidAmount.ToString();
                    ThreeLineShow = CustonWithholdShowInfo();
                }
                else if (IsETCOut)
                {
                    TwoLineShow = PaidAmount.ToString();
                    ThreeLineShow = CustonWithholdShowInfo();
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("发送BV50条屏信息显示异常：" + ex);
            }
        }

        /// <summary>
        /// 刷新收费条屏金额
        /// </summary>
        /// <param name="model"></param>
        public override void Send_ChargeLedInfo(tc_ledinfo model)
        {
            // A missing screen and an unreachable screen are both logged with the same "not found"
            // message and end the call.
            if (model == null || !Util.PingHelper.TestNetConnectity(model.LedIp))
            {
                LogFile.WriteLogMessage("没有找到相关的收费条屏信息");
                return;
            }

            int showColor = 65535;
            int amountValue = 0;
            int decimalDigits = 0;
            string amountText = PaidAmount.ToString();
            // The number of digits after the point sets the scale sent with the integer amount:
            // one digit multiplies by 10, two or more multiply by 100, and none sends the whole
            // value. Examples: 12.5 gives 125 with 1 decimal, 3.75 gives 375 with 2, and 20 gives
            // 20 with 0; 1.234 is truncated to 123.
            int dotIndex = amountText.IndexOf('.');
            if (dotIndex >= 0)
            {
                if (amountText.Length - dotIndex - 1 == 1)
                {
                    decimalDigits = 1;
                    amountValue = (int)(PaidAmount * 10);
                }
                else
                {
                    decimalDigits = 2;
                    amountValue = (int)(PaidAmount * 100);
                }
            }
            else
            {
                amountValue = (int)PaidAmount;
            }

            int ret = Socket_NewLed.led_set_balance('b', model.LedNo, model.LedIp, model.Port, showColor, decimalDigits, amountValue);
            LogFile.WriteLogMessage("刷新收费条屏数字" + amountValue + "，返回值：" + ret);
            // Retries up to three times while the call returns non-zero, so there are at most four
            // sends in total.
            for (int retry = 0; retry < 3 && ret != 0; retry++)
            {
                ret = Socket_NewLed.led_set_balance('b', model.LedNo, model.LedIp, model.Port, showColor, decimalDigits, amountValue);
                LogFile.WriteLogMessage("重新刷新收费条屏数字" + amountValue + "，返回值：" + ret);
            }
        }

        /// <summary>
        /// 发送票箱，显示收费金额
        /// </summary>
        public void SendTicketBoxLedShowReceivableAmount()
        {
            try
            {
                // The ticket box at StationNo receives PaidAmount as text; failures are only
                // logged.
                Send_TicketBoxTcpService send = new Send_TicketBoxTcpService();
                send.SendTicketBoxLedShowReceivableAmount(StationNo, PaidAmount.ToString());
                LogFile.WriteLogMessage("发送票箱，显示收费金额，StationNo："+StationNo +"，ChargeMoney："+PaidAmount);
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("票箱显示收费信息失败：" + ex);
            }
        }

        /// <summary>
        /// 长期靠卡车在结算完后变成临时车的车牌把自动出场换成有效期提示
        /// </summary>
        public void GetIsLongUserCarCodeAlterAgain()
        {
            int chargeRuleID = 0;
            // IsLongUserToTemp becomes true only when user info exists, the gate check reports
            // this plate as charged as a temporary car under a long-user account, and the config
            // flag is on. Because && short-circuits, the gate check is skipped when Userinfo is
            // null. Every other case resets the flag to false.
            if (Userinfo != null && GateClass.LongUerInTempUserCharge(NewCarCode, ref chargeRuleID) && ConfigInfo.IsLongUserCarCodeAlter)
            {

                IsLongUserToTemp = true;
            }
            else
                IsLongUserToTemp = false;
        }

        
        public override void DXPlaySound()
        {
            try
            {
                ConfigInfo.isPlaying = false;
                int remainingDays = 0;
                tc_deptcarinfo bll_tc_deptcarinfo = new tc_deptcarinfo();

                Thread.Sleep(50);
                // The farewell plays for every vehicle. The long-user sound follows only for long
                // users or department cars whose validity data is found.
                PlaySound.PlayVoiceFile("祝您一路顺风.wav");
                tc_userinfo user = new tc_userinfo();
                bool isSpecialCase = ACS_Parking.Commons.EntityHelper.IsSpecialCase(NewCarCode);
                if (user.IsLongUserByCarCode(NewCarCode))
                {
                    if (PublicClass.GetLongUserInfor(NewCarCode, ref remainingDays))
                    {
                        
                        // A 1.5 s pause separates the farewell from the long-user sound.
                        Thread.Sleep(1500);
                        // Special-case plates still wait the pause but skip the second sound.
                        if (isSpecialCase == false)
                        {
                            DXPlayLongUserSoundOut(800, remainingDays);
                        }
                    }
                }
                else if (bll_tc_deptcarinfo.IsExist_CarCode(NewCarCode))
                {
                    // Department cars are checked only when the plate is not a long user, and
                    // their remaining days come from the department lookup.
                    if (PublicClass.GetDeptLongUserInfor(NewCarCode, ref remainingDays))
                    {
                        Thread.Sleep(1500);
                        if (isSpecialCase == false)
                        {
                            DXPlayLongUserSoundOut(800, remainingDays);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("播放进出场语音失败+" + ex);
            }
         
        }


        public override AbstractDevice DeepCopy()
        {
            // The copy carries only public read-write members, as XmlSerializer does. Read-only
            // properties such as InGuid are recomputed from the copied record.
            return DeepCopyHelper.DeepCopyWithXmlSerializer<OutUserinfo>(this);
        }
    }
}
