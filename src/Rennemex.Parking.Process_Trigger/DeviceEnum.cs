/*
 * Lists the kinds of display device; each remaining-space screen type (a name ending in Pre) has
 * an even value.
 */
namespace Rennemex.Parking.Process_Trigger
{
    /// <summary>
    /// 设备类型
    /// </summary>
    public enum DeviceEnum
    {
        LedPre = 0,
        ChargeLed = 1,
        CarCodeLedPre = 2,
        CarCodeLed = 3,
        RV150LedPre = 4,
        RV150Led = 5,
        RV170LedPre = 6,
        RV170Led = 7,
        BV50LedPre = 8,
        BV50Led = 9,
    }
}
