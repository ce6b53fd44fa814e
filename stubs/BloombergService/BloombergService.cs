// Plain stand-in for the Bloomberg service: it listens on 127.0.0.1 and answers the JSON-line
// sessions of stubs/Blpapi from a data file of securities, each with reference fields and daily
// history. Field names match without regard to case, spaces or underscores.
//   dotnet run --project stubs/BloombergService -- PORT stubs/BloombergService/securities.json
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using StandIns;

namespace BloombergStandIn
{
    public class BloombergService : LoopbackServer
    {
        private readonly JsonObject securities;
        private readonly List<TcpClient> clients = new List<TcpClient>();

        /// <summary>
        /// The data file maps each security to {"reference": {FIELD: value}, "history":
        /// [{"date": "yyyy-MM-dd", FIELD: value}]}. Port 0 takes a free port.
        /// </summary>
        public BloombergService(string dataFile, int port) : base(port)
        {
            securities = JsonNode.Parse(File.ReadAllText(dataFile)).AsObject();
        }

        /// <summary>
        /// How many sessions are connected now.
        /// </summary>
        public int Sessions
        {
            get { lock (clients) return clients.Count; }
        }

        /// <summary>
        /// Closes the sessions too, so that their readers see the service end.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            lock (clients)
                foreach (TcpClient client in clients)
                    client.Close();
        }

