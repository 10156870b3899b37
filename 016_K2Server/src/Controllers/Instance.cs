/*
 * Groups three host-level actions against "K2ServerManager": reading the host record, reading the
 * instance info list, and pushing a resync. The reads call GetGen with a key and cast the result
 * to K2Host or IEnumerable<K2Info>. The resync wraps the request in an ERPObject with FunctionName
 * "Resync" and sends it as a Put. sOperation names the current step, so an exception is reported
 * against it.
 */
using Microsoft.AspNetCore.Mvc;
using ESEngineCore.ESEAPI;
using K2Data;
using ESPEngine.BaseLibrary;
using ESPEngine.Services;
using ESPEngine.Models;
using ESBase.Enums;

namespace K2Server.Controllers;

/// <summary>
/// Controller Class for K2Server's API.
/// </summary>
[Route("api/K2Server/Instance")]
public class K2ServerInstance : ESPEngineController
{
    /// <summary>
    /// Reads Host on which the Resource Kit Server runs
    /// </summary>
    [HttpPost("host")]
    public IActionResult GetHost()
    {
        string sOperation = null;

        try
        {
            sOperation = "Read from Resource Kit Server Manager";
            LogService.Information(sOperation);
            // A cast to a class type lets null through, so an empty manager result reaches the
            // client as a null payload.
            var oOutput = (K2Host)EP.ManagersProxy.GetGen("Host", "K2ServerManager");

            sOperation = "Response";
            LogService.Information(sOperation);
            return ESResponse.ResponseOK(oOutput);
        }
        catch (Exception ex)
        {
            return EP.ESExceptionProxy.ApiException(ex, null, "Execution failed during operation '" + sOperation + "'");
        }
    }
    /// <summary>
    /// Reads instance info from Resource Kit Servers Manager
    /// </summary>
    [HttpPost("info")]
    public IActionResult GetInfo()
    {
        string sOperation = null;

        try
        {
            sOperation = "Read from Resource Kit Server Manager";
            LogService.Information(sOperation);
            var oOutput = (IEnumerable<K2Info>)EP.ManagersProxy.GetGen("Info", "K2ServerManager");

            sOperation = "Response";
            LogService.Information(sOperation);
            return ESResponse.ResponseOK(oOutput);
        }
        catch (Exception ex)
        {
            return EP.ESExceptionProxy.ApiException(ex, null, "Execution failed during operation '" + sOperation + "'");
        }
    }
    /// <summary>
    /// Resync Gsm
    /// </summary>
    [HttpPost("resync")]
    public IActionResult Resync([FromBody] ResyncRequest req)
    {
        string sOperation = null;

        try
        {
            sOperation = "Write to Resource Kit Server Manager";
            LogService.Information(sOperation);
            var parameters = ERPObject.GetEmptyERPObject();
            parameters.Object = req;
            // Starts with Done false; the client receives whatever the ref call below leaves in
            // OtherObj.
            parameters.OtherObj = new ResyncResponse();
            parameters.FunctionName = "Resync";
            EP.ManagersProxy.Set(OperationTypeEnum.Put, ref parameters, "K2ServerManager");

            sOperation = "Response";
            LogService.Information(sOperation);
            return ESResponse.ResponseOK(parameters.OtherObj);
        }
        catch (Exception ex)
        {
            // ResyncRequest does not override ToString, so the context text here is only its type
            // name, not the MF entries.
            return EP.ESExceptionProxy.ApiException(ex, req?.ToString(), "Execution failed during operation '" + sOperation + "'");
        }
    }
}
public class ResyncRequest
{
    public string[] MF;
}
public class ResyncResponse
{
    public bool Done = false;
}
