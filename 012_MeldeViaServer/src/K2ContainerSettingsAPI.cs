/*
 * Holds one K2SettingsAPI object in the settings property, which the constructor leaves null.
 */
using Newtonsoft.Json;

namespace K2Data
{
    public class K2ContainerSettingsAPI
    {
        #region APIs
        public K2SettingsAPI settings { get; set; }
        #endregion APIs

        public K2ContainerSettingsAPI()
        {
        }

    }
}
