namespace Dorroza.Test;

/// <summary>
/// Thrown on purpose where an order carries one of the test source ids, to exercise the failure
/// paths of order acceptance and recovery.
/// </summary>
public class TestException(string message) : Exception(message);
