// Stand-in for the server's TLS identity: a self-signed certificate made at every start, for the common name the
// stand-in of the media engine reports (stubs/MMClient, SslAuthentication_GetServerCommonName), for its node's name (the
// client also tries the node name it connects to as the name to check), for localhost and for 127.0.0.1; the client
// trusts it as root certificate through NGP_SERVER_ROOT_CERTIFICATE_PATH.
using System;
using System.IO;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace NgpServer
{
    internal static class Certificate
    {
        public const string COMMON_NAME = "ngp-server";

        /// <summary>Writes server.crt and server.key (PEM) into folder and returns their texts.</summary>
        public static (string certificate, string key) Make(string folder, string nodeName)
        {
            var random = new SecureRandom();
            var keys = new RsaKeyPairGenerator();
            keys.Init(new KeyGenerationParameters(random, 2048));
            AsymmetricCipherKeyPair pair = keys.GenerateKeyPair();

            var name = new X509Name("CN=" + COMMON_NAME);
            var generator = new X509V3CertificateGenerator();
            generator.SetSerialNumber(BigInteger.ValueOf(DateTime.UtcNow.Ticks));
            generator.SetIssuerDN(name);
            generator.SetSubjectDN(name);
            generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            generator.SetNotAfter(DateTime.UtcNow.AddYears(1));
            generator.SetPublicKey(pair.Public);
            generator.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(true));
            generator.AddExtension(X509Extensions.SubjectAlternativeName, false, new GeneralNames(new[]
            {
                new GeneralName(GeneralName.DnsName, COMMON_NAME),
                new GeneralName(GeneralName.DnsName, nodeName),
                new GeneralName(GeneralName.DnsName, "localhost"),
                new GeneralName(GeneralName.IPAddress, "127.0.0.1")
            }));
            var certificate = generator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", pair.Private, random));

            var certificateText = pem(certificate);
            var keyText = pem(pair.Private);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "server.crt"), certificateText);
            File.WriteAllText(Path.Combine(folder, "server.key"), keyText);
            return (certificateText, keyText);
        }

        private static string pem(object value)
        {
            using (var writer = new StringWriter())
            {
                var pemWriter = new PemWriter(writer);
                pemWriter.WriteObject(value);
                pemWriter.Writer.Flush();
                return writer.ToString();
            }
        }
    }
}
