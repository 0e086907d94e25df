/*
 * Creates manual-open trigger records. ProcessHandControlRecords resolves the camera for a
 * channel, then AddManualTriggerRecord inserts a row with state 2, copying plate, image and
 * ExtendJson from the record GetModelByChannelID returns for that channel. Failures come back as a
 * null record.
 */
using System;
using ACS_Parking.DAL;
using ACS_Parking.Model;
using Util;

namespace ACS_Parking.Commons.CommonBusiness
{
    /// <summary>
    /// 手动开闸（遥控、手控盒）的触发记录
    /// </summary>
    public static class OperateRecordsClass
    {
        /// <summary>
        /// 触发记录状态：2 手动开闸（遥控、手控盒）
        /// </summary>
        internal const int TriggerState_Manual = 2;

        /// <summary>
        /// 手控盒开闸：按通道最近一次识别的车牌生成手动开闸触发记录
        /// </summary>
        /// <param name="channelID">通道编号</param>
        /// <param name="operatorID">操作员编号</param>
        /// <param name="imagePath">手动开闸抓拍图片</param>
        /// <param name="model">返回新增的触发记录（失败为null）</param>
        public static void ProcessHandControlRecords(int channelID, int operatorID, string imagePath, out tc_cartriggerrecords model)
        {
            // The channel cache is checked first, and the camera view only when the channel is
            // absent from it; if both miss, the record is stored with camera 0.
            int cameraID = 0;
            tc_channel channel = TableDataCache.AllChannelList.Find(b => b.ChannelID == channelID);
            if (channel != null)
                cameraID = channel.CameraID;
            else
            {
                view_camerabychannel camera = TableDataCache.AllModelCameraList.Find(b => b.ChannelID == channelID);
                if (camera != null) cameraID = camera.CameraID;
            }

            model = AddManualTriggerRecord(channelID, cameraID, operatorID, imagePath, "手控盒开闸");
        }

        /// <summary>
        /// 新增手动开闸触发记录：车牌、特征取该通道最近一次识别记录（没有时为“无车牌”）
        /// </summary>
        /// <param name="channelID">通道编号</param>
        /// <param name="cameraID">相机编号</param>
        /// <param name="operatorID">操作员编号</param>
        /// <param name="imagePath">抓拍图片（为空时取识别记录的图片）</param>
        /// <param name="remark">开闸方式、原因</param>
        /// <returns>新增的触发记录，失败为null</returns>
        internal static tc_cartriggerrecords AddManualTriggerRecord(int channelID, int cameraID, int operatorID, string imagePath, string remark)
        {
            try
            {
                // When this lookup returns null, the plate becomes 无车牌, the image is the caller's
                // or empty, and ExtendJson is null.
                tc_cartriggerrecords last = new ACS_Parking.BLL.tc_cartriggerrecords().GetModelByChannelID(channelID, 0);

                // A caller image takes precedence over the looked-up one; CarCodeIn is stored
                // empty and the trigger time is normalized with TrimToSecond.
                tc_cartriggerrecords model = new tc_cartriggerrecords
                {
                    CameraID = cameraID,
                    ChannelID = channelID,
                    CarCode = last != null && !string.IsNullOrEmpty(last.CarCode) ? last.CarCode : "无车牌",
                    CarImage = !string.IsNullOrEmpty(imagePath) ? imagePath : (last != null && last.CarImage != null ? last.CarImage : string.Empty),
                    TriggerDate = ACS_Parking.BLL.BllHelper.TrimToSecond(DateTime.Now),
                    TriggerState = TriggerState_Manual,
                    CarCodeIn = string.Empty,
                    OperatorID = operatorID,
                    Remark = remark ?? string.Empty,
                    ExtendJson = last != null ? last.ExtendJson : null
                };
                // The id from Add is written back into the model, so callers receive the stored
                // record with its key.
                model.Id = DbHelperMySQL.Add(model, "tc_cartriggerrecords", "Id");
                LogFile.WriteLogMessage("【" + remark + "】保存手动开闸触发记录，编号：" + model.Id + "，通道：" + channelID + "，车牌：" + model.CarCode + "，操作员：" + operatorID);
                return model;
            }
            catch (Exception ex)
            {
                // Any exception, including one from the lookup, is logged with its message only
                // and yields null, which ProcessHandControlRecords passes through its out
                // parameter.
                LogFile.WriteErrorLogMessage("保存手动开闸触发记录异常，通道：" + channelID + "，" + ex.Message);
                return null;
            }
        }
    }
}
