/*
 * Edits an email rule through an email module, three text fields and an optional export agent.
 * Adding the export agent brings in camera, archive, duration, offset and all-in-one properties;
 * removing it drops them and clears the rule's camera and archive. Properties holds the registered
 * property types while PropertyControls<T>() returns the created views, so most steps check both.
 * CreateRequiredParameters loads rule values into the views, the add and remove handlers adjust
 * the extra set, and OnModifiedChanged writes the views back into Rule.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption("MacroRulesView_MailRuleView")]
	public class MailRuleView : BaseExportRuleView<GuiMailRule>
	{

		/// <summary>
		/// The base is not called. The text views are later read by position (first recipient,
		/// second subject, last body), so three must stay registered.
		/// </summary>
		protected override void FillProperties()
		{
			AddProperty<EmailModulePropertyView>(1, 1, false);
			AddProperty<TextPropertyView>(3, 3, false);
            AddProperty<ExportAgentPropertyView>(0, 1, false); 

        }

		protected override void CreateRequiredParameters()
		{
			base.CreateRequiredParameters();
			if (Source != null)
			{
				var emailModule = PropertyControls<EmailModulePropertyView>().First();
				emailModule.Caption = StringResources.AutomaticRule_SendEmail_SmtpNotifierName;
				SetPropertyViewValue(emailModule, ref Rule.Notifier);

				var textBox = PropertyControls<TextPropertyView>().First();
				textBox.IsEmptyAllowed = false;
				textBox.Caption = StringResources.AutomaticRule_SendEmail_To;
				textBox.Value = Rule.To;

				var queueTextBox = PropertyControls<TextPropertyView>().ToArray()[1];
				queueTextBox.Caption = StringResources.AutomaticRule_SendEmail_SubjectFieldName;
				// An empty or missing subject shows the default subject resource, so a later save
				// stores that default in Rule.Subject.
				queueTextBox.Value = string.IsNullOrEmpty(Rule.Subject) ? StringResources.AutomaticRule_SendEmail_DefaultEmailMessageSubject
                    : Rule.Subject; 

                var textArea = PropertyControls<TextPropertyView>().Last();
				textArea.Caption = StringResources.AutomaticRule_SendEmail_EmailTextFieldName;
				textArea.Multiline = true;
				textArea.Value = Rule.Text;

				// When an export agent view exists on load but duration is not registered,
				// duration is registered and its view created. Existing offset and all-in-one
				// views are then removed and created again after it.
				if(PropertyControls<ExportAgentPropertyView>().FirstOrDefault() != null)
				{
					if (!Properties.Any(o => o.Type == typeof(DurationPropertyView)))
					{
						this.AddProperty<DurationPropertyView>(1, 1, false);
						AddPropertyView(typeof(DurationPropertyView), true, -1, false);
						if (PropertyControls<OffsetPropertyView>().FirstOrDefault() != null)
						{
							RemoveParameter(PropertyControls<OffsetPropertyView>().FirstOrDefault(), false);
							AddPropertyView(typeof(OffsetPropertyView), true, -1, false);
						}
						if (PropertyControls<AllInOnePropertyView>().FirstOrDefault() != null)
						{
							RemoveParameter(PropertyControls<AllInOnePropertyView>().FirstOrDefault(), false);
							AddPropertyView(typeof(AllInOnePropertyView), true, -1, false);
						}
					}
				}
				// Duration uses First(), so a view is expected whenever its type is registered.
				// Offset and all-in-one also check for a view, because addExportAgent registers
				// them without creating one.
				if (Properties.Any(o => o.Type == typeof(DurationPropertyView)))
				{
					PropertyControls<DurationPropertyView>().First().Value = Rule.Span;
				}
				if (Properties.Any(o => o.Type == typeof(OffsetPropertyView)))
				{
					if (PropertyControls<OffsetPropertyView>().Any())
					{
						PropertyControls<OffsetPropertyView>().First().Value = Rule.Offset;
					}
				}
				if (Properties.Any(o => o.Type == typeof(AllInOnePropertyView)))
				{
					if (PropertyControls<AllInOnePropertyView>().Any())
					{
						PropertyControls<AllInOnePropertyView>().First().Value = Rule.AllInOne;
					}
				}
			}
		}

		protected override void OnRemoveParameter(object sender, EventArgs e)
		{
			base.OnRemoveParameter(sender, e);

            // Once no export agent view remains, every agent-dependent view and registration is
            // dropped and camera and archive are reset. FindIndex with RemoveAt expects camera,
            // archive and duration to be registered, while RemoveAll accepts offset and all-in-one
            // being absent.
            if (PropertyControls<ExportAgentPropertyView>().FirstOrDefault() == null)
			{
				RemoveParameter(PropertyControls<CameraPropertyView>().FirstOrDefault(), false);
				RemoveParameter(PropertyControls<ArchivePropertyView>().FirstOrDefault(), false);
				RemoveParameter(PropertyControls<DurationPropertyView>().FirstOrDefault(), false);
				RemoveParameter(PropertyControls<OffsetPropertyView>().FirstOrDefault(), false);
                RemoveParameter(PropertyControls<AllInOnePropertyView>().FirstOrDefault(), false);
                Properties.RemoveAt(Properties.FindIndex(o => o.Type == typeof(CameraPropertyView)));
				Properties.RemoveAt(Properties.FindIndex(o => o.Type == typeof(ArchivePropertyView)));
				Properties.RemoveAt(Properties.FindIndex(o => o.Type == typeof(DurationPropertyView)));
				Properties.RemoveAll(o => o.Type == typeof(OffsetPropertyView));
                Properties.RemoveAll(o => o.Type == typeof(AllInOnePropertyView));

                Rule.Camera = new[] { string.Empty };
				Rule.Archive = string.Empty;
			}
		}

		protected override void OnAddParameter(object sender, EventArgs e)
		{
			base.OnAddParameter(sender, e); 

			// The sender's item data carries the added property type. For the export agent, its
			// dependents are registered and created, values are refreshed, and Rule.Span is loaded
			// into the duration view.
			if ((sender as IItem).Data as Type == typeof(ExportAgentPropertyView))
			{
				addExportAgent();
				SetValuesOfProperties();
				PropertyControls<DurationPropertyView>().First().Value = Rule.Span;
            }
			if ((sender as IItem).Data as Type == typeof(AllInOnePropertyView))
			{
				PropertyControls<AllInOnePropertyView>().First().Value = Rule.AllInOne;
			}

		}

		protected override void SetValuesOfProperties()
		{
			base.SetValuesOfProperties();

			if (Source != null)
			{
				var exportAgent = PropertyControls<ExportAgentPropertyView>().FirstOrDefault();
				// All-in-one is registered only when an agent is needed and an export agent view
				// exists. Its view is created only when the rule already has AllInOne set.
				if (IsAgentNeeded && exportAgent != null)
				{
					if (!Properties.Any(o => o.Type == typeof(AllInOnePropertyView)))
						this.AddProperty<AllInOnePropertyView>(0, 1, false);
				}

				if (Rule.AllInOne)
				{
					AddPropertyView(typeof(AllInOnePropertyView), true, -1, false);
				}
			}
		}

		/// <summary>
		/// Registers each missing export-agent dependent, but creates views only for camera,
		/// archive and duration, each only if none exists, so a second call adds nothing.
		/// </summary>
		protected void addExportAgent()
		{
			if (!Properties.Any(o => o.Type == typeof(CameraPropertyView)))
			{
				this.AddProperty<CameraPropertyView>(1, 1, false);
			}
			if (!Properties.Any(o => o.Type == typeof(ArchivePropertyView)))
			{
				this.AddProperty<ArchivePropertyView>(1, 1, false);
			}
			if (!Properties.Any(o => o.Type == typeof(DurationPropertyView)))
			{
				this.AddProperty<DurationPropertyView>(1, 1, false);
			}
			if (!Properties.Any(o => o.Type == typeof(OffsetPropertyView)))
			{
				this.AddProperty<OffsetPropertyView>(0, 1, false);
			}
            if (!Properties.Any(o => o.Type == typeof(AllInOnePropertyView)))
            {
                this.AddProperty<AllInOnePropertyView>(0, 1, false);
            }
            if (PropertyControls<CameraPropertyView>().FirstOrDefault() == null)
			{
				AddPropertyView(typeof(CameraPropertyView), true, -1, false);
			}
			if (PropertyControls<ArchivePropertyView>().FirstOrDefault() == null)
			{
				AddPropertyView(typeof(ArchivePropertyView), true, -1, false);
			}
			if (PropertyControls<DurationPropertyView>().FirstOrDefault() == null)
			{
				AddPropertyView(typeof(DurationPropertyView), true, -1, false);
			}
		}

		protected override async Task OnModifiedChanged()
		{
			await base.OnModifiedChanged();

			Rule.Notifier = PropertyControls<EmailModulePropertyView>().First().Value;

			Rule.To = PropertyControls<TextPropertyView>().First().Value;
			Rule.Subject = PropertyControls<TextPropertyView>().ToArray()[1].Value;
			Rule.Text = PropertyControls<TextPropertyView>().Last().Value;

			// Span, Offset and AllInOne are written only when their type is registered, so without
			// an export agent the rule keeps its previous values.
			if (Properties.Any(o => o.Type == typeof(DurationPropertyView)))
			{
				Rule.Span = PropertyControls<DurationPropertyView>().First().Value;
			}

			if (Properties.Any(o => o.Type == typeof(OffsetPropertyView)))
			{
				if (PropertyControls<OffsetPropertyView>().Any())
				{
					Rule.Offset = PropertyControls<OffsetPropertyView>().First().Value;
				}

			}

			if (Properties.Any(o => o.Type == typeof(AllInOnePropertyView)))
			{
				if (PropertyControls<AllInOnePropertyView>().Any())
				{
					// AllInOne is forced false when the camera selection is a single or missing
					// entry that is not a GUID and is either empty or holds at least two '/'.
					// Otherwise the checkbox decides. For example, ["a/b/c"] or a null array gives
					// false, while one GUID string or two entries keep the checkbox value.
					Rule.AllInOne = !(Rule.Camera?.Length > 1) && !Guid.TryParse(Rule.Camera?.FirstOrDefault(), out _) &&
                                    (string.IsNullOrEmpty(Rule.Camera?.FirstOrDefault()) || (Rule.Camera?.First().Count(c => c == '/') >= 2))
                        ? false
                        : PropertyControls<AllInOnePropertyView>().First().Value;
                }
			}
		}
	}
}
