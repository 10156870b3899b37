/*
 * Exposes the read-only application-scoped settings through one shared instance,
 * MySettings.Default, also reached as MySettingsProperty.Settings; each getter reads the stored
 * value by its key and casts it to the property's type.
 */
using System.Configuration;
using System.IO.Ports;

namespace COMspits.My;

// My.Settings of the Visual Basic project; the values are in App.config (applicationSettings).
internal sealed partial class MySettings : ApplicationSettingsBase
{
    /// <summary>
    /// Synchronized wraps the instance so that reads from several threads are serialized; the
    /// wrapper is made once, when the type is first used.
    /// </summary>
    private static readonly MySettings defaultInstance = (MySettings)Synchronized(new MySettings());

    public static MySettings Default
    {
        get
        {
            return defaultInstance;
        }
    }

    [ApplicationScopedSetting()]
    public string NULLResponses
    {
        get
        {
            return (string)this["NULLResponses"];
        }
    }

    [ApplicationScopedSetting()]
    public string OKResponses
    {
        get
        {
            return (string)this["OKResponses"];
        }
    }

    [ApplicationScopedSetting()]
    public string KOResponses
    {
        get
        {
            return (string)this["KOResponses"];
        }
    }

    /// <summary>
    /// The indexer key is spelled exactly as the property is, so the App.config entry must use that
    /// same spelling.
    /// </summary>
    [ApplicationScopedSetting()]
    public int IdelSeconds
    {
        get
        {
            return (int)this["IdelSeconds"];
        }
    }

    [ApplicationScopedSetting()]
    public string PortName
    {
        get
        {
            return (string)this["PortName"];
        }
    }

    /// <summary>
    /// Parity and StopBits are typed as the System.IO.Ports enums, so App.config holds their member
    /// names; CommManager instead takes these settings as text and turns them back into enums with
    /// Enum.Parse.
    /// </summary>
    [ApplicationScopedSetting()]
    public Parity Parity
    {
        get
        {
            return (Parity)this["Parity"];
        }
    }

    [ApplicationScopedSetting()]
    public StopBits StopBits
    {
        get
        {
            return (StopBits)this["StopBits"];
        }
    }

    [ApplicationScopedSetting()]
    public int DataBits
    {
        get
        {
            return (int)this["DataBits"];
        }
    }

    [ApplicationScopedSetting()]
    public int BaudRate
    {
        get
        {
            return (int)this["BaudRate"];
        }
    }
}

internal static class MySettingsProperty
{
    internal static MySettings Settings
    {
        get
        {
            return MySettings.Default;
        }
    }
}
