// 替身（stand-in）：停车场平台本地进出场接口（进场前/后、出场前/后、识别触发），只记录上传内容；平台不拦车、不减免、不提供预约金额
using System;
using RFInterfaceModel;
using RFInterfaceModel.LocalParkingData;
using Util;

namespace RFInterfaceLib
{
    /// <summary>
    /// 本地进出场数据接口（替身）
    /// </summary>
    public class LocalUpLoadExtendClass
    {
        /// <summary>
        /// 识别触发
        /// </summary>
        /// <param name="request">触发数据</param>
        /// <returns>应答</returns>
        public LocalInOrOutResponse ProcessLocalParkingData(TriggerRequest request)
        {
            Log("识别触发", request);
            return new LocalInOrOutResponse { isOpenGate = 1, message = "", ledMsg = "" };
        }

        /// <summary>
        /// 进场前判断（平台允许进场：isOpenGate=1）
        /// </summary>
        /// <param name="request">进场前数据</param>
        /// <returns>应答</returns>
        public LocalInOrOutResponse ProcessLocalParkingData(BeforeInRequest request)
        {
            Log("进场前", request);
            return new LocalInOrOutResponse { isOpenGate = 1, message = "", ledMsg = "" };
        }

        /// <summary>
        /// 进场后上传
        /// </summary>
        /// <param name="request">进场后数据</param>
        /// <returns>应答</returns>
        public LocalInOrOutResponse ProcessLocalParkingData(AfterInRequest request)
        {
            Log("进场后", request);
            return new LocalInOrOutResponse { isOpenGate = 1, message = "", ledMsg = "" };
        }

        /// <summary>
        /// 出场前判断（平台不免费放行：isOpenGate=0，按本地计费）
        /// </summary>
        /// <param name="request">出场前数据</param>
        /// <returns>应答</returns>
        public LocalInOrOutResponse ProcessLocalParkingData(BeforeOutRequest request)
        {
            Log("出场前", request);
            return new LocalInOrOutResponse { isOpenGate = 0, message = "", ledMsg = "" };
        }

        /// <summary>
        /// 出场后上传
        /// </summary>
        /// <param name="request">出场后数据</param>
        /// <returns>应答</returns>
        public LocalInOrOutResponse ProcessLocalParkingData(AfterOutRequest request)
        {
            Log("出场后", request);
            return new LocalInOrOutResponse { isOpenGate = 1, message = "", ledMsg = "" };
        }

        /// <summary>
        /// 是否使用平台预约金额（替身：平台没有预约金额）
        /// </summary>
        /// <param name="carCode">车牌号</param>
        /// <param name="inTime">进场时间</param>
        /// <param name="outTime">出场时间</param>
        /// <param name="appointmentMoney">预约金额（元）</param>
        /// <returns>false：不使用</returns>
        public bool IsUseAppointmentMoney(string carCode, DateTime inTime, DateTime outTime, ref decimal appointmentMoney)
        {
            LogFile.WriteLogMessage("【停车场平台】查询预约金额，车牌：" + carCode + "，进场：" + inTime.ToString("yyyy-MM-dd HH:mm:ss")
                + "，出场：" + outTime.ToString("yyyy-MM-dd HH:mm:ss") + "，结果：无预约金额");
            return false;
        }

        /// <summary>
        /// 记录上传内容
        /// </summary>
        private static void Log(string kind, object request)
        {
            LogFile.WriteLogMessage("【停车场平台】" + kind + "：" + JSONConvert.GetJson(request));
        }
    }
}
