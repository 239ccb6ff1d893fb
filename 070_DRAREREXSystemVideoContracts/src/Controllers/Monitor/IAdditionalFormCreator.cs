using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.Utility.SystemMonitor;

namespace DRAREREX.System.Video.Contracts.Controllers.Monitor
{
	/// <summary>
	/// Сервис, предоставляющий интерфейс управления окнами лэйаутов раположенных на дополнительных мониторах.
	/// </summary>
	public interface IAdditionalFormCreator
	{
		/// <summary>
		/// Raised once the additional monitor forms have been created.
		/// </summary>
		event EventHandler CreateFormsCompleted;

		/// <summary>
		/// False when no additional monitors can be used.
		/// </summary>
		bool IsMultiMonitorConfigurationAvailable { get; }

		IEnumerable<IBaseFormController> FormControllers { get; }

		/// <summary>
		/// Создает экземпляр формы для показа на одном из дополнительных мониторов.
		/// </summary>
		/// <param name="screen">Монитор, на котором отображается окно лэйаута.</param>
		/// <param name="layout">Лэйаут, отображаемый на форме.</param>
		/// <param name="slideshow">
		/// Определяет, что окно принадлежит слайдшоу и имеет соответствующий номер.
		/// </param>
		IBaseFormController CreateAdditionalForm(ScreenEx screen, ILayout layout, int slideshow);

		/// <summary>
		/// showForm decides whether the form is shown as soon as it is created.
		/// </summary>
		IBaseFormController CreateExternalForm(ScreenEx screen, ILayout layout, bool showForm);

		IDesktopLayout GetDesktopLayout();

		void SetActiveFormController(IBaseFormController formController);

		void UpdateMapOnAdditionalMonitorControllers();

		/// <summary>
		/// Check this before CreateAdditionalForm, because the number of monitors limits how many
		/// forms can exist.
		/// </summary>
		bool CanAdditionalFormBeCreated();

		void SaveForms();

		/// <summary>
		/// Finds a controller by screen, by form or by screen id. A missing match is handled by the
		/// implementation.
		/// </summary>
		IBaseFormController GetFormController(ScreenEx screen);

		IBaseFormController GetFormController(IMonitorForm form);

		IBaseFormController GetFormController(string screenId);
	}
}
