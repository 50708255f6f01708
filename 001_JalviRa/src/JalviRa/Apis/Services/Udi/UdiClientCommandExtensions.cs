/*
 * Lets callers read and write typed values (a nullable bool enable flag, an int or a string) at a
 * UDI URL path instead of handling raw JSON. Getters fetch the string, return null when nothing
 * came back, and otherwise parse it with the matching Udi*Object type. Setters serialize with that
 * same type's ToJson and post the result. The handler registrations apply the same parsing to
 * payloads the client delivers to them.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Sytazo.Udi;

namespace JalviRa.Apis.Services.Udi;

public static class UdiClientCommandExtensions
{
    public static void AddEnableHandler(this UdiClient udiClient, string urlPath,
        Action<bool?> enableHandler)
    {
        // A blank or whitespace-only payload reaches the handler as null rather than being parsed,
        // so the handler must accept "no value" as well as true or false.
        udiClient.AddHandler(urlPath, json => enableHandler(string.IsNullOrWhiteSpace(json)
            ? null
            : UdiEnableObject.FromJson(json).Enable));
    }

    public static void AddValueHandler(this UdiClient udiClient, string urlPath,
        Action<int?> valueHandler)
    {
        // Same blank-to-null rule as the enable handler, with the payload read as a 32-bit integer
        // value.
        udiClient.AddHandler(urlPath, json => valueHandler(string.IsNullOrWhiteSpace(json)
            ? null
            : UdiInt32ValueObject.FromJson(json).Value));
    }

    public static async ValueTask<bool?> GetEnableAsync(this UdiClient udiClient, string urlPath,
        CancellationToken cancellationToken = default)
    {
        var json = await udiClient.GetStringAsync(urlPath, cancellationToken);
        // Only a null response maps to null here; unlike the handlers, an empty or whitespace
        // string is still passed to FromJson.
        return json == null ? null : UdiEnableObject.FromJson(json).Enable;
    }

    public static async ValueTask SetEnableAsync(this UdiClient udiClient, string urlPath, bool enable,
        CancellationToken cancellationToken = default)
    {
        await udiClient.PostAsync(urlPath, UdiEnableObject.ToJson(enable), cancellationToken);
    }

    public static async ValueTask<int?> GetValueAsync(this UdiClient udiClient, string urlPath,
        CancellationToken cancellationToken = default)
    {
        var json = await udiClient.GetStringAsync(urlPath, cancellationToken);
        return json == null ? null : UdiInt32ValueObject.FromJson(json).Value;
    }

    public static async ValueTask SetValueAsync(this UdiClient udiClient, string urlPath, int value,
        CancellationToken cancellationToken = default)
    {
        await udiClient.PostAsync(urlPath, UdiInt32ValueObject.ToJson(value), cancellationToken);
    }

    public static async ValueTask<string?> GetStringValueAsync(this UdiClient udiClient, string urlPath,
        CancellationToken cancellationToken = default)
    {
        var json = await udiClient.GetStringAsync(urlPath, cancellationToken);
        return json == null ? null : UdiStringValueObject.FromJson(json).Value;
    }

    public static async ValueTask SetStringValueAsync(this UdiClient udiClient, string urlPath, string value,
        CancellationToken cancellationToken = default)
    {
        await udiClient.PostAsync(urlPath, UdiStringValueObject.ToJson(value), cancellationToken);
    }

    /// <summary>
    /// Posts the same payload shape as SetStringValueAsync: the string wrapped in a string value
    /// object.
    /// </summary>
    public static async ValueTask SendCommandAsync(this UdiClient udiClient, string urlPath, string value,
        CancellationToken cancellationToken = default)
    {
        await udiClient.PostAsync(urlPath, UdiStringValueObject.ToJson(value), cancellationToken);
    }
}
