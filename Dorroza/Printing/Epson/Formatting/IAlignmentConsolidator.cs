namespace Dorroza.Printing.Epson.Formatting
{
    internal interface IAlignmentConsolidator
    {
        void Consolidate();
    }
}
