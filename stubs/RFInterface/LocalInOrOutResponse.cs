// 替身（stand-in）：停车场平台本地接口的应答
namespace RFInterfaceModel
{
    /// <summary>
    /// 进出场接口应答
    /// </summary>
    public class LocalInOrOutResponse
    {
        /// <summary>
        /// 是否开闸：进场前 0 不开闸；出场前 1 平台放行（免费）
        /// </summary>
        public int isOpenGate { get; set; }

        /// <summary>
        /// 平台返回信息
        /// </summary>
        public string message { get; set; }

        /// <summary>
        /// 屏显提示
        /// </summary>
        public string ledMsg { get; set; }
    }
}
