using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SeewoAiServiceClient;
using SeewoAiServiceClient.Models;

namespace JalviRa.Apis.Services.SeewoAI;

/// <summary>
/// The board's AI service: finding and checking the computing device (CCS agent, KindLink) and activating the AI services.
/// </summary>
public interface ISeewoAIService
{
    /// <summary>
    /// The activation source (the CCS agent or the KindLink binding) changed.
    /// </summary>
    event EventHandler? ActivationSourceStatusChanged;

    /// <summary>
    /// Connected to the AI service.
    /// </summary>
    event EventHandler? ServiceConnected;

    /// <summary>
    /// The CCS agent in use; null without a computing device.
    /// </summary>
    CCSAgentInfo? CCSAgentInfo { get; }

    /// <summary>
    /// The computing device model; null while it is not recognised.
    /// </summary>
    AIDeviceType? AIDeviceType { get; }

    /// <summary>
    /// The computing device's serial number.
    /// </summary>
    string? AIDeviceSN { get; }

    /// <summary>
    /// The WebSocket connection to the AI service.
    /// </summary>
    SeewoAiWebSocketClient WebSocketClient { get; }

    Task<ComputingDeviceInfo?> GetComputingDeviceInfo();

    /// <summary>
    /// Whether the computing device reaches every host it needs; null when the check could not run.
    /// </summary>
    Task<bool?> DoComputingDeviceDomainCheck();

    /// <summary>
    /// The computing device's upload speed; null when the test could not run.
    /// </summary>
    Task<int?> DoComputingDeviceUploadTest();

    Task<List<ComputingDeviceSoftwareItem>?> GetComputingDeviceCurrentSoftwareVersions();

    /// <summary>
    /// The activation status of the service <paramref name="key"/>; null when the query failed.
    /// </summary>
    Task<ServiceActivationStatus> GetActivateStatus(string key);

    /// <summary>
    /// Activates the service <paramref name="key"/> with a code; a refusal comes back with its error code and message.
    /// </summary>
    Task<SeewoAiServiceExecutionResult<ActivateServiceResult>> Activate(string key, string activateCode);

    Task<TestClassEffectiveResult?> CheckTestClassEffective(string classId);

    bool GetHasKindLink();

    Task<bool> CheckHasComputingDeviceAsync(CancellationToken token = default);
}
