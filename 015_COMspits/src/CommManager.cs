using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace COMspits;

/// <summary>
/// The serial port the form prints on: it takes the port settings as text, sends each command, shows
/// the traffic in DisplayWindow and gathers what the printer answers in IncomingBuffer.
/// </summary>
public class CommManager
{
    public enum TransmissionType
    {
        Text
    }

    private readonly SerialPort comPort = new SerialPort();
    // Mono never raises SerialPort.DataReceived, so the port is read by a timer of the form's thread,
    // which ticks while the form waits pumping messages.
    private readonly Timer readTimer = new Timer();

    public CommManager()
    {
        readTimer.Interval = 50;
        readTimer.Tick += ReadTick;
    }

    public string PortName { get; set; }
    public string Parity { get; set; }
    public string StopBits { get; set; }
    public string DataBits { get; set; }
    public string BaudRate { get; set; }
    public TransmissionType CurrentTransmissionType { get; set; }
    public RichTextBox DisplayWindow { get; set; }
    public string IncomingBuffer { get; set; }

    public bool OpenPort()
    {
        try
        {
            if (comPort.IsOpen)
            {
                comPort.Close();
            }

            comPort.PortName = PortName;
            comPort.BaudRate = int.Parse(BaudRate);
            comPort.DataBits = int.Parse(DataBits);
            comPort.Parity = (global::System.IO.Ports.Parity)Enum.Parse(typeof(global::System.IO.Ports.Parity), Parity);
            comPort.StopBits = (global::System.IO.Ports.StopBits)Enum.Parse(typeof(global::System.IO.Ports.StopBits), StopBits);
            comPort.Open();
            IncomingBuffer = string.Empty;
            readTimer.Start();
            DisplayData("Porta " + PortName + " aperta" + Environment.NewLine);
            return true;
        }
        catch (Exception ex)
        {
            DisplayData(ex.Message + Environment.NewLine);
            return false;
        }
    }

    public void WriteData(string msg)
    {
        comPort.Write(msg);
        DisplayData(msg + Environment.NewLine);
    }

    public void ClosePort()
    {
        readTimer.Stop();
        if (comPort.IsOpen)
        {
            comPort.Close();
        }
    }

    private void ReadTick(object sender, EventArgs e)
    {
        if (comPort.IsOpen && comPort.BytesToRead > 0)
        {
            var msg = comPort.ReadExisting();
            IncomingBuffer += msg;
            DisplayData(msg + Environment.NewLine);
        }
    }

    private void DisplayData(string msg)
    {
        if (DisplayWindow is not null)
        {
            DisplayWindow.AppendText(msg);
        }
    }
}
