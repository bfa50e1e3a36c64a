/*
 * Builds payment requests for an acquiring provider on top of BaseAcquiringConnector, using the
 * settings exposed through Options. Pay turns an OrderInfo into a signed redirect URL: the order
 * goes into the query string as Base64 JSON, with a signature made by GetSha256Hash over that JSON
 * followed by the merchant secret. CheckPayment signs a JSON status request the same way and posts
 * it with the signature in a header. Refund, both payment handlers and the two computed endpoint
 * setters throw NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using ET.AcquiringConnector.Models;
using ET.AcquiringConnector.Settings;
using ET.Core;
using ET.Core.Connectors.RestApiClient;
using Microsoft.Extensions.Options;

namespace ET.AcquiringConnector.Pscb
{
    public class AcquiringConnectorPscb : BaseAcquiringConnector
    {
        public AcquiringConnectorPscb(IOptionsMonitor<AcquiringConnectorSettings> options) : base(options)
        {
        }

        /// <summary>
        /// Resolved as a relative URI against ProviderBaseUri, so if the base path lacks a trailing
        /// slash, its last segment is replaced rather than extended.
        /// </summary>
        public override string PayEndpoint { get => new Uri(ProviderBaseUri, "pay").ToString(); set => throw new NotImplementedException(); }

        public override string CheckPaymentEndpoint { get => new Uri(ProviderBaseUri, "merchantApi/checkPayment").ToString(); set => throw new NotImplementedException(); }

        public override string RefundEndpoint { get; set; }

        public override void SuccessPaymentHandler() => throw new NotImplementedException();

        public override void FailedPaymentHandler() => throw new NotImplementedException();

        /// <summary>
        /// Builds a browser redirect URL rather than calling the provider directly.
        /// </summary>
        public override string Pay(OrderInfo orderInfo)
        {
            var data = new PayObject()
            {
                amount = orderInfo.Amount,
                orderId = orderInfo.OrderId,
                customerAccount = orderInfo.CustomerAccount,
                customerEmail = orderInfo.CustomerEmail,
                customerPhone = orderInfo.CustomerPhone,
                details = orderInfo.Details,
                failUrl = orderInfo.FailUrl,
                successUrl = orderInfo.SuccessUrl,
                paymentMethod = orderInfo.PaymentMethod,
                recurrentable = orderInfo.Recurrentable,
                displayLanguage = orderInfo.DisplayLanguage,
                data = orderInfo.Data
            };

            var merchantKey = Options.ApiSecretKey;
            var message = JsonSerializer.Serialize(data, JsonSerializerOptions);

            var messageBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(message));
            // The hash covers the plain JSON text with the secret appended, not the Base64 form,
            // so this must be the exact string that was encoded on the previous line.
            var signature = (message + merchantKey).GetSha256Hash();

            // Base64 and the signature can contain characters such as '+', '/' and '=' that are
            // reserved in a query string, so both are URL-encoded before being appended.
            var encodedMessage = WebUtility.UrlEncode(messageBase64);
            var encodedSignature = WebUtility.UrlEncode(signature);

            return $"{PayEndpoint}?marketPlace={Options.SalePointId}&message={encodedMessage}&signature={encodedSignature}";
        }

        public override string Refund()
        {
            throw new NotImplementedException();
        }



        /// <summary>
        /// Posts a status query for one order, with flags asking the provider to include card or
        /// fiscal data in the response.
        /// </summary>
        public override async Task<CheckPaymentResponse> CheckPayment(string orderId, bool requestCardData = false, bool requestFiscalData = false)
        {
            var client = new RestApiClient(false);
            var checkPaymentObject = new CheckPaymentRequest
            {
                marketPlace = Options.SalePointId,
                orderId = orderId,
                requestCardData = requestCardData,
                requestFiscalData = requestFiscalData
            };

            var merchantKey = Options.ApiSecretKey;
            var data = JsonSerializer.Serialize(checkPaymentObject, JsonSerializerOptions);
            // Unlike in Pay, the request body is sent as JSON rather than Base64, and only the
            // signature travels in a header.
            var signature = WebUtility.UrlEncode((data + merchantKey).GetSha256Hash());

            var headers = new Dictionary<string, string>() {
                    {SignatureHeaderName, signature }
                };

            try
            {
                return await client.PostAsync<CheckPaymentRequest, CheckPaymentResponse>(checkPaymentObject, CheckPaymentEndpoint, null, default, headers);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Property names are written in lower case because they become the JSON field names unless
        /// JsonSerializerOptions applies a naming policy.
        /// </summary>
        private class PayObject
        {
            public decimal amount { get; set; }

            public string orderId { get; set; }

            public string details { get; set; }

            public string paymentMethod { get; set; }

            public string customerAccount { get; set; }

            public string customerEmail { get; set; }

            public string customerPhone { get; set; }

            public string displayLanguage { get; set; }

            public string successUrl { get; set; }

            public string failUrl { get; set; }

            public bool recurrentable { get; set; }

            public OrderData data { get; set; }


        }
    }
}
