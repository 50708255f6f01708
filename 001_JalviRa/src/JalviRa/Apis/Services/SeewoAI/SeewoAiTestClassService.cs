/*
 * Runs one throwaway "test class" against the Seewo AI service over its WebSocket client, in three
 * steps: start a class, wait while it runs, then stop it and collect a result link. Each step
 * follows the same pattern: attach a local handler to EventReceived, subscribe to a Feedback
 * event, send a call request if one is needed, then block on a ManualResetEvent that the handler
 * signals. Every outcome, including exceptions, comes back as a SeewoAiServiceExecutionResult
 * whose numeric ErrorCode names the stage that failed. A lock-guarded flag stops a second start
 * from running while one is still in progress.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using Sytazo.AppHosting.Extensions.DependencyInjection;
using SeewoAiServiceClient;
using SeewoAiServiceClient.Models;

namespace JalviRa.Apis.Services.SeewoAI;

/// <summary>
/// Gets the AI service from the container on each run and keeps no per-run state in fields. Only
/// the start-guard flag and its lock live on the instance.
/// </summary>
internal class SeewoAiTestClassService
{
    /// <summary>
    /// Lock object used only around reads and writes of _testClassAlreadyExists, so that the check
    /// and the set of the flag happen as one step.
    /// </summary>
    private readonly object _testClassLocker = new();
    /// <summary>
    /// True while StartTestClassAsync is running. It is cleared in that method's finally block, so
    /// it does not cover the later wait and stop steps of RunTestClassAsync.
    /// </summary>
    private bool _testClassAlreadyExists;

    /// <summary>
    /// Module name sent with every subscription and call request in this class.
    /// </summary>
    private const string FeedbackModuleName = "Feedback";

    /// <summary>
    /// Call and event names for starting a class. The handler treats the success and failure
    /// sub-events the same way: it stores the payload and wakes the waiting thread.
    /// </summary>
    private const string StartClassInterfaceName = "StartClass";
    private const string StartClassEventName = "ClassStarted";
    private const string StartClassFailedEventName = "ClassStartFailed";

    /// <summary>
    /// Call and event names for stopping a class. They are used the same way as the start names
    /// above.
    /// </summary>
    private const string StopClassInterfaceName = "StopClass";
    private const string StopClassEventName = "ClassStopped";
    private const string StopClassFailedEventName = "ClassStopFailed";

    /// <summary>
    /// Sub-event watched during the wait step. Only payloads whose "health" is not true end the
    /// wait as a failure.
    /// </summary>
    private const string ClassHealthChangedEventName = "ClassHealthChanged";

    /// <summary>
    /// 开启并结束一个临时测试课
    /// </summary>
    public async Task<SeewoAiServiceExecutionResult<SeewoAiTestClassInfo>> RunTestClassAsync(CancellationToken cancellationToken)
    {
        // Resolved here and passed down to each step, so all three steps use the same service and
        // WebSocket client.
        ISeewoAIService aiService = Container.Current.EnsureGet<ISeewoAIService>();

        // 尝试开启测试课
        var startClassResult = await StartTestClassAsync(aiService, cancellationToken);

        // 检查是否取消
        cancellationToken.ThrowIfCancellationRequested();

        // 如果启动失败，直接返回错误
        if (startClassResult.IsSuccess is false || startClassResult.Data == null)
        {
            // Start failed. The start step's code and message are passed through, and ClassId
            // carries whatever the start result held (usually null).
            return new SeewoAiServiceExecutionResult<SeewoAiTestClassInfo>
            {
                IsSuccess = false,
                ErrorCode = startClassResult.ErrorCode,
                Message = startClassResult.Message,
                Exception = startClassResult.Exception,
                Data = new SeewoAiTestClassInfo
                {
                    ClassId = startClassResult.Data
                }
            };
        }

        // 等待测试课时长耗尽（课堂健康状态发生变更）
        var waitResult = await WaitForClassEndTimeOrExceptionAsync(aiService, cancellationToken);

        // 检查是否取消
        cancellationToken.ThrowIfCancellationRequested();

        // A failure here means the class reported itself unhealthy, or the subscription or wait
        // threw. In either case the stop call is not sent.
        if (waitResult.IsSuccess is false)
        {
            // The error fields come from the wait result, and ClassId from the start step, so the
            // caller can still identify the class.
            return new SeewoAiServiceExecutionResult<SeewoAiTestClassInfo>
            {
                IsSuccess = waitResult.IsSuccess,
                ErrorCode = waitResult.ErrorCode,
                Message = waitResult.Message,
                Exception = waitResult.Exception,
                Data = new SeewoAiTestClassInfo
                {
                    ClassId = startClassResult.Data
                }
            };
        }

        // 停止测试课
        var stopClassResult = await StopTestClassAsync(aiService, startClassResult.Data, cancellationToken);

        // 检查是否取消
        cancellationToken.ThrowIfCancellationRequested();

        // The overall result takes its success flag and error fields from the stop step. ClassId
        // comes from the start step and LandingShowUrl from the stop step, so a run that succeeds
        // returns both.
        return new SeewoAiServiceExecutionResult<SeewoAiTestClassInfo>
        {
            IsSuccess = stopClassResult.IsSuccess,
            ErrorCode = stopClassResult.ErrorCode,
            Message = stopClassResult.Message,
            Exception = stopClassResult.Exception,
            Data = new SeewoAiTestClassInfo
            {
                ClassId = startClassResult.Data,
                LandingShowUrl = stopClassResult.Data
            }
        };
    }

    /// <summary>
    /// 开启一个临时测试课
    /// </summary>
    private async Task<SeewoAiServiceExecutionResult<string>> StartTestClassAsync(ISeewoAIService aiService, CancellationToken cancellationToken)
    {
        // 只允许存在一个测试课
        lock (_testClassLocker)
        {
            // A second caller arriving while a start is in progress gets ErrorCode 2 at once. This
            // return comes before the try blocks, so it neither clears the flag nor touches the
            // event.
            if (_testClassAlreadyExists)
            {
                return new SeewoAiServiceExecutionResult<string>
                {
                    IsSuccess = false,
                    Message = "已经存在运行中的测试课",
                    ErrorCode = 2
                };
            }
            // Set inside the lock so that only one caller can pass the check. The inner finally
            // resets it, so every exit path after this point clears it.
            _testClassAlreadyExists = true;
        }

        // Starts unsignaled. Only the handler sets it, when a start success or start failure event
        // arrives.
        var startTestClassEvent = new ManualResetEvent(false);

        // Outer try exists only to dispose the wait handle. The inner finally removes the handler
        // before the handle is disposed, so the handler is not left subscribed to signal a
        // disposed handle.
        try
        {
            // 注册开课回调事件
            aiService.WebSocketClient.EventReceived += OnStartClassEvent;
            // Written by the handler on the event thread and read after WaitOne returns. Whichever
            // is non-null tells which outcome arrived.
            string? startClassData = null;
            string? startClassFailedData = null;

            // Ignores events with other sub-event names or with null JsonData. Either matching
            // outcome releases the waiting thread.
            void OnStartClassEvent(object? sender, SeewoAiServiceEventArgs e)
            {
                if (e?.SubEvent == StartClassEventName && e.JsonData != null)
                {
                    startClassData = e.JsonData;
                    startTestClassEvent.Set();
                }
                else if (e?.SubEvent == StartClassFailedEventName && e.JsonData != null)
                {
                    startClassFailedData = e.JsonData;
                    startTestClassEvent.Set();
                }
            }

            // Cancellation surfacing as a TaskCanceledException maps to ErrorCode 1, and any other
            // exception maps to 255.
            try
            {
                // 订阅事件：开课成功(ClassStarted)
                var subscribeResult = await aiService.WebSocketClient.SubscribeAsync([FeedbackModuleName, StartClassEventName], true, cancellationToken);

                // 检查是否取消
                cancellationToken.ThrowIfCancellationRequested();

                // ErrorCode 3 marks a failed subscription. The call request is not sent in that
                // case.
                if (subscribeResult.IsSuccess is false)
                {
                    return new SeewoAiServiceExecutionResult<string>
                    {
                        IsSuccess = false,
                        ErrorCode = 3,
                        Message = $"注册开启测试课事件失败：{subscribeResult.Message}({subscribeResult.ErrorCode})",
                        Exception = subscribeResult.Exception
                    };
                }

                // 调用开始课堂接口
                var fakeClassInfo = new
                {
                    source = "Setting",
                    scene = "test_class",
                    classInfo = new
                    {
                        classId = "123456789",
                        classCode = "123456789",
                        classSubject = "激活测试账号",
                        className = "激活测试账号",
                        userId = "demo001",
                        userName = "demo",
                        code_school_stage = "CodeSchoolStage_0",
                        code_course_subject = "CodeCourseSubject_0"
                    }
                };
                // The handler is already attached and the subscription made, so a ClassStarted
                // reply that arrives quickly is not lost. The class fields in the payload are
                // fixed literals.
                var startClassResult = await aiService.WebSocketClient.SendCallRequestAsync<object>(FeedbackModuleName, StartClassInterfaceName, fakeClassInfo, cancellationToken);

                // 检查是否取消
                cancellationToken.ThrowIfCancellationRequested();

                // A failed call yields ErrorCode 5, unless the service returned 1101 along with a
                // data payload.
                if (startClassResult.IsSuccess == false)
                {
                    // 如果是 1101 错误，则返回原始错误码和错误消息
                    if (startClassResult.ErrorCode == 1101 && startClassResult.Data?.ToString() is { } msgRawString)
                    {
                        // 获取原始错误码和错误消息
                        var errorCodeRaw = JsonNode.Parse(msgRawString)?["errorCode"]?.GetValue<int>();
                        // For 1101, Data is parsed as JSON and its own errorCode replaces 1101.
                        // For example, Message "failed", ErrorCode 1101 and Data
                        // {"errorCode":40,"message":"busy"} give ErrorCode 40 and the text
                        // "调用开启测试课接口失败：failed(1101)busy". A missing errorCode gives 255.
                        var errorCodeRawInt = errorCodeRaw ?? 255;
                        var msg = $"{startClassResult.Message}({startClassResult.ErrorCode}){JsonNode.Parse(msgRawString)?["message"]?.GetValue<string>()}";

                        return new SeewoAiServiceExecutionResult<string>
                        {
                            IsSuccess = false,
                            ErrorCode = errorCodeRawInt,
                            Message = $"调用开启测试课接口失败：{msg}",
                            Exception = startClassResult.Exception
                        };
                    }

                    // Any other failed call, or a 1101 whose Data is null, is reported with the
                    // service's message and code appended.
                    return new SeewoAiServiceExecutionResult<string>
                    {
                        IsSuccess = false,
                        ErrorCode = 5,
                        Message = $"调用开启测试课接口失败：{startClassResult.Message}({startClassResult.ErrorCode})",
                        Exception = startClassResult.Exception
                    };
                }

                // 等待开始课堂结果
                startTestClassEvent.WaitOne(45000);

                // 检查开课失败事件
                if (!string.IsNullOrWhiteSpace(startClassFailedData))
                {
                    // 解析开课失败事件参数
                    var errorCodeRaw = JsonNode.Parse(startClassFailedData)?["errorCode"]?.GetValue<int>();
                    // The failure payload is checked before the success payload, so if both arrive
                    // the failure wins. A missing errorCode becomes 255, and a missing message
                    // falls back to a fixed text.
                    var errorCodeRawInt = errorCodeRaw ?? 255;
                    var msg = JsonNode.Parse(startClassFailedData)?["message"]?.GetValue<string>() ?? "开启测试课失败";

                    return new SeewoAiServiceExecutionResult<string>
                    {
                        IsSuccess = false,
                        ErrorCode = errorCodeRawInt,
                        Message = msg,
                        Exception = null
                    };
                }

                // 检查是否收到开课成功事件
                if (string.IsNullOrWhiteSpace(startClassData))
                {
                    // WaitOne's return value is ignored. A timeout after 45000 ms shows up here as
                    // no success data, reported as ErrorCode 7.
                    return new SeewoAiServiceExecutionResult<string>
                    {
                        IsSuccess = false,
                        ErrorCode = 7,
                        Message = "开启测试课失败，等待开课结果超时"
                    };
                }

                // 解析开课结果
                var startClassJson = JsonDocument.Parse(startClassData).RootElement;
                // GetProperty throws if the ClassStarted payload has no "classId". That exception
                // lands in the general catch with ErrorCode 255.
                var classId = startClassJson.GetProperty("classId").GetString();

                return new SeewoAiServiceExecutionResult<string>
                {
                    IsSuccess = true,
                    ErrorCode = 0,
                    Data = classId
                };
            }
            catch (TaskCanceledException ex)
            {
                // Returned rather than rethrown, so cancellation inside this step reaches
                // RunTestClassAsync as a failed result. RunTestClassAsync then checks the token
                // itself.
                return new SeewoAiServiceExecutionResult<string>
                {
                    IsSuccess = false,
                    ErrorCode = 1,
                    Message = ex.Message,
                    Exception = ex
                };
            }
            catch (Exception ex)
            {
                // Any other exception, including a JSON parse failure, becomes ErrorCode 255 with
                // the exception attached.
                return new SeewoAiServiceExecutionResult<string>
                {
                    IsSuccess = false,
                    ErrorCode = 255,
                    Message = ex.Message,
                    Exception = ex
                };
            }
            finally
            {
                // 移除开课回调事件
                aiService.WebSocketClient.EventReceived -= OnStartClassEvent;

                // Runs on every exit from the inner try, successful or not, so the next
                // RunTestClassAsync can start.
                lock (_testClassLocker)
                {
                    _testClassAlreadyExists = false;
                }
            }
        }
        finally
        {
            // The wait handle is disposed here on all paths, after the handler has been removed.
            startTestClassEvent.Dispose();
        }
    }

    /// <summary>
    /// 结束一个临时测试课
    /// </summary>
    private async Task<SeewoAiServiceExecutionResult<string>> StopTestClassAsync(ISeewoAIService aiService, string classId, CancellationToken cancellationToken)
    {
        // Same pattern as the start step, but with no single-instance flag. The handler reacts to
        // ClassStopped and ClassStopFailed.
        var stopTestClassEvent = new ManualResetEvent(false);

        try
        {
            // 注册结束课堂回调事件
            aiService.WebSocketClient.EventReceived += OnStopClassEvent;
            // Set by the handler before it signals the event and read only after WaitOne returns.
            string? stopClassData = null;
            string? stopClassFailedData = null;

            // Matches only the two stop sub-events that carry JsonData. Everything else reaching
            // EventReceived is ignored.
            void OnStopClassEvent(object? sender, SeewoAiServiceEventArgs e)
            {
                if (e?.SubEvent == StopClassEventName && e.JsonData != null)
                {
                    stopClassData = e.JsonData;
                    stopTestClassEvent.Set();
                }
                else if (e?.SubEvent == StopClassFailedEventName && e.JsonData != null)
                {
                    stopClassFailedData = e.JsonData;
                    stopTestClassEvent.Set();
                }
            }

            // Exceptions map the same way as in the start step: TaskCanceledException gives 1,
            // anything else gives 255.
            try
            {
                // 订阅事件：结束课堂成功(ClassStopped)
                var result = await aiService.WebSocketClient.SubscribeAsync([FeedbackModuleName, StopClassEventName], true, cancellationToken);

                // 检查是否取消
                cancellationToken.ThrowIfCancellationRequested();

                // ErrorCode 3 is shared with the other steps' subscription failures, and the stop
                // call is not sent.
                if (result.IsSuccess is false)
                {
                    return new SeewoAiServiceExecutionResult<string>
                    {
                        IsSuccess = false,
                        ErrorCode = 3,
                        Message = $"注册结束测试课事件失败：{result.Message}({result.ErrorCode})",
                        Exception = result.Exception
                    };
                }

                // 调用结束课堂接口
                var fakeClassInfo = new
                {
                    source = "Setting",
                    scene = "test_class",
                    classId
                };
                // The result variable is reused for the stop call. Its payload identifies the
                // class by the classId returned from the start step.
                result = await aiService.WebSocketClient.SendCallRequestAsync<object>(FeedbackModuleName, StopClassInterfaceName, fakeClassInfo, cancellationToken);

                // 检查是否取消
                cancellationToken.ThrowIfCancellationRequested();

                // ErrorCode 6 marks a rejected stop call.
                if (result.IsSuccess is false)
                {
                    return new SeewoAiServiceExecutionResult<string>
                    {
                        IsSuccess = false,
                        ErrorCode = 6,
                        Message = $"调用开启测试课接口失败：{result.Message}({result.ErrorCode})",
                        Exception = result.Exception
                    };
                }

                // 等待结束课堂结果
                stopTestClassEvent.WaitOne(45000);

                // 检查结束课堂失败事件
                if (!string.IsNullOrWhiteSpace(stopClassFailedData))
                {
                    // 解析StopClassFailed事件参数
                    var errorCodeRaw = JsonNode.Parse(stopClassFailedData)?["errorCode"]?.GetValue<int>();
                    // As with starting, a stop failure payload takes precedence. A missing
                    // errorCode gives 255, and a missing message gives a fixed text.
                    var errorCodeRawInt = errorCodeRaw ?? 255;
                    var msg = JsonNode.Parse(stopClassFailedData)?["message"]?.GetValue<string>() ?? "结束测试课失败";

                    return new SeewoAiServiceExecutionResult<string>
                    {
                        IsSuccess = false,
                        ErrorCode = errorCodeRawInt,
                        Message = msg,
                        Exception = null
                    };
                }

                // 检查是否收到结束课件成功事件
                if (string.IsNullOrWhiteSpace(stopClassData))
                {
                    // ErrorCode 8 means neither stop event arrived within 45000 ms.
                    return new SeewoAiServiceExecutionResult<string>
                    {
                        IsSuccess = false,
                        ErrorCode = 8,
                        Message = "结束测试课失败，等待结束课结果超时"
                    };
                }

                // 解析结束课堂事件参数，结束课堂事件参数是标准json格式
                var landingShowUrl = JsonNode.Parse(stopClassData)?["algorithmData"]?["landingShowUrl"]?.GetValue<string>();

                // 成功执行
                return new SeewoAiServiceExecutionResult<string>
                {
                    IsSuccess = true,
                    ErrorCode = 0,
                    Data = landingShowUrl
                };
            }
            catch (TaskCanceledException ex)
            {
                // Cancellation is returned as ErrorCode 1 instead of propagating.
                return new SeewoAiServiceExecutionResult<string>
                {
                    IsSuccess = false,
                    ErrorCode = 1,
                    Message = ex.Message,
                    Exception = ex
                };
            }
            catch (Exception ex)
            {
                // Parse errors and other exceptions become ErrorCode 255.
                return new SeewoAiServiceExecutionResult<string>
                {
                    IsSuccess = false,
                    ErrorCode = 255,
                    Message = ex.Message,
                    Exception = ex
                };
            }
            finally
            {
                // 移除结束课件回调事件
                aiService.WebSocketClient.EventReceived -= OnStopClassEvent;
            }
        }
        finally
        {
            // Disposed after the inner finally has removed OnStopClassEvent.
            stopTestClassEvent.Dispose();
        }
    }


    /// <summary>
    /// 等待直到测试课时间结束或出现异常
    /// </summary>
    private async Task<SeewoAiServiceExecutionResult> WaitForClassEndTimeOrExceptionAsync(ISeewoAIService aiService, CancellationToken cancellationToken)
    {
        // Here the event means the class became unhealthy. Reaching the timeout without a signal
        // counts as the class running its full time.
        var stopTestClassEvent = new ManualResetEvent(false);

        // Same handler, subscribe and wait pattern as the start and stop steps, but no call
        // request is sent.
        try
        {
            // 监听课堂健康状态变更事件
            aiService.WebSocketClient.EventReceived += OnClassHealthStatusChanged;
            // Set only for payloads whose "health" is false or missing. A healthy report leaves it
            // null and does not end the wait.
            string? classHealthStatusData = null;

            // Handles only ClassHealthChanged events with data. For example, {"health":true} is
            // ignored, while {"health":false} or {} stores the payload and signals.
            void OnClassHealthStatusChanged(object? sender, SeewoAiServiceEventArgs e)
            {
                if (e?.SubEvent == ClassHealthChangedEventName && e.JsonData != null)
                {
                    try
                    {
                        // GetValue<bool> throws if "health" is not a boolean, and that exception
                        // is handled just below.
                        var isHealth = JsonNode.Parse(e.JsonData)?["health"]?.GetValue<bool>();
                        // A null result from a missing or null "health" counts as unhealthy,
                        // because the null-coalescing default is false.
                        if (!(isHealth ?? false))
                        {
                            classHealthStatusData = e.JsonData;
                            stopTestClassEvent.Set();
                        }
                    }
                    catch (Exception)
                    {
                        // A payload that cannot be read still ends the wait early, but stores no
                        // data.
                        stopTestClassEvent.Set();
                    }
                }
            }

            // TaskCanceledException maps to 1, and other exceptions map to 255.
            try
            {
                // 订阅事件
                var result = await aiService.WebSocketClient.SubscribeAsync([FeedbackModuleName, ClassHealthChangedEventName], true, cancellationToken);

                // 检查是否取消
                cancellationToken.ThrowIfCancellationRequested();

                // ErrorCode 3 matches the other steps' subscription failures.
                if (result.IsSuccess is false)
                {
                    return new SeewoAiServiceExecutionResult<string>
                    {
                        IsSuccess = false,
                        ErrorCode = 3,
                        Message = $"注册课堂健康变更事件失败：{result.Message}({result.ErrorCode})",
                        Exception = result.Exception
                    };
                }

                // 等待课堂健康状态变更
                stopTestClassEvent.WaitOne(75000);

                // 检查某一事件
                if (!string.IsNullOrWhiteSpace(classHealthStatusData))
                {
                    // 解析ClassHealthChanged事件参数
                    var errorCodeRaw = JsonNode.Parse(classHealthStatusData)?["errorCode"]?.GetValue<int>();
                    // Error details come from the unhealthy payload. For example,
                    // {"health":false,"errorCode":12,"message":"x"} gives ErrorCode 12 and message
                    // "x". Missing fields give 255 and a fixed text.
                    var errorCodeRawInt = errorCodeRaw ?? 255;
                    var msg = JsonNode.Parse(classHealthStatusData)?["message"]?.GetValue<string>() ?? "课堂健康状态异常";

                    return new SeewoAiServiceExecutionResult<string>
                    {
                        IsSuccess = false,
                        ErrorCode = errorCodeRawInt,
                        Message = msg,
                        Exception = null
                    };
                }

                // 成功执行
                return new SeewoAiServiceExecutionResult<string>
                {
                    IsSuccess = true,
                    ErrorCode = 0
                };
            }
            catch (TaskCanceledException ex)
            {
                // Cancellation becomes a failed result with code 1. RunTestClassAsync then checks
                // the token itself.
                return new SeewoAiServiceExecutionResult<string>
                {
                    IsSuccess = false,
                    ErrorCode = 1,
                    Message = ex.Message,
                    Exception = ex
                };
            }
            catch (Exception ex)
            {
                // Other exceptions become ErrorCode 255 and skip the stop step.
                return new SeewoAiServiceExecutionResult<string>
                {
                    IsSuccess = false,
                    ErrorCode = 255,
                    Message = ex.Message,
                    Exception = ex
                };
            }
            finally
            {
                // 移除课堂健康状态变更事件
                aiService.WebSocketClient.EventReceived -= OnClassHealthStatusChanged;
            }
        }
        finally
        {
            // Disposed after OnClassHealthStatusChanged has been detached.
            stopTestClassEvent.Dispose();
        }
    }

}

/// <summary>
/// Data returned by RunTestClassAsync. ClassId is filled once a start has been attempted, and
/// LandingShowUrl only after the stop step, where it may still be null if the ClassStopped payload
/// lacks algorithmData.landingShowUrl.
/// </summary>
public class SeewoAiTestClassInfo
{
    /// <summary>
    /// 课堂ID
    /// </summary>
    public string? ClassId { get; set; }

    /// <summary>
    /// 课堂测试结果链接
    /// </summary>
    public string? LandingShowUrl { get; set; }
}
