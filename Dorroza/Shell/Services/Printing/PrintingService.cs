/*
 * Turns print jobs built by scripts into output on a local receipt printer. The constructor loads
 * each printer plugin into _printerDrivers keyed by plugin id. It then builds one IReceiptPrinter
 * for each configured printer whose plugin was found, storing it in _localPrinters keyed by
 * printer id. PrintOrderAsync and PrintChitsAsync each reset the script host, hand it a new
 * PrintJob under the name "PrintJob" and run the configured script. They then pass the filled job
 * to RenderPrintJob, which maps commands onto printer calls, and to ShowJobOnScreen, which writes
 * an HTML preview file and opens it.
 */
using System.Diagnostics;
using System.Text;
using Dorroza.Components.Device;
using Dorroza.Plugins.CashDrawer;
using Dorroza.Plugins.Printing;
using Dorroza.Shell.Scripting;
using Dorroza.Shell.Services.Settings;

namespace Dorroza.Shell.Services.Printing;

public class PrintingService : IPrintingService
{
    /// <summary>
    /// Plugin id to its factory; a value is null when a plugin yields an empty factory list.
    /// </summary>
    private readonly Dictionary<Guid, IPrinterFactory> _printerDrivers = new();
    /// <summary>
    /// Printer id to its initialized printer; only the constructor adds entries.
    /// </summary>
    private readonly Dictionary<Guid, IReceiptPrinter> _localPrinters = new();
    private IMessageDialogService _messageDialogService;
    private IScriptHost _scriptHost;
    private ISettingsService _settingsService;

    public PrintingService(ISettingsService settingsService, IMessageDialogService messageDialogService, IScriptHost scriptHost)
    {
        _messageDialogService = messageDialogService;
        _scriptHost = scriptHost;
        _settingsService = settingsService;

        // First, load the plugin assemblies installed, to make sure we have
        // drivers for each printer. If we can't find a matching plugin for
        // a printer, then we display a message to the user
        foreach (var plugin in _settingsService.GetPlugins().Where(i => i.Type == TemporarySettings.PluginType.Printer))
        {
            var assembly = HardwareServiceHelper<IPrinterFactory>.LoadPlugin(plugin.AssemblyPath);
            var factories = HardwareServiceHelper<IPrinterFactory>.CreateFactory(assembly);

            // A null factory list skips the plugin, while an empty list stores a null driver. Add
            // throws if two plugins share an id.
            if (factories != null)
                _printerDrivers.Add(plugin.Id, factories.FirstOrDefault());
        }

        // Now we can go through and set up the local printers. We're essentially
        // taking all the printers that were sent down by the site engine and
        // creating local printer objects out of them. They don't necessarily have
        // to be all supported - we can just forget about the ones that we don't
        // support, as they're probably not relevant to the current station
        foreach (var printer in _settingsService.GetPrinters())
        {
            // TryGetValue leaves printerDriver null both for an unknown plugin id and for a stored
            // null driver, so both cases reach the error below.
            _printerDrivers.TryGetValue(printer.PrinterPluginId, out var printerDriver);

            if (printerDriver == null)
            {
                // We didn't find a matching plugin for this printer, so we'll
                // note the error, and move on
                _messageDialogService.PromptErrorAsync(string.Format(Dorroza.Shell.Resources.PrintingService.UnableToFindPluginForPrinter, printer.Name));
                continue;
            }

            // We create settings by copying data from the control
            var settings = new PrinterSettings
            {
                DataBits = 8,
                BaudRate = printer.BaudRate,
                ComPort = (int)printer.ComPort,
                Handshake = printer.Handshake,
                InterfaceType = printer.InterfaceType,
                Location = printer.Address,
                Parity = printer.Parity
            };

            // Each printer is requested under the same model string. What differs per printer is
            // the settings above, such as interface, port and address; DataBits is 8 for all of
            // them.
            var localPrinter = printerDriver.GetPrinter("Epson TM-T88", settings);
            if (localPrinter == null)
            {
                _messageDialogService.PromptErrorAsync(Resources.PrintingService.ErrorInitializingPrinter + " " + printer.Name);
                // This skips only this printer, as a missing plugin does, and later printers are
                // still set up.
                continue;
            }
            else
            {
                // Initialize runs before the printer is stored, so _localPrinters holds only
                // initialized printers. Add throws on a repeated printer id.
                localPrinter.Initialize(settings);
                _localPrinters.Add(printer.Id, localPrinter);
            }
        }
    }

    public ICashDrawer GetCashDrawer(Guid id)
    {
        // The receipt printer doubles as the cash drawer, so id is a printer id. An unknown id
        // throws KeyNotFoundException.
        return _localPrinters[id];
    }

