using ACS_Parking.Model;

namespace ACS_Parking.Commons
{
    /// <summary>
    /// 当前登录操作员（客户端登录后设置）
    /// </summary>
    public static class OperatorInfo
    {
        /// <summary>
        /// 当前操作员，默认系统管理员
        /// </summary>
        public static pb_operator Model_operator = new pb_operator() { OperatorID = 1, OperatorName = "系统管理员" };
    }
}
