/*
 * Serializes an InfraServer Ticket field by field, under named keys, and rebuilds it from them.
 * Because the keys are named, the order of the writes need not match the order of the Ticket
 * constructor's arguments.
 */
using System;
using System.Runtime.Serialization;
using garvito.ru.InfraServer;

namespace GuiClient.Backup.Wrappers
{
    [Serializable]
    public class TicketObjectWrapper : ISerializable
    {
        private const string KEY_DOMAIN = "Domain";
        private const string KEY_NODE = "Node";
        private const string KEY_TYPE = "Type";
        private const string KEY_TIMESTAMP = "Timestamp";
        private const string KEY_ENDPOINTS = "Endpoints";
        private const string KEY_CERTIFICATE = "Certificate";

        public Ticket Value { get; private set; }

        public TicketObjectWrapper(Ticket ticket)
        {
            Value = ticket;
        }

        public TicketObjectWrapper(SerializationInfo info, StreamingContext context)
        {
            var domain = info.GetString(KEY_DOMAIN);
            var node = info.GetString(KEY_NODE);
            var endpoints = info.GetString(KEY_ENDPOINTS);
            // Read as a nullable enum. If the stored type is null, the ticket type falls back to
            // default(ETicketType).
            var type = info.GetValue(KEY_TYPE, typeof (ETicketType?)) as ETicketType?;
            Value = new Ticket(domain, node, endpoints, type.HasValue ? type.Value : default(ETicketType),
                               info.GetString(KEY_TIMESTAMP), info.GetString(KEY_CERTIFICATE));
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Null strings are written as empty strings, so a ticket that round-trips gets "" in
            // place of null.
            info.AddValue(KEY_DOMAIN, Value.Domain ?? "");
            info.AddValue(KEY_NODE, Value.Node ?? "");
            info.AddValue(KEY_TYPE, Value.Type);
            info.AddValue(KEY_TIMESTAMP, Value.Timestamp ?? "");
            info.AddValue(KEY_ENDPOINTS, Value.Endpoints ?? "");
            info.AddValue(KEY_CERTIFICATE, Value.Certificate ?? "");
        }
    }
}
