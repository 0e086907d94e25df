/*
 * Writes camera recognition results into tc_cartriggerrecords, using TriggerState 0 to mark rows
 * produced by a camera. UpdateTriggerInfo deletes a camera's state-0 rows stamped at or before a
 * given time. AddCameraTrigger inserts a new state-0 row built from a CameraResult, resolving the
 * channel through TableDataCache.AllModelCameraList and packing brand, feature code, colors,
 * vehicle type and reliability into the ExtendJson column. Both methods log and return false
 * instead of throwing when the database call fails.
 */
using System;
using ACS_Parking.DAL;
using ACS_Parking.Model;
using Newtonsoft.Json;
using Util;

namespace ACS_Parking.Commons
{
    /// <summary>
    /// 相机触发记录（tc_cartriggerrecords）的保存
    /// </summary>
    public static class UpdateSql
    {
        /// <summary>
        /// 识别触发记录状态：0 相机识别
        /// </summary>
        private const int TriggerState_Camera = 0;

        /// <summary>
        /// 删除该相机此前的识别触发记录（每个相机只保留最近一次识别）
        /// </summary>
        /// <param name="cameraID">相机编号</param>
        /// <param name="currentTime">本次触发时间</param>
        /// <returns>是否执行成功</returns>
        public static bool UpdateTriggerInfo(int cameraID, DateTime currentTime)
        {
            try
            {
                // The delete is limited to TriggerState 0, so rows with any other state are kept,
                // and TriggerDate<= means a row stamped exactly at currentTime is removed as well.
                // Returns true even when no row matched; the count only decides whether a log line
                // is written.
                int count = DbHelperMySQL.ExecuteSql(
                    "delete from tc_cartriggerrecords where CameraID=@CameraID and TriggerState=@TriggerState and TriggerDate<=@TriggerDate",
                    ACS_Parking.BLL.BllHelper.Param("@CameraID", cameraID), ACS_Parking.BLL.BllHelper.Param("@TriggerState", TriggerState_Camera), ACS_Parking.BLL.BllHelper.TimeParam("@TriggerDate", currentTime));
                if (count > 0)
                    LogFile.WriteLogMessage("删除相机" + cameraID + "此前的触发记录" + count + "条");
                return true;
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("删除相机" + cameraID + "触发记录异常，" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 保存相机识别触发记录（车牌、图片、通道，车辆特征存入扩展信息）
        /// </summary>
        /// <param name="cameraID">相机编号</param>
        /// <param name="currentTime">触发时间</param>
        /// <param name="result">识别结果</param>
        /// <returns>是否保存成功</returns>
        public static bool AddCameraTrigger(int cameraID, DateTime currentTime, CameraResult result)
        {
            try
            {
                int channelID = result == null ? 0 : result.channelid;
                // The camera row is matched on cameraID plus the result's channel; with no result
                // or a channel of 0 the channel filter is skipped and the first cached row for the
                // camera wins. If nothing matches, a second search ignores the channel, e.g.
                // result.channelid 5 with the camera cached only on channel 7 stores channel 7;
                // with no cached row at all the result's channel, or 0, is kept.
                view_camerabychannel camera = TableDataCache.AllModelCameraList.Find(b => b.CameraID == cameraID
                    && (channelID == 0 || b.ChannelID == channelID));
                if (camera == null)
                    camera = TableDataCache.AllModelCameraList.Find(b => b.CameraID == cameraID);
                if (camera != null)
                    channelID = camera.ChannelID;

                // The extension object is serialized even when result is null, so ExtendJson holds
                // a JSON object with the object's default field values rather than being empty.
                tc_cartriggerrecords_ExtendJsonObject extend = new tc_cartriggerrecords_ExtendJsonObject();
                if (result != null)
                {
                    extend.CarBrand = result.CarBrand;
                    extend.FeaturesCode = result.FeaturesCode;
                    extend.Plate_Color = result.Plate_Color;
                    extend.Vehicle_Color = result.CarColor;
                    extend.Vehicle_Type = result.CarType;
                    extend.Reliability = result.Reliability;
                }

                // Missing plate text becomes 无车牌, the same marker ValidationGateClass checks for
                // as no plate, and a null image path becomes an empty string; CarCodeIn and Remark
                // are stored empty.
                tc_cartriggerrecords model = new tc_cartriggerrecords
                {
                    CameraID = cameraID,
                    ChannelID = channelID,
                    CarCode = result == null || string.IsNullOrEmpty(result.pateno) ? "无车牌" : result.pateno,
                    CarImage = result == null ? string.Empty : (result.imagePath ?? string.Empty),
                    TriggerDate = ACS_Parking.BLL.BllHelper.TrimToSecond(currentTime),
                    TriggerState = TriggerState_Camera,
                    CarCodeIn = string.Empty,
                    Remark = string.Empty,
                    ExtendJson = JsonConvert.SerializeObject(extend)
                };
                model.Id = DbHelperMySQL.Add(model, "tc_cartriggerrecords", "Id");
                LogFile.WriteLogMessage("存储触发记录，编号：" + model.Id + "，相机：" + cameraID + "，通道：" + channelID + "，车牌：" + model.CarCode);
                // Success means DbHelperMySQL.Add returned a positive Id; a zero or negative Id is
                // logged like a saved record but reported as false.
                return model.Id > 0;
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("存储相机" + cameraID + "触发记录异常，" + ex.Message);
                return false;
            }
        }
    }
}
