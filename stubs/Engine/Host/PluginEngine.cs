// Stand-in for the outside plug-in engine's host program: composes the plug-in assemblies, gives each its proxy, starts
// providers, managers and tasks, routes the managers' calls and makes the plug-ins' databases (SQLite files).
using System.Collections.Concurrent;
using System.Composition.Hosting;
using System.Reflection;
using Cronos;
using ESBase.Enums;
using ESEngineCore;
using ESPEngine;
using ESPEngine.BaseLibrary;
using ESPEngine.BaseLibrary.ESPEngine.BaseLibrary;
using ESPEngine.Managers;
using ESPEngine.Models;
using ESPEngine.Reflection;
using ESPEngine.Services;
using MagoServices.DAL;
using Microsoft.EntityFrameworkCore;

namespace EngineHost
{
    /// <summary>
    /// The plug-ins of one assembly: its provider, the managers it named and the proxy they all share.
    /// </summary>
    public class PlugIn
    {
        public Assembly Assembly;
        public EngineProxy Proxy;
        public IESPProvider Provider;
        public List<IESPManager> Managers = new List<IESPManager>();
        public bool ConnectorsRunning;
    }

    public class PluginEngine
    {
        private readonly IConfiguration m_Settings;
        private readonly string m_DataFolder;
        private readonly string m_Subscription;
        private readonly string m_ErpCode;
        private readonly ConcurrentDictionary<Type, bool> m_Created = new ConcurrentDictionary<Type, bool>();

        public List<PlugIn> PlugIns { get; } = new List<PlugIn>();
        public List<IESPMagoManagerPlugin> ErpPlugIns { get; private set; } = new List<IESPMagoManagerPlugin>();
        public Dictionary<string, IESPManager> Managers { get; } = new Dictionary<string, IESPManager>();
        public List<IESPTask> Tasks { get; } = new List<IESPTask>();

