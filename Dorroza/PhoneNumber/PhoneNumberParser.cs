using System.Linq;
using PhoneNumbers;

namespace Dorroza.PhoneNumber;

public class PhoneNumberParser : IPhoneNumberParser
{
   public string Format(string? value)
   {
      if (value is null)
      {
         return string.Empty;
      }

      //  try to see if it a valid number
      if (TryParseNumber(value, out var number))
      {
         //  The national format already carries the extension ("ext. 45")
         return number!.ToString(PhoneNumberFormat.NATIONAL);
      }

      //   This might return a number like 888
      return value;
   }

   public bool TryParseNumber(string number, out IPhoneNumber? phoneNumber)
   {
      var phoneUtil = PhoneNumberUtil.GetInstance();
      PhoneNumbers.PhoneNumber? phone;
      try
      {
         //  Default to US
         if (number.StartsWith('+'))
         {
            phone = phoneUtil.ParseAndKeepRawInput(number, null);
         }
         else
         {
            phone = phoneUtil.ParseAndKeepRawInput(number, "US");
         }

      }
      catch (NumberParseException)
      {
         phoneNumber = null;
         return false;
      }

      if (!phone.HasExtension)
      {
         //  NOTE: Letters are permitted in the middle of valid numbers
         //  https://www.ibm.com/docs/en/SSIWRB_18.0.0/com.ibm.im_common.doc/im_common/r_admn_phon_numb_cnvr.html
         //  It's ok to have them at the end of numbers now since they're likely extensions "ext"
         //  https://stackoverflow.com/questions/10746208/what-is-the-correct-format-when-writing-phone-numbers-with-an-extension
         if (number.Any(char.IsLetter))
         {
            phoneNumber = null;
            return false;
         }
      }

      phoneNumber = new Dorroza.PhoneNumber.PhoneNumber(phone);
      return true;
   }
}
