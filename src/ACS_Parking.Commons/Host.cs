namespace ACS_Parking.Commons
{
    /// <summary>
    /// 本机（岗亭）信息
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// 本机岗亭编号（收费记录的设备编号）
        /// </summary>
        public static string MStationNo = "1";

        /// <summary>
        /// 获取本机岗亭编号
        /// </summary>
        public static string GetMStationNo()
        {
            return MStationNo;
        }
    }
}
