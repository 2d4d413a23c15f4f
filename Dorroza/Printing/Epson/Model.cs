namespace Dorroza.Printing.Epson
{
    internal enum Model
    {
        Unknown = 0,
        L100,
        L90,
        T88,
        U220,
    }
}
