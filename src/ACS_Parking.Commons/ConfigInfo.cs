using System;

namespace ACS_Parking.Commons
{
    /// <summary>
    /// 系统参数（默认值为普通车场：临时车可进场、长期车自动放行、平台/云端/ETC/代扣/无感支付/追缴等功能均不启用）
    /// </summary>
    public static class ConfigInfo
    {
        #region 运行方式
        /// <summary>
        /// 是否客户端（岗亭）程序
        /// </summary>
        public static bool IsClient = true;

        /// <summary>
        /// 是否服务端程序
        /// </summary>
        public static bool IsServer = false;

        /// <summary>
        /// 是否联网（通过服务端同步缓存）
        /// </summary>
        public static bool IsOnline = false;

        /// <summary>
        /// 语音或LED播放中标识（新识别到车辆时置true，用于中断正在播放的语音）
        /// </summary>
        public static bool isPlaying = false;
        #endregion

        #region 进场
        /// <summary>
        /// 临时车是否允许进场
        /// </summary>
        public static bool IsTempUserIn = true;

        /// <summary>
        /// 临时车不允许进场提示
        /// </summary>
        public static string TempUserInAlter = "临时车禁止入场";

        /// <summary>
        /// 车位已满是否允许进场
        /// </summary>
        public static bool IsFullComeIn = false;

        /// <summary>
        /// 车位已满提示
        /// </summary>
        public static string FullComeInAlter = "车位已满";

        /// <summary>
        /// 车位已满时待放行车辆在有空位后是否自动进场
        /// </summary>
        public static bool IsAutoComeIn = false;

        /// <summary>
        /// 黑名单提示
        /// </summary>
        public static string BlackCarcodeAlter = "黑名单车辆禁止入场";

        /// <summary>
        /// 长期车过期后是否允许进场（外场）
        /// </summary>
        public static bool LongUserExpiredComeIn = false;

        /// <summary>
        /// 长期车过期后是否允许进入内场
        /// </summary>
        public static bool LongUserExpiredComeInInner = false;

        /// <summary>
        /// 长期车过期提示
        /// </summary>
        public static string LongUserExpiredAlter = "月卡已过期";

        /// <summary>
        /// 长期车有效期剩余天数提醒阈值（天）
        /// </summary>
        public static int LongUserValidReminder = 7;

        /// <summary>
        /// 一位多车时是否提示（场内已有同一长期账户的车辆）
        /// </summary>
        public static bool IsLongUserCarCodeAlter = false;

        /// <summary>
        /// 客户端是否允许无牌车进场
        /// </summary>
        public static bool IsNoCarCodeUserInAlter = false;

        /// <summary>
        /// 服务端是否允许无牌车进场
        /// </summary>
        public static bool IsNoCarCodeUserInAlter_Service = false;

        /// <summary>
        /// 无牌车不允许进场提示
        /// </summary>
        public static string NoCarCodeAlter = "无牌车请扫码入场";

        /// <summary>
        /// 无牌车是否读卡（取卡）进场
        /// </summary>
        public static bool IsNoCarCodeReadSerial = false;

        /// <summary>
        /// 内场是否检查同一长期用户的车辆
        /// </summary>
        public static bool ChaeckAuxiliaryUser = false;

        /// <summary>
        /// 内场是否按区域收费规则收费（临时车）
        /// </summary>
        public static bool IsFieldCharge = false;

        /// <summary>
        /// 是否在岗亭电脑播放进出场语音
        /// </summary>
        public static bool IsCarInRecord = false;

        /// <summary>
        /// 是否启用相机白名单开闸
        /// </summary>
        public static bool IsCameraWhiteList = false;

        /// <summary>
        /// 是否按场内记录计算余位
        /// </summary>
        public static bool IsPreNumByRecord = false;
        #endregion

        #region 票箱
        /// <summary>
        /// 车牌或卡模式下，同一车牌进出记录的重复判断时间（秒）
        /// </summary>
        public static int RepeatRecordTime = 60;

        /// <summary>
        /// 车牌或卡模式下是否提示重复停车/未入场
        /// </summary>
        public static bool CarCodeOrSerialIsRepeatParking = false;

        /// <summary>
        /// 票箱允许取卡时延（秒）
        /// </summary>
        public static int GetCardInterval = 3;
        #endregion

        #region 出场
        /// <summary>
        /// 长期车无入场记录是否自动放行
        /// </summary>
        public static bool IsLongUserAutoOpen = true;

        /// <summary>
        /// 长期车是否需要确认（不自动放行）
        /// </summary>
        public static bool IsNoChargeLongUserAlter = false;

        /// <summary>
        /// 长期车（收费规则10003）过期后是否按临时车收费放行
        /// </summary>
        public static bool IsLongUserChargeByTemp = true;

        /// <summary>
        /// 是否启用一位多车长期车转临时车
        /// </summary>
        public static bool IsLongUserToTemp = false;

        /// <summary>
        /// 军车是否收费
        /// </summary>
        public static bool IsMilitaryCharge = false;

        /// <summary>
        /// 警车是否收费
        /// </summary>
        public static bool IsPliceCharge = false;

