using System;
using System.Threading;
using System.Threading.Tasks;

namespace JalviRa.Apis.Services.SeewoAI.EnvironmentTest;

/// <summary>
/// The environment test run before an AI service is activated. Each check reports every step it enters through the
/// step callback and ends at the first step that fails, with that step's result.
/// </summary>
public interface IEnvironmentTester
{
    /// <summary>
    /// The environment of the classroom observation (AI feedback) service.
    /// </summary>
    Task<EnvironmentTestResult> CheckClassObservationEnvironment(Action<EnvironmentTestStep> stepCallback,
        CancellationToken cancellationToken);

    /// <summary>
    /// The environment of the AI teaching (screen perception) toolkit.
    /// </summary>
    Task<EnvironmentTestResult> CheckAITeachingEnvironment(Action<EnvironmentTestStep> stepCallback,
        CancellationToken cancellationToken);

    /// <summary>
    /// The environment of the AI evaluation service.
    /// </summary>
    Task<EnvironmentTestResult> CheckAIEvaluationEnvironment(Action<EnvironmentTestStep> stepCallback,
        CancellationToken cancellationToken);
}
