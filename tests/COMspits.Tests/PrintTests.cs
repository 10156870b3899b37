using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace COMspits.Tests;

// Runs COMspits.exe as it is started (mono COMspits.exe file, on an Xvfb display) on the printer stand-in
// of stubs/Printer. The message boxes it shows are read from Mono's call trace of MessageBox.Show, and
// each is closed with Enter, pressed through the XTEST extension of the display.
public class PrintTests(PrintTests.Xvfb x) : IDisposable, IClassFixture<PrintTests.Xvfb>
{
    private const string Failed = "Invio dati alla porta seriale fallito";
    /// <summary>
    /// A new folder for each test, since xUnit creates a class instance per test; Dispose deletes
    /// it along with everything the test wrote.
    /// </summary>
    private readonly string dir = Directory.CreateTempSubdirectory("comspits").FullName;
    private Process printer;
    private readonly Dictionary<string, string> settings = [];

    private string Port => Path.Combine(dir, "port");
    private string Log => Path.Combine(dir, "received");

    [Fact]
    public void PrintsEachPieceWithItsControlCharactersAndEndsOnOK()
    {
        StartPrinter("{\"*\": \"OK\"}");
        // § splits a line into pieces and {CR}, {ESC} etc. become control characters; the empty
        // pieces before the first § and after the last are not among the four received.
        var (boxes, received) = Run(WriteFile("Scontrino{CR}{LF}\n{ESC}@§{STX}TOT 12,50{ETX}§\n§{GS}V{NUL}\n"));
        Assert.Empty(boxes);
        Assert.Equal(new[] { "Scontrino\r\n", "\u001b@", "\u0002TOT 12,50\u0003", "\u001dV\0" }.Select(Hex), received);
    }

    [Fact]
    public void KOReplyStopsPrintingWithTheFailureBox()
    {
        // "ER{*}{*}" of KOResponses: {*} stands for any one character.
        StartPrinter("{\"*\": \"OK\", \"B\": \"ER07\"}");
        // Printing stops at the first KO reply: B is sent and answered ER07, so C never reaches
        // the printer.
        var (boxes, received) = Run(WriteFile("A\nB\nC\n"));
        Assert.Equal(new[] { Failed }, boxes);
        Assert.Equal(new[] { "A", "B" }.Select(Hex), received);
    }

    [Fact]
    public void KOReplyAlsoStopsThePiecesLeftOnItsLine()
    {
        StartPrinter("{\"*\": \"OK\", \"B\": \"KO\"}");
        var (boxes, received) = Run(WriteFile("A§B§C\nD\n"));
        Assert.Equal(new[] { Failed }, boxes);
        Assert.Equal(new[] { "A", "B" }.Select(Hex), received);
    }

    // An empty replies setting has no entries. Without KO replies, a reply not yet OK is waited on ({DC3} is trimmed
    // in the first round, {ACK} only in the next, which then finds OK); without OK replies, each piece has one wait.
    [Theory]
    [InlineData("KOResponses", "{DC3}{ACK}OK")]
    [InlineData("OKResponses", "")]
    public void EmptyRepliesSettingHasNoEntries(string setting, string reply)
    {
        settings[setting] = "";
        StartPrinter("{\"*\": \"" + reply + "\"}");
        var (boxes, received) = Run(WriteFile("A\nB\n"));
        Assert.Empty(boxes);
        Assert.Equal(new[] { "A", "B" }.Select(Hex), received);
    }

    [Fact]
    public void IgnorableReplyBeforeOKIsTrimmed()
    {
        StartPrinter("{\"*\": \"{ACK}OK\"}");
        var (boxes, received) = Run(WriteFile("A\nB\n"));
        Assert.Empty(boxes);
        Assert.Equal(new[] { "A", "B" }.Select(Hex), received);
    }

    [Fact]
    public void WithoutFileArgumentAsksForIt()
    {
        // No printer is started, so received is empty and only the box is checked.
        Assert.Equal(new[] { "Il primo parametro deve essere il nome del file da stampare" }, Run().Boxes);
    }

    [Fact]
    public void MissingFileIsReportedAndNothingSent()
    {
        StartPrinter("{\"*\": \"OK\"}");
        var missing = Path.Combine(dir, "manca.txt");
        var (boxes, received) = Run(missing);
        Assert.Equal(new[] { "Impossibile aprire il file '" + missing + "'" }, boxes);
        Assert.Empty(received);
    }

    [Fact]
    public void PortThatDoesNotOpenIsAFailure()
    {
        // No StartPrinter: the configured port never exists, so the open fails before any piece is
        // sent.
        Assert.Equal(new[] { Failed }, Run(WriteFile("A\n")).Boxes);
    }

    public void Dispose()
    {
        if (printer is not null)
        {
            printer.Kill(true);
            printer.WaitForExit();
        }

        Directory.Delete(dir, true);
    }

    private static string Meta(string key) =>
        typeof(PrintTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == key).Value;

    private static string Hex(string command) => Convert.ToHexString(Encoding.Latin1.GetBytes(command)).ToLowerInvariant();

