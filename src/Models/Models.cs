/*
 * Data shapes for the connector: an order description passed to Pay, and the request and response
 * bodies of the payment check.
 */
namespace ET.AcquiringConnector.Models
{
    public class OrderInfo
    {
        public decimal Amount { get; set; }

        public string OrderId { get; set; }

        public string Details { get; set; }

        public string PaymentMethod { get; set; }

        public string CustomerAccount { get; set; }

        public string CustomerEmail { get; set; }

        public string CustomerPhone { get; set; }

        public string DisplayLanguage { get; set; }

        public string SuccessUrl { get; set; }

        public string FailUrl { get; set; }

        public bool Recurrentable { get; set; }

        public OrderData Data { get; set; }
    }

    public class OrderData
    {
    }

    public class CheckPaymentRequest
    {
        public string marketPlace { get; set; }

        public string orderId { get; set; }

        public bool requestCardData { get; set; }

        public bool requestFiscalData { get; set; }
    }

    public class CheckPaymentResponse
    {
        public string status { get; set; }

        public string errorDescription { get; set; }

        public PaymentInfo payment { get; set; }
    }

    public class PaymentInfo
    {
        public string orderId { get; set; }

        public string state { get; set; }
    }
}
