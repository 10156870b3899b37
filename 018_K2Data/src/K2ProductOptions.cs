/*
 * A module fragment for an application, with an optional user cap, allow/deny/option flags and
 * per-login allow/deny entries, all nullable so that absent JSON fields stay null.
 */
using Newtonsoft.Json;

namespace K2Data
{
    public class K2ModuleFragment
    {
        public string name { get; set; } = null!;
        public string application { get; set; } = null!;
        public short? maxusers { get; set; }
        public bool? allow { get; set; }
        public bool? deny { get; set; }
        public bool? option { get; set; }

        /// <summary>
        /// Not serialised, so a loaded fragment starts with false.
        /// </summary>
        [JsonIgnore]
        public bool ToBeDeleted = false;

        public IEnumerable<K2ProductUsers>? users { get; set; }
    }

    public class K2ProductUsers
    {
        public string login { get; set; } = null!;
        public bool? allow { get; set; }
        public bool? deny { get; set; }
    }
}
