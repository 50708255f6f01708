using System;

namespace JalviRa.Apis.Services.Udi;

/// <summary>
/// What a topic registered on the message bus offers: answers to gets, answers to posts, notifications.
/// </summary>
[Flags]
public enum RegisterTopicType
{
    Get = 1,
    Post = 2,
    Notify = 4,
}
