/*
 * Lets RestSharp turn JSON response bodies into objects with Newtonsoft.Json; ServiceCaller
 * registers it for three JSON content types.
 */
using RestSharp.Deserializers;
using RestSharp;

namespace BRARETEC.Mobile.POS.Shared.Infrastructure
{
	class JsonDeserializer : IDeserializer 
	{

		#region IDeserializer implementation

		public string DateFormat { get; set; }
		public string Namespace { get; set; }
		public string RootElement { get; set; }

		public T Deserialize<T>(IRestResponse response)
		{
			try
			{
				return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(response.Content);
			}
			catch
			{
				return default(T);
			}

		}
		#endregion
	}
}
