// Stand-in for the SimpleJSON plug-in's JSONNode (JSON parser): a node of a Newtonsoft.Json tree.
// A missing key gives a node whose string value is null.
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
	public class JSONNode
	{
		readonly JToken token;

		internal JSONNode(JToken token)
		{
			this.token = token;
		}

		public JSONNode this[string aKey]
		{
			get { return new JSONNode(token is JObject ? token[aKey] : null); }
		}

		public static explicit operator string(JSONNode node)
		{
			return (string)node.token;
		}
	}
}
