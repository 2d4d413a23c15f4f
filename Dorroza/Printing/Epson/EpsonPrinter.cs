using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorroza.Net.Http;
using Dorroza.Printing.Printer;
using Dorroza.Printing.Printer.Connections;
using Dorroza.Printing.Documents;
using Dorroza.Printing.Epson.Formatting;
using Microsoft.Extensions.Logging;
using Dorroza.Settings.Site;

namespace Dorroza.Printing.Epson;

internal class EpsonPrinter: IPrinter
{
    /// <summary>
    /// The amount of time in milliseconds to wait for additional bytes to be received when expecting
    /// more information from the printer than was initially given.
    /// </summary>
    /// <remarks>
    /// In testing, additional bytes always arrive within less than five milliseconds of the
    /// initial bytes.
    /// </remarks>
    private const int ReadTimeoutMilliseconds = 250;

    private readonly IAlignmentConsolidatorFactory _alignmentConsolidatorFactory;
    private readonly IPrinterConnection _connection;
    private readonly ITextFillerFactory _fillerFactory;
    private readonly IHttpFileDownloader _httpFileDownloader;
    private readonly SemaphoreSlim _lockSemaphore;
    private readonly ILogger _logger;
    private readonly string _name;
    private readonly int _number;
    private readonly IWidthCalculatorFactory _widthCalculatorFactory;
    private Model _model;
    private bool _resetRequired;
    private PrinterState _state;
    private IWidthCalculator _widthCalculator;

    public EpsonPrinter(
        int number,
        string name,
        IPrinterConnection connection,
        IWidthCalculatorFactory widthCalculatorFactory,
        ITextFillerFactory fillerFactory,
        IAlignmentConsolidatorFactory alignmentConsolidatorFactory,
        IHttpFileDownloader httpFileDownloader,
        ILogger logger)
    {
        _alignmentConsolidatorFactory = alignmentConsolidatorFactory;
        _connection = connection;
        _fillerFactory = fillerFactory;
        _httpFileDownloader = httpFileDownloader;
        _lockSemaphore = new SemaphoreSlim(1, 1);
        _logger = logger;
        _name = name;
        _number = number;
        _state = new PrinterState();
        _widthCalculatorFactory = widthCalculatorFactory;
    }

    public string ConnectionName => _connection.Name;
    public bool IsConnected => _connection.IsConnected;
    public string Name => _name;
    public int Number => _number;

    private async Task ApplyCustomizedSettingsAsync(PrinterProfile profile, CancellationToken cancellationToken)
    {
        _logger.LogInformation("Applying profile {Profile} to printer {Name}", profile.Name, Name);
        var customizedSettingsPairs = await LoadCustomizedSettingsAsync(profile, cancellationToken);
        // An empty list means every requested setting either already matches or could not be read.
        // Returning here avoids entering user setting mode and forcing a software reset for
        // nothing.
        if (customizedSettingsPairs.Count == 0)
        {
            _logger.LogInformation("No customized settings to apply to printer {Name}", Name);
            return;
        }

        var payload = BuildCustomizedValuesPayload(customizedSettingsPairs);
        try
        {
            _logger.LogInformation("Sending user setting mode to printer {Name}.", Name);
            // \x1d\x28\x45 \x03\x00 \x01 IN
            await _connection.SendAsync(new byte[] {0x1d, 0x28, 0x45, 0x03, 0x00, 0x01, 0x49, 0x4E}, cancellationToken);
            _logger.LogInformation("Sending customized setting values to printer {Name}.", Name);
            await _connection.SendAsync(GsE5(payload), cancellationToken);
            _logger.LogInformation("Sending software reset to printer {Name}.", Name);
            // \x1d\x28\x45 \x04\x00 \x02 OUT
            await _connection.SendAsync(new byte[] {0x1d, 0x28, 0x45, 0x04, 0x00, 0x02, 0x4F, 0x55, 0x54}, cancellationToken);
        }
        catch (Exception e)
        {
            throw new PrinterException("Failed to apply printer profile: " + e.Message + ".");
        }
    }

    public async Task ApplyProfileAsync(PrinterProfile profile, CancellationToken cancellationToken)
    {
        if (!_connection.IsConnected)
        {
            throw new PrinterException($"Cannot apply profile when printer {Name} is not connected.");
        }

        // The image upload and the settings change each take the lock separately. Other calls on
        // this printer may run between the two steps.
        if (!string.IsNullOrEmpty(profile.ImageUrl))
        {
            var imageData = await _httpFileDownloader.DownloadBytesAsync(profile.ImageUrl, cancellationToken);
            // A null download skips the image, and the customized settings are still applied.
            if (imageData != null)
            {
                // The image upload holds the lock for its whole run, including the two-second
                // delay and the cut inside RegisterNvImageAsync.
                await _lockSemaphore.WaitAsync(cancellationToken);
                try
                {
                    await RegisterNvImageAsync(imageData, cancellationToken);
                }
                finally
                {
                    _lockSemaphore.Release();
                }
            }
        }

        await _lockSemaphore.WaitAsync(cancellationToken);
        try
        {
            await ApplyCustomizedSettingsAsync(profile, cancellationToken);
        }
        finally
        {
            _lockSemaphore.Release();
        }
    }

