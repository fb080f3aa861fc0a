/*
 * One GetToolsRepair entry: a name, its link and a byte linetype.
 */
namespace CYSAREX.CoreAPI.SDK.Model.Res
{
    public class ToolsRepairResModel
    {
        public string name { get; set; }
        public string link { get; set; }
        public byte linetype { get; set; }
    }
}
