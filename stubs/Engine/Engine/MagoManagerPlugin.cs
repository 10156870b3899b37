// Stand-in for the outside plug-in engine (namespaces ESPEngine*, ESEngineCore*, ESBase*): the interface of the plug-ins that work on the ERP data context.
using ESBase.Enums;
using ESPEngine.Models;
using MagoServices.DAL;

namespace ESPEngine.BaseLibrary
{
    /// <summary>
    /// Exported through System.Composition; the host routes the ERP manager code to every such plug-in with the ERP data
    /// context, skipping the answers equal to EngineBehaviour.Ignore().
    /// </summary>
    public interface IESPMagoManagerPlugin
    {
        ERPObject Get(string functionName, List<string> ids, MagoEntities db);
        object GetGen(string functionName, List<string> ids, MagoEntities db);
        bool Set(OperationTypeEnum operationType, ref ERPObject eRPObject, MagoEntities db);
        List<ERPObject> GetMulti(string functionName, List<string> ids, int page, int pageSize, MagoEntities db);
        object Go(string functionName, List<object> parameters, MagoEntities db);
        string Serialize(ESPEvent eSPEvent);
        ESPEvent Transcode(ESPEvent defaultESPEvent, string message, List<object> parameters, out string tag);
        void AdditionalTestComparePostElaboration(ref object obj);
        void AdditionalTestComparePostElaboration(ref ESPEvent eSPEvent);
        object GetGenTest(string functionName, List<string> ids, MagoEntities db);
        void GetGenTestPostElaboration(string functionName, List<string> ids, ref object obj, MagoEntities db);
        ERPObject GetTest(string functionName, List<string> ids, MagoEntities db);
        void GetTestPostElaboration(string functionName, List<string> ids, ref ERPObject obj, MagoEntities db);
        List<EventTypeEnum> GetManagedEventTypes();
        List<ESPEvent> GetCacheRelatedEvents(ESPEvent eSPEvent);
    }
}
