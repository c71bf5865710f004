using System;
using Newtonsoft.Json;

namespace velreZo.CheckPlaca.App.Converters.Json
{
    // "S"/"N", "SIM"/"NÃO", "true"/"false", "1"/"0" (ou booleano/número JSON) <-> bool; grava "S"/"N".
    public class StringToBooleanConverter : JsonConverter
    {
        public override bool CanConvert(Type t) => t == typeof(bool) || t == typeof(bool?);

        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
        {
            switch (reader.TokenType)
            {
                case JsonToken.Null:
                    return t == typeof(bool?) ? (object)null : false;
                case JsonToken.Boolean:
                    return (bool)reader.Value;
                case JsonToken.Integer:
                    return Convert.ToInt64(reader.Value) != 0;
                case JsonToken.String:
                    switch (((string)reader.Value).Trim().ToUpperInvariant())
                    {
                        case "S": case "SIM": case "TRUE": case "1": case "Y": case "YES":
                            return true;
                        case "N": case "NAO": case "NÃO": case "FALSE": case "0": case "NO":
                            return false;
                        case "":
                            return t == typeof(bool?) ? (object)null : false;
                    }
                    break;
            }
            throw new JsonSerializationException($"Não foi possível converter \"{reader.Value}\" em bool.");
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }
            writer.WriteValue((bool)value ? "S" : "N");
        }
    }
}
