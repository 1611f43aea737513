// Stand-in for SimpleJSON: the JSON node tree (object, array, value, missing key) the SIS profile is stored in.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
	/// <summary>
	/// Writing through a missing key, as in node["a"]["b"] = x when "a" is absent, is dropped here:
	/// the lookup yields a JSONMissing whose setter does nothing. SimpleJSON's lazy creator would
	/// instead add "a" to its parent on that write.
	/// </summary>
	public abstract class JSONNode
	{
		// Containers override these; on a value or a missing node a lookup finds nothing and a write does nothing.
		public virtual JSONNode this[string key] { get { return new JSONMissing(); } set { } }
		public virtual void Add(string key, JSONNode item) { }
		public void Add(JSONNode item) { Add(null, item); }
		public virtual JSONNode Remove(string key) { return null; }

		public virtual string Value { get { return ""; } set { } }

		public virtual int AsInt
		{
			get
			{
				int i;
				if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
					return i;
				double d;
				if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
					return (int)d;
				return 0;
			}
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		public virtual float AsFloat
		{
			get
			{
				float f;
				return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
			}
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		public virtual bool AsBool
		{
			get
			{
				bool b;
				if (bool.TryParse(Value, out b))
					return b;
				return AsFloat != 0f;
			}
			set { Value = value ? "true" : "false"; }
		}

		public static implicit operator string(JSONNode d)
		{
			if (d is null || d is JSONMissing)
				return null;
			return d.Value;
		}

		public static implicit operator JSONNode(string s)
		{
			return new JSONData(s);
		}

		// A missing key reads as null, so `GetPlayerData("x") == null` holds for a key never set.
		public static bool operator ==(JSONNode a, object b)
		{
			if (b is null)
				return a is null || a is JSONMissing;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == obj;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static JSONNode Parse(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				return FromElement(doc.RootElement);
			}
		}

		static JSONNode FromElement(JsonElement e)
		{
			switch (e.ValueKind)
			{
			case JsonValueKind.Object:
				JSONClass obj = new JSONClass();
				foreach (JsonProperty p in e.EnumerateObject())
					obj.Add(p.Name, FromElement(p.Value));
				return obj;
			case JsonValueKind.Array:
				JSONArray arr = new JSONArray();
				foreach (JsonElement item in e.EnumerateArray())
					arr.Add(FromElement(item));
				return arr;
			case JsonValueKind.String:
				return new JSONData(e.GetString());
			case JsonValueKind.Number:
				return JSONData.Number(e.GetRawText());
			case JsonValueKind.True:
				return new JSONData(true);
			case JsonValueKind.False:
				return new JSONData(false);
			default:
				return new JSONMissing();
			}
		}

		internal static string Quote(string s)
		{
			StringBuilder sb = new StringBuilder("\"");
			foreach (char c in s)
			{
				switch (c)
				{
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				default:
					if (c < ' ')
						sb.Append("\\u").Append(((int)c).ToString("x4"));
					else
						sb.Append(c);
					break;
				}
			}
			return sb.Append('"').ToString();
		}
	}

	public class JSONClass : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
	{
		Dictionary<string, JSONNode> dict = new Dictionary<string, JSONNode>();

		public override JSONNode this[string key]
		{
			get
			{
				JSONNode node;
				return dict.TryGetValue(key, out node) ? node : new JSONMissing();
			}
			set { dict[key] = value; }
		}

		// Without a key the item goes under a fresh unique one.
		public override void Add(string key, JSONNode item)
		{
			if (string.IsNullOrEmpty(key))
				key = System.Guid.NewGuid().ToString();
			dict[key] = item;
		}

		public override JSONNode Remove(string key)
		{
			JSONNode node;
			if (!dict.TryGetValue(key, out node))
				return null;
			dict.Remove(key);
			return node;
		}

		public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
		{
			return dict.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("{");
			bool first = true;
			foreach (KeyValuePair<string, JSONNode> kvp in dict)
			{
				if (!first)
					sb.Append(',');
				first = false;
				sb.Append(Quote(kvp.Key)).Append(':').Append(kvp.Value is null ? "null" : kvp.Value.ToString());
			}
			return sb.Append('}').ToString();
		}
	}

	public class JSONArray : JSONNode, IEnumerable<JSONNode>
	{
		List<JSONNode> list = new List<JSONNode>();

		public override void Add(string key, JSONNode item)
		{
			list.Add(item);
		}

		public IEnumerator<JSONNode> GetEnumerator()
		{
			return list.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("[");
			for (int i = 0; i < list.Count; i++)
			{
				if (i > 0)
					sb.Append(',');
				sb.Append(list[i] is null ? "null" : list[i].ToString());
			}
			return sb.Append(']').ToString();
		}
	}

	public class JSONData : JSONNode
	{
		enum Kind { String, Number, Bool }

		string data;
		Kind kind;

		public JSONData(string value) { data = value; kind = Kind.String; }
		public JSONData(int value) { AsInt = value; }
		public JSONData(float value) { AsFloat = value; }
		public JSONData(bool value) { AsBool = value; }

		internal static JSONData Number(string text)
		{
			JSONData d = new JSONData(text);
			d.kind = Kind.Number;
			return d;
		}

		public override string Value
		{
			get { return data; }
			set { data = value; kind = Kind.String; }
		}

		public override int AsInt
		{
			get { return base.AsInt; }
			set { data = value.ToString(CultureInfo.InvariantCulture); kind = Kind.Number; }
		}

		public override float AsFloat
		{
			get { return base.AsFloat; }
			set
			{
				data = value.ToString(CultureInfo.InvariantCulture);
				// NaN and infinities are no JSON numbers, so they are kept as text.
				kind = float.IsFinite(value) ? Kind.Number : Kind.String;
			}
		}

		public override bool AsBool
		{
			get { return base.AsBool; }
			set { data = value ? "true" : "false"; kind = Kind.Bool; }
		}

		public override string ToString()
		{
			if (data == null)
				return "null";
			return kind == Kind.String ? Quote(data) : data;
		}
	}

	// What a lookup of a missing key or index returns: reads as null, "", 0 and false.
	class JSONMissing : JSONNode
	{
		public override string ToString()
		{
			return "null";
		}
	}
}
