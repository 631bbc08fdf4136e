using System;

namespace CYVATRA.Data
{
    /// <summary>
    /// One recorded reading. The properties are what a grid bound to a list of items shows.
    /// </summary>
    public class DataItem
    {
        public DateTime time;
        public string unit;
        private double value;
        private int precision;

        public DataItem(double value, int precision, string unit)
        {
            this.value = value;
            this.precision = precision;
            this.unit = unit;
            time = DateTime.Now;
        }

        public double valDouble()
        {
            return Math.Round(value, precision);
        }

        public string Time
        {
            get { return time.ToString("HH:mm:ss.fff"); }
        }

        public string Value
        {
            get { return valDouble().ToString("F" + precision); }
        }

        public string Unit
        {
            get { return unit; }
        }
    }
}
