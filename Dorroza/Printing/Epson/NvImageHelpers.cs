namespace Dorroza.Printing.Epson
{
    /// <summary>
    /// Checks that stored logo bytes begin with one of two recognised command headers before they
    /// are sent.
    /// </summary>
    internal static class NvImageHelpers
    {
        public static bool ValidateNvBin(byte[] bytes)
        {
            if (bytes == null)
            {
                return false;
            }

            // NV bin should have at least 12 bytes
            if (bytes.Length < 12)
            {
                return false;
            }

            // Check the NV bin header
            bool hasValidHeader = bytes.Length >= 7 &&
                bytes[0] == 0x1D &&
                bytes[1] == 0x38 &&
                bytes[2] == 0x4C;

            // Check the logo header
            bool hasLogoHeader = bytes.Length >= 5 &&
                bytes[0] == 0x1D &&
                bytes[1] == 0x28 &&
                bytes[2] == 0x4C;

            // Either header is enough; only the first three bytes are compared, the rest of the
            // payload is not inspected.
            if (!hasValidHeader && !hasLogoHeader)
            {
                return false;
            }

            return true;
        }
    }
}
