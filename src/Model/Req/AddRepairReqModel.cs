/*
 * Request body for AddRepair, serialized to JSON with these property names as keys; Type is sent
 * as a plain integer.
 */
namespace CYSAREX.CoreAPI.SDK.Model.Req
{
    public class AddRepairReqModel
    {
        public string RepairNo { get; set; }

        public string Accounts { get; set; }

        public string Phone { get; set; }

        public int Type { get; set; }

        public string Content { get; set; }

        public string WebSite { get; set; }
    }
}
