/*
 * Indexes each registered scan processor by the QR code function it handles, so scan handling can
 * fetch the one for a given function.
 */
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Shell.Handlers.Scanning.Processing;
internal sealed class ScanProcessorRegistry : IScanProcessorRegistry
{
    private readonly Dictionary<QRCodeFunction, IScanProcessor> _providerCache = [];

    public ScanProcessorRegistry(IEnumerable<IScanProcessor> processors)
    {
        foreach (var processor in processors)
        {
            // Dictionary.Add throws ArgumentException when two processors claim the same function,
            // which fails construction.
            _providerCache.Add(processor.Function, processor);
        }
    }

    public IScanProcessor GetProcessor(QRCodeFunction function)
    {
        if (_providerCache.TryGetValue(function, out var handler))
        {
            return handler;
        }

        // An unknown function throws instead of returning null.
        throw new KeyNotFoundException($"No scan processor found for function {function}");
    }
}
