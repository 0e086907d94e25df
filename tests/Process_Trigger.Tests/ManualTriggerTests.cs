/*
 * Covers entries and exits that do not come from a normal plate read: the hand-control box, plates
 * typed in by an operator, and re-triggering a stored trigger record with a corrected plate. The
 * tests call Process_Camera methods directly with data objects or JSON, then check in-park and
 * exit records and the log.
 */
using System;
using ACS_Parking.Commons;
using ACS_Parking.Commons.CommonData;
using ACS_Parking.Commons.VideoRecognition;
using ACS_Parking.Model;
using Rennemex.Parking.Process_Trigger;
using Xunit;

namespace Process_Trigger.Tests
{
    /// <summary>
    /// 手动触发：手控盒、操作员输入车牌进出、二次触发
    /// </summary>
    public class ManualTriggerTests
    {
        [Fact]
        public void 手控盒开闸_生成触发记录并按通道入场()
        {
            TestDb.Reset();
            CameraHelp.HandControl("127.0.0.11");
            Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_usercrdtm_in where ChannelID=1 and CarCode='无车牌'") == 1));
            // The in-park row uses the placeholder plate 无车牌, and the trigger table must be empty
            // afterwards.
            Assert.Equal(0, TestDb.Count("select count(*) from tc_cartriggerrecords"));
        }

        [Fact]
        public void 操作员输入车牌_无牌车入场与无人值守出口出场()
        {
            // Camera 2 is switched to CameraType 1, the unattended exit the test name describes. A
            // pending 无车牌 trigger on camera 1 is what the typed plate is applied to. The doubled
            // backslashes reach MySQL as an escaped backslash in the path.
            Process_Camera core = TestDb.Reset("UPDATE tc_recognitioncamera SET CameraType=1 WHERE CameraID=2;\n" +
                "INSERT INTO tc_cartriggerrecords (CameraID, ChannelID, CarCode, CarImage, TriggerDate, TriggerState) VALUES (1, 1, '无车牌', 'Image\\\\in.jpg', now(), 0)");
            TriggerCarCodeInData inData = new TriggerCarCodeInData { channelID = 1, carCode = "京B11111", inTime = DateTime.Now, serial = "" };
            // The call reports success and sets isNeedOpenGate on the passed object, so the caller
            // knows to open the gate.
            Assert.True(core.TriggerCarCodeIn(inData));
            Assert.True(inData.isNeedOpenGate);
            Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_usercrdtm_in where CarCode='京B11111'") == 1));
            // Channel 2 is the exit channel, so a manual entry there is refused.
            Assert.False(core.TriggerCarCodeIn(new TriggerCarCodeInData { channelID = 2, carCode = "京B11112", inTime = DateTime.Now, serial = "" }));

            // The exit needs its own pending trigger on camera 2 before TriggerCarCodeOut can use
            // it.
            TestDb.Scalar("INSERT INTO tc_cartriggerrecords (CameraID, ChannelID, CarCode, CarImage, TriggerDate, TriggerState) VALUES (2, 2, '京B11111', 'Image\\\\out.jpg', now(), 0)");
            // The in-park record is loaded through the business layer and handed over as the
            // record the exit should close.
            tc_usercrdtm_in rec = new ACS_Parking.BLL.tc_usercrdtm_in().GetModelByCarCode("京B11111");
            long mark = TestDb.LogMark();
            TriggerCarCodeOutData outData = new TriggerCarCodeOutData { channelID = 2, modeltc_usercrdtm_in = rec, triggerCarCode = "京B11111", triggerCarCodeOutMode = TriggerCarCodeOutData.TriggerCarCodeOutMode.normalTrigger };
            Assert.True(core.TriggerCarCodeOut(outData));
            Assert.True(outData.isNeedOpenGate);
            Assert.True(TestDb.Wait(() => TestDb.LogSince(mark).Contains("道闸命令：开闸，相机：2(127.0.0.12)，通道：2，车牌：京B11111")));
            Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_out_all where CarCode='京B11111'") == 1));
        }

        [Fact]
        public void 二次触发_触发记录改车牌后入场_有牌不允许扫码_未知记录忽略()
        {
            // Record 7 is a 无车牌 trigger and record 8 already has a plate. The two cover the
            // allowed and the refused re-trigger cases.
            Process_Camera core = TestDb.Reset("INSERT INTO tc_cartriggerrecords (Id, CameraID, ChannelID, CarCode, CarImage, TriggerDate, TriggerState) VALUES (7, 1, 1, '无车牌', 'Image\\\\a.jpg', now(), 0), (8, 1, 1, '京B22221', 'Image\\\\b.jpg', now(), 0)");
            // The JSON replaces the plate on trigger 7. With allowHasPlateNoScanCodeIn 0, this is
            // accepted only because the original read had no plate.
            core.ProcessReTriggerCarCode("{\"triggerRecordID\":7,\"carCode\":\"京B22222\",\"allowHasPlateNoScanCodeIn\":0}");
            Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_usercrdtm_in where CarCode='京B22222'") == 1));

            long mark = TestDb.LogMark();
            core.ProcessReTriggerCarCode("{\"triggerRecordID\":8,\"carCode\":\"京B22223\",\"allowHasPlateNoScanCodeIn\":0}");
            // Record 99 does not exist, so this request is ignored even though its allow flag is
            // 1.
            core.ProcessReTriggerCarCode("{\"triggerRecordID\":99,\"carCode\":\"京B22224\",\"allowHasPlateNoScanCodeIn\":1}");
            // The log is read without waiting, so the refusal and not-found messages must be
            // written before ProcessReTriggerCarCode returns.
            string log = TestDb.LogSince(mark);
            Assert.Contains("不是无车牌,不允许进场", log);
            Assert.Contains("找不到对应触发表", log);
            Assert.Equal(0, TestDb.Count("select count(*) from tc_usercrdtm_in where CarCode in ('京B22223','京B22224')"));
        }
    }
}
