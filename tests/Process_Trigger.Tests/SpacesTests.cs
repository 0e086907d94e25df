/*
 * Tests the free-space count PrepCw of lot record 1. A temporary plate's entry and exit move it
 * 100→99→100, both in the database and through ShowParkingNumberEvent, while a fixed-space plate's
 * entry leaves it unchanged. A second test fills the lot with auto-admission on, so an arriving
 * plate is queued in tc_tempcarwaitinfo and then admitted once another plate exits.
 */
using System;
using ACS_Parking.Commons;
using ACS_Parking.Commons.VideoRecognition;
using Rennemex.Parking.Process_Trigger;
using Xunit;

namespace Process_Trigger.Tests
{
    /// <summary>
    /// 余位：进出场增减、固定车位不变、车位已满时待放行车辆自动入场
    /// </summary>
    public class SpacesTests
    {
        /// <summary>
        /// Reads the stored free-space count and converts it to int through Count.
        /// </summary>
        static int Free() { return TestDb.Count("select PrepCw from tc_parkinglotinfo where RecordId=1"); }

        [Fact]
        public void 进场减少出场增加余位_固定车位不变()
        {
            // Charge rule 3002 has IsFixed=1, and 京A00005 is registered under it, so its entry
            // must not consume a free space.
            TestDb.Reset("INSERT INTO tc_chargerule (ChargeRuleID, ChargeRuleName, ChargeNo, IsFixed) VALUES (3002, '固定车位', 10003, 1);\n" +
                "INSERT INTO tc_userinfo (Serial, UserName, CarCode, ChargeRuleID, StartDate, EndDate) VALUES ('00000005', '赵六', '京A00005', 3002, '2026-01-01', '2027-12-31')");
            int shown = -1;
            // Captures the count passed as the event's third argument, so each wait can require
            // the event value and the database value to agree.
            Process_Camera.ShowParkingNumberdelegate show = (m, s, p) => shown = p;
            Process_Camera.ShowParkingNumberEvent += show;
            long mark = TestDb.LogMark();
            CameraHelp.Recognize("127.0.0.11", "京B55551");
            Assert.True(TestDb.Wait(() => Free() == 99 && shown == 99));
            Assert.True(TestDb.Wait(() => TestDb.LogSince(mark).Contains("LED 127.0.0.23:5005 显示: 99"), 15000));

            CameraHelp.Recognize("127.0.0.12", "京B55551");
            Assert.True(TestDb.Wait(() => Free() == 100 && shown == 100));

            CameraHelp.Recognize("127.0.0.11", "京A00005");
            Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_usercrdtm_in where CarCode='京A00005'") == 1));
            // An unchanged count gives nothing to poll for, so a short pause lets background
            // processing finish before asserting it is still 100.
            System.Threading.Thread.Sleep(500);
            Assert.Equal(100, Free());
            Process_Camera.ShowParkingNumberEvent -= show;
        }

        [Fact]
        public void 车位已满且自动放行_出场后待放行车辆自动入场()
        {
            // StopCw=100 with PrepCw=0 leaves no free space. 京B66661 is already inside so that its
            // exit can free one later.
            TestDb.Reset("UPDATE tc_parkinglotinfo SET StopCw=100, PrepCw=0;\n" +
                "INSERT INTO tc_usercrdtm_in (CarCode, Crdtm, ChannelID, ParkingLotID, ChargeRuleID, GUID) VALUES ('京B66661', now(), 1, 1, 1, 'w')");
            ConfigInfo.IsAutoComeIn = true;
            try
            {
                CameraHelp.Recognize("127.0.0.11", "京B66662");
                Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_tempcarwaitinfo where CarCode='京B66662'") == 1));
                Assert.Equal(0, TestDb.Count("select count(*) from tc_usercrdtm_in where CarCode='京B66662'"));

                // The exit of 京B66661 frees a space, which lets the queued 京B66662 enter without a
                // new recognition.
                CameraHelp.Recognize("127.0.0.12", "京B66661");
                Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_usercrdtm_in where CarCode='京B66662'") == 1, 10000));
            }
            finally { ConfigInfo.IsAutoComeIn = false; }
        }
    }
}
