// Stand-in for Boomlagoon.JSON: JSON objects, arrays and values read and written with System.Text.Json.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Boomlagoon.JSON
{
	internal enum JSONValueType
	{
		String,
		Number,
		Object,
		Array,
		Boolean,
		Null
	}

	public class JSONValue
	{
		/// <summary>
		/// Type and its enum are internal in this stub, while Boomlagoon exposes a value's type
		/// publicly.
		/// </summary>
		internal JSONValueType Type;
		public string Str;
		public double Number;
		public bool Boolean;
		public JSONArray Array;
		public JSONObject Obj;

		public static implicit operator JSONValue(double value)
		{
			return new JSONValue { Type = JSONValueType.Number, Number = value };
		}

		public static implicit operator JSONValue(string value)
		{
			return value == null ? new JSONValue { Type = JSONValueType.Null } : new JSONValue { Type = JSONValueType.String, Str = value };
		}

		public static implicit operator JSONValue(bool value)
		{
			return new JSONValue { Type = JSONValueType.Boolean, Boolean = value };
		}

		public static implicit operator JSONValue(JSONArray value)
		{
			return new JSONValue { Type = JSONValueType.Array, Array = value };
		}

		public static implicit operator JSONValue(JSONObject value)
		{
			return new JSONValue { Type = JSONValueType.Object, Obj = value };
		}

		public override string ToString()
		{
			return Json.Write(this);
		}
	}

	public class JSONObject
	{
		private readonly Dictionary<string, JSONValue> values = new Dictionary<string, JSONValue>();

		internal IEnumerable<KeyValuePair<string, JSONValue>> Pairs
		{
			get { return values; }
		}

		public void Add(string key, JSONValue value)
		{
			values[key] = value;
		}

		public bool ContainsKey(string key)
		{
			return values.ContainsKey(key);
		}

		private JSONValue GetValue(string key)
		{
			JSONValue value;
			return values.TryGetValue(key, out value) ? value : null;
		}

		public double GetNumber(string key)
		{
			JSONValue value = GetValue(key);
			return value == null ? 0 : value.Number;
		}

		public string GetString(string key)
		{
			JSONValue value = GetValue(key);
			return value == null ? null : value.Str;
		}

		public bool GetBoolean(string key)
		{
			JSONValue value = GetValue(key);
			return value != null && value.Boolean;
		}

		public static JSONObject Parse(string text)
		{
			JSONValue value = Json.Parse(text);
			return value == null ? null : value.Obj;
		}

		public override string ToString()
		{
			return Json.Write(this);
		}
	}

	public class JSONArray
	{
		private readonly List<JSONValue> values = new List<JSONValue>();

		/// <summary>
		/// Add is internal in this stub, unlike Boomlagoon's public Add, so code outside this
		/// assembly cannot fill an array.
		/// </summary>
		internal void Add(JSONValue value)
		{
			values.Add(value);
		}

		public int Length
		{
			get { return values.Count; }
		}

		public JSONValue this[int index]
		{
			get { return values[index]; }
		}

		public static JSONArray Parse(string text)
		{
			JSONValue value = Json.Parse(text);
			return value == null ? null : value.Array;
		}

		public override string ToString()
		{
			return Json.Write(this);
		}
	}

	internal static class Json
	{
		private static readonly JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public static JSONValue Parse(string text)
		{
			try
			{
				using (JsonDocument document = JsonDocument.Parse(text ?? ""))
				{
					return Read(document.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static JSONValue Read(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					JSONObject obj = new JSONObject();
					foreach (JsonProperty p in e.EnumerateObject())
					{
						obj.Add(p.Name, Read(p.Value));
					}
					return obj;
				case JsonValueKind.Array:
					JSONArray array = new JSONArray();
					foreach (JsonElement item in e.EnumerateArray())
					{
						array.Add(Read(item));
					}
					return array;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					return e.GetDouble();
				case JsonValueKind.True:
				case JsonValueKind.False:
					return e.GetBoolean();
				default:
					return new JSONValue { Type = JSONValueType.Null };
			}
		}

		public static string Write(JSONValue value)
		{
			MemoryStream stream = new MemoryStream();
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
			{
				Write(writer, value);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		private static void Write(Utf8JsonWriter writer, JSONValue value)
		{
			switch (value.Type)
			{
				case JSONValueType.Object:
					writer.WriteStartObject();
					foreach (KeyValuePair<string, JSONValue> p in value.Obj.Pairs)
					{
						writer.WritePropertyName(p.Key);
						Write(writer, p.Value);
					}
					writer.WriteEndObject();
					break;
				case JSONValueType.Array:
					writer.WriteStartArray();
					for (int i = 0; i < value.Array.Length; i++)
					{
						Write(writer, value.Array[i]);
					}
					writer.WriteEndArray();
					break;
				case JSONValueType.String:
					writer.WriteStringValue(value.Str);
					break;
				case JSONValueType.Number:
					writer.WriteNumberValue(value.Number);
					break;
				case JSONValueType.Boolean:
					writer.WriteBooleanValue(value.Boolean);
					break;
				default:
					writer.WriteNullValue();
					break;
			}
		}
	}
}
