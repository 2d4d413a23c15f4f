namespace Dorroza.Printing.Epson.Formatting
{
    internal interface IWidthCalculatorFactory
    {
        IWidthCalculator CreateCalculator(Model model);
    }
}