    private string WriteFile(string text)
    {
        var file = Path.Combine(dir, "scontrino.txt");
        File.WriteAllText(file, text);
        return file;
    }

    private void StartPrinter(string replies)
    {
        File.WriteAllText(Path.Combine(dir, "replies.json"), replies);
        printer = Process.Start("python3", [Path.Combine(Meta("PrinterStub"), "printer.py"), Port, Path.Combine(dir, "replies.json"), Log]);
        // Waits at most 100 × 50 ms = 5 s; on timeout the test goes on and the program's open is
        // what fails.
        for (var i = 0; i < 100 && !File.Exists(Port); i++)
        {
            Thread.Sleep(50);
        }
    }

    // The program is copied beside a config whose PortName is this test's pty.
    private (string[] Boxes, string[] Received) Run(params string[] args)
    {
        var exe = Path.Combine(dir, "COMspits.exe");
        File.Copy(Meta("COMspitsExe"), exe);
        var config = XDocument.Load(Meta("COMspitsExe") + ".config");
        // Single throws if PortName is missing or listed twice, so a changed config fails the
        // test.
        config.Descendants("setting").Single(s => (string)s.Attribute("name") == "PortName").Element("value").Value = Port;
        foreach (var (name, value) in settings)
        {
            // Each entry of settings replaces the value of the setting with that name.
            config.Descendants("setting").Single(s => (string)s.Attribute("name") == name).Element("value").Value = value;
        }

        config.Save(exe + ".config");

        // The trace prints an ENTER line with the arguments of each MessageBox.Show call to
        // stdout; this is the only way the boxes are read.
        var start = new ProcessStartInfo("mono", ["--trace=M:System.Windows.Forms.MessageBox:Show", exe, .. args])
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        start.Environment["DISPLAY"] = x.Name;
        start.Environment["MONO_CONFIG"] = Path.Combine(Meta("PrinterStub"), "mono-pty.config");
        using var program = Process.Start(start);
        // stderr is drained but unused and stdout is read in the background, so a full pipe cannot
        // block the program while the loop runs.
        program.ErrorDataReceived += (_, _) => { };
        program.BeginErrorReadLine();
        var output = program.StandardOutput.ReadToEndAsync();
        var deadline = DateTime.UtcNow.AddSeconds(40);
        // Each 300 ms the program is still running, Enter is pressed to close any open box; after
        // 40 s the loop gives up.
        while (!program.WaitForExit(300) && DateTime.UtcNow < deadline)
        {
            x.PressEnter();
        }

        var exited = program.HasExited;
        if (!exited)
        {
            program.Kill(true);
        }

        program.WaitForExit();
        // Asserted only after the kill, so a hung program is ended and its trace shows in the
        // failure message.
        Assert.True(exited, "COMspits did not end: " + output.Result);
        // Group 1 is the box text, the first string argument, matched only when the next argument
        // is the caption COMspits.
        var boxes = Regex.Matches(output.Result, @"ENTER: System\.Windows\.Forms\.MessageBox:Show .*?\(\[STRING:\w+:(.*?)\], \[STRING:\w+:COMspits\]")
            .Select(m => m.Groups[1].Value).ToArray();
        return (boxes, File.Exists(Log) ? File.ReadAllLines(Log) : []);
    }

    // One Xvfb server for the class; the tests of the class run one after the other.
    public sealed class Xvfb : IDisposable
    {
        /// <summary>
        /// -displayfd 1 makes the server write its display number to stdout once it is ready; -ac
        /// lets any client connect.
        /// </summary>
        private readonly Process server = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -ac -nolisten tcp -screen 0 1024x768x24")
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        });

        private readonly IntPtr display;
        private readonly byte enter;

        public Xvfb()
        {
            server.BeginErrorReadLine();
            Name = ":" + server.StandardOutput.ReadLine();
            display = XOpenDisplay(Name);
            // 0xff0d is the X keysym for Return; its keycode depends on the server's keymap, so it
            // is looked up.
            enter = XKeysymToKeycode(display, 0xff0d);
        }

        public string Name { get; }

        public void PressEnter()
        {
            // A press and a release make one keystroke; XFlush sends them at once rather than
            // leaving them buffered.
            XTestFakeKeyEvent(display, enter, true, 0);
            XTestFakeKeyEvent(display, enter, false, 0);
            XFlush(display);
        }

        public void Dispose()
        {
            XCloseDisplay(display);
            server.Kill();
            server.WaitForExit();
        }
    }

    [DllImport("libX11.so.6")]
    private static extern IntPtr XOpenDisplay(string name);

    [DllImport("libX11.so.6")]
    private static extern byte XKeysymToKeycode(IntPtr display, nuint keysym);

    [DllImport("libX11.so.6")]
    private static extern int XFlush(IntPtr display);

    [DllImport("libX11.so.6")]
    private static extern int XCloseDisplay(IntPtr display);

    [DllImport("libXtst.so.6")]
    private static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, bool isPress, nuint delay);
}
