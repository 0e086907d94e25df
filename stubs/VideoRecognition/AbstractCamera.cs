// 替身（stand-in）：识别相机SDK与道闸控制（大华、新识别、E系列相机）的公共基类，只记录日志，不连接真实设备
using System;
using System.Collections.Concurrent;
using ACS_Parking.Model;
using Util;

namespace ACS_Parking.Commons.VideoRecognition
{
    /// <summary>
    /// 相机基类（替身）：连接状态、开闸命令、白名单查询、紧急状态查询，及识别完成、手控盒开闸事件
    /// </summary>
    public abstract class AbstractCamera
    {
        /// <summary>
        /// 识别完成委托
        /// </summary>
        /// <param name="result">识别结果</param>
        public delegate void TransferFinishedHandler(CameraResult result);

        /// <summary>
        /// 手控盒开闸完成委托
        /// </summary>
        /// <param name="result">手动开闸抓拍结果</param>
        public delegate void HandControlHandler(CameraResult result);

        /// <summary>
        /// 相机识别完成事件
        /// </summary>
        public static event TransferFinishedHandler TransferFinished;

        /// <summary>
        /// 手控盒开闸完成事件
        /// </summary>
        public static event HandControlHandler HandControlFinished;

        /// <summary>
        /// 已连接的相机：相机编号 → 相机通道信息
        /// </summary>
        internal static readonly ConcurrentDictionary<string, view_camerabychannel> ConnectedCameras = new ConcurrentDictionary<string, view_camerabychannel>();

        /// <summary>
        /// 道闸紧急状态（由运行或测试设置）：相机编号 → 2 紧急开闸，3 紧急关闸；未设置为正常
        /// </summary>
        public static readonly ConcurrentDictionary<string, int> UrgentState = new ConcurrentDictionary<string, int>();

        /// <summary>
        /// 相机品牌名称（日志用）
        /// </summary>
        protected abstract string BrandName { get; }

        /// <summary>
        /// 引发识别完成事件（相机SDK回调）
        /// </summary>
        internal static void OnTransferFinished(CameraResult result)
        {
            TransferFinishedHandler handler = TransferFinished;
            if (handler != null)
                handler(result);
            else
                LogFile.WriteLogMessage("相机" + result.cameraip + "识别完成，无订阅者处理");
        }

        /// <summary>
        /// 引发手控盒开闸完成事件（相机SDK回调）
        /// </summary>
        internal static void OnHandControlFinished(CameraResult result)
        {
            HandControlHandler handler = HandControlFinished;
            if (handler != null)
                handler(result);
            else
                LogFile.WriteLogMessage("相机" + result.cameraip + "手控盒开闸，无订阅者处理");
        }

        /// <summary>
        /// 相机显示名：编号(IP)
        /// </summary>
        protected static string CameraName(string cameraID)
        {
            view_camerabychannel camera;
            if (cameraID != null && ConnectedCameras.TryGetValue(cameraID, out camera))
                return cameraID + "(" + camera.CameraIP + ")";
            return cameraID;
        }

        /// <summary>
        /// 相机是否已连接
        /// </summary>
        /// <param name="cameraID">相机编号</param>
        public bool IsConnect(string cameraID)
        {
            return cameraID != null && ConnectedCameras.ContainsKey(cameraID);
        }

        /// <summary>
        /// 在相机白名单中查找车牌（替身的相机白名单为空）
        /// </summary>
        /// <param name="carCode">车牌号</param>
        /// <param name="cameraID">相机编号</param>
        /// <returns>是否在相机白名单中</returns>
        public bool FindWhiteItem(string carCode, int cameraID)
        {
            LogFile.WriteLogMessage("【" + BrandName + "相机】" + CameraName(cameraID.ToString()) + " 查询白名单，车牌：" + carCode + "，结果：不在相机白名单");
            return false;
        }

        /// <summary>
        /// 发送道闸命令
        /// </summary>
        /// <param name="cameraID">相机编号</param>
        /// <param name="openType">开闸类型</param>
        /// <param name="channelID">通道编号</param>
        /// <param name="imagePath">图片路径</param>
        /// <param name="operatorID">操作员编号</param>
        /// <param name="carCode">车牌号</param>
        /// <param name="eventDt">识别时间</param>
        /// <param name="reason">原因</param>
        /// <returns>0：命令已执行</returns>
        public int OperateGate(string cameraID, OpenGateType openType, int channelID, string imagePath, int operatorID, string carCode, DateTime eventDt, string reason)
        {
            string command = openType == OpenGateType.Close ? "关闸" : "开闸";
            LogFile.WriteLogMessage("【" + BrandName + "相机】道闸命令：" + command + "，相机：" + CameraName(cameraID) + "，通道：" + channelID
                + "，车牌：" + carCode + "，方式：" + openType + "，操作员：" + operatorID + "，识别时间：" + eventDt.ToString("yyyy-MM-dd HH:mm:ss")
                + (string.IsNullOrEmpty(reason) ? "" : "，原因：" + reason));
            return 0;
        }

        /// <summary>
        /// 查询道闸是否处于紧急状态
        /// </summary>
        /// <param name="cameraID">相机编号</param>
        /// <param name="openType">开闸类型</param>
        /// <param name="doValue">道闸状态：1 正常，2 紧急开闸，3 紧急关闸</param>
        /// <returns>true：紧急状态</returns>
        public bool CheckGateStateIsUrgent(string cameraID, OpenGateType openType, ref int doValue)
        {
            int state;
            doValue = cameraID != null && UrgentState.TryGetValue(cameraID, out state) ? state : 1;
            LogFile.WriteLogMessage("【" + BrandName + "相机】" + CameraName(cameraID) + " 查询道闸状态：" + doValue);
            return doValue != 1;
        }
    }
}
