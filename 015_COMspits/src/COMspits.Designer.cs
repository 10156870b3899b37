namespace COMspits;

[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
public partial class COMspits : global::System.Windows.Forms.Form
{

    // Form esegue l'override del metodo dispose per pulire l'elenco dei componenti.
    [global::System.Diagnostics.DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (disposing && components is not null)
            {
                components.Dispose();
            }
        }
        finally
        {
            base.Dispose(disposing);
        }
    }

    // Richiesto da Progettazione Windows Form
    private global::System.ComponentModel.IContainer components;

    // NOTA: la procedura che segue è richiesta da Progettazione Windows Form
    // Può essere modificata in Progettazione Windows Form.  
    // Non modificarla nell'editor del codice.
    [global::System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
        this.lblLine = new global::System.Windows.Forms.Label();
        this.Title = new global::System.Windows.Forms.Label();
        this.rtbDisplay = new global::System.Windows.Forms.RichTextBox();
        this.SuspendLayout();
        // 
        // lblLine
        // 
        this.lblLine.BackColor = global::System.Drawing.SystemColors.GradientInactiveCaption;
        this.lblLine.BorderStyle = global::System.Windows.Forms.BorderStyle.Fixed3D;
        this.lblLine.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 9f, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, 0);
        this.lblLine.ForeColor = global::System.Drawing.SystemColors.Desktop;
        this.lblLine.Location = new global::System.Drawing.Point(12, 47);
        this.lblLine.Name = "lblLine";
        this.lblLine.Size = new global::System.Drawing.Size(505, 40);
        this.lblLine.TabIndex = 2;
        // 
        // Title
        // 
        this.Title.AutoSize = true;
        this.Title.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 14.25f, global::System.Drawing.FontStyle.Bold | global::System.Drawing.FontStyle.Underline, global::System.Drawing.GraphicsUnit.Point, 0);
        this.Title.ForeColor = global::System.Drawing.SystemColors.Highlight;
        this.Title.Location = new global::System.Drawing.Point(138, 11);
        this.Title.Name = "Title";
        this.Title.Size = new global::System.Drawing.Size(252, 24);
        this.Title.TabIndex = 3;
        this.Title.Text = "Stampa scontrino in corso";
        // 
        // rtbDisplay
        // 
        this.rtbDisplay.Location = new global::System.Drawing.Point(13, 102);
        this.rtbDisplay.Name = "rtbDisplay";
        this.rtbDisplay.ReadOnly = true;
        this.rtbDisplay.Size = new global::System.Drawing.Size(504, 175);
        this.rtbDisplay.TabIndex = 4;
        this.rtbDisplay.Text = "";
        // 
        // COMspits
        // 
        this.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
        this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new global::System.Drawing.Size(529, 289);
        this.Controls.Add(this.rtbDisplay);
        this.Controls.Add(this.Title);
        this.Controls.Add(this.lblLine);
        this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "COMspits";
        this.Opacity = 0.6d;
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "COMspits";
        this.TopMost = true;
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    internal virtual global::System.Windows.Forms.Label lblLine
    {
        get
        {
            return _lblLine;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _lblLine = value;
        }
    }

    private global::System.Windows.Forms.Label _lblLine;
    internal virtual global::System.Windows.Forms.Label Title
    {
        get
        {
            return _Title;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _Title = value;
        }
    }

    private global::System.Windows.Forms.Label _Title;
    internal virtual global::System.Windows.Forms.RichTextBox rtbDisplay
    {
        get
        {
            return _rtbDisplay;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _rtbDisplay = value;
        }
    }

    private global::System.Windows.Forms.RichTextBox _rtbDisplay;
}
