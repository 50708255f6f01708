/*
 * Tests of SchoolInfoManager against the service assistant host. The first saves the current
 * binding, replaces it, reads it back, and restores the saved copy in finally. The second removes
 * the file that ServiceAssistantHost.PortFile names and expects the manager to report itself not
 * installed with a BusinessException, then restores the file.
 */
using System.Text.Json.Nodes;
using JalviRa.Apis.Services.DeviceInformation;
using JalviRa.Framework.Core;
using JalviRa.Hosts.ServiceAssistant;
using JalviRa.Tests.Support;

namespace JalviRa.Tests.Web;

/// <summary>
/// The school and room the service assistant has bound the device to.
/// </summary>
[Collection(JalviRaCollection.Name)]
public class SchoolInfoTests(JalviRaFixture fixture)
{
    [Fact]
    public async Task ReadsTheBindingFromTheServiceAssistant()
    {
        var assistant = fixture.ServiceAssistant.Address;
        // The current binding is kept so it can be put back after the test; it is null if the
        // response has no data.
        var before = (await StandInControl.SendAsync(HttpMethod.Get, assistant, "/bind/v2/binding/binding_info"))!["data"];
        await StandInControl.SendAsync(HttpMethod.Put, assistant, "/_control/binding", new JsonObject
        {
            ["schoolName"] = "Lakeside Middle School", ["schoolCode"] = "LMS01", ["buildingName"] = "North", ["buildingUid"] = "b-9",
            ["gradeCode"] = "G7", ["classCode"] = "C1", ["roomName"] = "Room 101", ["roomUid"] = "r-101",
        });
        try
        {
            var result = await new SchoolInfoManager().GetSchoolInfoAsync();

            Assert.True(result.IsSuccess);
            // Value is nullable, so it is unwrapped only after IsSuccess has been checked.
            var school = result.Value!.Value;
            Assert.Equal(("Lakeside Middle School", "LMS01", "Room 101"), (school.SchoolName, school.SchoolCode, school.RoomName));
        }
        finally
        {
            // DeepClone detaches the saved node from its parent response, because a JsonNode that
            // already has a parent cannot be placed in another document.
            await StandInControl.SendAsync(HttpMethod.Put, assistant, "/_control/binding", before?.DeepClone());
        }
    }

    [Fact]
    public async Task AsksToInstallTheAssistantWhenItIsAbsent()
    {
        // The port file's contents are read before deletion so the finally block can write them
        // back.
        var portFile = await File.ReadAllTextAsync(ServiceAssistantHost.PortFile);
        File.Delete(ServiceAssistantHost.PortFile);
        try
        {
            var manager = new SchoolInfoManager();
            var result = await manager.GetSchoolInfoAsync();

            Assert.False(manager.IsInstalled);
            // Deleting the port file alone is enough for the manager to return a failed result
            // carrying this message.
            Assert.Equal("请先安装希沃管家", Assert.IsType<BusinessException>(result.Exception).Message);
        }
        finally
        {
            await File.WriteAllTextAsync(ServiceAssistantHost.PortFile, portFile);
        }
    }
}