        /// <summary>
        /// 使领馆车辆是否收费
        /// </summary>
        public static bool IsConsulateCharge = false;

        /// <summary>
        /// 无牌车出场提示
        /// </summary>
        public static string NoPlateOutAlert = "无牌车请扫码出场";

        /// <summary>
        /// 内场出口是否直接放行
        /// </summary>
        public static bool IsAuxiliaryOutAirectly = false;

        /// <summary>
        /// 内场出口直接放行时是否要求识别到车牌
        /// </summary>
        public static bool AuxiliaryOutJugeCarcode = false;

        /// <summary>
        /// 是否启用储值账户扣费
        /// </summary>
        public static bool DeductMoneyByAccount = false;

        /// <summary>
        /// 是否保存一日游收费金额
        /// </summary>
        public static bool IsOneDayCharge = false;

        /// <summary>
        /// 是否默认开票
        /// </summary>
        public static bool IsDefultInvoice = false;

        /// <summary>
        /// 缴费后离场时间（分钟）
        /// </summary>
        public static int LeaveTime = 15;
        #endregion

        #region 收费规则切换
        /// <summary>
        /// 是否按车牌颜色切换收费规则
        /// </summary>
        public static bool IsPlateColorCharge = false;

        /// <summary>
        /// 红色车牌收费规则（0：不切换）
        /// </summary>
        public static int RedChargeRule = 0;

        /// <summary>
        /// 黑色车牌收费规则
        /// </summary>
        public static int BlackChargeRule = 0;

        /// <summary>
        /// 白色车牌收费规则
        /// </summary>
        public static int WhiteChargeRule = 0;

        /// <summary>
        /// 蓝色车牌收费规则
        /// </summary>
        public static int BlueChargeRule = 0;

        /// <summary>
        /// 黄色车牌收费规则
        /// </summary>
        public static int YellowChargeRule = 0;

        /// <summary>
        /// 绿色车牌收费规则
        /// </summary>
        public static int GreenChargeRule = 0;

        /// <summary>
        /// 是否新能源车按单独收费规则
        /// </summary>
        public static bool IsNewEnergyCharge = false;

        /// <summary>
        /// 新能源车收费规则
        /// </summary>
        public static int NewEnergyChargeRule = 0;
        #endregion

        #region 电子支付、平台
        /// <summary>
        /// 是否启用ETC支付
        /// </summary>
        public static bool EnableETCPay = false;

        /// <summary>
        /// ETC厂商类型 1：苏通
        /// </summary>
        public static int ETCType = 1;

        /// <summary>
        /// ETC单笔最大扣款金额（元）
        /// </summary>
        public static double ETCMaxMoney = 100;

        /// <summary>
        /// 是否ETC优先（特殊车辆不走ETC）
        /// </summary>
        public static bool ETCChargeFirst = false;

        /// <summary>
        /// 是否启用无感（免密）支付
        /// </summary>
        public static bool EnableNonSecretPay = false;

        /// <summary>
        /// 代扣是否判断余额
        /// </summary>
        public static bool EnableJudgeWithholdAmount = false;

        /// <summary>
        /// 是否启用欠费追缴
        /// </summary>
        public static bool IsUsePursue = false;

        /// <summary>
        /// 是否启用线上（web）减免
        /// </summary>
        public static bool IsWebRelief = false;

        /// <summary>
        /// 是否启用优财服务
        /// </summary>
        public static bool IsYouCaiService = false;

        /// <summary>
        /// 是否查询优财缴费
        /// </summary>
        public static bool IsYouCaiQueryCharge = false;

        /// <summary>
        /// 优财后付费失败的提示
        /// </summary>
        public static string ShowMessageInfo = "";

        /// <summary>
        /// 是否上传上海数据平台
        /// </summary>
        public static bool IsUpLoadSHData = false;

        /// <summary>
        /// 是否上传手机平台
        /// </summary>
        public static bool IsUpLoadMobilceService = false;

        /// <summary>
        /// 是否由计费服务发送条屏信息
        /// </summary>
        public static bool IsBillingService = false;

        /// <summary>
        /// 平台公共参数
        /// </summary>
        public static PublicParam publicParam = new PublicParam();
        #endregion

        #region 条屏、语音
        /// <summary>
        /// 音箱是否在线语音播报（否则播放语音文件）
        /// </summary>
        public static bool IsRV150PlayVoideType = false;

        /// <summary>
        /// 组合屏第一行颜色
        /// </summary>
        public static string LedFristColor = "01";

        /// <summary>
        /// 组合屏第二行颜色
        /// </summary>
        public static string LedTwoColor = "02";

        /// <summary>
        /// 组合屏第三行颜色
        /// </summary>
        public static string LedThreeColor = "03";

        /// <summary>
        /// 组合屏第四行颜色
        /// </summary>
        public static string LedFourColor = "02";

        /// <summary>
        /// 余位屏颜色
        /// </summary>
        public static string LedPepColor = "02";

        /// <summary>
        /// 余位屏刷新间隔（秒，0：不间隔）
        /// </summary>
        public static int LedPepSleepTime = 0;

