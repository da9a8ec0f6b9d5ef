/*
 * Check tests a string value, and Message and ValidationIsRequired are settable properties
 * alongside it.
 */
namespace dralaVia.Mobile.Interfaces
{
	public interface IValidator
	{
		string Message { get; set; }
		bool ValidationIsRequired { get; set; }

		bool Check(string value);
	}
}
