/*
 * Edits a web request action rule through three enum combo boxes (authentication, HTTP method,
 * protocol) and eight text fields. Once a source is set, CreateRequiredParameters fills the combos
 * with fixed choices and loads the rule into the views. OnModifiedChanged reads each view back
 * into Rule. The rule holds headers as a dictionary, but they are edited as multiline "key: value"
 * text. getHeadersText converts them on load and getHeadersList on save.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using ActionType = Norvivio.Bl.Logic.WebQueryAction.Types;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption("MacroRulesView_WebActionRuleView")]
	public class WebActionRuleView : ActionRuleView<GuiWebActionRule>
	{
		protected override void FillProperties()
		{
			AddProperty<ComboPropertyView<ActionType.EAuthMethod>>(1, 1, false);
			AddProperty<ComboPropertyView<ActionType.EQueryMethod>>(1, 1, false);
			AddProperty<ComboPropertyView<ActionType.EQueryProto>>(1, 1, false);
			// Load and save both address the eight text views by index: 0 host, 1 port, 2 login, 3
			// password, 4 token, 5 path, 6 headers, 7 body. Changing the count or order here
			// requires matching changes in both.
			AddProperty<TextPropertyView>(8, 8, false);
		}

		protected override void CreateRequiredParameters()
		{
			base.CreateRequiredParameters();
			if(Source != null)
			{
				var cmbAuth = PropertyControls<ComboPropertyView<ActionType.EAuthMethod>>().First();
				cmbAuth.Caption = StringResources.Rules_Auth;
				// Display texts are fixed labels rather than resources; SetValue takes the rule
				// field by reference.
				cmbAuth.SetItems(new[] {new ItemDescription
                    {
                        Text = "Basic",
                        Data = ActionType.EAuthMethod.AmBasic
                    },
                    new ItemDescription
                    {
                        Text = "Digest",
                        Data = ActionType.EAuthMethod.AmDigest
                    },
                    new ItemDescription
                    {
                        Text = "Bearer",
                        Data = ActionType.EAuthMethod.AmBearer
                    }
                    });
				cmbAuth.SetValue(ref Rule.Auth);

				var cmbMethod = PropertyControls<ComboPropertyView<ActionType.EQueryMethod>>().First();
				cmbMethod.Caption = StringResources.Rules_Command;
				cmbMethod.SetItems(new[] {new ItemDescription
                    {
                        Text = "POST",
                        Data = ActionType.EQueryMethod.QmPost
                    },
                    new ItemDescription
                    {
                        Text = "GET",
                        Data = ActionType.EQueryMethod.QmGet
                    },
                    new ItemDescription
                    {
                        Text = "PUT",
                        Data = ActionType.EQueryMethod.QmPut
                    },
                    new ItemDescription
                    {
                        Text = "DELETE",
                        Data = ActionType.EQueryMethod.QmDelete
                    }});
				cmbMethod.SetValue(ref Rule.Method);

				var cmbProto = PropertyControls<ComboPropertyView<ActionType.EQueryProto>>().First();
				cmbProto.Caption = "HTTP/HTTPS";
				cmbProto.SetItems(new[] {new ItemDescription
                    {
                        Text = "HTTP",
                        Data = ActionType.EQueryProto.QpHttp
                    },
                    new ItemDescription
                    {
                        Text = "HTTPS",
                        Data = ActionType.EQueryProto.QpHttps
                    }});
				cmbProto.SetValue(ref Rule.Proto);

				var txts = PropertyControls<TextPropertyView>().ToArray();

				var txtHost = txts[0];
				txtHost.Caption = StringResources.DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_IpAddress;
				txtHost.Value = Rule.Host;

				var txtPort = txts[1];
				txtPort.IsEmptyAllowed = false;
				txtPort.Caption = StringResources.DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_Port;
				// Port is shown as decimal text, and a blank field is not accepted.
				txtPort.Value = string.Format("{0}", Rule.Port);

				var txtAuthUserName = txts[2];
				txtAuthUserName.Caption = StringResources.LicenseTool_UserNameLabel;
				txtAuthUserName.Value = Rule.Login;

				var txtAuthPassword = txts[3];
				txtAuthPassword.Caption = StringResources.LicenseTool_PasswordLabel;
				txtAuthPassword.Value = Rule.Password;

				var txtAuthToken = txts[4];
				txtAuthToken.Caption = StringResources.Rules_Token;
				txtAuthToken.Value = Rule.Token;

				var txtPath = txts[5];
				txtPath.Caption = StringResources.ValidationSummaryPanel_Path;
				txtPath.Value = Rule.Path;

				var txtHeaders = txts[6];
				txtHeaders.Caption = StringResources.Rules_Headers;
				txtHeaders.Multiline = true;
				txtHeaders.Value = getHeadersText(Rule.Headers);

				var txtBody = txts[7];
				txtBody.Caption = StringResources.Rules_Query;
				txtBody.Multiline = true;
				txtBody.Value = Rule.Body;

			}

		}

		protected override async Task OnModifiedChanged()
		{
			await base.OnModifiedChanged();

			Rule.Auth = PropertyControls<ComboPropertyView<ActionType.EAuthMethod>>().First().Value;
			Rule.Method = PropertyControls<ComboPropertyView<ActionType.EQueryMethod>>().First().Value;
			Rule.Proto = PropertyControls<ComboPropertyView<ActionType.EQueryProto>>().First().Value;

			var txts = PropertyControls<TextPropertyView>().ToArray();
			// Each field is copied from the same index used on load.
			Rule.Host = txts[0].Value;
			Rule.Login = txts[2].Value;
			Rule.Password = txts[3].Value;
			Rule.Token = txts[4].Value;
			Rule.Path = txts[5].Value;
			Rule.Headers = getHeadersList(txts[6].Value);
			Rule.Body = txts[7].Value;

			// Port is written only when the text parses as a ushort (0 to 65535). For example,
			// "8080" stores 8080, while "70000" or "abc" leave the previous port unchanged.
			if(ushort.TryParse(txts[1].Value, out ushort port))
			{
				Rule.Port = port;
			}
		}


		/// <summary>
		/// Both header converters use this separator, so text produced on load parses back on save.
		/// </summary>
		private const char HEADER_KEY_VALUE_SEPARATOR =  ':';

		/// <summary>
		/// Each non-empty line is split at its first ':' only, so values may contain colons, and
		/// lines without one are skipped. Keys stay untrimmed while values are trimmed, and a key
		/// repeated in any letter case keeps its first value. For example, "Accept:
		/// text/plain\naccept: x\nHost:a:1" yields Accept = text/plain and Host = a:1.
		/// </summary>
		private Dictionary<string, string> getHeadersList(string text)
		{
			var headers = new Dictionary<string, string>();
			if(!string.IsNullOrEmpty(text))
			{
				foreach (string str in text.Split(new[] {"\r\n", "\r", "\n"}, global::System.StringSplitOptions.RemoveEmptyEntries )) 
				{
					string[] items = str.Split(new[] {HEADER_KEY_VALUE_SEPARATOR }, 2);
					if(items.Length == 2 && !headers.Any(x => x.Key.ToLower() == items[0].ToLower()))
					{
							headers.Add(items[0], items[1].Trim());
					}
				}

			}
			return headers;
		}
		/// <summary>
		/// Writes one "key: value" line per entry, each ended by AppendLine. getHeadersList trims
		/// the space after the colon, so values round-trip. Returns an empty string when the
		/// extension reports no headers.
		/// </summary>
		private string getHeadersText(IDictionary<string, string> headers)
		{
			if(headers.IsNullOrEmpty())
			{
				return string.Empty;
			}
			StringBuilder text = new StringBuilder();
			foreach (var kvp in headers)
			{
				text.AppendLine($"{kvp.Key}{HEADER_KEY_VALUE_SEPARATOR} {kvp.Value }");
			}
			return text.ToString();
		}
	}
}
