/*
 * Groups the three reporting keys the builder selects per operating system.
 */
namespace JalviRa.Apis.Services.Foundation.FridayConfig;


public record FridayConfig(string FridayKey, string FridayDebugKey, string FridayTestKey);
