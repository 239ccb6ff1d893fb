/*
 * Exposes one camera's panomorph settings as editable property-grid entries and writes edits back
 * to the camera configuration repository. PanomorphProperties loads the settings and builds one
 * ValuePropertyDescriptor per value, keeping each in a field. Its typed properties read and write
 * those descriptors rather than the loaded settings object. ApplyChangesForCamera compares the
 * descriptors with the loaded settings and saves only when something differs. RefillProperties
 * rebuilds everything from storage. The converter and the two drop-down editors supply the lens
 * list from PanomorphImmerVisionWrapper, plus view-type choices that depend on the chosen lens.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.Panomorph;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

using Drarerex.Ngp.BusinessLayer.Configuration;

using PropertyOrderAttribute = DRAREREX.Framework.UI.Utility.PropertyGridCustomization.PropertyOrderAttribute;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors.Panomorph
{
    /// <summary>
    /// Типконвентер, который будет использоваться дескриптором типа <see cref="PanomorphLensDescription"/>, 
    /// для обеспечения возможности "человеко"-подобного отображения опций.
    /// </summary>
    public class ImmervisionLensTypeConvertor : StringConverter
    {
        /// <summary>
        /// Returning true makes the property grid accept only the lenses from GetStandardValues,
        /// not free text typed into the field.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Tells the grid that a standard value list exists, so GetStandardValues is consulted to
        /// fill it.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Maps a name shown in the grid back to a lens by exact RPLName match. A name that no
        /// available lens has yields the type's default value, and non-string input goes to
        /// StringConverter.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, global::System.Globalization.CultureInfo culture, object value)
        {
            var stringValue = value as string;

            return stringValue != null
                       ? PanomorphImmerVisionWrapper.GetAvailablePanomorphLensArray().FirstOrDefault(
                           lens => lens.RPLName == stringValue)
                       : base.ConvertFrom(context, culture, value);
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The lens array is read again on each call, so the choices follow whatever the
            // wrapper returns at that moment.
            var source = new Collection<PanomorphLensDescription>(PanomorphImmerVisionWrapper.GetAvailablePanomorphLensArray());

            return new TypeConverter.StandardValuesCollection(source);
        }
    }

    /// <summary>
    /// Редактор, который будет использоваться в дескрипторе типа 
    /// <see cref="PanomorphLensDescription"/>
    /// для обеспечения возможности выбора опции из существующих.
    /// <para>Редактор использует удобные средства 
    /// <see cref="ObjectSelectorEditor"/></para>
    /// </summary>
    public class ImmervisionLensTypeSelectorEditor : ObjectSelectorEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        protected override void FillTreeWithData(Selector selector, ITypeDescriptorContext context, IServiceProvider provider)
        {
            // Clearing first keeps nodes from an earlier fill from being listed twice. Each lens
            // is added under its RPLName, with the lens object as the node value that is returned
            // when it is picked.
            selector.Clear();
            PanomorphLensDescription[] array = PanomorphImmerVisionWrapper.GetAvailablePanomorphLensArray();
            foreach (var panomorphLensDescription in array)
            {
                selector.AddNode(panomorphLensDescription.RPLName, panomorphLensDescription, null);
            }
        }
    }
    /// <summary>
    /// Drop-down editor for the view type, whose choices depend on the lens currently chosen for
    /// the camera.
    /// </summary>
    public class ImmervisionViewTypeSelectorEditor : ObjectSelectorEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        protected override void FillTreeWithData(Selector selector, ITypeDescriptorContext context, IServiceProvider provider)
        {
            selector.Clear();
            // Perimeter is offered only when the selected lens IsPanomorph. If the context is not
            // a HostableTypeDescriptor, Perimeter is always listed. PTZ is always listed.
            var cameraDescriptor = context.Instance as global::DRAREREX.System.Configuration.Controllers.Devices.Descriptors.HostableTypeDescriptor;
            
            if (cameraDescriptor != null)
            {
                // Reads the lens through PanomorphProperties, which returns the descriptor's
                // current value. So a lens picked in the grid but not yet applied already decides
                // whether Perimeter is offered.
                if (cameraDescriptor.PanomorphProperties.PanomorphLensType.IsPanomorph)
                {
                    selector.AddNode(StringResources.Panomorph_ViewType_Perimeter, PanomorphViewType.Perimeter, null);
                }
            }
            else
            {
                selector.AddNode(StringResources.Panomorph_ViewType_Perimeter, PanomorphViewType.Perimeter, null);
            }
            selector.AddNode(StringResources.Panomorph_ViewType_PTZ, PanomorphViewType.PTZ, null);

        }
    }

    /// <summary>
    /// Holds one camera's panomorph settings as loaded (CurrentSettings) alongside the edited
    /// values kept in descriptors. The two sets are compared when changes are applied.
    /// </summary>
    public class PanomorphProperties
    {
        #region Свойства и атрибуты

        /// <summary>
        /// Камера должна иметь валидный OwnerObject
        /// (вычисляется как <c> ((IUnique)camera).OwnerObject ?? camera </c>)
        /// </summary>
        public ICameraAdapter Camera { get; set; }

        /// <summary>
        /// Loaded in RefillProperties and otherwise changed only by ApplyChangesForCamera. Grid
        /// edits go to the descriptors instead, which is what lets apply detect a difference.
        /// </summary>
        public IImmervisionPanomorphSettings CurrentSettings
        {
            get; private set;
        }

        /// <summary>
        /// Each typed property unboxes or stores the value held by its descriptor. The descriptor
        /// must therefore exist, which it does once the constructor has run, and must hold the cast
        /// type.
        /// </summary>
        public bool IsPanomorphOn
        {
            get { return (bool)_isPanomorphOn.GetValue(null); }
            set { _isPanomorphOn.SetValue(null, value); }
        }

        public PanomorphCameraPosition PanomorphCameraPosition
        {
            get { return (PanomorphCameraPosition)_panomorphCameraPosition.GetValue(null); }
            set { _panomorphCameraPosition.SetValue(null, value); }
        }

        public PanomorphLensDescription PanomorphLensType
        {
            get { return (PanomorphLensDescription)_panomorphCameraLensType.GetValue(null); }
            set { _panomorphCameraLensType.SetValue(null, value); }
        }

        public PanomorphViewType ViewType
        {
            get { return (PanomorphViewType)_panomorphViewType.GetValue(null); }
            set { _panomorphViewType.SetValue(null, value); }
        }

        public bool FitToFrame
        {
            get { return (bool)_panomorphFitToFrame.GetValue(null); }
            set { _panomorphFitToFrame.SetValue(null, value); }
        }
        
        /// <summary>
        /// Has no descriptor and is not part of Properties. It is edited only through this list and
        /// is replaced by a fresh copy on every refill.
        /// </summary>
        public IList<FisheyeCircle> FisheyeCircleCalibration
        {
            get; private set;
        }
        #endregion

        #region Дескриторы UI

        /// <summary>
        /// Five descriptors in display order, replaced by a new list on each RefillProperties. A
        /// caller still holding an old list has descriptors that no longer back the typed
        /// properties.
        /// </summary>
        public IList<ValuePropertyDescriptor> Properties
        {
            get; private set;
        }
        #endregion
        #region Конструкторы

        /// <summary>
        /// Settings are loaded during construction through RefillProperties, so the typed
        /// properties work as soon as the object exists.
        /// </summary>
        public PanomorphProperties(ICameraConfigurationRepository configurationRepository,
                                   ICameraAdapter camera)
        {
            _configurationRepository = configurationRepository;
            Camera = camera;

            RefillProperties();
        }
        #endregion

        #region Открытые методы

        public void RefillProperties()
        {
            _configurationRepository.WaitCameraStorageInitialize(Camera.Domain);
            // Получаем настройки модуля, именно модуля
            CurrentSettings = _configurationRepository.GetPanomorphSettings(Camera);

            // An empty lens is replaced by the first available lens, or by the default value if
            // there is none. The descriptor is then built from that lens. Because CurrentSettings
            // holds the same lens, the substitution alone does not count as a change in
            // ApplyChangesForCamera.
            if (CurrentSettings.PanomorphCameraLensType.Equals(PanomorphLensDescription.Empty))
                CurrentSettings.PanomorphCameraLensType =
                    PanomorphImmerVisionWrapper.GetAvailablePanomorphLensArray().FirstOrDefault();

            Properties = createAndFillProperties();
        }

        /// <summary>
        /// Проверяет, были ли внесены изменения. Если да - то записывает.
        /// </summary>
        /// <returns><c>true</c> если изменения были внесены; <c>false</c> в противном случае.</returns>
        public bool ApplyChangesForCamera()
        {
            var isSet = false;

            // The condition short-circuits, so the repository wait runs only when at least one of
            // the six values differs. With no difference, nothing is written and false is
            // returned.
            if ((CurrentSettings.IsPanomorphOn != IsPanomorphOn ||
                !CurrentSettings.PanomorphCameraLensType.Equals(PanomorphLensType) ||
                CurrentSettings.PanomorphCameraPosition != PanomorphCameraPosition ||
                CurrentSettings.ViewType != ViewType ||
                CurrentSettings.FitToFrame != FitToFrame ||
                !CurrentSettings.FisheyeCircleCalibrationEquals(FisheyeCircleCalibration))
                && _configurationRepository.WaitCameraStorageInitialize(Camera.Domain))
            {
                // CurrentSettings is updated only once the storage is ready. If the wait fails,
                // nothing changes, so the next apply sees the difference and tries again.
                CurrentSettings.IsPanomorphOn = IsPanomorphOn;
                CurrentSettings.PanomorphCameraLensType = PanomorphLensType;
                CurrentSettings.PanomorphCameraPosition = PanomorphCameraPosition;
                CurrentSettings.ViewType = ViewType;
                CurrentSettings.FitToFrame = FitToFrame;
                CurrentSettings.FisheyeCircleCalibration = FisheyeCircleCalibration;

                _configurationRepository.SetPanomorphSettings(Camera, CurrentSettings.Clone());
                isSet = true;
            }

            return isSet;
        }
        
        /// <summary>
        /// Asks each descriptor in Properties whether it can reset and resets those that can.
        /// Returns true if at least one was reset. FisheyeCircleCalibration has no descriptor and
        /// is left as it is.
        /// </summary>
        public bool ResetToDefault()
        {
            var isReseted = false;
            foreach (var property in Properties)
            {
                if (property.CanResetValue(this))
                {
                    property.ResetValue(this);
                    isReseted = true;
                }
            }

            return isReseted;
        }
        #endregion

        #region Вспомогательные функции

        private IList<ValuePropertyDescriptor> createAndFillProperties()
        {
            // unsubscribe из-за перегенерирования всех дескрипторов (см. метод RefillProperties)
            unsubscribeOldProperties();

            // Each order value is the list count before the add, so the grid positions are:
            // activation 0, position 1, lens 2, view type 3, fit to frame 4.
            var properties = new List<ValuePropertyDescriptor>();
            // Активация панорамного режима
            _isPanomorphOn = createIsPanomorphActivatedDescriptor(properties.Count, CurrentSettings.IsPanomorphOn);
            properties.Add(_isPanomorphOn);

            // Положение камеры
            _panomorphCameraPosition = createPanomorphCameraPositionDescriptor(properties.Count,
                                                                               CurrentSettings.PanomorphCameraPosition);
            properties.Add(_panomorphCameraPosition);

            // Тип камеры
            _panomorphCameraLensType = createPanomorphLensTypeDescriptor(properties.Count, CurrentSettings.PanomorphCameraLensType);
            properties.Add(_panomorphCameraLensType);
            // Only the lens descriptor gets a handler, because a lens change must clear FitToFrame
            // when the new lens is not fisheye.
            _panomorphCameraLensType.PropertyChanged += panomorphCameraLensType_PropertyChanged;

            // Тип проекции
            _panomorphViewType = createPanomorphViewTypeDescriptor(properties.Count, CurrentSettings.ViewType);
            properties.Add(_panomorphViewType);

            _panomorphFitToFrame = createPanomorphFitToFrameDescriptor(properties.Count, CurrentSettings.FitToFrame);
            properties.Add(_panomorphFitToFrame);

            // A copy of the list is made so that edits do not change CurrentSettings before
            // the apply comparison.
            FisheyeCircleCalibration = new List<FisheyeCircle>(
                CurrentSettings.FisheyeCircleCalibration);

            return properties;
        }

        private void unsubscribeOldProperties()
        {
            // On the first build, called from the constructor, the field is still null. On later
            // builds this detaches the handler from the descriptor about to be replaced, so the
            // discarded descriptor no longer calls back into this object.
            if (_panomorphCameraLensType != null)
            {
                _panomorphCameraLensType.PropertyChanged -= panomorphCameraLensType_PropertyChanged;
            }
        }

        private void panomorphCameraLensType_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Picking a non-fisheye lens sets FitToFrame to false. For example, switching away
            // from a fisheye lens with FitToFrame on turns it off. Picking a fisheye lens leaves
            // FitToFrame unchanged.
            if (!IsFisheyeLens)
            {
                FitToFrame = false;
            }
        }

        /// <summary>
        /// Если выбранный тип камеры является Fisheye, то вернется true, иначе false.
        /// </summary>
        public bool IsFisheyeLens
        {
            // Uses the descriptor's lens, not CurrentSettings, so the result reflects unapplied
            // edits.
            get { return PanomorphLensType.IsFishEye; }
        }

        #region Создание дескрипторов

        /// <summary>
        /// Создание списка атрибутов для конфигурирования св-ва дескриптора.
        /// </summary>
        private static Attribute[] getAttributeList(string displayName, string description, int order,
                                                             object defaultValue)
        {
            // Every descriptor gets the same panomorph category. The order value sets its position
            // in the grid, and defaultValue becomes its DefaultValueAttribute.
            return new Attribute[]
            {
                new DisplayNameAttribute(displayName),
                new global::System.ComponentModel.CategoryAttribute(
                    StringResources.HostableTypeDescriptor_Panomorph_CategoryAttribute_Name),
                new PropertyOrderAttribute(order),
                new DescriptionAttribute(description),
                new DefaultValueAttribute(defaultValue)
            };
        }

        private ValuePropertyDescriptor createIsPanomorphActivatedDescriptor(int order, bool value)
        {
            // Activation is declared off by default.
            var attributes = getAttributeList(
                StringResources.HostableTypeDescriptor_Panomorph_Activate,
                StringResources.HostableTypeDescriptor_Panomorph_ActivateDescription,
                order,
                false).ToArray();

            return new ValuePropertyDescriptor(
                "PanomorphActivate",
                value,
                attributes);
        }

        private ValuePropertyDescriptor createPanomorphLensTypeDescriptor(int order, PanomorphLensDescription value)
        {
            string displayName = StringResources.HostableTypeDescriptor_Panomorph_CameraLens;
            string description = StringResources.HostableTypeDescriptor_Panomorph_CameraLens;

            // The declared default is the first available lens, the same lens RefillProperties
            // substitutes for an empty one.
            var attributes = getAttributeList(
                displayName,
                description,
                order,
                PanomorphImmerVisionWrapper.GetAvailablePanomorphLensArray().FirstOrDefault()).ToList();

            // With this converter, the grid shows and parses lenses by RPLName and limits input to
            // the available list.
            attributes.Add(new TypeConverterAttribute(typeof(ImmervisionLensTypeConvertor)));

            return new ValuePropertyDescriptor(
                "PanomorphCameraLens",
                value,
                attributes.ToArray());
        }

        private ValuePropertyDescriptor createPanomorphCameraPositionDescriptor(int order, PanomorphCameraPosition value)
        {
            var displayName = StringResources.HostableTypeDescriptor_Panomorph_CameraPosition;
            var description = StringResources.HostableTypeDescriptor_Panomorph_CameraPosition;

            // Ceiling is the position declared as default.
            var attributes = getAttributeList(
                displayName,
                description,
                order,
                PanomorphCameraPosition.Ceiling).ToList();

            attributes.Add(new TypeConverterAttribute(typeof(LocalizableEnumTypeConverter)));

            return new ValuePropertyDescriptor(
                "PanomorphCameraPosition",
                value,
                attributes.ToArray());
        }

        private ValuePropertyDescriptor createPanomorphViewTypeDescriptor(int order, PanomorphViewType value)
        {
            var displayName = StringResources.HostableTypeDescriptor_Panomorph_ViewType;
            var description = StringResources.HostableTypeDescriptor_Panomorph_ViewType;
            
            // PTZ is the declared default, and it is also the only view type the view selector
            // offers for every lens.
            var attributes = getAttributeList(
                displayName,
                description,
                order,
                PanomorphViewType.PTZ).ToList();

            attributes.Add(new TypeConverterAttribute(typeof(LocalizableEnumTypeConverter)));

            return new ValuePropertyDescriptor(
                "PanomorphViewType",
                value,
                attributes.ToArray());
        }

        private ValuePropertyDescriptor createPanomorphFitToFrameDescriptor(int order, bool value)
        {
            var displayName = StringResources.HostableTypeDescriptor_Panomorph_FitToFrame;
            var description = StringResources.HostableTypeDescriptor_Panomorph_FitToFrame;

            // Declared default false, the same value the lens handler forces for non-fisheye
            // lenses.
            var attributes = getAttributeList(
                displayName,
                description,
                order,
                false).ToArray();

            return new ValuePropertyDescriptor(
                "PanomorphFitToFrame",
                value,
                attributes);
        }
        #endregion
        #endregion

        #region Поля
        /// <summary>
        /// The descriptor fields are replaced on each refill, and the typed properties always read
        /// the current ones.
        /// </summary>
        private readonly ICameraConfigurationRepository _configurationRepository;
        private ValuePropertyDescriptor _isPanomorphOn;
        private ValuePropertyDescriptor _panomorphCameraLensType;
        private ValuePropertyDescriptor _panomorphCameraPosition;
        private ValuePropertyDescriptor _panomorphViewType;
        private ValuePropertyDescriptor _panomorphFitToFrame;
        #endregion
    }
}
