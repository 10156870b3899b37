using Microsoft.AspNetCore.Mvc;
using ESEngineCore.ESEAPI;
using K2Data;
using ESPEngine.BaseLibrary;
using ESPEngine.Services;
using ESPEngine.Models;

namespace K2Server.Controllers;

/// <summary>
/// Controller Class for K2Server's API.
/// </summary>
[Route("api/K2Server/APIs")]
public class K2ServerAPIs : ESPEngineController
{
    /// <summary>
    /// Reads APIs servers from Resource Kit Servers Manager
    /// </summary>
    /// <param name="Name">The name of the API server</param>
    [HttpPost("get")]
    public IActionResult RemoteAPIServers([FromBody] string Name)
    {
        // Starts null so a failure before the first step reports an empty operation name; each
        // step overwrites it so the error message names the step that threw.
        string sOperation = null;

        try
        {
            sOperation = "Read from Resource Kit Server Manager";
            LogService.Information(sOperation);
            // The result is cast to a sequence of K2AppServer, so a manager returning any other
            // type throws InvalidCastException and the call fails as an API exception.
            var oOutput = (IEnumerable<K2AppServer>)EP.ManagersProxy.GetGen("APIServers", ESPObject.CreateIds(Name), "K2ServerManager");

            sOperation = "Response";
            LogService.Information(sOperation);
            return ESResponse.ResponseOK(oOutput);
        }
        catch (Exception ex)
        {
            // No request payload is passed to the exception handler here, only the failing step
            // name.
            return EP.ESExceptionProxy.ApiException(ex, null, "Execution failed during operation '" + sOperation + "'");
        }
    }
}
