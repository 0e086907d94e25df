/*
 * Writes the database rows produced when a vehicle crosses a channel, and keeps each area's parked
 * and free space counts. An exit writes a crossing record and then a tc_out_all row. That row
 * finds the entry by the GUID given at exit and totals the charges matching the plate and that
 * entry time, so the GUID stored on the in-record must match the one passed at exit. Inner-area
 * crossings go to separate tables and never produce an exit row. The two space-count methods
 * either step the stored count or recount in-records, and both write through UpdateParkingNumber.
 * Failures are logged and reported as 0, false or nothing rather than thrown.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;
using ACS_Parking.Model;
using Util;

namespace ACS_Parking.Commons
{
    /// <summary>
    /// 进出场记录与车位数：场内记录、通行记录、出场记录、内场记录、余位
    /// </summary>
    public static class CarInOutRecords
    {
        #region 进场记录

        /// <summary>
        /// 保存场内记录（tc_usercrdtm_in）
        /// </summary>
        /// <returns>场内记录编号，失败为0</returns>
        public static int Save_CarInRecordByCarCode(int channelID, int parkingLotID, string carCode, string carCode2, DateTime inTime, string imagePath,
            int chargeRuleID, string guid, string interfaceEx, int vehicleType, string vehicleColor, string plateColor, string featuresCode, string carBrand, string serial)
        {
            // Any exception, including one from the user lookups below, is logged and turns into a
            // return value of 0, so callers must treat 0 as no record stored.
            try
            {
                string userName = string.Empty;
                // A registered long-term user supplies the stored user name, and supplies the
                // serial only when the caller passed none. Otherwise the department-user view
                // supplies its DeptName, and if neither matches, the name stays empty.
                tc_userinfo userinfo = new ACS_Parking.BLL.tc_userinfo().GetModelByCarCode(carCode);
                if (userinfo != null)
                {
                    userName = userinfo.UserName;
                    if (string.IsNullOrEmpty(serial)) serial = userinfo.Serial;
                }
                else
                {
                    view_deptuser deptuser = new ACS_Parking.BLL.view_deptuser().GetModelByCarCode(carCode);
                    if (deptuser != null) userName = deptuser.DeptName;
                }

                // Null strings are stored as empty and the entry time goes through
                // BllHelper.TrimToSecond, the helper applied to the times this class stores.
                // SaveOutAll later reads this Crdtm back as the exit row's InTime and matches
                // charge records on it.
                tc_usercrdtm_in model = new tc_usercrdtm_in
                {
                    CarCode = carCode,
                    CarCode2 = carCode2 ?? string.Empty,
                    Serial = serial ?? string.Empty,
                    UserName = userName ?? string.Empty,
                    Crdtm = ACS_Parking.BLL.BllHelper.TrimToSecond(inTime),
                    ChannelID = channelID,
                    ParkingLotID = parkingLotID,
                    ChargeRuleID = chargeRuleID,
                    GUID = guid ?? string.Empty,
                    ImagePath = imagePath ?? string.Empty,
                    InterfaceEx = interfaceEx ?? string.Empty,
                    Vehicle_Type = vehicleType,
                    Vehicle_Color = vehicleColor ?? string.Empty,
                    Plate_Color = plateColor ?? string.Empty,
                    FeaturesCode = featuresCode ?? string.Empty,
                    CarBrand = carBrand ?? string.Empty
                };
                // The value Add returns for the RecordID key column is what this method hands back
                // as the record number.
                int recordID = DbHelperMySQL.Add(model, "tc_usercrdtm_in", "RecordID");
                LogFile.WriteLogMessage("【进场】" + carCode + "保存场内记录，编号：" + recordID + "，进场时间：" + model.Crdtm.ToString("yyyy-MM-dd HH:mm:ss")
                    + "，通道：" + channelID + "，区域：" + parkingLotID + "，收费规则：" + chargeRuleID);
                return recordID;
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("【进场】" + carCode + "保存场内记录异常，" + ex.ToString());
                return 0;
            }
        }

        #endregion

        #region 通行记录、出场记录

        /// <summary>
        /// 保存主通道通行记录（tc_usercrdtm）；出场时另存出场记录（tc_out_all：进出时间与本次停车的收费金额）
        /// </summary>
        /// <param name="inOrOut">0：进场；1：出场</param>
        /// <param name="guid">本次停车GUID（与场内记录相同）</param>
        /// <param name="recordID">返回通行记录编号</param>
        /// <param name="result">识别结果（可为null）</param>
        public static void Save_CarInOrOutRecordByCarCode(int channelID, int parkingLotID, string carCode, string carCode2, DateTime crdtm, int inOrOut,
            string imagePath, int chargeRuleID, string guid, int vehicleType, string vehicleColor, string plateColor, string carBrand, string reliability,
            out int recordID, string serial, CameraResult result)
        {
            // A caller-supplied image wins; the recognition result's image path is used only when
            // none was given and a result exists.
            if (string.IsNullOrEmpty(imagePath) && result != null)
                imagePath = result.imagePath;

            // recordID is 0 if the insert failed, and the exit row below is still attempted in
            // that case, since it does not depend on the crossing record.
            recordID = AddUserCrdtm(channelID, parkingLotID, carCode, carCode2, crdtm, inOrOut, imagePath, chargeRuleID, guid,
                vehicleType, vehicleColor, plateColor, carBrand, reliability, serial);

            // Only an exit (1) produces a tc_out_all row; entries and any other value stop after
            // the crossing record.
            if (inOrOut == 1)
                SaveOutAll(channelID, parkingLotID, carCode, carCode2, crdtm, imagePath, chargeRuleID, guid, serial);
        }

        /// <summary>
        /// 保存辅通道（内场）通行记录（tc_usercrdtm），不产生出场记录
        /// </summary>
        /// <param name="inOrOut">0：进场；1：出场</param>
        public static void Save_CarInOrOutRecordByCarCode(int channelID, int parkingLotID, string carCode, string carCode2, DateTime crdtm, int inOrOut,
            string imagePath, int chargeRuleID, string guid, int vehicleType, string vehicleColor, string plateColor, string carBrand, string serial, string reliability)
        {
            // Unlike the main-channel overload, this signature takes serial before reliability,
            // and they are put back into AddUserCrdtm's order here, so callers must pass them in
            // this method's order. The new record number is discarded.
            AddUserCrdtm(channelID, parkingLotID, carCode, carCode2, crdtm, inOrOut, imagePath, chargeRuleID, guid,
                vehicleType, vehicleColor, plateColor, carBrand, reliability, serial);
        }

        /// <summary>
        /// 新增一条通行记录
        /// </summary>
        /// <returns>记录编号，失败为0</returns>
        private static int AddUserCrdtm(int channelID, int parkingLotID, string carCode, string carCode2, DateTime crdtm, int inOrOut,
            string imagePath, int chargeRuleID, string guid, int vehicleType, string vehicleColor, string plateColor, string carBrand, string reliability, string serial)
        {
            // Any value other than 0 is logged as an exit.
            string inOrOutDscp = inOrOut == 0 ? "【进场】" : "【出场】";
            try
            {
                // Reliability is kept on crossing records but not on in-records; strings default
                // to empty and the time is normalized like the other records.
                tc_usercrdtm model = new tc_usercrdtm
                {
                    CarCode = carCode,
                    CarCode2 = carCode2 ?? string.Empty,
                    Serial = serial ?? string.Empty,
                    Crdtm = ACS_Parking.BLL.BllHelper.TrimToSecond(crdtm),
                    InOrOut = inOrOut,
                    ChannelID = channelID,
                    ParkingLotID = parkingLotID,
                    ImagePath = imagePath ?? string.Empty,
                    ChargeRuleID = chargeRuleID,
                    GUID = guid ?? string.Empty,
                    Vehicle_Type = vehicleType,
                    Vehicle_Color = vehicleColor ?? string.Empty,
                    Plate_Color = plateColor ?? string.Empty,
                    CarBrand = carBrand ?? string.Empty,
                    Reliability = reliability ?? string.Empty
                };
                int recordID = DbHelperMySQL.Add(model, "tc_usercrdtm", "RecordID");
                LogFile.WriteLogMessage(inOrOutDscp + carCode + "保存通行记录，编号：" + recordID + "，时间：" + model.Crdtm.ToString("yyyy-MM-dd HH:mm:ss") + "，通道：" + channelID);
                return recordID;
            }
            catch (Exception ex)
            {
                // Failure returns 0, which the main-channel overload hands back through its out
                // parameter.
                LogFile.WriteErrorLogMessage(inOrOutDscp + carCode + "保存通行记录异常，" + ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// 保存出场记录（tc_out_all）：进场信息取本次停车的场内记录（已删除时取进场通行记录），金额取本次停车的收费记录合计
        /// </summary>
        private static void SaveOutAll(int channelID, int parkingLotID, string carCode, string carCode2, DateTime outTime, string imagePath,
            int chargeRuleID, string guid, string serial)
        {
            // Exceptions anywhere, including in the lookups and the charge query, are logged and
            // the exit row is not written; the caller gets no signal.
            try
            {
                outTime = ACS_Parking.BLL.BllHelper.TrimToSecond(outTime);
                // InTime starts equal to the exit time as the mark for entry not found. It stays
                // that way when the GUID is empty or no entry record matches, and the time
                // comparison further down then skips the charge lookup.
                tc_out_all model = new tc_out_all
                {
                    CarCode = carCode,
                    CarCode2 = carCode2 ?? string.Empty,
                    Serial = serial ?? string.Empty,
                    InTime = outTime,
                    OutTime = outTime,
                    OutChannelID = channelID,
                    ParkingLotID = parkingLotID,
                    ChargeRuleID = chargeRuleID,
                    GUID = guid ?? string.Empty,
                    InImagePath = string.Empty,
                    OutImagePath = imagePath ?? string.Empty
                };

                if (!string.IsNullOrEmpty(guid))
                {
                    // The newest in-record for this GUID is preferred (RecordID descending); when
                    // none remains, the entry crossing record is used instead.
                    tc_usercrdtm_in model_in = DbHelperMySQL.GetModel<tc_usercrdtm_in>(
                        "select * from tc_usercrdtm_in where GUID=@GUID order by RecordID desc limit 1", ACS_Parking.BLL.BllHelper.Param("@GUID", guid));
                    if (model_in != null)
                    {
                        model.InTime = model_in.Crdtm;
                        model.InChannelID = model_in.ChannelID;
                        model.InImagePath = model_in.ImagePath ?? string.Empty;
                    }
                    else
                    {
                        // Fallback: the oldest entry crossing (InOrOut=0, RecordID ascending) with
                        // the same GUID supplies entry time, channel and image.
                        tc_usercrdtm crdtm_in = DbHelperMySQL.GetModel<tc_usercrdtm>(
                            "select * from tc_usercrdtm where GUID=@GUID and InOrOut=0 order by RecordID limit 1", ACS_Parking.BLL.BllHelper.Param("@GUID", guid));
                        if (crdtm_in != null)
                        {
                            model.InTime = crdtm_in.Crdtm;
                            model.InChannelID = crdtm_in.ChannelID;
                            model.InImagePath = crdtm_in.ImagePath ?? string.Empty;
                        }
                    }
                }

                //本次停车的收费记录
                if (model.InTime != outTime)
                {
                    // Reached only when an entry time differing from the exit time was found.
                    // Charges are matched on NewCarCode and the exact entry time, so the charge
                    // rows must carry the same entry time as the record found above.
                    List<tc_chargerecordinfo> charges = DbHelperMySQL.GetList<tc_chargerecordinfo>(
                        "select * from tc_chargerecordinfo where NewCarCode=@CarCode and InTime=@InTime order by ChargeDate, RecordID",
                        ACS_Parking.BLL.BllHelper.Param("@CarCode", carCode), ACS_Parking.BLL.BllHelper.TimeParam("@InTime", model.InTime));
                    // Amounts are summed over all matching charges, while ChargeType and
                    // OperatorID end up from the last one in ChargeDate, RecordID order. For
                    // example, charges of receivable 10/paid 10 and receivable 5/paid 0/reduction
                    // 5 give receivable 15, paid 10, reduction 5, with the second charge's type
                    // and operator.
                    foreach (tc_chargerecordinfo item in charges)
                    {
                        model.ReceivableAmount += item.ReceivableAmount;
                        model.PaidAmount += item.PaidAmount;
                        model.ReductionAmount += item.ReductionAmount;
                        model.ChargeType = item.ChargeType;
                        model.OperatorID = item.OperatorID;
                    }
                }
                // StopTime is derived from OutTime and InTime by PublicClass.Get_StopTime; when no
                // entry was found both times are equal.
                model.StopTime = PublicClass.Get_StopTime(model.OutTime, model.InTime);

                int recordID = DbHelperMySQL.Add(model, "tc_out_all", "RecordID");
                LogFile.WriteLogMessage("【出场】" + carCode + "保存出场记录，编号：" + recordID + "，进场：" + model.InTime.ToString("yyyy-MM-dd HH:mm:ss")
                    + "，出场：" + model.OutTime.ToString("yyyy-MM-dd HH:mm:ss") + "，应收：" + model.ReceivableAmount + "，实收：" + model.PaidAmount + "，减免：" + model.ReductionAmount);
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("【出场】" + carCode + "保存出场记录异常，" + ex.ToString());
            }
        }

        /// <summary>
        /// 保存上海平台直传数据（tc_uploadshdata），返回消息编号
        /// </summary>
        /// <param name="functionNo">功能号：101 临时车，51 免费车</param>
        /// <param name="serial">卡号</param>
        /// <param name="carCode">车牌号</param>
        /// <param name="inTime">进场时间</param>
        /// <param name="outTime">出场时间（进场时为当前时间）</param>
        /// <param name="inOrOut">"0"：进场；"1"：出场</param>
        /// <param name="inOutRecordID">通行记录编号</param>
        /// <param name="uploadState">上传状态（0：未上传）</param>
        /// <returns>消息编号，失败为0</returns>
        public static int Save_CarInOut_RecordByCarCode(int functionNo, string serial, string carCode, DateTime inTime, DateTime outTime, string inOrOut,
            int inOutRecordID, int uploadState)
        {
            try
            {
                // The insert and select last_insert_id() run as one command through GetSingle, so
                // the scalar returned is the id of the row just inserted. inOrOut is converted to
                // int here, so a non-numeric string throws FormatException, which the catch turns
                // into 0.
                object obj = DbHelperMySQL.GetSingle(
                    "insert into tc_uploadshdata (FunctionNo, Serial, CarCode, InTime, OutTime, InOrOut, InOutRecordID, UploadState) "
                    + "values (@FunctionNo, @Serial, @CarCode, @InTime, @OutTime, @InOrOut, @InOutRecordID, @UploadState); select last_insert_id();",
                    ACS_Parking.BLL.BllHelper.Param("@FunctionNo", functionNo), ACS_Parking.BLL.BllHelper.Param("@Serial", serial ?? string.Empty), ACS_Parking.BLL.BllHelper.Param("@CarCode", carCode),
                    ACS_Parking.BLL.BllHelper.TimeParam("@InTime", inTime), ACS_Parking.BLL.BllHelper.TimeParam("@OutTime", outTime), ACS_Parking.BLL.BllHelper.Param("@InOrOut", Convert.ToInt32(inOrOut)),
                    ACS_Parking.BLL.BllHelper.Param("@InOutRecordID", inOutRecordID), ACS_Parking.BLL.BllHelper.Param("@UploadState", uploadState));
                // A null scalar is reported as 0, the same value used for failure.
                int messageID = obj == null ? 0 : Convert.ToInt32(obj);
                LogFile.WriteLogMessage(carCode + "保存上海直传数据，消息编号：" + messageID + "，功能号：" + functionNo + "，通行记录：" + inOutRecordID);
                return messageID;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged here, not the full stack as in the other
                // methods.
                LogFile.WriteErrorLogMessage(carCode + "保存上海直传数据异常，" + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// 重复记录时间（60秒）内是否已有该车的通行记录（卡片先处理），有则把抓拍图片改到该记录
        /// </summary>
        /// <param name="parkingLotID">区域</param>
        /// <param name="carCode">车牌号</param>
        /// <param name="imagePath">抓拍图片</param>
        /// <param name="inOrOut">"0"：进场；"1"：出场</param>
        public static bool IsExistOneMinuteRecord(int parkingLotID, string carCode, string imagePath, string inOrOut)
        {
            try
            {
                // The window is fixed at 60 seconds; plate, image, in/out flag and area are passed
                // to tc_usercrdtm.OutTimeInOneMintuesByCarCode, and its answer is returned
                // unchanged.
                return new ACS_Parking.BLL.tc_usercrdtm().OutTimeInOneMintuesByCarCode(carCode, imagePath, 60, inOrOut, parkingLotID);
            }
            catch (Exception ex)
            {
                // On an exception the answer is false, so the caller proceeds as if no recent
                // record existed.
                LogFile.WriteErrorLogMessage(carCode + "判断一分钟内通行记录异常，" + ex.Message);
                return false;
            }
        }

        #endregion

        #region 辅通道（内场）记录

        /// <summary>
        /// 保存辅通道进出记录（tc_auxiliarychannelinoutrecord）
        /// </summary>
        /// <param name="inOrOut">0：进内场；1：出内场</param>
        public static void SaveAuxiliaryChannelInOutRecord(int channelID, int parkingLotID, string carCode, string carCode2, DateTime crdtm, int inOrOut,
            string imagePath, string serial)
        {
            try
            {
                // Only a crossing row is written here; space counts and inner in-records are
                // handled by the separate methods.
                tc_auxiliarychannelinoutrecord model = new tc_auxiliarychannelinoutrecord
                {
                    ChannelID = channelID,
                    ParkingLotID = parkingLotID,
                    CarCode = carCode,
                    CarCode2 = carCode2 ?? string.Empty,
                    Crdtm = ACS_Parking.BLL.BllHelper.TrimToSecond(crdtm),
                    InOrOut = inOrOut,
                    ImagePath = imagePath ?? string.Empty,
                    Serial = serial ?? string.Empty
                };
                int recordID = DbHelperMySQL.Add(model, "tc_auxiliarychannelinoutrecord", "RecordID");
                LogFile.WriteLogMessage((inOrOut == 0 ? "【进内场】" : "【出内场】") + carCode + "保存辅通道进出记录，编号：" + recordID + "，通道：" + channelID + "，区域：" + parkingLotID);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed; the caller gets no signal.
                LogFile.WriteErrorLogMessage(carCode + "保存辅通道进出记录异常，" + ex.ToString());
            }
        }

        /// <summary>
        /// 保存内场场内记录（tc_usercrdtm_in_auxiliary）
        /// </summary>
        public static void Save_CarInRecordByCarCodeAuxiliary(int channelID, int parkingLotID, string carCode, string carCode2, DateTime inTime,
            string imagePath, int chargeRuleID)
        {
            try
            {
                // Unlike the main in-record, no GUID, user or vehicle details are stored.
                // Edit_ParkingNumberByRecord counts rows of this table for areas with a non-zero
                // ParentId.
                tc_usercrdtm_in_auxiliary model = new tc_usercrdtm_in_auxiliary
                {
                    CarCode = carCode,
                    CarCode2 = carCode2 ?? string.Empty,
                    Crdtm = ACS_Parking.BLL.BllHelper.TrimToSecond(inTime),
                    ChannelID = channelID,
                    ParkingLotID = parkingLotID,
                    ChargeRuleID = chargeRuleID,
                    ImagePath = imagePath ?? string.Empty
                };
                int recordID = DbHelperMySQL.Add(model, "tc_usercrdtm_in_auxiliary", "RrecordID");
                LogFile.WriteLogMessage("【进内场】" + carCode + "保存内场场内记录，编号：" + recordID + "，区域：" + parkingLotID);
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage(carCode + "保存内场场内记录异常，" + ex.ToString());
            }
        }

        #endregion

        #region 车位数

        /// <summary>
        /// 按进出修改区域车位数：进场已停+1，出场已停-1，余位=总车位-已停（不小于0），并刷新区域缓存
        /// </summary>
        /// <param name="inOrOut">0：进场；1：出场</param>
        /// <param name="parkingLotID">区域编号</param>
        /// <param name="channelID">通道编号</param>
        /// <param name="preCount">返回余位数</param>
        public static bool Edit_ParkingNumber(int inOrOut, int parkingLotID, int channelID, ref int preCount)
        {
            try
            {
                tc_parkinglotinfo model = new ACS_Parking.BLL.tc_parkinglotinfo().GetModel(parkingLotID);
                // For an unknown area nothing is written, preCount keeps the caller's value and
                // false is returned.
                if (model == null)
                {
                    LogFile.WriteLogMessage("修改车位数，未找到区域：" + parkingLotID + "，通道：" + channelID);
                    return false;
                }

                // Steps the stored count: an entry adds one, and anything else subtracts one but
                // never below zero, so StopCw 0 on an exit stays 0. Free spaces are derived in
                // UpdateParkingNumber.
                int stopCw = inOrOut == 0 ? model.StopCw + 1 : Math.Max(0, model.StopCw - 1);
                return UpdateParkingNumber(model, stopCw, channelID, ref preCount);
            }
            catch (Exception ex)
            {
                // This catch also covers a failing update inside UpdateParkingNumber, which has no
                // handler of its own.
                LogFile.WriteErrorLogMessage("修改车位数异常，区域：" + parkingLotID + "，" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 按场内记录修改区域车位数：已停=场内记录数（主场 tc_usercrdtm_in，内场 tc_usercrdtm_in_auxiliary），
        /// 再计入正在进出的本车（进场+1，出场-1；本方法在进出记录保存之前调用），并刷新区域缓存
        /// </summary>
        /// <param name="inOrOut">0：进场；1：出场</param>
        /// <param name="parkingLotID">区域编号</param>
        /// <param name="channelID">通道编号</param>
        /// <param name="preCount">返回余位数</param>
        public static bool Edit_ParkingNumberByRecord(int inOrOut, int parkingLotID, int channelID, ref int preCount)
        {
            try
            {
                tc_parkinglotinfo model = new ACS_Parking.BLL.tc_parkinglotinfo().GetModel(parkingLotID);
                if (model == null)
                {
                    LogFile.WriteLogMessage("按场内记录修改车位数，未找到区域：" + parkingLotID + "，通道：" + channelID);
                    return false;
                }

                // Areas with ParentId 0 are counted from the main in-record table, and other areas
                // from the auxiliary one. The table name is one of these two literals; only the
                // area id is a parameter.
                string table = model.ParentId == 0 ? "tc_usercrdtm_in" : "tc_usercrdtm_in_auxiliary";
                object count = DbHelperMySQL.GetSingle("select count(*) from " + table + " where ParkingLotID=@ParkingLotID",
                    ACS_Parking.BLL.BllHelper.Param("@ParkingLotID", parkingLotID));
                // The vehicle being processed is added or removed by hand on top of the row count,
                // and any inOrOut other than 0 counts as an exit. For example, 3 rows and an exit
                // give 2, while 0 rows and an exit give -1, which is clamped to 0 below.
                int stopCw = (count == null ? 0 : Convert.ToInt32(count)) + (inOrOut == 0 ? 1 : -1);
                return UpdateParkingNumber(model, Math.Max(0, stopCw), channelID, ref preCount);
            }
            catch (Exception ex)
            {
                LogFile.WriteErrorLogMessage("按场内记录修改车位数异常，区域：" + parkingLotID + "，" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 写入已停、余位数并刷新区域缓存
        /// </summary>
        private static bool UpdateParkingNumber(tc_parkinglotinfo model, int stopCw, int channelID, ref int preCount)
        {
            // Free spaces are total minus parked, never negative: CountCw 100 and stopCw 102 give
            // 0.
            int prepCw = Math.Max(0, model.CountCw - stopCw);
            DbHelperMySQL.ExecuteSql("update tc_parkinglotinfo set StopCw=@StopCw, PrepCw=@PrepCw where RecordId=@RecordId",
                ACS_Parking.BLL.BllHelper.Param("@StopCw", stopCw), ACS_Parking.BLL.BllHelper.Param("@PrepCw", prepCw), ACS_Parking.BLL.BllHelper.Param("@RecordId", model.RecordId));
            // preCount is set only after the update returns; if ExecuteSql throws, the exception
            // reaches the caller's catch and preCount is untouched.
            preCount = prepCw;
            // Called after the database write, so the reloaded area list carries the new numbers.
            TableDataCache.GetAllParkinglotinfoList();

            // model still holds the values read before the update, so the log shows old→new for
            // both parked and free counts.
            LogFile.WriteLogMessage(model.ParkingLotName + "修改车位数，通道：" + channelID + "，总车位：" + model.CountCw
                + "，已停：" + model.StopCw + "→" + stopCw + "，余位：" + model.PrepCw + "→" + prepCw);
            return true;
        }

        #endregion
    }
}
