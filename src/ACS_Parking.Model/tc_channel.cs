/*
 * Holds one channel's settings as a serializable record, with a read-only RemarkJsonClass property
 * that parses the Remark JSON text into a tc_channel_RemarkJson on every read, without caching. A
 * malformed Remark is logged with the ChannelID; it then yields a default object, as an empty
 * Remark does, so the property never returns null.
 */
using System;
using Newtonsoft.Json;
using Util;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 通道信息
    /// </summary>
    [Serializable]
    public class tc_channel
    {
        /// <summary>
        /// 通道编号
        /// </summary>
        public int ChannelID { get; set; }

        /// <summary>
        /// 通道名称
        /// </summary>
        public string ChannelName { get; set; }

        /// <summary>
        /// 通道类型：0普通通道，1辅通道
        /// </summary>
        public int ChannelType { get; set; }

        /// <summary>
        /// 进出口：0进口，1出口
        /// </summary>
        public int InOrOut { get; set; }

        /// <summary>
        /// 所属区域编号
        /// </summary>
        public int ParkingLotID { get; set; }

        /// <summary>
        /// 通道临时车收费规则
        /// </summary>
        public int ChargeRuleID { get; set; }

        /// <summary>
        /// 主相机编号
        /// </summary>
        public int CameraID { get; set; }

        /// <summary>
        /// 是否禁止场内车辆重复进场
        /// </summary>
        public bool IsRepeatInOut { get; set; }

        /// <summary>
        /// 长期车触发模式：0卡片，1车牌，2车牌或卡，3车牌和卡
        /// </summary>
        public int? TriggerMode { get; set; }

        /// <summary>
        /// 临时车触发模式：0卡片，1车牌，2车牌或卡，3车牌和卡
        /// </summary>
        public int? TempTriggerMode { get; set; }

        /// <summary>
        /// 辅助通道进出：0辅助进口，1辅助出口，-1非辅助通道
        /// </summary>
        public int AuxiliaryChannelInOrOut { get; set; }

        /// <summary>
        /// 扩展信息（JSON）
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 扩展信息对象（由Remark解析）
        /// </summary>
        public tc_channel_RemarkJson RemarkJsonClass
        {
            get
            {
                // Stays null when Remark is empty or parsing fails, which sends control to the
                // fallback on return.
                tc_channel_RemarkJson obj = null;
                if (!string.IsNullOrEmpty(Remark))
                {
                    try
                    {
                        // Json.NET returns null for the JSON text "null", and the fallback covers
                        // that too.
                        obj = JsonConvert.DeserializeObject<tc_channel_RemarkJson>(Remark);
                    }
                    catch (Exception ex)
                    {
                        // The exception is logged and swallowed so a bad Remark does not stop the
                        // channel's settings from being read.
                        LogFile.WriteErrorLogMessage("通道扩展信息解析失败，通道编号：" + ChannelID + "，" + ex.Message);
                    }
                }
                // Example: Remark {"MainChannelId":3} gives MainChannelId 3, while an empty or
                // unparsable Remark gives 0.
                return obj ?? new tc_channel_RemarkJson();
            }
        }
    }
}
