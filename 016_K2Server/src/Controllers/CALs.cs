/*
 * Exposes three POST endpoints that lock, unlock and list CALs by forwarding each request through
 * EP.ManagersProxy to the manager named "K2ServerManager". Lock and unlock both wrap their input
 * in an empty ERPObject with FunctionName "CALlock", and differ only in the operation type, Put
 * versus Delete. The list endpoint reads the "LockedCAL" collection instead. Each action records
 * its current step in sOperation before acting, so a failure is reported with the step that threw
 * and the request text.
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
/// Controller Class for K2Server's CALs.
/// </summary>
[Route("api/K2Server/CALs")]
public class K2ServerCALs : ESPEngineController
{
    /// <summary>
    /// Locks CAL
    /// </summary>
    [HttpPost("lock")]
    public IActionResult Lock([FromBody] LockCALRequest req)
    {
        // Reassigned before each step, so the catch block quotes whichever step was last entered.
        string sOperation = null;

        try
        {
            sOperation = "Write to Resource Kit Server Manager";
            LogService.Information(sOperation);
            var parameters = ERPObject.GetEmptyERPObject();
            parameters.Object = req;
            // Preset with Done false; the call below takes parameters by ref, and whatever
            // OtherObj holds afterwards is what the client receives.
            parameters.OtherObj = new LocksResponse();
            parameters.FunctionName = "CALlock";
            EP.ManagersProxy.Set(OperationTypeEnum.Put, ref parameters, "K2ServerManager");

            sOperation = "Response";
            LogService.Information(sOperation);
            return ESResponse.ResponseOK(parameters.OtherObj);
        }
        catch (Exception ex)
        {
            return EP.ESExceptionProxy.ApiException(ex, req?.ToString(), "Execution failed during operation '" + sOperation + "'");
        }
    }

    /// <summary>
    /// Unlocks CAL
    /// </summary>
    /// <param name="User">The name of the user</param>
    [HttpPost("unlock")]
    public IActionResult Unlock([FromBody] string User)
    {
        string sOperation = null;

        try
        {
            sOperation = "Delete from Resource Kit Server Manager";
            LogService.Information(sOperation);
            var parameters = ERPObject.GetEmptyERPObject();
            // Only the user name is sent here, unlike Lock, which sends the whole LockCALRequest.
            parameters.Object = User;
            parameters.OtherObj = new LocksResponse();
            parameters.FunctionName = "CALlock";
            EP.ManagersProxy.Set(OperationTypeEnum.Delete, ref parameters, "K2ServerManager");

            sOperation = "Response";
            LogService.Information(sOperation);
            return ESResponse.ResponseOK(parameters.OtherObj);
        }
        catch (Exception ex)
        {
            return EP.ESExceptionProxy.ApiException(ex, User, "Execution failed during operation '" + sOperation + "'");
        }
    }

    /// <summary>
    /// Reads locks from Resource Kit Servers Manager
    /// </summary>
    [HttpPost("get")]
    public IActionResult Locks()
    {
        string sOperation = null;

        try
        {
            sOperation = "Read from Resource Kit Server Manager";
            LogService.Information(sOperation);
            // The cast throws if the manager returns another type, and the catch then reports it
            // under this step's name.
            var oOutput = (IEnumerable<K2App>)EP.ManagersProxy.GetGen("LockedCAL", "K2ServerManager");

            sOperation = "Response";
            LogService.Information(sOperation);
            return ESResponse.ResponseOK(oOutput);
        }
        catch (Exception ex)
        {
            return EP.ESExceptionProxy.ApiException(ex, null, "Execution failed during operation '" + sOperation + "'");
        }
    }
}
public class LockCALRequest
{
    public string User;
    public short? MaxUsers;
    public string App;

    /// <summary>
    /// Supplies the exception handler's context text; for example, User "u1", MaxUsers null and App
    /// "A" give "User: u1, MaxUsers: , App: A".
    /// </summary>
    public override string ToString()
    {
        return $"{nameof(User)}: {User}, {nameof(MaxUsers)}: {MaxUsers}, {nameof(App )}: {App}";    }
}
public class LocksResponse
{
    public bool Done = false;
}
