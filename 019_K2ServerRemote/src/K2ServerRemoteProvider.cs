/*
 * Registers this plug-in's provider with the engine. The ProviderInfo attribute supplies its code,
 * name and route from the shared constants and turns on AMQP use and exposed services, and the MEF
 * Export makes it discoverable as an IESPProvider. The engine drives it through Start, Stop and
 * IsRunning, which hand off to the provider proxy's manager calls, while GetManagerInfoList names
 * the single manager to load. Connector and task lists are empty, and the direction, follower and
 * ordering queries return neutral values.
 */
using System.Collections.Generic;
using System.Composition;

using ESEngineCore.BaseLibrary;

using ESPEngine;
using ESPEngine.BaseLibrary;
using ESPEngine.Models;
using ESPEngine.Reflection;
using ESPEngine.BaseLibrary.ESPEngine.BaseLibrary;

namespace K2ServerRemote
{
	/// <summary>
	/// ClassNamespace concatenates to "K2ServerRemote.K2ServerRemoteProvider", the full name of
	/// this class, so it must change if the class or the namespace is renamed.
	/// </summary>
	[ProviderInfo(
		AssemblyName = K2ServerRemoteConstants.K2ServerRemoteAssemblyName, 
		ClassNamespace = K2ServerRemoteConstants.K2ServerRemoteAssemblyName+".K2ServerRemoteProvider",
		Code = K2ServerRemoteConstants.K2ServerRemoteProvider,
		Name = K2ServerRemoteConstants.K2ServerRemoteProviderDescription,
		SwaggerName = K2ServerRemoteConstants.K2ServerRemoteRoute,
		UseAMQP = true,
		ExposeServices = true)
	]
	[Export(typeof(IESPProvider))]
	public class K2ServerRemoteProvider : IESPProvider
	{
		#region PROPERTIES
		public EngineProxy EngineProxy {get;set;}
		public string Code {get;set;}
		public string Name {get;set;}
		public ESPLog SubscriptionLogger { get; set; }
		public ESPLog NoSubscriptionLogger { get; set; }
		public string AssemblyName { get; set; }
		#endregion
		public IESPProvider FriendProvider { get; set; }
		public int PType => (int)ESPProviderTypes.ActiveProvider; //MUST BE ZERO

		public bool UsePrivateRabbitConnection => false;
		public bool Experimental => false;
		/// <summary>
		/// Returns one activation module, tying the provider to a single application and module
		/// pair.
		/// </summary>
		public ActivationModules GetActivationModules()
		{
			ActivationModules ret = new ActivationModules();
			ret.ActMods =
				new List<ActivationModule>(1)
				{
					new ActivationModule() { Application = "ResKit2C", Modules = new List<string>(1) { "K2_Server" } }
				};

			return ret;
		}
		public void Start(bool autostart) 
		{
			EngineProxy.ProviderProxy.StartMyManagers(autostart);
		}
		public void Stop()
		{
			EngineProxy.ProviderProxy.StopMyManagers();
		}
		public bool IsRunning()
		{
			return EngineProxy.ProviderProxy.MyManagersAreRunning();
		}

		/// <summary>
		/// The class name built here resolves to K2ServerRemote.K2ServerRemoteManager, matching the
		/// manager class in this namespace; the iterator yields exactly one entry.
		/// </summary>
		public IEnumerable<ManagerInfo> GetManagerInfoList()
		{
			yield return new ManagerInfo
			{
                AssemblyName = K2ServerRemoteConstants.K2ServerRemoteAssemblyName,
                ClassNamespace = K2ServerRemoteConstants.K2ServerRemoteAssemblyName + ".K2ServerRemoteManager",
                Code = K2ServerRemoteConstants.K2ServerRemoteManager,
                Name = K2ServerRemoteConstants.K2ServerRemoteManagerDescription
            };
		}
		public IEnumerable<ConnectorInfo> GetConnectorInfoList()
		{
            yield break;
        }

        public IEnumerable<TaskInfo> GetTaskInfoList()
        {
            yield break;
        }
        /// <summary>
        /// Both outputs are null, so no origin or destination is declared for any function.
        /// </summary>
        public void Direction
                    (
                            string functionName,
                            out string origin,
                            out string destination
                    )
		{
			origin = null;
			destination = null;

		}

		public List<string> GetMassiveFollowers(string functionName)
		{
			return new List<string>();
		}

		public int MassiveOrder(string functionName)
		{
			return 0;
		}
		/// <summary>
		/// These function lists start empty, and nothing in this class fills them.
		/// </summary>
		public List<string> SecondariesFN { get; set; } = new List<string>();
		public List<string> NoMassiveFN { get; set; } = new List<string>();
		public List<(string, string)> MassiveFN { get; } = new List<(string, string)>();
		public List<string> PrimariesFN { get; set; } = new List<string>();

	}
}
