/*
 * Packages one entry decision for a channel: plate, entry time, allow or deny type, long-term flag
 * and serial, plus isNeedOpenGate set after processing. The parameterless constructor gives empty
 * strings, the current time and Allow. The full constructor sets each value as given. IsAllowIn
 * and ToString only read the type and fields.
 */
using System;

namespace ACS_Parking.Commons.CommonData
{
    /// <summary>
    /// 入场触发数据：无配置相机的入口由操作员输入车牌触发进场，或进场识别后发给客户端（机器人）的封装数据
    /// </summary>
    public class TriggerCarCodeInData
    {
        /// <summary>
        /// These defaults leave channelID and isLongUser at 0 and isNeedOpenGate false, and an
        /// object built this way counts as allowed.
        /// </summary>
        public TriggerCarCodeInData()
        {
            carCode = string.Empty;
            serial = string.Empty;
            inTime = DateTime.Now;
            triggerCarCodeInType = TriggerCarCodeInType.Allow;
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="carCode">车牌</param>
        /// <param name="channelID">通道编号</param>
        /// <param name="inTime">进场（识别）时间</param>
        /// <param name="triggerCarCodeInType">允许/禁止进场类型</param>
        /// <param name="isLongUser">是否长期车 1：是；0：否</param>
        /// <param name="serial">卡号/场内流水号</param>
        public TriggerCarCodeInData(string carCode, int channelID, DateTime inTime, TriggerCarCodeInType triggerCarCodeInType, int isLongUser, string serial)
        {
            // Unlike the parameterless constructor, strings are not replaced by empty ones, so a
            // null carCode or serial stays null; isNeedOpenGate still starts false.
            this.carCode = carCode;
            this.channelID = channelID;
            this.inTime = inTime;
            this.triggerCarCodeInType = triggerCarCodeInType;
            this.isLongUser = isLongUser;
            this.serial = serial;
        }

        /// <summary>
        /// 车牌
        /// </summary>
        public string carCode { get; set; }

        /// <summary>
        /// 通道编号
        /// </summary>
        public int channelID { get; set; }

        /// <summary>
        /// 进场时间
        /// </summary>
        public DateTime inTime { get; set; }

        /// <summary>
        /// 卡号/场内流水号
        /// </summary>
        public string serial { get; set; }

        /// <summary>
        /// 是否长期车 1：是；0：否
        /// </summary>
        public int isLongUser { get; set; }

        /// <summary>
        /// 允许/禁止进场类型
        /// </summary>
        public TriggerCarCodeInType triggerCarCodeInType { get; set; }

        /// <summary>
        /// 处理结果：是否需要开闸
        /// </summary>
        public bool isNeedOpenGate { get; set; }

        /// <summary>
        /// 该类型是否允许进场
        /// </summary>
        public static bool IsAllowIn(TriggerCarCodeInType triggerCarCodeInType)
        {
            // Only Allow returns true; every other TriggerCarCodeInType value gives false.
            return triggerCarCodeInType == TriggerCarCodeInType.Allow;
        }

        public override string ToString()
        {
            // Times are written to the second in yyyy-MM-dd HH:mm:ss form, and a null plate or
            // serial prints as empty text.
            return string.Format("carCode={0};channelID={1};inTime={2:yyyy-MM-dd HH:mm:ss};type={3};isLongUser={4};serial={5};isNeedOpenGate={6}",
                carCode, channelID, inTime, triggerCarCodeInType, isLongUser, serial, isNeedOpenGate);
        }
    }
}
