// Stand-in for the remote core API service, which can't be had here. It checks each request's
// Hawk signature and answers the SDK's routes from data.json beside it; added repairs are kept in
// memory until it stops.
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using CYSAREX.CoreAPI.SDK.Model;
using CYSAREX.CoreAPI.SDK.Model.Enum;
using CYSAREX.CoreAPI.SDK.Model.Req;
using CYSAREX.CoreAPI.SDK.Model.Res;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace CYSAREX.CoreAPI.Stub
{
    public class StubData
    {
        /// <summary>
        /// App id to app key.
        /// </summary>
        public Dictionary<string, string> Apps { get; set; } = new();

        public Dictionary<SiteEnum, SiteData> Sites { get; set; } = new();
    }

    public class SiteData
    {
        /// <summary>
        /// User name to isdeposit.
        /// </summary>
        public Dictionary<string, bool> Members { get; set; } = new();

        public List<OnlineCustomServiceResModel> CustomService { get; set; } = new();

        public Dictionary<BackupLinkType, List<BackupLinkResModel>> BackupLinks { get; set; } = new();

        public Dictionary<RepairType, List<ToolsRepairResModel>> Tools { get; set; } = new();

        public Dictionary<QRImageType, string> QRImages { get; set; } = new();

        public CheckVersionResModel Version { get; set; }
    }

    public static class StubService
    {
        public static void Main(string[] args)
        {
            Create(args).Run();
        }

        public static WebApplication Create(string[] args)
        {
            var data = JsonConvert.DeserializeObject<StubData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
            SiteData Site(int site) => data.Sites.GetValueOrDefault((SiteEnum)site) ?? new SiteData();
            var repairs = new List<(int Site, QueryRepairResModel Repair)>();

            var app = WebApplication.CreateBuilder(args).Build();
            var api = app.MapGroup("/api").AddEndpointFilter(async (context, next) =>
                IsSigned(context.HttpContext.Request, data.Apps) ? await next(context) : Fail(ApiResultCode.Unauthorized));

            api.MapGet("/Member/GetMemberInfo", (int site, string user) =>
                Site(site).Members.TryGetValue(user, out var deposit)
                    ? Ok(new MemberInfoResModel { isdeposit = deposit })
                    : Fail(ApiResultCode.UserNotExist));
            api.MapGet("/Common/GetOnlineCustomService", (int site) =>
                Ok(Site(site).CustomService.OrderBy(s => s.sort).ToList()));
            api.MapGet("/WebsiteUrl/GetBackupLink", (int site, BackupLinkType type) =>
                Ok(Site(site).BackupLinks.GetValueOrDefault(type) ?? new()));
            api.MapGet("/TechnicalSupport/GetToolsRepair", (int site, RepairType type) =>
                Ok(Site(site).Tools.GetValueOrDefault(type) ?? new()));
            api.MapGet("/TechnicalSupport/GetQRImage", (int site, QRImageType type) =>
                Site(site).QRImages.TryGetValue(type, out var image) ? Ok(image) : Fail(ApiResultCode.NotFound));
            api.MapGet("/GameAssistant/CheckVersion", ([FromHeader] int site) => Ok(Site(site).Version));

            api.MapPost("/GameAssistant/AddRepair", ([FromHeader] int site, AddRepairReqModel model, HttpContext http) =>
            {
                if (string.IsNullOrEmpty(model.Accounts))
                {
                    return Fail(ApiResultCode.BadRequest);
                }
                var now = DateTime.Now;
                lock (repairs)
                {
                    repairs.Add((site, new QueryRepairResModel
                    {
                        f_id = repairs.Count + 1,
                        f_accounts = model.Accounts,
                        f_repairNo = model.RepairNo,
                        f_phone = model.Phone,
                        f_type = (byte)model.Type,
                        f_content = model.Content,
                        f_webSite = model.WebSite,
                        f_date = now.Date,
                        f_time = now,
                        f_state = 0,
                        f_ip = http.Connection.RemoteIpAddress?.ToString()
                    }));
                }
                return Json(new ApiResult());
            });

            api.MapPost("/GameAssistant/QueryRepair", ([FromHeader] int site, QueryRepairReqModel query) =>
            {
                lock (repairs)
                {
                    return Ok(repairs.Where(r => r.Site == site).Select(r => r.Repair)
                        .Where(r => query.ID == 0 || r.f_id == query.ID)
                        .Where(r => string.IsNullOrEmpty(query.Type) || r.f_type.ToString() == query.Type)
                        .Where(r => string.IsNullOrEmpty(query.RepairNo) || r.f_repairNo == query.RepairNo)
                        .Where(r => string.IsNullOrEmpty(query.StartTime) || r.f_date >= ParseDate(query.StartTime))
                        .Where(r => string.IsNullOrEmpty(query.EndTime) || r.f_date <= ParseDate(query.EndTime))
                        .ToList());
                }
            });
            return app;
        }

        /// <summary>
        /// Rebuilds the normalized string as the SDK's SignRequest does, from what the request
        /// carries, and compares the mac made with the key of the header's id.
        /// </summary>
        private static bool IsSigned(HttpRequest request, Dictionary<string, string> apps)
        {
            var header = request.Headers.Authorization.ToString();
            if (!header.StartsWith("Hawk "))
            {
                return false;
            }
            var fields = Regex.Matches(header, "(\\w+)=\"([^\"]*)\"").ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
            if (!fields.TryGetValue("id", out var id) || !apps.TryGetValue(id, out var key))
            {
                return false;
            }
            var pathAndQuery = request.HttpContext.Features.Get<IHttpRequestFeature>().RawTarget;
            var port = request.Host.Port ?? (request.IsHttps ? 443 : 80);
            var normalized = $"hawk.1.header\n{fields.GetValueOrDefault("ts")}\n{fields.GetValueOrDefault("nonce")}\n" +
                $"{request.Method}\n{pathAndQuery}\n{request.Host.Host}\n{port}\n\n\n";
            using var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key));
            return fields.GetValueOrDefault("mac") == Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(normalized)));
        }

        private static DateTime ParseDate(string text) => DateTime.Parse(text, CultureInfo.InvariantCulture).Date;

        private static IResult Ok<T>(T data) => Json(new ApiResult<T> { Data = data });

        private static IResult Fail(ApiResultCode code) => Json(new ApiResult
        {
            Code = (int)code,
            Message = typeof(ApiResultCode).GetField(code.ToString()).GetCustomAttribute<DescriptionAttribute>().Description
        });

        private static IResult Json(object result) => Results.Content(JsonConvert.SerializeObject(result), "application/json");
    }
}
