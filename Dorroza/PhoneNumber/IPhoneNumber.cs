/*
 * Read-only view of a parsed phone number: extension, formatted text and validity.
 */
using PhoneNumbers;

namespace Dorroza.PhoneNumber;

public interface IPhoneNumber
{
   string? Extension { get; }
   string ToString(PhoneNumberFormat format);
   bool IsValidNumber();
}
