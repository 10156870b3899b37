// Stand-in for the outside plug-in engine's host program: loads the plug-ins named in appsettings.json, starts them and
// serves their controllers (Newtonsoft JSON, names as the classes declare them: the request bodies are public fields).
using EngineHost;
using ESPEngine.Services;
using Microsoft.AspNetCore.Mvc.Filters;
using Newtonsoft.Json.Serialization;

WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
PluginEngine engine = new PluginEngine(builder.Configuration);
engine.Compose();

IMvcBuilder mvc = builder.Services.AddControllers(o => o.Filters.Add(new EngineProxyFilter(engine))).AddNewtonsoftJson(o => o.SerializerSettings.ContractResolver = new DefaultContractResolver());
foreach (PlugIn plugIn in engine.PlugIns)
    mvc.AddApplicationPart(plugIn.Assembly);

WebApplication app = builder.Build();
LogService.Logger = app.Services.GetRequiredService<ILoggerFactory>().CreateLogger("ESPEngine");
app.MapControllers();
engine.Start(app.Lifetime.ApplicationStopping);
app.Lifetime.ApplicationStopping.Register(engine.Stop);
app.Run();

namespace EngineHost
{
    /// <summary>
    /// Gives a plug-in's controller the proxy of its plug-in.
    /// </summary>
    public class EngineProxyFilter : IActionFilter
    {
        private readonly PluginEngine m_Engine;

        public EngineProxyFilter(PluginEngine engine)
        {
            m_Engine = engine;
        }

        public void OnActionExecuting(ActionExecutingContext context)
        {
            PluginEngine.Inject(context.Controller, m_Engine.ProxyOf(context.Controller.GetType().Assembly));
        }

        public void OnActionExecuted(ActionExecutedContext context)
        {
        }
    }
}