    /// <summary>
    /// Builds the payload of (param, low, high) triples for customized data (<see cref="GsE5"/>).
    /// </summary>
    /// <param name="pairs">Parameter and value pairs (value is 0-65535, stored as low byte then high byte).</param>
    /// <returns>Byte array for <see cref="GsE5"/>; empty if <paramref name="pairs"/> is null or empty.</returns>
    private static byte[] BuildCustomizedValuesPayload(IReadOnlyList<(byte param, int value)> pairs)
    {
        if (pairs == null || pairs.Count == 0)
        {
            return Array.Empty<byte>();
        }

        // Each pair takes three bytes: the parameter, then the value's low byte, then its high
        // byte. For example (0x77, 0x1234) becomes 0x77, 0x34, 0x12. Two pairs make a 6-byte
        // payload.
        var result = new byte[pairs.Count * 3];
        int i = 0;
        foreach (var (param, value) in pairs)
        {
            // Values are checked one pair at a time while the array is filled, so one out-of-range
            // value aborts the whole payload.
            if (value < 0 || value > 0xFFFF)
            {
                throw new ArgumentOutOfRangeException("n", $"Customized value must be between 0 and 65535. Actual: {value}");
            }

            result[i++] = param;
            result[i++] = (byte) (value & 0xFF);
            result[i++] = (byte) ((value >> 8) & 0xFF);
        }
        return result;
    }

    public async Task ConnectAsync(CancellationToken cancellationToken)
    {
        // The connection is opened before the lock is taken. Only the reset runs under the lock,
        // and that reset also clears the model so it is identified again.
        await _connection.ConnectAsync(cancellationToken);
        await _lockSemaphore.WaitAsync(cancellationToken);
        try
        {
            await ResetAsync(cancellationToken);
        }
        finally
        {
            _lockSemaphore.Release();
        }
    }

    public void Disconnect()
    {
        _logger.LogDebug("Disconnecting from printer {Name}.", _name);
        _connection.Disconnect();
    }