    /// <summary>
    /// Renders a print job onto the built-in printer specified.
    /// </summary>
    /// <param name="job">The print job to be rendered.</param>
    private void RenderPrintJob(PrintJob job)
    {
        //Fix this for now, only one printer = the first one
        var localPrinter = _localPrinters.FirstOrDefault().Value;

        // With no local printers, FirstOrDefault gives a default pair whose Value is null, so
        // nothing is rendered.
        if (localPrinter == null)
            return;

        // Commands are sent in list order, so style changes reach the printer before the lines
        // that follow them. Types with no case here, such as CenterRightLine or LeftCenterLine,
        // send nothing.
        foreach (PrintJobCommand jobItem in job.Commands)
        {
            switch (jobItem.GetPrintJobItemType())
            {
                case PrintJobCommandType.BarCode:
                    localPrinter.PrintBarcode(((BarCode)jobItem).Data, Dorroza.Plugins.Printing.BarcodeSymbology.Undefined);
                    break;

                case PrintJobCommandType.Bold:
                    localPrinter.Bold = ((SetBold)jobItem).Enabled;
                    break;

                case PrintJobCommandType.Center:
                    localPrinter.Justification = PrinterJustification.Center;
                    break;

                case PrintJobCommandType.CenteredLine:
                    localPrinter.PrintCenteredLine(((CenteredLine)jobItem).Text);
                    break;

                case PrintJobCommandType.Cut:
                    localPrinter.Cut();
                    break;

                case PrintJobCommandType.DoubleHeight:
                    localPrinter.DoubleHeight = ((SetDoubleHeight)jobItem).Enabled;
                    break;

                case PrintJobCommandType.DoubleWidth:
                    localPrinter.DoubleWidth = ((SetDoubleWidth)jobItem).Enabled;
                    break;

                case PrintJobCommandType.FilledLine:
                    // FilledLine keeps its fill character as the first character of Text.
                    localPrinter.PrintFilledLine(((FilledLine)jobItem).Text[0]);
                    break;

                case PrintJobCommandType.Image:
                    localPrinter.PrintImage(((Image)jobItem).ImageNumber);
                    break;

                case PrintJobCommandType.Justify:
                    // Values other than the four listed leave the printer's justification
                    // unchanged.
                    switch (((Justify)jobItem).Justification)
                    {
                        case JustificationType.None:
                            localPrinter.Justification = PrinterJustification.None;
                            break;

                        case JustificationType.Left:
                            localPrinter.Justification = PrinterJustification.Left;
                            break;

                        case JustificationType.Center:
                            localPrinter.Justification = PrinterJustification.Center;
                            break;

                        case JustificationType.Right:
                            localPrinter.Justification = PrinterJustification.Right;
                            break;

                        default:
                            break;
                    }

                    break;

                case PrintJobCommandType.LeftAndRightLine:
                    LeftRightLine leftRightLine = jobItem as LeftRightLine;
                    localPrinter.PrintLeftRight(leftRightLine.Left, leftRightLine.Right);
                    break;

                case PrintJobCommandType.LeftCenterRightLine:
                    LeftCenterRightLine leftCenterRightLine = jobItem as LeftCenterRightLine;
                    localPrinter.PrintLeftCenterRight(leftCenterRightLine.Left, leftCenterRightLine.Center, leftCenterRightLine.Right);
                    break;

                case PrintJobCommandType.FontB:
                    localPrinter.FontB = ((SetFontB)jobItem).Enabled;
                    break;

                case PrintJobCommandType.LeftLine:
                    localPrinter.PrintLine(((LeftLine)jobItem).Text);
                    break;

                case PrintJobCommandType.LineFeed:
                    // Count goes to the printer as it is, whereas the preview below shows one
                    // break whatever Count is.
                    localPrinter.PrintLineFeed(((LineFeed)jobItem).Count);
                    break;

                case PrintJobCommandType.QRCode:
                    localPrinter.PrintQRCode(((QRCode)jobItem).Data);
                    break;

                case PrintJobCommandType.Red:
                    localPrinter.Red = ((SetRed)jobItem).Enabled;
                    break;

                case PrintJobCommandType.Reverse:
                    localPrinter.Reverse = ((SetReverse)jobItem).Enabled;
                    break;

                case PrintJobCommandType.RightLine:
                    localPrinter.PrintRight(((RightLine)jobItem).Text);
                    break;

                case PrintJobCommandType.Text:
                    // Text commands print as a plain line, through the same call as LeftLine.
                    localPrinter.PrintLine(((Text)jobItem).Text);
                    break;
            }
        }
    }

    public async Task<bool> PrintOrderAsync(Ordering.State.IParty party, Ordering.State.IOrder order)
    {
        PrintJob printJob = new PrintJob();

        // The engine is reset before the job is bound, and the script reaches this call's job
        // through the global name "PrintJob".
        _scriptHost.ResetEngine();
        _scriptHost.SetValue("PrintJob", printJob);

        var result = await _scriptHost.ExecuteScriptAsync(_settingsService.GetPrintingSettings().PrintOrderScript);

        // The job is rendered and previewed whatever the script returned; the script's result is
        // only passed back to the caller.
        RenderPrintJob(printJob);

        //For debug purposes, display text to screen for now
        ShowJobOnScreen(printJob);

        return result;
    }

