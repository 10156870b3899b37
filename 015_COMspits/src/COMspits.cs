/*
 * Sends a text file to a serial port one command at a time, waiting for the device's reply to each
 * command before sending the next. When the form is first shown, COMspits_Shown takes the file
 * path from the launch arguments and loads §-separated response lists from settings. It then opens
 * the port through CommManager and sends each line piece after turning {NAME} tokens into ASCII
 * control characters. After every send it pumps the message loop until IdleTick stops idleTimer.
 * It then strips ignorable replies from CommManager's IncomingBuffer and looks for a success or
 * failure reply. The form closes itself when the work is done or fails.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using COMspits.My;

namespace COMspits;

public partial class COMspits : global::System.Windows.Forms.Form
{
    public COMspits()
    {
        // All work runs from the Shown handler, which fires after the form is first displayed, so
        // lblLine and rtbDisplay can show progress while the file is sent.
        Shown += new global::System.EventHandler(COMspits_Shown);
        comm = new CommManager();
        // Assigning through the idleTimer property rather than the field is what attaches IdleTick
        // to the timer's Tick event.
        idleTimer = new global::System.Windows.Forms.Timer();
        InitializeComponent();
    }

    /// <summary>
    /// Serial link wrapper, configured and opened in COMspits_Shown, where its IncomingBuffer is
    /// also read and trimmed after each send.
    /// </summary>
    private CommManager comm;
    private global::System.Windows.Forms.Timer _idleTimer;

    /// <summary>
    /// Replacing the timer moves the IdleTick handler with it: the old timer is unsubscribed and
    /// the new one subscribed, so only the current timer drives IdleTick.
    /// </summary>
    private global::System.Windows.Forms.Timer idleTimer
    {
        get
        {
            return _idleTimer;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            // A fresh delegate still unsubscribes correctly, because delegate removal compares
            // target and method, not the delegate instance.
            var value1 = new global::System.EventHandler(IdleTick);
            if (_idleTimer is not null)
            {
                _idleTimer.Tick -= value1;
            }

            _idleTimer = value;
            if (_idleTimer is not null)
            {
                _idleTimer.Tick += value1;
            }
        }
    }

    private bool doIdle;
    /// <summary>
    /// Expands the {NAME} tokens for ASCII control codes 0 to 31 into the matching characters, in
    /// place through ref. For example "{ESC}@{CR}{LF}" becomes four characters: ESC, '@', CR, LF.
    /// An unknown token such as {DEL} is left as written. Each replacement yields only a control
    /// character, so no step can create a token for a later step.
    /// </summary>
    private void ReplaceASCII(ref string CmdLine)
    {
        CmdLine = CmdLine.Replace("{NUL}", Conversions.ToString(ControlChars.NullChar));
        CmdLine = CmdLine.Replace("{SOH}", Conversions.ToString(Strings.ChrW(1)));
        CmdLine = CmdLine.Replace("{STX}", Conversions.ToString(Strings.ChrW(2)));
        CmdLine = CmdLine.Replace("{ETX}", Conversions.ToString(Strings.ChrW(3)));
        CmdLine = CmdLine.Replace("{EOT}", Conversions.ToString(Strings.ChrW(4)));
        CmdLine = CmdLine.Replace("{ENQ}", Conversions.ToString(Strings.ChrW(5)));
        CmdLine = CmdLine.Replace("{ACK}", Conversions.ToString(Strings.ChrW(6)));
        CmdLine = CmdLine.Replace("{BEL}", Conversions.ToString(Strings.ChrW(7)));
        CmdLine = CmdLine.Replace("{BS}", Conversions.ToString(Strings.ChrW(8)));
        CmdLine = CmdLine.Replace("{HT}", Conversions.ToString(Strings.ChrW(9)));
        CmdLine = CmdLine.Replace("{LF}", Conversions.ToString(Strings.ChrW(10)));
        CmdLine = CmdLine.Replace("{VT}", Conversions.ToString(Strings.ChrW(11)));
        CmdLine = CmdLine.Replace("{FF}", Conversions.ToString(Strings.ChrW(12)));
        CmdLine = CmdLine.Replace("{CR}", Conversions.ToString(Strings.ChrW(13)));
        CmdLine = CmdLine.Replace("{SO}", Conversions.ToString(Strings.ChrW(14)));
        CmdLine = CmdLine.Replace("{SI}", Conversions.ToString(Strings.ChrW(15)));
        CmdLine = CmdLine.Replace("{DLE}", Conversions.ToString(Strings.ChrW(16)));
        CmdLine = CmdLine.Replace("{DC1}", Conversions.ToString(Strings.ChrW(17)));
        CmdLine = CmdLine.Replace("{DC2}", Conversions.ToString(Strings.ChrW(18)));
        CmdLine = CmdLine.Replace("{DC3}", Conversions.ToString(Strings.ChrW(19)));
        CmdLine = CmdLine.Replace("{DC4}", Conversions.ToString(Strings.ChrW(20)));
        CmdLine = CmdLine.Replace("{NAK}", Conversions.ToString(Strings.ChrW(21)));
        CmdLine = CmdLine.Replace("{SYN}", Conversions.ToString(Strings.ChrW(22)));
        CmdLine = CmdLine.Replace("{ETB}", Conversions.ToString(Strings.ChrW(23)));
        CmdLine = CmdLine.Replace("{CAN}", Conversions.ToString(Strings.ChrW(24)));
        CmdLine = CmdLine.Replace("{EM}", Conversions.ToString(Strings.ChrW(25)));
        CmdLine = CmdLine.Replace("{SUB}", Conversions.ToString(Strings.ChrW(26)));
        CmdLine = CmdLine.Replace("{ESC}", Conversions.ToString(Strings.ChrW(27)));
        CmdLine = CmdLine.Replace("{FS}", Conversions.ToString(Strings.ChrW(28)));
        CmdLine = CmdLine.Replace("{GS}", Conversions.ToString(Strings.ChrW(29)));
        CmdLine = CmdLine.Replace("{RS}", Conversions.ToString(Strings.ChrW(30)));
        CmdLine = CmdLine.Replace("{US}", Conversions.ToString(Strings.ChrW(31)));
    }

    /// <summary>
    /// Stops the timer on its first tick, which makes idleTimer.Enabled false and releases the
    /// DoEvents wait loop in COMspits_Shown.
    /// </summary>
    private void IdleTick(object aTimer, global::System.EventArgs e)
    {
        idleTimer.Stop();
    }

    [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
    private void COMspits_Shown(object sender, global::System.EventArgs e)
    {
        // The path is the first command-line argument or, failing that, the first activation data
        // entry of the AppDomain setup; any further values are ignored.
        var stampafile = string.Empty;
        if (MyProject.Application.CommandLineArgs.Count > 0)
        {
            stampafile = MyProject.Application.CommandLineArgs[0];
        }
        else if (AppDomain.CurrentDomain.SetupInformation.ActivationArguments is not null && AppDomain.CurrentDomain.SetupInformation.ActivationArguments.ActivationData is not null && AppDomain.CurrentDomain.SetupInformation.ActivationArguments.ActivationData.Length > 0)
        {
            stampafile = AppDomain.CurrentDomain.SetupInformation.ActivationArguments.ActivationData[0];
        }

        // A blank or missing path skips all work and only shows the usage message before the form
        // closes.
        if (!string.IsNullOrWhiteSpace(stampafile))
        {
            var line = default(string);
            // Ignorable replies keep empty entries. An empty entry does no harm, because
            // StartsWith of an empty string matches and Substring(0) leaves the buffer unchanged.
            var nullSafe = MySettingsProperty.Settings.NULLResponses.Split(new char[] { '§' });
            int index;
            {
                var withBlock = nullSafe;
                var loopTo = withBlock.Length - 1;
                for (index = 0; index <= loopTo; index++)
                    ReplaceASCII(ref withBlock[index]);
            }

            // OK and KO lists drop empty entries, so a blank setting yields a zero-length array,
            // and that turns its check off below.
            var parseOK = MySettingsProperty.Settings.OKResponses.Split(new char[] { '§' }, StringSplitOptions.RemoveEmptyEntries);
            {
                var withBlock = parseOK;
                var loopTo1 = withBlock.Length - 1;
                for (index = 0; index <= loopTo1; index++)
                    ReplaceASCII(ref withBlock[index]);
            }

            var parseKO = MySettingsProperty.Settings.KOResponses.Split(new char[] { '§' }, StringSplitOptions.RemoveEmptyEntries);
            {
                var withBlock = parseKO;
                var loopTo2 = withBlock.Length - 1;
                for (index = 0; index <= loopTo2; index++)
                    ReplaceASCII(ref withBlock[index]);
            }

            // checked makes a seconds value too large for milliseconds throw OverflowException
            // instead of wrapping, and nothing here catches it; Timer.Interval itself rejects zero
            // or negative values.
            idleTimer.Interval = checked(MySettingsProperty.Settings.IdelSeconds * 1000);
            try
            {
                // File number 1 is what EOF, LineInput and FileClose use below. If opening fails,
                // the form shows the message and closes without touching the port.
                FileSystem.FileOpen(1, stampafile, OpenMode.Input);
            }
            catch (global::System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Interaction.MsgBox("Impossibile aprire il file '" + stampafile + "'", MsgBoxStyle.OkOnly);
                Close();
                ProjectData.ClearProjectError();
                return;
            }

            comm.PortName = MySettingsProperty.Settings.PortName;
            comm.CurrentTransmissionType = CommManager.TransmissionType.Text;
            // Parity and StopBits are cast to int and passed as numeric text, so CommManager
            // receives for example "1" rather than a name.
            comm.Parity = Conversions.ToString((int)MySettingsProperty.Settings.Parity);
            comm.StopBits = Conversions.ToString((int)MySettingsProperty.Settings.StopBits);
            comm.DataBits = Conversions.ToString(MySettingsProperty.Settings.DataBits);
            comm.BaudRate = Conversions.ToString(MySettingsProperty.Settings.BaudRate);
            comm.DisplayWindow = rtbDisplay;
            // PrintError starts true, so a port that fails to open falls through to the failure
            // message. Once the port is open, both flags are set to the state of a command that
            // has just succeeded.
            var PrintEnded = false;
            var PrintError = true;
            {
                var withBlock = comm;
                if (withBlock.OpenPort())
                {
                    PrintEnded = true;
                    PrintError = false;
                    // Reading stops at end of file, after a KO reply (PrintError true), or if
                    // PrintEnded is false. The non-short-circuit & evaluates EOF on every pass.
                    while (!FileSystem.EOF(1) & PrintEnded & !PrintError)
                    {
                        line = FileSystem.LineInput(1);
                        // One file line may hold several commands separated by §. Each is sent and
                        // answered in turn, and the empty pieces left by doubled or trailing
                        // separators are skipped.
                        foreach (var item in line.Split(new char[] { '§' }))
                        {
                            line = item;
                            if ((line ?? "") != "" & !PrintError)
                            {
                                // The label shows the piece before token expansion, so {ESC} and
                                // similar tokens appear as written.
                                this.lblLine.Text = line;
                                ReplaceASCII(ref line);
                                withBlock.WriteData(line);
                                var RispondiBene = true;
                                // Repeats a wait of IdelSeconds until an OK or KO reply has been
                                // seen. While neither turns up, the loop keeps waiting.
                                while (RispondiBene)
                                {
                                    idleTimer.Start();
                                    // DoEvents keeps UI and timer messages flowing, and the loop
                                    // ends only when IdleTick stops the timer.
                                    while (idleTimer.Enabled)
                                        global::System.Windows.Forms.Application.DoEvents();
                                    // Ignorable replies are stripped from the front of the buffer
                                    // first, so they cannot hide an OK or KO reply behind them.
                                    // Entries are tried in order, and each one tests the buffer as
                                    // already shortened by the entries before it.
                                    if (nullSafe.Length > 0 & (withBlock.IncomingBuffer ?? "") != "")
                                    {
                                        foreach (var stringa in nullSafe)
                                        {
                                            // {*} stands for any one character. The loop counts
                                            // occurrences to find how many buffer characters the
                                            // response covers: each three-character {*} matches
                                            // one character, so offset drops by 2 per occurrence.
                                            // For "OK{*}" (length 5) offset is 3, and a buffer
                                            // "OK7rest" becomes "rest".
                                            if (stringa.IndexOf("{*}") >= 0)
                                            {
                                                var pattern = default(string);
                                                int pos = 0;
                                                int offset = stringa.Length;
                                                while (stringa.IndexOf("{*}", pos) >= 0)
                                                {
                                                    pos = stringa.IndexOf("{*}", pos) + 3;
                                                    offset -= 2;
                                                }

                                                // Escape order matters. [ goes first so the brackets
                                                // added later stay intact, and ? is escaped before
                                                // {*} becomes the one-character wildcard. * is
                                                // escaped only after {*} is gone, so the wildcard
                                                // itself stays unescaped, and # is escaped because
                                                // Like reads it as a digit. The trailing * lets more
                                                // data follow the reply.
                                                pattern = stringa.Replace("[", "[[]");
                                                pattern = pattern.Replace("?", "[?]");
                                                pattern = pattern.Replace("{*}", "?");
                                                pattern = pattern.Replace("*", "[*]");
                                                pattern = pattern.Replace("#", "[#]");
                                                pattern += "*";
                                                if (LikeOperator.LikeString(withBlock.IncomingBuffer, pattern, CompareMethod.Binary))
                                                {
                                                    withBlock.IncomingBuffer = withBlock.IncomingBuffer.Substring(offset);
                                                }
                                            }
                                            else if (withBlock.IncomingBuffer.StartsWith(stringa, StringComparison.Ordinal))
                                            {
                                                withBlock.IncomingBuffer = withBlock.IncomingBuffer.Substring(stringa.Length);
                                            }
                                        }
                                    }

                                    // With OK responses configured, a piece counts as done only
                                    // once one of them is found at the front of the buffer. With
                                    // none configured, PrintEnded keeps its true value and a
                                    // single wait is enough.
                                    if (parseOK.Length > 0)
                                    {
                                        PrintEnded = false;
                                        if ((withBlock.IncomingBuffer ?? "") != "")
                                        {
                                            foreach (var stringa in parseOK)
                                            {
                                                if (stringa.IndexOf("{*}") >= 0)
                                                {
                                                    var pattern = default(string);
                                                    int pos = 0;
                                                    int offset = stringa.Length;
                                                    while (stringa.IndexOf("{*}", pos) >= 0)
                                                    {
                                                        pos = stringa.IndexOf("{*}", pos) + 3;
                                                        offset -= 2;
                                                    }

                                                    pattern = stringa.Replace("[", "[[]");
                                                    pattern = pattern.Replace("?", "[?]");
                                                    pattern = pattern.Replace("{*}", "?");
                                                    pattern = pattern.Replace("*", "[*]");
                                                    pattern = pattern.Replace("#", "[#]");
                                                    pattern += "*";
                                                    if (LikeOperator.LikeString(withBlock.IncomingBuffer, pattern, CompareMethod.Binary))
                                                    {
                                                        // Each matching OK entry consumes its own text, but
                                                        // a single match is enough to end the wait for this
                                                        // piece.
                                                        PrintEnded = true;
                                                        withBlock.IncomingBuffer = withBlock.IncomingBuffer.Substring(offset);
                                                    }
                                                }
                                                else if (withBlock.IncomingBuffer.StartsWith(stringa, StringComparison.Ordinal))
                                                {
                                                    PrintEnded = true;
                                                    withBlock.IncomingBuffer = withBlock.IncomingBuffer.Substring(stringa.Length);
                                                }
                                            }
                                        }
                                    }

                                    // KO responses are checked only when no OK was found in this
                                    // round. A match ends the wait, and through PrintError it
                                    // stops the remaining pieces and lines.
                                    if (PrintEnded)
                                    {
                                        RispondiBene = false;
                                    }
                                    else if (parseKO.Length > 0 & (withBlock.IncomingBuffer ?? "") != "")
                                    {
                                        foreach (var stringa in parseKO)
                                        {
                                            if (stringa.IndexOf("{*}") >= 0)
                                            {
                                                var pattern = default(string);
                                                int pos = 0;
                                                int offset = stringa.Length;
                                                while (stringa.IndexOf("{*}", pos) >= 0)
                                                {
                                                    pos = stringa.IndexOf("{*}", pos) + 3;
                                                    offset -= 2;
                                                }

                                                pattern = stringa.Replace("[", "[[]");
                                                pattern = pattern.Replace("?", "[?]");
                                                pattern = pattern.Replace("{*}", "?");
                                                pattern = pattern.Replace("*", "[*]");
                                                pattern = pattern.Replace("#", "[#]");
                                                pattern += "*";
                                                if (LikeOperator.LikeString(withBlock.IncomingBuffer, pattern, CompareMethod.Binary))
                                                {
                                                    PrintError = true;
                                                    withBlock.IncomingBuffer = withBlock.IncomingBuffer.Substring(offset);
                                                }
                                            }
                                            else if (withBlock.IncomingBuffer.StartsWith(stringa, StringComparison.Ordinal))
                                            {
                                                PrintError = true;
                                                withBlock.IncomingBuffer = withBlock.IncomingBuffer.Substring(stringa.Length);
                                            }
                                        }
                                    }

                                    if (PrintError)
                                    {
                                        RispondiBene = false;
                                    }
                                }
                            }
                        }
                    }

                    // The port is closed only when OpenPort succeeded, while the input file is
                    // closed in either case.
                    withBlock.ClosePort();
                }

                FileSystem.FileClose(1);
            }

            // Shown both when the port failed to open and when a KO reply was received.
            if (PrintError)
            {
                Interaction.MsgBox("Invio dati alla porta seriale fallito", MsgBoxStyle.OkOnly);
            }
        }
        else
        {
            Interaction.MsgBox("Il primo parametro deve essere il nome del file da stampare", MsgBoxStyle.OkOnly);
        }

        // The form closes after every run, whether the file was sent, sending failed, or no path
        // was given.
        Close();
    }
}
