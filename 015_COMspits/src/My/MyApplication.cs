/*
 * Starts the program through the Visual Basic application framework: Main sets the text-rendering
 * default, then runs the one MyApplication held by MyProject, which creates the COMspits form as
 * main form and ends when that form closes.
 */
using Microsoft.VisualBasic.ApplicationServices;

namespace COMspits.My;

// Application framework of the Visual Basic project: My.Application and the start that shows the form.
internal partial class MyApplication : WindowsFormsApplicationBase
{
    [global::System.STAThread()]
    internal static void Main(string[] Args)
    {
        // This must come before any window is created; Run creates the form only afterwards.
        global::System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(UseCompatibleTextRendering);
        MyProject.Application.Run(Args);
    }

    public MyApplication() : base(AuthenticationMode.Windows)
    {
        IsSingleInstance = false;
        EnableVisualStyles = true;
        ShutdownStyle = ShutdownMode.AfterMainFormCloses;
    }

    protected override void OnCreateMainForm()
    {
        MainForm = new global::COMspits.COMspits();
    }
}

internal static class MyProject
{
    private static readonly MyApplication m_Application = new MyApplication();

    internal static MyApplication Application
    {
        get
        {
            return m_Application;
        }
    }
}
