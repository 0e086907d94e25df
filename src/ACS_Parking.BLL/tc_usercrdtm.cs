/*
 * Reads and updates per-pass entry and exit records in tc_usercrdtm. Lookups match a plate with an
 * exact pass time bound through BllHelper.TimeParam and take the highest RecordID when several
 * rows match. OutTimeInOneMintuesByCarCode instead looks back a number of seconds from now for a
 * record already written for the same car, direction and area, and moves the new image onto it.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 车辆进出记录（每次通过一条）业务类
    /// </summary>
    public class tc_usercrdtm
    {
        /// <summary>
        /// 修改进出记录
        /// </summary>
        public bool Update(ACS_Parking.Model.tc_usercrdtm model)
        {
            return DbHelperMySQL.Update(model, "tc_usercrdtm", "RecordID");
        }

        /// <summary>
        /// 根据车牌和通过时间获取进出记录
        /// </summary>
        public ACS_Parking.Model.tc_usercrdtm GetModelByCarCodeAndTime(string CarCode, DateTime Crdtm)
        {
            return DbHelperMySQL.GetModel<ACS_Parking.Model.tc_usercrdtm>(
                "select * from tc_usercrdtm where CarCode=@CarCode and Crdtm=@Crdtm order by RecordID desc limit 1",
                BllHelper.Param("@CarCode", CarCode), BllHelper.TimeParam("@Crdtm", Crdtm));
        }

        /// <summary>
        /// 根据车牌和进场时间获取进场记录编号，没有时返回0
        /// </summary>
        public int Get_InIDByCarCode(string CarCode, DateTime InTime)
        {
            object obj = DbHelperMySQL.GetSingle(
                "select RecordID from tc_usercrdtm where CarCode=@CarCode and Crdtm=@Crdtm and InOrOut=0 order by RecordID desc limit 1",
                BllHelper.Param("@CarCode", CarCode), BllHelper.TimeParam("@Crdtm", InTime));
            // GetSingle yields null when no entry row (InOrOut 0) matches, and that becomes 0 as
            // the not-found id.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 车牌或卡模式：指定秒数内该车是否已有同方向的进出记录（卡片先处理），
        /// 有则把本次识别的图片写入该记录
        /// </summary>
        /// <param name="CarCode">车牌</param>
        /// <param name="ImagePath">本次识别图片</param>
        /// <param name="Seconds">重复记录时间（秒）</param>
        /// <param name="IsIn">"0"进场，"1"出场</param>
        /// <param name="ParkingLotID">区域编号</param>
        public bool OutTimeInOneMintuesByCarCode(string CarCode, string ImagePath, int Seconds, string IsIn, int ParkingLotID)
        {
            // Any IsIn value other than "0", null included, is treated as an exit (1).
            int inOrOut = IsIn == "0" ? 0 : 1;
            // The window starts Seconds before the current clock. With Seconds 60 and now
            // 10:00:30, rows with Crdtm from 09:59:30 on qualify, and the newest of them is taken.
            object obj = DbHelperMySQL.GetSingle(
                "select RecordID from tc_usercrdtm where CarCode=@CarCode and InOrOut=@InOrOut and ParkingLotID=@ParkingLotID and Crdtm>=@BeginTime order by Crdtm desc, RecordID desc limit 1",
                BllHelper.Param("@CarCode", CarCode), BllHelper.Param("@InOrOut", inOrOut), BllHelper.Param("@ParkingLotID", ParkingLotID),
                BllHelper.TimeParam("@BeginTime", DateTime.Now.AddSeconds(-Seconds)));
            if (obj == null)
                return false;

            // An empty image path leaves the found record unchanged, but the duplicate is still
            // reported as true.
            if (!string.IsNullOrEmpty(ImagePath))
            {
                DbHelperMySQL.ExecuteSql("update tc_usercrdtm set ImagePath=@ImagePath where RecordID=@RecordID",
                    BllHelper.Param("@ImagePath", ImagePath), BllHelper.Param("@RecordID", Convert.ToInt32(obj)));
            }
            return true;
        }
    }
}
