namespace Dorroza.Printing.Epson.Formatting
{
    internal class WidthCalculatorFactory : IWidthCalculatorFactory
    {
        public IWidthCalculator CreateCalculator(Model model)
        {
            return new WidthCalculator(model);
        }
    }
}
