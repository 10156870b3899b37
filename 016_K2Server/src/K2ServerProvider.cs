/*
 * Describes a provider to the engine so the engine can load and run it through the exported
 * IESPProvider contract. The provider declares one manager and one scheduled task, declares no
 * connectors, and ties its activation to one module of one application. Start, Stop and IsRunning
 * only forward to the engine proxy, so EP must be assigned before any of them is called. The
 * routing members give empty answers for every function name: no origin or destination, no massive
 * followers and order 0. The function-name lists all start empty.
 */
using ESEngineCore;
using ESPEngine;
using ESPEngine.BaseLibrary;
using ESPEngine.BaseLibrary.ESPEngine.BaseLibrary;
using ESPEngine.Models;
using ESPEngine.Reflection;
using K2Data;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Composition;

namespace K2Server
{
    /// <summary>
    /// The Code value is repeated as ProviderCode in GetTaskInfoList, so a rename must change both
    /// strings together.
    /// </summary>
    [ProviderInfo(
        AssemblyName = "K2Server",
        ClassNamespace = "K2Server.K2ServerProvider",
        Code = "K2ServerProvider",

        Name = "Resource Kit Server Provider",
        ExposeServices = true,
        SwaggerName = "K2Server",
        UseAMQP = true
        )]
    [Export(typeof(IESPProvider))]
    public class K2ServerProvider : IESPProvider
    {
        #region IESPProvider Members
        //-----------------------------------------------------------------------
        public EngineProxy EP { get; set; }
        //-----------------------------------------------------------------------
        public string Code { get; set; }
        //-----------------------------------------------------------------------
        public string Name { get; set; }
        //-----------------------------------------------------------------------
        public ESPLog SubscriptionLogger { get; set; }
        //-----------------------------------------------------------------------
        public ESPLog NoSubscriptionLogger { get; set; }
        //-----------------------------------------------------------------------
        public List<string> SecondariesFN { get; set; } = new List<string>();
        //-----------------------------------------------------------------------
        public List<string> NoMassiveFN { get; set; } = new List<string>();
        //-----------------------------------------------------------------------
        public List<(string FuncName, string Entity)> MassiveFN { get; } = new List<(string FuncName, string Entity)>();
        //-----------------------------------------------------------------------        
        public List<string> PrimariesFN { get; set; } = new List<string>(); 
        //-----------------------------------------------------------------------
        public string AssemblyName { get; set; }
        //-----------------------------------------------------------------------
        public IESPProvider FriendProvider { get; set; }
        //-----------------------------------------------------------------------
        public int PType => 0;
        //-----------------------------------------------------------------------
        public bool UsePrivateRabbitConnection => false;
        //---------------------------------------------------------------------
        public bool Experimental => false;
        //---------------------------------------------------------------------
        public ActivationModules GetActivationModules()
        {
            // Activation is tied to a single module of a single application; the list holds
            // exactly one entry.
            return new ActivationModules()
            {
                ActMods = new List<ActivationModule>
                {
                    new ActivationModule()
                    {
                        Application = "ResKit2C",
                        Modules = new List<string> { "K2_Server" }
                    }
                }
            };
        }
        //---------------------------------------------------------------------
        public void Start(bool autostart)
        {
            // The autostart flag is passed through unchanged; this class holds no run state of its
            // own.
            EP.ProviderProxy.StartMyManagers(autostart);
        }
        //---------------------------------------------------------------------
        public void Stop()
        {
            EP.ProviderProxy.StopMyManagers();
        }
        //---------------------------------------------------------------------
        public bool IsRunning()
        {
            // The running state comes from the engine's managers, not from a field here, so it
            // reflects Start and Stop calls made on the proxy.
            return EP.ProviderProxy.MyManagersAreRunning();
        }
        //---------------------------------------------------------------------
        public IEnumerable<ManagerInfo> GetManagerInfoList()
        {
            // The Code of this single manager is the target name the check task passes to every
            // ManagersProxy call, so the two strings must stay equal.
            yield return new ManagerInfo()
            {
                AssemblyName = "K2Server",
                ClassNamespace = "K2Server.K2ServerManager",
                Code = "K2ServerManager",
                Name = "Resource Kit Server Manager"
            };
        }
        //---------------------------------------------------------------------
        public IEnumerable<ConnectorInfo> GetConnectorInfoList()
        {
            // yield break produces an empty sequence rather than null, so callers can enumerate it
            // directly.
            yield break;
        }
        //---------------------------------------------------------------------
        public IEnumerable<TaskInfo> GetTaskInfoList()
        {
            // TaskCode and ClassNamespace point at the K2CheckConfiguration class, which is the
            // only task this provider declares.
            yield return new TaskInfo()
            {
                AssemblyName = "K2Server",
                ProviderCode = "K2ServerProvider",
                ClassNamespace = "K2Server.Tasks.K2CheckConfiguration",
                TaskCode = "K2CheckConfiguration",
                TaskName = "Resource Kit Server check configuration",
            };
        }
        //-----------------------------------------------------------------------
        public void Direction(string functionName, out string origin, out string destination)
        {
            // Both outputs are null for every function name, because out parameters must be
            // assigned before the method returns.
            origin = destination = null;
        }
        //-----------------------------------------------------------------------
        public List<string> GetMassiveFollowers(string functionName)
        {
            // Each call returns a new empty list, so a caller that adds to the result does not
            // affect later calls.
            return [];
        }
        //-----------------------------------------------------------------------
        public int MassiveOrder(string functionName)
        {
            // Every function gets the same order, 0, so no ordering among functions comes from
            // this provider.
            return 0;
        }
        #endregion
    }
}
