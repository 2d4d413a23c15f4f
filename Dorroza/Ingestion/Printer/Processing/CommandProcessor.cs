/*
 * Splits the front of a received printer byte stream into one command and runs it. The constructor
 * groups every registered command by the first byte of its code. Process asks GetCommand which
 * command the buffer starts with, then reports how many bytes that command used and what it
 * answered. If only part of a command has arrived, Process consumes nothing. If the bytes match no
 * command, the whole buffer is dropped with an empty response.
 */
using Dorroza.Ingestion.Printer.Commands;
using Dorroza.Logging;

namespace Dorroza.Ingestion.Printer.Processing;

/// <summary>
/// Processes command buffers received from the client.
/// </summary>
internal class CommandProcessor : ICommandProcessor
{
    private readonly ILogger<PrinterIngestor> _logger;
    /// <summary>
    /// Keyed by the first code byte, since several commands can share it. Each list keeps injection
    /// order, and GetCommand tries candidates in that order.
    /// </summary>
    private readonly Dictionary<byte, List<ICommand>> _commands = new Dictionary<byte, List<ICommand>>();

    /// <summary>
    /// Creates a new instance of <see cref="CommandProcessor"/>.
    /// </summary>
    /// <param name="commands">A list of All commands.</param>
    /// <param name="logger">The logging interface.</param>
    public CommandProcessor(IEnumerable<ICommand> commands, ILogger<PrinterIngestor> logger)
    {
        _logger = logger;

        foreach (ICommand command in commands)
        {
            // Commands with an empty code are filed under key 0. GetCommand fetches that key with
            // Single, so exactly one such command must exist.
            var code = command.Code.Length == 0 ? (byte)0 : command.Code[0];
            if (!_commands.TryGetValue(code, out List<ICommand>? commandList))
            {
                commandList = new List<ICommand>();
                _commands.Add(code, commandList);
            }

            commandList.Add(command);
        }
    }

    /// <inheritdoc />
    public ProcessCommandResult Process(byte[] data)
    {
        (bool success, ICommand? command) = GetCommand(data);
        // The buffer holds only the start of a command: zero bytes are processed and there is no
        // response.
        if (!success)
        {
            return new ProcessCommandResult(false, 0, null);
        }

        byte[] response;
        int bytesProcessed;
        if (command == null)
        {
            // Unrecognized command
            // We can't carry on with anything unrecognized.
            _logger.LogAndReportError("Unrecognized printer command: {Command}", ToString(data));
            // An unknown code gives no way to work out a length, so the whole buffer is consumed.
            bytesProcessed = data.Length;
            response = Array.Empty<byte>();
        }
        else
        {
            // For example, a 2-byte code with a payload length of 3 uses 5 bytes, and any bytes
            // after them are left unprocessed.
            bytesProcessed = command.Code.Length + command.GetPayloadLength(data);
            // Slicing copies, so it is done only when more bytes follow the command.
            var commandBuffer = bytesProcessed == data.Length ? data : data[..bytesProcessed];

            response = command.Execute(commandBuffer);

            _logger.LogDebug("Processed printer command: {Command}", ToString(commandBuffer));
        }

        return new ProcessCommandResult(true, bytesProcessed, response);
    }

    private (bool success, ICommand? command) GetCommand(byte[] data)
    {
        // Indexing the first byte means data must not be empty.
        var code = data[0];
        // A tab or any byte of 0x20 and above counts as text. Single throws if key 0 is missing or
        // holds more than one command.
        if (code == 0x09 || code >= 0x20)
        {
            // Text commands don't have a code, so the processor uses a padded 0x00
            var textCommand = _commands[0x00].Single();
            return (true, textCommand);
        }

        // Non-text commands may not have a single code byte
        if (_commands.TryGetValue(code, out List<ICommand>? commands))
        {
            foreach (ICommand command in commands)
            {
                // A buffer shorter than a candidate's code is partial only if it is a prefix of
                // that code. For example, {0x1D, 0x28} against code {0x1D, 0x28, 0x6B} is partial;
                // otherwise the next candidate is tried.
                if (data.Length < command.Code.Length)
                {
                    if (command.Code[..data.Length].SequenceEqual(data))
                    {
                        _logger.LogWarning("Partial printer command: {Command}", ToString(data));
                        return (false, null);
                    }
                }
                else if (data[..command.Code.Length].SequenceEqual(command.Code))
                {
                    // The code matched, but not all of the payload has arrived yet.
                    if (data.Length < command.Code.Length + command.GetPayloadLength(data))
                    {
                        _logger.LogWarning("Partial printer command: {Command}", ToString(data));
                        return (false, null);
                    }

                    return (true, command);
                }
            }
        }

        // No matches for this command code - unrecognized
        return (true, null);
    }

    private static string ToString(byte[] command)
    {
        // Bytes are shown as decimal values, so {27, 64} becomes "27, 64".
        return string.Join(", ", command);
    }
}
