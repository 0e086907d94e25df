using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 易误识车牌对照
    /// </summary>
    [Serializable]
    public class pb_similarcarcode
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string Carcode { get; set; }

        /// <summary>
        /// 易误识车牌号
        /// </summary>
        public string Similarcarcode { get; set; }
    }
}
