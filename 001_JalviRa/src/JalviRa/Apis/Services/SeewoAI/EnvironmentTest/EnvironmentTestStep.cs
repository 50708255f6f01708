namespace JalviRa.Apis.Services.SeewoAI.EnvironmentTest;

/// <summary>
/// The steps of an environment test, in the order the class observation check runs them.
/// </summary>
public enum EnvironmentTestStep
{
    CheckSchoolBinding,
    CheckPCNetwork,
    GetComputingDeviceInfo,
    GetIwbInfo,
    GetVersionRequirements,
    CheckPCSoftwareVersion,
    CheckIWBFirmwareVersion,
    CheckComputingDeviceSoftwareVersion,
    CheckComputingDeviceNetwork,
    RunTestClass,
    CheckClassEffective,
}
