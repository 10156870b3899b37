/*
 * Reads company records from "K2ServerManager" under the "Companies" key, filtered by the company,
 * user and Bad values in the request body, and returns them cast to IEnumerable<K2Company>.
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
[Route("api/K2Server/Companies")]
public class K2ServerCompanies : ESPEngineController
{
    /// <summary>
    /// Reads Company info from Resource Kit Servers Manager
    /// </summary>
    [HttpPost("get")]
    public IActionResult Get([FromBody] GetCompaniesRequest req)
    {
        string sOperation = null;

        try
        {
            sOperation = "Read from Resource Kit Server Manager";
            LogService.Information(sOperation);
            // Bad is passed as null when absent and otherwise as "True" or "False". A null body
            // makes req.Company throw, and the catch reports that with null context.
            var oOutput = (IEnumerable<K2Company>)EP.ManagersProxy.GetGen("Companies", ESPObject.CreateIds(req.Company, req.User, req.Bad == null ? null : req.Bad.ToString()), "K2ServerManager");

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
public class GetCompaniesRequest
{
    public string Company;
    public string User;
    public bool? Bad;


    /// <summary>
    /// Used here only as context text for the exception handler.
    /// </summary>
    public override string ToString()
    {
        return $"{nameof(Company)}: {Company}, {nameof(User)}: {User}, {nameof(Bad)}: {Bad}";    }
}
