using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Web;
using ET.AcquiringConnector.Models;
using ET.AcquiringConnector.Pscb;
using ET.AcquiringConnector.Settings;
using ET.AcquiringConnector.Stubs;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Xunit;

namespace ET.AcquiringConnector.Tests
{
    public class AcquiringConnectorPscbTests
    {
        private static AcquiringConnectorPscb CreateConnector(string baseUri, string key)
        {
            var provider = new ServiceCollection().Configure<AcquiringConnectorSettings>(settings =>
            {
                settings.ProviderBaseUri = baseUri;
                settings.SalePointId = "47607";
                settings.ApiSecretKey = key;
                settings.SignatureHeaderName = "Signature";
            }).BuildServiceProvider();
            return new AcquiringConnectorPscb(provider.GetRequiredService<IOptionsMonitor<AcquiringConnectorSettings>>());
        }

        [Fact]
        public void PayReturnsPageUrlWithSignedMessage()
        {
            var url = CreateConnector("https://pscb.test/api", "key").Pay(new OrderInfo { OrderId = "A-1", Amount = 100.50m });
            // The query carries message, which is base64 of the order JSON, and signature, which
            // is the SHA-256 hex of that JSON with the key appended.
            var query = HttpUtility.ParseQueryString(new Uri(url).Query);
            var message = Encoding.UTF8.GetString(Convert.FromBase64String(query["message"]));
            var order = JsonDocument.Parse(message).RootElement;

            // A base without a trailing slash still yields .../api/pay, and the sale point id
            // appears as marketPlace.
            Assert.StartsWith("https://pscb.test/api/pay?marketPlace=47607&", url);
            Assert.Equal(("A-1", 100.50m), (order.GetProperty("orderId").GetString(), order.GetProperty("amount").GetDecimal()));
            Assert.Equal(Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(message + "key"))), query["signature"]);
        }

        [Fact]
        public async Task CheckPaymentReturnsProviderAnswer()
        {
            // Port 5072 differs from the example's 5071, so both listeners can run at once.
            var baseUri = "http://127.0.0.1:5072/";
            new PscbStandIn(baseUri, "stand-in-key");

            var answer = await CreateConnector(baseUri, "stand-in-key").CheckPayment("A-1");
            Assert.Equal(("STATUS_SUCCESS", "A-1", "sent"), (answer.status, answer.payment.orderId, answer.payment.state));
            Assert.Equal("STATUS_FAILURE", (await CreateConnector(baseUri, "wrong-key").CheckPayment("A-1")).status);
        }
    }
}
