namespace Dorroza.Ingestion.Printer.Processing;

/// <summary>
/// Outcome of processing the start of a command buffer. Complete is false when the command has
/// not fully arrived; otherwise BytesUsed bytes were consumed and Reply is sent back to the client.
/// </summary>
internal record ProcessCommandResult(bool Complete, int BytesUsed, byte[]? Reply);
