// Stand-in for Bloomberg's .NET API (namespace Bloomberglp.Blpapi), which no registry serves.
// It holds only the members that BloombergDataSource calls. A Session speaks JSON lines over TCP
// to ServerHost:ServerPort, where stubs/BloombergService plays the Bloomberg service; requests
// and answers are trees of elements, kept here as JSON nodes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace Bloomberglp.Blpapi
{
    public delegate void EventHandler(Event eventObj, Session session);

    public class Name
    {
        private readonly string name;
        public Name(string name) { this.name = name; }
        public override string ToString() { return name; }
    }

    public class CorrelationID
    {
        public CorrelationID(object value) { Object = value; }
        public object Object { get; private set; }
    }

    public class SessionOptions
    {
        public string ServerHost { get; set; }
        public int ServerPort { get; set; }
    }

    public class Datetime
    {
        private readonly DateTime value;
        public Datetime(DateTime value) { this.value = value; }
        public DateTime ToSystemDateTime() { return value; }
    }

    /// <summary>
    /// A named node: a sequence of sub-elements (JSON object), an array of values (JSON array)
    /// or a single value.
    /// </summary>
    public class Element
    {
        private readonly JsonNode node;

        public Element(string name, JsonNode node)
        {
            Name = new Name(name);
            this.node = node;
        }

        public Name Name { get; private set; }

        public int NumValues
        {
            get { return node is JsonArray array ? array.Count : (node == null ? 0 : 1); }
        }

        public IEnumerable<Element> Elements
        {
            get
            {
                if (node is JsonObject obj)
                    foreach (var child in obj)
                        yield return new Element(child.Key, child.Value);
            }
        }

        public bool HasElement(Name name)
        {
            return node is JsonObject obj && obj.ContainsKey(name.ToString());
        }

        public Element GetElement(Name name)
        {
            return GetElement(name.ToString());
        }

        public virtual Element GetElement(string name)
        {
            if (node is JsonObject obj && obj.TryGetPropertyValue(name, out JsonNode child))
                return new Element(name, child);
            // A missing element throws KeyNotFoundException here, whereas Blpapi throws its own
            // NotFoundException.
            throw new KeyNotFoundException("Element " + Name + " has no element " + name);
        }

        /// <summary>
        /// Value i of an array; a sub-sequence comes back as an Element, a plain value as itself.
        /// </summary>
        public object GetValue(int index)
        {
            JsonNode value = node is JsonArray array ? array[index] : node;
            if (value is JsonValue plain)
                switch (plain.GetValueKind())
                {
                    // Every number comes back as a double here, whereas Blpapi returns a value
                    // typed after the element's own datatype, such as an int.
                    case JsonValueKind.Number: return plain.GetValue<double>();
                    case JsonValueKind.String: return plain.GetValue<string>();
                    default: return plain.GetValue<bool>();
                }
            return new Element(Name.ToString(), value);
        }

        public Element GetValueAsElement(int index)
        {
            return (Element)GetValue(index);
        }

        public string GetValueAsString()
        {
            return Convert.ToString(GetValue(0), CultureInfo.InvariantCulture);
        }

        public double GetElementAsFloat64(string name)
        {
            return Convert.ToDouble(GetElement(name).GetValue(0), CultureInfo.InvariantCulture);
        }

        public double GetElementAsFloat64(Name name)
        {
            return GetElementAsFloat64(name.ToString());
        }

        public Datetime GetElementAsDate(string name)
        {
            return new Datetime(DateTime.ParseExact(GetElement(name).GetValueAsString(), "yyyy-MM-dd", CultureInfo.InvariantCulture));
        }

        public void AppendValue(string value)
        {
            ((JsonArray)node).Add(value);
        }

        public override string ToString()
        {
            return Name + " = " + (node == null ? "null" : node.ToJsonString());
        }
    }

    public class Message : Element
    {
        public Message(JsonObject message)
            : base("message", message["elements"])
        {
            MessageType = new Name((string)message["messageType"]);
            TopicName = (string)message["topic"];
        }

        public Name MessageType { get; private set; }
        public string TopicName { get; private set; }
        public CorrelationID CorrelationID { get; internal set; }
    }

    public class Event
    {
        public enum EventType { SESSION_STATUS, SUBSCRIPTION_STATUS, RESPONSE, PARTIAL_RESPONSE, SUBSCRIPTION_DATA }

        private readonly List<Message> messages;

        public Event(EventType type, List<Message> messages)
        {
            Type = type;
            this.messages = messages;
        }

        public EventType Type { get; private set; }

        public IEnumerable<Message> GetMessages()
        {
            return messages;
        }
    }

    public class Request
    {
        private readonly JsonObject elements = new JsonObject();

        public Request(string service, string operation)
        {
            Service = service;
            Operation = operation;
        }

        public string Service { get; private set; }
        public string Operation { get; private set; }

        /// <summary>
        /// The request's array elements (securities, fields) are made on first use.
        /// </summary>
        public Element GetElement(string name)
        {
            if (!elements.ContainsKey(name))
                elements[name] = new JsonArray();
            return new Element(name, elements[name]);
        }

        public void Set(string name, string value) { elements[name] = value; }
        public void Set(string name, bool value) { elements[name] = value; }

        public JsonObject ToJson()
        {
            return new JsonObject { ["service"] = Service, ["operation"] = Operation, ["request"] = elements.DeepClone() };
        }

        public override string ToString()
        {
            return Operation + " " + elements.ToJsonString();
        }
    }

    public class Service
    {
        private readonly string name;
        public Service(string name) { this.name = name; }

        public Request CreateRequest(string operation)
        {
            return new Request(name, operation);
        }
    }

    public class Subscription
    {
        public Subscription(string topic, IList<string> fields, CorrelationID correlationId)
        {
            Topic = topic;
            Fields = fields;
            CorrelationID = correlationId;
        }

        public string Topic { get; private set; }
        public IList<string> Fields { get; private set; }
        public CorrelationID CorrelationID { get; private set; }
    }

    /// <summary>
    /// Without an EventHandler the caller polls NextEvent; with one, every pushed event is handed
    /// to it on a thread of the session's own.
    /// </summary>
    public class Session
    {
        private readonly SessionOptions options;
        private readonly EventHandler handler;
        private readonly List<string> services = new List<string>();
        private readonly List<string> openServices = new List<string>();
        private readonly Dictionary<long, CorrelationID> correlations = new Dictionary<long, CorrelationID>();
        private TextReader reader;
        private TextWriter writer;

        public Session(SessionOptions options) : this(options, null) { }

        public Session(SessionOptions options, EventHandler handler)
        {
            this.options = options;
            this.handler = handler;
        }

        /// <summary>
        /// Connects and reads the service's greeting, which names the services it offers; false
        /// when nothing, or nothing that greets, answers at ServerHost:ServerPort.
        /// </summary>
        public bool Start()
        {
            try
            {
                TcpClient client = new TcpClient(options.ServerHost, options.ServerPort);
                NetworkStream stream = client.GetStream();
                reader = new StreamReader(stream);
                writer = new StreamWriter(stream) { AutoFlush = true, NewLine = "\n" };
                stream.ReadTimeout = 5000;
                foreach (JsonNode service in JsonNode.Parse(reader.ReadLine())["services"].AsArray())
                    services.Add((string)service);
                stream.ReadTimeout = Timeout.Infinite;
            }
            catch (Exception)
            {
                return false;
            }
            if (handler != null)
                new Thread(Dispatch) { IsBackground = true }.Start();
            return true;
        }

        /// <summary>
        /// Only the greeting's list is checked and nothing is sent; Blpapi's OpenService asks the
        /// service and waits for its answer.
        /// </summary>
        public bool OpenService(string name)
        {
            if (!services.Contains(name))
                return false;
            openServices.Add(name);
            return true;
        }

        public Service GetService(string name)
        {
            if (!openServices.Contains(name))
                throw new InvalidOperationException("Service not opened: " + name);
            return new Service(name);
        }

        /// <summary>
        /// The correlationId argument is ignored, so response messages carry no CorrelationID,
        /// unlike Blpapi, which tags each response message with the one given here.
        /// </summary>
        public void SendRequest(Request request, CorrelationID correlationId)
        {
            writer.WriteLine(request.ToJson().ToJsonString());
        }

        public void Subscribe(IList<Subscription> subscriptions)
        {
            JsonArray list = new JsonArray();
            lock (correlations)
            {
                foreach (Subscription subscription in subscriptions)
                {
                    long id = correlations.Count + 1;
                    correlations[id] = subscription.CorrelationID;
                    JsonArray fields = new JsonArray();
                    foreach (string field in subscription.Fields)
                        fields.Add(field);
                    list.Add(new JsonObject { ["topic"] = subscription.Topic, ["fields"] = fields, ["correlationId"] = id });
                }
            }
            writer.WriteLine(new JsonObject { ["service"] = "//blp/mktdata", ["operation"] = "subscribe", ["subscriptions"] = list }.ToJsonString());
        }

        /// <summary>
        /// Blocks until the service sends the next event; throws once the connection is closed.
        /// </summary>
        public Event NextEvent()
        {
            // No SESSION_STATUS events such as SessionStarted or SessionTerminated are ever
            // produced. A closed connection throws IOException instead, where Blpapi delivers a
            // SESSION_STATUS event.
            string line = reader.ReadLine();
            if (line == null)
                throw new IOException("Session terminated: the service closed the connection");
            JsonObject json = JsonNode.Parse(line).AsObject();
            List<Message> messages = new List<Message>();
            foreach (JsonNode item in json["messages"].AsArray())
            {
                Message message = new Message(item.AsObject());
                if (item["correlationId"] != null)
                    lock (correlations)
                        message.CorrelationID = correlations[(long)item["correlationId"]];
                messages.Add(message);
            }
            return new Event(Enum.Parse<Event.EventType>((string)json["type"]), messages);
        }

        private void Dispatch()
        {
            try
            {
                while (true)
                    handler(NextEvent(), this);
            }
            catch (IOException) { }
        }
    }
}
