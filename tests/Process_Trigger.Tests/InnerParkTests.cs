/*
 * Checks nested lot handling: an inner lot 2 inside lot 1, with its own entry and exit cameras. A
 * car must enter the outer lot before it can use the inner lot. Inner movements are written to the
 * auxiliary tables and change the inner lot's PrepCw, while the outer exit finishes the stay as
 * usual.
 */
using System;
using ACS_Parking.Commons.VideoRecognition;
using Rennemex.Parking.Process_Trigger;
using Xunit;

namespace Process_Trigger.Tests
{
    /// <summary>
    /// 内场：外场进场后进内场、出内场、出外场；无外场记录的临时车不许进内场
    /// </summary>
    public class InnerParkTests
    {
        public const string InnerPark =
            "INSERT INTO tc_parkinglotinfo (RecordId, ParkingLotName, ParkingLotDesc, ParentId, CountCw, StopCw, PrepCw) VALUES (2, '内场', '内场', 1, 20, 0, 20);\n" +
            "INSERT INTO tc_recognitioncamera (CameraID, CameraName, CameraIP, CameraBrandType, CameraType, ChannelID) VALUES (3, '内场入口相机', '127.0.0.13', 1, 0, 3), (4, '内场出口相机', '127.0.0.14', 1, 0, 4);\n" +
            "INSERT INTO tc_channel (ChannelID, ChannelName, ChannelType, InOrOut, ParkingLotID, ChargeRuleID, CameraID) VALUES (3, '内场入口', 0, 0, 2, 1, 3), (4, '内场出口', 0, 1, 2, 1, 4)";

        [Fact]
        public void 外场进内场再出内场出外场_内场记录开闸与余位()
        {
            TestDb.Reset(InnerPark);
            long mark = TestDb.LogMark();
            // The outer entry has to exist first, because the inner entrance checks for it.
            CameraHelp.Recognize("127.0.0.11", "京B99991");
            Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_usercrdtm_in where CarCode='京B99991'") == 1));

            CameraHelp.Recognize("127.0.0.13", "京B99991");
            Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_usercrdtm_in_auxiliary where CarCode='京B99991' and ParkingLotID=2") == 1));
            Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_auxiliarychannelinoutrecord where CarCode='京B99991' and ChannelID=3") == 1));
            Assert.True(TestDb.Wait(() => TestDb.LogSince(mark).Contains("道闸命令：开闸，相机：3(127.0.0.13)，通道：3，车牌：京B99991")));
            // Count returns the first scalar, so selecting PrepCw reads the free-space value. It
            // should drop from 20 to 19 after the inner entry.
            Assert.True(TestDb.Wait(() => TestDb.Count("select PrepCw from tc_parkinglotinfo where RecordId=2") == 19));

            CameraHelp.Recognize("127.0.0.14", "京B99991");
            // Leaving the inner lot deletes the auxiliary in-park row but keeps the channel 4
            // movement record, and PrepCw goes back to 20.
            Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_usercrdtm_in_auxiliary where CarCode='京B99991'") == 0));
            Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_auxiliarychannelinoutrecord where CarCode='京B99991' and ChannelID=4") == 1));
            Assert.True(TestDb.Wait(() => TestDb.Count("select PrepCw from tc_parkinglotinfo where RecordId=2") == 20));

            CameraHelp.Recognize("127.0.0.12", "京B99991");
            Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_out_all where CarCode='京B99991'") == 1));
            // After the outer exit the main in-park row is gone as well.
            Assert.Equal(0, TestDb.Count("select count(*) from tc_usercrdtm_in where CarCode='京B99991'"));

            // 京B99992 has no outer entry, so the inner entrance must refuse it.
            CameraHelp.Recognize("127.0.0.13", "京B99992");
            Assert.True(TestDb.Wait(() => TestDb.LogSince(mark).Contains("京B99992【进场】结束判断主辅通道")));
            // The pause lets any late write or gate output finish before the absence checks below.
            System.Threading.Thread.Sleep(300);
            Assert.Equal(0, TestDb.Count("select count(*) from tc_usercrdtm_in_auxiliary where CarCode='京B99992'"));
            Assert.DoesNotContain("车牌：京B99992，方式", TestDb.LogSince(mark));
        }
    }
}
