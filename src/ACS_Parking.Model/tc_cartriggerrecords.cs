using System;
using Newtonsoft.Json;
using Util;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 车辆触发记录（相机识别、手动开闸、刷卡）
    /// </summary>
    [Serializable]
    public class tc_cartriggerrecords
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 相机编号
        /// </summary>
        public int CameraID { get; set; }

        /// <summary>
        /// 通道编号
        /// </summary>
        public int? ChannelID { get; set; }

        /// <summary>
        /// 触发车牌
        /// </summary>
        public string CarCode { get; set; }

        /// <summary>
        /// 触发图片
        /// </summary>
        public string CarImage { get; set; }

        /// <summary>
        /// 触发时间
        /// </summary>
        public DateTime? TriggerDate { get; set; }

        /// <summary>
        /// 触发类型：0相机识别，1刷卡，2手动开闸
        /// </summary>
        public int? TriggerState { get; set; }

        /// <summary>
        /// 是否已处理显示：0未处理
        /// </summary>
        public int IsLED { get; set; }

        /// <summary>
        /// 关联的场内车牌
        /// </summary>
        public string CarCodeIn { get; set; }

        /// <summary>
        /// 关联的进场时间
        /// </summary>
        public DateTime? InTime { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public int OperatorID { get; set; }

        /// <summary>
        /// 备注（开闸原因）
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 扩展信息（JSON：品牌、颜色、车型等）
        /// </summary>
        public string ExtendJson { get; set; }

        /// <summary>
        /// 解析扩展信息
        /// </summary>
        /// <returns>扩展信息对象，无扩展信息时为null</returns>
        public tc_cartriggerrecords_ExtendJsonObject GetExtendJsonObject()
        {
            if (string.IsNullOrEmpty(ExtendJson))
                return null;
            try
            {
                return JsonConvert.DeserializeObject<tc_cartriggerrecords_ExtendJsonObject>(ExtendJson);
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("触发记录扩展信息解析失败，编号：" + Id + "，" + ex.Message);
                return null;
            }
        }
    }
}
