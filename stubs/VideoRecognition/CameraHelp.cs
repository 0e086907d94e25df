// 替身（stand-in）：相机SDK的连接与识别回调（相机连接、车牌识别结果、手控盒开闸），识别由运行或测试交给替身
using System;
using System.IO;
using ACS_Parking.Model;
using Util;

namespace ACS_Parking.Commons.VideoRecognition
{
    /// <summary>
    /// 相机帮助类（替身）：连接相机；把一次识别或手控盒开闸交给相机，由相机引发事件
    /// </summary>
    public static class CameraHelp
    {
        /// <summary>
        /// 连接相机（记录为已连接）
        /// </summary>
        /// <param name="camera">相机通道信息</param>
        /// <returns>是否连接成功</returns>
        public static bool ConnectCamera(view_camerabychannel camera)
        {
            if (camera == null)
                return false;
            AbstractCamera.ConnectedCameras[camera.CameraID.ToString()] = camera;
            LogFile.WriteLogMessage("连接相机成功，相机编号：" + camera.CameraID + "，IP：" + camera.CameraIP + "，品牌类型：" + camera.CameraBrandType
                + "，通道：" + camera.ChannelID + "(" + camera.ChannelName + ")");
            return true;
        }

        /// <summary>
        /// 相机识别到车牌：生成识别结果并引发 AbstractCamera.TransferFinished（同相机SDK识别回调）
        /// </summary>
        /// <param name="cameraIP">相机IP</param>
        /// <param name="plate">车牌号（无牌车为“无车牌”）</param>
        /// <returns>识别结果</returns>
        public static CameraResult Recognize(string cameraIP, string plate)
        {
            CameraResult result = BuildResult(cameraIP, plate);
            if (plate != "无车牌")
                result.Plate_Color = plate != null && plate.Length == 8 ? "绿色" : "蓝色";
            result.Reliability = "100";
            LogFile.WriteLogMessage("相机" + cameraIP + "识别车牌：" + plate + "，图片：" + result.imagePath);
            AbstractCamera.OnTransferFinished(result);
            return result;
        }

        /// <summary>
        /// 手控盒开闸：生成抓拍结果并引发 AbstractCamera.HandControlFinished（同相机SDK手控盒回调）
        /// </summary>
        /// <param name="cameraIP">相机IP</param>
        /// <returns>抓拍结果</returns>
        public static CameraResult HandControl(string cameraIP)
        {
            CameraResult result = BuildResult(cameraIP, "");
            LogFile.WriteLogMessage("相机" + cameraIP + "手控盒开闸，抓拍图片：" + result.imagePath);
            AbstractCamera.OnHandControlFinished(result);
            return result;
        }

        /// <summary>
        /// 按相机IP生成识别结果（相机编号、通道、区域取自 TableDataCache.AllModelCameraList）
        /// </summary>
        private static CameraResult BuildResult(string cameraIP, string plate)
        {
            DateTime now = DateTime.Now;
            string ip = (cameraIP ?? "").Trim();
            CameraResult result = new CameraResult();
            result.cameraip = ip;
            result.pateno = plate ?? "";
            result.EventDt = now;
            result.FilePath = Path.Combine("Image", now.ToString("yyyyMMdd"));
            result.imgName = ip + "_" + now.ToString("yyyyMMddHHmmssfff") + ".jpg";
            result.imagePath = Path.Combine(result.FilePath, result.imgName);

            view_camerabychannel camera = null;
            if (TableDataCache.AllModelCameraList != null)
                camera = TableDataCache.AllModelCameraList.Find(c => c.CameraIP != null && c.CameraIP.Trim() == ip);
            if (camera != null)
            {
                result.cameraID = camera.CameraID.ToString();
                result.channelid = camera.ChannelID;
                result.Direction = camera.InOrOut;
                result.ParkingLotID = camera.ParkingLotID ?? 0;
                result.CameraBrand = camera.CameraBrandType == 2 ? 'B' : (camera.CameraBrandType == 3 ? 'E' : 'D');
            }
            else
            {
                LogFile.WriteLogMessage("相机" + ip + "不在相机通道列表中");
            }
            return result;
        }
    }
}
