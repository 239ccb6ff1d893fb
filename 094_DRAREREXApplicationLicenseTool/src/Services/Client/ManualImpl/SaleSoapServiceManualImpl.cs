/*
 * Calls the sale SOAP service by hand. Each public method builds a request element named after the
 * operation in the service namespace, posts it as SOAP 1.1 and blocks until the response arrives.
 * The response body runs through the stylesheets in array order, then a DataContractSerializer
 * reads it into an internal wrapper type whose single return property is returned. The constructor
 * sets the endpoint and compiles the stylesheets once, and every call reuses them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Runtime.Serialization;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;
using SoapHttpClient;
using SoapHttpClient.Enums;

namespace DRAREREX.Application.LicenseTool.Services.Client.ManualImpl
{
	public class SaleSoapServiceManualImpl
	{
		/// <summary>
		/// Request elements and response wrapper contracts use this namespace, and the second
		/// stylesheet moves return elements into it.
		/// </summary>
		internal const string Namespace = @"soap.salerpc.plugin.sale.com";
		/// <summary>
		/// Limit given to Message.CreateMessage for buffered SOAP headers.
		/// </summary>
		internal const int MaxSizeOfHeaders = 10000;

		private readonly Uri _uri;
		private readonly XNamespace _xns;
		private readonly SoapClient _soapClient;
		/// <summary>
		/// The first stylesheet resolves SOAP-encoded references. An element whose href starts with
		/// '#' is rebuilt with the attributes and children of the multiRef that has the matching
		/// id. href, multiRef, soapenc:root and xsi:type nodes are dropped. The second stylesheet
		/// recreates each element four levels deep, the child of the response wrapper inside Body,
		/// in the service namespace so that it matches the wrapper contract. It drops any such
		/// element that still has a '#' href.
		/// </summary>
		internal readonly string[] ResponseXsltStr =
		{
			@"
<xsl:stylesheet
    version=""1.0""
    xmlns:xsl=""http://www.w3.org/1999/XSL/Transform""
    xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""
    xmlns:soapenc=""http://schemas.xmlsoap.org/soap/encoding/"">

    <xsl:key name=""multiref-by-id"" match=""multiRef"" use=""@id""/>
    
    <!--empty template suppresses this attribute-->
    <xsl:template match=""@xsi:type"" />

    <xsl:template match=""/"">
        <xsl:copy>
            <xsl:apply-templates select=""@*|*""/>
        </xsl:copy>
    </xsl:template>

    <xsl:template match=""*[starts-with(@href, '#')]"" priority=""1"">
        <xsl:element name=""{local-name()}"" namespace=""{namespace-uri(..)}"">
            <xsl:apply-templates select=""@* |
             key('multiref-by-id', substring-after(@href, '#'))/@* |
             key('multiref-by-id', substring-after(@href, '#'))/node()""/>
        </xsl:element>
    </xsl:template>

    <xsl:template match=""@href[starts-with(., '#')] | multiRef[@id] | @soapenc:root""/>

    <xsl:template match=""@*|node()"">
        <xsl:copy>
            <xsl:apply-templates select=""@*|node()""/>
        </xsl:copy>
    </xsl:template>

</xsl:stylesheet>
",
	@"
<xsl:stylesheet
    version=""1.0""
    xmlns:xsl=""http://www.w3.org/1999/XSL/Transform""
    xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""
    xmlns:soapenc=""http://schemas.xmlsoap.org/soap/encoding/"">

    <xsl:template match=""/*/*/*/*"" priority=""0"">
        <xsl:if test=""not(starts-with(@href, '#'))"">
        <xsl:element name=""{local-name()}"" namespace=""soap.salerpc.plugin.sale.com"">
            <xsl:apply-templates select=""@*|node()""/>
        </xsl:element>
        </xsl:if>
    </xsl:template>

    <xsl:template match=""@*|node()"">
        <xsl:copy>
            <xsl:apply-templates select=""@*|node()""/>
        </xsl:copy>
    </xsl:template>

</xsl:stylesheet>
",
		};

		/// <summary>
		/// The order matters: the second stylesheet drops unresolved '#' references, so the first
		/// must already have resolved them.
		/// </summary>
		private readonly List<XslCompiledTransform> _responseXslt = new List<XslCompiledTransform>();

		public SaleSoapServiceManualImpl(Uri wsdlPath)
		{
			// Configuration is required even when wsdlPath is given: a missing section or an empty
			// endpoint list throws before the address is chosen.
			var clientSection = System.Configuration.ConfigurationManager.GetSection("system.serviceModel/client") as ClientSection;

			if (clientSection == null)
			{
				throw new System.Configuration.ConfigurationException("There is no 'system.serviceModel/client' section in configuration");
			}

			if (clientSection.Endpoints.Count == 0)
			{
				throw new System.Configuration.ConfigurationException("No one endpoint is described in the 'system.serviceModel/client' configuration section");
			}

			// A non-null wsdlPath wins, and only null falls back to the first configured endpoint.
			_uri = wsdlPath ?? clientSection.Endpoints[0].Address;

			_xns = XNamespace.Get(Namespace);
			_soapClient = new SoapClient(new SoapHttpClientFactory());

			// load response transforms
			foreach (var xsltStr in ResponseXsltStr)
			{
				var responseXslt = new XmlDocument();
				var xslt = new XslCompiledTransform();
				responseXslt.LoadXml(xsltStr);
                xslt.Load(responseXslt);
				_responseXslt.Add(xslt);
			}
		}

		/// <summary>
		/// The params object is serialized and loaded as an XElement, so the body holds requestKey
		/// followed by a params element, for example params containing demo set to true.
		/// </summary>
		public GenerateKeyResult generateKeyAdvanced(string requestKey, GenerateParams @params)
		{
			using (var argStream = RequestArgumentToStream(@params))
			{
				return CallMethod<generateKeyAdvancedResponse>("generateKeyAdvanced",
					new XElement(_xns.GetName("requestKey"), requestKey),
					XElement.Load(argStream)).generateKeyAdvancedReturn;
			}
		}

		public string tesService(string testString)
		{
			return CallMethod<tesServiceResponse>("tesService",
				new XElement(_xns.GetName("testString"), testString)).tesServiceReturn;
		}

		public SystemInformation findSystemInformationBySerialNumber(string serialNumber)
		{
			return CallMethod<findSystemInformationBySerialNumberResponse>("findSystemInformationBySerialNumber",
				new XElement(_xns.GetName("serialNumber"), serialNumber)).findSystemInformationBySerialNumberReturn;
		}

		public GenerateKeyResult generateKey(string configurationSerialNumber, string requestKey)
		{
			return CallMethod<generateKeyResponse>("generateKey",
				new XElement(_xns.GetName("configurationSerialNumber"), configurationSerialNumber),
				new XElement(_xns.GetName("requestKey"), requestKey)).generateKeyReturn;
		}

		/// <summary>
		/// Arguments become children of the operation element in the order given. T must be the
		/// wrapper contract for that operation's response.
		/// </summary>
		private T CallMethod<T>(string methodName, params object[] arguments)
		{
			var response = DoRequest(methodName, arguments);
			return DeserializeResponseContent<T>(response);
		}

		private HttpResponseMessage DoRequest(string methodName, params object[] arguments)
		{
			var call = new XElement(_xns.GetName(methodName), arguments);
			// Blocks through .Result, so a failed post surfaces as an AggregateException.
			return _soapClient.PostAsync(_uri, SoapVersion.Soap11, call).Result;
		}

		/// <summary>
		/// Returns a new stream rewound to position 0 and ready for XElement.Load. The caller
		/// disposes it.
		/// </summary>
		private Stream RequestArgumentToStream<T>(T arg)
		{
			var result = new MemoryStream();
			using (var ms = new MemoryStream())
			using (var writer = XmlDictionaryWriter.CreateTextWriter(ms))
			{
				var serializer = new DataContractSerializer(typeof(T));
				serializer.WriteObject(writer, arg);
				writer.Flush();
				ms.Seek(0, SeekOrigin.Begin);
				ms.CopyTo(result);
			}

			result.Seek(0, SeekOrigin.Begin);
			return result;
		}


		/// <summary>
		/// Each pass writes into a fresh MemoryStream, and that stream becomes the input to the
		/// next stylesheet. GetBody then throws if the body does not fit T, for example when a
		/// required member is missing.
		/// </summary>
		private T DeserializeResponseContent<T>(HttpResponseMessage response)
		{
			// read response content
			Stream responseStream = response.Content.ReadAsStreamAsync().Result;

			// apply following transforms
			Stream responseTransformed = new MemoryStream();
			try
			{
				foreach (var xslt in _responseXslt)
				{
					try
					{
						new StreamReader(responseTransformed);
						responseTransformed.Seek(0, SeekOrigin.Begin);
						responseTransformed = TransformStream(responseStream, xslt);
					}
					catch
					{
						// If a transform fails, the current input stream is disposed before the
						// exception propagates.
						responseStream.Dispose();
						throw;
					}

					responseStream = responseTransformed;
				}

				using (var reader = XmlReader.Create(responseTransformed))
				{
                    // Reads the document as a SOAP 1.1 envelope. DataContractSerializer expects
                    // member elements in alphabetical order, which is the order the contract
                    // properties are declared in.
                    return Message.CreateMessage(reader, MaxSizeOfHeaders, MessageVersion.Soap11)
                        .GetBody<T>(new DataContractSerializer(typeof(T)));
				}
			}
			catch
			{
				responseTransformed.Dispose();
				throw;
			}
		}

		/// <summary>
		/// The writer is disposed before the rewind, so all its output is in result when the next
		/// reader starts.
		/// </summary>
		private Stream TransformStream(Stream input, XslCompiledTransform xslt)
		{
			var result = new MemoryStream();
			using (var reader = XmlReader.Create(input))
			using (var writer = XmlWriter.Create(result))
			{
				xslt.Transform(reader, writer);
			}

			result.Seek(0, SeekOrigin.Begin);
			return result;
		}
	}

	/// <summary>
	/// Each wrapper is named after an operation's response element and holds one required return
	/// member.
	/// </summary>
	[DataContract(Name = "generateKeyAdvancedResponse", Namespace = "soap.salerpc.plugin.sale.com")]
	internal class generateKeyAdvancedResponse
	{
		[DataMember(IsRequired = true, Name = "generateKeyAdvancedReturn")]
		public GenerateKeyResult generateKeyAdvancedReturn
		{
			get;
			set;
		}
	}
	
	[DataContract(Name = "tesServiceResponse", Namespace = "soap.salerpc.plugin.sale.com")]
	internal class tesServiceResponse
	{
		[DataMember(IsRequired = true, Name = "tesServiceReturn")]
		public string tesServiceReturn
		{
			get;
			set;
		}
	}

	[DataContract(Name = "findSystemInformationBySerialNumberResponse", Namespace = "soap.salerpc.plugin.sale.com")]
	internal class findSystemInformationBySerialNumberResponse
	{
		[DataMember(IsRequired = true)]
		public SystemInformation findSystemInformationBySerialNumberReturn
		{
			get;
			set;
		}
	}

	[DataContract(Name = "generateKeyResponse", Namespace = "soap.salerpc.plugin.sale.com")]
	internal class generateKeyResponse
	{
		[DataMember(IsRequired = true)]
		public GenerateKeyResult generateKeyReturn
		{
			get;
			set;
		}
	}
}
