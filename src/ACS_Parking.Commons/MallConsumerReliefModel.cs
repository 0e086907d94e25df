namespace ACS_Parking.Commons
{
    /// <summary>
    /// 商户（微电商）优惠券
    /// </summary>
    public class MallConsumerReliefModel
    {
        /// <summary>
        /// 优惠券条码
        /// </summary>
        public string BarCode { get; set; }

        /// <summary>
        /// 商户名称
        /// </summary>
        public string ShopName { get; set; }

        /// <summary>
        /// 减免金额（元）
        /// </summary>
        public decimal ReliefMoney { get; set; }

        /// <summary>
        /// 减免时长（分钟）
        /// </summary>
        public int ReliefMinutes { get; set; }
    }
}
