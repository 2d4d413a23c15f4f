namespace Dorroza.Printing.Processing;

/// <summary>
/// Keeps the reroutes of this device in step with its peers.
/// </summary>
interface IReroutingSynchronizer
{
  /// <summary>
  /// Call once the printer router holds the stored reroutes.
  /// </summary>
  void Initialize();
}
