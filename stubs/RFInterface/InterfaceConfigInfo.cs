// 替身（stand-in）：停车场平台本地接口（RFInterfaceLib）的配置，默认接口对象只记录上传内容
namespace RFInterfaceLib
{
    /// <summary>
    /// 平台接口配置（替身）
    /// </summary>
    public static class InterfaceConfigInfo
    {
        /// <summary>
        /// 本地进出场数据扩展接口（默认为只记录日志的平台替身）
        /// </summary>
        public static LocalUpLoadExtendClass localUpLoadExtendClass = new LocalUpLoadExtendClass();
    }
}
