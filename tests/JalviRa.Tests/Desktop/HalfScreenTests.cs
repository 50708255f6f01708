using System.Text.Json.Nodes;
using JalviRa.Apis.Services.Helper;
using JalviRa.Tests.Support;

namespace JalviRa.Tests.Desktop;

/// <summary>
/// The half-screen tool: what it asks of UDI.
/// </summary>
[Collection(JalviRaCollection.Name)]
public class HalfScreenTests(JalviRaFixture fixture)
{
    [Fact]
    public async Task TheHalfScreenToolSendsUdiAJsonEnable()
    {
        await HalfScreenHelper.HalfScreenLeft();

        using var client = new HttpClient(new SocketsHttpHandler { UseProxy = false });
        var body = await client.GetStringAsync(new Uri(fixture.Udi.Address, "/v1/system/screen/half/enable/left"));
        // A missing "enable" gives null, which fails.
        Assert.True((bool?)JsonNode.Parse(body)!["enable"]);
    }
}
