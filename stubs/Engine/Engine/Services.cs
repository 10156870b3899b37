// Stand-in for the outside plug-in engine (namespaces ESPEngine*, ESEngineCore*, ESBase*): settings, log, errors and the controller base.
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using ESPEngine.BaseLibrary;

namespace ESPEngine
{
    /// <summary>
    /// Installation kind, set by the host from its settings.
    /// </summary>
    public static class EspConfiguration
    {
        public static bool CloudOrWeb { get; set; }

        public static bool IsCloudOrWeb()
        {
            return CloudOrWeb;
        }
    }
}

namespace ESPEngine.Services
{
    /// <summary>
    /// The engine log; the host sets Logger.
    /// </summary>
    public static class LogService
    {
        public static ILogger Logger { get; set; } = NullLogger.Instance;

        public static void Information(string message) => Logger.LogInformation("{Message}", message);
        public static void Warning(string message) => Logger.LogWarning("{Message}", message);
        public static void Warning(Exception ex, string message) => Logger.LogWarning(ex, "{Message}", message);
        public static void Error(Exception ex, string message) => Logger.LogError(ex, "{Message}", message);
    }

    /// <summary>
    /// Subscriptions the host's settings list as enabled.
    /// </summary>
    public static class SubscriptionsServices
    {
        public static ICollection<string> Enabled { get; set; } = new List<string>();

        public static bool IsEnabled(string subscription)
        {
            return !string.IsNullOrWhiteSpace(subscription) && Enabled.Contains(subscription);
        }
    }
}

namespace ESEngineCore.BaseLibrary
{
    public class ESException : Exception
    {
        public ESException(string message) : base(message)
        {
        }

        public static void Throw(string message)
        {
            throw new ESException(message);
        }
    }

    /// <summary>
    /// A failure whose message is the whole report.
    /// </summary>
    public class ESMessageException : ESException
    {
        public ESMessageException(string message) : base(message)
        {
        }

        public static new void Throw(string message)
        {
            throw new ESMessageException(message);
        }
    }
}

namespace ESEngineCore.ESEAPI
{
    public static class ESResponse
    {
        public static IActionResult ResponseOK(object value)
        {
            return new OkObjectResult(value);
        }
    }

    /// <summary>
    /// Base of the plug-ins' controllers; the host sets EP to the plug-in's proxy.
    /// </summary>
    public abstract class ESPEngineController : Controller
    {
        public EngineProxy EP { get; set; }
    }
}
