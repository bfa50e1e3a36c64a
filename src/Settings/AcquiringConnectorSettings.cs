/*
 * Connector settings: provider base URI, sale point id, API secret key and signature header name.
 */
namespace ET.AcquiringConnector.Settings
{
    public class AcquiringConnectorSettings
    {
        public string ProviderBaseUri { get; set; }

        public string SalePointId { get; set; }

        public string ApiSecretKey { get; set; }

        public string SignatureHeaderName { get; set; }
    }
}
