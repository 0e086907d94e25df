/*
 * Runs the charge confirmation path end to end against the test database. Each test first calls
 * TestDb.Reset, which returns the Process_Camera core used for Sure_Charge and CheckBeforeCharge.
 * It then drives a car in and out through the ExitTests helpers and passes the OutUserinfo raised
 * by the exit camera into the charge call. Static ConfigInfo switches and event handlers are set
 * inside try blocks and restored in finally, because they are process-wide and would otherwise
 * leak into later tests.
 */
using System;
using ACS_Parking.Commons;
using ACS_Parking.Commons.CommonData;
using ACS_Parking.Commons.VideoRecognition;
using Rennemex.Parking.Process_Trigger;
using Xunit;

namespace Process_Trigger.Tests
{
    /// <summary>
    /// 收费确认：出场记录、收费记录、开闸；收费前检查的拒绝；线上减免；一日游
    /// </summary>
    public class ChargeTests
    {
        [Fact]
        public void 入场出场后确认收费_出场记录收费记录开闸()
        {
            // With the default rule, a stay backdated 130 minutes is charged 15. This is the 15
            // that the PaidAmount filters below expect.
            Process_Camera core = TestDb.Reset();
            ExitTests.EnterBefore("京B90009", 130);
            OutUserinfo shown = ExitTests.Exit("京B90009");
            // Taken before the charge so LogSince only sees gate and LED output caused by
            // Sure_Charge, not by the earlier entry and exit recognitions.
            long mark = TestDb.LogMark();

            core.Sure_Charge(shown);

            // InTime lying more than two hours before OutTime proves the backdated entry time
            // reached the exit record. Wait is needed because the record is written
            // asynchronously.
            Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_out_all where CarCode='京B90009' and InTime < OutTime - interval 2 hour and PaidAmount=15") == 1));
            Assert.Equal(1, TestDb.Count("select count(*) from tc_chargerecordinfo where NewCarCode='京B90009' and PaidAmount=15"));
            // Confirming the charge must also remove the in-park record, otherwise the car would
            // still count as parked.
            Assert.Equal(0, TestDb.Count("select count(*) from tc_usercrdtm_in where CarCode='京B90009'"));
            Assert.True(TestDb.Wait(() => TestDb.LogSince(mark).Contains("道闸命令：开闸，相机：2(127.0.0.12)，通道：2，车牌：京B90009")));
            // The remaining-space line appears on the exit LED after the gate opens. It gets a
            // longer 15000 ms wait because screen output arrives later than the gate command.
            Assert.True(TestDb.Wait(() => TestDb.LogSince(mark).Contains("LED 127.0.0.22:5005 显示: 余位100（"), 15000));
        }

        [Fact]
        public void 收费前检查_过期长期车与储值余额不足时不记录不开闸()
        {
            // The seeded user's EndDate is in the past and its Balance is 1.00, which sets up both
            // rejections this test checks: expiry and too little stored value.
            Process_Camera core = TestDb.Reset("INSERT INTO tc_userinfo (Serial, UserName, CarCode, ChargeRuleID, StartDate, EndDate, Balance) VALUES ('00000003', '王五', '京A00003', 3001, '2020-01-01', '2021-01-01', 1.00)");
            // Saved so the finally block can restore the global switch for other tests.
            bool temp = ConfigInfo.IsLongUserChargeByTemp;
            ConfigInfo.IsLongUserChargeByTemp = false;
            string expired = null;
            // The handler records which plate the expiry event was raised for, so the test can
            // check that the event fired for this car.
            Process_Camera.BaseOutUserinfodelegate onExpired = o => expired = o.NewCarCode;
            Process_Camera.LongUserIsExpiredEvent += onExpired;
            try
            {
                // Built directly with the camera whose InOrOut is 1, which is the exit side, so no
                // recognition or in-park record is involved.
                OutUserinfo o = new OutUserinfo("京A00003", "", DateTime.Now, new CameraResult { pateno = "京A00003" }, TableDataCache.AllModelCameraList.Find(c => c.InOrOut == 1));
                o.ChargeRuleID = 3001;
                Assert.False(core.CheckBeforeCharge(o));
                Assert.Equal("京A00003", expired);

                // With IsLongUserChargeByTemp on, the expiry check no longer blocks. The failure
                // now has to come from the 5 electronic amount being more than the 1.00 balance.
                ConfigInfo.IsLongUserChargeByTemp = true;
                o.ElectronicPayAmount = 5m;
                long mark = TestDb.LogMark();
                core.Sure_Charge(o);
                // The balance stays at 1.00, so the rejected charge must not deduct anything.
                Assert.Equal(1.00m, Convert.ToDecimal(TestDb.Scalar("select Balance from tc_userinfo where CarCode='京A00003'")));
                Assert.Equal(0, TestDb.Count("select count(*) from tc_chargerecordinfo"));
                Assert.Equal(0, TestDb.Count("select count(*) from tc_out_all"));
                // The wait lets any asynchronous gate command reach the log before its absence is
                // asserted. Without it, the assertion could pass simply because the command had
                // not arrived yet.
                System.Threading.Thread.Sleep(300);
                Assert.DoesNotContain("道闸命令", TestDb.LogSince(mark));
            }
            finally
            {
                ConfigInfo.IsLongUserChargeByTemp = temp;
                Process_Camera.LongUserIsExpiredEvent -= onExpired;
            }
        }

