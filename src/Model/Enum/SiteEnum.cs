namespace CYSAREX.CoreAPI.SDK.Model.Enum
{
    /// <summary>
    /// 站点枚举
    /// </summary>
    public enum SiteEnum
    {
        /// <summary>
        /// TS111(26)
        /// </summary>
        TS111 = 26,

        /// <summary>
        /// TS666(35)
        /// </summary>
        TS666 = 35,

        /// <summary>
        /// CQ11(17)
        /// </summary>
        CQ11 = 17,

        /// <summary>
        /// TS777(21)
        /// </summary>
        TS777 = 21,

        /// <summary>
        /// TS5588(2)
        /// </summary>
        TS5588 = 2,

        /// <summary>
        /// TS77(5)
        /// </summary>
        TS77 = 5
    }
}