    public void Dispose()
    {
        _logger.LogDebug("Disposing of printer {Name}.", _name);
        _connection.Dispose();
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// This function sends the Read customized setting command (GS ( E pL pH fn a) to the printer,
    /// and parses the response.
    /// </summary>
    /// <param name="setting">The setting number to read. For more information, please refer to
    /// https://download4.epson.biz/sec_pubs/pos/reference_en/escpos/d5.html</param>
    /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
    /// <returns>The setting value read from the printer, or <c>null</c> on any failure.</returns>
    private async Task<int?> GetCustomizedSettingAsync(byte setting, CancellationToken cancellationToken)
    {
        var response = await SendAndReceiveAsync(new byte[] { 0x1d, 0x28, 0x45, 0x02, 0x00, 0x06, setting}, cancellationToken);
        if (response == null || response.Length == 0)
        {
            // This method returns null on every parse failure. Only exceptions from the connection
            // itself propagate to the caller.
            return null; // We did not get a response.
        }

        // Response format: 37h 27h <n1> 1Fh <n2> 00h
        // n1 is the setting number and n2 is the setting value.
        var span = response.AsSpan();
        // Everything from the first NUL onward is ignored, including any further bytes in the same
        // read.
        var nul = span.IndexOf((byte) 0);
        if (nul < 0)
        {
            return null; // NUL not found:  we did not get a valid response.
        }

        span = span[..nul];
        if (span.Length < 5)
        {
            return null; // Not a valid response.
        }

        if (span[0] != 0x37 || span[1] != 0x27)
        {
            return null; // Not a valid response.
        }

        // Parse n1, possibly empty.
        int indexN1 = 2;
        int n1Start = indexN1;
        // n1 and n2 are ASCII decimal digits, and each must have at least one digit.
        while (indexN1 < span.Length && (span[indexN1] >= '0' && span[indexN1] <= '9'))
        {
            indexN1++;
        }

        if (indexN1 == n1Start)
        {
            return null; // n1 is empty.
        }

        // n1 goes through byte.TryParse, so a number above 255 is rejected. Such a number could
        // never equal the byte that was requested anyway.
        if (!byte.TryParse(System.Text.Encoding.ASCII.GetString(span[n1Start..indexN1]), out byte n1))
        {
            return null; // The number appears invalid.
        }

        // A reply for a different setting is treated the same as no reply, which makes the caller
        // drop that setting from the list to apply.
        if (n1 != setting)
        {
            return null; // The setting number does not match what we requested.
        }

        if (indexN1 >= span.Length || span[indexN1] != 0x1f)
        {
            return null; // We should have found a US character.
        }

        // Skip the US character.
        indexN1++;

        // Parse n2, possibly empty.
        int indexN2 = indexN1;
        int n2Start = indexN2;
        while (indexN2 < span.Length && (span[indexN2] >= '0' && span[indexN2] <= '9'))
        {
            indexN2++;
        }

        if (indexN2 == n2Start)
        {
            return null;
        }

        // A run of digits too long for an int fails TryParse and gives null instead of throwing.
        if (!int.TryParse(System.Text.Encoding.ASCII.GetString(span[n2Start..indexN2]), out int n2))
        {
            return null;
        }

        return n2;
    }
    
    public async Task<string> GetSerialNumberAsync(CancellationToken cancellationToken)
    {
        await _lockSemaphore.WaitAsync(cancellationToken);
        try
        {
            // For printers with multiple interfaces such as USB, TCP or DLAN, serial numbers with different end codes are sent for each interface.
            var serial = await GetPrinterInformationBAsync(68, "serial number", cancellationToken);
            if (string.IsNullOrWhiteSpace(serial))
            {
                return null;
            }
            
            // Trim null terminator and white space characters
            return serial.Trim('\0', '\r', '\n', ' ');
        }
        finally
        {
            _lockSemaphore.Release();
        }
    }

    public async Task<PrinterStatus> GetStatusAsync(CancellationToken cancellationToken)
    {
        await _lockSemaphore.WaitAsync(cancellationToken);
        try
        {
            var status = await GetStatusCoreAsync(cancellationToken);
            // ERR_MASK is 0110 1000
            if ((status & 0b0110_1000) != 0)
            {
                return PrinterStatus.NoPaper;
            }

            // The model is unknown after every reset, so the first successful status check after a
            // connect or a failed print identifies the printer and creates the width calculator
            // again.
            if (_model == Model.Unknown)
            {
                // Identification throws for a model that GetModel does not recognise. In that case
                // GetStatusAsync throws instead of returning Ready.
                await IdentifyPrinterAsync(cancellationToken);
            }
            return PrinterStatus.Normal;
        }
        finally
        {
            _lockSemaphore.Release();
        }
    }
    
    /// <summary>
    /// Wraps the given payload in the Set customized data command (GS ( E pL pH fn d1…dk).
    /// </summary>
    /// <param name="payload">The data (e.g. param, value pairs) to send to the printer.</param>
    /// <returns>The full command bytes to send to the printer.</returns>
    private static byte[] GsE5(params byte[] payload)
    {
        // pL counts the function byte 0x05 plus the payload and is written low byte first. For a
        // 9-byte payload (three pairs), pL is 10, which is sent as 0x0A, 0x00.
        int pL = 1 + (payload?.Length ?? 0);
        var list = new List<byte> { 0x1d, 0x28, 0x45, (byte) (pL & 0xFF), (byte) ((pL >> 8) & 0xFF), 0x05 };
        list.AddRange(payload ?? Array.Empty<byte>());
        return list.ToArray();
    }

    public async Task PrintAsync(Document document, CancellationToken cancellationToken)
    {
        _logger.LogDebug("Printing to printer {Name}.", _name);
        await _lockSemaphore.WaitAsync(cancellationToken);
        try
        {
            // The reset runs before anything of the document is sent. It clears the model, so
            // model-dependent style commands are skipped until the next GetStatusAsync identifies
            // the printer again.
            if (_resetRequired)
            {
                await ResetAsync(cancellationToken);
                _resetRequired = false;
            }

            foreach (var line in document.Lines)
            {
                // Lines are sent strictly in document order. Each line's style commands are only
                // sent when they differ from _state, so later lines rely on the state left behind
                // by earlier ones.
                await PrintLineAsync(line, document.Width, cancellationToken);
            }
        }
        catch // Don't test for cancellation token:  we cannot be sure that what we sent actually reached the printer.
        {
            // We don't know the state of the printer, so we'll have to reset it.
            _resetRequired = true;
            throw;
        }
        finally
        {
            _lockSemaphore.Release();
        }
    }

    private async Task CutAsync(Cut type, CancellationToken cancellationToken)
    {
        var mode = type == Cut.Full ? (byte)0x41 : (byte)0x42; // 1 for Full Cut, 2 for Partial Cut
        await _connection.SendAsync(new byte[] { 0x1d, 0x56, mode, 0 }, cancellationToken);
    }

    private void FormatLine(List<TextBlock> blocks, double paperWidth)
    {
        // Fill the line.
        if (blocks.Any(i => i.Fill))
        {
            // The filler and the consolidator both use _widthCalculator, which is only set once
            // IdentifyPrinterAsync has succeeded.
            var filler = _fillerFactory.CreateFiller(blocks, paperWidth, _widthCalculator);
            filler.Fill();
        }

        // Consolidate the alignment within each line.
        if (blocks.Count > 1)
        {
            var consolidator = _alignmentConsolidatorFactory.CreateConsolidator(blocks, paperWidth, _widthCalculator);
            consolidator.Consolidate();
        }
    }

    /// <summary>
    /// Returns the byte value representation of the given color.
    /// </summary>
    /// <param name="color">The color to query.</param>
    /// <returns>The byte value of the color.</returns>
    private static byte GetColor(int color)
    {
        // Only color 2 selects the second color. Every other value, including 0 and 1, maps to the
        // first.
        if (color == 2)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Returns the firmware version of the printer.
    /// </summary>
    /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
    /// <returns>The firmware version of the printer.</returns>
    private async Task<string> GetFirmwareVersionAsync(CancellationToken cancellationToken)
    {
        return await GetPrinterInformationBAsync(65, "firmware version", cancellationToken);
    }
    
    /// <summary>
    /// Returns the byte value representation of the given height.
    /// </summary>
    /// <param name="height">The height to query.</param>
    /// <returns>The byte value of the height.</returns>
    private static byte GetHeight(int height)
    {
        // The height factor goes in the low nibble of GS ! as the factor minus one. Values below 1
        // or above 7 fall into the default arm and give the largest setting.
        return height switch {
            1 => 0x00,
            2 => 0x01,
            3 => 0x02,
            4 => 0x03,
            5 => 0x04,
            6 => 0x05,
            7 => 0x06,
            _ => 0x07
        };
    }
    
    /// <summary>
    /// Returns the byte value representation of the given text justification.
    /// </summary>
    /// <param name="alignment">The alignment to query.</param>
    /// <returns>The byte value of the alignment.</returns>
    private static byte GetJustification(Alignment alignment)
    {
        return alignment switch {
            Alignment.Left => 0,
            Alignment.Center => 1,
            _ => 2
        };
    }

    /// <summary>
    /// Returns the maker (i.e., the manufacturer) of the printer.
    /// </summary>
    /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
    /// <returns>The maker of the printer.</returns>
    private async Task<string> GetMakerAsync(CancellationToken cancellationToken)
    {
        return await GetPrinterInformationBAsync(66, "maker", cancellationToken);
    }

    private static Model GetModel(string model)
    {
        // https://download4.epson.biz/sec_pubs/pos/reference_en/tu_u220/commands/chk_prod.html
        // https://download4.epson.biz/sec_pubs/pos/reference_en/tm-l90/commands/chk_prod.html
        if (model == "TM-U220")
        {
            return Model.U220;
        }

        if (model.StartsWith("TM-T88"))
        {
            return Model.T88;
        }

        if (model.StartsWith("TM-L90"))
        {
            return Model.L90;
        }

        if (model.StartsWith("TM-L100"))
        {
            return Model.L100;
        }

        // ---- 
        // Work around for more abstract models like TM-m30 and A11 Prime
        // -----
        if (model.StartsWith("TM-m30"))
        {
            return Model.T88;
        }

        if (model.StartsWith("A11 PRIME"))
        {
            return Model.T88;
        }

        return Model.Unknown;
    }

    /// <summary>
    /// Returns the model number of the printer.
    /// </summary>
    /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
    /// <returns>The model number of the printer.</returns>
    private async Task<string> GetModelAsync(CancellationToken cancellationToken)
    {
        return await GetPrinterInformationBAsync(67, "model", cancellationToken);
    }
    
    /// <summary>
    /// Returns the byte value that encodes the combination of the given modes.
    /// </summary>
    /// <param name="font">The font of the text block.</param>
    /// <param name="isBold">Indicates whether the text is bold.</param>
    /// <param name="height">The character height of the text block.</param>
    /// <param name="width">The character width of the text block.</param>
    /// <param name="underline">The type of underline of the text block.</param>
    /// <returns>The byte value of the combined modes.</returns>
    private static byte GetModes(int font, bool isBold, int height, int width, Underline underline)
    {
        byte result = 0;
        if (font == 2)
        {
            result |= 0x01;
        }

        if (isBold)
        {
            result |= 0x08;
        }

        // Any height or width other than 1 sets the double-height or double-width bit. The exact
        // size is then set by GS ! in SetCharacterSizeAsync.
        if (height != 1)
        {
            result |= 0x10;
        }

        if (width != 1)
        {
            result |= 0x20;
        }

        if (underline != Underline.None)
        {
            result |= 0x80;
        }

        return result;
    }
    
    /// <summary>
    /// Sends the given request to the printer and returns whatever information requested from it.
    /// </summary>
    /// <param name="n">The information to request.</param>
    /// <param name="property">The name of the information.</param>
    /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
    /// <returns>The printer information requested.</returns>
    private async Task<string> GetPrinterInformationBAsync(byte n, string property, CancellationToken cancellationToken)
    {
        var response = await SendAndReceiveAsync(new byte[] { 0x1d, 0x49, n}, cancellationToken);
        // A reply starting with 0x5F may arrive in pieces. More reads are attempted until the last
        // byte is NUL, or until a read brings nothing within ReadTimeoutMilliseconds.
        if (response.Length != 0 && response[0] == 0x5f)
        {
            // Keep reading until the terminating NUL has arrived.
            while (response[^1] != 0)
            {
                var (receivedMore, data) = await ReceiveAdditionalAsync(response, cancellationToken);
                response = data;
                if (!receivedMore)
                {
                    break;
                }
            }
        }

        // At least four bytes are expected.
        if (response.Length < 4 || response[0] != 0x5f || response[^1] != 0)
        {
            throw new PrinterException($"Received invalid {property} response:  {ToString(response)}.");
        }

        return System.Text.Encoding.ASCII.GetString(response, 1, response.Length - 2);
    }

    private async Task<byte> GetStatusCoreAsync(CancellationToken cancellationToken)
    {
        var response = await SendAndReceiveAsync(new byte[] { 0x10, 0x04, 1 }, cancellationToken);
        // The status reply must be exactly one byte. Extra bytes in the same read are rejected,
        // not ignored.
        if (response.Length != 1)
        {
            throw new PrinterException("Received invalid status response:  " + ToString(response) + ".");
        }

        return response[0];
    }
    
    /// <summary>
    /// Returns the byte value representation of the given type of underline.
    /// </summary>
    /// <param name="underline">The type of underline of the text block.</param>
    /// <returns>The byte value of the underline.</returns>
    private static byte GetUnderline(Underline underline)
    {
        return underline switch {
            Documents.Underline.None => 0,
            Documents.Underline.Single => 1,
            _ => 2
        };
    }

    /// <summary>
    /// Returns the byte value representation of the given width.
    /// </summary>
    /// <param name="width">The width to query.</param>
    /// <returns>The byte value of the width.</returns>
    private static byte GetWidth(int width)
    {
        // The width factor goes in the high nibble as the factor minus one, so width 2 with height
        // 3 gives 0x10 | 0x02 = 0x12.
        return width switch {
            1 => 0x00,
            2 => 0x10,
            3 => 0x20,
            4 => 0x30,
            5 => 0x40,
            6 => 0x50,
            7 => 0x60,
            _ => 0x70,
        };
    }
    
    private async Task IdentifyPrinterAsync(CancellationToken cancellationToken)
    {
        var maker = await GetMakerAsync(cancellationToken);
        // model: TM-U220
        var model = await GetModelAsync(cancellationToken);
        // firmware version: U3.01:R02.00
        var firmwareVersion = await GetFirmwareVersionAsync(cancellationToken);

        // The model is stored before the check, so an unknown model leaves _model as Unknown and
        // the width calculator as it was.
        _model = GetModel(model);
        if (_model == Model.Unknown)
        {
            throw new PrinterException("Unknown printer model:  " + model + ".");
        }

        _logger.LogInformation("Connected to {Maker} {Model} (firmware version {FirmwareVersion}).", maker, model,
            firmwareVersion);
        _widthCalculator = _widthCalculatorFactory.CreateCalculator(_model);
    }

    /// <summary>
    /// Returns true if this is an L90 or L100 printer.
    /// </summary>
    /// <returns>True if this is an L90 or L100 printer.</returns>
    private bool IsLSeries()
    {
        return _model == Model.L90 || _model == Model.L100;
    }

    /// <summary>
    /// Loads the selected customized settings from the profile and reads current values from the printer.
    /// Only includes settings that differ from the printer's current values.
    /// </summary>
    /// <param name="profile">The printer profile with the desired customized settings.</param>
    /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
    /// <returns>List of (parameter number, desired value) for settings that need to be applied.</returns>
    /// <exception cref="PrinterException"></exception>
    private async Task<List<(byte param, int value)>> LoadCustomizedSettingsAsync(PrinterProfile profile, CancellationToken cancellationToken)
    {
        var pairs = new List<(byte param, int value)>();

        // PaperRemovalStandBy: \x0E
        if (profile.PaperRemovalStandBy != PrinterConfiguration.PaperRemovalStandBy.None)
        {
            int value = profile.PaperRemovalStandBy switch
            {
                PrinterConfiguration.PaperRemovalStandBy.Enabled => 0x40,
                PrinterConfiguration.PaperRemovalStandBy.Disabled => 0x00,
                _ => 0x00,
            };
            _logger.LogInformation("Will set PaperRemovalStandBy value on printer {Name}", Name);
            pairs.Add((0x0E, value));
        }

        // SelectBuzzer: \x77
        if (profile.SelectBuzzer != PrinterConfiguration.SelectBuzzer.None)
        {
            int value = profile.SelectBuzzer switch
            {
                PrinterConfiguration.SelectBuzzer.BuzzerDisabled => 0x00,
                PrinterConfiguration.SelectBuzzer.OptionBuzzer => 0x01,
                PrinterConfiguration.SelectBuzzer.InternalBuzzer => 0x02,
                _ => 0x00,
            };
            _logger.LogInformation("Will set SelectBuzzer value on printer {Name}", Name);
            pairs.Add((0x77, value));
        }

        // BuzzerSound: Set parameters 0x78, 0xC0 and 0xC5 to the same value
        if (profile.BuzzerSound != PrinterConfiguration.BuzzerSound.None)
        {
            // We don't need to send any value for Single/Double pitch and pitch pattern for the specific values in here.
            int value = profile.BuzzerSound switch
            {
                PrinterConfiguration.BuzzerSound.OneTime => 0x0000,
                PrinterConfiguration.BuzzerSound.NoSound => 0x1,
                PrinterConfiguration.BuzzerSound.Continuous => 0xFFFF,
                _ => 0x0000,
            };
            _logger.LogInformation("Will set BuzzerSound value on printer {Name}", Name);
            // One profile choice becomes three parameter pairs with the same value. Each pair is
            // read back and filtered on its own, so any subset of them may end up being sent.
            pairs.Add((0x78, value));
            pairs.Add((0xC0, value));
            pairs.Add((0xC5, value));
        }

        // Read current printer values using n1 values from the pairs list.
        try
        {
            // The loop walks backwards so that RemoveAt(i) only shifts entries that have already
            // been checked. Walking forwards would skip the entry after each removal.
            for (int i = pairs.Count - 1; i >= 0; i--)
            {
                var (setting, value) = pairs[i];
                // Settings the printer does not answer for are dropped instead of being sent.
                // Settings that already hold the desired value are also dropped, so an unchanged
                // profile sends nothing and skips the software reset.
                int? current = await GetCustomizedSettingAsync(setting, cancellationToken);
                if (!current.HasValue)
                {
                    _logger.LogWarning("Could not read customized setting a={A} from printer {Name}. Assuming it is not valid for this printer", setting, Name);
                    pairs.RemoveAt(i);
                    continue;
                }
                if (current.Value == value)
                {
                    _logger.LogInformation("Customized setting a={A} already equals {Value} on printer {Name}", setting, value, Name);
                    pairs.RemoveAt(i);
                }
                else
                {
                    _logger.LogInformation("Customized setting a={A} is {Current} but needs {Desired} on printer {Name}", setting, current.Value, value, Name);
                }
            }
        }
        catch (Exception e)
        {
            throw new PrinterException("Failed to read customize printer settings: " + e.Message + ".");
        }

        return pairs;
    }

    private async Task PrintAndCarriageReturnAsync(CancellationToken cancellationToken)
    {
        await _connection.SendAsync(new byte[] { 0x0D }, cancellationToken);
    }

    private async Task PrintAndFeedAsync(int lines, CancellationToken cancellationToken)
    {
        // lines is cast to a byte, so the second feed amount is taken modulo 256. A single line is
        // always fed first with the default spacing.
        byte arg = (byte) (lines - 1); // The lines + 1 push the paper out of the printer so that it can be inserted into the trash bag
        await _connection.SendAsync(new byte[] { 0x1b, 0x64, 1 }, cancellationToken);
        // With lines = 1, only the single feed is sent. Larger values feed the remaining lines,
        // and the L series uses the widest line spacing for that feed, which is restored right
        // after it.
        if (arg > 0)
        {
            await SetLineSpacingAsync(cancellationToken);
            await _connection.SendAsync(new byte[] { 0x1b, 0x64, arg }, cancellationToken);
            // Spacing is only changed and restored for the L series, so other models feed their
            // remaining lines at the current spacing.
            await SetDefaultLineSpacingAsync(cancellationToken);
        }
    }

    private async Task PrintLineAsync(Line line, double paperWidth, CancellationToken cancellationToken)
    {
        // Text, image and QR code can all appear on one line and are always sent in that order.
        // Justification for the text comes from the first block, after formatting.
        if (line.Blocks?.Count > 0)
        {
            FormatLine(line.Blocks, paperWidth);
            await SetJustificationAsync(line.Blocks[0].Alignment, cancellationToken);
            foreach (var block in line.Blocks)
            {
                await SetBlockAsync(block, cancellationToken);
            }
        }

        if (line.Image != null)
        {
            await PrintImageAsync(line.Image, cancellationToken);
        }

        if (line.QRCode != null)
        {
            await PrintQRCodeAsync(line.QRCode, cancellationToken);
        }

        // A feed of 0 prints the buffered line with CR alone. Any other value goes through
        // PrintAndFeedAsync.
        if (line.Feed == 0)
        {
            await PrintAndCarriageReturnAsync(cancellationToken);
        }
        else
        {
            await PrintAndFeedAsync(line.Feed, cancellationToken);
        }

        // The cut comes after the line has been printed and fed.
        if (line.Cut != Cut.None)
        {
            await CutAsync(line.Cut, cancellationToken);
        }
    }

    /// <summary>
    /// Registers an NV graphics data(bin file) as a custom image to the printer (GS ( L pL pH cons fn [data])
    /// </summary>
    /// <param name="command">The NV image data to be sent to the printer</param>
    /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
    private async Task RegisterNvImageAsync(byte[] command, CancellationToken cancellationToken)
    {
        // Data that fails validation is skipped with a warning and nothing is sent, so the
        // profile's settings are still applied afterwards.
        if(!NvImageHelpers.ValidateNvBin(command))
        {
            _logger.LogWarning("NV image bin file is invalid");
            return;
        }
        
        _logger.LogInformation("Sending NV image to printer {Name}", Name);
        await _connection.SendAsync(command, cancellationToken);
        // The delay honours the cancellation token, so cancelling here leaves the image sent but
        // without the cut.
        await Task.Delay(TimeSpan.FromSeconds(2), cancellationToken); // Wait for the printer to process the NV image before sending further commands
        await CutAsync(Cut.Full, cancellationToken); // Squirt some paper out so we can see the image
    }

    private async Task SetLineSpacingAsync(CancellationToken cancellationToken)
    {
        if (IsLSeries())
        {
            await _connection.SendAsync(new byte[] { 0x1b, 0x33, 255 }, cancellationToken);
        }
    }
    private async Task SetDefaultLineSpacingAsync(CancellationToken cancellationToken)
    {
        if (IsLSeries())
        {
            await _connection.SendAsync(new byte[] { 0x1b, 0x32 }, cancellationToken);
        }
    }

    private async Task<(bool receivedMore, byte[] data)> ReceiveAdditionalAsync(byte[] existingData,
        CancellationToken cancellationToken)
    {
        // The 250 ms limit applies to each extra read. Cancellation by the caller is also caught
        // here and reported as no more data instead of being thrown.
        using var timeoutToken = new CancellationTokenSource(ReadTimeoutMilliseconds);
        using var mergedToken = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, timeoutToken.Token);
        try
        {
            var moreData = await _connection.ReceiveAsync(mergedToken.Token);
            if (moreData.Length > 0)
            {
                return (true, existingData.Concat(moreData).ToArray());
            }
        }
        catch (OperationCanceledException)
        {
            _logger.LogDebug("Timed out receiving additional bytes.");
        }

        return (false, existingData);
    }

    /// <summary>
    /// Resets the printer.
    /// </summary>
    /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
    private async Task ResetAsync(CancellationToken cancellationToken)
    {
        _logger.LogDebug("Resetting printer {Name}.", _name);
        // https://download4.epson.biz/sec_pubs/pos/reference_en/tu_u220/commands/init.html
        await _connection.SendAsync(new byte[] { 0x1b, 0x40 }, cancellationToken);
        // Forgetting the model disables model-dependent commands until the next identification. A
        // new PrinterState matches the defaults the printer restores on ESC @.
        _model = Model.Unknown;
        // https://download4.epson.biz/sec_pubs/pos/reference_en/tu_u220/characteristics/iniclear.html
        _state = new PrinterState();
    }

    /// <summary>
    /// Sends the given request to the printer and returns whatever information is received back.
    /// </summary>
    /// <param name="request">The request to send.</param>
    /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
    /// <returns>The data received.</returns>
    private async Task<byte[]> SendAndReceiveAsync(byte[] request, CancellationToken cancellationToken)
    {
        await _connection.SendAsync(request, cancellationToken);
        // One ReceiveAsync returns whatever arrived first. Replies that may be split rely on
        // ReceiveAdditionalAsync.
        return await _connection.ReceiveAsync(cancellationToken);
    }

    /// <summary>
    /// Sends the styling instructions and text of the given block to the printer.
    /// </summary>
    /// <param name="block">The text block to send.</param>
    /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
    private async Task SetBlockAsync(TextBlock block, CancellationToken cancellationToken)
    {
        await SetStyle(block, cancellationToken);
        await SetTextAsync(block.Text, cancellationToken);
    }

    /// <summary>
    /// Sends the character size command (GS ! n) for the given character size to the printer, if it is not
    /// already the current character size.
    /// </summary>
    /// <param name="height">The character height to switch to.</param>
    /// <param name="width">The character width to switch to.</param>
    /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
    private async Task SetCharacterSizeAsync(int height, int width, CancellationToken cancellationToken)
    {
        if (_state.Height != height || _state.Width != width)
        {
            // _state records the new size even when the command is not sent, so an unsupported
            // model logs the warning once per change, not once per block.
            if (_model == Model.T88 || IsLSeries())
            {
                byte mode = (byte)(GetHeight(height) | GetWidth(width));
                await _connection.SendAsync(new byte[] { 0x1d, 0x21, mode }, cancellationToken);
            }
            else
            {
                _logger.LogWarning("Character Size is not supported for {Model}.", _model);
            }
            _state.Height = height;
            _state.Width = width;
        }
    }
    
    /// <summary>
    /// Sends the color command (ESC r n) for the given color to the printer, if it is not already the  current color.
    /// </summary>
    /// <param name="color">The color to switch to.</param>
    /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
    private async Task SetColorAsync(int color, CancellationToken cancellationToken)
    {
        if (_state.Color != color)
        {
            if (_model == Model.U220)
            {
                byte arg = GetColor(color);
                await _connection.SendAsync(new byte[] { 0x1b, 0x72, arg }, cancellationToken);
            }
            else
            {
                _logger.LogWarning("Color is not supported for {Model}.", _model);
            }

            // The state is updated for unsupported models too, which keeps later blocks with the
            // same color from logging again.
            _state.Color = color;
        }
    }
    
    /// <summary>
    /// Sends the double-strike command (ESC G n) for the given mode to the printer, if it is not already the
    /// current double-strike mode.
    /// </summary>
    /// <param name="isDoubleStrike">True if the text block is to be double-struck; false otherwise.</param>
    /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
    private async Task SetDoubleStrikeAsync(bool isDoubleStrike, CancellationToken cancellationToken)
    {
        if (_state.IsDoubleStrike != isDoubleStrike)
        {
            byte arg = isDoubleStrike ? (byte)0x01 : (byte)0x00;
            await _connection.SendAsync(new byte[] { 0x1b, 0x47, arg }, cancellationToken);
            _state.IsDoubleStrike = isDoubleStrike;
        }
    }

    /// <summary>
    /// Sends the image command (GS ( L pL pH m fn kc1 kc2 x y) for the given key code.
    /// </summary>
    /// <param name="image">The image supplying the keycode to send.</param>
    /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
    private async Task PrintImageAsync(Image image, CancellationToken cancellationToken)
    {
        await SetJustificationAsync(Alignment.Center, cancellationToken);
        byte pL = 6;
        // pL = 6 covers m, fn, the two key codes and the two scale bytes that follow the header,
        // and the scale is fixed at 1 x 1. The image is always centred, and that justification
        // stays in effect for following lines until a different one is set.
        await _connection.SendAsync(new byte[] { 0x1d, 0x28, 0x4c, pL, 0x00, 48, 69, image.KeyCode1, image.KeyCode2, 1, 1 }, cancellationToken);
    }

    /// <summary>
    /// Print a QR Code at the specified settings (GS ( k pL pH cn 65 n)
    /// </summary>
    /// <param name="qrCode">The QR code to print</param>
    /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
    private async Task PrintQRCodeAsync(QRCode qrCode, CancellationToken cancellationToken)
    {
        await SetJustificationAsync(qrCode.Align, cancellationToken);
        
        // Set the QR Code Version
        byte version = 0x32; // Only version we support at the moment
        // GS (k pL pH cn(=49) 65 n
        await _connection.SendAsync(new byte[] { 0x1d, 0x28, 0x6b, 0x04, 0x00, 0x31, 0x41, version, 0x00 }, cancellationToken);
            
        // Set the size of the qr code
        byte size = qrCode.Size;
        await _connection.SendAsync(new byte[] { 0x1d, 0x28, 0x6b, 0x03, 0x00, 0x31, 0x43, size }, cancellationToken);
        
        // Set the Error Correction Level
        byte ecLevel = qrCode.ErrorCorrectionLevel switch {
            Templates.Elements.ErrorCorrectionLevel.L => 0x30,
            Templates.Elements.ErrorCorrectionLevel.M => 0x31,
            Templates.Elements.ErrorCorrectionLevel.Q => 0x32,
            Templates.Elements.ErrorCorrectionLevel.H => 0x33,
            _ => 0x33, // Level H
        };
        await _connection.SendAsync(new byte[] { 0x1d, 0x28, 0x6b, 0x03, 0x00, 0x31, 0x45, ecLevel }, cancellationToken);
        
        // Write the QRCode to the printer's memory
        byte[] qrDataBytes = System.Text.Encoding.UTF8.GetBytes(qrCode.Data);
        // pL/pH count the three bytes cn, fn and m plus the data. For 20 bytes of UTF-8 data,
        // payloadLength is 23, which is sent as pL 0x17 and pH 0x00.
        int payloadLength = qrDataBytes.Length + 3;
        byte pL = (byte)(payloadLength & 0xFF); // Just the lower byte
        byte pH = (byte)((payloadLength >> 8) & 0xFF); // Just the upper byte
        
        // Fixed header for data store; m parameter = 48 because there is no parity bit in the data stream based on specs
        byte[] storeHeader = { 0x1d, 0x28, 0x6b, pL, pH, 0x31, 0x50, 48 };
        
        // Concatenate header and the data bytes
        byte[] cmdToStore = new byte[storeHeader.Length + qrDataBytes.Length];
        Buffer.BlockCopy(storeHeader, 0, cmdToStore, 0, storeHeader.Length);
        Buffer.BlockCopy(qrDataBytes, 0, cmdToStore, storeHeader.Length, qrDataBytes.Length);
        await _connection.SendAsync(cmdToStore, cancellationToken);
         
         // Print QR Code
        await _connection.SendAsync(new byte[] { 0x1d, 0x28, 0x6b, 0x03, 0x00, 0x31, 0x51, 48 }, cancellationToken);
    }

    /// <summary>
    /// Sends the justification command (ESC a n) for the given text justification to the printer, if it is not
    /// already the current justification.
    /// </summary>
    /// <param name="alignment">The justification to switch to.</param>
    /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
    private async Task SetJustificationAsync(Alignment alignment, CancellationToken cancellationToken)
    {
        if (_state.Alignment != alignment)
        {
            byte arg = GetJustification(alignment);
            await _connection.SendAsync(new byte[] { 0x1b, 0x61, arg }, cancellationToken);
            _state.Alignment = alignment;
        }
    }

    /// <summary>
    /// Sends the print mode command (ESC ! n) for the given type of text to the printer, if it is not already
    /// the current type of text.
    /// </summary>
    /// <param name="font">The font to switch to.</param>
    /// <param name="isBold">True if the type of text is bold; false otherwise.</param>
    /// <param name="height">The character height to switch to.</param>
    /// <param name="width">The character width to switch to.</param>
    /// <param name="underline">The type of underline to switch to.</param>
    /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
    private async Task SetModesAsync(int font, bool isBold, int height, int width, Underline underline,
        CancellationToken cancellationToken)
    {
        if (_state.Font != font || _state.IsBold != isBold || _state.Height != height ||
            _state.Underline != underline || _state.Width != width)
        {
            var mode = GetModes(font, isBold, height, width, underline);
            await _connection.SendAsync(new byte[] { 0x1b, 0x21, mode }, cancellationToken);
            _state.Font = font;
            // ESC ! only doubles, so a larger size is left to SetCharacterSizeAsync.
            _state.Height = height == 1 ? 1 : 2;
            _state.IsBold = isBold;
            // 2 => 1 because while we support (for now) text with a thicker underline (probably because some other
            // printer model does so), we can only support an underline of the same thickness as the text.
            _state.Underline = underline == Underline.Double ? Underline.Single : underline;
            _state.Width = width == 1 ? 1 : 2;
        }
    }

    /// <summary>
    /// Sends the reverse command (GS B n) to the printer, if it is not already the current reverse mode.
    /// </summary>
    /// <param name="isReverse">True if the mode is reverse; false otherwise.</param>
    /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
    private async Task SetReverseAsync(bool isReverse, CancellationToken cancellationToken)
    {
        if (_state.IsReverse != isReverse)
        {
            if (_model == Model.T88 || IsLSeries())
            {
                var arg = isReverse ? (byte)0x01 : (byte)0x00;
                await _connection.SendAsync(new byte[] { 0x1d, 0x42, arg }, cancellationToken);
            }
            else
            {
                _logger.LogWarning("Reverse is not supported for {Model}.", _model);
            }

            _state.IsReverse = isReverse;
        }
    }

    /// <summary>
    /// Sends the smoothing command (GS b n) to the printer, if it is not already the current smoothing mode.
    /// </summary>
    /// <param name="isSmooth">True if the mode is smooth; false otherwise.</param>
    /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
    private async Task SetSmoothingAsync(bool isSmooth, CancellationToken cancellationToken)
    {
        if (_state.IsSmooth != isSmooth)
        {
            if (_model == Model.T88 || IsLSeries())
            {
                var arg = isSmooth ? (byte)0x01 : (byte)0x00;
                await _connection.SendAsync(new byte[] { 0x1d, 0x62, arg }, cancellationToken);
            }
            else
            {
                _logger.LogWarning("Smoothing is not supported for {Model}.", _model);
            }

            _state.IsSmooth = isSmooth;
        }
    }

    /// <summary>
    /// Calls methods to send the styling instructions for the given text block to the printer.
    /// </summary>
    /// <param name="block">The text block to send.</param>
    /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
    private async Task SetStyle(TextBlock block, CancellationToken cancellationToken)
    {
        await SetColorAsync(block.Color, cancellationToken);
        await SetDoubleStrikeAsync(block.DoubleStrike, cancellationToken);
        await SetReverseAsync(block.Reverse, cancellationToken);
        await SetSmoothingAsync(block.Smooth, cancellationToken);
        // The print mode is sent before the underline and size commands. ESC ! also affects
        // underline and size, and the commands after it set those exactly.
        await SetModesAsync(block.Font, block.Bold, block.Height, block.Width, block.Underline, cancellationToken);
        await SetUnderlineAsync(block.Underline, cancellationToken);
        await SetCharacterSizeAsync(block.Height, block.Width, cancellationToken);
    }

    /// <summary>
    /// Sends the given string to the printer.
    /// </summary>
    /// <param name="text">The string to send.</param>
    /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
    private async Task SetTextAsync(string text, CancellationToken cancellationToken)
    {
        // Text is encoded as ASCII, so characters outside ASCII are sent as '?'.
        byte[] data = System.Text.Encoding.ASCII.GetBytes(text);
        await _connection.SendAsync(data, cancellationToken);
    }

    /// <summary>
    /// Sends the underline command (ESC - n) for the given type of underline to the printer, if it is not already
    /// the current type of underline.
    /// </summary>
    /// <param name="underline">The type of underline to switch to.</param>
    /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
    private async Task SetUnderlineAsync(Underline underline, CancellationToken cancellationToken)
    {
        if (_state.Underline != underline)
        {
            var arg = GetUnderline(underline);
            await _connection.SendAsync(new byte[] { 0x1b, 0x2D, arg }, cancellationToken);
            _state.Underline = underline;
        }
    }

    private static string ToString(byte[] data)
    {
        // Bytes are written as decimal values, for example "95, 0".
        return string.Join(", ", data);
    }
}
