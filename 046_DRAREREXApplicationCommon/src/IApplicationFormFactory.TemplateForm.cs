namespace DRAREREX.Application.Common
{
	public partial interface IApplicationFormFactory
	{
		TemplateForm CreateTemplateForm(string formCaptionPostfix, bool mainForm);
	}
}
