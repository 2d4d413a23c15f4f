/*
 * Order automation times, where only FinishTime can never be null.
 */
using System;

namespace Dorroza.State;

public interface IOrderAutomation
{
    DateTimeOffset? ReadyTime { get; }
    DateTimeOffset? ReleaseTime { get; }
    DateTimeOffset FinishTime { get; }
    DateTimeOffset? FulfillTime { get; }
}