        public static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: BloombergService PORT DATAFILE");
                Environment.Exit(2);
            }
            new BloombergService(args[1], int.Parse(args[0])).Run("Bloomberg stand-in");
        }

        protected override void Serve(TcpClient client)
        {
            lock (clients)
                clients.Add(client);
            using (client)
            try
            {
                StreamReader reader = new StreamReader(client.GetStream());
                StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" };
                writer.WriteLine(new JsonObject { ["services"] = new JsonArray("//blp/refdata", "//blp/mktdata") }.ToJsonString());
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    JsonObject request = JsonNode.Parse(line).AsObject();
                    switch ((string)request["operation"])
                    {
                        // Each request gets a single RESPONSE event holding all its messages. No
                        // PARTIAL_RESPONSE events are sent, unlike the real service, which may
                        // split a large answer into them.
                        case "HistoricalDataRequest": Send(writer, "RESPONSE", HistoricalData(request["request"])); break;
                        case "ReferenceDataRequest": Send(writer, "RESPONSE", ReferenceData(request["request"])); break;
                        case "subscribe": Subscribe(writer, request["subscriptions"].AsArray()); break;
                    }
                }
            }
            finally
            {
                lock (clients)
                    clients.Remove(client);
            }
        }

        private static void Send(StreamWriter writer, string type, params JsonObject[] messages)
        {
            lock (writer)
                writer.WriteLine(new JsonObject { ["type"] = type, ["messages"] = new JsonArray(messages) }.ToJsonString());
        }

        private static JsonObject Message(string type, JsonObject elements, string topic = null, JsonNode correlationId = null)
        {
            return new JsonObject { ["messageType"] = type, ["topic"] = topic, ["correlationId"] = correlationId?.DeepClone(), ["elements"] = elements };
        }

        private static string Normalize(string field)
        {
            return field.Replace(" ", "").Replace("_", "").ToLowerInvariant();
        }

        /// <summary>
        /// The value that the security (or day) holds under the field's name, or null.
        /// </summary>
        private static JsonNode Lookup(JsonObject values, string field)
        {
            foreach (var item in values)
                if (Normalize(item.Key) == Normalize(field))
                    return item.Value.DeepClone();
            return null;
        }

        private JsonObject Security(string code)
        {
            foreach (var item in securities)
                if (string.Equals(item.Key, code, StringComparison.OrdinalIgnoreCase))
                    return item.Value.AsObject();
            return null;
        }

        private static JsonObject SecurityError(string code)
        {
            return new JsonObject { ["category"] = "BAD_SEC", ["message"] = "Unknown/Invalid security [" + code + "]" };
        }

        /// <summary>
        /// One fieldData entry a day between startDate and endDate (yyyyMMdd), with each requested
        /// field that day holds.
        /// </summary>
        private JsonObject[] HistoricalData(JsonNode request)
        {
            DateTime start = DateTime.ParseExact((string)request["startDate"], "yyyyMMdd", CultureInfo.InvariantCulture);
            DateTime end = DateTime.ParseExact((string)request["endDate"], "yyyyMMdd", CultureInfo.InvariantCulture);
            List<JsonObject> messages = new List<JsonObject>();
            foreach (JsonNode code in request["securities"].AsArray())
            {
                JsonObject security = Security((string)code);
                JsonObject securityData = new JsonObject { ["security"] = (string)code };
                List<JsonObject> days = new List<JsonObject>();
                if (security == null)
                    securityData["securityError"] = SecurityError((string)code);
                else
                    foreach (JsonNode day in security["history"].AsArray())
                    {
                        DateTime date = DateTime.ParseExact((string)day["date"], "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        if (date < start || date > end)
                            continue;
                        JsonObject fieldData = new JsonObject { ["date"] = (string)day["date"] };
                        foreach (JsonNode field in request["fields"].AsArray())
                        {
                            JsonNode value = Lookup(day.AsObject(), (string)field);
                            if (value != null)
                                fieldData[(string)field] = value;
                        }
                        days.Add(fieldData);
                    }
                days.Sort((a, b) => string.CompareOrdinal((string)a["date"], (string)b["date"]));
                securityData["fieldData"] = new JsonArray(days.ToArray());
                messages.Add(Message("HistoricalDataResponse", new JsonObject { ["securityData"] = securityData }));
            }
            return messages.ToArray();
        }

        private JsonObject ReferenceData(JsonNode request)
        {
            JsonArray securityData = new JsonArray();
            foreach (JsonNode code in request["securities"].AsArray())
            {
                JsonObject security = Security((string)code);
                JsonObject fieldData = new JsonObject();
                JsonObject entry = new JsonObject { ["security"] = (string)code, ["fieldData"] = fieldData };
                if (security == null)
                    entry["securityError"] = SecurityError((string)code);
                else
                    foreach (JsonNode field in request["fields"].AsArray())
                    {
                        JsonNode value = Lookup(security["reference"].AsObject(), (string)field);
                        if (value != null)
                            fieldData[(string)field] = value;
                    }
                securityData.Add(entry);
            }
            return Message("ReferenceDataResponse", new JsonObject { ["securityData"] = securityData });
        }

        /// <summary>
        /// A status message for each subscription, then its last price as market data.
        /// </summary>
        private void Subscribe(StreamWriter writer, JsonArray subscriptions)
        {
            foreach (JsonNode subscription in subscriptions)
            {
                string topic = (string)subscription["topic"];
                JsonNode correlationId = subscription["correlationId"];
                JsonObject security = Security(topic);
                if (security == null)
                {
                    JsonObject reason = new JsonObject { ["category"] = "BAD_SEC", ["description"] = "Invalid security" };
                    Send(writer, "SUBSCRIPTION_STATUS", Message("SubscriptionFailure", new JsonObject { ["reason"] = reason }, topic, correlationId));
                    continue;
                }
                JsonObject reference = security["reference"].AsObject();
                JsonArray exceptions = new JsonArray();
                foreach (JsonNode field in subscription["fields"].AsArray())
                    if (Lookup(reference, (string)field) == null)
                        exceptions.Add(new JsonObject { ["fieldId"] = (string)field, ["reason"] = new JsonObject { ["category"] = "NOT_APPLICABLE_TO_REALTIME" } });
                JsonObject status = new JsonObject();
                if (exceptions.Count > 0)
                    status["exceptions"] = exceptions;
                Send(writer, "SUBSCRIPTION_STATUS", Message("SubscriptionStarted", status, topic, correlationId));
                // Each subscription gets only one market-data message, carrying PX_LAST from the
                // reference fields as LAST_PRICE, and nothing follows. The real service keeps
                // sending updates while the subscription is open.
                JsonNode lastPrice = Lookup(reference, "PX_LAST");
                if (lastPrice != null)
                    Send(writer, "SUBSCRIPTION_DATA", Message("MarketDataEvents", new JsonObject { ["LAST_PRICE"] = lastPrice }, topic, correlationId));
            }
        }
    }
}
