/*
 * Runs the SDK client against the stub service, started in-process on a loopback port and shared
 * by all tests of the class through xUnit's class fixture. Each test builds a CoreAPIClient with
 * the app id and key listed in the stub's data, calls API methods and checks the answers against
 * that data for the chosen site. Repairs added by one test stay in the stub's memory for the rest
 * of the class, so repair tests use fresh repair numbers and their own sites to keep their counts
 * exact.
 */
using CYSAREX.CoreAPI.SDK;
using CYSAREX.CoreAPI.SDK.Model.Enum;
using CYSAREX.CoreAPI.SDK.Model.Req;
using CYSAREX.CoreAPI.Stub;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace CYSAREX.CoreAPI.Tests
{
    /// <summary>
    /// Starts the stub service on a free loopback port for the tests of one class.
    /// </summary>
    public class StubFixture : IAsyncLifetime
    {
        /// <summary>
        /// Kept so DisposeAsync stops the same host that InitializeAsync started.
        /// </summary>
        private WebApplication app;

        public string Host { get; private set; }

        public async Task InitializeAsync()
        {
            // Port 0 lets the system pick a free port, and the logging override keeps the test
            // output to warnings and worse.
            app = StubService.Create(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
            await app.StartAsync();
            Host = app.Urls.First();
        }

        public async Task DisposeAsync() => await app.DisposeAsync();
    }

    public class CoreAPIClientTests : IClassFixture<StubFixture>
    {
        /// <summary>
        /// The id and key must match an entry in the stub's Apps map; any other pair makes the
        /// stub's filter answer Unauthorized.
        /// </summary>
        private const string AppId = "sdk-demo";
        private const string AppKey = "demo-key-8c2f41";
        private readonly string host;

        public CoreAPIClientTests(StubFixture stub)
        {
            host = stub.Host;
        }

        /// <summary>
        /// Defaults to TS111, the site most tests' expected values come from.
        /// </summary>
        private CoreAPIClient Client(SiteEnum site = SiteEnum.TS111) => new CoreAPIClient(AppId, AppKey, site, host);

        /// <summary>
        /// A dashless GUID per call gives each added repair a unique RepairNo, so a query by number
        /// finds exactly one entry even though repairs persist across tests.
        /// </summary>
        private static AddRepairReqModel Repair(int type) => new AddRepairReqModel
        {
            RepairNo = Guid.NewGuid().ToString("N"), Accounts = "alice", Phone = "13800000000", Type = type, Content = "no sound", WebSite = "www.example.com"
        };

        [Fact]
        public async Task GetMemberInfo_ReturnsTheMembersDeposit()
        {
            Assert.True((await Client().GetMemberInfo("alice")).Data.isdeposit);
            Assert.False((await Client().GetMemberInfo("bob")).Data.isdeposit);
            // A name with & and # passes only if the client escapes it in the query string and the
            // stub's signature check over the raw target still matches.
            Assert.True((await Client().GetMemberInfo("bob&co #1")).Data.isdeposit);
        }

        [Fact]
        public async Task GetOnlineCustomService_ReturnsTheSitesEntriesBySort()
        {
            var result = await Client().GetOnlineCustomService();
            // The stub orders entries by their sort field, so this checks order as well as
            // content.
            Assert.Equal(new[] { "https://chat1.ts111.example/", "https://chat2.ts111.example/" }, result.Data.Select(s => s.url));
        }

        [Fact]
        public async Task GetBackupLink_ReturnsTheLinksOfTheType()
        {
            var result = await Client().GetBackupLink(BackupLinkType.Manage);
            Assert.Equal("https://admin.ts111.example/", Assert.Single(result.Data).LinkUrl);
        }

        [Fact]
        public async Task GetToolsRepair_ReturnsTheToolsOfTheType()
        {
            var result = await Client().GetToolsRepair(RepairType.UpdateFlash);
            Assert.Equal("https://dl.ts111.example/flash.zip", Assert.Single(result.Data).link);
        }

        [Fact]
        public async Task GetQRImage_ReturnsTheImageOfTheType()
        {
            Assert.Equal("https://img.ts111.example/qr-casino.png", (await Client().GetQRImage(QRImageType.CasinoApp)).Data);
        }

        [Fact]
        public async Task CheckVersion_ReturnsTheSitesVersions()
        {
            var result = await Client().CheckVersion();
            Assert.Equal(("3.2.1", "3.2.0", "3.1.9"), (result.Data.windows, result.Data.ios, result.Data.andriod));
        }

        [Fact]
        public async Task AddRepair_IsFoundByItsRepairNo()
        {
            var client = Client();
            var repair = Repair(2);
            // A successful add carries no data, only a success code.
            Assert.True((await client.AddRepair(repair)).IsSuccessCode);

            var found = Assert.Single((await client.QueryRepair(new QueryRepairReqModel { RepairNo = repair.RepairNo })).Data);
            // The stub stores the date part of its local time at adding, which is what
            // DateTime.Today gives here.
            Assert.Equal((repair.Accounts, repair.Phone, (byte)2, repair.Content, repair.WebSite, DateTime.Today),
                (found.f_accounts, found.f_phone, found.f_type, found.f_content, found.f_webSite, found.f_date));
        }

        [Fact]
        public async Task QueryRepair_FiltersByTypeAndDateBounds()
        {
            // TS777 is used by no other test and the stub filters queries by site, so exactly
            // these two repairs are visible.
            var client = Client(SiteEnum.TS777);
            var first = Repair(4);
            var second = Repair(5);
            await client.AddRepair(first);
            await client.AddRepair(second);

            // The stub compares the stored byte type's text with this string, so "5" matches only
            // the second repair.
            var byType = (await client.QueryRepair(new QueryRepairReqModel { Type = "5" })).Data;
            Assert.Equal(second.RepairNo, Assert.Single(byType).f_repairNo);

            var today = DateTime.Today.ToString("yyyy-MM-dd");
            // Date bounds are inclusive and compared by day: start and end both today keep both
            // repairs, a start of tomorrow or an end of yesterday keeps none.
            Assert.Equal(2, (await client.QueryRepair(new QueryRepairReqModel { StartTime = today, EndTime = today })).Data.Count);
            Assert.Empty((await client.QueryRepair(new QueryRepairReqModel { StartTime = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd") })).Data);
            Assert.Empty((await client.QueryRepair(new QueryRepairReqModel { EndTime = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") })).Data);
        }

        [Fact]
        public async Task ResetSite_LaterCallsAnswerForTheNewSite()
        {
            var client = Client();
            // ResetSite changes the site sent on later calls from the same client; TS666's data
            // holds version 2.0.5 and member carol with a deposit.
            client.ResetSite(SiteEnum.TS666);
            Assert.Equal("2.0.5", (await client.CheckVersion()).Data.windows);
            Assert.True((await client.GetMemberInfo("carol")).Data.isdeposit);
        }

        [Fact]
        public async Task WrongAppKey_IsRefused()
        {
            // A wrong key gives a mac the stub rejects; its error comes back as a result code with
            // null Data rather than as an exception.
            var result = await new CoreAPIClient(AppId, "wrong-key", SiteEnum.TS111, host).GetMemberInfo("alice");
            Assert.Equal((int)ApiResultCode.Unauthorized, result.Code);
            Assert.Null(result.Data);
        }

        [Fact]
        public async Task Hosts_WithTrailingSlashOrSeveral_AllWork()
        {
            // A trailing slash on the host must still reach the stub's routes and sign the same
            // path the stub sees.
            Assert.True((await new CoreAPIClient(AppId, AppKey, SiteEnum.TS111, host + "/").CheckVersion()).IsSuccessCode);

            // Both hosts name the same server, but the stub signs over the host name it receives,
            // so each call must be signed for the host actually used; eight calls give the client
            // room to use both.
            var client = new CoreAPIClient(AppId, AppKey, SiteEnum.TS111, host, host.Replace("127.0.0.1", "localhost"));
            for (var i = 0; i < 8; i++)
            {
                Assert.True((await client.CheckVersion()).IsSuccessCode);
            }
        }

        [Fact]
        public async Task StatusOtherThan200_Throws()
        {
            // The extra path prefix matches no stub route, and the test expects the thrown message
            // to be the 404 status's reason phrase.
            var client = new CoreAPIClient(AppId, AppKey, SiteEnum.TS111, host + "/missing");
            Assert.Equal("Not Found", (await Assert.ThrowsAsync<Exception>(() => client.CheckVersion())).Message);
        }
    }
}
