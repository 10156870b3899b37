/*
 * Starts the serial service in-process on a loopback URL for each test and calls it through the
 * generated SOAP client over a basic HTTP binding. Both tests expect the service to refuse the
 * request with a SOAP fault. The fault message echoes the operation name and every argument, which
 * shows that the fields reached the service intact.
 */
using System.ServiceModel;
using JalraRo.SerialNumberGenerator30;
using Microsoft.AspNetCore.Builder;
using SerialService;
using Xunit;

namespace JalraRo.Tests
{
    public class SerialNumberClientTests : IAsyncLifetime
    {
        private WebApplication service;

        public async Task InitializeAsync()
        {
            // Port 0 lets the server choose a free port. The real address is read back from Urls
            // after StartAsync.
            service = SerialServiceHost.Build(new string[0], "http://127.0.0.1:0");
            await service.StartAsync();
        }

        public async Task DisposeAsync()
        {
            await service.DisposeAsync();
        }

        private static SerialNumberGenerator30SoapClient Client(string url)
        {
            return new SerialNumberGenerator30SoapClient(new BasicHttpBinding(), new EndpointAddress(url + "/SerialNumberGenerator30.asmx"));
        }

        [Fact]
        public void Call_reaches_the_service_with_the_fields_sent_and_is_refused()
        {
            // Urls holds the bound address once startup has finished, and Client appends the asmx
            // endpoint path to it.
            SerialNumberGenerator30SoapClient client = Client(service.Urls.First());

            FaultException fault = Assert.Throws<FaultException>(() => client.GetSerialNumberListForPartners("R1", "sol.xml", "ZZ", "IT", 3));

            Assert.Equal("Serial number request refused: GetSerialNumberListForPartners(rivendCode=R1, solutionfileName=sol.xml, dummyChars=ZZ, country=IT, orderedQty=3)", fault.Message);
            // Abort closes the channel without the close handshake, after a call that ended in a
            // fault.
            client.Abort();
        }

        [Fact]
        public async Task Async_call_sends_string_lists_and_is_refused()
        {
            SerialNumberGenerator30SoapClient client = Client(service.Urls.First());

            // In the fault message the list argument appears as its values joined by commas inside
            // brackets.
            FaultException fault = await Assert.ThrowsAsync<FaultException>(() => client.GetSerialNumberListFromProductCodeListAsync(new ArrayOfString { "P1", "P2" }, "DE"));

            Assert.Equal("Serial number request refused: GetSerialNumberListFromProductCodeList(productCodeArray=[P1,P2], country=DE)", fault.Message);
            client.Abort();
        }
    }
}
