/*
 * Sends each EMail message through one SMTP client set up at construction, reusing a single
 * MailMessage whose sender and UTF-8 encodings are set once. The constructor also turns on TLS 1.2
 * and hooks a certificate callback into the process-wide ServicePointManager, so Dispose must run
 * to unhook it. Notify runs under a lock because the client and the message are shared between
 * calls, and send errors are logged, not rethrown. MailNotifierConfig carries the XML settings,
 * and MailNotifierFactory builds the notifier from them.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using garvito.ngp.Common;
using garvito.ngp.Application;
using Ch.Elca.Iiop;
using garvito.ru.NotificationService;

namespace NotificationManager {
	public class MailNotifier : BaseNotifier<EMail> {
		string id;

		SmtpClient client;
		MailMessage message;

		bool checkServerCertificate;

		private Object _lock = new Object();
		/// <summary>
		/// Address added to every message when non-empty, in addition to the message's own
		/// recipients.
		/// </summary>
		string toDefault = "";

		public MailNotifier ( IContainerNamed theAppContainer, string objectId, MailNotifierConfig configuration) : base(theAppContainer) {

			id = objectId;
			toDefault = configuration.sTo;
			
			try {
				// The flag is OR-ed in, so protocols already enabled stay enabled; the setting
				// applies to the whole process.
				ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
				ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;

				message = new MailMessage();
				message.From = new MailAddress(configuration.sFrom);
				message.BodyEncoding = Encoding.UTF8;
				message.SubjectEncoding = Encoding.UTF8;

				checkServerCertificate = configuration.bCheckServerCertificate;

				client = new SmtpClient ();
				client.Host = configuration.sHost;
				client.Port = configuration.nPort;
				client.EnableSsl = configuration.bUseSSL;
				client.DeliveryMethod = SmtpDeliveryMethod.Network;
				client.Credentials = new NetworkCredential(configuration.sUser, configuration.sPassword);
			}
			catch ( ApplicationException ex ) {
				// Only ApplicationException is turned into BadConfigurationException here; other
				// exceptions from the setup leave the constructor as they are.
				Utils.Log(ex);
				throw new BadConfigurationException(ex.Message);
			}
		}

		#region SendMessage

		protected override internal void Notify (EMail theMessage ) {
            lock(_lock) {

				message.Body = theMessage.Message;
				message.Subject = theMessage.Subject;
				try {
					// Clearing first keeps the previous message's recipients from being mailed
					// again, since the same MailMessage is reused for every call.
					message.To.Clear();
					if ( theMessage.Recipients != null && theMessage.Recipients.Length > 0 ) {
						foreach ( var recepient in theMessage.Recipients ) {
							if ( !string.IsNullOrEmpty(recepient) )
								message.To.Add(recepient);
						}
					}
					// The default address is added even when the message has its own recipients;
					// with neither, Send fails and the error is logged below.
					if ( !string.IsNullOrEmpty(toDefault) )
						message.To.Add(toDefault);
					client.Send(message);
					Utils.Log ( "Message '{0}' send to {1}", message.Body, message.To );
				} catch (SmtpFailedRecipientException ex) {
					Utils.Log ( string.Format("Message wasn't send to {0} because {1} {2}",
												ex.FailedRecipient, ex.Message, ex.InnerException != null ? ex.InnerException.Message : ""));
				}
				catch (Exception ex) {
					// Errors stop here, so the caller never learns that a message was not sent.
					Utils.Log( ex );
				}
			}

		}

		#endregion	

		#region Member

		public override void Dispose()  {
            // The callback list is static; without removing it, the process would keep calling
            // this instance after disposal.
            ServicePointManager.ServerCertificateValidationCallback -= ValidateServerCertificate;
			base.Dispose();
			message.Dispose();
		}
		public bool ValidateServerCertificate(
			object sender,
			X509Certificate certificate,
			X509Chain chain,
			System.Net.Security.SslPolicyErrors sslPolicyErrors) {
			// Other senders get the default rule and pass only with no policy errors; for this
			// client, errors are ignored unless checkServerCertificate is set.
			if (!ReferenceEquals(sender, client))
				return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
			if (checkServerCertificate && sslPolicyErrors != System.Net.Security.SslPolicyErrors.None)
				return false;
			return true;
		}

		#endregion

	}
	public class MailNotifierConfig : garvito.ngp.Common.Config.BoostConfig {

		[System.Xml.Serialization.XmlElement(ElementName="ssl")]
		public bool bUseSSL;
		/// <summary>
		/// Defaults to true, so certificate errors on this client fail the connection unless turned
		/// off in configuration.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="checkServerCertificate")]
		public bool bCheckServerCertificate = true;
		[System.Xml.Serialization.XmlElement(ElementName="host")]
		public string sHost = "";
		[System.Xml.Serialization.XmlElement(ElementName="port")]
		public int nPort = 25;
		[System.Xml.Serialization.XmlElement(ElementName="user")]
		public string sUser = "";
		[System.Xml.Serialization.XmlElement(ElementName="password")]
		public string sPassword = "";
		[System.Xml.Serialization.XmlElement(ElementName="from")]
		public string sFrom = "";
		[System.Xml.Serialization.XmlElement(ElementName="to")]
		public string sTo = "";

	}
	[NgpApplication(ApplicationName = "MailNotifier")]
	public class MailNotifierFactory : ServiceFactoryBase<MailNotifier, MailNotifierConfig> {
		protected override MailNotifier CreateInstance(garvito.ngp.Application.IContainerNamed theAppContainer, string objectId, MailNotifierConfig construction) {
			return new MailNotifier(theAppContainer, objectId, construction);
		}
	}
}
