namespace dralaVia.Mobile.Helpers
{
	public static class ConverterHelper
	{
		/// <summary>
		/// Valid when value is an int or enum and parameter is an int or enum value.
		/// </summary>
		public static bool AreFlagConverterParamsValid(object value, object parameter)
		{
			var typedParameter = parameter as int?;

			if (value != null && (value is int || value.GetType().IsEnum))
			{
				// parameter may be null here: a null parameter fails the int cast and is rejected
				// before GetType.
				return typedParameter.HasValue || (parameter != null && parameter.GetType().IsEnum);
			}

			return false;
		}
	}
}
