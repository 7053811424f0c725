// Replacement for the PackDLL helper library: prints an entity's public fields and properties
// with their values as one JSON object (the game only logs it).
using System.Collections.Generic;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace PackDLL.Data.ConvertData
{
    public class PackReflectionEntity<T>
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static string GetEntityToString(T entity)
        {
            List<string> parts = new List<string>();
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
                parts.Add(JsonSerializer.Serialize(field.Name, options) + ":" + JsonSerializer.Serialize(field.GetValue(entity), options));
            foreach (PropertyInfo property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if (property.GetIndexParameters().Length == 0)
                    parts.Add(JsonSerializer.Serialize(property.Name, options) + ":" + JsonSerializer.Serialize(property.GetValue(entity), options));
            return "{" + string.Join(",", parts) + "}";
        }
    }
}
