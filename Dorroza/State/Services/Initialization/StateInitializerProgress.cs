/*
 * Progress report that carries the current initializer step; as a record, reports with equal steps
 * compare equal.
 */
using Dorroza.State;

namespace Dorroza.State.Services.Initialization;

public sealed record StateInitializerProgress(
    StateInitializerStep Step)
    : StateComponentProgress;
