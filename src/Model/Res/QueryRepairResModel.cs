/*
 * One row returned by QueryRepair, with property names matching the JSON keys as written. f_date
 * and f_time are nullable, so absent or null values deserialize to null. The byte fields f_state
 * and f_type hold only 0 to 255.
 */
using System;

namespace CYSAREX.CoreAPI.SDK.Model.Res
{
    public class QueryRepairResModel
    {
        public int f_id { get; set; }

        public string f_accounts { get; set; }

        public string f_repairNo { get; set; }

        public DateTime? f_date { get; set; }

        public DateTime? f_time { get; set; }

        public byte f_state { get; set; }

        public string f_phone { get; set; }

        public string f_admin { get; set; }

        public string f_replyAdmin { get; set; }

        public byte f_type { get; set; }

        public string f_content { get; set; }

        public string f_replyContent { get; set; }

        public string f_webSite { get; set; }

        public string f_ip { get; set; }
    }
}
