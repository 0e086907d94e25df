-- 停车场车道控制核心数据库结构（MariaDB）
-- 只含 DROP/CREATE 语句，可载入任意数据库

DROP VIEW IF EXISTS `view_camerabychannel`;
DROP VIEW IF EXISTS `view_deptuser`;

DROP TABLE IF EXISTS `tc_parkinglotinfo`;
CREATE TABLE `tc_parkinglotinfo` (
  `RecordId` int NOT NULL AUTO_INCREMENT COMMENT '区域编号',
  `ParkingLotName` varchar(100) NULL COMMENT '区域名称',
  `ParkingLotDesc` varchar(100) NULL COMMENT '区域描述（如“地面”）',
  `ParentId` int NOT NULL DEFAULT 0 COMMENT '上级区域编号，0为主场',
  `CountCw` int NOT NULL DEFAULT 0 COMMENT '总车位数',
  `StopCw` int NOT NULL DEFAULT 0 COMMENT '已停车位数',
  `PrepCw` int NOT NULL DEFAULT 0 COMMENT '余位数',
  PRIMARY KEY (`RecordId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='停车场区域信息（车位数、余位数）';

DROP TABLE IF EXISTS `tc_channel`;
CREATE TABLE `tc_channel` (
  `ChannelID` int NOT NULL AUTO_INCREMENT COMMENT '通道编号',
  `ChannelName` varchar(100) NULL COMMENT '通道名称',
  `ChannelType` int NOT NULL DEFAULT 0 COMMENT '通道类型：0普通通道，1辅通道',
  `InOrOut` int NOT NULL DEFAULT 0 COMMENT '进出口：0进口，1出口',
  `ParkingLotID` int NOT NULL DEFAULT 0 COMMENT '所属区域编号',
  `ChargeRuleID` int NOT NULL DEFAULT 0 COMMENT '通道临时车收费规则',
  `CameraID` int NOT NULL DEFAULT 0 COMMENT '主相机编号',
  `IsRepeatInOut` tinyint(1) NOT NULL DEFAULT 0 COMMENT '是否禁止场内车辆重复进场',
  `TriggerMode` int NULL COMMENT '长期车触发模式：0卡片，1车牌，2车牌或卡，3车牌和卡',
  `TempTriggerMode` int NULL COMMENT '临时车触发模式：0卡片，1车牌，2车牌或卡，3车牌和卡',
  `AuxiliaryChannelInOrOut` int NOT NULL DEFAULT -1 COMMENT '辅助通道进出：0辅助进口，1辅助出口，-1非辅助通道',
  `Remark` varchar(500) NULL COMMENT '扩展信息（JSON）',
  PRIMARY KEY (`ChannelID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='通道信息';

DROP TABLE IF EXISTS `tc_recognitioncamera`;
CREATE TABLE `tc_recognitioncamera` (
  `CameraID` int NOT NULL AUTO_INCREMENT COMMENT '相机编号',
  `CameraName` varchar(100) NULL COMMENT '相机名称',
  `CameraIP` varchar(100) NULL COMMENT '相机IP',
  `CameraBrandType` int NOT NULL DEFAULT 0 COMMENT '相机厂商：1大华，2新识别，3E系列',
  `CameraType` int NOT NULL DEFAULT 0 COMMENT '相机类型：1无人值守，其他有人值守',
  `ChannelID` int NOT NULL DEFAULT 0 COMMENT '所属通道编号',
  `IsAuxiliaryCameras` int NOT NULL DEFAULT 0 COMMENT '辅助相机：1、2为辅助相机，0不是',
  `IsUseAuxiliaryCameras` int NOT NULL DEFAULT 0 COMMENT '是否启用辅助相机：1启用',
  PRIMARY KEY (`CameraID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='识别相机信息';

DROP TABLE IF EXISTS `tc_chargerule`;
CREATE TABLE `tc_chargerule` (
  `ChargeRuleID` int NOT NULL AUTO_INCREMENT COMMENT '收费规则编号（<1000临时车，1001-2000免费车）',
  `ChargeRuleName` varchar(100) NULL COMMENT '收费规则名称',
  `ChargeRuleDescribe` varchar(100) NULL COMMENT '收费规则描述',
  `ChargeNo` int NOT NULL DEFAULT 0 COMMENT '收费类型编号（10003长期车，10007手机扫码）',
  `ChildRuleID` int NOT NULL DEFAULT 0 COMMENT '子规则编号，0或-1为无',
  `IsFixed` tinyint(1) NOT NULL DEFAULT 0 COMMENT '是否固定车位（固定车位不更新余位）',
  `FreeMinutes` int NOT NULL DEFAULT 0 COMMENT '免费分钟数',
  `HourPrice` decimal(10,2) NOT NULL DEFAULT 0.00 COMMENT '每小时单价（不足一小时按一小时计）',
  `DayMaxMoney` decimal(10,2) NOT NULL DEFAULT 0.00 COMMENT '每日封顶金额，0为不封顶',
  PRIMARY KEY (`ChargeRuleID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='收费规则（免费分钟、每小时单价、每日封顶）';

DROP TABLE IF EXISTS `tc_holidayinfo`;
CREATE TABLE `tc_holidayinfo` (
  `ID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `HolidayName` varchar(100) NULL COMMENT '节假日名称',
  `ChargeRuleID` int NOT NULL DEFAULT 0 COMMENT '适用收费规则，0为全部',
  `BeginDate` datetime NOT NULL COMMENT '开始日期',
  `EndDate` datetime NOT NULL COMMENT '结束日期',
  `HolidayStep` int NOT NULL DEFAULT 0 COMMENT '节假日时段序号',
  PRIMARY KEY (`ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='节假日信息';

DROP TABLE IF EXISTS `tc_channelcontrol`;
CREATE TABLE `tc_channelcontrol` (
  `ID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `ChannelID` int NOT NULL DEFAULT 0 COMMENT '通道编号',
  `ChargeRuleID` int NOT NULL DEFAULT 0 COMMENT '允许通行的收费规则',
  `BeginTime` varchar(100) NULL COMMENT '管制开始时间（HH:mm:ss）',
  `EndTime` varchar(100) NULL COMMENT '管制结束时间（HH:mm:ss）',
  PRIMARY KEY (`ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='通道管制信息';

DROP TABLE IF EXISTS `tc_userinfo`;
CREATE TABLE `tc_userinfo` (
  `RecordID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `Serial` varchar(100) NULL COMMENT '卡号',
  `UserName` varchar(100) NULL COMMENT '用户姓名',
  `CarCode` varchar(100) NULL COMMENT '车牌号',
  `ChargeRuleID` int NOT NULL DEFAULT 0 COMMENT '收费规则编号',
  `StartDate` datetime NOT NULL COMMENT '有效期开始日期',
  `EndDate` datetime NOT NULL COMMENT '有效期结束日期',
  `Balance` decimal(10,2) NOT NULL DEFAULT 0.00 COMMENT '储值余额',
  `CardType` int NOT NULL DEFAULT 0 COMMENT '卡片类型：1远距离卡',
  `CarNum` int NOT NULL DEFAULT 1 COMMENT '车位数（一位多车）',
  PRIMARY KEY (`RecordID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='长期用户信息';

DROP TABLE IF EXISTS `tc_deptinfo`;
CREATE TABLE `tc_deptinfo` (
  `DeptId` int NOT NULL AUTO_INCREMENT COMMENT '单位编号',
  `DeptName` varchar(100) NULL COMMENT '单位名称',
  `ChargeRuleId` int NOT NULL DEFAULT 0 COMMENT '收费规则编号',
  `StartDate` datetime NOT NULL COMMENT '有效期开始日期',
  `EndDate` datetime NOT NULL COMMENT '有效期结束日期',
  `CarNum` int NOT NULL DEFAULT 1 COMMENT '车位数',
  PRIMARY KEY (`DeptId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='单位信息';

DROP TABLE IF EXISTS `tc_deptcarinfo`;
CREATE TABLE `tc_deptcarinfo` (
  `ID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `DeptId` int NOT NULL DEFAULT 0 COMMENT '单位编号',
  `CarCode` varchar(100) NULL COMMENT '车牌号',
  PRIMARY KEY (`ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='单位车辆信息';

DROP TABLE IF EXISTS `tc_usercrdtm_in`;
CREATE TABLE `tc_usercrdtm_in` (
  `RecordID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `CarCode` varchar(100) NULL COMMENT '车牌号',
  `CarCode2` varchar(100) NULL COMMENT '第二车牌',
  `Serial` varchar(100) NULL COMMENT '卡号',
  `UserName` varchar(100) NULL COMMENT '用户姓名',
  `Crdtm` datetime NOT NULL COMMENT '进场时间',
  `ChannelID` int NOT NULL DEFAULT 0 COMMENT '进场通道',
  `ParkingLotID` int NOT NULL DEFAULT 0 COMMENT '区域编号',
  `ChargeRuleID` int NOT NULL DEFAULT 0 COMMENT '收费规则编号',
  `GUID` varchar(100) NULL COMMENT '进场GUID',
  `ImagePath` varchar(500) NULL COMMENT '进场图片',
  `InterfaceEx` varchar(500) NULL COMMENT '接口扩展信息',
  `Vehicle_Type` int NOT NULL DEFAULT 0 COMMENT '车辆类型',
  `Vehicle_Color` varchar(100) NULL COMMENT '车身颜色',
  `Plate_Color` varchar(100) NULL COMMENT '车牌颜色',
  `FeaturesCode` varchar(500) NULL COMMENT '特征码',
  `CarBrand` varchar(100) NULL COMMENT '车辆品牌',
  PRIMARY KEY (`RecordID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='场内记录（车辆进场后未出场）';

DROP TABLE IF EXISTS `tc_usercrdtm_in_auxiliary`;
CREATE TABLE `tc_usercrdtm_in_auxiliary` (
  `RrecordID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `CarCode` varchar(100) NULL COMMENT '车牌号',
  `CarCode2` varchar(100) NULL COMMENT '第二车牌',
  `Crdtm` datetime NOT NULL COMMENT '进场时间',
  `ChannelID` int NOT NULL DEFAULT 0 COMMENT '进场通道',
  `ParkingLotID` int NOT NULL DEFAULT 0 COMMENT '区域编号',
  `ChargeRuleID` int NOT NULL DEFAULT 0 COMMENT '收费规则编号',
  `ImagePath` varchar(500) NULL COMMENT '进场图片',
  PRIMARY KEY (`RrecordID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='内场（辅通道）场内记录';

DROP TABLE IF EXISTS `tc_auxiliarychannelinoutrecord`;
CREATE TABLE `tc_auxiliarychannelinoutrecord` (
  `RecordID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `ChannelID` int NOT NULL DEFAULT 0 COMMENT '通道编号',
  `ParkingLotID` int NOT NULL DEFAULT 0 COMMENT '区域编号',
  `CarCode` varchar(100) NULL COMMENT '车牌号',
  `CarCode2` varchar(100) NULL COMMENT '第二车牌',
  `Crdtm` datetime NOT NULL COMMENT '通过时间',
  `InOrOut` int NOT NULL DEFAULT 0 COMMENT '进出：0进场，1出场',
  `ImagePath` varchar(500) NULL COMMENT '图片',
  `Serial` varchar(100) NULL COMMENT '卡号',
  PRIMARY KEY (`RecordID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='辅通道进出记录';

DROP TABLE IF EXISTS `tc_usercrdtm`;
CREATE TABLE `tc_usercrdtm` (
  `RecordID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `CarCode` varchar(100) NULL COMMENT '车牌号',
  `CarCode2` varchar(100) NULL COMMENT '第二车牌',
  `Serial` varchar(100) NULL COMMENT '卡号',
  `Crdtm` datetime NOT NULL COMMENT '通过时间',
  `InOrOut` int NOT NULL DEFAULT 0 COMMENT '进出：0进场，1出场',
  `ChannelID` int NOT NULL DEFAULT 0 COMMENT '通道编号',
  `ParkingLotID` int NOT NULL DEFAULT 0 COMMENT '区域编号',
  `ImagePath` varchar(500) NULL COMMENT '图片',
  `ChargeRuleID` int NOT NULL DEFAULT 0 COMMENT '收费规则编号',
  `GUID` varchar(100) NULL COMMENT '进场GUID',
  `Vehicle_Type` int NOT NULL DEFAULT 0 COMMENT '车辆类型',
  `Vehicle_Color` varchar(100) NULL COMMENT '车身颜色',
  `Plate_Color` varchar(100) NULL COMMENT '车牌颜色',
  `CarBrand` varchar(100) NULL COMMENT '车辆品牌',
  `Reliability` varchar(100) NULL COMMENT '识别可信度',
  PRIMARY KEY (`RecordID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='车辆进出记录（每次通过一条）';

DROP TABLE IF EXISTS `tc_usercrdtm_out`;
CREATE TABLE `tc_usercrdtm_out` (
  `RecordID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `ChannelID` int NOT NULL DEFAULT 0 COMMENT '出场通道',
  `CarCode` varchar(100) NULL COMMENT '车牌号',
  `ImagePath` varchar(500) NULL COMMENT '出场图片',
  `ChargeRuleID` int NOT NULL DEFAULT 0 COMMENT '收费规则编号',
  `InTime` datetime NOT NULL COMMENT '进场时间',
  `OutTime` datetime NOT NULL COMMENT '出场时间',
  `PaidAmount` decimal(10,2) NOT NULL DEFAULT 0.00 COMMENT '应缴金额',
  `OperatorID` int NOT NULL DEFAULT 0 COMMENT '操作员',
  PRIMARY KEY (`RecordID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='出场异常记录（出口未放行车辆，收费确认后删除）';

DROP TABLE IF EXISTS `tc_out_all`;
CREATE TABLE `tc_out_all` (
  `RecordID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `CarCode` varchar(100) NULL COMMENT '车牌号',
  `CarCode2` varchar(100) NULL COMMENT '第二车牌',
  `Serial` varchar(100) NULL COMMENT '卡号',
  `InTime` datetime NOT NULL COMMENT '进场时间',
  `OutTime` datetime NOT NULL COMMENT '出场时间',
  `InChannelID` int NOT NULL DEFAULT 0 COMMENT '进场通道',
  `OutChannelID` int NOT NULL DEFAULT 0 COMMENT '出场通道',
  `ParkingLotID` int NOT NULL DEFAULT 0 COMMENT '区域编号',
  `ChargeRuleID` int NOT NULL DEFAULT 0 COMMENT '收费规则编号',
  `GUID` varchar(100) NULL COMMENT '进场GUID',
  `InImagePath` varchar(500) NULL COMMENT '进场图片',
  `OutImagePath` varchar(500) NULL COMMENT '出场图片',
  `ReceivableAmount` decimal(10,2) NOT NULL DEFAULT 0.00 COMMENT '应收金额',
  `PaidAmount` decimal(10,2) NOT NULL DEFAULT 0.00 COMMENT '实收金额',
  `ReductionAmount` decimal(10,2) NOT NULL DEFAULT 0.00 COMMENT '减免金额',
  `ChargeType` int NOT NULL DEFAULT 0 COMMENT '收费方式',
  `OperatorID` int NOT NULL DEFAULT 0 COMMENT '操作员',
  `StopTime` varchar(100) NULL COMMENT '停车时长',
  `IsArrearsCar` tinyint(1) NOT NULL DEFAULT 0 COMMENT '是否追缴记录',
  PRIMARY KEY (`RecordID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='出场记录（进出场时间与金额）';

DROP TABLE IF EXISTS `tc_chargerecordinfo`;
CREATE TABLE `tc_chargerecordinfo` (
  `RecordID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `Serial` varchar(100) NULL COMMENT '卡号',
  `NewCarCode` varchar(100) NULL COMMENT '车牌号',
  `InTime` datetime NOT NULL COMMENT '进场时间',
  `ChargeDate` datetime NOT NULL COMMENT '收费时间',
  `ChargeRuleID` int NOT NULL DEFAULT 0 COMMENT '收费规则编号',
  `ChannelID` int NOT NULL DEFAULT 0 COMMENT '收费通道',
  `ParkingLotID` int NOT NULL DEFAULT 0 COMMENT '区域编号',
  `AmountType` int NOT NULL DEFAULT 0 COMMENT '金额类型',
  `ReceivableAmount` decimal(10,2) NOT NULL DEFAULT 0.00 COMMENT '应收金额',
  `PaidAmount` decimal(10,2) NOT NULL DEFAULT 0.00 COMMENT '实收金额',
  `ReductionAmount` decimal(10,2) NOT NULL DEFAULT 0.00 COMMENT '减免金额',
  `ReductionName` varchar(100) NULL COMMENT '减免名称',
  `OperatorID` int NOT NULL DEFAULT 0 COMMENT '操作员',
  `ChargeType` int NOT NULL DEFAULT 0 COMMENT '收费方式',
  `ChargeSource` varchar(100) NULL COMMENT '收费来源',
  `StopTime` varchar(100) NULL COMMENT '停车时长',
  `IsCharge` tinyint(1) NOT NULL DEFAULT 1 COMMENT '未找零是否已结清',
  `NotChargeAmount` decimal(10,2) NOT NULL DEFAULT 0.00 COMMENT '未找零金额',
  `DeviceId` int NOT NULL DEFAULT 0 COMMENT '收费终端编号',
  `InvoiceStatus` int NOT NULL DEFAULT 0 COMMENT '发票状态',
  `InvoiceType` int NOT NULL DEFAULT 0 COMMENT '发票类型',
  `IsInner` tinyint(1) NOT NULL DEFAULT 0 COMMENT '是否内部结算',
  `EtcExitOrderNo` varchar(100) NULL COMMENT 'ETC出口订单号',
  PRIMARY KEY (`RecordID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='收费记录';

DROP TABLE IF EXISTS `tc_cartriggerrecords`;
CREATE TABLE `tc_cartriggerrecords` (
  `Id` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `CameraID` int NOT NULL DEFAULT 0 COMMENT '相机编号',
  `ChannelID` int NULL COMMENT '通道编号',
  `CarCode` varchar(100) NULL COMMENT '触发车牌',
  `CarImage` varchar(500) NULL COMMENT '触发图片',
  `TriggerDate` datetime NULL COMMENT '触发时间',
  `TriggerState` int NULL COMMENT '触发类型：0相机识别，1刷卡，2手动开闸',
  `IsLED` int NOT NULL DEFAULT 0 COMMENT '是否已处理显示：0未处理',
  `CarCodeIn` varchar(100) NULL COMMENT '关联的场内车牌',
  `InTime` datetime NULL COMMENT '关联的进场时间',
  `OperatorID` int NOT NULL DEFAULT 0 COMMENT '操作员',
  `Remark` varchar(500) NULL COMMENT '备注（开闸原因）',
  `ExtendJson` varchar(500) NULL COMMENT '扩展信息（JSON：品牌、颜色、车型等）',
  PRIMARY KEY (`Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='车辆触发记录（相机识别、手动开闸、刷卡）';

DROP TABLE IF EXISTS `tc_tempcarwaitinfo`;
CREATE TABLE `tc_tempcarwaitinfo` (
  `ID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `CarCode` varchar(100) NULL COMMENT '车牌号',
  `ChannelID` int NOT NULL DEFAULT 0 COMMENT '通道编号',
  `ParkingLotID` int NOT NULL DEFAULT 0 COMMENT '区域编号',
  `EventDt` datetime NULL COMMENT '识别时间',
  `GetDt` datetime NULL COMMENT '获取放行时间',
  `LastOpenDt` datetime NULL COMMENT '最后放行时间',
  PRIMARY KEY (`ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='临时车待放行信息（车位已满时排队）';

DROP TABLE IF EXISTS `tc_ledinfo`;
CREATE TABLE `tc_ledinfo` (
  `ID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `LedName` varchar(100) NULL COMMENT '显示屏名称',
  `LedIp` varchar(100) NULL COMMENT '显示屏IP',
  `Port` int NOT NULL DEFAULT 0 COMMENT '端口',
  `LedNo` int NOT NULL DEFAULT 1 COMMENT '屏号',
  `LedType` int NOT NULL DEFAULT 0 COMMENT '屏类型：1余位屏，2车牌屏，3计费屏/余位车牌屏，4RV150，5RV170，6BV50',
  `ChannelID` int NOT NULL DEFAULT 0 COMMENT '所属通道',
  `ParkingLotID` int NOT NULL DEFAULT 0 COMMENT '所属区域',
  `ExtendJson` varchar(500) NULL COMMENT '扩展信息（JSON：UseCarCodeLed、UseYuWeiLed）',
  PRIMARY KEY (`ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='显示屏信息';

DROP TABLE IF EXISTS `pb_station`;
CREATE TABLE `pb_station` (
  `ID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `StationNo` varchar(100) NULL COMMENT '票箱编号',
  `StationType` varchar(100) NULL COMMENT '票箱类型：D/B/E票箱，Y为ETC盒子',
  `StationIp` varchar(100) NULL COMMENT '票箱IP',
  `Port` int NOT NULL DEFAULT 0 COMMENT '端口',
  `ServerIp` varchar(100) NULL COMMENT '票箱服务IP',
  `ChannelID` int NOT NULL DEFAULT 0 COMMENT '所属通道',
  PRIMARY KEY (`ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='票箱（岗亭设备）信息';

DROP TABLE IF EXISTS `pb_pstation`;
CREATE TABLE `pb_pstation` (
  `ID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `PStationNo` varchar(100) NULL COMMENT '车场编号',
  `PStationName` varchar(100) NULL COMMENT '车场名称',
  PRIMARY KEY (`ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='优财平台车场信息';

DROP TABLE IF EXISTS `pb_similarcarcode`;
CREATE TABLE `pb_similarcarcode` (
  `ID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `Carcode` varchar(100) NULL COMMENT '车牌号',
  `Similarcarcode` varchar(100) NULL COMMENT '易误识车牌号',
  PRIMARY KEY (`ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='易误识车牌对照';

DROP TABLE IF EXISTS `pb_sysparam`;
CREATE TABLE `pb_sysparam` (
  `ID` int NOT NULL AUTO_INCREMENT COMMENT '参数编号（35：无牌车进场是否更新余位）',
  `ParamName` varchar(100) NULL COMMENT '参数名称',
  `IntParam` int NULL COMMENT '整型参数值',
  PRIMARY KEY (`ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='系统参数';

DROP TABLE IF EXISTS `pb_dictype`;
CREATE TABLE `pb_dictype` (
  `ID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `DicTypeName` varchar(100) NULL COMMENT '字典类型名称',
  `DicItemName` varchar(100) NULL COMMENT '字典项名称',
  `DicItemValue` varchar(100) NULL COMMENT '字典项值',
  PRIMARY KEY (`ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='数据字典';

DROP TABLE IF EXISTS `pb_timetable`;
CREATE TABLE `pb_timetable` (
  `ID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `BeginTime` varchar(100) NULL COMMENT '开始时间（HH:mm:ss）',
  `EndTime` varchar(100) NULL COMMENT '结束时间（HH:mm:ss）',
  PRIMARY KEY (`ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='追缴时段';

DROP TABLE IF EXISTS `pb_operator`;
CREATE TABLE `pb_operator` (
  `OperatorID` int NOT NULL AUTO_INCREMENT COMMENT '操作员编号',
  `OperatorName` varchar(100) NULL COMMENT '操作员姓名',
  PRIMARY KEY (`OperatorID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='操作员信息';

DROP TABLE IF EXISTS `tc_appointment`;
CREATE TABLE `tc_appointment` (
  `ID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `CarCode` varchar(100) NULL COMMENT '车牌号',
  `BeginTime` datetime NOT NULL COMMENT '预约开始时间',
  `EndTime` datetime NOT NULL COMMENT '预约结束时间',
  PRIMARY KEY (`ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='预约信息';

DROP TABLE IF EXISTS `tc_carin_flag`;
CREATE TABLE `tc_carin_flag` (
  `ID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `CarCode` varchar(100) NULL COMMENT '车牌号',
  `IsArrearsCar` tinyint(1) NOT NULL DEFAULT 0 COMMENT '是否欠费车辆',
  `IsControlCar` tinyint(1) NOT NULL DEFAULT 0 COMMENT '是否管制车辆',
  PRIMARY KEY (`ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='车辆标识（欠费追缴、管制车辆）';

DROP TABLE IF EXISTS `tc_withholdinfo`;
CREATE TABLE `tc_withholdinfo` (
  `ID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `CarCode` varchar(100) NULL COMMENT '车牌号',
  `act` varchar(100) NULL COMMENT '账户状态：0未开启，1开启',
  `withhold_confirm` varchar(100) NULL COMMENT '代扣确认：0无感，1手动确认',
  `balance` varchar(100) NULL COMMENT '余额（分）',
  `EndTime` datetime NOT NULL COMMENT '有效期截止时间',
  `IsNonSecretPay` tinyint(1) NOT NULL DEFAULT 0 COMMENT '是否默认免密支付',
  PRIMARY KEY (`ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='代扣（无感支付）账户信息';

DROP TABLE IF EXISTS `tc_etcpay`;
CREATE TABLE `tc_etcpay` (
  `ID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `addTime` datetime NOT NULL COMMENT '添加时间',
  `algorithmType` varchar(100) NULL COMMENT '算法类型',
  `balance` varchar(100) NULL COMMENT '交易后余额',
  `cardChipNo` varchar(100) NULL COMMENT '卡芯片号',
  `cardNetNo` varchar(100) NULL COMMENT '卡网络编号',
  `cardRnd` varchar(100) NULL COMMENT '卡随机数',
  `cardSerialNo` varchar(100) NULL COMMENT '卡序列号',
  `cardType` varchar(100) NULL COMMENT '卡类型',
  `chargeRecordId` int NOT NULL DEFAULT 0 COMMENT '收费记录编号',
  `chargingType` varchar(100) NULL COMMENT '计费类型',
  `deviceNo` varchar(100) NULL COMMENT '设备编号',
  `deviceType` varchar(100) NULL COMMENT '设备类型',
  `enterTime` varchar(100) NULL COMMENT '进场时间',
  `exitOrderNo` varchar(100) NULL COMMENT '出口订单号',
  `issuerIdentifier` varchar(100) NULL COMMENT '发行方标识',
  `obuId` varchar(100) NULL COMMENT 'OBU编号',
  `originalTransInfo` varchar(500) NULL COMMENT '原始交易信息',
  `parkTime` varchar(100) NULL COMMENT '停车时长',
  `paySerialNo` varchar(100) NULL COMMENT '支付流水号',
  `payType` varchar(100) NULL COMMENT '支付类型',
  `psamId` varchar(100) NULL COMMENT 'PSAM编号',
  `psamSerialNo` varchar(100) NULL COMMENT 'PSAM流水号',
  `remark` varchar(100) NULL COMMENT '备注',
  `serialNumber` varchar(100) NULL COMMENT '交易序号',
  `tac` varchar(100) NULL COMMENT 'TAC码',
  `terminalId` varchar(100) NULL COMMENT '终端编号',
  `transAmount` varchar(100) NULL COMMENT '交易金额（分）',
  `transBeforeBalance` varchar(100) NULL COMMENT '交易前余额',
  `transTime` varchar(100) NULL COMMENT '交易时间',
  `transType` varchar(100) NULL COMMENT '交易类型',
  `vehicleType` varchar(100) NULL COMMENT '车型',
  `vehplateColor` varchar(100) NULL COMMENT '车牌颜色',
  `vehplateNo` varchar(100) NULL COMMENT '车牌号',
  PRIMARY KEY (`ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='ETC支付记录';

DROP TABLE IF EXISTS `tc_uploadshdata`;
CREATE TABLE `tc_uploadshdata` (
  `RecordID` int NOT NULL AUTO_INCREMENT COMMENT '消息编号',
  `FunctionNo` int NOT NULL DEFAULT 0 COMMENT '功能号：101临时车，51免费车',
  `Serial` varchar(100) NULL COMMENT '卡号',
  `CarCode` varchar(100) NULL COMMENT '车牌号',
  `InTime` datetime NULL COMMENT '进场时间',
  `OutTime` datetime NULL COMMENT '出场时间',
  `InOrOut` int NOT NULL DEFAULT 0 COMMENT '0进场，1出场',
  `InOutRecordID` int NOT NULL DEFAULT 0 COMMENT '通行记录编号',
  `UploadState` int NOT NULL DEFAULT 0 COMMENT '上传状态：0未上传',
  PRIMARY KEY (`RecordID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='上海平台直传数据';

DROP TABLE IF EXISTS `tc_usercarcodeblackinfo`;
CREATE TABLE `tc_usercarcodeblackinfo` (
  `RecordID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `CarCode` varchar(100) NULL COMMENT '车牌号',
  `Remark` varchar(500) NULL COMMENT '黑名单原因',
  `isDelete` int NULL COMMENT '是否删除',
  PRIMARY KEY (`RecordID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='黑名单车辆';

DROP TABLE IF EXISTS `tc_usercarcodeblackrecords`;
CREATE TABLE `tc_usercarcodeblackrecords` (
  `RecordID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `CarCode` varchar(100) NULL COMMENT '车牌号',
  `EventTime` datetime NOT NULL COMMENT '识别时间',
  `ChannelID` int NOT NULL DEFAULT 0 COMMENT '通道编号',
  `RecordTime` datetime NOT NULL COMMENT '记录时间',
  `OperatorID` int NOT NULL DEFAULT 0 COMMENT '操作员',
  PRIMARY KEY (`RecordID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='黑名单车辆拦截记录';

DROP TABLE IF EXISTS `tc_usercarcodewhiteinfo`;
CREATE TABLE `tc_usercarcodewhiteinfo` (
  `RecordID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `CarCode` varchar(100) NULL COMMENT '车牌号',
  `Type` int NOT NULL DEFAULT 0 COMMENT '白名单类型（6-9）',
  `isDelete` int NULL COMMENT '是否删除',
  PRIMARY KEY (`RecordID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='白名单车辆';

DROP TABLE IF EXISTS `tc_Charge_JM`;
CREATE TABLE `tc_Charge_JM` (
  `ID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `JMCode` int NOT NULL DEFAULT 0 COMMENT '减免编码',
  `JMKind` int NOT NULL DEFAULT 0 COMMENT '减免种类：6白名单，7公检法',
  `JMTypeId` int NOT NULL DEFAULT 0 COMMENT '减免类型',
  `JMTime` int NOT NULL DEFAULT 0 COMMENT '减免时长（分钟）',
  `JMDiscount` decimal(10,2) NOT NULL DEFAULT 0.00 COMMENT '减免折扣',
  PRIMARY KEY (`ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='减免规则';

DROP TABLE IF EXISTS `tc_Charge_JMRecord`;
CREATE TABLE `tc_Charge_JMRecord` (
  `ID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `UserName` varchar(100) NULL COMMENT '用户姓名',
  `Serial` varchar(100) NULL COMMENT '卡号',
  `CarCode` varchar(100) NULL COMMENT '车牌号',
  `InTime` datetime NOT NULL COMMENT '进场时间',
  `UserTypeId` int NOT NULL DEFAULT 0 COMMENT '用户类型',
  `DeviceSysID` int NOT NULL DEFAULT 0 COMMENT '通道编号',
  `JMTypeId` int NOT NULL DEFAULT 0 COMMENT '减免类型',
  `JMMoney` decimal(10,2) NOT NULL DEFAULT 0.00 COMMENT '减免金额',
  `JMTime` int NOT NULL DEFAULT 0 COMMENT '减免时长',
  `JMDiscount` decimal(10,2) NOT NULL DEFAULT 0.00 COMMENT '减免折扣',
  `JMCodes` varchar(100) NULL COMMENT '减免编码',
  `OperatorId` varchar(100) NULL COMMENT '操作员',
  `OperatorDate` datetime NOT NULL COMMENT '操作时间',
  PRIMARY KEY (`ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='减免记录';

DROP TABLE IF EXISTS `tc_longusertocasualuser`;
CREATE TABLE `tc_longusertocasualuser` (
  `ID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `CarCode` varchar(100) NULL COMMENT '场内车牌号',
  `InTime` datetime NOT NULL COMMENT '场内车辆进场时间',
  `LastUserCarCode` varchar(100) NULL COMMENT '上一辆车车牌',
  `LastUserInTime` datetime NULL COMMENT '上一辆车进场时间',
  `LastUserOutTime` datetime NULL COMMENT '上一辆车出场时间',
  `ChannelID` int NOT NULL DEFAULT 0 COMMENT '出场通道',
  `ParkingLotID` int NOT NULL DEFAULT 0 COMMENT '区域编号',
  `ChargeRuleID` int NOT NULL DEFAULT 0 COMMENT '收费规则编号',
  `OperatorID` int NOT NULL DEFAULT 0 COMMENT '操作员',
  PRIMARY KEY (`ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='一位多车长期车转临时车切换记录';

DROP TABLE IF EXISTS `tc_hotelrecord`;
CREATE TABLE `tc_hotelrecord` (
  `ID` int NOT NULL AUTO_INCREMENT COMMENT '登记编号',
  `CarCode` varchar(100) NOT NULL COMMENT '车牌号',
  `ReliefMoney` decimal(10,2) NOT NULL DEFAULT 0.00 COMMENT '减免金额',
  `Status` int NOT NULL DEFAULT 0 COMMENT '状态：0已登记，1已进场',
  `InTime` datetime NULL COMMENT '进场时间',
  `CreateTime` datetime NOT NULL DEFAULT CURRENT_TIMESTAMP COMMENT '登记时间',
  PRIMARY KEY (`ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='线上（酒店）减免登记';

DROP TABLE IF EXISTS `tc_onedaycharge`;
CREATE TABLE `tc_onedaycharge` (
  `CarCode` varchar(100) NOT NULL COMMENT '车牌号',
  `ChargeDay` date NOT NULL COMMENT '收费日期',
  `ChargeAmount` decimal(10,2) NOT NULL DEFAULT 0.00 COMMENT '当日累计收费',
  PRIMARY KEY (`CarCode`, `ChargeDay`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='一日游每日累计收费';

DROP TABLE IF EXISTS `tc_youcaichargeinfo`;
CREATE TABLE `tc_youcaichargeinfo` (
  `ID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `CarCode` varchar(100) NULL COMMENT '车牌号',
  `InTime` datetime NOT NULL COMMENT '进场时间',
  `ChargeMoney` decimal(10,2) NOT NULL DEFAULT 0.00 COMMENT '收费金额',
  PRIMARY KEY (`ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='优财平台收费信息';

DROP TABLE IF EXISTS `tc_youcaipayafter`;
CREATE TABLE `tc_youcaipayafter` (
  `ID` int NOT NULL AUTO_INCREMENT COMMENT '编号',
  `CarCode` varchar(100) NULL COMMENT '车牌号',
  `InTime` datetime NOT NULL COMMENT '进场时间',
  PRIMARY KEY (`ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COMMENT='优财平台已付费或后付费信息';

-- 相机通道视图（识别相机关联通道）
CREATE VIEW `view_camerabychannel` AS
SELECT c.`CameraID`, c.`CameraName`, c.`CameraIP`, c.`CameraBrandType`, c.`CameraType`,
       c.`IsAuxiliaryCameras`, c.`IsUseAuxiliaryCameras`,
       ch.`ChannelID`, ch.`ChannelName`, ch.`ChannelType`, ch.`InOrOut`, ch.`ParkingLotID`,
       ch.`ChargeRuleID`, ch.`IsRepeatInOut`, ch.`AuxiliaryChannelInOrOut`
FROM `tc_recognitioncamera` c
INNER JOIN `tc_channel` ch ON ch.`ChannelID` = c.`ChannelID`;

-- 单位用户视图（单位车辆关联单位）
CREATE VIEW `view_deptuser` AS
SELECT dc.`ID`, dc.`DeptId`, d.`DeptName`, dc.`CarCode`, d.`ChargeRuleId`, d.`StartDate`, d.`EndDate`, d.`CarNum`
FROM `tc_deptcarinfo` dc
INNER JOIN `tc_deptinfo` d ON d.`DeptId` = dc.`DeptId`;
