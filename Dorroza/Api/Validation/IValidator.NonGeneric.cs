/*
 * Non-generic validator contract: takes any request object and returns a string result.
 */
namespace Dorroza.Api.Validation
{
	public interface IValidator
	{
		public string Validate(object request);
	}
}
