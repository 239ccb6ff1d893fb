// Stand-in for SoapHttpClient's SoapClient: posts one body element in a SOAP envelope over an HttpClient from
// the given factory.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using SoapHttpClient.Enums;

namespace SoapHttpClient
{
    public class SoapClient
    {
        private static readonly XNamespace Soap11 = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Soap12 = "http://www.w3.org/2003/05/soap-envelope";

        private readonly IHttpClientFactory _httpClientFactory;

        public SoapClient(IHttpClientFactory httpClientFactory)
        {
            _httpClientFactory = httpClientFactory;
        }

        public Task<HttpResponseMessage> PostAsync(Uri endpoint, SoapVersion soapVersion, XElement body)
        {
            var ns = soapVersion == SoapVersion.Soap11 ? Soap11 : Soap12;
            var envelope = new XElement(ns + "Envelope", new XAttribute(XNamespace.Xmlns + "soapenv", ns),
                new XElement(ns + "Header"), new XElement(ns + "Body", body));
            var mediaType = soapVersion == SoapVersion.Soap11 ? "text/xml" : "application/soap+xml";
            var content = new StringContent(envelope.ToString(), Encoding.UTF8, mediaType);
            return _httpClientFactory.CreateClient(nameof(SoapClient)).PostAsync(endpoint, content);
        }
    }
}
