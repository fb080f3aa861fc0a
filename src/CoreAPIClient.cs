/*
 * Wraps a list of API hosts behind typed async methods. Each public method builds a URL by picking
 * a random host and appending an ApiUrl path, then hands it to SendRequest. SendRequest adds the
 * site and Accept headers and signs the request with a Hawk Authorization header derived from
 * appId and appKey. It then attaches any model as a JSON body and deserializes a 200 response into
 * an ApiResult. The current site, which ResetSite can change, is read at each call for both the
 * query string and the header.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using CYSAREX.CoreAPI.SDK.Model;
using CYSAREX.CoreAPI.SDK.Model.Enum;
using CYSAREX.CoreAPI.SDK.Model.Req;
using CYSAREX.CoreAPI.SDK.Model.Res;
using Newtonsoft.Json;

namespace CYSAREX.CoreAPI.SDK
{
    public class CoreAPIClient
    {
        /// <summary>
        /// Base addresses from the constructor's params list; GenerateUrl picks one per request.
        /// </summary>
        private string[] apiHost;

        private string appId;

        /// <summary>
        /// Used only as the HMAC key in SignRequest; only appId is sent in the header.
        /// </summary>
        private string appKey;

        private SiteEnum site;

        /// <summary>
        /// Integer value of the site enum, e.g. 26 for TS111, read at each call so a ResetSite
        /// affects requests built afterwards.
        /// </summary>
        private int siteNum { get { return (int)site; } }

        /// <summary>
        /// 重设站点
        /// </summary>
        /// <param name="site"></param>
        public void ResetSite(SiteEnum site)
        {
            // Takes effect for every request built after this call, both in query strings and in
            // the site header.
            this.site = site;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="appId">应用ID</param>
        /// <param name="appKey">应用Key</param>
        /// <param name="site">站点</param>
        /// <param name="apiHost">API地域</param>
        public CoreAPIClient(string appId, string appKey, SiteEnum site, params string[] apiHost)
        {
            this.appId = appId;
            this.appKey = appKey;
            // With no hosts passed, params yields an empty array; Random.Next(0, 0) then returns 0
            // and indexing apiHost throws on the first request.
            this.apiHost = apiHost;
            this.site = site;
        }

        /// <summary>
        /// 使用 HmacSha256 生成哈希值
        /// </summary>
        /// <param name="inputStr"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        private static string HmacSha256(string inputStr, string key)
        {
            // The key is the UTF-8 bytes of appKey; the Base64 of the 32-byte digest is always 44
            // characters long.
            using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(inputStr);
                return Convert.ToBase64String(hmac.ComputeHash(bytes));
            }
        }

        /// <summary>
        /// Hawk签名
        /// </summary>
        /// <param name="request"></param>
        /// <param name="ext"></param>
        /// <param name="payloadHash"></param>
        private void SignRequest(HttpRequestMessage request, string ext = null, string payloadHash = null)
        {
            // 添加授权Header
            var requestUri = request.RequestUri;
            var host = request.Headers.Host != null ? request.Headers.Host : requestUri.Host;
            // An explicit Host header wins over the URI host, and any port suffix is cut, e.g.
            // "h:8080" becomes "h", because the port has its own line below.
            var hostName = host.IndexOf(':') > 0 ? host.Substring(0, host.IndexOf(':')) : host;
            // The nonce is the first 6 hex digits of a fresh GUID.
            var nonce = Guid.NewGuid().ToString("N").Substring(0, 6);
            // Whole seconds since the Unix epoch in UTC; the long cast drops the fraction.
            long ts = (long)(DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds;

            // Nine newline-terminated lines in fixed order; the hash and ext lines stay empty when
            // not given, and SendRequest passes neither, so the MAC covers method, path with
            // query, host and port but not the body.
            var normalizedRequestString = "hawk.1.header\n" +
                $"{ts}\n" +
                $"{nonce}\n" +
                $"{request.Method.Method.ToUpper()}\n" +
                $"{requestUri.PathAndQuery}\n" +
                $"{hostName}\n" +
                $"{requestUri.Port}\n" +
                $"{(!string.IsNullOrEmpty(payloadHash) ? payloadHash : "")}\n" +
                $"{(!string.IsNullOrEmpty(ext) ? ext : "")}\n";
            var mac = HmacSha256(normalizedRequestString, appKey);

            // Only id, ts, nonce and mac go into the header, each quoted and comma-separated.
            var headerString = $"id=\"{appId}\", ts=\"{ts}\", nonce=\"{nonce}\", mac=\"{mac}\"";
            request.Headers.Authorization = new AuthenticationHeaderValue("Hawk", headerString);
        }

        /// <summary>
        /// 发送请求
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="url"></param>
        /// <param name="method"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private async Task<T> SendRequest<T>(string url, HttpMethod method, object data = null)
        {
            // 发送网络请求，接收响应
            var handler = new HttpClientHandler
            {
                AutomaticDecompression = DecompressionMethods.GZip
            };

            // A new client and GZip-decompressing handler per call; disposing the client also
            // disposes the handler.
            using (var client = new HttpClient(handler))
            {
                var request = new HttpRequestMessage(method, url);
                // The site number goes in this header and also in the query string of the GET
                // paths that have a {0}.
                request.Headers.Add("site", siteNum.ToString());
                request.Headers.Add("Accept", "text/json");
                // Signing happens before the body is attached; with no payload hash, the JSON body
                // is not covered by the MAC.
                SignRequest(request, null, null);     // 签名
                if (data != null)
                {
                    request.Content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json"); // 内容
                }
                HttpResponseMessage response = await client.SendAsync(request);
                // Only status 200 counts as success; any other status, including other 2xx codes,
                // throws with the reason phrase.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    string resStr = await response.Content.ReadAsStringAsync();
                    // A 200 with an empty body falls through to default(T), which is null for the
                    // ApiResult types.
                    if (!string.IsNullOrEmpty(resStr))
                    {
                        return JsonConvert.DeserializeObject<T>(resStr);
                    }
                }
                else
                {
                    throw new Exception(response.ReasonPhrase);
                }

                return default(T);
            }
        }

        private string GenerateUrl(string path)
        {
            long ticks = DateTime.Now.Ticks;
            // The seed ORs the low and high 32 bits of the tick count; Next(0, n) returns 0 to
            // n-1, e.g. 0, 1 or 2 for three hosts.
            Random random = new Random((int)(ticks & 0xFFFFFFFFL) | (int)(ticks >> 32));
            // All trailing slashes on the host are trimmed so exactly one separates it from the
            // path.
            return apiHost[random.Next(0, apiHost.Length)].TrimEnd('/') + "/" + path;
        }

        #region Member
        /// <summary>
        /// 获取会员信息
        /// </summary>       
        /// <returns></returns>
        public async Task<ApiResult<MemberInfoResModel>> GetMemberInfo(string user)
        {
            // The host is joined before formatting, so the placeholders are filled in the full
            // string; the user is percent-escaped, and a null user throws in EscapeDataString.
            string url = string.Format(GenerateUrl(ApiUrl.GetMemberInfo),siteNum,Uri.EscapeDataString(user));
            return await SendRequest<ApiResult<MemberInfoResModel>>(url, HttpMethod.Get);
        }
        #endregion

        #region Common
        /// <summary>
        /// 获取线上客服
        /// </summary>
        public async Task<ApiResult<List<OnlineCustomServiceResModel>>> GetOnlineCustomService()
        {
            string url = string.Format(GenerateUrl(ApiUrl.GetOnlineCustomService),siteNum);
            return await SendRequest<ApiResult<List<OnlineCustomServiceResModel>>>(url, HttpMethod.Get);
        }
        #endregion

        #region WebsiteUrl
        /// <summary>
        /// 获取备用链接
        /// </summary>
        /// <returns></returns>
        public async Task<ApiResult<List<BackupLinkResModel>>> GetBackupLink(BackupLinkType type)
        {
            // The enum is sent as its integer, e.g. Manage as type=2.
            string url = string.Format(GenerateUrl(ApiUrl.GetBackupLink),siteNum,(int)type);
            return await SendRequest<ApiResult<List<BackupLinkResModel>>>(url, HttpMethod.Get);
        }
        #endregion

        #region TechnicalSupport
        /// <summary>
        /// 获取工具下载
        /// </summary>
        public async Task<ApiResult<List<ToolsRepairResModel>>> GetToolsRepair(RepairType type)
        {
            // The enum is sent as its integer, e.g. UpdateFlash as type=6.
            string url = string.Format(GenerateUrl(ApiUrl.GetToolsRepair), siteNum, (int)type);
            return await SendRequest<ApiResult<List<ToolsRepairResModel>>>(url, HttpMethod.Get);
        }

        /// <summary>
        /// 获取QR二维码
        /// </summary>
        public async Task<ApiResult<string>> GetQRImage(QRImageType type)
        {
            // Data carries the response payload as a plain string.
            string url = string.Format(GenerateUrl(ApiUrl.GetQRImage), siteNum,(int)type);
            return await SendRequest<ApiResult<string>>(url, HttpMethod.Get);
        }
        #endregion

        #region GameAssistant
        /// <summary>
        /// 查询报修
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<ApiResult<List<QueryRepairResModel>>> QueryRepair(QueryRepairReqModel model)
        {
            // POST with the model as the JSON body; this path has no query, so the site travels
            // only in the header.
            return await SendRequest<ApiResult<List<QueryRepairResModel>>>(GenerateUrl(ApiUrl.QueryRepair), HttpMethod.Post, model);
        }

        /// <summary>
        /// 提交维修
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<ApiResult> AddRepair(AddRepairReqModel model)
        {
            // Uses the non-generic ApiResult, so only Code and Message are read from the response.
            return await SendRequest<ApiResult>(GenerateUrl(ApiUrl.AddRepair), HttpMethod.Post, model);
        }

        /// <summary>
        /// 检查版本
        /// </summary>
        /// <returns></returns>
        public async Task<ApiResult<CheckVersionResModel>> CheckVersion()
        {
            // GET with no query parameters; the site is sent only through the header.
            return await SendRequest<ApiResult<CheckVersionResModel>>(GenerateUrl(ApiUrl.CheckVersion), HttpMethod.Get);
        }
        #endregion
    }
}
