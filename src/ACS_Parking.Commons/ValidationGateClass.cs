/*
 * Answers the yes or no questions that decide whether a vehicle may enter or leave. These cover
 * whether a long-term or department user is inside its validity period, whether a plate is
 * blacklisted, whitelisted or of a special class, whether a lot has no free spaces, whether a
 * flagged vehicle meets an active control period, and whether a lot is an inner lot. The
 * one-space-several-cars methods collect every plate of an account (same Serial) or department
 * (same DeptId) and drop the current plate. They then compare how many of the rest are parked
 * under the long-term charge rule with the user's space count, taken as at least 1. Most lookup
 * failures are logged and answered with false, 0 or an empty list.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;
using ACS_Parking.Model;
using MySqlConnector;
using Util;

namespace ACS_Parking.Commons
{
    /// <summary>
    /// 进出场条件判断：有效期、黑白名单、车位已满、通道管制、特殊车辆、内场、一位多车
    /// </summary>
    public class ValidationGateClass
    {
        #region 有效期

        /// <summary>
        /// 长期用户是否不在有效期内（过期或未到开始日期）
        /// </summary>
        /// <param name="userinfo">长期用户</param>
        /// <returns>true：已过期（不在有效期内）；false：有效</returns>
        public bool EachIssue_IsValidity(tc_userinfo userinfo)
        {
            // A null user counts as not expired, giving the same false as a valid user.
            if (userinfo == null)
                return false;
            return !IsInValidity(userinfo.StartDate, userinfo.EndDate, DateTime.Now);
        }

        /// <summary>
        /// 单位用户是否不在单位有效期内
        /// </summary>
        /// <param name="deptuser">单位用户</param>
        /// <returns>true：已过期；false：有效</returns>
        public bool EachIssue_IsValidity(view_deptuser deptuser)
        {
            if (deptuser == null)
                return false;
            return !IsInValidity(deptuser.StartDate, deptuser.EndDate, DateTime.Now);
        }

        /// <summary>
        /// 按车牌判断长期用户（或单位用户）是否已过期
        /// </summary>
        /// <param name="carCode">车牌号</param>
        /// <returns>true：该车牌的长期用户已过期；非长期车或有效返回false</returns>
        public bool EachIssue_IsValidity(string carCode)
        {
            try
            {
                // The personal long-term record is checked first; the department view is consulted
                // only when the plate has no tc_userinfo row, so a plate in both is judged by its
                // personal dates alone.
                tc_userinfo userinfo = new ACS_Parking.BLL.tc_userinfo().GetModelByCarCode(carCode);
                if (userinfo != null)
                    return EachIssue_IsValidity(userinfo);

                view_deptuser deptuser = new ACS_Parking.BLL.view_deptuser().GetModelByCarCode(carCode);
                if (deptuser != null)
                    return EachIssue_IsValidity(deptuser);
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("按车牌判断长期用户有效期异常，车牌号：" + carCode + "，" + ex.Message);
            }
            // Reached when neither table knows the plate or a lookup throws; both cases report not
            // expired.
            return false;
        }

        /// <summary>
        /// 长期用户（或单位用户）有效期剩余天数
        /// </summary>
        /// <param name="userinfo">长期用户（优先）</param>
        /// <param name="deptuser">单位用户</param>
        /// <returns>剩余天数（结束日当天为0）；不在有效期内为-1；非长期用户为-2</returns>
        public static int GetLongUserInfor(tc_userinfo userinfo, view_deptuser deptuser)
        {
            DateTime startDate, endDate;
            // userinfo wins when both are given; deptuser is used only when userinfo is null.
            if (userinfo != null)
            {
                startDate = userinfo.StartDate;
                endDate = userinfo.EndDate;
            }
            else if (deptuser != null)
            {
                startDate = deptuser.StartDate;
                endDate = deptuser.EndDate;
            }
            else
            {
                return -2;
            }

            if (!IsInValidity(startDate, endDate, DateTime.Now))
                return -1;
            // Whole days from today to the end date's day, ignoring time of day: an end date three
            // days ahead gives 3, one on today gives 0. A start date still in the future returns
            // -1 through the validity check above, never a positive count.
            return (endDate.Date - DateTime.Today).Days;
        }

        /// <summary>
        /// 当前时间是否在有效期内；结束时间为零点时整天有效
        /// </summary>
        private static bool IsInValidity(DateTime startDate, DateTime endDate, DateTime now)
        {
            // An end time of exactly midnight is read as covering that whole day, so the window
            // runs to the next midnight; any other end time is used as is. Example: end D 00:00
            // accepts D 23:59:59, while end D 18:00 rejects D 18:00. The start is inclusive and
            // the end exclusive.
            DateTime end = endDate.TimeOfDay == TimeSpan.Zero ? endDate.Date.AddDays(1) : endDate;
            return now >= startDate && now < end;
        }

        #endregion

        #region 黑名单、特殊车辆

        /// <summary>
        /// 是否黑名单车辆（tc_usercarcodeblackinfo，未删除）；黑名单记录由调用方保存
        /// </summary>
        /// <param name="carCode">车牌号</param>
        /// <param name="reason">黑名单原因</param>
        public bool IsBlackCarCode(string carCode, out string reason)
        {
            reason = string.Empty;
            // Empty plates and the no-plate marker 无车牌 are never blacklisted and skip the
            // database.
            if (string.IsNullOrEmpty(carCode) || carCode == "无车牌")
                return false;
            try
            {
                // Rows with isDelete 0 or NULL are active; with several active rows for a plate,
                // the lowest RecordID supplies the reason.
                tc_usercarcodeblackinfo model = DbHelperMySQL.GetModel<tc_usercarcodeblackinfo>(
                    "select * from tc_usercarcodeblackinfo where CarCode=@CarCode and (isDelete=0 or isDelete is null) order by RecordID limit 1",
                    ACS_Parking.BLL.BllHelper.Param("@CarCode", carCode));
                if (model == null)
                    return false;

                // A null Remark yields an empty reason, yet the plate still counts as blacklisted.
                reason = model.Remark ?? string.Empty;
                LogFile.WriteLogMessage("黑名单车辆：" + carCode + "，原因：" + reason);
                return true;
            }
            catch (Exception ex)
            {
                // A failed query reports the plate as not blacklisted.
                LogFile.WriteErrorLogMessage("判断黑名单异常，车牌号：" + carCode + "，" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 车辆类型：2 军车（含武警WJ），3 警车，11 使领馆车，6 白名单，0 普通车辆
        /// </summary>
        /// <param name="carCode">车牌号</param>
        public int GetCarType(string carCode)
        {
            if (string.IsNullOrEmpty(carCode) || carCode == "无车牌")
                return 0;

            // The text rules run in order and the first match wins: a WJ prefix in any case or 军
            // gives 2 before 警 is checked, so a plate holding both 军 and 警 is type 2; 使 or 领 gives
            // 11.
            string code = carCode.Trim();
            if (code.StartsWith("WJ", StringComparison.OrdinalIgnoreCase) || code.Contains("军"))
                return 2;
            if (code.Contains("警"))
                return 3;
            if (code.Contains("使") || code.Contains("领"))
                return 11;

            // The whitelist query runs only when no text rule matched, so a whitelisted military
            // or police plate still returns 2 or 3, never 6. Only rows with Type>0 that are not
            // deleted count; a failed query falls back to 0.
            try
            {
                object count = DbHelperMySQL.GetSingle(
                    "select count(*) from tc_usercarcodewhiteinfo where CarCode=@CarCode and Type>0 and (isDelete=0 or isDelete is null)",
                    ACS_Parking.BLL.BllHelper.Param("@CarCode", code));
                if (count != null && Convert.ToInt32(count) > 0)
                    return 6;
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("判断白名单异常，车牌号：" + carCode + "，" + ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// 是否公检法车辆（警车、军车），进场直接放行
        /// </summary>
        /// <param name="carCode">车牌号</param>
        public bool IsPublic_Security(string carCode)
        {
            // Only types 2 and 3 qualify; embassy (11) and whitelisted (6) plates return false.
            int carType = GetCarType(carCode);
            return carType == 2 || carType == 3;
        }

        #endregion

        #region 车位、通道管制、内场

        /// <summary>
        /// 区域车位是否已满（余位数为0）；区域未设车位总数时不判断
        /// </summary>
        /// <param name="chargeRuleID">车辆收费规则</param>
        /// <param name="chargeRuleList">收费规则列表</param>
        /// <param name="parkingLotInfo">区域信息</param>
        /// <param name="isJudgeFixed">是否判断固定车位规则（固定车位车辆不受车位已满限制）</param>
        /// <returns>true：车位已满</returns>
        public bool Judge_ParkingFull(int chargeRuleID, List<tc_chargerule> chargeRuleList, tc_parkinglotinfo parkingLotInfo, bool isJudgeFixed)
        {
            // A lot with no total space count (CountCw 0 or less) is never reported full, whatever
            // PrepCw holds.
            if (parkingLotInfo == null || parkingLotInfo.CountCw <= 0)
                return false;

            // Fixed-space rules are exempt only when isJudgeFixed is true and the rule is found in
            // chargeRuleList; an unknown chargeRuleID falls through to the space check.
            if (isJudgeFixed && chargeRuleList != null)
            {
                tc_chargerule rule = chargeRuleList.Find(b => b.ChargeRuleID == chargeRuleID);
                if (rule != null && rule.IsFixed)
                    return false;
            }

            // Fullness comes from the stored free count PrepCw alone; StopCw only appears in the
            // log. Example: CountCw 100 with PrepCw 0 is full, with PrepCw 3 it is not.
            bool isFull = parkingLotInfo.PrepCw <= 0;
            if (isFull)
                LogFile.WriteLogMessage(parkingLotInfo.ParkingLotName + "车位已满，总车位：" + parkingLotInfo.CountCw + "，已停：" + parkingLotInfo.StopCw + "，余位：" + parkingLotInfo.PrepCw);
            return isFull;
        }

        /// <summary>
        /// 是否指定管制标识车辆：车辆标识表（tc_carin_flag）中标为管制车辆，且当前处于通道管制时段（TableDataCache.AllChannelcontrol）
        /// </summary>
        /// <param name="carCode">车牌号</param>
        /// <param name="inOrOut">0：进场；1：出场</param>
        /// <returns>true：管制车辆，不允许直接通行</returns>
        public bool JudgeControlVehicle(string carCode, int inOrOut)
        {
            if (string.IsNullOrEmpty(carCode) || carCode == "无车牌")
                return false;

            // Plates without text and the 无车牌 marker are never controlled, and an empty control
            // list skips the database.
            List<tc_channelcontrol> controls = TableDataCache.AllChannelcontrol;
            if (controls == null || controls.Count == 0)
                return false;

            TimeSpan now = DateTime.Now.TimeOfDay;
            // The time check asks whether any control row in the cache is active now, whichever
            // channel it belongs to; inOrOut only chooses the log prefix. The tc_carin_flag query
            // therefore runs only inside some active window.
            if (!controls.Exists(b => IsInControlTime(b, now)))
                return false;

            try
            {
                // A plate is controlled when at least one tc_carin_flag row has IsControlCar=1; a
                // failed query answers false.
                object count = DbHelperMySQL.GetSingle("select count(*) from tc_carin_flag where CarCode=@CarCode and IsControlCar=1",
                    ACS_Parking.BLL.BllHelper.Param("@CarCode", carCode));
                bool isControl = count != null && Convert.ToInt32(count) > 0;
                if (isControl)
                    LogFile.WriteLogMessage((inOrOut == 0 ? "【进场】" : "【出场】") + carCode + "为指定管制标识车辆，当前处于通道管制时段");
                return isControl;
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("判断管制车辆异常，车牌号：" + carCode + "，" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 当前时间是否在管制时段内（开始时间大于结束时间时跨零点）
        /// </summary>
        private static bool IsInControlTime(tc_channelcontrol control, TimeSpan now)
        {
            TimeSpan begin, end;
            // BeginTime and EndTime are stored as text; if either fails TimeSpan.TryParse the row
            // is treated as not active.
            if (!TimeSpan.TryParse(control.BeginTime, out begin) || !TimeSpan.TryParse(control.EndTime, out end))
                return false;
            // When begin is not after end the window lies within one day and is inclusive at both
            // ends, e.g. 08:00–18:00 accepts 18:00. Otherwise it spans midnight: 22:00–06:00
            // accepts 23:00 and 05:00 but rejects 12:00.
            if (begin <= end)
                return now >= begin && now <= end;
            return now >= begin || now <= end;
        }

        /// <summary>
        /// 区域是否辅场（内场）：有上级区域即为内场
        /// </summary>
        /// <param name="parkingLotID">通道所在区域编号</param>
        /// <param name="parkingLotList">区域列表</param>
        /// <param name="parkingLotInfo">返回区域信息</param>
        /// <returns>true：内场（辅通道）；false：主场</returns>
        public bool IsAuxiliaryChannelInOrOut(int parkingLotID, List<tc_parkinglotinfo> parkingLotList, ref tc_parkinglotinfo parkingLotInfo)
        {
            // The ref parameter is overwritten with the lot found in parkingLotList, or null when
            // the list is null or has no matching RecordId.
            parkingLotInfo = parkingLotList == null ? null : parkingLotList.Find(b => b.RecordId == parkingLotID);
            if (parkingLotInfo == null)
            {
                LogFile.WriteLogMessage("未找到区域信息，区域编号：" + parkingLotID + "，按主场处理");
                return false;
            }
            // Any nonzero ParentId marks an inner lot; a lot that cannot be found is treated as a
            // main lot.
            return parkingLotInfo.ParentId != 0;
        }

        #endregion

        #region 一位多车

        /// <summary>
        /// 场内记录的收费规则与长期用户（单位）规则不同：本次按临时车算费（一位多车）
        /// </summary>
        /// <param name="carCode">车牌号</param>
        /// <param name="chargeRuleID">返回场内记录的（临时）收费规则</param>
        /// <returns>true：本次停车按临时车收费</returns>
        public bool LongUerInTempUserCharge(string carCode, ref int chargeRuleID)
        {
            try
            {
                int longRuleID;
                // Only plates with a long-term or department record can switch; others return
                // false and leave chargeRuleID untouched.
                if (!GetLongChargeRule(carCode, out longRuleID))
                    return false;

                tc_usercrdtm_in model_in = new ACS_Parking.BLL.tc_usercrdtm_in().GetModelByCarCode(carCode);
                // If the plate is not parked, or its in-lot record already uses the long-term
                // rule, nothing changes; otherwise the ref value takes the in-lot record's rule,
                // e.g. long rule 4 but parked under rule 9 sets chargeRuleID to 9.
                if (model_in == null || model_in.ChargeRuleID == longRuleID)
                    return false;

                chargeRuleID = model_in.ChargeRuleID;
                LogFile.WriteLogMessage(carCode + "一位多车，本次按临时收费规则：" + chargeRuleID);
                return true;
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("判断一位多车临时收费异常，车牌号：" + carCode + "，" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 进场时长期用户一位多车判断：同一账户（卡号）其他车牌按长期车在场数已达车位数，本车转临时车
        /// </summary>
        /// <param name="carCode">车牌号</param>
        /// <param name="userinfo">长期用户</param>
        /// <param name="User_InList">同一账户其他车牌的场内记录</param>
        /// <returns>true：车位已被占用，本车按临时车进场</returns>
        public bool LongUerInTempUserCharge(string carCode, tc_userinfo userinfo, out List<tc_usercrdtm_in> User_InList)
        {
            User_InList = null;
            if (userinfo == null)
                return false;
            try
            {
                // User_InList holds the in-lot records of the account's other plates only, since
                // the current plate is excluded before the query.
                User_InList = GetCrdtmInList(GetAccountCarCodes(userinfo), carCode);
                int occupied = User_InList.FindAll(b => b.ChargeRuleID == userinfo.ChargeRuleID).Count;
                // Only other plates parked under the user's long-term rule occupy long-term
                // spaces, and a CarNum of 0 or less still allows one. Example: CarNum 2 with one
                // other plate on the long rule and one on a temporary rule gives occupied 1, so
                // this car enters as long-term; a second other plate on the long rule makes 2 and
                // turns this car temporary.
                bool result = User_InList.Count > 0 && occupied >= Math.Max(1, userinfo.CarNum);
                if (result)
                    LogFile.WriteLogMessage(carCode + "一位多车：账户" + userinfo.Serial + "在场长期车" + occupied + "辆，车位数" + userinfo.CarNum + "，本车按临时车进场");
                return result;
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("判断长期用户一位多车异常，车牌号：" + carCode + "，" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 进场时单位用户一位多车判断：单位其他车牌按长期车在场数已达单位车位数，本车转临时车
        /// </summary>
        /// <param name="deptuser">单位用户</param>
        /// <param name="User_InList">单位其他车牌的场内记录</param>
        public bool DeptUserInTempUserCharge(view_deptuser deptuser, out List<tc_usercrdtm_in> User_InList)
        {
            User_InList = null;
            if (deptuser == null)
                return false;
            try
            {
                // Works like the account overload but groups plates by DeptId, excludes
                // deptuser.CarCode, and compares against the department's ChargeRuleId and CarNum.
                User_InList = GetCrdtmInList(GetDeptCarCodes(deptuser), deptuser.CarCode);
                int occupied = User_InList.FindAll(b => b.ChargeRuleID == deptuser.ChargeRuleId).Count;
                bool result = User_InList.Count > 0 && occupied >= Math.Max(1, deptuser.CarNum);
                if (result)
                    LogFile.WriteLogMessage(deptuser.CarCode + "单位一位多车：单位" + deptuser.DeptId + "在场长期车" + occupied + "辆，车位数" + deptuser.CarNum + "，本车按临时车进场");
                return result;
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("判断单位用户一位多车异常，车牌号：" + deptuser.CarCode + "，" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 同一账户（卡号）其他车牌的场内记录
        /// </summary>
        /// <param name="userinfo">长期用户</param>
        public List<tc_usercrdtm_in> GetLongUserCrdtm_in_List(tc_userinfo userinfo)
        {
            // Never returns null: a null user or a failed query yields an empty list.
            if (userinfo == null)
                return new List<tc_usercrdtm_in>();
            try
            {
                return GetCrdtmInList(GetAccountCarCodes(userinfo), userinfo.CarCode);
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("获取长期用户场内车辆异常，车牌号：" + userinfo.CarCode + "，" + ex.Message);
                return new List<tc_usercrdtm_in>();
            }
        }

        /// <summary>
        /// 长期车出场后一位多车转换：账户中按临时车在场的最早一辆转为长期车，记录切换时间（tc_longusertocasualuser）
        /// </summary>
        /// <param name="userinfo">长期用户</param>
        /// <param name="deptuser">单位用户</param>
        /// <param name="carCode">出场车牌</param>
        /// <param name="inTime">出场车辆进场时间</param>
        /// <param name="outTime">出场时间</param>
        /// <param name="channelID">出口通道</param>
        /// <param name="parkingLotID">区域</param>
        /// <param name="chargeRuleID">出场车辆本次收费规则</param>
        /// <param name="imagePath">出场图片</param>
        /// <param name="operatorID">操作员</param>
        /// <param name="changeType">切换方式（0：出场自动切换）</param>
        public void JudgeIsLongUserToTempUser(tc_userinfo userinfo, view_deptuser deptuser, string carCode, DateTime inTime, DateTime outTime,
            int channelID, int parkingLotID, int chargeRuleID, string imagePath, int operatorID, int changeType)
        {
            try
            {
                List<string> carCodes;
                int longRuleID;
                // A personal long-term record takes priority; with neither record there is no
                // account to rebalance and the method returns.
                if (userinfo != null)
                {
                    carCodes = GetAccountCarCodes(userinfo);
                    longRuleID = userinfo.ChargeRuleID;
                }
                else if (deptuser != null)
                {
                    carCodes = GetDeptCarCodes(deptuser);
                    longRuleID = deptuser.ChargeRuleId;
                }
                else
                {
                    return;
                }

                //出场车辆本次按临时车停放，未占用长期车位
                if (chargeRuleID != longRuleID)
                    return;

                // Candidates are the account's other plates still parked under any rule other than
                // the long-term one; the exiting plate is excluded by GetCrdtmInList.
                List<tc_usercrdtm_in> tempList = GetCrdtmInList(carCodes, carCode).FindAll(b => b.ChargeRuleID != longRuleID);
                if (tempList.Count == 0)
                    return;
                // Sorting by Crdtm ascending makes the earliest arrival the one promoted; each
                // exit switches at most one car.
                tempList.Sort((a, b) => a.Crdtm.CompareTo(b.Crdtm));
                tc_usercrdtm_in model_in = tempList[0];

                // The switch record keeps the promoted car's old rule in ChargeRuleID and the
                // exiting car's entry and exit times passed through TrimToSecond. It is added
                // before the in-lot row is updated, and model_in itself is not changed, so the log
                // below still shows the old rule before the arrow.
                tc_longusertocasualuser model = new tc_longusertocasualuser
                {
                    CarCode = model_in.CarCode,
                    InTime = model_in.Crdtm,
                    LastUserCarCode = carCode,
                    LastUserInTime = ACS_Parking.BLL.BllHelper.TrimToSecond(inTime),
                    LastUserOutTime = ACS_Parking.BLL.BllHelper.TrimToSecond(outTime),
                    ChannelID = channelID,
                    ParkingLotID = parkingLotID,
                    ChargeRuleID = model_in.ChargeRuleID,
                    OperatorID = operatorID
                };
                new ACS_Parking.BLL.tc_longusertocasualuser().Add(model);

                // The promoted car's tc_usercrdtm_in row takes the long-term rule, so later
                // one-space-several-cars checks count it as occupying a long-term space.
                DbHelperMySQL.ExecuteSql("update tc_usercrdtm_in set ChargeRuleID=@ChargeRuleID where RecordID=@RecordID",
                    ACS_Parking.BLL.BllHelper.Param("@ChargeRuleID", longRuleID), ACS_Parking.BLL.BllHelper.Param("@RecordID", model_in.RecordID));

                // changeType and imagePath are only written to this log line.
                LogFile.WriteLogMessage("【出场】一位多车切换(" + changeType + ")：" + carCode + "出场，场内临时车" + model_in.CarCode + "自" + outTime.ToString("yyyy-MM-dd HH:mm:ss")
                    + "起转为长期车，收费规则" + model_in.ChargeRuleID + "→" + longRuleID + "，出场图片：" + imagePath);
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("一位多车切换异常，车牌号：" + carCode + "，" + ex.Message);
            }
        }

        /// <summary>
        /// 内场是否已有该长期用户（账户）的车辆，已达车位数时不允许再进内场
        /// </summary>
        /// <param name="carCode">车牌号</param>
        public bool LongUerInCheckAuxiliaryCarCode(string carCode)
        {
            try
            {
                // Only personal long-term users are checked here; a plate known only as a
                // department user returns false.
                tc_userinfo userinfo = new ACS_Parking.BLL.tc_userinfo().GetModelByCarCode(carCode);
                if (userinfo == null)
                    return false;
                int count = CountAuxiliaryIn(GetAccountCarCodes(userinfo), carCode);
                // Counts the account's other plates recorded in tc_usercrdtm_in_auxiliary; entry
                // is refused once that count reaches CarNum, treated as at least 1. Example:
                // CarNum 1 and one other account plate already inside gives 1 >= 1, so true.
                return count >= Math.Max(1, userinfo.CarNum);
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("判断内场长期车异常，车牌号：" + carCode + "，" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 内场是否已有该单位的车辆，已达单位车位数时不允许再进内场
        /// </summary>
        /// <param name="deptuser">单位用户</param>
        public bool DeputLongUerInCheckAuxiliaryCarCode(view_deptuser deptuser)
        {
            if (deptuser == null)
                return false;
            try
            {
                // Same limit as the account version, using every plate of the department and the
                // department's CarNum.
                int count = CountAuxiliaryIn(GetDeptCarCodes(deptuser), deptuser.CarCode);
                return count >= Math.Max(1, deptuser.CarNum);
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("判断内场单位车辆异常，车牌号：" + deptuser.CarCode + "，" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 车牌对应的长期（单位）收费规则
        /// </summary>
        private static bool GetLongChargeRule(string carCode, out int longRuleID)
        {
            // longRuleID is 0 whenever the method returns false; the personal record's rule takes
            // priority over the department's.
            longRuleID = 0;
            tc_userinfo userinfo = new ACS_Parking.BLL.tc_userinfo().GetModelByCarCode(carCode);
            if (userinfo != null)
            {
                longRuleID = userinfo.ChargeRuleID;
                return true;
            }
            view_deptuser deptuser = new ACS_Parking.BLL.view_deptuser().GetModelByCarCode(carCode);
            if (deptuser != null)
            {
                longRuleID = deptuser.ChargeRuleId;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 同一账户（卡号相同）的全部车牌
        /// </summary>
        private static List<string> GetAccountCarCodes(tc_userinfo userinfo)
        {
            List<string> carCodes = new List<string>();
            // An empty Serial groups nothing, so the list holds only the user's own plate.
            // Duplicates are skipped with case-sensitive Contains, and the user's own plate is
            // appended if the Serial query did not return it.
            if (!string.IsNullOrEmpty(userinfo.Serial))
            {
                List<tc_userinfo> list = DbHelperMySQL.GetList<tc_userinfo>("select * from tc_userinfo where Serial=@Serial",
                    ACS_Parking.BLL.BllHelper.Param("@Serial", userinfo.Serial));
                foreach (tc_userinfo item in list)
                {
                    if (!string.IsNullOrEmpty(item.CarCode) && !carCodes.Contains(item.CarCode))
                        carCodes.Add(item.CarCode);
                }
            }
            if (!string.IsNullOrEmpty(userinfo.CarCode) && !carCodes.Contains(userinfo.CarCode))
                carCodes.Add(userinfo.CarCode);
            return carCodes;
        }

        /// <summary>
        /// 同一单位的全部车牌
        /// </summary>
        private static List<string> GetDeptCarCodes(view_deptuser deptuser)
        {
            List<string> carCodes = new List<string>();
            // Every plate of the department is collected from view_deptuser by DeptId; the given
            // plate is appended if missing, with the same case-sensitive de-duplication as
            // GetAccountCarCodes.
            List<view_deptuser> list = DbHelperMySQL.GetList<view_deptuser>("select * from view_deptuser where DeptId=@DeptId",
                ACS_Parking.BLL.BllHelper.Param("@DeptId", deptuser.DeptId));
            foreach (view_deptuser item in list)
            {
                if (!string.IsNullOrEmpty(item.CarCode) && !carCodes.Contains(item.CarCode))
                    carCodes.Add(item.CarCode);
            }
            if (!string.IsNullOrEmpty(deptuser.CarCode) && !carCodes.Contains(deptuser.CarCode))
                carCodes.Add(deptuser.CarCode);
            return carCodes;
        }

        /// <summary>
        /// 车牌列表（除去本车）的场内记录
        /// </summary>
        private static List<tc_usercrdtm_in> GetCrdtmInList(List<string> carCodes, string exceptCarCode)
        {
            // The current plate is removed ignoring case, while the lists were de-duplicated
            // case-sensitively. An empty remainder returns an empty list without querying, so no
            // empty in () clause is ever sent.
            carCodes = carCodes.FindAll(b => !string.Equals(b, exceptCarCode, StringComparison.OrdinalIgnoreCase));
            if (carCodes.Count == 0)
                return new List<tc_usercrdtm_in>();

            List<MySqlParameter> parameters = new List<MySqlParameter>();
            // BllHelper.InList returns the text placed inside in (...), and the parameters list it
            // receives is sent with the query; results come back ordered by Crdtm.
            string inList = ACS_Parking.BLL.BllHelper.InList("c", carCodes, parameters);
            return DbHelperMySQL.GetList<tc_usercrdtm_in>("select * from tc_usercrdtm_in where CarCode in (" + inList + ") order by Crdtm", parameters.ToArray());
        }

        /// <summary>
        /// 车牌列表（除去本车）在内场的车辆数
        /// </summary>
        private static int CountAuxiliaryIn(List<string> carCodes, string exceptCarCode)
        {
            // Same exclusion as GetCrdtmInList but counts rows in tc_usercrdtm_in_auxiliary; no
            // remaining plates means 0 without a query, and a null scalar also gives 0.
            carCodes = carCodes.FindAll(b => !string.Equals(b, exceptCarCode, StringComparison.OrdinalIgnoreCase));
            if (carCodes.Count == 0)
                return 0;

            List<MySqlParameter> parameters = new List<MySqlParameter>();
            string inList = ACS_Parking.BLL.BllHelper.InList("c", carCodes, parameters);
            object count = DbHelperMySQL.GetSingle("select count(*) from tc_usercrdtm_in_auxiliary where CarCode in (" + inList + ")", parameters.ToArray());
            return count == null ? 0 : Convert.ToInt32(count);
        }

        #endregion
    }
}
