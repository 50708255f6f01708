using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DotNetCampus.Logging;
using JalviRa.Utils;
using Newtonsoft.Json.Linq;

namespace JalviRa.Apis.Services.SeewoAI.EnvironmentTest;

/// <summary>
/// Recognises the high-generation boards (generations 7 and 8), which have a camera of their own, and reads that
/// camera's firmware requirements from the published rules: the array under the board's model name (as UDI
/// "/v1/device/product/model" reports it) lists <c>{name, latestVersion}</c> per firmware part, "CameraModule" among
/// them; a board with an SX camera uses the array under "{model}&amp;sx".
/// </summary>
public class SeewoHighGenerationModelChecker(IwbGeneration iwbGeneration)
{
    private const string LogTag = "[EnvironmentTester] [SeewoHighGenerationModelChecker]";

    /// <summary>
    /// The board's model, once <see cref="TryGetModel"/> has read it.
    /// </summary>
    private string? _model;

    public bool IsSeewoHighGenerationModel() => iwbGeneration is IwbGeneration.Generation7 or IwbGeneration.Generation8;

    /// <summary>
    /// Reads the board's model through UDI; false when it can't be read.
    /// </summary>
    public async Task<bool> TryGetModel()
    {
        _model = await IWBInfoHelper.GetIWBModel();
        Log.Info($"{LogTag} Model: {_model}");
        return !string.IsNullOrEmpty(_model);
    }

    /// <summary>
    /// Whether the board's own camera can stand in for the student webcams: a high-generation board whose model is
    /// known.
    /// </summary>
    public bool HasCameraModel() => IsSeewoHighGenerationModel() && !string.IsNullOrEmpty(_model);

    /// <summary>
    /// The lowest firmware version of each part of the board's camera, by part name; null when the rules name none
    /// for this model or can't be read.
    /// </summary>
    public Dictionary<string, string>? GetIWBCameraFirmwareRequirements(JObject requirements, bool isSX)
    {
        var key = isSX ? $"{_model}&sx" : _model;
        if (string.IsNullOrEmpty(_model) || requirements[key!] is not JArray parts)
        {
            Log.Error($"{LogTag} No camera firmware requirements for {key}.");
            return null;
        }

        try
        {
            return parts.ToDictionary(part => part["name"]!.Value<string>()!,
                part => part["latestVersion"]!.Value<string>()!);
        }
        catch (Exception e)
        {
            Log.Error($"{LogTag} Parse camera firmware requirements of {key} error.", e);
            return null;
        }
    }
}
