/*
 * Abstract base for acquiring connectors: it reads settings live from IOptionsMonitor and derives
 * the provider address and signature header from them, while subclasses supply the endpoints,
 * payment, refund and status checks.
 */
using System;
using System.Text.Json;
using System.Threading.Tasks;
using ET.AcquiringConnector.Models;
using ET.AcquiringConnector.Settings;
using Microsoft.Extensions.Options;

namespace ET.AcquiringConnector
{
    public abstract class BaseAcquiringConnector
    {
        private readonly IOptionsMonitor<AcquiringConnectorSettings> options;

        protected BaseAcquiringConnector(IOptionsMonitor<AcquiringConnectorSettings> options) => this.options = options;

        /// <summary>
        /// CurrentValue is read on every access, so a settings reload takes effect on the next
        /// call.
        /// </summary>
        protected AcquiringConnectorSettings Options => options.CurrentValue;

        protected Uri ProviderBaseUri => new Uri(Options.ProviderBaseUri.TrimEnd('/') + "/");

        protected string SignatureHeaderName => Options.SignatureHeaderName;

        protected JsonSerializerOptions JsonSerializerOptions { get; } = new JsonSerializerOptions();

        public abstract string PayEndpoint { get; set; }

        public abstract string CheckPaymentEndpoint { get; set; }

        public abstract string RefundEndpoint { get; set; }

        public abstract void SuccessPaymentHandler();

        public abstract void FailedPaymentHandler();

        public abstract string Pay(OrderInfo orderInfo);

        public abstract string Refund();

        public abstract Task<CheckPaymentResponse> CheckPayment(string orderId, bool requestCardData = false, bool requestFiscalData = false);
    }
}
