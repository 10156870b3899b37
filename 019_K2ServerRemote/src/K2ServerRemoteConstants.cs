/*
 * Holds the string constants that identify this plug-in to the engine: the assembly name, the
 * route, the display descriptions, and the codes and names under which the provider and manager
 * are registered.
 */
using ESBase.Enums;
using ESEngineCore.BaseLibrary;
using ESPEngine.BaseLibrary;
using ESPEngine.Models;
using ESPEngine.Reflection;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using System.Composition;
using System.Net.Http;
using System.Net.Mime;
using System.Resources;
using System.Text.Json;
using static System.Text.Json.JsonElement;

namespace K2ServerRemote
{
	class K2ServerRemoteConstants
		{
		#region PRIVATE CONSTANTS

		#endregion

		#region PUBLIC CONSTANTS

		/// <summary>
		/// The assembly name and the route share one value; the provider and manager registrations
		/// append class names to the assembly name to form full type names.
		/// </summary>
		public const string K2ServerRemoteAssemblyName = "K2ServerRemote";
		public const string K2ServerRemoteRoute = "K2ServerRemote";
		public const string K2ServerRemoteDescription  = "Resource Kit Server Remote";
		
		public const string K2ServerRemoteProvider = "K2ServerRemoteProvider";
		public const string K2ServerRemoteProviderDescription = "Resource Kit Server Remote Provider";
		
		public const string K2ServerRemoteManager = "K2ServerRemoteManager";
		public const string K2ServerRemoteManagerDescription = "Resource Kit Server Remote Manager";

		#endregion
	}
}
