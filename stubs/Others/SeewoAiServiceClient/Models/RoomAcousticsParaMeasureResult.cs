// Replacement of SeewoAiServiceClient: the room acoustics measurement result (the code only passes it along, always null).
namespace SeewoAiServiceClient.Models;

/// <summary>
/// A room acoustics measurement of the AI service.
/// </summary>
public class RoomAcousticsParaMeasureResult
{
}
