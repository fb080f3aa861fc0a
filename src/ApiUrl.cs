/*
 * Relative API paths that CoreAPIClient appends to a randomly chosen host. {0} takes the site
 * number and {1} the user or an enum integer, while the three GameAssistant paths take no
 * placeholders and are used as they stand.
 */
namespace CYSAREX.CoreAPI.SDK
{
    internal class ApiUrl
    {
        public const string GetMemberInfo = "api/Member/GetMemberInfo?site={0}&user={1}";

        public const string GetOnlineCustomService = "api/Common/GetOnlineCustomService?site={0}";

        public const string GetBackupLink = "api/WebsiteUrl/GetBackupLink?site={0}&type={1}";

        public const string GetToolsRepair = "api/TechnicalSupport/GetToolsRepair?site={0}&type={1}";

        public const string GetQRImage = "api/TechnicalSupport/GetQRImage?site={0}&type={1}";

        public const string QueryRepair = "api/GameAssistant/QueryRepair";

        public const string AddRepair = "api/GameAssistant/AddRepair";

        public const string CheckVersion = "api/GameAssistant/CheckVersion";
    }
}
