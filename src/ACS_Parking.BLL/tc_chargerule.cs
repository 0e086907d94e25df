/*
 * Loads charge rules with an optional filter and reads one rule's name by its ID.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 收费规则业务类
    /// </summary>
    public class tc_chargerule
    {
        /// <summary>
        /// 按条件获取收费规则列表
        /// </summary>
        public List<ACS_Parking.Model.tc_chargerule> GetModelList(string strWhere)
        {
            return DbHelperMySQL.GetList<ACS_Parking.Model.tc_chargerule>(BllHelper.SelectSql("tc_chargerule", strWhere));
        }

        /// <summary>
        /// 根据收费规则编号获取规则名称，没有时返回空字符串
        /// </summary>
        public string Get_ChargeruleNameByChargeRuleID(int ChargeRuleID)
        {
            // Returns "" when the query gives no value, for example for a rule ID that does not
            // exist.
            object obj = DbHelperMySQL.GetSingle("select ChargeRuleName from tc_chargerule where ChargeRuleID=@ChargeRuleID", BllHelper.Param("@ChargeRuleID", ChargeRuleID));
            return obj == null ? "" : obj.ToString();
        }
    }
}
