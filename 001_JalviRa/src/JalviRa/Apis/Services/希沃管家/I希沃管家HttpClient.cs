/*
 * Abstracts one asynchronous GET that takes a URL path and yields a string.
 */
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace JalviRa.Apis.Services.希沃管家;

interface I希沃管家HttpClient
{
    Task<string> GetAsync(string urlPath);
}
