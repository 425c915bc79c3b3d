// Stand-in for the SimpleJSON plug-in (JSON parser): JSON.Parse reads the text with Newtonsoft.Json.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return new JSONNode(JToken.ReadFrom(new JsonTextReader(new StringReader(aJSON)) { DateParseHandling = DateParseHandling.None }));
		}
	}
}
