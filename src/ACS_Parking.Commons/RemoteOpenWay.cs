/*
 * Sends an open or close command to a parking channel's barrier through that channel's recognition
 * camera and, after a successful open, stores a manual trigger record. OpenGate looks up the
 * camera in TableDataCache.AllModelCameraList and builds a camera driver from its brand type. It
 * refuses to act while the barrier reports an urgent open or close state. Otherwise it passes the
 * plate and image of the channel's latest trigger record to OperateGate. Each failure, including
 * an exception, is logged and returned as 1, 2 or 3, so callers never receive the camera's own
 * result code.
 */
using System;
using ACS_Parking.Commons.CommonBusiness;
using ACS_Parking.Commons.VideoRecognition;
using ACS_Parking.Model;
using Util;

namespace ACS_Parking.Commons
{
    /// <summary>
    /// 远程（遥控）开关闸：通过通道的识别相机发送道闸命令，并保存手动开闸触发记录
    /// </summary>
    public static class RemoteOpenWay
    {
        /// <summary>
        /// 远程开闸或关闸
        /// </summary>
        /// <param name="channel">通道</param>
        /// <param name="openType">操作类型（遥控开闸、手控盒开闸、关闸...）</param>
        /// <param name="model">返回开闸的触发记录（关闸或失败为null）</param>
        /// <param name="operatorID">操作员编号</param>
        /// <param name="reason">开关闸原因</param>
        /// <returns>0：成功；1：失败（无通道、无相机、命令失败）；2：道闸处于紧急开闸状态；3：道闸处于紧急关闸状态</returns>
        public static int OpenGate(tc_channel channel, OpenGateType openType, out tc_cartriggerrecords model, int operatorID, string reason)
        {
            // The out parameter is cleared before the try block so every return path, the catch
            // included, leaves it null unless the open record is saved at the end.
            model = null;
            // Only used to label log lines; every type other than Close, HandControl included, is
            // logged as an open.
            string command = openType == OpenGateType.Close ? "关闸" : "开闸";
            try
            {
                if (channel == null)
                {
                    LogFile.WriteLogMessage("【远程" + command + "】通道不存在，不处理");
                    return 1;
                }

                // Prefers the camera row whose CameraID matches the one configured on the channel;
                // if that gives no row, the first cached camera on the channel is used, and the
                // call fails only when the channel has none.
                view_camerabychannel camera = TableDataCache.AllModelCameraList.Find(b => b.ChannelID == channel.ChannelID && b.CameraID == channel.CameraID);
                if (camera == null)
                    camera = TableDataCache.AllModelCameraList.Find(b => b.ChannelID == channel.ChannelID);
                if (camera == null)
                {
                    LogFile.WriteLogMessage("【远程" + command + "】未找到通道" + channel.ChannelID + "的相机");
                    return 1;
                }

                AbstractCamera _camera = null;
                // Brand types 1, 2 and 3 are the only ones with a driver; any other value leaves
                // _camera null and returns 1 below.
                switch (camera.CameraBrandType)
                {
                    case 1: _camera = new Dahua_Camera(); break;
                    case 2: _camera = new NewIdentify_Camera(); break;
                    case 3: _camera = new CameraE(); break;
                }
                if (_camera == null)
                {
                    LogFile.WriteLogMessage("【远程" + command + "】不支持的相机类型：" + camera.CameraBrandType + "，通道：" + channel.ChannelID);
                    return 1;
                }

                string cameraID = camera.CameraID.ToString();
                int doValue = 1;
                // doValue starts at 1, so a check that returns true without setting it, or sets
                // some other value, does not stop the command; only a true result with 2 or 3
                // returns early, and that value becomes the return code.
                if (_camera.CheckGateStateIsUrgent(cameraID, openType, ref doValue) && (doValue == 2 || doValue == 3))
                {
                    LogFile.WriteLogMessage("【远程" + command + "】通道" + channel.ChannelID + "道闸处于" + (doValue == 2 ? "紧急开闸" : "紧急关闸") + "状态，不处理");
                    return doValue;
                }

                //通道最近一次识别的车辆
                tc_cartriggerrecords last = new ACS_Parking.BLL.tc_cartriggerrecords().GetModelByChannelID(channel.ChannelID, 0);
                // With no earlier trigger record, or one without a plate, the command is sent with
                // the plate text 无车牌 and an empty image path.
                string carCode = last != null && !string.IsNullOrEmpty(last.CarCode) ? last.CarCode : "无车牌";
                string imagePath = last != null && last.CarImage != null ? last.CarImage : string.Empty;

                int ret = _camera.OperateGate(cameraID, openType, channel.ChannelID, imagePath, operatorID, carCode, DateTime.Now, reason);
                LogFile.WriteLogMessage("【远程" + command + "】通道：" + channel.ChannelID + "，相机：" + cameraID + "，方式：" + openType
                    + "，操作员：" + operatorID + "，原因：" + reason + "，返回：" + ret);
                // Any nonzero camera result is reported as 1; the actual value only appears in the
                // log line above.
                if (ret != 0)
                    return 1;

                // Close commands never create a trigger record, so model stays null for them. For
                // opens the remark starts with the hand-control or remote label and appends the
                // reason after a colon only when one is given, e.g. HandControl with reason X
                // gives 手控盒开闸：X.
                if (openType != OpenGateType.Close)
                {
                    string remark = (openType == OpenGateType.HandControl ? "手控盒开闸" : "遥控开闸") + (string.IsNullOrEmpty(reason) ? "" : "：" + reason);
                    model = OperateRecordsClass.AddManualTriggerRecord(channel.ChannelID, camera.CameraID, operatorID, imagePath, remark);
                }
                return 0;
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("【远程" + command + "】异常，" + ex.ToString());
                return 1;
            }
        }
    }
}
