using System.Web.UI.HtmlControls;

// Stands in for the framework's HtmlAudio and HtmlSource controls (System.Web 4.5), which Mono's System.Web lacks:
// plain <audio> and <source> elements.
public class HtmlAudio : HtmlGenericControl
{
    public HtmlAudio() : base("audio") { }
}

public class HtmlSource : HtmlGenericControl
{
    public HtmlSource() : base("source") { }
}