        /// <summary>
        /// 入口组合屏第四行
        /// </summary>
        public static string LedInShowMessage = "欢迎光临";

        /// <summary>
        /// 出口组合屏第四行
        /// </summary>
        public static string LedOutShowMessage = "一路顺风";

        // 以下自定义显示内容中 {字段名} 按出入场对象的同名字段/属性替换
        /// <summary>
        /// 临时车显示
        /// </summary>
        public static string Led_CustomTempUserShowInfo = "临时车";
        /// <summary>
        /// 长期车显示
        /// </summary>
        public static string Led_CustomLongUserShowInfo = "长期车";
        /// <summary>
        /// 长期车即将到期显示
        /// </summary>
        public static string Led_CustomLongUserValidShowInfo = "有效期剩余{ValidityDaty}天";
        /// <summary>
        /// 长期车无场内记录自动出场显示
        /// </summary>
        public static string Led_CustomLongUserAutoDepartureShowInfo = "长期车一路顺风";
        /// <summary>
        /// 长期车过期显示
        /// </summary>
        public static string Led_OverdueShowInfo = "长期车已过期";
        /// <summary>
        /// 储值车显示
        /// </summary>
        public static string Led_CustomStoredValueUsersShowInfo = "储值车辆";
        /// <summary>
        /// 超停（一位多车）车辆显示
        /// </summary>
        public static string Led_CustomOverStopShowInfo = "超停车辆";
        /// <summary>
        /// 代扣车辆显示
        /// </summary>
        public static string Led_CustomWithholdShowInfo = "代扣车辆";
        /// <summary>
        /// 通道管制显示（第一行）
        /// </summary>
        public static string Led_CustomChannelControlShowInfo = "管制车辆";
        /// <summary>
        /// 通道管制显示（第二行）
        /// </summary>
        public static string Led_CustomChannelControl2ShowInfo = "禁止入内";
        /// <summary>
        /// 出场缴费金额显示
        /// </summary>
        public static string Led_CustomOutCostShowInfo = "请缴费{PaidAmount}元";
        /// <summary>
        /// 出场停车时长显示
        /// </summary>
        public static string Led_CustomOutStopTimeShowInfo = "停车{StopTime}";
        /// <summary>
        /// 过期长期车缴费金额显示
        /// </summary>
        public static string Led_CustomOverdueCostShowInfo = "过期缴费{PaidAmount}元";
        /// <summary>
        /// 过期长期车停车时长显示
        /// </summary>
        public static string Led_CustomOverdueStopTimeShowInfo = "过期停车{StopTime}";
        /// <summary>
        /// 超停车辆缴费金额显示
        /// </summary>
        public static string Led_CustomOverStopCostShowInfo = "超停缴费{PaidAmount}元";
        /// <summary>
        /// 超停车辆停车时长显示
        /// </summary>
        public static string Led_CustomOverStopStopTimeShowInfo = "超停{StopTime}";
        /// <summary>
        /// 储值车缴费金额显示
        /// </summary>
        public static string Led_CustomStoredValueCostShowInfo = "储值车缴费{PaidAmount}元";
        /// <summary>
        /// 储值车余额显示
        /// </summary>
        public static string Led_CustomStoredValueStopTimeShowInfo = "余额{SurplusBalance}元";
        /// <summary>
        /// 储值余额足够扣费显示
        /// </summary>
        public static string Led_CustomStoredBalanceSufficientShowInfo = "余额扣费{ElectronicPayAmount}元";
        /// <summary>
        /// 储值余额不足显示
        /// </summary>
        public static string Led_CustomStoredBalanceInsufficientShowInfo = "余额不足{Balance}元";
        /// <summary>
        /// 车牌屏长期车余额显示
        /// </summary>
        public static string Led_CustomCarCodeLedLongUserBalanceShowInfo = "余额{SurplusBalance}元";
        /// <summary>
        /// 代扣金额显示
        /// </summary>
        public static string Led_CustomWithholdCostShowInfo = "代扣{PaidAmount}元";
        /// <summary>
        /// 代扣车辆停车时长显示
        /// </summary>
        public static string Led_CustomWithholdStopTimeShowInfo = "停车{StopTime}";
        /// <summary>
        /// ETC扣费金额显示
        /// </summary>
        public static string Led_CustomETCCostShowInfo = "ETC扣费{PaidAmount}元";
        /// <summary>
        /// ETC车辆停车时长显示
        /// </summary>
        public static string Led_CustomETCStopTimeShowInfo = "停车{StopTime}";
        #endregion

        /// <summary>
        /// 生成记录唯一标识
        /// </summary>
        public static string GetGUID()
        {
            return Guid.NewGuid().ToString();
        }
    }

    /// <summary>
    /// 平台公共参数
    /// </summary>
    public class PublicParam
    {
        /// <summary>
        /// 行呗平台车场编号
        /// </summary>
        public string xb_car_park_id = "";

        /// <summary>
        /// 行呗平台车场名称
        /// </summary>
        public string xb_car_park_name = "";
    }
}
