/*
 * Implements the engine manager for this plug-in. Lifecycle calls pass straight to the engine's
 * provider proxy, and this manager's Code is given when starting and stopping connectors. Set
 * handles one function, ConfigurationKeys, and rewrites a configuration envelope in place so that
 * it carries either subscription and instance keys or a configuration key, never both. GetGen
 * accepts no function name, and failures in both paths go to the engine's exception proxy with the
 * call's arguments as context.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using ESPEngine;
using ESPEngine.BaseLibrary;
using ESPEngine.Models;

using ESBase.Enums;

using ESEngineCore.BaseLibrary;
using static System.Text.Json.JsonElement;
using System.Collections;
using System.Diagnostics.Contracts;
using K2Data;
using DateTime = System.DateTime;

namespace K2ServerRemote
{
	internal class K2ServerRemoteManager : 
			IESPManager, 
			IESPParameters
	{
		#region PROPERTIES
		/// <summary>
		/// Must be assigned before Start, Stop, IsRunning, GetGen or Set runs, since they all
		/// dereference it without a null check.
		/// </summary>
		public EngineProxy EngineProxy { get; set; }
		public string ProviderCode { get; set; }
		public string Name { get; set; }
		public string Code { get; set; }
		#endregion

		#region IMPLEMENT INTERFACE: IEspManager
		public void Start(bool autostart)
		{
			EngineProxy.ProviderProxy.StartMyConnectors(Code, autostart);
		}

		public void Stop()
		{
			EngineProxy.ProviderProxy.StopMyConnectors(Code);
		}

		/// <summary>
		/// Unlike Start and Stop, the running check passes no Code, so the answer comes from the
		/// proxy alone.
		/// </summary>
		public bool IsRunning()
		{
			return EngineProxy.ProviderProxy.MyConnectorsAreRunning();
		}

		/// <summary>
		/// Declares no parameters: the iterator ends at once and yields an empty sequence.
		/// </summary>
		public IEnumerable<ParameterInfoObject> GetParameters()
		{
			yield break;
		}

		public (bool, string) Test()
		{
			return (true, null);
		}

		public ERPObject Get(string functionName, List<string> ids)
		{
			throw new NotImplementedException();
		}

		public ERPObject Get(string functionName, List<string> ids, int page, int pageSize)
		{
			throw new NotImplementedException();
		}
        /// <summary>
        /// Every function name falls to the default case. result is assigned the value of
        /// EngineBehaviour.Ignore() before the throw call, so if the exception proxy handles the
        /// error without rethrowing, that value is what the caller gets back.
        /// </summary>
        public object GetGen(string functionName, List<string> ids)
        {
            object result = null;
            try
            {
                switch (functionName)
                {
                    default:
                        result = EngineBehaviour.Ignore();
                        ESException.Throw("Unknown function!");
                        break;
                }
            }
            catch (System.Exception e)
            {
                // The ids list is flattened into one string so the log context shows the function
                // name and the requested identifiers together.
                EngineProxy.ESExceptionProxy.ManageException(e, $"functionName: '{functionName}', IDS: '{ESPObject.FlatIds(ids)}'");
            }
            return result;
        }
		public object GetGen(string functionName, List<string> ids, int page, int pageSize)
		{
			throw new NotImplementedException();
		}

		public object CallFunction(string functionName, List<object> parameters)
		{
			throw new NotImplementedException();
		}
        static private StringCollection m_UserInfoIgnored =
            new StringCollection { "ACTIVITYCODE", "USERIDINFOS", "INTERNALAGREEMENT", "EXTENSIVEAGREEMENT", "USERSLISTAGREEMENT", "PRODUCTHASHCODE", "ISPUBLICCOMPANY" };
        /// <summary>
        /// Edits the envelope held by eRPObject in place; the ref parameter itself is not
        /// reassigned. Only the ConfigurationKeys function with Set or Insert does any work, and
        /// anything else goes through the exception proxy.
        /// </summary>
        public void Set(OperationTypeEnum operationType, ref ERPObject eRPObject)
		{
			try
			{
				switch (eRPObject.FunctionName)
				{
					case "ConfigurationKeys":
                        switch (operationType)
						{
							case OperationTypeEnum.Set:
							case OperationTypeEnum.Insert:
								var configurationEnvelope = eRPObject.Object as K2Data.K2ConfigurationEnvelope;
								// Only the first Infos entry with a given name is read, and a
								// blank or whitespace value counts the same as a missing one.
								var subscriptionInfo = configurationEnvelope.Configuration.Infos.Where(i => i.name == "SUBSCRIPTIONKEY");

								// Subscription mode wins: for Infos holding SUBSCRIPTIONKEY "S1"
								// and CONFIGURATIONKEY "C1", WebSubscription becomes "S1" and the
								// configuration key is cleared, so "C1" is dropped.
								if (subscriptionInfo.Any() && !String.IsNullOrWhiteSpace(subscriptionInfo.First().value))
								{
									configurationEnvelope.WebSubscription = subscriptionInfo.First().value;
									var instanceInfo = configurationEnvelope.Configuration.Infos.Where(i => i.name == "INSTANCEKEY");
									// INSTANCEKEY only matters alongside a subscription key; when
									// it is blank, WebInstance is set to empty rather than left as
									// it was.
									if (instanceInfo.Any() && !String.IsNullOrWhiteSpace(instanceInfo.First().value))
                                        configurationEnvelope.WebInstance = instanceInfo.First().value;
                                    else
                                        configurationEnvelope.WebInstance = string.Empty;
                                    if (configurationEnvelope.Configuration != null)
                                        configurationEnvelope.Configuration.key = string.Empty;
                                }
								else
								{
									// Without a subscription key the envelope falls back to the
									// configuration key, and both web fields are emptied so no
									// earlier subscription values survive.
									var configurationKeyInfo = configurationEnvelope.Configuration.Infos.Where(i => i.name == "CONFIGURATIONKEY");
                                    if (configurationKeyInfo.Any() && !String.IsNullOrWhiteSpace(configurationKeyInfo.First().value))
                                    {
                                        if (configurationEnvelope.Configuration == null)
                                            configurationEnvelope.Configuration = new K2Data.K2Configuration();
                                        configurationEnvelope.Configuration.key = configurationKeyInfo.First().value;
                                    }
                                    else if(configurationEnvelope.Configuration != null) 
										configurationEnvelope.Configuration.key = string.Empty;

									configurationEnvelope.WebSubscription = string.Empty;
									configurationEnvelope.WebInstance = string.Empty;
                                }
								break;
							default:
								// Only Insert or Set is accepted; updates and deletes of configuration
								// keys are rejected.
								ESException.Throw("Invalid operation!");
								break;
                        }
						break;
					default:
						ESException.Throw("Unknown function!");
						break;
				}
			}
			catch (Exception e)
			{
				EngineProxy.ESExceptionProxy.ManageException(e, $"operationType: '{operationType}', '{eRPObject}'");
			}
		}

		public List<ERPObject> GetMulti(string functionName, List<string> ids, int page, int pageSize)
		{

			throw new NotImplementedException();
		}

		public ESPEvent Transcode(string payload, string routingKey, IDictionary<string, object> header)
		{
			throw new NotImplementedException();
		}

		public ESPEvent Transcode(string message, List<object> parameters, out string tag)
		{
			throw new NotImplementedException();
		}

		public string Serialize(ESPEvent eSPEvent)
		{
			throw new NotImplementedException();
		}

		public List<ERPObject> GetMassive(string functionName, int page, int pageSize)
		{
			throw new NotImplementedException();
		}
		#endregion

		public void Configure()
		{
			
			
		}

		public bool IsSWALive()
		{
			throw new NotImplementedException();
		}

		public void Dispose()
		{
			throw new NotImplementedException();
		}

		public string  Info()
		{
			return null;
		}

		public List<ESPEvent> GetCacheRelatedEvents(ESPEvent eSPEvent)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Returns null rather than an empty list, so callers must check for null.
		/// </summary>
		public List<string> GetInstances()
		{
			return null;
		}

		public string GetFileFromNamespace(string nspace)
		{
			throw new NotImplementedException();
		}
	}
}
