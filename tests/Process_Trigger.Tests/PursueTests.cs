/*
 * Checks arrears pursuit at exit. With pursuit enabled and the arrears lookup preloaded for two
 * plates, only the plate flagged in tc_carin_flag comes back with IsNeedPursue set and its arrears
 * list, and the unflagged plate gets no list. The global switch and the shared arrears dictionary
 * are set before the exits and restored in finally, because later tests reuse the same core.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.Commons;
using ACS_Parking.Commons.CommonData;
using ACS_SocketLib;
using Rennemex.Parking.Process_Trigger;
using Xunit;

namespace Process_Trigger.Tests
{
    /// <summary>
    /// 追缴：欠费标记车辆出场时查询欠费服务，显示欠费记录
    /// </summary>
    public class PursueTests
    {
        [Fact]
        public void 欠费标记车辆出场显示欠费_无标记车辆不查询()
        {
            // Both plates entered two hours ago, so each has an entry record for the exit path,
            // but only 京B77771 carries the arrears flag.
            TestDb.Reset("INSERT INTO tc_carin_flag (CarCode, IsArrearsCar) VALUES ('京B77771', 1);\n" +
                "INSERT INTO tc_usercrdtm_in (CarCode, Crdtm, ChannelID, ParkingLotID, ChargeRuleID, GUID) VALUES ('京B77771', now() - interval 2 hour, 1, 1, 1, 'p1'), ('京B77772', now() - interval 2 hour, 1, 1, 1, 'p2')");
            ConfigInfo.IsUsePursue = true;
            // Both plates get identical arrears data, so any difference in the exit result comes
            // from the flag alone.
            foreach (string car in new[] { "京B77771", "京B77772" })
                Send_ServiceMessage.ArrearsCars[car] = new List<ArrearData> { new ArrearData { carCode = car, inTime = DateTime.Now.AddDays(-3), outTime = DateTime.Now.AddDays(-3).AddHours(2), arrearsAmount = 10m } };
            try
            {
                OutUserinfo flagged = ExitTests.Exit("京B77771");
                Assert.True(flagged.IsNeedPursue);
                Assert.Single(flagged.lstArrearData);
                Assert.Equal(10m, flagged.lstArrearData[0].arrearsAmount);

                OutUserinfo plain = ExitTests.Exit("京B77772");
                Assert.False(plain.IsNeedPursue);
                Assert.Null(plain.lstArrearData);
            }
            finally
            {
                ConfigInfo.IsUsePursue = false;
                Send_ServiceMessage.ArrearsCars.Clear();
            }
        }
    }
}
