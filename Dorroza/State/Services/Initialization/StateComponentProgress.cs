/*
 * Abstract base record for progress reports, so reports of different kinds can be handled through
 * one shared type.
 */
namespace Dorroza.State.Services.Initialization;

public abstract record StateComponentProgress;
