namespace CYSAREX.CoreAPI.SDK.Model.Enum
{
    /// <summary>
    /// Values are sent as numbers in the query; the gaps are deliberate service codes.
    /// </summary>
    public enum QRImageType
    {
        /// <summary>
        /// 客服二维码(APP)
        /// </summary>
        CustomServersApp = 5,

        /// <summary>
        /// 真人二维码(APP)
        /// </summary>
        CasinoApp = 8
    }
}
