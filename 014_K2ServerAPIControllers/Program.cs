// K2_ServerAPI: the configuration web API (api/RemoteConfig, api/Tokens, api/LocalConfig).
// The address comes from appsettings.json ("Urls"), the K2 settings from its "settings" section.
using K2Data;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
builder.Services.Configure<K2SettingsAPI>(builder.Configuration.GetSection("settings"));
// Callers leave out query values (017 posts verifyconfiguration without Token): a non-nullable
// string parameter must not become required.
builder.Services.AddControllers(options => options.SuppressImplicitRequiredAttributeForNonNullableReferenceTypes = true)
    .AddNewtonsoftJson();

WebApplication app = builder.Build();
app.MapControllers();
app.Run();
