using System;
using System.Globalization;
using ET.AcquiringConnector.Models;
using ET.AcquiringConnector.Pscb;
using ET.AcquiringConnector.Settings;
using ET.AcquiringConnector.Stubs;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

const string baseUri = "http://127.0.0.1:5071/";
// Not kept: the constructor already listens and serves in the background.
new PscbStandIn(baseUri, "stand-in-key");
var provider = new ServiceCollection().Configure<AcquiringConnectorSettings>(settings =>
{
    settings.ProviderBaseUri = baseUri;
    settings.SalePointId = "47607";
    settings.ApiSecretKey = args[0];
    settings.SignatureHeaderName = "Signature";
}).BuildServiceProvider();
var connector = new AcquiringConnectorPscb(provider.GetRequiredService<IOptionsMonitor<AcquiringConnectorSettings>>());

// Pairs start at index 1; with four arguments only one pair runs and the last argument is ignored.
for (var i = 1; i + 1 < args.Length; i += 2)
{
    Console.WriteLine(connector.Pay(new OrderInfo { OrderId = args[i], Amount = decimal.Parse(args[i + 1], CultureInfo.InvariantCulture) }));
    var answer = await connector.CheckPayment(args[i]);
    Console.WriteLine($"{answer.status} {answer.payment?.orderId} {answer.payment?.state ?? answer.errorDescription}");
}
