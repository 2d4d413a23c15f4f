/*
 * Typed validator that also serves the non-generic contract by casting the object request to T.
 */
namespace Dorroza.Api.Validation
{
	public interface IValidator<T> : IValidator
	{
		public string Validate(T request);
		/// <summary>
		/// A non-null request that is not a T throws InvalidCastException here.
		/// </summary>
		string IValidator.Validate(object request)
			=> Validate((T) request);
	}
}
