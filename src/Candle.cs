namespace IE
{
    /// <summary>
    /// One day's candle: open, close, high and low, as GetPoint reads them from the CSV.
    /// </summary>
    public class Candle
    {
        public string O { get; set; }
        public string C { get; set; }
        public string H { get; set; }
        public string L { get; set; }
    }
}
