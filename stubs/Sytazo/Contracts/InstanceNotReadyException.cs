// Replacement of Sytazo.Contracts: the exception for an object used before it is ready.
namespace Sytazo.Contracts;

/// <summary>
/// An instance was used before it was set up.
/// </summary>
public class InstanceNotReadyException(string message) : InvalidOperationException(message);
