namespace K2Data
{
    public class K2Host
    {
        public string name { get; set; } = null!;
        public IEnumerable<K2HostIP> ips { get; set; } = null!;
    }

    public class K2HostIP
    {
        public string mac { get; set; } = null!;
        public string dnssuffix { get; set; } = null!;
        public string address { get; set; } = null!;
    }
}
