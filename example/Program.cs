// Calls each of the SDK's API calls once and prints the results as JSON.
using CYSAREX.CoreAPI.SDK;
using CYSAREX.CoreAPI.SDK.Model.Enum;
using CYSAREX.CoreAPI.SDK.Model.Req;
using Newtonsoft.Json;

// Needs exactly five arguments, in the order of the usage text, and exits with code 1 otherwise.
if (args.Length != 5)
{
    Console.Error.WriteLine("usage: CoreAPI.Example <host> <appId> <appKey> <site> <user>");
    return 1;
}

// The constructor takes host last; the site is parsed by enum member name, and Enum.Parse throws
// on a name that isn't a member.
var client = new CoreAPIClient(args[1], args[2], Enum.Parse<SiteEnum>(args[3]), args[0]);
// The repair number is R plus the local time to the second, and the query below looks the repair
// up by it.
var repair = new AddRepairReqModel
{
    RepairNo = "R" + DateTime.Now.ToString("yyyyMMddHHmmss"),
    Accounts = args[4],
    Phone = "13800000000",
    Type = 1,
    Content = "The site does not open",
    WebSite = "www.example.com"
};

Print("GetMemberInfo", await client.GetMemberInfo(args[4]));
Print("GetOnlineCustomService", await client.GetOnlineCustomService());
Print("GetBackupLink", await client.GetBackupLink(BackupLinkType.Member));
Print("GetToolsRepair", await client.GetToolsRepair(RepairType.NetWorkCheck));
Print("GetQRImage", await client.GetQRImage(QRImageType.CustomServersApp));
Print("AddRepair", await client.AddRepair(repair));
// Looks up the repair just added by its number, so the output shows what AddRepair stored.
Print("QueryRepair", await client.QueryRepair(new QueryRepairReqModel { RepairNo = repair.RepairNo }));
Print("CheckVersion", await client.CheckVersion());
return 0;

// The whole result is serialized, code and message included, not just its data.
static void Print(string name, object result) => Console.WriteLine($"{name}: {JsonConvert.SerializeObject(result)}");
