// Stands in for the SimpleJSON library, which is not served here: a small working JSON tree with
// only the members that src/ calls, written from those callers. System.Text.Json does the parsing.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
	public abstract class JSONNode
	{
		public virtual int Count { get { return 0; } }

		/// <summary>
		/// A missing index or key reads as null.
		/// </summary>
		public virtual JSONNode this[int nIndex] { get { return null; } }
		public virtual JSONNode this[string szKey] { get { return null; } }

		public static implicit operator string(JSONNode node)
		{
			return node == null ? null : node.Value;
		}

		protected virtual string Value { get { return ToString(); } }

		/// <summary>
		/// Gives null for text that is not JSON.
		/// </summary>
		public static JSONNode Parse(string szText)
		{
			try
			{
				using (JsonDocument document = JsonDocument.Parse(szText ?? string.Empty))
				{
					return FromElement(document.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static JSONNode FromElement(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Array:
					JSONArray array = new JSONArray();
					foreach (JsonElement item in element.EnumerateArray())
					{
						array.Add(FromElement(item));
					}
					return array;
				case JsonValueKind.Object:
					JSONClass obj = new JSONClass();
					foreach (JsonProperty property in element.EnumerateObject())
					{
						obj.Add(property.Name, FromElement(property.Value));
					}
					return obj;
				case JsonValueKind.String:
					return new JSONData(element.GetString());
				case JsonValueKind.Null:
					return null;
				default:
					return new JSONData(element.GetRawText());
			}
		}
	}

	public class JSONArray : JSONNode
	{
		readonly List<JSONNode> m_lItems = new List<JSONNode>();

		public override int Count { get { return m_lItems.Count; } }
		public override JSONNode this[int nIndex] { get { return nIndex >= 0 && nIndex < m_lItems.Count ? m_lItems[nIndex] : null; } }

		public void Add(JSONNode item)
		{
			m_lItems.Add(item);
		}

		public override string ToString()
		{
			return "[" + string.Join(",", m_lItems.Select(item => item == null ? "null" : item.ToString())) + "]";
		}
	}

	public class JSONClass : JSONNode
	{
		readonly List<KeyValuePair<string, JSONNode>> m_lItems = new List<KeyValuePair<string, JSONNode>>();

		public override int Count { get { return m_lItems.Count; } }
		public override JSONNode this[string szKey] { get { return m_lItems.FirstOrDefault(item => item.Key == szKey).Value; } }

		public void Add(string szKey, JSONNode item)
		{
			m_lItems.Add(new KeyValuePair<string, JSONNode>(szKey, item));
		}

		public override string ToString()
		{
			return "{" + string.Join(",", m_lItems.Select(item => JsonSerializer.Serialize(item.Key) + ":" + (item.Value == null ? "null" : item.Value.ToString()))) + "}";
		}
	}

	/// <summary>
	/// A value, kept and written as text; a number or a bool reads back as its text.
	/// </summary>
	public class JSONData : JSONNode
	{
		readonly string m_szValue;

		public JSONData(string szValue) { m_szValue = szValue; }
		public JSONData(int nValue) { m_szValue = nValue.ToString(); }
		public JSONData(bool bValue) { m_szValue = bValue.ToString(); }

		protected override string Value { get { return m_szValue; } }

		public override string ToString()
		{
			return JsonSerializer.Serialize(m_szValue);
		}
	}
}
