/*
 * Keeps in-memory copies of lookup tables for the rest of the client. Each GetAll or Get method
 * replaces its field with a new list through Load, and keeps the old list when the loader returns
 * null or throws. LoadAll reloads them one after another and logs the main counts. Because fields
 * are replaced rather than changed in place, code that already holds a list reference keeps seeing
 * the old contents. AllUsercrdtmList is never filled by this class.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using ACS_Parking.Model;
using Util;

namespace ACS_Parking.Commons
{
    /// <summary>
    /// 基础数据缓存（从数据库加载，GetAll...重新加载对应列表，列表不会为null）
    /// </summary>
    public static class TableDataCache
    {
        /// <summary>
        /// 通道
        /// </summary>
        public static List<tc_channel> AllChannelList = new List<tc_channel>();

        /// <summary>
        /// 通道相机（view_camerabychannel）
        /// </summary>
        public static List<view_camerabychannel> AllModelCameraList = new List<view_camerabychannel>();

        /// <summary>
        /// 识别相机
        /// </summary>
        public static List<tc_recognitioncamera> RecognitioncameraList = new List<tc_recognitioncamera>();

        /// <summary>
        /// 条屏
        /// </summary>
        public static List<tc_ledinfo> AllLedinfo = new List<tc_ledinfo>();

        /// <summary>
        /// 停车场区域
        /// </summary>
        public static List<tc_parkinglotinfo> AllParkinglotinfoList = new List<tc_parkinglotinfo>();

        /// <summary>
        /// 收费规则
        /// </summary>
        public static List<tc_chargerule> AllChargeruleList = new List<tc_chargerule>();

        /// <summary>
        /// 节假日
        /// </summary>
        public static List<tc_holidayinfo> AllHolidayinfoList = new List<tc_holidayinfo>();

        /// <summary>
        /// 相似（误识）车牌
        /// </summary>
        public static List<pb_similarcarcode> AllSimilarcarcode = new List<pb_similarcarcode>();

        /// <summary>
        /// 票箱、ETC盒子等岗亭设备
        /// </summary>
        public static List<pb_station> AllStationInfoList = new List<pb_station>();

        /// <summary>
        /// 待放行（车位已满等待）车辆
        /// </summary>
        public static List<tc_tempcarwaitinfo> AllTempcarwaitinfoList = new List<tc_tempcarwaitinfo>();

        /// <summary>
        /// 通道管制
        /// </summary>
        public static List<tc_channelcontrol> AllChannelcontrol = new List<tc_channelcontrol>();

        /// <summary>
        /// 出场记录缓存（键：车牌&amp;识别时间）
        /// </summary>
        public static ConcurrentDictionary<string, List<tc_usercrdtm>> AllUsercrdtmList = new ConcurrentDictionary<string, List<tc_usercrdtm>>();

        /// <summary>
        /// 加载全部缓存
        /// </summary>
        public static void LoadAll()
        {
            // Each reload is independent: a failure leaves only that list unchanged and does not
            // stop the later loads.
            GetAllChannelList();
            GetAllModelCameraList();
            GetRecognitioncameraList();
            GetAllLedinfo();
            GetAllParkinglotinfoList();
            GetAllChargeruleList();
            GetAllHolidayinfoList();
            GetAllSimilarcarcode();
            GetAllStationInfoList();
            GetAllTempcarwaitinfoList();
            GetAllChannelcontrol();
            // The counts reflect the lists after loading, including any old list kept after a
            // failed load.
            LogFile.WriteLogMessage(string.Format("加载基础数据缓存：通道{0}个，通道相机{1}个，识别相机{2}个，条屏{3}个，区域{4}个，收费规则{5}个",
                AllChannelList.Count, AllModelCameraList.Count, RecognitioncameraList.Count, AllLedinfo.Count, AllParkinglotinfoList.Count, AllChargeruleList.Count));
        }

        /// <summary>
        /// 重新加载通道
        /// </summary>
        public static void GetAllChannelList()
        {
            // Replaces the field reference. A DoubleCamera built earlier keeps the channel object
            // it already looked up.
            AllChannelList = Load("tc_channel", () => new ACS_Parking.BLL.tc_channel().GetModelList(""), AllChannelList);
        }

        /// <summary>
        /// 重新加载通道相机
        /// </summary>
        public static void GetAllModelCameraList()
        {
            // DoubleCamera reads this list only in its constructor, so a reload does not change
            // the cameras of existing instances.
            AllModelCameraList = Load("view_camerabychannel", () => new ACS_Parking.BLL.view_camerabychannel().GetModelList(""), AllModelCameraList);
        }

        /// <summary>
        /// 重新加载识别相机
        /// </summary>
        public static void GetRecognitioncameraList()
        {
            // Maps a camera IP to its CameraID when a recognition result arrives without one.
            RecognitioncameraList = Load("tc_recognitioncamera", () => new ACS_Parking.BLL.tc_recognitioncamera().GetModelList(""), RecognitioncameraList);
        }

        /// <summary>
        /// 重新加载条屏
        /// </summary>
        public static void GetAllLedinfo()
        {
            // Loaded with the same fallback rules as every other table.
            AllLedinfo = Load("tc_ledinfo", () => new ACS_Parking.BLL.tc_ledinfo().GetModelList(""), AllLedinfo);
        }

        /// <summary>
        /// 重新加载停车场区域（车位数）
        /// </summary>
        public static void GetAllParkinglotinfoList()
        {
            // Reloading replaces the whole list, including the lot areas' space counts.
            AllParkinglotinfoList = Load("tc_parkinglotinfo", () => new ACS_Parking.BLL.tc_parkinglotinfo().GetModelList(""), AllParkinglotinfoList);
        }

        /// <summary>
        /// 重新加载收费规则
        /// </summary>
        public static void GetAllChargeruleList()
        {
            // Readers that hold the previous list keep the old charge rules.
            AllChargeruleList = Load("tc_chargerule", () => new ACS_Parking.BLL.tc_chargerule().GetModelList(""), AllChargeruleList);
        }

        /// <summary>
        /// 重新加载节假日
        /// </summary>
        public static void GetAllHolidayinfoList()
        {
            // Holiday lookups by date run against whichever list reference the caller passes in.
            AllHolidayinfoList = Load("tc_holidayinfo", () => new ACS_Parking.BLL.tc_holidayinfo().GetModelList(""), AllHolidayinfoList);
        }

        /// <summary>
        /// 重新加载相似车牌
        /// </summary>
        public static void GetAllSimilarcarcode()
        {
            // On failure the previous similar-plate list stays in use.
            AllSimilarcarcode = Load("pb_similarcarcode", () => new ACS_Parking.BLL.pb_similarcarcode().GetModelList(""), AllSimilarcarcode);
        }

        /// <summary>
        /// 重新加载岗亭设备
        /// </summary>
        public static void GetAllStationInfoList()
        {
            // Kiosk and device records follow the same keep-old-on-failure rule.
            AllStationInfoList = Load("pb_station", () => new ACS_Parking.BLL.pb_station().GetModelList(""), AllStationInfoList);
        }

        /// <summary>
        /// 重新加载待放行车辆
        /// </summary>
        public static void GetAllTempcarwaitinfoList()
        {
            // The waiting-vehicle list is reloaded as a whole, not merged with earlier entries.
            AllTempcarwaitinfoList = Load("tc_tempcarwaitinfo", () => new ACS_Parking.BLL.tc_tempcarwaitinfo().GetModelList(""), AllTempcarwaitinfoList);
        }

        /// <summary>
        /// 重新加载通道管制
        /// </summary>
        public static void GetAllChannelcontrol()
        {
            // Channel control entries are reloaded the same way as the others.
            AllChannelcontrol = Load("tc_channelcontrol", () => new ACS_Parking.BLL.tc_channelcontrol().GetModelList(""), AllChannelcontrol);
        }

        /// <summary>
        /// 从数据库加载一张表，失败时保留原缓存
        /// </summary>
        private static List<T> Load<T>(string tableName, Func<List<T>> loader, List<T> oldList)
        {
            try
            {
                // A null return is logged and falls through to keeping the old list.
                List<T> list = loader();
                if (list != null)
                    return list;
                LogFile.WriteLogMessage("加载缓存" + tableName + "返回空，保留原缓存");
            }
            catch (Exception ex)
            {
                // The full exception text is logged, and the method then falls through to keeping
                // the old list.
                LogFile.WriteErrorLogMessage("加载缓存" + tableName + "异常：" + ex.ToString());
            }
            // The ?? makes the result non-null even when the old list is null. The fields start as
            // empty lists, so that happens only if one was set to null elsewhere.
            return oldList ?? new List<T>();
        }
    }
}
