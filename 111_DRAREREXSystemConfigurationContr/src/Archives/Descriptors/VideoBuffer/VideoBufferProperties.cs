/*
 * Exposes one camera's video buffer size as a single property-grid descriptor and writes changes
 * back to the camera configuration repository. RefillProperties loads the settings and builds the
 * descriptor. VideoBufferSize reads the descriptor's value and clamps it. ApplyChangesForCamera
 * compares that value with the loaded settings and saves when they differ. Zero means the buffer
 * is off and is exempt from clamping.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

using Drarerex.Ngp.BusinessLayer.Configuration;

using PropertyOrderAttribute = DRAREREX.Framework.UI.Utility.PropertyGridCustomization.PropertyOrderAttribute;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors.VideoBuffer
{
    /// <summary>
    ///   Камера должна иметь валидный OwnerObject
    ///   (вычисляется как <c> ((IUnique)camera).OwnerObject ?? camera </c>)
    /// </summary>
    public class VideoBufferProperties
    {
        public ICameraAdapter Camera { get; set; }
        
        /// <summary>
        /// Non-zero sizes are held within 50..1000 by the VideoBufferSize getter. Both bounds are
        /// also written into the descriptor's description text.
        /// </summary>
        private const uint MINIMUM_BUFFER_SIZE = 50;  // ожидается, что MINIMUM_BUFFER_SIZE < MAXIMUM_BUFFER_SIZE
        private const uint MAXIMUM_BUFFER_SIZE = 1000; // ожидается, что MAXIMUM_BUFFER_SIZE > MINIMUM_BUFFER_SIZE

        /// <summary>
        /// Значение, которое можно заполнить в <see cref="DRAREREX.System.Configuration.Controllers.Archives.Descriptors.VideoBuffer.VideoBufferProperties.VideoBufferSize"/>
        /// для соответствующей  настройки 
        /// </summary>
        private const uint OFF_BUFFER_VALUE = 0;

        public uint VideoBufferSize
        {
            get
            {
                var value = (uint)_videoBufferSize.GetValue(null);
                // Zero is returned unchanged. Other out-of-range values are clamped and written
                // back to the descriptor: 1500 becomes 1000, 20 becomes 50, and 300 stays 300. The
                // setter stores any value, so clamping takes effect on the next read.
                if (value != OFF_BUFFER_VALUE)
                {
                    if (value > MAXIMUM_BUFFER_SIZE)
                    {
                        value = MAXIMUM_BUFFER_SIZE;
                        _videoBufferSize.SetValue(null, value);
                    }
                    else if (value < MINIMUM_BUFFER_SIZE)
                    {
                        value = MINIMUM_BUFFER_SIZE;
                        _videoBufferSize.SetValue(null, value);
                    }
                }

                return value;
            }
            set
            {
                _videoBufferSize.SetValue(null, value);
            }
        }

        /// <summary>
        /// Null until RefillProperties runs with a non-null Camera.
        /// </summary>
        public IList<ValuePropertyDescriptor> Properties
        {
            get;
            private set;
        }

        public VideoBufferProperties(ICameraConfigurationRepository configurationRepository,
                                     ICameraAdapter camera)
        {
            _configurationRepository = configurationRepository;
            Camera = camera;

            RefillProperties();
        }

        public void RefillProperties()
        {
            // With a null Camera nothing is loaded, and _currentSettings and the descriptor keep
            // their previous values (null when called from the constructor).
            if (Camera != null)
            {
                // Загружает  _settings для текущего __camera.
                _configurationRepository.WaitCameraStorageInitialize(Camera.Domain);

                // Получаем настройки главного для камеры устройства
                // Для одиночных модулей - будут настройки этого модуля
                // Для составных следует запросить настройки системного НВР для камеры.
                _currentSettings = _configurationRepository.GetVideoBufferSettings(Camera);

                Properties = createAndFillProperties();
            }
        }

        /// <summary>
        /// Проверяет, были ли внесены изменения. Если да - то записывает.
        /// </summary>
        /// <returns><c>true</c> если изменения были внесены; <c>false</c> в противном случае.</returns>
        public bool ApplyChangesForCamera()
        {
            // Reading VideoBufferSize in the condition may clamp the descriptor value and write it
            // back, so an out-of-range entry is saved in clamped form. The repository wait runs
            // only when the sizes differ.
            bool isSet = false;

            // Проверяем, инициализировано ли хранилище настроек домена камеры...
            if ((_currentSettings.BufferSize != VideoBufferSize)
                && _configurationRepository.WaitCameraStorageInitialize(Camera.Domain))
            {
                // ... после чего вносим все изменения.
                _currentSettings.BufferSize = VideoBufferSize;
                // The loaded settings object is updated in place and then passed on.
                // _currentSettings therefore matches what was saved, and a repeat apply with no
                // edit returns false.
                _configurationRepository.SetVideoBufferSettings(Camera, _currentSettings);
                isSet = true;
            }

            return isSet;
        }

        public bool ResetToDefault()
        {
            bool isReseted = false;
            // Only the buffer size descriptor exists to reset. Its declared default is
            // OFF_BUFFER_VALUE, meaning the buffer is off.
            if (_videoBufferSize.CanResetValue(this))
            {
                _videoBufferSize.ResetValue(this);
                isReseted = true;
            }

            return isReseted;
        }

        private IList<ValuePropertyDescriptor> createAndFillProperties()
        {
            // The single descriptor gets order 0, since the list is empty when it is created.
            var properties = new List<ValuePropertyDescriptor>();

            // видеобуфер
            _videoBufferSize = createVideoBufferSizeDescriptor(properties.Count, _currentSettings.BufferSize);
            properties.Add(_videoBufferSize);

            return properties;
        }

        private ValuePropertyDescriptor createVideoBufferSizeDescriptor(int order, uint value)
        {
            var attributes = getAttributeList(
                StringResources.HostableTypeDescriptor_VideoBuffer_Size,
                StringResources.HostableTypeDescriptor_VideoBuffer_Size_DescriptionFormat(MINIMUM_BUFFER_SIZE,
                                                                                          MAXIMUM_BUFFER_SIZE),
                order,
                OFF_BUFFER_VALUE).ToArray();

            // The localized display name also serves as the descriptor's name.
            return new ValuePropertyDescriptor(StringResources.HostableTypeDescriptor_VideoBuffer_Size,
                                               value,
                                               attributes);
        }

        #region Вспомогательные функции

        /// <summary>
        /// Создание списка атрибутов для конфигурирования св-ва дескриптора.
        /// </summary>
        private static Attribute[] getAttributeList(string displayName, string description, int order,
                                                             object defaultValue)
        {
            // Same attribute set as the panomorph descriptors, but placed in the video buffer
            // category.
            return new Attribute[]
            {
                new DisplayNameAttribute(displayName),
                new global::System.ComponentModel.CategoryAttribute(
                    StringResources.HostableTypeDescriptor_VideoBuffer_CategoryAttribute_Name),
                new PropertyOrderAttribute(order),
                new DescriptionAttribute(description),
                new DefaultValueAttribute(defaultValue)
            };
        }
        #endregion

        #region Поля

        private readonly ICameraConfigurationRepository _configurationRepository;
        private ValuePropertyDescriptor _videoBufferSize;
        /// <summary>
        /// The settings object as loaded, updated in place by ApplyChangesForCamera.
        /// </summary>
        private IVideoBufferSettings _currentSettings;
        #endregion
    }
}
