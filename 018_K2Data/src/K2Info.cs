namespace K2Data
{
    public class K2Info
    {
        public string name { get; set; } = null!;
        public string value { get; set; } = null!;
        public string oldvalue { get; set; } = null!;
    }
}