        [Fact]
        public void 线上减免_登记车辆出场时从应收扣除并记录减免()
        {
            // The row gives 京B91111 a ReliefMoney of 5. With IsWebRelief on, the 130-minute fee of
            // 15 should become 15 - 5 = 10.
            Process_Camera core = TestDb.Reset("INSERT INTO tc_hotelrecord (CarCode, ReliefMoney) VALUES ('京B91111', 5)");
            ConfigInfo.IsWebRelief = true;
            try
            {
                ExitTests.EnterBefore("京B91111", 130);
                // Entry is expected to mark the relief row with Status=1. That matching step has
                // to finish before the row's InTime can be shifted.
                Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_hotelrecord where Status=1") == 1));
                // The relief row's InTime is moved back by the same 130 minutes as the in-park
                // record, so both times still agree at exit.
                TestDb.Scalar("update tc_hotelrecord set InTime=InTime - interval 130 minute");
                OutUserinfo shown = ExitTests.Exit("京B91111");
                Assert.Equal(10m, shown.ReceivableAmount);
                core.Sure_Charge(shown);
                // The relief is recorded separately with JMMoney 5 alongside the charge record.
                // That record holds PaidAmount 10 and ReductionAmount 5.
                Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_Charge_JMRecord where CarCode='京B91111' and JMMoney=5 and JMCodes='1'") == 1));
                Assert.Equal(1, TestDb.Count("select count(*) from tc_chargerecordinfo where NewCarCode='京B91111' and PaidAmount=10 and ReductionAmount=5"));
            }
            finally { ConfigInfo.IsWebRelief = false; }
        }

        [Fact]
        public void 一日游_当日再次停车_费用不超过每日封顶的余额()
        {
            // Rule 1 gets a daily cap of 20. After a first paid stay of 15, only 20 - 15 = 5 of
            // the day's cap is left.
            Process_Camera core = TestDb.Reset("UPDATE tc_chargerule SET DayMaxMoney=20 WHERE ChargeRuleID=1");
            ConfigInfo.IsOneDayCharge = true;
            try
            {
                ExitTests.EnterBefore("京B92222", 130);
                core.Sure_Charge(ExitTests.Exit("京B92222"));
                // The one-day table must show the 15 already charged today before the second stay
                // is priced, so the test waits for this row.
                Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_onedaycharge where CarCode='京B92222' and ChargeAmount=15") == 1));
                ExitTests.EnterBefore("京B92222", 100);
                // A 100-minute second stay would cost 10 under the rule's hourly steps alone, but
                // it is capped at the remaining 5.
                Assert.Equal(5m, ExitTests.Exit("京B92222").ReceivableAmount);
            }
            finally { ConfigInfo.IsOneDayCharge = false; }
        }
    }
}
