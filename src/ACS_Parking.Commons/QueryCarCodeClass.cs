/*
 * Matches recognised plates against registered long-term users and against in-lot records.
 * Get_CarCode trims a plate and swaps in the registered plate of a long-term user. Get_CarCodeList
 * first asks MySQL for records whose CarCode or CarCode2 equals the plate. Only when there are
 * none does it scan same-length records for a plate that differs by one character, as decided by
 * IsSimilarCarCode.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;
using ACS_Parking.Model;
using Util;

namespace ACS_Parking.Commons
{
    /// <summary>
    /// 车牌查询：长期用户、场内记录匹配
    /// </summary>
    public static class QueryCarCodeClass
    {
        /// <summary>
        /// 按车牌查长期用户
        /// </summary>
        /// <param name="carCode">识别车牌</param>
        /// <param name="isLongUser">是否长期用户</param>
        /// <param name="userinfo">长期用户信息（不是长期用户为null）</param>
        /// <returns>车牌（长期用户返回登记的车牌，否则为去空格的识别车牌）</returns>
        public static string Get_CarCode(string carCode, ref bool isLongUser, ref tc_userinfo userinfo)
        {
            // The ref outputs are reset before any check, so a blank plate or a failed lookup
            // never leaves a caller's earlier values in place.
            isLongUser = false;
            userinfo = null;
            // Null or whitespace input is returned as given, without trimming.
            if (string.IsNullOrWhiteSpace(carCode))
                return carCode;

            string code = carCode.Trim();
            try
            {
                tc_userinfo model = new ACS_Parking.BLL.tc_userinfo().GetModelByCarCode(code);
                if (model != null)
                {
                    isLongUser = true;
                    userinfo = model;
                    LogFile.WriteLogMessage("车牌号" + code + "为长期用户，卡号：" + model.Serial + "，收费规则：" + model.ChargeRuleID);
                    // A registered plate overrides the recognised text; an empty registered plate
                    // falls back to the trimmed input.
                    return string.IsNullOrEmpty(model.CarCode) ? code : model.CarCode;
                }
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("按车牌查询长期用户异常，车牌号：" + code + "，" + ex.Message);
            }
            return code;
        }

        /// <summary>
        /// 出场匹配场内记录：车牌（或第二车牌）完全相同的记录；没有时取只差一个字符的相似车牌记录（误识别）
        /// </summary>
        /// <param name="top">最多条数</param>
        /// <param name="carCode">出场车牌</param>
        /// <param name="strWhere">附加条件（SQL，可为空）</param>
        /// <param name="orderBy">排序（SQL，可为空）</param>
        /// <param name="isLongUser">出场车牌是否长期用户</param>
        /// <returns>候选场内记录</returns>
        public static List<tc_usercrdtm_in> Get_CarCodeList(int top, string carCode, string strWhere, string orderBy, ref bool isLongUser)
        {
            List<tc_usercrdtm_in> result = new List<tc_usercrdtm_in>();
            // A blank plate returns an empty list without touching isLongUser.
            if (string.IsNullOrWhiteSpace(carCode))
                return result;

            string code = carCode.Trim();
            try
            {
                isLongUser = new ACS_Parking.BLL.tc_userinfo().IsLongUserByCarCode(code);

                // strWhere and orderBy are inserted as raw SQL text, so they must be valid MySQL
                // fragments. With no orderBy the newest RecordID comes first, and a top of zero or
                // less means no limit.
                string where = string.IsNullOrWhiteSpace(strWhere) ? "" : " and (" + strWhere + ")";
                string order = " order by " + (string.IsNullOrWhiteSpace(orderBy) ? "RecordID desc" : orderBy);
                string limit = top > 0 ? " limit " + top : "";

                //完全匹配
                result = DbHelperMySQL.GetList<tc_usercrdtm_in>(
                    "select * from tc_usercrdtm_in where (CarCode=@CarCode or CarCode2=@CarCode)" + where + order + limit,
                    ACS_Parking.BLL.BllHelper.Param("@CarCode", code));
                if (result.Count > 0)
                    return result;

                //相似车牌：长度相同且只差一个字符
                List<tc_usercrdtm_in> list = DbHelperMySQL.GetList<tc_usercrdtm_in>(
                    "select * from tc_usercrdtm_in where (char_length(CarCode)=@Length or char_length(CarCode2)=@Length)" + where + order,
                    ACS_Parking.BLL.BllHelper.Param("@Length", code.Length));
                // The fallback query has no limit and loads every record with a plate of the right
                // length; the loop stops once top similar records have been collected.
                foreach (tc_usercrdtm_in item in list)
                {
                    if (IsSimilarCarCode(code, item.CarCode) || IsSimilarCarCode(code, item.CarCode2))
                    {
                        result.Add(item);
                        if (top > 0 && result.Count >= top) break;
                    }
                }
                if (result.Count > 0)
                    LogFile.WriteLogMessage("【出场】" + code + "未找到完全匹配的场内记录，相似车牌记录" + result.Count + "条");
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("匹配场内记录异常，车牌号：" + code + "，" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 两个车牌长度相同且只差一个字符
        /// </summary>
        private static bool IsSimilarCarCode(string carCode, string other)
        {
            // The comparison ignores case and quits at the second difference, and identical plates
            // give diff 0, so they do not count as similar. For example, 沪A12345 is similar to
            // 沪A12346 but not to 沪B12346.
            if (string.IsNullOrEmpty(other) || other.Length != carCode.Length)
                return false;
            int diff = 0;
            for (int i = 0; i < carCode.Length; i++)
            {
                if (char.ToUpperInvariant(carCode[i]) != char.ToUpperInvariant(other[i]) && ++diff > 1)
                    return false;
            }
            return diff == 1;
        }
    }
}
