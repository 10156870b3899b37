/*
 * Two enumerations with fixed numeric values: product check results and SSL modes.
 */
using Newtonsoft.Json;

namespace K2Data
{
  public enum ProductCheckType
  {
    NotChecked = -2,
    Forbidden = -1,
    Failed = 0,
    Checked = 1
  }

  public enum SslMode
  {
    None = -1,
    Ssl = 0,
    Tls = 1,
    Auto = 2,
  }
}
