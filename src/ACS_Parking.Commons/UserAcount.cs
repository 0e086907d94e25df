/*
 * Checks and deducts a long-term user's stored balance by licence plate. Both public methods load
 * the user through the BLL and apply the shared CheckBalance rules. Success is reported as an
 * empty string and failure as a reason text. Any exception is logged and turned into a generic
 * message instead of being thrown.
 */
using System;
using ACS_Parking.Model;
using MySqlConnector;
using Util;

namespace ACS_Parking.Commons
{
    /// <summary>
    /// 长期用户储值账户（tc_userinfo.Balance）
    /// </summary>
    public static class UserAcount
    {
        /// <summary>
        /// 储值余额是否足够支付，足够返回空字符串，否则返回原因
        /// </summary>
        /// <param name="money">应缴金额</param>
        /// <param name="carCode">车牌</param>
        public static string isEnoughToPay(decimal money, string carCode)
        {
            try
            {
                // A plate with no matching user gives null, which CheckBalance reports as not a
                // stored-value user.
                tc_userinfo user = new ACS_Parking.BLL.tc_userinfo().GetModelByCarCode(carCode);
                return CheckBalance(user, money, carCode);
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage(carCode + "判断储值余额异常：" + ex.ToString());
                return "判断储值余额异常";
            }
        }

        /// <summary>
        /// 从储值账户扣费，成功返回空字符串，否则返回原因
        /// </summary>
        /// <param name="money">扣费金额</param>
        /// <param name="carCode">车牌</param>
        public static string PayFeeByAccount(decimal money, string carCode)
        {
            try
            {
                tc_userinfo user = new ACS_Parking.BLL.tc_userinfo().GetModelByCarCode(carCode);
                string error = CheckBalance(user, money, carCode);
                if (!string.IsNullOrEmpty(error))
                {
                    LogFile.WriteLogMessage(carCode + "储值扣费失败：" + error);
                    return error;
                }

                // The Balance >= @Money condition repeats the balance check inside the update
                // itself. If another deduction lowered the balance after the read above, no row
                // changes and the balance cannot go below the fee.
                int rows = ACS_Parking.DAL.DbHelperMySQL.ExecuteSql(
                    "UPDATE tc_userinfo SET Balance = Balance - @Money WHERE RecordID = @RecordID AND Balance >= @Money",
                    new MySqlParameter("@Money", money), new MySqlParameter("@RecordID", user.RecordID));
                if (rows <= 0)
                {
                    error = "储值余额不足";
                    LogFile.WriteLogMessage(carCode + "储值扣费失败：" + error);
                    return error;
                }

                // Only the in-memory copy is adjusted, so the log can show the balance after the
                // deduction; e.g. a balance of 50 and a fee of 12 logs 38.
                user.Balance -= money;
                LogFile.WriteLogMessage(string.Format("{0}储值扣费{1}元，扣费后余额{2}元", carCode, money, user.Balance));
                return string.Empty;
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage(carCode + "储值扣费异常：" + ex.ToString());
                return "储值扣费异常";
            }
        }

        private static string CheckBalance(tc_userinfo user, decimal money, string carCode)
        {
            if (user == null)
                return carCode + "不是储值用户";
            // A zero or negative amount is rejected before the balance comparison, so a fee of 0
            // is reported as invalid rather than as payable.
            if (money <= 0)
                return "扣费金额无效";
            if (user.Balance < money)
                return string.Format("储值余额不足，余额{0}元，应缴{1}元", user.Balance, money);
            return string.Empty;
        }
    }
}