    public async Task<bool> PrintChitsAsync(Ordering.State.IParty party, Ordering.State.IOrder order)
    {

        // Follows the same sequence as PrintOrderAsync, but runs the chits script from the
        // printing settings.
        PrintJob printJob = new PrintJob();

        _scriptHost.ResetEngine();

        
        _scriptHost.SetValue("PrintJob", printJob);

        var result = await _scriptHost.ExecuteScriptAsync(_settingsService.GetPrintingSettings().PrintChitsScript);
            
        RenderPrintJob(printJob);
        //For debug purposes, display text to screen for now
        ShowJobOnScreen(printJob);

        return result;


    }

    public void ShowJobOnScreen(PrintJob job)
    {
        // Created in this call, so the lookup below never finds the name and every file ends in
        // "-0.htm"; the ticks in the name are what keep names apart.
        var HtmDictionary = new Dictionary<string, int>();
        try
        {
            // A job with no commands writes no file and opens nothing.
            if (job?.Commands.Count < 1)
                return;

            StringBuilder s = new StringBuilder();
            bool red = false;
            bool fontb = false;
            s.AppendLine("<style>pre {font-family:Consolas; font-size:14px; margin:1 20 0 20;}</style>");
            s.AppendLine("<style>preB {font-family:Consolas; font-size:10px; margin:1 20 0 20;}</style>");
            s.AppendLine("<div style='border-width:2px; border-style:solid; border-color:#999;\n                    display:inline-block; margin:25; box-shadow:5px 5px 25px #aaa;'>");
            foreach (PrintJobCommand jobItem in job.Commands)
            {
                // The line width follows the font in effect at each command: 56 characters once a
                // FontB command has enabled font B, 40 otherwise.
                int width = fontb ? 56 : 40;
                switch (jobItem.GetPrintJobItemType())
                {
                    case PrintJobCommandType.LineFeed:
                        s.AppendLine("<br/>");
                        break;

                    case PrintJobCommandType.Bold:
                        s.Append(((SetBold)jobItem).Enabled ? "<b>" : "</b>");
                        break;

                    case PrintJobCommandType.FontB:
                        fontb = ((SetFontB)jobItem).Enabled;
                        break;

                    case PrintJobCommandType.Red:
                        red = ((SetRed)jobItem).Enabled;
                        break;

                    case PrintJobCommandType.Cut:
                        // At width 40 this gives (40 - 6) / 2 = 17 dashes on each side of " Cut ",
                        // 39 characters in all. At width 56 it gives 25 on each side, 55 in all.
                        int dashesPerSide = (width - 6) / 2;
                        s.Append("<pre style=\"display:inline\">");
                        s.Append('-', dashesPerSide);
                        s.Append(" Cut ");
                        s.Append('-', dashesPerSide);
                        s.Append("</pre>");
                        break;

                    case PrintJobCommandType.CenterRightLine:
                    case PrintJobCommandType.CenteredLine:
                    case PrintJobCommandType.FilledLine:
                    case PrintJobCommandType.LeftAndRightLine:
                    case PrintJobCommandType.LeftCenterLine:
                    case PrintJobCommandType.LeftCenterRightLine:
                    case PrintJobCommandType.LeftLine:
                    case PrintJobCommandType.RightLine:
                    case PrintJobCommandType.Text:
                        // Uses the same text form the command gives elsewhere. Newlines are
                        // stripped because each line sits in its own element, and commands whose
                        // text form is empty show as empty elements.
                        string line = jobItem.GetPrinterString(width);
                        if (line != null)
                        {
                            line = line.Replace("\n", "");
                        }
                        // Font B lines go in preB elements followed by an explicit <br/>, while
                        // pre lines get none.
                        if (fontb)
                        {
                            if (red)
                            {
                                s.Append($"<preB style={"\"color:red\""}>{line}</preB><br/>");
                            }
                            else
                            {
                                s.Append($"<preB>{line}</preB><br/>");
                            }

                        }
                        else
                        {
                            if (red)
                            {
                                s.Append($"<pre style={"\"color:red\""}>{line}</pre>");
                            }
                            else
                            {
                                s.Append($"<pre>{line}</pre>");
                            }

                        }
                        break;
                }


            }
            DateTimeOffset now = DateTimeOffset.Now;
            // The name joins the local date in yyyy-MM-dd with the ticks elapsed since local
            // midnight, written straight after the date with no separator.
            string fileName = $"PrintJob-{now:yyyy-MM-dd}{(now - now.Date).Ticks}";
            lock (HtmDictionary)
            {
                if (HtmDictionary.ContainsKey(fileName))
                {
                    int d = HtmDictionary[fileName];
                    HtmDictionary[fileName]++;
                    fileName = $"{fileName}-{d + 1}.htm";
                }
                else
                {
                    HtmDictionary.Add(fileName, 0);
                    fileName = fileName + "-0.htm";
                }
            }

            // The name is relative, so the file lands in the process's current directory. With
            // shell execute, the handler registered for .htm then opens it.
            System.IO.File.WriteAllText(fileName, s.ToString());
            Process process = new Process();
            process.StartInfo = new ProcessStartInfo(fileName)
            {
                UseShellExecute = true
            };

            // Any exception while building, writing or opening the preview is caught and dropped.
            // The print methods have already rendered the job by the time this runs.
            process.Start();
        }
        catch (Exception ex)
        {
        }

    }
}
