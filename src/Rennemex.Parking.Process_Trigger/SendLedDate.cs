/*
 * Pushes the remaining-space count held in PreCount to the parking lot's LED screens.
 * SendLedMessageInfo walks PreLedTypes, selects cached LED records by LedType code and
 * ParkingLotInfoID, and starts thread-pool tasks that call one of three senders. Each sender pings
 * a screen first and skips it if it is offline, then retries a failed send a few times. The tasks
 * read PreCount and InOrOut when they run, not when they are queued, so both should be set before
 * dispatch and left alone until the tasks finish. The remaining overrides give empty or null
 * results, because this device only shows counts.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.Model;
using ACS_Parking.Commons;
using Util;
using ACS_SocketLib;
using System.Threading;
using ACS_Parking.BLL;
using System.Threading.Tasks;
using tc_ledinfo = ACS_Parking.Model.tc_ledinfo;
using tc_channel = ACS_Parking.BLL.tc_channel;

namespace Rennemex.Parking.Process_Trigger
{
    public class SendLedDate : AbstractDevice
    {
        /// <summary>
        /// The list is static, so all instances share it and its order is the dispatch order. Only
        /// the five Pre values have switch cases below, so any other value added here sends
        /// nothing.
        /// </summary>
        public static List<DeviceEnum> PreLedTypes = new List<DeviceEnum>()
        {
            DeviceEnum.LedPre, DeviceEnum.CarCodeLedPre, DeviceEnum.RV150LedPre, DeviceEnum.RV170LedPre,DeviceEnum.BV50LedPre
        };


        /// <summary>
        /// 余位数
        /// </summary>
        public int PreCount = 0;

        /// <summary>
        /// 刷新条屏余位
        /// </summary>
        public void LedShowPreCount()
        {
            // LedShowPreCount passes this instance, with its PreCount and lot, to the inherited
            // routine. Exceptions are logged and not rethrown, so callers get no failure signal.
            try
            {
                JudeIsSendLedMessageByService(this);
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("条屏显示余位信息失败：" + ex.ToString());
            }
        }

        /// <summary>
        /// 最终会走这里统一发送消息
        /// 按余位屏类型分别发送余位信息
        /// </summary>
        public override void SendLedMessageInfo()
        {
            try
            {
                // When the list is empty, no screen is refreshed and nothing is logged.
                if(PreLedTypes.Count>0)
                {
                    foreach(DeviceEnum item in PreLedTypes)
                    {
                        switch(item)
                        {
                            case DeviceEnum.LedPre:
                                // LedType 1 screens go to Send_PreCountLedInfo as one list in a
                                // single task, so those screens are refreshed one after another.
                                var listModel = TableDataCache.AllLedinfo.FindAll(b => b.LedType == 1 && b.ParkingLotID == ParkingLotInfoID);
                                if (listModel != null && listModel.Count != 0)
                                {
                                    // 线程池实现异步
                                    Task.Factory.StartNew(() => { Send_PreCountLedInfo(listModel); });
                                }
                                break;
                            case DeviceEnum.CarCodeLedPre://余位
                                // Plate screens (LedType 3) are only included when their extension
                                // flag UseYuWeiLed is 1. Each one gets its own task, so a slow or
                                // retrying screen does not delay the others. The foreach variable
                                // is a fresh variable on each pass, so every lambda captures its
                                // own screen.
                                var list = TableDataCache.AllLedinfo.FindAll(b => b.LedType == 3 && b.ParkingLotID == ParkingLotInfoID&&b.ObjectExtend.UseYuWeiLed==1);
                                if (list != null && list.Count != 0)
                                {
                                    foreach (var modelyuwei in list)
                                    {
                                        Task.Factory.StartNew(() => { Send_CarCodeLedYuWei(modelyuwei); });
                                    }
                                }
                                break;
                            case DeviceEnum.RV150LedPre://余位
                                // LedType codes 4, 5 and 6 all go to SendLedMessagePrc, which
                                // picks the encoding from each record's LedType.
                                var listModel150 = TableDataCache.AllLedinfo.FindAll(b => b.LedType == 4 && b.ParkingLotID == ParkingLotInfoID);
                                if (listModel150 != null && listModel150.Count != 0)
                                {
                                    // 线程池实现异步
                                    Task.Factory.StartNew(() => { SendLedMessagePrc(listModel150); });
                                }
                                break;
                            case DeviceEnum.RV170LedPre://余位
                                var listModel170 = TableDataCache.AllLedinfo.FindAll(b => b.LedType == 5 && b.ParkingLotID == ParkingLotInfoID);
                                if (listModel170 != null && listModel170.Count != 0)
                                {
                                    // 线程池实现异步
                                    Task.Factory.StartNew(() => { SendLedMessagePrc(listModel170); });
                                }
                                break;
                            case DeviceEnum.BV50LedPre://余位
                                var listModelBV50 = TableDataCache.AllLedinfo.FindAll(b => b.LedType == 6 && b.ParkingLotID == ParkingLotInfoID);
                                if (listModelBV50 != null && listModelBV50.Count != 0)
                                {
                                    // 线程池实现异步
                                    Task.Factory.StartNew(() => { SendLedMessagePrc(listModelBV50); });
                                }
                                break;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // This only covers selecting the screens and queuing the tasks. Exceptions thrown
                // inside the tasks happen after this method has returned, so this block never
                // catches them.
                LogFile.WriteErrorLogMessage("屏发送消息(类内部用),异常" + ex.ToString());
            }
        }

        /// <summary>
        /// 刷新车牌条屏余位显示
        /// </summary>
        public void Send_CarCodeLedYuWei(tc_ledinfo model)
        {
            // An offline screen is logged and skipped with no retry.
            if (!PingHelper.TestNetConnectity(model.LedIp))
            {
                LogFile.WriteLogMessage("条屏不在线，IP：" + model.LedIp + "条屏名称：" + model.LedName);
                return;
            }

            // At most three attempts are made, and a return value of 0 counts as success. For
            // example, if the first two calls fail and the third returns 0, there are three calls
            // and two 50 ms pauses. If all three calls fail, the method only logs the failures.
            for (int k = 0; k < 3; k++)
            {
                int value = -1;
                value = Socket_NewLed.led_set_yuwei(model.LedNo, model.LedIp, model.Port,PreCount);
                if (value == 0)
                {
                    LogFile.WriteLogMessage("刷新车牌条屏数余位" + PreCount + "，返回值：" + value);
                    return;
                }
                else
                {
                    LogFile.WriteLogMessage("重新刷新车牌条屏余位" + PreCount + "，返回值：" + value);
                }
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Refreshes the number on each listed screen in order. Each screen gets one call plus up
        /// to three retries, with no delay between them.
        /// </summary>
        public void Send_PreCountLedInfo(List<tc_ledinfo> listModel)
        {
            if (listModel != null && listModel.Count > 0)
            {
                foreach (tc_ledinfo item in listModel)
                {
                    if (!PingHelper.TestNetConnectity(item.LedIp))
                    {
                        LogFile.WriteLogMessage("条屏不在线，IP：" + item.LedIp + "条屏名称：" + item.LedName);
                        continue;
                    }
                    // This mode value, like the literal arguments below, is passed to the LED
                    // library unchanged.
                    var mode = 0x8A;//静止-立即-从右边
                    int value = Socket_NewLed.led_set_shownumber(
                                           'b',
                                           item.LedNo,
                                           item.LedIp,
                                           item.Port,
                                            65535,
                                            mode,
                                            0,
                                            PreCount,
                                            0);
                    LogFile.WriteLogMessage("刷新余位条屏数字" + PreCount + "，返回值：" + value);
                    // Retries run only while value is non-zero. Example: the first call returns an
                    // error and the first retry returns 0, so the break ends the loop after two
                    // calls in total.
                    for (int j = 0; j < 3; j++)
                    {
                        if (value == 0)
                        {
                            break;
                        }
                        else
                        {
                            value = Socket_NewLed.led_set_shownumber(
                             'b',
                             item.LedNo,
                             item.LedIp,
                             item.Port,
                             65535,
                             mode,
                             0,
                             PreCount,
                             0);
                            LogFile.WriteLogMessage("重新刷新余位条屏数字" + PreCount + "，返回值：" + value);

                            if (value == 0)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // A null or empty list only writes this log line.
                LogFile.WriteLogMessage("没有找到相关的余位屏信息");
            }
        }

        /// <summary>
        /// 刷新余位屏显示
        /// </summary>
        /// <param name="listModel">余位屏列表</param>
        public void SendLedMessagePrc(List<tc_ledinfo> listModel)
        {
            try
            {
                if (listModel != null && listModel.Count > 0)
                {
                    
                    string strMessage = "";
                    // A count of 0 shows the full text instead of a number. Otherwise the count is
                    // padded to four digits: 37 gives "余位0037". PadLeft never truncates, so 12345
                    // stays five digits.
                    if (PreCount == 0)
                    {
                        strMessage = "车位已满";
                    }
                    else
                    {
                        strMessage = "余位" + PreCount.ToString().PadLeft(4, '0');
                    }
                    //进口延时
                    if (InOrOut == 0)
                    {
                        if (ConfigInfo.LedPepSleepTime > 0)
                        {
                            Thread.Sleep(ConfigInfo.LedPepSleepTime * 1000);
                        }
                        else
                        {
                            return;
                        }
                    }
                    foreach (tc_ledinfo item in listModel)
                    {
                        if (!PingHelper.TestNetConnectity(item.LedIp))
                        {
                            LogFile.WriteLogMessage("条屏不在线，IP：" + item.LedIp + "条屏名称：" + item.LedName);
                            continue;
                        }
                        // A new channel object is made for each screen to look up that screen's
                        // ChannelID. A result of "1" skips the screen, so only channels returning
                        // another value are refreshed. LedType 4, 6 and 5 map to encoding
                        // arguments 3, 2 and 1, and the text is coloured with LedPepColor.
                        tc_channel bllChannel = new tc_channel();
                        //获取进行通道的类型
                        string InorOut = bllChannel.Get_InorOutByChannelID(item.ChannelID);
                        //如果出口通道  则直接跳过不进行刷新条屏数量
                        if (InorOut == "1") continue;

                        //数据都转换成16进制
                        string sendLedMessage = "";
                        //如果是新屏4  直接发送中文
                        if (item.LedType == (int)DeviceEnum.RV150LedPre) { 
                            //标志车牌条屏
                            sendLedMessage = Socket_SendLedMessage.GetHexStringDate(strMessage, 3) + Socket_SendLedMessage.SetShowModelHex(0, 3, ConfigInfo.LedPepColor);
                        }
                        //如果是新屏6  直接发送中文
                        else if (item.LedType == 6)
                        {
                            //标志车牌条屏
                            sendLedMessage = Socket_SendLedMessage.GetHexStringDate(strMessage, 2) + Socket_SendLedMessage.SetShowModelHex(0, 2, ConfigInfo.LedPepColor);
                        }
                        else if (item.LedType == 5)
                        {
                            //标志车牌条屏
                            sendLedMessage = Socket_SendLedMessage.GetHexStringDate(strMessage, 1) + Socket_SendLedMessage.SetShowModelHex(0, 1, ConfigInfo.LedPepColor);
                        }
                        //发送消息
                        bool isSent = Socket_SendLedMessage.SendClientMessage(StringToByte.strToToHexByte(sendLedMessage), item.LedIp, item.Port);
                        // A failed send is retried up to three more times with no pause, so each
                        // screen gets at most four sends.
                        LogFile.WriteLogMessage("刷新余位条屏数字" + PreCount + "，返回值：" + isSent);
                        //如果发送失败  重新刷新3次
                        if (isSent == false)
                        {
                            for (int j = 0; j < 3; j++)
                            {
                                //发送消息
                                isSent = Socket_SendLedMessage.SendClientMessage(StringToByte.strToToHexByte(sendLedMessage), item.LedIp, item.Port);
                                LogFile.WriteLogMessage("重新刷新余位条屏数字" + PreCount + "，返回值：" + isSent);
                                if (isSent == true)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    LogFile.WriteLogMessage("没有找到相关的余位屏信息");
                }
            }
            catch (Exception ex)
            {
                // An exception anywhere in the loop ends processing of the remaining screens in
                // this list. Only this log line records it.
                LogFile.WriteErrorLogMessage("修改RV150条屏余位异常" + ex);
            }


        }

        /// <summary>
        /// The copy goes through XmlSerializer, so only members that XML serialization handles
        /// carry over; the public PreCount field does. The static PreLedTypes list is shared, not
        /// copied.
        /// </summary>
        public override AbstractDevice DeepCopy()
        {
            return DeepCopyHelper.DeepCopyWithXmlSerializer(this);
        }
        /// <summary>
        /// This device plays no video.
        /// </summary>
        public override void SendMessagePlayVideo()
        {
        }
        /// <summary>
        /// This device does no RV150 online playback either.
        /// </summary>
        public override void SendRV150OnLinePlayVideo()
        {
        }
        /// <summary>
        /// The out parameters must be assigned, so all three are set to null, meaning there is no
        /// line text to show.
        /// </summary>
        public override void GetLineShow(out string twoLineShow, out string threeLineShow, out string fourLineShow)
        {
            twoLineShow = null;
            threeLineShow = null;
            fourLineShow = null;
        }
        /// <summary>
        /// OneLineCarCode is passed back unchanged, and the second line is null.
        /// </summary>
        public override void GetRV170LineShow(ref string OneLineCarCode, out string TwoLineShow)
        {
            TwoLineShow = null;
        }
        /// <summary>
        /// No BV50 line text is given, and the special display flag is false.
        /// </summary>
        public override void GetBV50LineShow(ref string OneLineCarCode, out string TwoLineShow, out string ThreeLineShow, out bool IsSpecialShow)
        {
            TwoLineShow = null;
            ThreeLineShow = null;
            IsSpecialShow = false;
        }
        /// <summary>
        /// No long-term user reminder applies to a count screen, so the result is null.
        /// </summary>
        public override string GetCarCodeLedLongUserValidReminder()
        {
            return null;
        }
        /// <summary>
        /// Likewise, no custom tip is given.
        /// </summary>
        public override string CustomLongUserValidTips()
        {
            return null;
        }

        /// <summary>
        /// No sound is played.
        /// </summary>
        public override void DXPlaySound()
        {
        }
    }
}
