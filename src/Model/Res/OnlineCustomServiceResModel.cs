/*
 * One GetOnlineCustomService entry; sort is a byte, so 0 to 255.
 */
namespace CYSAREX.CoreAPI.SDK.Model.Res
{
    public class OnlineCustomServiceResModel
    {
        public string url { get; set; }
        public byte sort { get; set; }
    }
}
