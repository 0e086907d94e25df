/*
 * Tests the ticket-box lane modes: card mode, plate or card, and plate and card. Each test first
 * rebuilds the test database with TestDb.Reset and its SQL seed, then either fires a plate through
 * CameraHelp.Recognize or calls the Process_Camera returned by Reset directly. It checks results
 * through return values, table contents and the log text written after a TestDb.LogMark.
 */
using System;
using ACS_Parking.Commons;
using ACS_Parking.Commons.VideoRecognition;
using Rennemex.Parking.Process_Trigger;
using Xunit;

namespace Process_Trigger.Tests
{
    /// <summary>
    /// 票箱车道：卡片模式、车牌或卡、车牌和卡
    /// </summary>
    public class CardTests
    {
        [Fact]
        public void 卡片模式_识别后票箱允许取卡_车位已满时提示车位已满()
        {
            string lane = "UPDATE tc_channel SET TriggerMode=0, TempTriggerMode=0 WHERE ChannelID=1;\n" +
                "INSERT INTO pb_station (StationNo, StationType, StationIp, Port, ServerIp, ChannelID) VALUES ('01', 'D', '127.0.0.31', 9000, '127.0.0.1', 1)";
            TestDb.Reset(lane);
            long mark = TestDb.LogMark();
            CameraHelp.Recognize("127.0.0.11", "京B35351");
            Assert.True(TestDb.Wait(() => TestDb.LogSince(mark).Contains("【票箱】D01（127.0.0.31）允许取卡")));

            // Same lane plus StopCw=100 and PrepCw=0 on the lot, the state this test expects to be
            // reported as full; a new plate is used for this second pass.
            TestDb.Reset(lane + ";\nUPDATE tc_parkinglotinfo SET StopCw=100, PrepCw=0");
            mark = TestDb.LogMark();
            CameraHelp.Recognize("127.0.0.11", "京B35352");
            Assert.True(TestDb.Wait(() => TestDb.LogSince(mark).Contains("【票箱】D01 显示: 车位已满")));
            // The full-lot case must only show the message and must never also allow a card.
            Assert.DoesNotContain("允许取卡", TestDb.LogSince(mark));
        }

        [Fact]
        public void 车牌或卡_时限内已处理_重复停车回复票箱()
        {
            // Seeds 京B33331 as passed just now, with a matching in-record. Seeds 京B33332 with an
            // in-record from one day ago.
            Process_Camera core = TestDb.Reset("INSERT INTO pb_station (StationNo, StationType, StationIp, Port, ServerIp, ChannelID) VALUES ('01', 'D', '127.0.0.31', 9000, '127.0.0.1', 1);\n" +
                "INSERT INTO tc_usercrdtm (CarCode, Crdtm, InOrOut, ChannelID, ParkingLotID) VALUES ('京B33331', now(), 0, 1, 1);\n" +
                "INSERT INTO tc_usercrdtm_in (CarCode, Crdtm, ChannelID, ParkingLotID, ChargeRuleID, GUID) VALUES ('京B33331', now(), 1, 1, 1, 'x'), ('京B33332', now() - interval 1 day, 1, 1, 1, 'y')");
            // The recent plate counts as already handled, so the call returns true and stores the
            // new image path on its in-record.
            Assert.True(core.Process_CarCodeOrSerial(1, 1, "京B33331", "Image\\c.jpg", "0"));
            Assert.Equal("Image\\c.jpg", TestDb.Scalar("select ImagePath from tc_usercrdtm_in where CarCode='京B33331'"));
            Assert.False(core.Process_CarCodeOrSerial(1, 1, "京B33332", "", "0"));

            // ConfigInfo is static and shared, so the flag is saved here and restored in finally,
            // even if an assertion fails.
            bool repeat = ConfigInfo.CarCodeOrSerialIsRepeatParking;
            ConfigInfo.CarCodeOrSerialIsRepeatParking = true;
            try
            {
                long mark = TestDb.LogMark();
                Assert.True(core.Process_CarCodeOrSerial(1, 1, "京B33332", "", "0"));
                Assert.True(core.Process_CarCodeOrSerial(1, 2, "京B33333", "", "1"));
                // The ticket box IP in the log shows that a reply was sent to the box.
                Assert.Contains("127.0.0.31", TestDb.LogSince(mark));
            }
            finally { ConfigInfo.CarCodeOrSerialIsRepeatParking = repeat; }
        }

        [Fact]
        public void 车牌和卡_刷卡触发记录匹配车牌()
        {
            // One pending trigger record, for 京A12345 on camera 1 and channel 1.
            Process_Camera core = TestDb.Reset("INSERT INTO tc_cartriggerrecords (CameraID, ChannelID, CarCode, CarImage, TriggerDate, TriggerState) VALUES (1, 1, '京A12345', '', now(), 1)");
            // A plate that matches no trigger record returns false and leaves the record in place.
            Assert.False(core.Process_CarCodeAndSerial("1", "01", "京B44444", "00000009", "0", "", 1));
            Assert.Equal(1, TestDb.Count("select count(*) from tc_cartriggerrecords"));
            // The matching plate returns true and removes the trigger record.
            Assert.True(core.Process_CarCodeAndSerial("1", "01", "京A12345", "00000001", "0", "", 1));
            Assert.Equal(0, TestDb.Count("select count(*) from tc_cartriggerrecords"));
        }
    }
}
