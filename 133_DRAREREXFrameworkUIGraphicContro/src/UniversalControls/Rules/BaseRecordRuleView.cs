using Norvivio.Bl.Logic;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	/// <summary>
	/// Базовый класс для записи видео в архив.
	/// </summary>
	/// <typeparam name="T">Тип правила, управляющего записью в архив.</typeparam>
	public class BaseRecordRuleView<T> : ActionRuleView<T>, IMacroConditions
		where T : BaseGuiRecordRule
	{
		/// <summary>
		/// Время буферизации видеоархива, используется в случае, если конкретная камера не сконфигурирована.
		/// </summary>
		private const int ARCHIVE_DEFAULT_BUFFERING_TIME_SECONDS = 3;

		#region Инициализация

		/// <summary>
		/// Добавляет свойства, характеризующие запису видео в архив.
		/// </summary>
		protected override void FillProperties()
		{
			base.FillProperties();
			AddProperty<CameraPropertyView>();
			AddProperty<ArchivePropertyView>();
			AddProperty<CancelAfterPropertyView>();
			AddProperty<PreRecordPropertyView>();
			AddProperty<FpsPropertyView>();
		}

		/// <summary>
		/// Runs as async void, so the work after the first await finishes after the caller returns.
		/// An exception other than cancellation escapes to the synchronization context rather than
		/// to the caller.
		/// </summary>
		protected override async void CreateRequiredParameters()
		{
			base.CreateRequiredParameters();

			// Without a data source or a rule, the property views keep their defaults and nothing
			// is bound.
			if (Source == null || Rule == null)
				return;

			var camera = PropertyControls<CameraPropertyView>().First();
			SetPropertyViewValue(camera, ref Rule.Camera);
			camera.ShowCheckBoxes = true;
			var archive = PropertyControls<ArchivePropertyView>().First();
			archive.Caption = StringResources.AutomaticRule_RecordToArchive_RecordInArchiveFieldName;
			try
			{
				// The archive list must be loaded before the stored value is assigned, or the
				// value may not match any item. A cancelled load leaves the view unbound.
				await archive.UpdateItemsAsync();
			}
			catch (OperationCanceledException)
			{
				return;
			}
			SetPropertyViewValue(archive, ref Rule.Archive);
			//Если ничего не выбрано, то будут выбраны архивы первой камеры по-умолчанию.
			//В таком случае архивы доступны для выбора только для первой камеры, в других случаях значение архива всегда локальное.
			archive.IsEnabled = camera.Value?.Length == 1 && camera.Value.First().Count(c => c == '/') > 1; //Условие определения "локального" архива.
			await setArchiveValidState(archive);
			updateOptional();
		}

		private async Task setArchiveValidState(ArchivePropertyView archive)
		{
			// Valid only when the archive is enabled, not empty, and among the archives of the
			// first selected camera. A disabled archive is always reported as invalid.
			archive.SetValidState(
				archive.IsEnabled && !archive.Value.IsNullOrEmpty()
				&& (await GetArchivesAsync(Rule.Camera?.FirstOrDefault())).Any(
					cameraArchive => cameraArchive.Value == Rule.Archive));
		}

		/// <summary>
		/// Заполняет дополнительные свойства.
		/// </summary>
		private void updateOptional()
		{
			var fps = PropertyControls<FpsPropertyView>().FirstOrDefault();
			if (fps != null)
			{
				fps.Caption = StringResources.ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_CustomFrameRateProperty;
				fps.SetValue(ref Rule.Fps);
			}
			var cancel = PropertyControls<CancelAfterPropertyView>().FirstOrDefault();
			if (cancel != null)
			{
				var cancellableRule = Rule as ICancellableRule;
				if (cancellableRule != null)
				{
					cancel.Caption = StringResources.Rules_StopAfter;
					cancel.Duration = cancellableRule.CancelTimeout;
					cancel.TimeoutOrCondition = cancellableRule.TimeoutOrCondition;
				}
			}
			var preRecord = PropertyControls<PreRecordPropertyView>().FirstOrDefault();
			// A newly created rule gets the default buffering time, while an existing rule keeps
			// its stored pre-record value.
			if (preRecord != null)
				preRecord.Value = !IsJustCreated ? Rule.PreRecord : getPreRecord();
		}

		/// <summary>
		/// Обрабатывает изменения состояния редактируемого правила.
		/// </summary>
		protected override async Task OnModifiedChanged()
		{
			await base.OnModifiedChanged();

			if (Rule == null)
				return;

			var camera = PropertyControls<CameraPropertyView>().First().Value;
			// This is a reference comparison of the arrays, so a new array with the same cameras
			// still counts as a change and resets the archive.
			var isCameraChanged = Rule.Camera != camera;
			Rule.Camera = camera;
			var archive = PropertyControls<ArchivePropertyView>().First();
			try
			{
				await archive.UpdateItemsAsync();
			}
			catch (OperationCanceledException)
			{
				return;
			}
			// Only a camera change replaces the archive with the default. With no camera or
			// several cameras, the default is requested for null.
			if (isCameraChanged)
				archive.Value = await GetCameraDefaultArchiveAsync(
					camera?.Length == 1
						? camera.First()
						: null);
			Rule.Archive = archive.Value;
			archive.IsEnabled = camera?.Length == 1 /*Все камеры должны полностью совпадать*/ 
				&& camera.First().Count(c => c == '/') > 1/*В пути к камере есть архив*/;
			await setArchiveValidState(archive);
			var cancel = PropertyControls<CancelAfterPropertyView>().FirstOrDefault();
			if (cancel != null)
			{
				var cancellableRule = Rule as ICancellableRule;
				if (cancellableRule != null)
				{
					cancellableRule.CancelTimeout = cancel.Duration;
					cancellableRule.TimeoutOrCondition = cancel.TimeoutOrCondition;
				}
			}
			var preRecord = PropertyControls<PreRecordPropertyView>().FirstOrDefault();
			// A missing view writes zero rather than leaving the old value on the rule.
			Rule.PreRecord = preRecord?.Value ?? TimeSpan.Zero;
			var fps = PropertyControls<FpsPropertyView>().FirstOrDefault();
			Rule.Fps = fps?.Value ?? 0;
		}

		#endregion Инициализация

		#region Источники данных

		/// <summary>
		/// Предоставляет источника данных для дочернего компонента редактирования правила.
		/// </summary>
		/// <param name="view">Дочерний компонент редактирования свойства повдения правила.</param>
		/// <returns>Источник данных.</returns>
		protected override object GetChildDataSource(ViewWithProperties view)
		{
			if (Source == null)
				return base.GetChildDataSource(view);

			if (view is CameraPropertyView)
				return GetCameraDataSource(true, false, false, false, false, false);
			if (view is ArchivePropertyView)
				return new ComponentPropertyView.ComponentDataSource
				{
					SelectAsync = token => GetArchivesAsync(
						Rule.Camera?.Length == 1
							? Rule.Camera.First()
							: null,
						token),
				};
			return base.GetChildDataSource(view);
		}

		#endregion Источники данных

		public override string GetStatus()
		{
			var statuses = new List<string>();
			var alertPropertyView = PropertyControls<AlertModePropertyView>().FirstOrDefault();
			if (alertPropertyView != null)
				statuses.Add(alertPropertyView.GetStatus());
			statuses.Add(PropertyControls<CameraPropertyView>().First().GetStatus());
			statuses.Add(PropertyControls<ArchivePropertyView>().First().GetStatus());
			return statuses.JoinToString(" | ");
		}

		/// <summary>
		/// Получить предварительную запись.
		/// </summary>
		/// <returns>Время предварительной записи.</returns>
		private TimeSpan getPreRecord()
		{
			// Gives 3 seconds, the buffering time used when a camera has no configuration of its
			// own.
			return new TimeSpan(0, 0, ARCHIVE_DEFAULT_BUFFERING_TIME_SECONDS);
		}

		/// <summary>
		/// Условия для записи.
		/// </summary>
		public List<MacroCondition> Conditions
		{
			// The cast throws if the rule is not a ConditionsRule. It yields null only when Rule
			// itself is null.
			get { return ((ConditionsRule)Rule)?.Conditions; }
		}

		/// <summary>
		/// Строка с условиями.
		/// </summary>
		public string ConditionsString
		{
			set
			{
				if (Rule != null) 
					Rule.ConditionsString = value;
			}
		}
	}
}
