/*
 * Carries the online relief of one parking stay from entry, through fee calculation, to exit.
 * UpdateHotelRecordStatusEntry marks a plate's pending tc_hotelrecord registrations as entered and
 * stamps them with the entry time. GetStayRelief later sums the registrations that match that
 * plate and that exact entry time. SaveWebRelidfResult writes the amount into tc_Charge_JMRecord.
 * The entry time is the shared key, so both calls must receive the same value.
 */
using System;
using ACS_Parking.DAL;
using ACS_Parking.Model;
using Util;

namespace ACS_Parking.Commons
{
    /// <summary>
    /// 线上（web）减免：计费时得到的本次停车线上减免信息，收费保存后记录减免
    /// </summary>
    public class WebRelief
    {
        /// <summary>
        /// 车牌
        /// </summary>
        public string CarCode { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string Serial { get; set; }

        /// <summary>
        /// 进场时间
        /// </summary>
        public DateTime InTime { get; set; }

        /// <summary>
        /// 减免名称
        /// </summary>
        public string ReliefName { get; set; } = "线上减免";

        /// <summary>
        /// 减免金额（元）
        /// </summary>
        public decimal ReliefMoney { get; set; }

        /// <summary>
        /// 减免登记编号（多个以逗号分隔）
        /// </summary>
        public string ReliefCodes { get; set; }

        /// <summary>
        /// 减免名称（写入收费记录）
        /// </summary>
        public string GetReductionName()
        {
            // A null name becomes an empty string, so callers always get a non-null value.
            return ReliefName ?? string.Empty;
        }

        /// <summary>
        /// 保存线上减免记录（tc_Charge_JMRecord）
        /// </summary>
        /// <param name="channelID">出场通道</param>
        /// <param name="operatorID">操作员</param>
        public bool SaveWebRelidfResult(int channelID, int operatorID)
        {
            try
            {
                // When there is no positive relief, nothing is recorded and the method returns
                // true, the same as a successful insert.
                if (ReliefMoney <= 0)
                    return true;
                // Null text fields are replaced with empty strings before the insert, and the
                // operator number is stored as text.
                tc_Charge_JMRecord record = new tc_Charge_JMRecord()
                {
                    UserName = ReliefName ?? "",
                    Serial = Serial ?? "",
                    CarCode = CarCode ?? "",
                    InTime = InTime,
                    DeviceSysID = channelID,
                    JMMoney = ReliefMoney,
                    JMCodes = ReliefCodes ?? "",
                    OperatorId = operatorID.ToString(),
                    OperatorDate = DateTime.Now
                };
                bool result = new ACS_Parking.BLL.tc_Charge_JMRecord().Add(record);
                LogFile.WriteLogMessage("【出场】" + CarCode + "保存线上减免记录" + ReliefMoney + "元，" + (result ? "成功" : "失败"));
                return result;
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("【出场】" + CarCode + "保存线上减免记录异常：" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 读取本次停车的线上（酒店）减免登记（tc_hotelrecord，进场时已标记本次进场时间）；未启用线上减免时金额为0
        /// </summary>
        /// <param name="carCode">车牌</param>
        /// <param name="serial">卡号</param>
        /// <param name="inTime">本次进场时间</param>
        public static WebRelief GetStayRelief(string carCode, string serial, DateTime inTime)
        {
            WebRelief relief = new WebRelief() { CarCode = carCode, Serial = serial, InTime = inTime };
            // When online relief is disabled or no plate is given, the returned object has a zero
            // amount and null codes. SaveWebRelidfResult then writes nothing for it.
            if (!ConfigInfo.IsWebRelief || string.IsNullOrEmpty(carCode))
                return relief;
            try
            {
                string where = " from tc_hotelrecord where CarCode=@CarCode and Status=1 and InTime=@InTime";
                // The amount is the sum over all matching registrations; e.g. two registrations of
                // 5 and 10 give 15. ifnull gives 0 when none match.
                relief.ReliefMoney = Convert.ToDecimal(DbHelperMySQL.GetSingle("select ifnull(sum(ReliefMoney),0)" + where,
                    ACS_Parking.BLL.BllHelper.Param("@CarCode", carCode), ACS_Parking.BLL.BllHelper.TimeParam("@InTime", inTime)));
                // group_concat yields NULL when nothing matches, GetSingle turns that into null,
                // and Convert.ToString turns null into an empty string.
                relief.ReliefCodes = Convert.ToString(DbHelperMySQL.GetSingle("select group_concat(ID)" + where,
                    ACS_Parking.BLL.BllHelper.Param("@CarCode", carCode), ACS_Parking.BLL.BllHelper.TimeParam("@InTime", inTime)));
            }
            catch (Exception ex)
            {
                // The object is still returned after a failure. If the first query failed, the
                // amount stays 0; if only the second failed, the amount is set but the codes stay
                // null.
                LogFile.WriteErrorLogMessage("【计费】" + carCode + "读取线上减免登记异常：" + ex.ToString());
            }
            return relief;
        }

        /// <summary>
        /// 进场后更新线上（酒店）登记的进场状态
        /// </summary>
        /// <param name="inTime">进场时间</param>
        /// <param name="carCode">车牌</param>
        public static void UpdateHotelRecordStatusEntry(DateTime inTime, string carCode)
        {
            // Empty plates and the literal plate value 无车牌 are skipped, so no registration is
            // stamped for them.
            if (!ConfigInfo.IsWebRelief || string.IsNullOrEmpty(carCode) || carCode == "无车牌")
                return;
            try
            {
                // Only registrations still in status 0 move to status 1, so a later entry does not
                // restamp registrations that are already in use. Every pending registration of the
                // plate gets the same entry time.
                int rows = DbHelperMySQL.ExecuteSql("update tc_hotelrecord set Status=1, InTime=@InTime where CarCode=@CarCode and Status=0",
                    ACS_Parking.BLL.BllHelper.TimeParam("@InTime", inTime), ACS_Parking.BLL.BllHelper.Param("@CarCode", carCode));
                if (rows > 0)
                    LogFile.WriteLogMessage("【进场】" + carCode + "线上减免登记车辆进场，进场时间：" + inTime.ToString("yyyy-MM-dd HH:mm:ss") + "，登记" + rows + "条");
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("【进场】" + carCode + "更新线上减免登记进场状态异常：" + ex.ToString());
            }
        }
    }
}
