/*
 * Json.NET converter for bool properties. Reading trims and upper-cases the token text and looks
 * it up in a fixed list, so null, empty or unlisted text (including "NÃO") yields false. Writing
 * emits "S" or "N".
 */
using System;
using System.Linq;
using Newtonsoft.Json;

namespace velreZo.CheckPlaca.App.Converters.Json
{
    // "S"/"N" (também "SIM"/"NÃO", true/false) <-> bool.
    public class StringToBooleanConverter : JsonConverter
    {
        public override bool CanConvert(Type t) => t == typeof(bool);

        /// <summary>
        /// A JSON true arrives as Value true, whose text "True" upper-cases to "TRUE" and matches.
        /// A numeric 1 matches "1".
        /// </summary>
        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer) =>
            new[] { "S", "SIM", "TRUE", "1" }.Contains(reader.Value?.ToString().Trim().ToUpper());

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
            writer.WriteValue((bool)value ? "S" : "N");
    }
}
