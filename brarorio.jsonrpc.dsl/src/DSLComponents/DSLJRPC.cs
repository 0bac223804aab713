/*
 * Makes one blocking JSON-RPC 2.0 call per run. The request takes Method, a fresh GUID id and,
 * only when Params gives a value, a params member. It is posted to Url, and a reply with a
 * non-null error is stored in MessageError and thrown. Any other reply has its result written to
 * Local under the name that Result gives.
 */
using System;
using System.Net.Http;
using System.Text;
using brarorio.jsonrpc.dsl.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace brarorio.jsonrpc.dsl.DSLComponents
{
    /// <summary>
    /// Posts a JSON-RPC 2.0 request to Url and stores the reply's result in Local[Result].
    /// </summary>
    public class DSLJRPC : DSLBaseActivity
    {
        /// <summary>
        /// Shared by every instance and run, so each call does not build a new client.
        /// </summary>
        static readonly HttpClient http = new HttpClient();

        public override void Execute(DSLDataContext dc)
        {
            var request = new JObject
            {
                ["jsonrpc"] = "2.0",
                ["id"] = Guid.NewGuid().ToString("D"),
                ["method"] = GetText("Method", dc)
            };
            var p = GetValue("Params", dc);
            if (p != null) request["params"] = p;

            var content = new StringContent(request.ToString(Formatting.None), Encoding.UTF8, "application/json");
            // Any HTTP status is read as a reply; a body that is not a JSON object makes
            // JObject.Parse throw.
            var response = http.PostAsync(GetText("Url", dc), content).GetAwaiter().GetResult();
            var reply = JObject.Parse(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());

            var error = reply["error"];
            // An error member holding JSON null counts as no error, so "error": null goes on to
            // the result.
            if (error != null && error.Type != JTokenType.Null)
            {
                dc.MessageError = error.ToString(Formatting.None);
                throw new InvalidOperationException($"{DisplayName}: {dc.MessageError}");
            }
            dc.Local[GetText("Result", dc)] = reply["result"];
        }
    }
}
