/*
 * Creates DocumentGenerator instances that share the injected replacer factory, settings service
 * and QR data generator, while each generator gets the template, order, items, printer, station
 * and print count for one print.
 */
using Dorroza.Printing.Templates.Elements;
using Dorroza.Settings;

namespace Dorroza.Printing.Documents.Generation;

internal class DocumentGeneratorFactory : IDocumentGeneratorFactory
{
    private readonly IParameterReplacerFactory _parameterReplacerFactory;
    private readonly ISettingsService _settingsService;
    private readonly IQrCodeDataGenerator _qrCodeDataGenerator;

    public DocumentGeneratorFactory(IParameterReplacerFactory parameterReplacerFactory, ISettingsService settingsService, IQrCodeDataGenerator qrCodeDataGenerator)
    {
        _parameterReplacerFactory = parameterReplacerFactory;
        _settingsService = settingsService;
        _qrCodeDataGenerator = qrCodeDataGenerator;
    }

    public IDocumentGenerator CreateGenerator(Body template, PrintOrder order, IReadOnlyList<PrintItem> items, int printer, int station, int printCount)
    {
        // A new Styler per generator keeps the style scopes of one document separate from those of
        // another.
        Styler styler = new();
        return new DocumentGenerator(template, order, items, printer, station, styler, _parameterReplacerFactory, _settingsService, printCount, _qrCodeDataGenerator);
    }
}
