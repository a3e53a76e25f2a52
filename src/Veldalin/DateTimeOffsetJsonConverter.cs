/*
 * Converts nullable date-time JSON fields leniently. JSON null, empty strings and text that cannot
 * be parsed all read as null instead of failing deserialization, and a null value is written as
 * JSON null.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CymeRel.Veldalin {
    public class DateTimeOffsetJsonConverter : JsonConverter<System.DateTimeOffset?> {
        public override DateTimeOffset? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
            try {
                // GetString throws for non-string tokens such as numbers, and the catch below
                // turns that into null.
                var value = reader.GetString();
                if (value == null || value.Length == 0) {
                    return null;
                }
                // Parse uses the current culture; text without an offset gets the local offset.
                return DateTimeOffset.Parse(value);
            }
            catch (Exception) {
                return null;
            }
        }

        public override void Write(Utf8JsonWriter writer, DateTimeOffset? value, JsonSerializerOptions options) {
            if (value.HasValue) {
                writer.WriteStringValue(value.Value);
            }
            else {
                writer.WriteNullValue();
            }
        }
    }
}
