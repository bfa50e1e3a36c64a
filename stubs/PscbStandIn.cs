// Stand-in for the PSCB server, which cannot be reached here: it checks signatures and leaves every order unpaid.
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace ET.AcquiringConnector.Stubs
{
    public class PscbStandIn
    {
        private readonly HttpListener listener = new HttpListener();

        private readonly string merchantKey;

        public PscbStandIn(string prefix, string merchantKey)
        {
            this.merchantKey = merchantKey;
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (true)
            {
                var context = await listener.GetContextAsync();
                context.Response.StatusCode = context.Request.Url.AbsolutePath == "/merchantApi/checkPayment" ? 200 : 404;
                var body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
                var signature = Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(body + merchantKey)));
                object answer = context.Request.Headers["Signature"] == signature
                    ? new { status = "STATUS_SUCCESS", payment = new { orderId = (string)JsonNode.Parse(body)["orderId"], state = "sent" } }
                    : new { status = "STATUS_FAILURE", errorDescription = "Invalid signature" };
                context.Response.Close(JsonSerializer.SerializeToUtf8Bytes(answer), false);
            }
        }
    }
}
