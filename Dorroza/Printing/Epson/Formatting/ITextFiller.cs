namespace Dorroza.Printing.Epson.Formatting
{
    internal interface ITextFiller
    {
        void Fill();
    }
}
