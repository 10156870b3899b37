/*
 * Answers an escape check and returns the resulting boolean. It passes the configuration ID, host
 * ID, client token, formatted escape date and server token, in that order, to the "EscapeCheck"
 * read on "K2ServerManager".
 */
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
[Route("api/K2Server/Escape")]
public class K2ServerEscape : ESPEngineController
{
    /// <summary>
    /// Checks escape
    /// </summary>
    [HttpPost("check")]
    public IActionResult Check([FromBody] EscapeCheckRequest req)
    {
        string sOperation = null;

        try
        {
            sOperation = "Read from Resource Kit Server Manager";
            LogService.Information(sOperation);
            // The unboxing cast throws if the manager returns null or a non-bool, so the client
            // gets an error response rather than false.
            var oOutput = (bool)EP.ManagersProxy.GetGen("EscapeCheck", ESPObject.CreateIds(req.configurationID, req.hostID, req.clientToken, ESPUtils.FormatDateToString(req.escapeTo, false), req.serverToken), "K2ServerManager");

            sOperation = "Response";
            LogService.Information(sOperation);
            return ESResponse.ResponseOK(oOutput);
        }
        catch (Exception ex)
        {
            return EP.ESExceptionProxy.ApiException(ex, req?.ToString(), "Execution failed during operation '" + sOperation + "'");
        }
    }
}
public class EscapeCheckRequest
{
    public string configurationID;
    public string hostID;
    public string clientToken;
    /// <summary>
    /// Not nullable, so it always carries a value, DateTime.MinValue when never assigned, and that
    /// value is formatted and sent like any other.
    /// </summary>
    public DateTime escapeTo;
    public string serverToken;
    public override string ToString()
    {
        // Both tokens are masked, and this string is passed to the exception handler when
        // the check fails.
        return $"{nameof(configurationID)}: {configurationID}, {nameof(hostID)}: {hostID}, {nameof(clientToken)}: ***, {nameof(escapeTo)}: {escapeTo}, {nameof(serverToken)}: ***";    }
}
