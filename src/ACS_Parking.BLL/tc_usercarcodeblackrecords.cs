/*
 * Writes one interception record for a blacklisted plate: Add copies its arguments into a
 * tc_usercarcodeblackrecords model and inserts it with RecordID named as the key column.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 黑名单车辆拦截记录业务类
    /// </summary>
    public class tc_usercarcodeblackrecords
    {
        /// <summary>
        /// 添加黑名单车辆拦截记录
        /// </summary>
        /// <param name="CarCode">车牌</param>
        /// <param name="EventTime">识别时间</param>
        /// <param name="ChannelID">通道编号</param>
        /// <param name="RecordTime">记录时间</param>
        /// <param name="OperatorID">操作员</param>
        public bool Add(string CarCode, DateTime EventTime, int ChannelID, DateTime RecordTime, int OperatorID)
        {
            ACS_Parking.Model.tc_usercarcodeblackrecords model = new ACS_Parking.Model.tc_usercarcodeblackrecords
            {
                CarCode = CarCode,
                EventTime = EventTime,
                ChannelID = ChannelID,
                RecordTime = RecordTime,
                OperatorID = OperatorID
            };
            // The insert's result is taken as the new record number, so any value above zero
            // counts as success and zero or less as failure.
            return DbHelperMySQL.Add(model, "tc_usercarcodeblackrecords", "RecordID") > 0;
        }
    }
}
