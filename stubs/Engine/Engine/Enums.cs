// Stand-in for the outside plug-in engine (namespaces ESPEngine*, ESEngineCore*, ESBase*): the enums the plug-ins use.
namespace ESBase.Enums
{
    /// <summary>
    /// Operation of a manager Set; the engine passes it through unchanged.
    /// </summary>
    public enum OperationTypeEnum
    {
        Insert,
        Update,
        Delete,
        Put,
        Set,
        Verify
    }

    /// <summary>
    /// Event types; the plug-ins name the type only.
    /// </summary>
    public enum EventTypeEnum
    {
    }
}
