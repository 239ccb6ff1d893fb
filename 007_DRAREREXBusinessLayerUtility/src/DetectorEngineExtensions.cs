using System.Linq;

using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;

namespace DRAREREX.BusinessLayer.Utility
{
	public static class DetectorEngineExtensions
	{
		/// <summary>
		/// Метод проверяет, можно ли добавить детектор в список определённого детекторного движка
		/// </summary>
		public static bool IsDetectorCreationAllowed(this IDetectorEngine engine)
		{
			// Without a factory method the list cannot create detectors, so creation is refused
			// whatever the count.
			if (engine == null || engine.Detectors == null || engine.Detectors.CreateFactoryMethod() == null)
				return false;

			// Counts the detector about to be added, so with MaxDetectorCount 4, a list of 3 is
			// allowed (4 <= 4) and a list of 4 is refused (5 > 4).
			int detectorsCount = engine.Detectors.Count + 1;

			return detectorsCount <= engine.MaxDetectorCount;
		}

		/// <summary>
		/// Метод устанавливает свойство "Enabled" детекторного движка и сохраняет его
		/// </summary>
		/// <param name="engine">Детекторный движок</param>
		/// <param name="isActive">Активный</param>
		public static void SetActivePropertyAndSave(this IDetectorEngine engine, bool isActive)
		{
			var settings = engine.GetSettings();
			var property = settings.GetPropertyByName("Enabled");

			var propertyValue = settings.PropertiesValue[property];
			propertyValue.Value = isActive;

			// The new Enabled value takes effect only after the settings are saved.
			settings.Save();
		}

		/// <summary>
		/// Метод проверяет, существует ли в провайдере детектор, 
		/// который является инициатором тревоги
		/// </summary>
		/// <param name="engine">Провайдер детекторов</param>
		/// <param name="alert">Тревога</param>
		/// <returns>true - если найден детектор инициатор тревоги, иначе - false</returns>
		public static bool ContainsInitiatorOfAlert(this IDetectorEngine engine, IAlert alert)
		{
			if (engine == null || alert == null)
				return false;

			// Stops at the first detector that initiated the alert.
			return engine.Detectors.Any(detector => detector.IsInitiatorOfAlert(engine, alert));
		}

		/// <summary>
		/// Метод ищет в переданном провайдере детектор,
		/// который является инициатором переданного события
		/// </summary>
		public static IDetector2 GetDetectorBy(this IDetectorEngine engine, DetectorEventArgs detectorEventArgs)
		{
			if (engine == null || detectorEventArgs == null)
				return null;

			// If several detectors match, the first in list order wins; null when none matches.
			return engine.Detectors.FirstOrDefault(detector => detector.IsInitiatorOfEvent(engine, detectorEventArgs));
		}

		/// <summary>
		/// Метод проверяет, существует ли в провайдере детектор, 
		/// который является инициатором переданного события
		/// </summary>
		/// <param name="engine">Провайдер детекторов</param>
		/// <param name="detectorEventArgs">Событие</param>
		/// <returns>true - если найден детектор инициатор события, иначе - false</returns>
		public static bool ContainsInitiatorOfEvent(this IDetectorEngine engine, DetectorEventArgs detectorEventArgs)
		{
			if (engine == null || detectorEventArgs == null)
				return false;

			// True exactly when GetDetectorBy finds a detector, so both methods apply the same
			// matching rule.
			return GetDetectorBy(engine, detectorEventArgs) != null;
		}

		/// <summary>
		/// Метод ищет в переданном провайдере детектор,
		/// соответствующий переданному типу детектора.
		/// </summary>
		public static IDetector2 GetDetectorByTypeName(this IDetectorEngine engine, string detectorTypeName)
		{
			if (engine == null || detectorTypeName == string.Empty)
				return null;

			// Uses exact, case-sensitive string equality on the type name.
			return engine.Detectors.FirstOrDefault(detector => detector.Unit.GetTypeName() == detectorTypeName);
		}
	}
}
