/*
 * Data of CheckVersion: one version string per client platform.
 */
namespace CYSAREX.CoreAPI.SDK.Model.Res
{
    public class CheckVersionResModel
    {
        public string windows { get; set;}
        public string ios { get; set;}
        public string andriod { get; set;}
    }
}
