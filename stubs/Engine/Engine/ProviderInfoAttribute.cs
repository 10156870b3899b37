// Stand-in for the outside plug-in engine (namespaces ESPEngine*, ESEngineCore*, ESBase*): the provider description attribute.
namespace ESPEngine.Reflection
{
    /// <summary>
    /// Read by the host, which copies Code, Name and AssemblyName into the provider.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ProviderInfoAttribute : Attribute
    {
        public string AssemblyName { get; set; }
        public string ClassNamespace { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public bool ExposeServices { get; set; }
        public string SwaggerName { get; set; }
        public bool UseAMQP { get; set; }
    }
}
