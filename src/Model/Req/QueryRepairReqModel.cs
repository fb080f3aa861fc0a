/*
 * JSON body for QueryRepair; StartTime and EndTime are plain strings, and no format is checked
 * here.
 */
namespace CYSAREX.CoreAPI.SDK.Model.Req
{
    public class QueryRepairReqModel
    {
        public int ID { get; set; }
        public string Type { get; set; }
        public string RepairNo { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
    }
}
