/*
 * Json.NET converter that reads and writes dates as day/month/year with 24-hour time.
 */
using Newtonsoft.Json.Converters;

namespace velreZo.CheckPlaca.App.Converters.Json
{
    internal class BrasilDateTimeConverter : IsoDateTimeConverter
    {
        public BrasilDateTimeConverter()
        {
            DateTimeFormat = "dd/MM/yyyy HH:mm:ss";
        }
    }
}
