// Stand-in for MiniJSON: Json.Serialize / Json.Deserialize over System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		// Objects come back as Dictionary<string, object>, arrays as List<object>, numbers as long or
		// double; null when the text is not JSON.
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json)) return ToObject(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray()) list.Add(ToObject(item));
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					long l;
					if (e.TryGetInt64(out l)) return l;
					return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options)) Write(writer, obj);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		/// <summary>
		/// Enums are written as their numbers here, while MiniJSON writes an enum as its name in a
		/// string.
		/// </summary>
		static void Write(Utf8JsonWriter w, object obj)
		{
			if (obj == null) w.WriteNullValue();
			else if (obj is string) w.WriteStringValue((string)obj);
			else if (obj is bool) w.WriteBooleanValue((bool)obj);
			else if (obj is IDictionary)
			{
				w.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)obj)
				{
					w.WritePropertyName(entry.Key.ToString());
					Write(w, entry.Value);
				}
				w.WriteEndObject();
			}
			else if (obj is IList)
			{
				w.WriteStartArray();
				foreach (object item in (IList)obj) Write(w, item);
				w.WriteEndArray();
			}
			else if (obj is float) w.WriteNumberValue((float)obj);
			else if (obj is double) w.WriteNumberValue((double)obj);
			else if (obj is decimal) w.WriteNumberValue((decimal)obj);
			else if (obj is ulong) w.WriteNumberValue((ulong)obj);
			else if (obj is sbyte || obj is byte || obj is short || obj is ushort || obj is int || obj is uint || obj is long || obj is Enum)
				w.WriteNumberValue(Convert.ToInt64(obj));
			else w.WriteStringValue(obj.ToString());
		}
	}
}
