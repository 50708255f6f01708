/*
 * Holds one keyed value that can begin as a default and be replaced later, raising ValueChanged on
 * every set so that listeners can mirror it.
 */
namespace JalviRa.Apis.Services.Foundation.FridayConfig;

/// <summary>
/// 通用属性。
/// </summary>
public record CommonProperty
{
    object? _value;

    public CommonProperty(string key, object? value)
    {
        Key = key;
        _value = value;

        InitTask = Task.CompletedTask;
    }

    /// <summary>
    /// A successful task replaces the default through the Value setter, which raises ValueChanged;
    /// a faulted or canceled task keeps the default. InitTask is the task itself, so awaiting it
    /// does not guarantee that the continuation has already set Value.
    /// </summary>
    public CommonProperty(string key, object? defaultValue, Task<object?> task)
    {
        Key = key;
        _value = defaultValue;

        task.ContinueWith(t =>
        {
            if (t.IsCompletedSuccessfully)
            {
                Value = t.Result;
            }
        });

        InitTask = task;
    }

    /// <summary>
    /// Key。
    /// </summary>
    public string Key { get; }

    /// <summary>
    /// Value。
    /// </summary>
    public object? Value
    {
        get => _value;
        set
        {
            _value = value;
            ValueChanged?.Invoke(this, value);
        }
    }

    public Task InitTask { get; }

    /// <summary>
    /// 值改变事件。
    /// </summary>
    public event EventHandler<object?>? ValueChanged;
}
