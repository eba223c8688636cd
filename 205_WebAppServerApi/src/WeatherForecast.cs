/*
 * Holds one forecast; Fahrenheit is derived from Celsius, e.g. 20 gives 32 + 35 = 67.
 */
using System;

namespace WebAppServerApi
{
    public class WeatherForecast
    {
        public DateTime Date { get; set; }

        public int TemperatureC { get; set; }

        public int TemperatureF => 32 + (int)(TemperatureC / 0.5556);

        public string Summary { get; set; }
    }
}
