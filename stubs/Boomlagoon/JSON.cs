// Stands in for Boomlagoon.JSON, the JSON library the game parses its server replies with.
// Only the members src/ calls: JSONObject.Parse, GetNumber, GetString, GetArray; JSONArray.Length
// and its indexer; JSONValue.Obj. Parsing is handed on to System.Text.Json (JsonDocument).
// Parse returns null when the text is not a JSON object. A key that is missing or holds another
// kind of value throws, naming the key, where the real library would hand back NaN or null (a NaN
// "error" cast to int reads as 0, i.e. success).
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Boomlagoon.JSON
{
	public class JSONObject
	{
		private readonly JsonElement _element;

		internal JSONObject(JsonElement element)
		{
			_element = element;
		}

		/// <summary>The object the text holds, or null when the text is not a JSON object.</summary>
		public static JSONObject Parse(string jsonString)
		{
			if(string.IsNullOrEmpty(jsonString))
				return null;
			try
			{
				using(JsonDocument doc = JsonDocument.Parse(jsonString))
				{
					if(doc.RootElement.ValueKind != JsonValueKind.Object)
						return null;
					return new JSONObject(doc.RootElement.Clone());
				}
			}
			catch(JsonException)
			{
				return null;
			}
		}

		public double GetNumber(string key)
		{
			return Get(key, JsonValueKind.Number).GetDouble();
		}

		public string GetString(string key)
		{
			return Get(key, JsonValueKind.String).GetString();
		}

		public JSONArray GetArray(string key)
		{
			return new JSONArray(Get(key, JsonValueKind.Array));
		}

		private JsonElement Get(string key, JsonValueKind kind)
		{
			JsonElement value;
			if(!_element.TryGetProperty(key, out value))
				throw new KeyNotFoundException("JSONObject has no key \"" + key + "\": " + _element.GetRawText());
			if(value.ValueKind != kind)
				throw new InvalidOperationException("JSONObject key \"" + key + "\" holds " + value.ValueKind + ", not " + kind);
			return value;
		}

		public override string ToString()
		{
			return _element.GetRawText();
		}
	}

	public class JSONArray
	{
		private readonly List<JSONValue> _values = new List<JSONValue>();

		internal JSONArray(JsonElement array)
		{
			foreach(JsonElement item in array.EnumerateArray())
				_values.Add(new JSONValue(item));
		}

		public int Length
		{
			get { return _values.Count; }
		}

		public JSONValue this[int index]
		{
			get { return _values[index]; }
		}
	}

	public class JSONValue
	{
		private readonly JsonElement _element;

		internal JSONValue(JsonElement element)
		{
			_element = element;
		}

		/// <summary>The value as an object; throws when it is not one.</summary>
		public JSONObject Obj
		{
			get
			{
				if(_element.ValueKind != JsonValueKind.Object)
					throw new InvalidOperationException("JSONValue holds " + _element.ValueKind + ", not an object");
				return new JSONObject(_element);
			}
		}
	}
}
