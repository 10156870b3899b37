/*
 * Answers a liveness POST with true without consulting any manager, and for one specific From
 * value it also logs the server's base URL. Any exception is logged as a warning and answered with
 * false instead of an error response.
 */
using Microsoft.AspNetCore.Mvc;
using ESEngineCore.ESEAPI;
using ESPEngine.BaseLibrary;
using ESPEngine.Services;
using ESBase.Enums;
using System.Net;

namespace K2Server.Controllers;

/// <summary>
/// Controller Class for K2Server's API.
/// </summary>
[Route("api/K2Server/Ping")]
public class K2ServerPing : Controller
{
    /// <summary>
    /// Do a fake ping
    /// </summary>
    [HttpPost("ping")]
    public IActionResult DoPing([FromBody] PingRequest req)
    {
        string sOperation = null;

        try
        {
            if (req is not null && req.From == "AOsetup2C")
            {
                var machinename = Dns.GetHostName();
                // local
                var ipadd = Microsoft.AspNetCore.Http.Extensions.UriHelper.GetDisplayUrl(Request).Replace("localhost", machinename).Replace(Request.Path + Request.QueryString, "/");
                sOperation = "Do Ping " + ipadd;
                LogService.Information(sOperation);
            }

            sOperation = "Response";
            LogService.Information(sOperation);
            return ESResponse.ResponseOK(true);
        }
        catch (Exception ex)
        {
            LogService.Warning(ex, sOperation);
        }
        // Reached only from the catch block, since the try always returns.
        return ESResponse.ResponseOK(false);
    }
}
public class PingRequest
{
    public string From;
    public bool? Force;


    public override string ToString()
    {
        return $"{nameof(From)}: {From}, {nameof(Force)}: {Force}";    }
}
