namespace ACS_Parking.Commons.CommonData
{
    /// <summary>
    /// 无感（免密）支付请求，金额单位：分
    /// </summary>
    public class NonSecretPay
    {
        /// <summary>
        /// 平台车场编号
        /// </summary>
        public string car_park_id { get; set; }

        /// <summary>
        /// 平台车场名称
        /// </summary>
        public string car_park_name { get; set; }

        /// <summary>
        /// 车牌
        /// </summary>
        public string license_plate_number { get; set; }

        /// <summary>
        /// 进场时间
        /// </summary>
        public string entering_datetime { get; set; }

        /// <summary>
        /// 计费时间
        /// </summary>
        public string charge_datetime { get; set; }

        /// <summary>
        /// 最迟离场时间
        /// </summary>
        public string due_datetime { get; set; }

        /// <summary>
        /// 应收金额
        /// </summary>
        public string receivable_amount { get; set; }

        /// <summary>
        /// 实付金额
        /// </summary>
        public string actual_amount { get; set; }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public string discount_amount { get; set; }

        /// <summary>
        /// 已收金额
        /// </summary>
        public string received_amount { get; set; }

        /// <summary>
        /// 总金额
        /// </summary>
        public string total_amount { get; set; }

        /// <summary>
        /// 已减免金额
        /// </summary>
        public string discounted_amount { get; set; }

        /// <summary>
        /// 进场记录编号
        /// </summary>
        public string old_parking_record_id { get; set; }
    }
}
