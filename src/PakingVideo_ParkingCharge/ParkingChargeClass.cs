/*
 * Computes parking fees and writes charge records. The full GetReceivableAmount overload first
 * calls the three-argument overload for the stay's fee. That overload skips valid long-term cars,
 * loads the rule through GetChargeRule, prices the stay with CalculateFee and applies the one-day
 * cap read from tc_onedaycharge. The full overload then totals earlier charge records of the same
 * stay from GetStayChargeRecords, adds web relief and offsets the exit prepayment.
 * Save_BusinessByCarCode inserts into tc_chargerecordinfo, and Save_PreBusiness wraps it.
 * SaveOneDayChargeAmount refreshes the daily total that later fee calculations read. WebReliefInfo
 * is instance state set by the full overload, so read it only after that call.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.Commons;
using ACS_Parking.DAL;
using MySqlConnector;
using Util;

namespace PakingVideo_ParkingCharge
{
    /// <summary>
    /// 停车收费计算及收费记录保存
    /// 收费规则（tc_chargerule）：停车不超过免费分钟数不收费；超过后从进场起每开始一小时收一小时单价；
    /// 每满24小时为一天，按每日封顶金额封顶（0为不封顶），不足一天的部分同样封顶。
    /// 应收金额 = 本次停车费用 - 本次停车已缴金额 - 减免金额，不小于0。
    /// </summary>
    public class ParkingChargeClass
    {
        /// <summary>
        /// 本次计费的线上（web）减免信息（GetReceivableAmount 后赋值）
        /// </summary>
        public WebRelief WebReliefInfo { get; private set; }

        #region 收费规则计算

        /// <summary>
        /// 按收费规则计算一次停车的费用
        /// </summary>
        /// <param name="rule">收费规则（免费分钟、每小时单价、每日封顶）</param>
        /// <param name="inTime">进场时间</param>
        /// <param name="outTime">出场时间</param>
        /// <returns>停车费用</returns>
        public static decimal CalculateFee(ACS_Parking.Model.tc_chargerule rule, DateTime inTime, DateTime outTime)
        {
            // With no rule there is nothing to price, so the fee is 0 rather than an error.
            if (rule == null)
                return 0;
            // A stay of zero or less, or one within the rule's free minutes, costs nothing. Once
            // past the free minutes, the whole stay from entry is charged, free minutes included.
            TimeSpan stay = outTime - inTime;
            //免费时长内不收费
            if (stay <= TimeSpan.Zero || stay.TotalMinutes <= rule.FreeMinutes)
                return 0;
            // Whole 24-hour days and the remainder are split by ticks, and the remainder is
            // rounded up to whole hours. Example: a stay of 25h30m gives days=1, restTicks=1h30m,
            // restHours=2.
            long days = stay.Ticks / TimeSpan.TicksPerDay;
            long restTicks = stay.Ticks % TimeSpan.TicksPerDay;
            //不足一小时按一小时计
            long restHours = (restTicks + TimeSpan.TicksPerHour - 1) / TimeSpan.TicksPerHour;
            // A full day costs 24 hour prices before capping. Example with HourPrice 2 and
            // DayMaxMoney 20: dayFee is 48 and is capped to 20, and restFee is 4, so 25h30m costs
            // 1*20+4=24.
            decimal dayFee = 24 * rule.HourPrice;
            decimal restFee = restHours * rule.HourPrice;
            //每日封顶，0为不封顶
            if (rule.DayMaxMoney > 0)
            {
                dayFee = Math.Min(dayFee, rule.DayMaxMoney);
                // The partial day gets the same cap, so the last part of a stay never costs more
                // than a full day.
                restFee = Math.Min(restFee, rule.DayMaxMoney);
            }
            // Each whole day is billed at the capped day fee, plus the capped remainder.
            return days * dayFee + restFee;
        }

        /// <summary>
        /// 应收金额：停车费用减去已缴金额和减免金额，不小于0
        /// </summary>
        /// <param name="totalAmount">本次停车费用</param>
        /// <param name="receivedAmount">本次停车已缴金额</param>
        /// <param name="reductionCost">减免金额</param>
        public static decimal GetDueAmount(decimal totalAmount, decimal receivedAmount, decimal reductionCost)
        {
            // Example: total 30, received 10 and reduction 25 give -5, which is returned as 0.
            // Overpayment never produces a negative amount due.
            decimal due = totalAmount - receivedAmount - reductionCost;
            return due > 0 ? due : 0;
        }

        #endregion

        #region 计算应收费用

        /// <summary>
        /// 计算本次停车费用（不扣已缴金额和减免）
        /// </summary>
        /// <param name="model_UserCrdtmIn">场内记录</param>
        /// <param name="outTime">出场时间</param>
        /// <param name="chargeRuleID">收费规则编号，0取场内记录的收费规则</param>
        /// <returns>停车费用</returns>
        public decimal GetReceivableAmount(ACS_Parking.Model.tc_usercrdtm_in model_UserCrdtmIn, DateTime outTime, int chargeRuleID)
        {
            // Any exception is logged and rethrown, so callers see the failure and never a silent
            // 0.
            try
            {
                if (model_UserCrdtmIn == null)
                    return 0;
                // A value of 0 or below means use the rule stored on the in-park record. The full
                // overload always passes 0.
                if (chargeRuleID <= 0)
                    chargeRuleID = model_UserCrdtmIn.ChargeRuleID;
                //长期车有效期内按自己的收费规则出场不收费
                if (chargeRuleID == model_UserCrdtmIn.ChargeRuleID && IsValidLongUser(model_UserCrdtmIn))
                {
                    // The long-term check runs only when the effective rule equals the record's
                    // own rule. Passing a different rule skips it and prices the stay normally.
                    LogFile.WriteLogMessage("【计费】" + model_UserCrdtmIn.CarCode + "长期车有效期内，停车费用0元");
                    return 0;
                }
                // Reached for temporary cars, for expired long-term cars, or when another rule was
                // requested.
                ACS_Parking.Model.tc_chargerule rule = GetChargeRule(chargeRuleID);
                if (rule == null)
                {
                    // A missing rule is logged and priced at 0 instead of throwing.
                    LogFile.WriteErrorLogMessage("【计费】" + model_UserCrdtmIn.CarCode + "未找到收费规则：" + chargeRuleID + "，停车费用按0元计");
                    return 0;
                }
                decimal fee = CalculateFee(rule, model_UserCrdtmIn.Crdtm, outTime);
                //一日游：出场当日以前各次停车已缴金额计入每日封顶
                if (ConfigInfo.IsOneDayCharge && rule.DayMaxMoney > 0)
                {
                    // Totals what this car already paid on the exit date, as stored by
                    // SaveOneDayChargeAmount. ifnull turns no rows into 0.
                    decimal dayPaid = Convert.ToDecimal(DbHelperMySQL.GetSingle("select ifnull(sum(ChargeAmount),0) from tc_onedaycharge where CarCode=@CarCode and ChargeDay=@ChargeDay",
                        new MySqlParameter("@CarCode", model_UserCrdtmIn.CarCode ?? ""), new MySqlParameter("@ChargeDay", outTime.Date)));
                    if (dayPaid > 0)
                    {
                        // Only the unused part of the day cap can still be charged. Example: cap
                        // 20, already paid 15 and fee 12 give min(12,5)=5. If 25 was already paid,
                        // Max(0,-5) makes the fee 0.
                        fee = Math.Min(fee, Math.Max(0, rule.DayMaxMoney - dayPaid));
                        LogFile.WriteLogMessage("【一日游】" + model_UserCrdtmIn.CarCode + " 当日已缴" + dayPaid + "元，本次停车费用不超过封顶余额：" + fee + "元");
                    }
                }
                LogFile.WriteLogMessage("【计费】" + model_UserCrdtmIn.CarCode + " 进场：" + model_UserCrdtmIn.Crdtm + " 出场：" + outTime
                    + " 收费规则：" + rule.ChargeRuleID + "（免费" + rule.FreeMinutes + "分钟，每小时" + rule.HourPrice + "元，每日封顶" + rule.DayMaxMoney + "元） 停车费用：" + fee + "元");
                // This is the gross fee, before earlier payments and reductions are subtracted.
                return fee;
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("【计费】计算停车费用异常：" + ex.ToString());
                // Rethrowing keeps the error visible to the full overload, which logs it again and
                // rethrows.
                throw;
            }
        }

        /// <summary>
        /// 计算应收费用：本次停车费用减去本次停车已缴金额（含未找零）和减免，不小于0
        /// </summary>
        /// <param name="model_UserCrdtmIn">场内记录</param>
        /// <param name="outTime">出场时间</param>
        /// <param name="totalAmount">本次停车费用</param>
        /// <param name="receivedAmount">本次停车已收金额（已缴金额+未找零金额）</param>
        /// <param name="reductionCost">减免金额（以前收费记录的减免+线上减免）</param>
        /// <param name="notCharge">本次停车未找零金额</param>
        /// <param name="outAlertType">出场提示类型，-1无；3本次停车已有缴费（金额关联）</param>
        /// <param name="outAlertMessage">出场提示信息</param>
        /// <param name="listChargeTime">本次停车以前的收费时间</param>
        /// <param name="webJMAmount">线上减免金额</param>
        /// <param name="currentReceivedAmount">出口本次预收金额（调用方传入）</param>
        /// <param name="currentUsedReceivedAmount">本次预收金额中用于缴费的金额</param>
        /// <returns>应收金额</returns>
        public decimal GetReceivableAmount(ACS_Parking.Model.tc_usercrdtm_in model_UserCrdtmIn, DateTime outTime,
            ref decimal totalAmount, ref decimal receivedAmount, ref decimal reductionCost, ref decimal notCharge,
            ref int outAlertType, ref string outAlertMessage, ref List<DateTime> listChargeTime, ref decimal webJMAmount,
            ref decimal currentReceivedAmount, ref decimal currentUsedReceivedAmount)
        {
            // Every output is reset first, so a null record returns 0 with zeroed amounts, an
            // empty time list and WebReliefInfo null.
            totalAmount = 0;
            receivedAmount = 0;
            reductionCost = 0;
            notCharge = 0;
            webJMAmount = 0;
            currentUsedReceivedAmount = 0;
            outAlertType = -1;
            outAlertMessage = "";
            listChargeTime = new List<DateTime>();
            WebReliefInfo = null;
            if (model_UserCrdtmIn == null)
                return 0;
            try
            {
                // Passing 0 prices the stay with the rule stored on the in-park record.
                totalAmount = GetReceivableAmount(model_UserCrdtmIn, outTime, 0);

                //本次停车以前的收费记录
                List<ACS_Parking.Model.tc_chargerecordinfo> records = GetStayChargeRecords(model_UserCrdtmIn.CarCode, model_UserCrdtmIn.Crdtm, outTime);
                // Earlier payments of this stay are summed. NotChargeAmount counts only when
                // IsCharge is false, which matches how Save_BusinessByCarCode sets IsCharge.
                foreach (ACS_Parking.Model.tc_chargerecordinfo record in records)
                {
                    receivedAmount += record.PaidAmount;
                    reductionCost += record.ReductionAmount;
                    if (!record.IsCharge)
                        notCharge += record.NotChargeAmount;
                    listChargeTime.Add(record.ChargeDate);
                }
                // Change that was never handed back counts as money received. The alert message
                // subtracts it out again to show the real payments.
                receivedAmount += notCharge;

                //线上减免：本次停车的减免登记，不超过减免前的应收
                WebReliefInfo = WebRelief.GetStayRelief(model_UserCrdtmIn.CarCode, model_UserCrdtmIn.Serial, model_UserCrdtmIn.Crdtm);
                // Relief is capped at what is still owed before relief. Example: total 30,
                // received 10, reduction 0 and a relief of 50 shrink the relief to 20. The capped
                // amount is also stored back on WebReliefInfo.
                WebReliefInfo.ReliefMoney = Math.Min(WebReliefInfo.ReliefMoney, GetDueAmount(totalAmount, receivedAmount, reductionCost));
                webJMAmount = WebReliefInfo.ReliefMoney;
                reductionCost += webJMAmount;

                // reductionCost now includes earlier reductions and web relief, so the due amount,
                // clamped at 0, reflects all of them.
                decimal due = GetDueAmount(totalAmount, receivedAmount, reductionCost);

                //出口预收金额抵扣
                if (currentReceivedAmount > 0)
                {
                    // The prepayment covers at most what is due. Example: prepayment 10 and due 6
                    // give used 6 and due 0. currentReceivedAmount itself is not changed.
                    currentUsedReceivedAmount = Math.Min(currentReceivedAmount, due);
                    due -= currentUsedReceivedAmount;
                }

                if (records.Count > 0)
                {
                    // Alert type 3 is raised only when this stay already has charge records.
                    outAlertType = 3;
                    // The reduction shown here includes web relief. The paid figure excludes
                    // unreturned change, which is listed separately.
                    outAlertMessage = model_UserCrdtmIn.CarCode + "本次停车已缴费" + (receivedAmount - notCharge) + "元，减免" + reductionCost + "元，未找零" + notCharge + "元";
                }
                LogFile.WriteLogMessage("【计费】" + model_UserCrdtmIn.CarCode + " 停车费用：" + totalAmount + "元，已收：" + receivedAmount
                    + "元，减免：" + reductionCost + "元，预收抵扣：" + currentUsedReceivedAmount + "元，应收：" + due + "元");
                return due;
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("【计费】" + model_UserCrdtmIn.CarCode + "计算应收费用异常：" + ex.ToString());
                throw;
            }
        }

        #endregion

        #region 保存收费记录

        /// <summary>
        /// 保存收费记录（tc_chargerecordinfo），成功后 modelEx.BusinessId 为收费记录编号
        /// </summary>
        /// <param name="amountType">金额类型（3储值扣费）</param>
        /// <param name="chargeAmount">实收金额</param>
        /// <param name="reductionAmount">减免金额</param>
        /// <param name="reductionName">减免名称</param>
        /// <param name="chargeDate">收费时间</param>
        /// <param name="carCode">车牌</param>
        /// <param name="operatorID">操作员</param>
        /// <param name="chargeType">收费方式</param>
        /// <param name="channelID">收费通道</param>
        /// <param name="parkingLotID">区域</param>
        /// <param name="inTime">进场时间</param>
        /// <param name="chargeRuleID">收费规则</param>
        /// <param name="stopTime">停车时长</param>
        /// <param name="remark">备注（写入日志）</param>
        /// <param name="receivableAmount">应收金额</param>
        /// <param name="cashAmount">收取现金，0为未记录</param>
        /// <param name="changeAmount">找零金额</param>
        /// <param name="modelEx">收费扩展信息</param>
        /// <param name="serial">卡号</param>
        /// <returns>是否保存成功</returns>
        public bool Save_BusinessByCarCode(int amountType, decimal chargeAmount, decimal reductionAmount, string reductionName,
            DateTime chargeDate, string carCode, int operatorID, int chargeType, int channelID, int parkingLotID,
            DateTime inTime, int chargeRuleID, string stopTime, string remark, decimal receivableAmount,
            decimal cashAmount, decimal changeAmount, ChargeClassModelEx modelEx, string serial)
        {
            try
            {
                // A null modelEx is replaced by a local default. In that case the caller cannot
                // read BusinessId afterwards.
                if (modelEx == null)
                    modelEx = new ChargeClassModelEx();
                //未找零金额：收取现金 - 实收 - 找零
                decimal notChargeAmount = cashAmount > 0 ? cashAmount - chargeAmount - changeAmount : 0;
                // Unreturned change is the cash taken minus the amount charged minus the change
                // given. Example: cash 100, charge 35 and change 60 leave 5. A cash amount of 0
                // means nothing was recorded, and negative results are clamped to 0.
                if (notChargeAmount < 0)
                    notChargeAmount = 0;
                // Both times are trimmed to whole seconds. GetStayChargeRecords relies on that
                // when it matches InTime within a one-second window.
                ACS_Parking.Model.tc_chargerecordinfo model = new ACS_Parking.Model.tc_chargerecordinfo()
                {
                    Serial = serial ?? "",
                    NewCarCode = carCode ?? "",
                    InTime = ACS_Parking.BLL.BllHelper.TrimToSecond(inTime),
                    ChargeDate = ACS_Parking.BLL.BllHelper.TrimToSecond(chargeDate),
                    ChargeRuleID = chargeRuleID,
                    ChannelID = channelID,
                    ParkingLotID = parkingLotID,
                    AmountType = amountType,
                    ReceivableAmount = receivableAmount,
                    PaidAmount = chargeAmount,
                    ReductionAmount = reductionAmount,
                    ReductionName = reductionName ?? "",
                    OperatorID = operatorID,
                    ChargeType = chargeType,
                    ChargeSource = modelEx.ChargeSource ?? "0",
                    StopTime = stopTime ?? "",
                    IsCharge = notChargeAmount == 0,
                    NotChargeAmount = notChargeAmount,
                    DeviceId = modelEx.DeviceId,
                    InvoiceStatus = modelEx.InvoiceStatus,
                    InvoiceType = modelEx.InvoiceType,
                    IsInner = modelEx.IsInner,
                    EtcExitOrderNo = modelEx.etcExitOrderNo ?? ""
                };
                // The new record id is written to modelEx.BusinessId whatever its value. Only a
                // positive id counts as success.
                int id = DbHelperMySQL.Add(model, "tc_chargerecordinfo", "RecordID");
                modelEx.BusinessId = id;
                LogFile.WriteLogMessage("【收费】" + carCode + " 保存收费记录：编号" + id + "，应收" + receivableAmount + "元，实收" + chargeAmount
                    + "元，减免" + reductionAmount + "元，未找零" + notChargeAmount + "元，收费方式" + chargeType + "，收费来源" + model.ChargeSource
                    + (string.IsNullOrEmpty(remark) ? "" : "，备注：" + remark));
                // Success means the insert returned a positive id.
                return id > 0;
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("【收费】" + carCode + "保存收费记录异常：" + ex.ToString());
                // Exceptions are swallowed and reported as false, unlike the fee methods, which
                // rethrow.
                return false;
            }
        }

        /// <summary>
        /// 保存出口预收金额的收费记录（tc_chargerecordinfo，收费来源为预收来源）
        /// </summary>
        /// <param name="serial">卡号</param>
        /// <param name="carCode">车牌</param>
        /// <param name="carCode2">第二车牌（写入日志）</param>
        /// <param name="inTime">进场时间</param>
        /// <param name="chargeRuleID">收费规则</param>
        /// <param name="chargeDate">收费时间</param>
        /// <param name="amount">预收抵扣金额</param>
        /// <param name="channelID">通道</param>
        /// <param name="parkingLotID">区域</param>
        /// <param name="stopTime">停车时长</param>
        /// <param name="chargeSource">收费来源</param>
        /// <returns>是否保存成功</returns>
        public bool Save_PreBusiness(string serial, string carCode, string carCode2, DateTime inTime, int chargeRuleID,
            DateTime chargeDate, decimal amount, int channelID, int parkingLotID, string stopTime, int chargeSource)
        {
            // The source number becomes the ChargeSource string. The operator is taken from the
            // logged-in operator, or 0 when there is none.
            ChargeClassModelEx modelEx = new ChargeClassModelEx() { ChargeSource = chargeSource.ToString() };
            int operatorID = OperatorInfo.Model_operator != null ? OperatorInfo.Model_operator.OperatorID : 0;
            // The prepaid amount is saved as both receivable and paid, with no reduction. Cash is
            // 0, so no unreturned change is recorded and IsCharge is true.
            return Save_BusinessByCarCode(0, amount, 0, "", chargeDate, carCode, operatorID, 0, channelID, parkingLotID, inTime, chargeRuleID,
                stopTime, "预收" + (string.IsNullOrEmpty(carCode2) ? "" : "，第二车牌" + carCode2), amount, 0, 0, modelEx, serial);
        }

        /// <summary>
        /// 一日游：统计车辆出场当日累计收费（取当日收费记录），保存到 tc_onedaycharge 供当日以后的停车计费
        /// </summary>
        public void SaveOneDayChargeAmount(string serial, string carCode, int channelID, DateTime inTime, DateTime outTime, int parkingLotID, int chargeRuleID)
        {
            try
            {
                // Sums paid amounts of all this car's charge records with ChargeDate in the exit
                // day, from midnight up to but not including the next midnight.
                object obj = DbHelperMySQL.GetSingle("select sum(PaidAmount) from tc_chargerecordinfo where NewCarCode=@NewCarCode and ChargeDate>=@DayBegin and ChargeDate<@DayEnd",
                    new MySqlParameter("@NewCarCode", carCode ?? ""),
                    new MySqlParameter("@DayBegin", outTime.Date),
                    new MySqlParameter("@DayEnd", outTime.Date.AddDays(1)));
                decimal dayAmount = obj == null ? 0 : Convert.ToDecimal(obj);
                // The day's total is recomputed from the records and written as a whole figure,
                // never added to a running sum. Running it again for the same day stores the same
                // value.
                DbHelperMySQL.ExecuteSql("replace into tc_onedaycharge (CarCode, ChargeDay, ChargeAmount) values (@CarCode, @ChargeDay, @ChargeAmount)",
                    new MySqlParameter("@CarCode", carCode ?? ""), new MySqlParameter("@ChargeDay", outTime.Date), new MySqlParameter("@ChargeAmount", dayAmount));
                LogFile.WriteLogMessage("【一日游】" + carCode + " " + outTime.ToString("yyyy-MM-dd") + "累计收费" + dayAmount + "元，通道" + channelID + "，区域" + parkingLotID + "，收费规则" + chargeRuleID);
            }
            catch (Exception ex)
            {
                // Failures are only logged. The caller gets no signal, and the next day-cap lookup
                // uses whatever total was stored before.
                LogFile.WriteErrorLogMessage("【一日游】" + carCode + "统计当日收费异常：" + ex.ToString());
            }
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 收费规则：先取缓存，没有时查询数据库
        /// </summary>
        private static ACS_Parking.Model.tc_chargerule GetChargeRule(int chargeRuleID)
        {
            // The cached rule list is searched first, and a null cache is tolerated. The database
            // is queried only when the cache has no matching rule.
            ACS_Parking.Model.tc_chargerule rule = TableDataCache.AllChargeruleList == null ? null
                : TableDataCache.AllChargeruleList.Find(r => r.ChargeRuleID == chargeRuleID);
            if (rule == null)
                rule = DbHelperMySQL.GetModel<ACS_Parking.Model.tc_chargerule>("select * from tc_chargerule where ChargeRuleID=@ChargeRuleID",
                    new MySqlParameter("@ChargeRuleID", chargeRuleID));
            return rule;
        }

        /// <summary>
        /// 本次停车（车牌+进场时间）在出场时间以前的收费记录
        /// </summary>
        private static List<ACS_Parking.Model.tc_chargerecordinfo> GetStayChargeRecords(string carCode, DateTime inTime, DateTime outTime)
        {
            // Entry time is trimmed to the second to match how records are saved. Records then
            // match on InTime in [t, t+1s) and ChargeDate up to the exit time. Ordering by
            // ChargeDate keeps listChargeTime chronological.
            DateTime t = ACS_Parking.BLL.BllHelper.TrimToSecond(inTime);
            return DbHelperMySQL.GetList<ACS_Parking.Model.tc_chargerecordinfo>(
                "select * from tc_chargerecordinfo where NewCarCode=@NewCarCode and InTime>=@InTimeFrom and InTime<@InTimeTo and ChargeDate<=@OutTime order by ChargeDate",
                new MySqlParameter("@NewCarCode", carCode ?? ""),
                new MySqlParameter("@InTimeFrom", t),
                new MySqlParameter("@InTimeTo", t.AddSeconds(1)),
                new MySqlParameter("@OutTime", outTime));
        }

        /// <summary>
        /// 是否为有效期内的长期车（长期用户或单位用户，场内记录为其收费规则）
        /// </summary>
        private static bool IsValidLongUser(ACS_Parking.Model.tc_usercrdtm_in model_UserCrdtmIn)
        {
            //临时车规则（编号小于1000）按规则计费
            if (string.IsNullOrEmpty(model_UserCrdtmIn.CarCode) || model_UserCrdtmIn.ChargeRuleID < 1000)
                return false;
            // Rule numbers below 1000 and an empty plate were already rejected above. The
            // tc_userinfo user is looked up first.
            ValidationGateClass gateClass = new ValidationGateClass();
            ACS_Parking.Model.tc_userinfo user = new ACS_Parking.BLL.tc_userinfo().GetModelByCarCode(model_UserCrdtmIn.CarCode);
            // A matching user decides the result by itself. The result is true only if its rule
            // equals the record's rule and EachIssue_IsValidity returns false.
            if (user != null)
                return user.ChargeRuleID == model_UserCrdtmIn.ChargeRuleID && !gateClass.EachIssue_IsValidity(user);
            // The unit (dept) user lookup runs only when no tc_userinfo row exists for the plate.
            // The same two conditions apply.
            ACS_Parking.Model.view_deptuser deptUser = new ACS_Parking.BLL.view_deptuser().GetModelByCarCode(model_UserCrdtmIn.CarCode);
            if (deptUser != null)
                return deptUser.ChargeRuleId == model_UserCrdtmIn.ChargeRuleID && !gateClass.EachIssue_IsValidity(deptUser);
            // A car found in neither table is not treated as a long-term car, so its stay is
            // priced by the rule.
            return false;
        }

        #endregion
    }
}
