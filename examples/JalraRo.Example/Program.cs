// Example: JalraRo's serial-number client against the serial-number service given as the first argument
// (default: the stand-in, stubs/SerialService, on 127.0.0.1:5095). Prints what each operation brought back.
using System.ServiceModel;
using JalraRo.SerialNumberGenerator30;

// The first command-line argument, if given, replaces the default endpoint URL, and any further
// arguments are ignored.
string address = args.Length > 0 ? args[0] : "http://127.0.0.1:5095/SerialNumberGenerator30.asmx";
SerialNumberGenerator30SoapClient client = new SerialNumberGenerator30SoapClient(new BasicHttpBinding(), new EndpointAddress(address));
ArrayOfString codes = new ArrayOfString { "PRODUCT-1", "PRODUCT-2" };
// Each entry wraps its call in a lambda, so nothing is sent until the loop invokes it, and the key
// becomes the label of the output line.
Dictionary<string, Func<object>> calls = new Dictionary<string, Func<object>>
{
    ["GetAndStoreSerialNumberFromProductCode"] = () => client.GetAndStoreSerialNumberFromProductCode("PRODUCT-1", "RESELLER-1", "IT"),
    ["GetSerialNumberFromProductCode"] = () => client.GetSerialNumberFromProductCode("PRODUCT-1", "IT"),
    ["GetOldFormatSerialNumberFromProductCode"] = () => client.GetOldFormatSerialNumberFromProductCode("PRODUCT-1", "IT"),
    ["GetEncryptedSerialNumberAndPlainSerialNumberFromProductCode"] = () => client.GetEncryptedSerialNumberAndPlainSerialNumberFromProductCode("PRODUCT-1", "IT"),
    ["GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCode"] = () => client.GetOldFormatEncryptedSerialNumberAndPlainSerialNumberFromProductCode("PRODUCT-1", "IT"),
    ["GetProductCodeFromSerialNumber"] = () => client.GetProductCodeFromSerialNumber("SERIAL-1"),
    ["GetProductCodeListFromSerialNumberList"] = () => client.GetProductCodeListFromSerialNumberList(new ArrayOfString { "SERIAL-1", "SERIAL-2" }),
    ["GetSerialNumberListFromProductCodeList"] = () => client.GetSerialNumberListFromProductCodeList(codes, "IT"),
    ["GetSerialNumberListForPartners"] = () => client.GetSerialNumberListForPartners("RESELLER-1", "solution.xml", "XX", "IT", 2),
    ["GetSerialNumberListForPartnersInternal"] = () => client.GetSerialNumberListForPartnersInternal("RESELLER-1", "solution.xml", "XX", "IT", 2),
    ["GetCriptedSerialNumberList"] = () => client.GetCriptedSerialNumberList("RESELLER-1", "solution.xml", "XX", "IT", 2),
    ["ExplainProductCode"] = () => client.ExplainProductCode("PRODUCT-1"),
    ["GetSerialNumberList"] = () => client.GetSerialNumberList("user", "password", "company", "<Request/>"),
};
foreach (KeyValuePair<string, Func<object>> call in calls)
{
    try
    {
        object result = call.Value();
        // A string-list result is joined item by item, for example
        // "GetSerialNumberListFromProductCodeList: A, B". Any other result is printed through its
        // ToString.
        Console.WriteLine(call.Key + ": " + (result is ArrayOfString list ? string.Join(", ", list) : result));
    }
    catch (FaultException e)
    {
        // FaultException derives from CommunicationException, so it has to be caught first. It
        // means the service answered with a SOAP fault.
        Console.WriteLine(call.Key + ": refused: " + e.Message);
    }
    catch (CommunicationException e)
    {
        // Transport failures, such as an unreachable endpoint, are reported here, and the loop
        // goes on to the next call.
        Console.WriteLine(call.Key + ": not reached: " + e.Message);
    }
}
// Abort tears the channel down at once, and unlike Close it does not throw when an earlier failure
// left the client faulted.
client.Abort();
