/*
 * Wraps a PhoneNumbers library number and passes formatting and validation to the shared
 * PhoneNumberUtil instance.
 */
using PhoneNumbers;

namespace Dorroza.PhoneNumber;

public class PhoneNumber(PhoneNumbers.PhoneNumber phoneNumber) : IPhoneNumber
{
   private readonly PhoneNumbers.PhoneNumber _phoneNumber = phoneNumber;

   /// <summary>
   /// Gives null, not an empty string, when the parsed number has no extension.
   /// </summary>
   public string? Extension =>
      _phoneNumber.HasExtension ?
         _phoneNumber.Extension :
         null;

   public bool IsValidNumber() => PhoneNumberUtil.GetInstance().IsValidNumber(_phoneNumber);

   public string ToString(PhoneNumberFormat format) => PhoneNumberUtil.GetInstance().Format(_phoneNumber, format);
}
