namespace CYSAREX.CoreAPI.SDK.Model.Enum
{
    /// <summary>
    /// Sent as the numeric type parameter; numbering skips values the service defines elsewhere, so
    /// keep them as they are.
    /// </summary>
    public enum RepairType
    {
        /// <summary>
        /// 浏览器更换工具(2)
        /// </summary>
        ChangeBrowser = 2,

        /// <summary>
        /// 网络检测工具(3)
        /// </summary>
        NetWorkCheck = 3,

        /// <summary>
        /// 备用网址工具(4)
        /// </summary>
        BackupUrl = 4,

        /// <summary>
        /// Flash工具(6)
        /// </summary>
        UpdateFlash = 6
    }
}