        public PluginEngine(IConfiguration settings)
        {
            m_Settings = settings.GetSection("Engine");
            m_DataFolder = Path.Combine(AppContext.BaseDirectory, m_Settings["DataFolder"] ?? "data");
            Directory.CreateDirectory(m_DataFolder);
            m_Subscription = m_Settings["Subscription"] ?? string.Empty;
            m_ErpCode = m_Settings["ERPManagerCode"];
            EspConfiguration.CloudOrWeb = m_Settings.GetValue<bool>("CloudOrWeb");
            SubscriptionsServices.Enabled = m_Settings.GetSection("EnabledSubscriptions").Get<List<string>>() ?? new List<string>();
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Composes the plug-in assemblies named in the settings and gives every part its assembly's proxy.
        /// </summary>
        public void Compose()
        {
            List<Assembly> assemblies = (m_Settings.GetSection("Plugins").Get<List<string>>() ?? new List<string>())
                .Select(n => Assembly.Load(new AssemblyName(n))).ToList();
            using CompositionHost container = new ContainerConfiguration().WithAssemblies(assemblies).CreateContainer();
            foreach (IESPProvider provider in container.GetExports<IESPProvider>())
            {
                ProviderInfoAttribute info = provider.GetType().GetCustomAttribute<ProviderInfoAttribute>();
                provider.Code = info?.Code;
                provider.Name = info?.Name;
                provider.AssemblyName = info?.AssemblyName;
                PlugIn plugIn = new PlugIn { Assembly = provider.GetType().Assembly, Provider = provider };
                plugIn.Proxy = new EngineProxy
                {
                    ProviderProxy = new PlugInProviderProxy(this, plugIn),
                    ManagersProxy = new RoutingManagersProxy(this),
                    ESExceptionProxy = new ESExceptionProxy(),
                    DBProxy = new SqliteDBProxy(this),
                    Subscription = m_Subscription
                };
                Inject(provider, plugIn.Proxy);
                PlugIns.Add(plugIn);
            }
            ErpPlugIns = container.GetExports<IESPMagoManagerPlugin>().ToList();
            foreach (IESPMagoManagerPlugin erpPlugIn in ErpPlugIns)
                Inject(erpPlugIn, ProxyOf(erpPlugIn.GetType().Assembly));
        }

        //---------------------------------------------------------------------
        public EngineProxy ProxyOf(Assembly assembly)
        {
            return PlugIns.FirstOrDefault(p => p.Assembly == assembly)?.Proxy;
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Sets every writable EngineProxy property of a plug-in object (the plug-ins name it differently).
        /// </summary>
        public static void Inject(object part, EngineProxy proxy)
        {
            if (proxy == null)
                return;
            foreach (PropertyInfo property in part.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                if (property.PropertyType == typeof(EngineProxy) && property.CanWrite)
                    property.SetValue(part, proxy);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Starts every provider, then its tasks.
        /// </summary>
        public void Start(CancellationToken stopping)
        {
            foreach (PlugIn plugIn in PlugIns)
            {
                try
                {
                    plugIn.Provider.Start(true);
                    LogService.Information($"Provider '{plugIn.Provider.Code}' started");
                }
                catch (Exception e)
                {
                    LogService.Error(e, $"Provider '{plugIn.Provider.Code}' failed to start");
                }
            }
            PlugIns.ForEach(p => p.Proxy.ESPIsRunning = true);
            foreach (PlugIn plugIn in PlugIns)
                foreach (TaskInfo info in plugIn.Provider.GetTaskInfoList())
                {
                    IESPTask task = (IESPTask)Create(info.AssemblyName, info.ClassNamespace, $"Task '{info.TaskCode}'");
                    if (task == null)
                        continue;
                    Inject(task, plugIn.Proxy);
                    task.ParentProvider = plugIn.Provider;
                    task.Code = info.TaskCode;
                    task.Name = info.TaskName;
                    Tasks.Add(task);
                    Schedule(task, stopping);
                }
        }

        //---------------------------------------------------------------------
        public void Stop()
        {
            PlugIns.ForEach(p => p.Proxy.ESPIsRunning = false);
            foreach (PlugIn plugIn in PlugIns)
            {
                try
                {
                    plugIn.Provider.Stop();
                }
                catch (Exception e)
                {
                    LogService.Error(e, $"Provider '{plugIn.Provider.Code}' failed to stop");
                }
            }
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Creates a class a provider names by assembly and full type name (internal ones too); logs and returns null when it is missing.
        /// </summary>
        public static object Create(string assemblyName, string typeName, string what)
        {
            Type type = Assembly.Load(new AssemblyName(assemblyName)).GetType(typeName);
            if (type == null)
            {
                LogService.Error(null, $"{what}: class '{typeName}' not found in assembly '{assemblyName}'");
                return null;
            }
            return Activator.CreateInstance(type, true);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Runs a task at boot (after its delay) and at each occurrence of its cron expression.
        /// </summary>
        private void Schedule(IESPTask task, CancellationToken stopping)
        {
            if (task.IsBootStarting)
                _ = RunAfter(task, TimeSpan.FromMinutes(task.BootStartingMinutesDelay), true, stopping);
            if (!task.Schedulable || !task.DefaultScheduled)
                return;
            CronExpression cron = CronExpression.Parse(task.DefaultTimeExpression);
            _ = Task.Run(async () =>
            {
                DateTimeOffset? next;
                while ((next = cron.GetNextOccurrence(DateTimeOffset.Now, TimeZoneInfo.Local)) != null && !stopping.IsCancellationRequested)
                {
                    LogService.Information($"Task '{task.Code}' scheduled '{task.DefaultTimeExpression}', next run {next.Value:yyyy-MM-dd HH:mm}");
                    await RunAfter(task, next.Value - DateTimeOffset.Now, false, stopping);
                }
            });
        }

        //---------------------------------------------------------------------
        private static async Task RunAfter(IESPTask task, TimeSpan delay, bool boot, CancellationToken stopping)
        {
            try
            {
                await Task.Delay(delay > TimeSpan.Zero ? delay : TimeSpan.Zero, stopping);
            }
            catch (TaskCanceledException)
            {
                return;
            }
            lock (task)
            {
                try
                {
                    task.IsBootStarted = boot;
                    task.StartRequested = true;
                    task.Date = DateTime.Now;
                    LogService.Information($"Task '{task.Code}' running{(boot ? " at boot" : string.Empty)}");
                    task.GoTask();
                }
                catch (Exception e)
                {
                    LogService.Error(e, $"Task '{task.Code}' failed");
                }
                finally
                {
                    task.StartRequested = false;
                }
            }
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// A database of the plug-ins: a SQLite file per context class in the data folder, its tables made on first use.
        /// The constructor gets the options, the subscription for a string and its defaults for the rest.
        /// </summary>
        public T CreateDb<T>() where T : class
        {
            ConstructorInfo ctor = typeof(T).GetConstructors().First(c => c.GetParameters().Any(p => typeof(DbContextOptions).IsAssignableFrom(p.ParameterType)));
            object[] args = ctor.GetParameters().Select(p =>
                typeof(DbContextOptions).IsAssignableFrom(p.ParameterType) ? Options(p.ParameterType.IsGenericType ? p.ParameterType.GetGenericArguments()[0] : typeof(T))
                : p.ParameterType == typeof(string) ? m_Subscription
                : p.HasDefaultValue ? p.DefaultValue
                : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
            T db = (T)ctor.Invoke(args);
            if (!m_Created.ContainsKey(typeof(T)))
                lock (m_Created)
                    if (m_Created.TryAdd(typeof(T), true))
                        ((DbContext)(object)db).Database.EnsureCreated();
            return db;

            DbContextOptions Options(Type contextType)
            {
                DbContextOptionsBuilder builder = (DbContextOptionsBuilder)Activator.CreateInstance(typeof(DbContextOptionsBuilder<>).MakeGenericType(contextType));
                return builder.UseSqlite($"Data Source={Path.Combine(m_DataFolder, typeof(T).Name + ".db")}").Options;
            }
        }

        //---------------------------------------------------------------------
        public bool IsErpCode(string managerCode)
        {
            return !string.IsNullOrEmpty(m_ErpCode) && managerCode == m_ErpCode;
        }
    }

    //=========================================================================
    /// <summary>
    /// Starts the managers a provider names; a missing one is reported and left out.
    /// </summary>
    public class PlugInProviderProxy : ProviderProxy
    {
        private readonly PluginEngine m_Engine;
        private readonly PlugIn m_PlugIn;

        public PlugInProviderProxy(PluginEngine engine, PlugIn plugIn)
        {
            m_Engine = engine;
            m_PlugIn = plugIn;
        }

        public override void StartMyManagers(bool autostart)
        {
            foreach (ManagerInfo info in m_PlugIn.Provider.GetManagerInfoList())
            {
                IESPManager manager = (IESPManager)PluginEngine.Create(info.AssemblyName, info.ClassNamespace, $"Manager '{info.Code}' of provider '{m_PlugIn.Provider.Code}'");
                if (manager == null)
                    continue;
                PluginEngine.Inject(manager, m_PlugIn.Proxy);
                manager.ProviderCode = m_PlugIn.Provider.Code;
                manager.Code = info.Code;
                manager.Name = info.Name;
                lock (m_Engine.Managers)
                    m_Engine.Managers[info.Code] = manager;
                m_PlugIn.Managers.Add(manager);
                manager.Start(autostart);
            }
        }

        public override void StopMyManagers()
        {
            m_PlugIn.Managers.ForEach(m => m.Stop());
        }

        public override bool MyManagersAreRunning()
        {
            return m_PlugIn.Managers.Count > 0 && m_PlugIn.Managers.All(m => m.IsRunning());
        }

        // The plug-ins name no connectors: starting them only marks them running.
        public override void StartMyConnectors(string managerCode, bool autostart)
        {
            m_PlugIn.ConnectorsRunning = true;
        }

        public override void StopMyConnectors(string managerCode)
        {
            m_PlugIn.ConnectorsRunning = false;
        }

        public override bool MyConnectorsAreRunning()
        {
            return m_PlugIn.ConnectorsRunning;
        }
    }

    //=========================================================================
    /// <summary>
    /// Routes a call to the manager of the code, or for the ERP code to every ERP plug-in with the ERP data context.
    /// </summary>
    public class RoutingManagersProxy : ManagersProxy
    {
        private readonly PluginEngine m_Engine;

        public RoutingManagersProxy(PluginEngine engine)
        {
            m_Engine = engine;
        }

        public override bool Set(OperationTypeEnum operationType, ref ERPObject eRPObject, string managerCode)
        {
            if (!m_Engine.IsErpCode(managerCode))
            {
                Manager(managerCode).Set(operationType, ref eRPObject);
                return true;
            }
            foreach (IESPMagoManagerPlugin plugIn in m_Engine.ErpPlugIns)
            {
                using MagoEntities db = m_Engine.CreateDb<MagoEntities>();
                try
                {
                    if (plugIn.Set(operationType, ref eRPObject, db))
                        return true;
                }
                catch (NotImplementedException)
                {
                }
            }
            return false;
        }

        public override object GetGen(string functionName, List<string> ids, string managerCode)
        {
            if (!m_Engine.IsErpCode(managerCode))
                return Manager(managerCode).GetGen(functionName, ids ?? new List<string>());
            foreach (IESPMagoManagerPlugin plugIn in m_Engine.ErpPlugIns)
            {
                using MagoEntities db = m_Engine.CreateDb<MagoEntities>();
                try
                {
                    object result = plugIn.GetGen(functionName, ids, db);
                    if (!EngineBehaviour.IsIgnore(result))
                        return result;
                }
                catch (NotImplementedException)
                {
                }
            }
            return null;
        }

        private IESPManager Manager(string managerCode)
        {
            lock (m_Engine.Managers)
                if (m_Engine.Managers.TryGetValue(managerCode, out IESPManager manager))
                    return manager;
            throw new InvalidOperationException($"Manager '{managerCode}' is not running");
        }
    }

    //=========================================================================
    public class SqliteDBProxy : DBProxy
    {
        private readonly PluginEngine m_Engine;

        public SqliteDBProxy(PluginEngine engine)
        {
            m_Engine = engine;
        }

        public override T CreateCustomDB<T>()
        {
            return m_Engine.CreateDb<T>();
        }
    }
}
