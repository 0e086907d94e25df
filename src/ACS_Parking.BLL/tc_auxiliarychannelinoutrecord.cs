namespace ACS_Parking.BLL
{
    /// <summary>
    /// 辅通道进出记录业务类（记录由 CarInOutRecords.SaveAuxiliaryChannelInOutRecord 写入）
    /// </summary>
    public class tc_auxiliarychannelinoutrecord
    {
    }
}
