using System;

namespace Dorroza.Application.Initialization.Progress;

/// <summary>
/// Represents metadata describing an initialization phase, including its weighting and display text.
/// </summary>
/// <param name="Phase">Phase identifier associated with the definition.</param>
/// <param name="Weight">Normalized weight of the phase within overall progress.</param>
/// <param name="DisplayName">Friendly name shown in the UI.</param>
/// <param name="BaseMessage">Fallback message used when the phase has not emitted incremental status.</param>
/// <param name="IsIndeterminate">Indicates whether the phase can only report indeterminate progress.</param>
internal record InitializationPhaseDefinition(
	InitializationPhase Phase,
	int Weight,
	string DisplayName,
	string BaseMessage,
	bool IsIndeterminate);
