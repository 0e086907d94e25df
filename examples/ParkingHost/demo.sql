-- 示例车场：一个区域、一进一出两个通道（各一台相机，回环地址）、一条临时车收费规则、一条长期车规则、显示屏、一个长期用户
INSERT INTO tc_parkinglotinfo (RecordId, ParkingLotName, ParkingLotDesc, ParentId, CountCw, StopCw, PrepCw) VALUES (1, '主停车场', '主场', 0, 100, 0, 100);
INSERT INTO tc_chargerule (ChargeRuleID, ChargeRuleName, ChargeRuleDescribe, ChargeNo, ChildRuleID, IsFixed, FreeMinutes, HourPrice, DayMaxMoney) VALUES
 (1, '临时车', '临时车收费规则', 10001, 0, 0, 15, 5.00, 40.00),
 (3001, '月租车', '月租收费规则', 10003, 0, 0, 0, 0.00, 0.00);
INSERT INTO tc_recognitioncamera (CameraID, CameraName, CameraIP, CameraBrandType, CameraType, ChannelID) VALUES
 (1, '入口相机', '127.0.0.11', 1, 0, 1),
 (2, '出口相机', '127.0.0.12', 1, 0, 2);
INSERT INTO tc_channel (ChannelID, ChannelName, ChannelType, InOrOut, ParkingLotID, ChargeRuleID, CameraID, IsRepeatInOut) VALUES
 (1, '入口', 0, 0, 1, 1, 1, 0),
 (2, '出口', 0, 1, 1, 1, 2, 0);
INSERT INTO tc_ledinfo (LedName, LedIp, Port, LedNo, LedType, ChannelID, ParkingLotID, ExtendJson) VALUES
 ('入口屏', '127.0.0.21', 5005, 1, 5, 1, 1, NULL),
 ('出口计费屏', '127.0.0.22', 5005, 1, 3, 2, 1, '{"UseCarCodeLed":1}'),
 ('余位屏', '127.0.0.23', 5005, 1, 1, 0, 1, NULL);
INSERT INTO tc_userinfo (Serial, UserName, CarCode, ChargeRuleID, StartDate, EndDate, Balance) VALUES
 ('00000001', '张三', '京A12345', 3001, '2026-01-01', '2027-12-31', 100.00);
INSERT INTO pb_sysparam (ID, ParamName, IntParam) VALUES (35, '无牌车进场是否更新余位', 1);
INSERT INTO pb_operator (OperatorID, OperatorName) VALUES (1, '管理员');
