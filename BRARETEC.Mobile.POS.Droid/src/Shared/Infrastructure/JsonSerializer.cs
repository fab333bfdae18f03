/*
 * Turns request bodies into JSON text for RestSharp using a Newtonsoft.Json serializer, either one
 * configured here or one passed in. Each Serialize call writes into a new string writer with
 * indented output and double quotes, and returns the finished text.
 */
using RestSharp.Serializers;

namespace BRARETEC.Mobile.POS.Shared.Infrastructure
{
	using Newtonsoft.Json;
	using System.IO;

	public class JsonSerializer : ISerializer
	{
		private readonly Newtonsoft.Json.JsonSerializer _serializer;
		public JsonSerializer()
		{
			ContentType = "application/json";
			// Unknown members are ignored, and members holding null or their default value are
			// still written, so a property set to null or 0 appears in the JSON.
			_serializer = new Newtonsoft.Json.JsonSerializer()
			{
				MissingMemberHandling = MissingMemberHandling.Ignore,
				NullValueHandling = NullValueHandling.Include,
				DefaultValueHandling = DefaultValueHandling.Include
			};

		}
		public JsonSerializer(Newtonsoft.Json.JsonSerializer serializer)
		{
			ContentType = "application/json";
			_serializer = serializer;
		}
		public string Serialize(object obj)
		{
			using (var stringWriter = new StringWriter())
			{
				using (var jsonTextWriter = new JsonTextWriter(stringWriter))
				{
					jsonTextWriter.Formatting = Formatting.Indented;
					jsonTextWriter.QuoteChar = '"';
					_serializer.Serialize(jsonTextWriter, obj);

					var result = stringWriter.ToString();
					return result;
				}
			}
		}

		public string DateFormat { get; set; }
		public string RootElement { get; set; }
		public string Namespace { get; set; }
		public string ContentType { get; set; }
	}
}
