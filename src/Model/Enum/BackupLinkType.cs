namespace CYSAREX.CoreAPI.SDK.Model.Enum
{
    /// <summary>
    /// Numeric value is sent as the type query parameter, so numbers must not change.
    /// </summary>
    public enum BackupLinkType
    {
        /// <summary>
        /// 会员点入口(1)
        /// </summary>
        Member = 1,

        /// <summary>
        /// 管理平台(2)
        /// </summary>
        Manage = 2
    }
}
