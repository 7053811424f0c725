// Stand-in for the Unity engine: JsonUtility, handed on to System.Text.Json (public fields, unknown keys ignored, numbers also read from strings).
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        // A string field also takes a bare number or bool, as its text.
        class LooseString : JsonConverter<string>
        {
            public override string Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                switch (reader.TokenType)
                {
                    case JsonTokenType.String: return reader.GetString();
                    case JsonTokenType.Null: return null;
                    default:
                        using (var doc = JsonDocument.ParseValue(ref reader))
                            return doc.RootElement.GetRawText();
                }
            }

            public override void Write(Utf8JsonWriter writer, string value, JsonSerializerOptions options)
            {
                writer.WriteStringValue(value);
            }
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = JsonNumberHandling.AllowReadingFromString,
            Converters = { new LooseString() }
        };

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }
}
