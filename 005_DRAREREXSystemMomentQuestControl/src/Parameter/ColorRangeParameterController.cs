using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.HsvControl;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.MomentQuest.Contract.Controller;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using ParameterWrapper = DRAREREX.BusinessLayer.Contracts.IParameter;
namespace DRAREREX.System.MomentQuest.Controllers.Parameter
{
    /// <summary>
    /// Контроллер для параметра <see cref="ColorRangeParameter"/>
    /// </summary>
    public class ColorRangeParameterController : BaseParameterController
    {
        /// <summary>
        /// Экземпляр параметра
        /// </summary>
        readonly ColorRangeParameter _parameter;

        /// <summary>
        /// Вью для параметра
        /// </summary>
        readonly IColorRangeParameterView _view;

        /// <summary>
        /// Представление панельки с Hsv
        /// </summary>
        IHsvControl _hsvControl;

        /// <summary>
        /// The older parameter's one hue and saturation range: the first range set of the current parameter.
        /// </summary>
        HsvRangeSet rangeSet
        {
            get
            {
                return _parameter.HsvRanges[0];
            }
        }

        /// <summary>
        /// Минимальное значение оттенка
        /// </summary>
        float minHue
        {
            get
            {
                // The hue range is read in degrees; correctHsvValues can write 0 to 360 here.
                return rangeSet.HueRange.Begin;
            }
        }

        /// <summary>
        /// Максимальное значение оттенка
        /// </summary>
        float maxHue
        {
            get
            {
                return rangeSet.HueRange.End;
            }
        }

        /// <summary>
        /// Минимальное значение насыщенности
        /// </summary>
        float minSat
        {
            get
            {
                return rangeSet.SaturationRange.Begin;
            }
        }

        /// <summary>
        /// Максимальное значение насыщенности
        /// </summary>
        float maxSat
        {
            get
            {
                return rangeSet.SaturationRange.End;
            }
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="parameter">Параметр.</param>
        /// <param name="view">Вью для параметра.</param>
        /// <param name="corrector">The corrector.</param>
        /// <exception cref="ArgumentNullException">Возникает, если какой-либо переданный элемент равен null</exception>
        public ColorRangeParameterController(ParameterWrapper parameter, IColorRangeParameterView view, IParameterCorrector corrector)
            : base(view, parameter, corrector)
        {
            _parameter = parameter as ColorRangeParameter;
            _parameter.ArgumentNotNull("_parameter");
            _view = view.ArgumentNotNull("view");
            // The HSV panel is required here, so the null check in setParametersToView never
            // returns early for an instance built by this constructor.
            _hsvControl = _view.HsvControl.ArgumentNotNull("_view.HsvControl");
            _view.ValueChanged += view_ValueChanged;
            // The panel is filled from the parameter before subscribing to parameter changes.
            setParametersToView();
            _parameter.PropertyChanged += parameter_PropertyChanged;
        }

        /// <summary>
        /// Высвобождает все ресурсы занимаемые экземпляром.
        /// </summary>
        public override void Dispose()
        {
            _view.ValueChanged -= view_ValueChanged;
            _parameter.PropertyChanged -= parameter_PropertyChanged;
            base.Dispose();
        }

        /// <summary>
        /// Поддерживает ли контроллер заданный параметр
        /// </summary>
        /// <param name="parameter">Параметр</param>
        /// <returns>True/False</returns>
        public static bool IsSupported(ParameterWrapper parameter)
        {
            return parameter as ColorRangeParameter != null;
        }

        /// <summary>
        /// Обработчик события, говорящего о том, что на вью значение изменилось.
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="e">Аргументы события.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e", Justification = "Это обработчик события, ни в коем случае нельзя удалять из него параметры")]
        void view_ValueChanged(object sender, EventArgs e)
        {
            setParameters();
        }

        /// <summary>
        /// Обработчик события, изменения в параметре
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e", Justification = "Это обработчик события, ни в коем случае нельзя удалять из него параметры")]
        void parameter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            setParametersToView();
        }

        /// <summary>
        /// Корректировка крайних значений Hsv
        /// </summary>
        /// <param name="hueBegin">Hue - начало последовательности.</param>
        /// <param name="hueEnd">Hue - конец последовательности.</param>
        /// <param name="satBegin">Saturation - начало последовательности.</param>
        /// <param name="satEnd">Saturation - конец последовательности.</param>
        void correctHsvValues(out double hueBegin, out double hueEnd, out double satBegin, out double satEnd)
        {
            hueBegin = _hsvControl.HueMin;
            hueEnd = _hsvControl.HueMax;
            // The hue pair is adjusted by the helper to the shorter arc around the circle before
            // it is stored.
            Norvivio.Bl.Primitive.HsvColor.CorrectHueToShortArc(ref hueBegin, ref hueEnd);
            // The smaller saturation becomes the begin and the larger the end, so a reversed pair
            // from the panel is swapped, for example 0.8 and 0.3 become 0.3 and 0.8.
            satBegin = _hsvControl.SatMin >= _hsvControl.SatMax ? _hsvControl.SatMax : _hsvControl.SatMin;
            satEnd = _hsvControl.SatMax < _hsvControl.SatMin ? _hsvControl.SatMin : _hsvControl.SatMax;
            // Saturation is clamped to the 0 to 1 range even if the panel reports values outside
            // it.
            satBegin = satBegin.FitToInterval(0f, 1f);
            satEnd = satEnd.FitToInterval(0f, 1f);
            // An empty range in hue or saturation would match no color, so both ranges fall back
            // to the full circle and full saturation, meaning any color.
            if (hueBegin == hueEnd || satBegin == satEnd)
            {
                hueBegin = 0f;
                hueEnd = 360f;
                satBegin = 0f;
                satEnd = 1f;
            }
        }

        /// <summary>
        /// Установка значений в параметр
        /// </summary>
        void setParameters()
        {
            double hueBegin, hueEnd, satBegin, satEnd;
            correctHsvValues(out hueBegin, out hueEnd, out satBegin, out satEnd);
            // Each SetBounds may raise PropertyChanged, which writes the ranges back to the panel;
            // after the first call the panel shows the new hue and the old saturation until the
            // second call.
            rangeSet.HueRange.SetBounds((float)hueBegin, (float)hueEnd);
            rangeSet.SaturationRange.SetBounds((float)satBegin, (float)satEnd);
        }

        /// <summary>
        /// Установка значений в вью
        /// </summary>
        void setParametersToView()
        {
            if (_hsvControl == null)
            {
                return;
            }
            _hsvControl.HueMin = minHue;
            _hsvControl.HueMax = maxHue;
            _hsvControl.SatMin = minSat;
            _hsvControl.SatMax = maxSat;
        }
    }
}
