/*
 * Autofac module that registers nothing; loading it sets the global Json.NET default settings.
 */
using Autofac;
using Newtonsoft.Json;

namespace dralaVia.Mobile.Core.Modules
{
	public class JsonConfigurationModule : Module
	{
		protected override void Load(ContainerBuilder builder)
		{
			base.Load(builder);

		    // Omits null properties and properties holding their type's default value, such as 0
		    // or false, whenever these defaults apply.
		    JsonConvert.DefaultSettings = () =>
		    {
		        return new JsonSerializerSettings
		        {
		            NullValueHandling = NullValueHandling.Ignore,
		            DefaultValueHandling = DefaultValueHandling.Ignore
		        };
                
            };
		}
	}
}
