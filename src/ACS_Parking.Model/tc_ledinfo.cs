/*
 * Holds one LED display's settings, with ExtendJson parsed on demand into tc_ledinfo_ObjectExtend.
 */
using System;
using Newtonsoft.Json;
using Util;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 显示屏信息
    /// </summary>
    [Serializable]
    public class tc_ledinfo
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 显示屏名称
        /// </summary>
        public string LedName { get; set; }

        /// <summary>
        /// 显示屏IP
        /// </summary>
        public string LedIp { get; set; }

        /// <summary>
        /// 端口
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// 屏号
        /// </summary>
        public int LedNo { get; set; }

        /// <summary>
        /// 屏类型：1余位屏，2车牌屏，3计费屏/余位车牌屏，4RV150，5RV170，6BV50
        /// </summary>
        public int LedType { get; set; }

        /// <summary>
        /// 所属通道
        /// </summary>
        public int ChannelID { get; set; }

        /// <summary>
        /// 所属区域
        /// </summary>
        public int ParkingLotID { get; set; }

        /// <summary>
        /// 扩展信息（JSON：UseCarCodeLed、UseYuWeiLed）
        /// </summary>
        public string ExtendJson { get; set; }

        /// <summary>
        /// 扩展信息对象（由ExtendJson解析）
        /// </summary>
        public tc_ledinfo_ObjectExtend ObjectExtend
        {
            // Each read parses ExtendJson again and returns a new object, so changes to that
            // object are never written back to ExtendJson.
            get
            {
                tc_ledinfo_ObjectExtend obj = null;
                if (!string.IsNullOrEmpty(ExtendJson))
                {
                    try
                    {
                        obj = JsonConvert.DeserializeObject<tc_ledinfo_ObjectExtend>(ExtendJson);
                    }
                    catch (Exception ex)
                    {
                        // Malformed JSON is logged with the display IP and falls through to the
                        // default object, so callers see neither an exception nor null.
                        LogFile.WriteErrorLogMessage("显示屏扩展信息解析失败，IP：" + LedIp + "，" + ex.Message);
                    }
                }
                // Empty ExtendJson, a parse failure, and JSON that deserializes to null each yield
                // a default-constructed extension object.
                return obj ?? new tc_ledinfo_ObjectExtend();
            }
        }
    }
}
