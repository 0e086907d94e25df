namespace Rennemex.Parking.Process_Trigger
{
    /// <summary>
    /// Only the deduction call reports success, as a bool; switching the antenna into or out of
    /// recharge mode returns nothing.
    /// </summary>
    public interface IEtcCharge
    {
        /// <summary>
        /// 操作蓝牙天线
        /// </summary>
        /// <param name="channelId">通道ID</param>
        /// <param name="state">0=进入充值模式；1=退出充值模式</param>
        void OperateEtcAntenna(int channelId, int state);
        /// <summary>
        /// 发送ETC扣款
        /// </summary>
        /// <returns>返回当前调用是否成功</returns>
        bool SendETCDeductionFee(OutUserinfo outUserinfo, int etcPayType, int timeOut);

    }
}
