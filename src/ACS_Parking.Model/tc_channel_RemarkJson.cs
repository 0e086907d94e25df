using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 通道扩展信息（tc_channel.Remark 的JSON对象）
    /// </summary>
    [Serializable]
    public class tc_channel_RemarkJson
    {
        /// <summary>
        /// 辅通道对应的主通道编号
        /// </summary>
        public int MainChannelId { get; set; }
    }
}
