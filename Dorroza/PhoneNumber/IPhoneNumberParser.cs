namespace Dorroza.PhoneNumber;

public interface IPhoneNumberParser
{
   /// <returns>string.Empty if the value is null; the value unchanged if it can't be parsed</returns>
   string Format(string? value);
   /// <summary>
   /// phoneNumber is nullable, so check the return value before using it.
   /// </summary>
   bool TryParseNumber(string number, out IPhoneNumber? phoneNumber);
}
