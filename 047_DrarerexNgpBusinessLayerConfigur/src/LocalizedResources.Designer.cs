namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LocalizedResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizedResources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.LocalizedResources", typeof(LocalizedResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Устройство2.
        /// </summary>
        internal static string ACFADevice_value {
            get {
                return ResourceManager.GetString("ACFADevice_value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включено.
        /// </summary>
        internal static string ActivatorUnit_Enabled {
            get {
                return ResourceManager.GetString("ActivatorUnit_Enabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Активирует устройства исполнительства..
        /// </summary>
        internal static string ActivatorUnit_EnabledDescription {
            get {
                return ResourceManager.GetString("ActivatorUnit_EnabledDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемый идентификатор.
        /// </summary>
        internal static string AudioMonitorUnit_DisplayId {
            get {
                return ResourceManager.GetString("AudioMonitorUnit_DisplayId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор, отображаемый в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string AudioMonitorUnit_DisplayIdDescription {
            get {
                return ResourceManager.GetString("AudioMonitorUnit_DisplayIdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемое имя.
        /// </summary>
        internal static string AudioMonitorUnit_DisplayName {
            get {
                return ResourceManager.GetString("AudioMonitorUnit_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя, отображаемое в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string AudioMonitorUnit_DisplayNameDescription {
            get {
                return ResourceManager.GetString("AudioMonitorUnit_DisplayNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Громкость.
        /// </summary>
        internal static string AudioMonitorUnit_Volume {
            get {
                return ResourceManager.GetString("AudioMonitorUnit_Volume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Громкость монитора..
        /// </summary>
        internal static string AudioMonitorUnit_VolumeDescription {
            get {
                return ResourceManager.GetString("AudioMonitorUnit_VolumeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Видеопоток.
        /// </summary>
        internal static string AVDetectorUnit_CameraStream {
            get {
                return ResourceManager.GetString("AVDetectorUnit_CameraStream", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Название видеопотока, который будет использован для камеры..
        /// </summary>
        internal static string AVDetectorUnit_CameraStreamDescription {
            get {
                return ResourceManager.GetString("AVDetectorUnit_CameraStreamDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Режим распознавания.
        /// </summary>
        internal static string AVDetectorUnit_EnableRealtimeRecognition {
            get {
                return ResourceManager.GetString("AVDetectorUnit_EnableRealtimeRecognition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр определяет, каким образом будет определяться распознавание: по событиям или по показателям от распознающих плагинов..
        /// </summary>
        internal static string AVDetectorUnit_EnableRealtimeRecognitionDescription {
            get {
                return ResourceManager.GetString("AVDetectorUnit_EnableRealtimeRecognitionDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Режим распознавания внешнего плагина.
        /// </summary>
        internal static string AVDetectorUnit_EnableRealtimeRecognitionExternal {
            get {
                return ResourceManager.GetString("AVDetectorUnit_EnableRealtimeRecognitionExternal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр определяет, каким образом будет определяться распознавание внешним плагином: по событиям или по показателям от самого распознающего плагинов..
        /// </summary>
        internal static string AVDetectorUnit_EnableRealtimeRecognitionExternalDescription {
            get {
                return ResourceManager.GetString("AVDetectorUnit_EnableRealtimeRecognitionExternalDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Аудиофайл, отображаемый в клиентском приложении.
        /// </summary>
        internal static string AVIFilePlayerUnit_AudioFile {
            get {
                return ResourceManager.GetString("AVIFilePlayerUnit_AudioFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Аудиофайл, отображаемый в клиентском приложении во время воспроизведения файла..
        /// </summary>
        internal static string AVIFilePlayerUnit_AudioFileDescription {
            get {
                return LocalizedResources.ResourceManager.GetString("AVIFilePlayerUnit_AudioFileDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Аудиофайл.
        /// </summary>
        internal static string AVIFilePlayerUnit_AudioFiles {
            get {
                return LocalizedResources.ResourceManager.GetString("AVIFilePlayerUnit_AudioFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Колонка.
        /// </summary>
        internal static string AVIFilePlayerUnit_AudioFilesDescription {
            get {
                return LocalizedResources.ResourceManager.GetString("AVIFilePlayerUnit_AudioFilesDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Авторизация.
        /// </summary>
        internal static string Category_Authorization {
            get {
                return ResourceManager.GetString("Category_Authorization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Основные настройки.
        /// </summary>
        internal static string Category_BasicSettings {
            get {
                return ResourceManager.GetString("Category_BasicSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Авторизация в устройстве.
        /// </summary>
        internal static string Category_DeviceAuthentication {
            get {
                return ResourceManager.GetString("Category_DeviceAuthentication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Геолокация.
        /// </summary>
        internal static string Category_GeoLocationSettings {
            get {
                return ResourceManager.GetString("Category_GeoLocationSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Распознаватель.
        /// </summary>
        internal static string Category_NewDetector {
            get {
                return ResourceManager.GetString("Category_NewDetector", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Детектор 2.
        /// </summary>
        internal static string Category_NewDetector2 {
            get {
                return ResourceManager.GetString("Category_NewDetector2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Детектор 2.
        /// </summary>
        internal static string Category_NewDetectorEngine {
            get {
                return ResourceManager.GetString("Category_NewDetectorEngine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Устройство.
        /// </summary>
        internal static string Category_NewDevice {
            get {
                return ResourceManager.GetString("Category_NewDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Тип устройства.
        /// </summary>
        internal static string Category_NewDeviceType {
            get {
                return ResourceManager.GetString("Category_NewDeviceType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Оповещения.
        /// </summary>
        internal static string Category_Notification {
            get {
                return ResourceManager.GetString("Category_Notification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Настройки объекта.
        /// </summary>
        internal static string Category_ObjectSettings {
            get {
                return ResourceManager.GetString("Category_ObjectSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Последовательный порт.
        /// </summary>
        internal static string Category_SerialPort {
            get {
                return ResourceManager.GetString("Category_SerialPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Почта.
        /// </summary>
        internal static string Category_SMTP {
            get {
                return ResourceManager.GetString("Category_SMTP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Видеопотоки.
        /// </summary>
        internal static string Category_VideoStreaming {
            get {
                return ResourceManager.GetString("Category_VideoStreaming", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Настройки водяного знака.
        /// </summary>
        internal static string Category_WatermarkSettings {
            get {
                return ResourceManager.GetString("Category_WatermarkSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включен.
        /// </summary>
        internal static string Decoder_Activated {
            get {
                return ResourceManager.GetString("Decoder_Activated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включен.
        /// </summary>
        internal static string Decoder_ActivatedDescription {
            get {
                return LocalizedResources.ResourceManager.GetString("Decoder_ActivatedDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Режим декодера.
        /// </summary>
        internal static string Detector_DecoderMode {
            get {
                return ResourceManager.GetString("Detector_DecoderMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Режим декодера.
        /// </summary>
        internal static string Detector_DecoderModeDescription {
            get {
                return ResourceManager.GetString("Detector_DecoderModeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Использовать трансформацию.
        /// </summary>
        internal static string Detector_UseCameraTransform {
            get {
                return ResourceManager.GetString("Detector_UseCameraTransform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Обработка метаданных в детекторе с учетом трансформаций из вьюпорта..
        ///Опция работает только с плагином Utils в котором трансформированы ROI («Поле видимости») и RuntimeMask («Маска обработки»).
        ///Данная функция используется для совместимости с устаревшими детекторами, она не рекомендуется к применению..
        ///
        /// </summary>
        internal static string Detector_UseCameraTransformDescription {
            get {
                return ResourceManager.GetString("Detector_UseCameraTransformDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включен.
        /// </summary>
        internal static string Detector2BaseUnit_Activated {
            get {
                return ResourceManager.GetString("Detector2BaseUnit_Activated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Определяет, включен ли детектор..
        /// </summary>
        internal static string Detector2BaseUnit_ActivatedDescription {
            get {
                return ResourceManager.GetString("Detector2BaseUnit_ActivatedDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Видеопоток.
        /// </summary>
        internal static string Detector2BaseUnit_CameraStream {
            get {
                return LocalizedResources.ResourceManager.GetString("Detector2BaseUnit_CameraStream", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Название видеопотока для камеры..
        /// </summary>
        internal static string Detector2BaseUnit_CameraStreamDescription {
            get {
                return LocalizedResources.ResourceManager.GetString("Detector2BaseUnit_CameraStreamDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Дополнительные.
        /// </summary>
        internal static string Detector2BaseUnit_Category_Advanced {
            get {
                return ResourceManager.GetString("Detector2BaseUnit_Category_Advanced", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на ANN-фильтр.
        /// </summary>
        internal static string Detector2BaseUnit_Category_ANNFilter {
            get {
                return ResourceManager.GetString("Detector2BaseUnit_Category_ANNFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемое имя.
        /// </summary>
        internal static string Detector2BaseUnit_DisplayName {
            get {
                return ResourceManager.GetString("Detector2BaseUnit_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя, отображаемое в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string Detector2BaseUnit_DisplayNameDescription {
            get {
                return ResourceManager.GetString("Detector2BaseUnit_DisplayNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Видеопоток только опорных кадров.
        /// </summary>
        internal static string Detector2BaseUnit_KeyFramesOnly {
            get {
                return ResourceManager.GetString("Detector2BaseUnit_KeyFramesOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Использование видеопотока только опорных кадров..
        /// </summary>
        internal static string Detector2BaseUnit_KeyFramesOnlyDescription {
            get {
                return ResourceManager.GetString("Detector2BaseUnit_KeyFramesOnlyDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Период обработки.
        /// </summary>
        internal static string Detector2BaseUnit_Period {
            get {
                return ResourceManager.GetString("Detector2BaseUnit_Period", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Период анализа, задается в миллисекундах..
        /// </summary>
        internal static string Detector2BaseUnit_PeriodDescription {
            get {
                return ResourceManager.GetString("Detector2BaseUnit_PeriodDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Записывать видеоаналитику.
        /// </summary>
        internal static string Detector2BaseUnit_ShouldWriteVmdaData {
            get {
                return ResourceManager.GetString("Detector2BaseUnit_ShouldWriteVmdaData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Разрешить запись метаданных видеоаналитики в архив..
        /// </summary>
        internal static string Detector2BaseUnit_ShouldWriteVmdaDataDescription {
            get {
                return ResourceManager.GetString("Detector2BaseUnit_ShouldWriteVmdaDataDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемое имя.
        /// </summary>
        internal static string Detector2BaseUnit_TypeDisplayName {
            get {
                return ResourceManager.GetString("Detector2BaseUnit_TypeDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя, отображаемое в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string Detector2BaseUnit_TypeDisplayNameDescription {
            get {
                return ResourceManager.GetString("Detector2BaseUnit_TypeDisplayNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Детектор движения.
        /// </summary>
        internal static string DetectorEngineFactoryParams_TypeDisplayName {
            get {
                return LocalizedResources.ResourceManager.GetString("DetectorEngineFactoryParams_TypeDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемое имя..
        /// </summary>
        internal static string DetectorEngineFactoryParams_TypeDisplayNameDescription {
            get {
                return LocalizedResources.ResourceManager.GetString("DetectorEngineFactoryParams_TypeDisplayNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включен.
        /// </summary>
        internal static string DetectorEngineUnit_Activated {
            get {
                return ResourceManager.GetString("DetectorEngineUnit_Activated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Определяет, включен ли детектор..
        /// </summary>
        internal static string DetectorEngineUnit_ActivatedDescription {
            get {
                return ResourceManager.GetString("DetectorEngineUnit_ActivatedDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Видеопоток.
        /// </summary>
        internal static string DetectorEngineUnit_CameraStream {
            get {
                return LocalizedResources.ResourceManager.GetString("DetectorEngineUnit_CameraStream", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Название видеопотока для камеры..
        /// </summary>
        internal static string DetectorEngineUnit_CameraStreamDescription {
            get {
                return LocalizedResources.ResourceManager.GetString("DetectorEngineUnit_CameraStreamDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемый идентификатор.
        /// </summary>
        internal static string DetectorEngineUnit_DisplayId {
            get {
                return LocalizedResources.ResourceManager.GetString("DetectorEngineUnit_DisplayId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор, отображаемый в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string DetectorEngineUnit_DisplayIdDescription {
            get {
                return LocalizedResources.ResourceManager.GetString("DetectorEngineUnit_DisplayIdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемое имя.
        /// </summary>
        internal static string DetectorEngineUnit_DisplayName {
            get {
                return LocalizedResources.ResourceManager.GetString("DetectorEngineUnit_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя, отображаемое в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string DetectorEngineUnit_DisplayNameDescription {
            get {
                return LocalizedResources.ResourceManager.GetString("DetectorEngineUnit_DisplayNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на QoS поток опорных кадров.
        /// </summary>
        internal static string DetectorEngineUnit_KeyFrameQoS {
            get {
                return LocalizedResources.ResourceManager.GetString("DetectorEngineUnit_KeyFrameQoS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на QoS поток.
        /// </summary>
        internal static string DetectorEngineUnit_KeyFrameQoSDescription {
            get {
                return LocalizedResources.ResourceManager.GetString("DetectorEngineUnit_KeyFrameQoSDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Период обработки.
        /// </summary>
        internal static string DetectorEngineUnit_Period {
            get {
                return LocalizedResources.ResourceManager.GetString("DetectorEngineUnit_Period", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Период анализа, задается в миллисекундах..
        /// </summary>
        internal static string DetectorEngineUnit_PeriodDescription {
            get {
                return LocalizedResources.ResourceManager.GetString("DetectorEngineUnit_PeriodDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Записывать маски.
        /// </summary>
        internal static string DetectorEngineUnit_ShouldWriteMaskData {
            get {
                return ResourceManager.GetString("DetectorEngineUnit_ShouldWriteMaskData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включение записи маски в архив..
        /// </summary>
        internal static string DetectorEngineUnit_ShouldWriteMaskDataDescription {
            get {
                return ResourceManager.GetString("DetectorEngineUnit_ShouldWriteMaskDataDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Записывать видеоаналитику.
        /// </summary>
        internal static string DetectorEngineUnit_ShouldWriteVmdaData {
            get {
                return LocalizedResources.ResourceManager.GetString("DetectorEngineUnit_ShouldWriteVmdaData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Разрешить запись метаданных видеоаналитики в архив..
        /// </summary>
        internal static string DetectorEngineUnit_ShouldWriteVmdaDataDescription {
            get {
                return LocalizedResources.ResourceManager.GetString("DetectorEngineUnit_ShouldWriteVmdaDataDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Тип распознавателя.
        /// </summary>
        internal static string DetectorFactoryParams_DetectorType {
            get {
                return ResourceManager.GetString("DetectorFactoryParams_DetectorType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Тип распознавателя..
        /// </summary>
        internal static string DetectorFactoryParams_DetectorTypeDescription {
            get {
                return ResourceManager.GetString("DetectorFactoryParams_DetectorTypeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемое имя типа.
        /// </summary>
        internal static string DetectorUnit_DetectorTypeDisplayName {
            get {
                return ResourceManager.GetString("DetectorUnit_DetectorTypeDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя, отображаемое в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string DetectorUnit_DetectorTypeDisplayNameDescription {
            get {
                return ResourceManager.GetString("DetectorUnit_DetectorTypeDisplayNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемый идентификатор.
        /// </summary>
        internal static string DetectorUnit_DisplayId {
            get {
                return ResourceManager.GetString("DetectorUnit_DisplayId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор, отображаемый в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string DetectorUnit_DisplayIdDescription {
            get {
                return ResourceManager.GetString("DetectorUnit_DisplayIdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемое имя.
        /// </summary>
        internal static string DetectorUnit_DisplayName {
            get {
                return LocalizedResources.ResourceManager.GetString("DetectorUnit_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя, отображаемое в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string DetectorUnit_DisplayNameDescription {
            get {
                return LocalizedResources.ResourceManager.GetString("DetectorUnit_DisplayNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включен.
        /// </summary>
        internal static string DetectorUnit_Enabled {
            get {
                return LocalizedResources.ResourceManager.GetString("DetectorUnit_Enabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Определяет, включен ли детектор..
        /// </summary>
        internal static string DetectorUnit_EnabledDescription {
            get {
                return LocalizedResources.ResourceManager.GetString("DetectorUnit_EnabledDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор.
        /// </summary>
        internal static string DetectorUnit_Id {
            get {
                return LocalizedResources.ResourceManager.GetString("DetectorUnit_Id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор в базе данных..
        /// </summary>
        internal static string DetectorUnit_IdDescription {
            get {
                return LocalizedResources.ResourceManager.GetString("DetectorUnit_IdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включено.
        /// </summary>
        internal static string Device_Activated {
            get {
                return ResourceManager.GetString("Device_Activated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр определяет, включено ли устройство..
        /// </summary>
        internal static string Device_ActivatedDescription {
            get {
                return ResourceManager.GetString("Device_ActivatedDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Текущая версия прошивки.
        /// </summary>
        internal static string Device_ActualFirmware {
            get {
                return ResourceManager.GetString("Device_ActualFirmware", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Текущая версия прошивки..
        /// </summary>
        internal static string Device_ActualFirmwareDescription {
            get {
                return ResourceManager.GetString("Device_ActualFirmwareDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Разрывать неиспользуемые соединения.
        /// </summary>
        internal static string Device_BreakUnusedConnections {
            get {
                return ResourceManager.GetString("Device_BreakUnusedConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр определяет, разрывает ли устройство свои соединения с периферическими устройствами, если эти соединения не потребовались сервером ..
        /// </summary>
        internal static string Device_BreakUnusedConnectionsDescription {
            get {
                return ResourceManager.GetString("Device_BreakUnusedConnectionsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Комментарий.
        /// </summary>
        internal static string Device_Comment {
            get {
                return ResourceManager.GetString("Device_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Комментарий к объекту..
        /// </summary>
        internal static string Device_CommentDescription {
            get {
                return ResourceManager.GetString("Device_CommentDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемый идентификатор.
        /// </summary>
        internal static string Device_DisplayId {
            get {
                return ResourceManager.GetString("Device_DisplayId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор, отображаемый в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string Device_DisplayIdDescription {
            get {
                return ResourceManager.GetString("Device_DisplayIdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемое имя.
        /// </summary>
        internal static string Device_DisplayName {
            get {
                return ResourceManager.GetString("Device_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя, отображаемое в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string Device_DisplayNameDescription {
            get {
                return ResourceManager.GetString("Device_DisplayNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Короткое отображаемое имя.
        /// </summary>
        internal static string Device_DisplayNameShort {
            get {
                return ResourceManager.GetString("Device_DisplayNameShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Короткое имя, отображаемое в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string Device_DisplayNameShortDescription {
            get {
                return ResourceManager.GetString("Device_DisplayNameShortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Уникальный номер, отображаемый в интерфейсе системы мониторинга и управления.
        /// </summary>
        internal static string Device_DisplayUniqueId {
            get {
                return ResourceManager.GetString("Device_DisplayUniqueId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Уникальный номер, отображаемый в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string Device_DisplayUniqueIdDescription {
            get {
                return ResourceManager.GetString("Device_DisplayUniqueIdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Драйвер.
        /// </summary>
        internal static string Device_DriverName {
            get {
                return ResourceManager.GetString("Device_DriverName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Драйвер устройства..
        /// </summary>
        internal static string Device_DriverNameDescription {
            get {
                return ResourceManager.GetString("Device_DriverNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Версия драйвера.
        /// </summary>
        internal static string Device_DriverVersion {
            get {
                return ResourceManager.GetString("Device_DriverVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Версия драйвера устройства..
        /// </summary>
        internal static string Device_DriverVersionDescription {
            get {
                return ResourceManager.GetString("Device_DriverVersionDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Прошивка.
        /// </summary>
        internal static string Device_Firmware {
            get {
                return ResourceManager.GetString("Device_Firmware", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Версия прошивки.
        /// </summary>
        internal static string Device_FirmwareDescription {
            get {
                return ResourceManager.GetString("Device_FirmwareDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Азимут устройства.
        /// </summary>
        internal static string Device_GeoLocationAzimuth {
            get {
                return ResourceManager.GetString("Device_GeoLocationAzimuth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Азимут устройства в градусах..
        /// </summary>
        internal static string Device_GeoLocationAzimuthDescription {
            get {
                return ResourceManager.GetString("Device_GeoLocationAzimuthDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Широта.
        /// </summary>
        internal static string Device_GeoLocationLatitude {
            get {
                return ResourceManager.GetString("Device_GeoLocationLatitude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Широта устройства. Может быть положительным или отрицательным..
        /// </summary>
        internal static string Device_GeoLocationLatitudeDescription {
            get {
                return ResourceManager.GetString("Device_GeoLocationLatitudeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Долгота.
        /// </summary>
        internal static string Device_GeoLocationLongitude {
            get {
                return ResourceManager.GetString("Device_GeoLocationLongitude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Долгота устройства. Может быть положительной или отрицательной..
        /// </summary>
        internal static string Device_GeoLocationLongitudeDescription {
            get {
                return ResourceManager.GetString("Device_GeoLocationLongitudeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на IP-адрес.
        /// </summary>
        internal static string Device_IPAddress {
            get {
                return ResourceManager.GetString("Device_IPAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на IP-адрес устройства..
        /// </summary>
        internal static string Device_IPAddressDescription {
            get {
                return ResourceManager.GetString("Device_IPAddressDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на IP-порт.
        /// </summary>
        internal static string Device_IPPort {
            get {
                return ResourceManager.GetString("Device_IPPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на IP-порт устройства..
        /// </summary>
        internal static string Device_IPPortDescription {
            get {
                return ResourceManager.GetString("Device_IPPortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя пользователя.
        /// </summary>
        internal static string Device_Login {
            get {
                return ResourceManager.GetString("Device_Login", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя пользователя для подключения к устройству..
        /// </summary>
        internal static string Device_LoginDescription {
            get {
                return ResourceManager.GetString("Device_LoginDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Низкая GOP.
        /// </summary>
        internal static string Device_LowGOP {
            get {
                return ResourceManager.GetString("Device_LowGOP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включение обработки IFrame низкого качества..
        /// </summary>
        internal static string Device_LowGOPDescription {
            get {
                return ResourceManager.GetString("Device_LowGOPDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на MAC-адрес.
        /// </summary>
        internal static string Device_MACAddress {
            get {
                return ResourceManager.GetString("Device_MACAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на MAC-адрес устройства.
        /// </summary>
        internal static string Device_MACAddressDescription {
            get {
                return ResourceManager.GetString("Device_MACAddressDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Модель.
        /// </summary>
        internal static string Device_Model {
            get {
                return ResourceManager.GetString("Device_Model", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Модель устройства..
        /// </summary>
        internal static string Device_ModelDescription {
            get {
                return ResourceManager.GetString("Device_ModelDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Пароль.
        /// </summary>
        internal static string Device_Password {
            get {
                return ResourceManager.GetString("Device_Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Пароль для подключения к устройству..
        /// </summary>
        internal static string Device_PasswordDescription {
            get {
                return ResourceManager.GetString("Device_PasswordDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Серийный номер.
        /// </summary>
        internal static string Device_SerialNumber {
            get {
                return ResourceManager.GetString("Device_SerialNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Серийный номер устройства..
        /// </summary>
        internal static string Device_SerialNumberDescription {
            get {
                return ResourceManager.GetString("Device_SerialNumberDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Доверять временным меткам выделенным на устройстве.
        /// </summary>
        internal static string Device_TrustToDeviceTimestamps {
            get {
                return ResourceManager.GetString("Device_TrustToDeviceTimestamps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Веб-сервер сможет использовать аппаратные временные метки устройства. При этом абсолютные часы серверов, от которых зависят настройки временных шкал архивации, будут синхронизированы с временными метками видео. При установке этого флага необходимо обеспечить синхронность часов серверов с часами установленными на устройствах..
        /// </summary>
        internal static string Device_TrustToDeviceTimestampsDescription {
            get {
                return ResourceManager.GetString("Device_TrustToDeviceTimestampsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Использовать значения по умолчанию.
        /// </summary>
        internal static string Device_UseDefaultAuthentication {
            get {
                return ResourceManager.GetString("Device_UseDefaultAuthentication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Использовать имя пользователя и пароль, установленные по умолчанию для данного устройства..
        /// </summary>
        internal static string Device_UseDefaultAuthenticationDescription {
            get {
                return ResourceManager.GetString("Device_UseDefaultAuthenticationDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Производитель.
        /// </summary>
        internal static string Device_Vendor {
            get {
                return ResourceManager.GetString("Device_Vendor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Производитель устройства..
        /// </summary>
        internal static string Device_VendorDescription {
            get {
                return ResourceManager.GetString("Device_VendorDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Не работает.
        /// </summary>
        internal static string DeviceFactoryParams_BlockingConfiguration {
            get {
                return ResourceManager.GetString("DeviceFactoryParams_BlockingConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Устройство находится в режиме методанных состояния, в котором недоступны IFrame низкого и высокого качеств. Данная опция просто отражает этот режим. Ее изменение не переключит устройство в нормальный режим..
        /// </summary>
        internal static string DeviceFactoryParams_BlockingConfigurationDescription {
            get {
                return ResourceManager.GetString("DeviceFactoryParams_BlockingConfigurationDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Информация об устройстве.
        /// </summary>
        internal static string DeviceFactoryParams_DeviceInfoCategory {
            get {
                return ResourceManager.GetString("DeviceFactoryParams_DeviceInfoCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Набор параметров, определяющий устройство:  драйвер, модель, версия драйвера, версия прошивки, ip-адрес устройства..
        /// </summary>
        internal static string DeviceFactoryParams_DeviceInfoCategoryDescription {
            get {
                return ResourceManager.GetString("DeviceFactoryParams_DeviceInfoCategoryDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Драйвер.
        /// </summary>
        internal static string DeviceFactoryParams_DriverName {
            get {
                return ResourceManager.GetString("DeviceFactoryParams_DriverName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Данный параметр определяет тип драйвера устройства..
        /// </summary>
        internal static string DeviceFactoryParams_DriverNameDescription {
            get {
                return ResourceManager.GetString("DeviceFactoryParams_DriverNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Версия драйвера.
        /// </summary>
        internal static string DeviceFactoryParams_DriverVersion {
            get {
                return ResourceManager.GetString("DeviceFactoryParams_DriverVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Данный параметр определяет версию драйвера устройства..
        /// </summary>
        internal static string DeviceFactoryParams_DriverVersionDescription {
            get {
                return ResourceManager.GetString("DeviceFactoryParams_DriverVersionDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Прошивка.
        /// </summary>
        internal static string DeviceFactoryParams_Firmware {
            get {
                return ResourceManager.GetString("DeviceFactoryParams_Firmware", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Данный параметр определяет версию прошивки устройства..
        /// </summary>
        internal static string DeviceFactoryParams_FirmwareDescription {
            get {
                return ResourceManager.GetString("DeviceFactoryParams_FirmwareDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на IP-порт.
        /// </summary>
        internal static string DeviceFactoryParams_IPPort {
            get {
                return ResourceManager.GetString("DeviceFactoryParams_IPPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Данный параметр определяет IP-порт для связи с устройством..
        /// </summary>
        internal static string DeviceFactoryParams_IPPortDescription {
            get {
                return ResourceManager.GetString("DeviceFactoryParams_IPPortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Адрес устройства в локальной сети.
        /// </summary>
        internal static string DeviceFactoryParams_LANAddress {
            get {
                return ResourceManager.GetString("DeviceFactoryParams_LANAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Данный параметр определяет IP-адрес для связи с устройством..
        /// </summary>
        internal static string DeviceFactoryParams_LANAddressDescription {
            get {
                return ResourceManager.GetString("DeviceFactoryParams_LANAddressDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на MAC-адрес.
        /// </summary>
        internal static string DeviceFactoryParams_MACAddress {
            get {
                return ResourceManager.GetString("DeviceFactoryParams_MACAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на MAC-адрес устройства..
        /// </summary>
        internal static string DeviceFactoryParams_MACAddressDescription {
            get {
                return ResourceManager.GetString("DeviceFactoryParams_MACAddressDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Модель.
        /// </summary>
        internal static string DeviceFactoryParams_Model {
            get {
                return ResourceManager.GetString("DeviceFactoryParams_Model", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Данный параметр определяет модель устройства..
        /// </summary>
        internal static string DeviceFactoryParams_ModelDescription {
            get {
                return ResourceManager.GetString("DeviceFactoryParams_ModelDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Производитель.
        /// </summary>
        internal static string DeviceFactoryParams_Vendor {
            get {
                return ResourceManager.GetString("DeviceFactoryParams_Vendor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на  Данный параметр определяет производителя устройства.
        /// </summary>
        internal static string DeviceFactoryParams_VendorDescription {
            get {
                return ResourceManager.GetString("DeviceFactoryParams_VendorDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включено.
        /// </summary>
        internal static string DeviceUnit_Activated {
            get {
                return ResourceManager.GetString("DeviceUnit_Activated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включен.
        /// </summary>
        internal static string DeviceUnit_ActivatedDescription {
            get {
                return ResourceManager.GetString("DeviceUnit_ActivatedDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Неподключенная.
        /// </summary>
        internal static string ECircuitState_GroundedCircuit {
            get {
                return ResourceManager.GetString("ECircuitState_GroundedCircuit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Подключенная.
        /// </summary>
        internal static string ECircuitState_OpenCircuit {
            get {
                return ResourceManager.GetString("ECircuitState_OpenCircuit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемый идентификатор.
        /// </summary>
        internal static string EmbeddedStorageUnit_DisplayId {
            get {
                return ResourceManager.GetString("EmbeddedStorageUnit_DisplayId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор, отображаемый в интерфейсе системы мониторинга и управления или системы наблюдения за клиентским рабочим местом..
        /// </summary>
        internal static string EmbeddedStorageUnit_DisplayIdDescription {
            get {
                return ResourceManager.GetString("EmbeddedStorageUnit_DisplayIdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемое имя.
        /// </summary>
        internal static string EmbeddedStorageUnit_DisplayName {
            get {
                return ResourceManager.GetString("EmbeddedStorageUnit_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя, отображаемое в интерфейсе системы мониторинга и управления или системы наблюдения за клиентским рабочим местом..
        /// </summary>
        internal static string EmbeddedStorageUnit_DisplayNameDescription {
            get {
                return ResourceManager.GetString("EmbeddedStorageUnit_DisplayNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Используется.
        /// </summary>
        internal static string EmbeddedStorageUnit_Enabled {
            get {
                return ResourceManager.GetString("EmbeddedStorageUnit_Enabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Использовать встроенный сервер хранения данных..
        /// </summary>
        internal static string EmbeddedStorageUnit_EnabledDescription {
            get {
                return ResourceManager.GetString("EmbeddedStorageUnit_EnabledDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включен.
        /// </summary>
        internal static string GsmNotifierUnit_Activated {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_Activated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Определяет, включен ли GSM-модем..
        /// </summary>
        internal static string GsmNotifierUnit_ActivatedDescription {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_ActivatedDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на СкоростьБод..
        /// </summary>
        internal static string GsmNotifierUnit_BaudRate {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_BaudRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Скорость передачи данных для GSM-модема..
        /// </summary>
        internal static string GsmNotifierUnit_BaudRateDescription {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_BaudRateDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Биты данных.
        /// </summary>
        internal static string GsmNotifierUnit_DataBits {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_DataBits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Данный параметр определяет количество битов данных, используемых при передаче и приеме..
        /// </summary>
        internal static string GsmNotifierUnit_DataBitsDescription {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_DataBitsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемый идентификатор.
        /// </summary>
        internal static string GsmNotifierUnit_DisplayId {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_DisplayId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор, отображаемый в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string GsmNotifierUnit_DisplayIdDescription {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_DisplayIdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемое имя.
        /// </summary>
        internal static string GsmNotifierUnit_DisplayName {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя, отображаемое в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string GsmNotifierUnit_DisplayNameDescription {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_DisplayNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на DTR.
        /// </summary>
        internal static string GsmNotifierUnit_DtrEnable {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_DtrEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включает поддержку сигнала с модемом, чтобы он указывал, что готов, для обмена данными..
        /// </summary>
        internal static string GsmNotifierUnit_DtrEnableDescription {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_DtrEnableDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Рукопожатие.
        /// </summary>
        internal static string GsmNotifierUnit_Handshake {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_Handshake", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Нет.
        /// </summary>
        internal static string GsmNotifierUnit_Handshake_None {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_Handshake_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Запрос на отправку..
        /// </summary>
        internal static string GsmNotifierUnit_Handshake_RequestToSend {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_Handshake_RequestToSend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Запрос на отправку по "XOn XOff"..
        /// </summary>
        internal static string GsmNotifierUnit_Handshake_RequestToSendXOnXOff {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_Handshake_RequestToSendXOnXOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на XOn XOff..
        /// </summary>
        internal static string GsmNotifierUnit_Handshake_XOnXOff {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_Handshake_XOnXOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Данный параметр определяет протокол трансляции данных между устройством и компьютером..
        /// </summary>
        internal static string GsmNotifierUnit_HandshakeDescription {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_HandshakeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Четность.
        /// </summary>
        internal static string GsmNotifierUnit_Parity {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_Parity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Четное.
        /// </summary>
        internal static string GsmNotifierUnit_Parity_Even {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_Parity_Even", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отметка.
        /// </summary>
        internal static string GsmNotifierUnit_Parity_Mark {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_Parity_Mark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Нет.
        /// </summary>
        internal static string GsmNotifierUnit_Parity_None {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_Parity_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Нечетный.
        /// </summary>
        internal static string GsmNotifierUnit_Parity_Odd {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_Parity_Odd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Пробел.
        /// </summary>
        internal static string GsmNotifierUnit_Parity_Space {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_Parity_Space", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на   Данный параметр отвечает за проверку четности битов данных..
        /// </summary>
        internal static string GsmNotifierUnit_ParityDescription {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_ParityDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Порт.
        /// </summary>
        internal static string GsmNotifierUnit_PortName {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_PortName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Serial-port, соединенный с GSM-модемом..
        /// </summary>
        internal static string GsmNotifierUnit_PortNameDescription {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_PortNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на RTC.
        /// </summary>
        internal static string GsmNotifierUnit_RtsEnable {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_RtsEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включает поддержку сигнала с компьютером, чтобы он указывал, что готов, для обмена данными..
        /// </summary>
        internal static string GsmNotifierUnit_RtsEnableDescription {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_RtsEnableDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Стоповые бит.
        /// </summary>
        internal static string GsmNotifierUnit_StopBits {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_StopBits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Нет.
        /// </summary>
        internal static string GsmNotifierUnit_StopBits_None {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_StopBits_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Один.
        /// </summary>
        internal static string GsmNotifierUnit_StopBits_One {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_StopBits_One", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на 1.5.
        /// </summary>
        internal static string GsmNotifierUnit_StopBits_OnePointFive {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_StopBits_OnePointFive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Два.
        /// </summary>
        internal static string GsmNotifierUnit_StopBits_Two {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_StopBits_Two", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Данный параметр определяет количество стоп-битов, используемых при передаче данных..
        /// </summary>
        internal static string GsmNotifierUnit_StopBitsDescription {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_StopBitsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Получатели.
        /// </summary>
        internal static string GsmNotifierUnit_To {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_To", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Получатели - телефонные номера, на которые при наступлении тревоги будут звонить или отправлять СМС-сообщения.
        ///Номера разделяются пробелами до 40 символов длиной. .
        /// </summary>
        internal static string GsmNotifierUnit_ToDescription {
            get {
                return ResourceManager.GetString("GsmNotifierUnit_ToDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Режим речи.
        /// </summary>
        internal static string HostAudioActivatorUnit_CurrentSpeakMode {
            get {
                return ResourceManager.GetString("HostAudioActivatorUnit_CurrentSpeakMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Как воспроизводится речь: через встроенные OC-средства или по lan-каналу (через установленный клиент)..
        /// </summary>
        internal static string HostAudioActivatorUnit_CurrentSpeakModeDescription {
            get {
                return ResourceManager.GetString("HostAudioActivatorUnit_CurrentSpeakModeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Поиск локализованной строки, похожей на Включено.
        /// </summary>
        internal static string HostAudioActivatorUnit_Disabled {
            get {
                return ResourceManager.GetString("HostAudioActivatorUnit_Disabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемое имя.
        /// </summary>
        internal static string HostAudioActivatorUnit_DisplayName {
            get {
                return ResourceManager.GetString("HostAudioActivatorUnit_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя, отображаемое в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string HostAudioActivatorUnit_DisplayNameDescription {
            get {
                return ResourceManager.GetString("HostAudioActivatorUnit_DisplayNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Клиентское приложение.
        /// </summary>
        internal static string HostAudioActivatorUnit_PlayOnClients {
            get {
                return ResourceManager.GetString("HostAudioActivatorUnit_PlayOnClients", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на ОС.
        /// </summary>
        internal static string HostAudioActivatorUnit_PlayOnServer {
            get {
                return ResourceManager.GetString("HostAudioActivatorUnit_PlayOnServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Используется.
        /// </summary>
        internal static string IoDeviceUnit_Enabled {
            get {
                return ResourceManager.GetString("IoDeviceUnit_Enabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Определяет, включено ли устройство.
        ///.
        /// </summary>
        internal static string IoDeviceUnit_EnabledDescription {
            get {
                return ResourceManager.GetString("IoDeviceUnit_EnabledDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор.
        /// </summary>
        internal static string IoDeviceUnit_Id {
            get {
                return ResourceManager.GetString("IoDeviceUnit_Id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор в базе данных..
        /// </summary>
        internal static string IoDeviceUnit_IdDescription {
            get {
                return ResourceManager.GetString("IoDeviceUnit_IdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включен.
        /// </summary>
        internal static string MailNotifierUnit_Activated {
            get {
                return ResourceManager.GetString("MailNotifierUnit_Activated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Если данное поле отмечено, то система будет отправлять оповещения..
        /// </summary>
        internal static string MailNotifierUnit_ActivatedDescription {
            get {
                return ResourceManager.GetString("MailNotifierUnit_ActivatedDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Проверять сертификат.
        /// </summary>
        internal static string MailNotifierUnit_CheckServerCertificate {
            get {
                return ResourceManager.GetString("MailNotifierUnit_CheckServerCertificate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Проверять сертификат SSL-соединения.
        /// </summary>
        internal static string MailNotifierUnit_CheckServerCertificateDescription {
            get {
                return ResourceManager.GetString("MailNotifierUnit_CheckServerCertificateDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемый идентификатор.
        /// </summary>
        internal static string MailNotifierUnit_DisplayId {
            get {
                return ResourceManager.GetString("MailNotifierUnit_DisplayId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор, отображаемый в интерфейсе системы мониторинга и управления или системы наблюдения за клиентским рабочим местом..
        /// </summary>
        internal static string MailNotifierUnit_DisplayIdDescription {
            get {
                return ResourceManager.GetString("MailNotifierUnit_DisplayIdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемое имя.
        /// </summary>
        internal static string MailNotifierUnit_DisplayName {
            get {
                return ResourceManager.GetString("MailNotifierUnit_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя, отображаемое в интерфейсе системы мониторинга и управления или системы наблюдения за клиентским рабочим местом..
        /// </summary>
        internal static string MailNotifierUnit_DisplayNameDescription {
            get {
                return ResourceManager.GetString("MailNotifierUnit_DisplayNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на От.
        /// </summary>
        internal static string MailNotifierUnit_From {
            get {
                return ResourceManager.GetString("MailNotifierUnit_From", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Адрес, с которого будет отправлено электронное письмо.
        ///Внимание! Для SMTP-серверов, требующих аутентификацию, его значение обязательно должно совпадать с именем пользователя..
        /// </summary>
        internal static string MailNotifierUnit_FromDescription {
            get {
                return ResourceManager.GetString("MailNotifierUnit_FromDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Хост.
        /// </summary>
        internal static string MailNotifierUnit_Host {
            get {
                return ResourceManager.GetString("MailNotifierUnit_Host", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя или IP-адрес узла, на котором располагается SMTP-сервер..
        /// </summary>
        internal static string MailNotifierUnit_HostDescription {
            get {
                return ResourceManager.GetString("MailNotifierUnit_HostDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Логин.
        /// </summary>
        internal static string MailNotifierUnit_Login {
            get {
                return ResourceManager.GetString("MailNotifierUnit_Login", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя учётной записи на сервере..
        /// </summary>
        internal static string MailNotifierUnit_LoginDescription {
            get {
                return ResourceManager.GetString("MailNotifierUnit_LoginDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Режим отправки.
        /// </summary>
        internal static string MailNotifierUnit_Mode {
            get {
                return ResourceManager.GetString("MailNotifierUnit_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр, определяющий, как будет отправлено оповещение по электронной почте: с помощью SMTP или облачного e-mail cервиса..
        /// </summary>
        internal static string MailNotifierUnit_ModeDescription {
            get {
                return ResourceManager.GetString("MailNotifierUnit_ModeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Пароль.
        /// </summary>
        internal static string MailNotifierUnit_Password {
            get {
                return ResourceManager.GetString("MailNotifierUnit_Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Пароль учётной записи на сервере..
        /// </summary>
        internal static string MailNotifierUnit_PasswordDescription {
            get {
                return ResourceManager.GetString("MailNotifierUnit_PasswordDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Порт.
        /// </summary>
        internal static string MailNotifierUnit_Port {
            get {
                return ResourceManager.GetString("MailNotifierUnit_Port", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Используемый TCP-порт SMTP-сервера..
        /// </summary>
        internal static string MailNotifierUnit_PortDescription {
            get {
                return ResourceManager.GetString("MailNotifierUnit_PortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Адреса получателей.
        /// </summary>
        internal static string MailNotifierUnit_Recipients {
            get {
                return ResourceManager.GetString("MailNotifierUnit_Recipients", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Email-адреса получателей писем, разделенные пробелами. Длина строки не может превышать 50 символов.
        ///Если данное поле пустое, то письма будут отправлены на адрес, указанный в поле .
        /// </summary>
        internal static string MailNotifierUnit_RecipientsDescription {
            get {
                return ResourceManager.GetString("MailNotifierUnit_RecipientsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отправить письмо через облачный сервис.
        /// </summary>
        internal static string MailNotifierUnit_SendMailByCloud {
            get {
                return ResourceManager.GetString("MailNotifierUnit_SendMailByCloud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отправить письмо через SMTP-сервер.
        /// </summary>
        internal static string MailNotifierUnit_SendMailBySmtp {
            get {
                return ResourceManager.GetString("MailNotifierUnit_SendMailBySmtp", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Поиск локализованной строки, похожей на Сертификат.
        /// </summary>
        internal static string MailNotifierUnit_Sertificate {
            get {
                return ResourceManager.GetString("MailNotifierUnit_Sertificate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Путь к сертификату сервера SSL-соединения.
        ///Путь должен начинаться с имени корневого каталога сервера (например "c:\" или "d:\dir\") и быть длиной не больше 128 символов.
        ///.
        /// </summary>
        internal static string MailNotifierUnit_SertificateDescription {
            get {
                return ResourceManager.GetString("MailNotifierUnit_SertificateDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Кому.
        /// </summary>
        internal static string MailNotifierUnit_To {
            get {
                return ResourceManager.GetString("MailNotifierUnit_To", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Получатели - телефонные номера, на которые при наступлении тревоги будут звонить или отправлять СМС-сообщения.
        ///Номера разделяются пробелами до 40 символов длиной. .
        /// </summary>
        internal static string MailNotifierUnit_ToDescription {
            get {
                return ResourceManager.GetString("MailNotifierUnit_ToDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Учетная запись.
        /// </summary>
        internal static string MailNotifierUnit_User {
            get {
                return ResourceManager.GetString("MailNotifierUnit_User", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Учётная запись - параметры для доступа к почтовому серверу. Заполняется в случае, если почтовый сервер требует аутентификации..
        /// </summary>
        internal static string MailNotifierUnit_UserDescription {
            get {
                return ResourceManager.GetString("MailNotifierUnit_UserDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на SSL.
        /// </summary>
        internal static string MailNotifierUnit_UseSSL {
            get {
                return ResourceManager.GetString("MailNotifierUnit_UseSSL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Использовать SSL-соединение.
        /// </summary>
        internal static string MailNotifierUnit_UseSSLDescription {
            get {
                return ResourceManager.GetString("MailNotifierUnit_UseSSLDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемый идентификатор.
        /// </summary>
        internal static string MicrophoneUnit_DisplayId {
            get {
                return ResourceManager.GetString("MicrophoneUnit_DisplayId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор, отображаемый в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string MicrophoneUnit_DisplayIdDescription {
            get {
                return ResourceManager.GetString("MicrophoneUnit_DisplayIdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемое имя.
        /// </summary>
        internal static string MicrophoneUnit_DisplayName {
            get {
                return ResourceManager.GetString("MicrophoneUnit_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя, отображаемое в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string MicrophoneUnit_DisplayNameDescription {
            get {
                return ResourceManager.GetString("MicrophoneUnit_DisplayNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включено.
        /// </summary>
        internal static string MicrophoneUnit_Enabled {
            get {
                return ResourceManager.GetString("MicrophoneUnit_Enabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр определяет, включен ли микрофон..
        /// </summary>
        internal static string MicrophoneUnit_EnabledDescription {
            get {
                return ResourceManager.GetString("MicrophoneUnit_EnabledDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор.
        /// </summary>
        internal static string MicrophoneUnit_Id {
            get {
                return ResourceManager.GetString("MicrophoneUnit_Id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор в базе данных..
        /// </summary>
        internal static string MicrophoneUnit_IdDescription {
            get {
                return ResourceManager.GetString("MicrophoneUnit_IdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включен.
        /// </summary>
        internal static string MMExportAgent_Activated {
            get {
                return ResourceManager.GetString("MMExportAgent_Activated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Определяет, включен ли сервис экспорта..
        /// </summary>
        internal static string MMExportAgent_ActivatedDescription {
            get {
                return ResourceManager.GetString("MMExportAgent_ActivatedDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на AVI.
        /// </summary>
        internal static string MMExportAgent_AVI {
            get {
                return ResourceManager.GetString("MMExportAgent_AVI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отличное качество.
        /// </summary>
        internal static string MMExportAgent_BestQuality {
            get {
                return ResourceManager.GetString("MMExportAgent_BestQuality", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Большой размер.
        /// </summary>
        internal static string MMExportAgent_BestSize {
            get {
                return ResourceManager.GetString("MMExportAgent_BestSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Вжигать субтитры.
        /// </summary>
        internal static string MMExportAgent_BurnSubtitle {
            get {
                return ResourceManager.GetString("MMExportAgent_BurnSubtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Разрешает добавлять текстовые субтитры для поиска камер в видеопоток при экпорте.
        /// </summary>
        internal static string MMExportAgent_BurnSubtitleDescription {
            get {
                return ResourceManager.GetString("MMExportAgent_BurnSubtitleDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на По умолчанию.
        /// </summary>
        internal static string MMExportAgent_DEFAULT {
            get {
                return ResourceManager.GetString("MMExportAgent_DEFAULT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемый идентификатор..
        /// </summary>
        internal static string MMExportAgent_DisplayId {
            get {
                return ResourceManager.GetString("MMExportAgent_DisplayId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор, отображаемый в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string MMExportAgent_DisplayIdDescription {
            get {
                return ResourceManager.GetString("MMExportAgent_DisplayIdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемое имя.
        /// </summary>
        internal static string MMExportAgent_DisplayName {
            get {
                return ResourceManager.GetString("MMExportAgent_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя, отображаемое в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string MMExportAgent_DisplayNameDescription {
            get {
                return ResourceManager.GetString("MMExportAgent_DisplayNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на EXE.
        /// </summary>
        internal static string MMExportAgent_EXE {
            get {
                return ResourceManager.GetString("MMExportAgent_EXE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Хорошее качество.
        /// </summary>
        internal static string MMExportAgent_FineQuality {
            get {
                return ResourceManager.GetString("MMExportAgent_FineQuality", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Частота кадров.
        /// </summary>
        internal static string MMExportAgent_FrameFrequency {
            get {
                return ResourceManager.GetString("MMExportAgent_FrameFrequency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр определяет, в какой пропорции размещать кадры на видео или в PDF файле..
        /// </summary>
        internal static string MMExportAgent_FrameFrequencyDescription {
            get {
                return ResourceManager.GetString("MMExportAgent_FrameFrequencyDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Нормальное качество.
        /// </summary>
        internal static string MMExportAgent_GoodQuality {
            get {
                return ResourceManager.GetString("MMExportAgent_GoodQuality", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на H.264.
        /// </summary>
        internal static string MMExportAgent_H264 {
            get {
                return ResourceManager.GetString("MMExportAgent_H264", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на По половине.
        /// </summary>
        internal static string MMExportAgent_Half {
            get {
                return ResourceManager.GetString("MMExportAgent_Half", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Папка видеокадров.
        /// </summary>
        internal static string MMExportAgent_ImageDir {
            get {
                return ResourceManager.GetString("MMExportAgent_ImageDir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Папка для сохранения экспортируемых видеокадров в файл. Если папка указана, то будут экспортированы только видеокадры (без аудиофайлов и файлов интернет-страниц)..
        /// </summary>
        internal static string MMExportAgent_ImageDirDescription {
            get {
                return ResourceManager.GetString("MMExportAgent_ImageDirDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Формат видеокадров.
        /// </summary>
        internal static string MMExportAgent_ImageFileFormat {
            get {
                return ResourceManager.GetString("MMExportAgent_ImageFileFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Формат видеокадров в файле..
        /// </summary>
        internal static string MMExportAgent_ImageFileFormatDescription {
            get {
                return ResourceManager.GetString("MMExportAgent_ImageFileFormatDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на JPG.
        /// </summary>
        internal static string MMExportAgent_JPG {
            get {
                return ResourceManager.GetString("MMExportAgent_JPG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Ограничение по размеру файла.
        /// </summary>
        internal static string MMExportAgent_MaxFileSize {
            get {
                return ResourceManager.GetString("MMExportAgent_MaxFileSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Ограничение в мегабайтах для размера выходного файла. Если файл достигет указанного размера, его экспорт будет прекращен..
        /// </summary>
        internal static string MMExportAgent_MaxFileSizeDescription {
            get {
                return ResourceManager.GetString("MMExportAgent_MaxFileSizeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на MJPEG.
        /// </summary>
        internal static string MMExportAgent_MJPEG {
            get {
                return ResourceManager.GetString("MMExportAgent_MJPEG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на MKV.
        /// </summary>
        internal static string MMExportAgent_MKV {
            get {
                return ResourceManager.GetString("MMExportAgent_MKV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на MP4.
        /// </summary>
        internal static string MMExportAgent_MP4 {
            get {
                return ResourceManager.GetString("MMExportAgent_MP4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на MPEG-4.
        /// </summary>
        internal static string MMExportAgent_MPEG4 {
            get {
                return ResourceManager.GetString("MMExportAgent_MPEG4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Стандартное качество.
        /// </summary>
        internal static string MMExportAgent_Normal {
            get {
                return ResourceManager.GetString("MMExportAgent_Normal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на По восьмой.
        /// </summary>
        internal static string MMExportAgent_Octant {
            get {
                return ResourceManager.GetString("MMExportAgent_Octant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Оригинал.
        /// </summary>
        internal static string MMExportAgent_Original {
            get {
                return ResourceManager.GetString("MMExportAgent_Original", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на PDF.
        /// </summary>
        internal static string MMExportAgent_PDF {
            get {
                return ResourceManager.GetString("MMExportAgent_PDF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на По четверти.
        /// </summary>
        internal static string MMExportAgent_Quarter {
            get {
                return ResourceManager.GetString("MMExportAgent_Quarter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Маленький размер.
        /// </summary>
        internal static string MMExportAgent_SmallSize {
            get {
                return ResourceManager.GetString("MMExportAgent_SmallSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Совсем маленький размер.
        /// </summary>
        internal static string MMExportAgent_TinySize {
            get {
                return ResourceManager.GetString("MMExportAgent_TinySize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя пользователя..
        /// </summary>
        internal static string MMExportAgent_UserName {
            get {
                return ResourceManager.GetString("MMExportAgent_UserName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя пользователя для http- или rtsp- аутентификации..
        /// </summary>
        internal static string MMExportAgent_UserNameDescription {
            get {
                return ResourceManager.GetString("MMExportAgent_UserNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Пароль пользователя.
        /// </summary>
        internal static string MMExportAgent_UserPassword {
            get {
                return ResourceManager.GetString("MMExportAgent_UserPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Пароль пользователя для http- или rtsp- аутентификации..
        /// </summary>
        internal static string MMExportAgent_UserPasswordDescription {
            get {
                return ResourceManager.GetString("MMExportAgent_UserPasswordDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Видеокодек.
        /// </summary>
        internal static string MMExportAgent_VideoCodec {
            get {
                return ResourceManager.GetString("MMExportAgent_VideoCodec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр определяет формат видео, в котором будут сохранены экспортированные видео-записи. Этот параметр игнорируется при экспорте в PDF-формат..
        /// </summary>
        internal static string MMExportAgent_VideoCodecDescription {
            get {
                return ResourceManager.GetString("MMExportAgent_VideoCodecDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Качество экспортируемого видео.
        /// </summary>
        internal static string MMExportAgent_VideoCompression {
            get {
                return ResourceManager.GetString("MMExportAgent_VideoCompression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр определяет, с каким соотношением качества / размера сервер будет экспортировать записи..
        /// </summary>
        internal static string MMExportAgent_VideoCompressionDescription {
            get {
                return ResourceManager.GetString("MMExportAgent_VideoCompressionDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Папка для экспортируемого видео.
        /// </summary>
        internal static string MMExportAgent_VideoDir {
            get {
                return ResourceManager.GetString("MMExportAgent_VideoDir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Папка, в которой будут сохранены экспортированные видео-записи.
        /// </summary>
        internal static string MMExportAgent_VideoDirDescription {
            get {
                return ResourceManager.GetString("MMExportAgent_VideoDirDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Формат видеофайла.
        /// </summary>
        internal static string MMExportAgent_VideoFileFormat {
            get {
                return ResourceManager.GetString("MMExportAgent_VideoFileFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр определяет формат видео-контейнера, в котором будут сохранены экспортированные видео-записи. Этот параметр игнорируется при экспорте в PDF-формат..
        /// </summary>
        internal static string MMExportAgent_VideoFileFormatDescription {
            get {
                return ResourceManager.GetString("MMExportAgent_VideoFileFormatDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Файл изображения.
        /// </summary>
        internal static string MMExportAgent_WatermarkImage {
            get {
                return ResourceManager.GetString("MMExportAgent_WatermarkImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Файл с водяным знаком, который будет быть подмешан в видео-запись..
        /// </summary>
        internal static string MMExportAgent_WatermarkImageDescription {
            get {
                return ResourceManager.GetString("MMExportAgent_WatermarkImageDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Непрозрачность.
        /// </summary>
        internal static string MMExportAgent_WatermarkOpacity {
            get {
                return ResourceManager.GetString("MMExportAgent_WatermarkOpacity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Степень непрозрачности водяного знака, заданная целым числом в диапазоне от 0 до 255, где 0 - водящий знак прозрачен, а 255 - непрозрачен..
        /// </summary>
        internal static string MMExportAgent_WatermarkOpacityDescription {
            get {
                return ResourceManager.GetString("MMExportAgent_WatermarkOpacityDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Снизу.
        /// </summary>
        internal static string MMExportAgent_WatermarkPlaceBottom {
            get {
                return ResourceManager.GetString("MMExportAgent_WatermarkPlaceBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Смещение в пикселях от нижнего края видео..
        /// </summary>
        internal static string MMExportAgent_WatermarkPlaceBottomDescription {
            get {
                return ResourceManager.GetString("MMExportAgent_WatermarkPlaceBottomDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Слева.
        /// </summary>
        internal static string MMExportAgent_WatermarkPlaceLeft {
            get {
                return ResourceManager.GetString("MMExportAgent_WatermarkPlaceLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Смещение в пикселях от левого края видео..
        /// </summary>
        internal static string MMExportAgent_WatermarkPlaceLeftDescription {
            get {
                return ResourceManager.GetString("MMExportAgent_WatermarkPlaceLeftDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Справа.
        /// </summary>
        internal static string MMExportAgent_WatermarkPlaceRight {
            get {
                return ResourceManager.GetString("MMExportAgent_WatermarkPlaceRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Смещение в пикселях от правого края видео..
        /// </summary>
        internal static string MMExportAgent_WatermarkPlaceRightDescription {
            get {
                return ResourceManager.GetString("MMExportAgent_WatermarkPlaceRightDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Сверху.
        /// </summary>
        internal static string MMExportAgent_WatermarkPlaceTop {
            get {
                return ResourceManager.GetString("MMExportAgent_WatermarkPlaceTop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Смещение в пикселях от верхнего края видео..
        /// </summary>
        internal static string MMExportAgent_WatermarkPlaceTopDescription {
            get {
                return ResourceManager.GetString("MMExportAgent_WatermarkPlaceTopDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Периодически синхронизировать время с устройствами.
        /// </summary>
        internal static string NTPService_SyncIpDevices {
            get {
                return ResourceManager.GetString("NTPService_SyncIpDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Периодически синхронизировать время с настроенными у устройств NTP-серверами..
        /// </summary>
        internal static string NTPService_SyncIpDevicesDescription {
            get {
                return ResourceManager.GetString("NTPService_SyncIpDevicesDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на URL.
        /// </summary>
        internal static string NTPService_Url {
            get {
                return ResourceManager.GetString("NTPService_Url", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на URL сервера NTP. Если поле не задано, то по умолчанию будет использоваться вполне взаимозаменяемый сервер time.windows.com..
        /// </summary>
        internal static string NTPService_NtpUrlDescription {
            get {
                return ResourceManager.GetString("NTPService_NtpUrlDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемый идентификатор.
        /// </summary>
        internal static string RayUnit_DisplayId {
            get {
                return ResourceManager.GetString("RayUnit_DisplayId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор, отображаемый в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string RayUnit_DisplayIdDescription {
            get {
                return ResourceManager.GetString("RayUnit_DisplayIdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемое имя.
        /// </summary>
        internal static string RayUnit_DisplayName {
            get {
                return ResourceManager.GetString("RayUnit_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя, отображаемое в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string RayUnit_DisplayNameDescription {
            get {
                return ResourceManager.GetString("RayUnit_DisplayNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включен.
        /// </summary>
        internal static string RayUnit_Enabled {
            get {
                return ResourceManager.GetString("RayUnit_Enabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр определяет, доступен ли данный шлейф сигнализации для использования..
        /// </summary>
        internal static string RayUnit_EnabledDescription {
            get {
                return ResourceManager.GetString("RayUnit_EnabledDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор.
        /// </summary>
        internal static string RayUnit_Id {
            get {
                return ResourceManager.GetString("RayUnit_Id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор в базе данных..
        /// </summary>
        internal static string RayUnit_IdDescription {
            get {
                return ResourceManager.GetString("RayUnit_IdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Ввод-вывод.
        /// </summary>
        internal static string RayUnit_IoDeviceId {
            get {
                return ResourceManager.GetString("RayUnit_IoDeviceId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор соответствующего устройства ввода-вывода..
        /// </summary>
        internal static string RayUnit_IoDeviceIdDescription {
            get {
                return ResourceManager.GetString("RayUnit_IoDeviceIdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Нормальное состояние.
        /// </summary>
        internal static string RayUnit_NormalState {
            get {
                return ResourceManager.GetString("RayUnit_NormalState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр определяет, какое состояние шлейфа сигнализации нормальное..
        /// </summary>
        internal static string RayUnit_NormalStateDescription {
            get {
                return ResourceManager.GetString("RayUnit_NormalStateDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемый идентификатор.
        /// </summary>
        internal static string RelayUnit_DisplayId {
            get {
                return ResourceManager.GetString("RelayUnit_DisplayId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор, отображаемый в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string RelayUnit_DisplayIdDescription {
            get {
                return ResourceManager.GetString("RelayUnit_DisplayIdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемое имя.
        /// </summary>
        internal static string RelayUnit_DisplayName {
            get {
                return ResourceManager.GetString("RelayUnit_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя, отображаемое в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string RelayUnit_DisplayNameDescription {
            get {
                return ResourceManager.GetString("RelayUnit_DisplayNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включен.
        /// </summary>
        internal static string RelayUnit_Enabled {
            get {
                return ResourceManager.GetString("RelayUnit_Enabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр определяет, доступно ли данное реле для использования..
        /// </summary>
        internal static string RelayUnit_EnabledDescription {
            get {
                return ResourceManager.GetString("RelayUnit_EnabledDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор.
        /// </summary>
        internal static string RelayUnit_Id {
            get {
                return ResourceManager.GetString("RelayUnit_Id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор в базе данных..
        /// </summary>
        internal static string RelayUnit_IdDescription {
            get {
                return ResourceManager.GetString("RelayUnit_IdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Ввод-вывод.
        /// </summary>
        internal static string RelayUnit_IoDeviceId {
            get {
                return ResourceManager.GetString("RelayUnit_IoDeviceId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор соответствующего устройства ввода-вывода..
        /// </summary>
        internal static string RelayUnit_IoDeviceIdDescription {
            get {
                return ResourceManager.GetString("RelayUnit_IoDeviceIdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Нормальное состояние.
        /// </summary>
        internal static string RelayUnit_NormalState {
            get {
                return ResourceManager.GetString("RelayUnit_NormalState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр определяет, какое состояние релейного выхода нормальное..
        /// </summary>
        internal static string RelayUnit_NormalStateDescription {
            get {
                return ResourceManager.GetString("RelayUnit_NormalStateDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемый идентификатор.
        /// </summary>
        internal static string SpeakerUnit_DisplayId {
            get {
                return ResourceManager.GetString("SpeakerUnit_DisplayId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор, отображаемый в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string SpeakerUnit_DisplayIdDescription {
            get {
                return ResourceManager.GetString("SpeakerUnit_DisplayIdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемое имя.
        /// </summary>
        internal static string SpeakerUnit_DisplayName {
            get {
                return ResourceManager.GetString("SpeakerUnit_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя, отображаемое в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string SpeakerUnit_DisplayNameDescription {
            get {
                return ResourceManager.GetString("SpeakerUnit_DisplayNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включен.
        /// </summary>
        internal static string SpeakerUnit_Enabled {
            get {
                return ResourceManager.GetString("SpeakerUnit_Enabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр определяет, включен ли динамик..
        /// </summary>
        internal static string SpeakerUnit_EnabledDescription {
            get {
                return ResourceManager.GetString("SpeakerUnit_EnabledDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отключен.
        /// </summary>
        internal static string StreamUnit_Disabled {
            get {
                return ResourceManager.GetString("StreamUnit_Disabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Слежение за треками.
        /// </summary>
        internal static string TelemetryProperties_TagnTrackCategory {
            get {
                return ResourceManager.GetString("TelemetryProperties_TagnTrackCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Частота опроса плагина слежения..
        /// </summary>
        internal static string TelemetryProperties_TagnTrackFrequencyDescription {
            get {
                return ResourceManager.GetString("TelemetryProperties_TagnTrackFrequencyDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Частота опроса плагина слежения.
        /// </summary>
        internal static string TelemetryProperties_TagnTrackFrequencyName {
            get {
                return ResourceManager.GetString("TelemetryProperties_TagnTrackFrequencyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Предыктивное врем ждунлоя камеры..
        /// </summary>
        internal static string TelemetryProperties_TagnTrackPredictionTimeDescription {
            get {
                return ResourceManager.GetString("TelemetryProperties_TagnTrackPredictionTimeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Предыктивное врем ждунлоя камеры.
        /// </summary>
        internal static string TelemetryProperties_TagnTrackPredictionTimeName {
            get {
                return ResourceManager.GetString("TelemetryProperties_TagnTrackPredictionTimeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр определяет, как следует воспринимать приоритет камер..
        /// </summary>
        internal static string TelemetryProperties_TagnTrackPriorityDescription {
            get {
                return ResourceManager.GetString("TelemetryProperties_TagnTrackPriorityDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Слежение за треками: приоритет объектов.
        /// </summary>
        internal static string TelemetryProperties_TagnTrackPriorityName {
            get {
                return ResourceManager.GetString("TelemetryProperties_TagnTrackPriorityName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Слежение за треками: таймаут для перехата камер на объект..
        /// </summary>
        internal static string TelemetryProperties_TagnTrackPTZCommandTimeoutDescription {
            get {
                return ResourceManager.GetString("TelemetryProperties_TagnTrackPTZCommandTimeoutDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Слежение за треками: таймаут для перехата камер на объект.
        /// </summary>
        internal static string TelemetryProperties_TagnTrackPTZCommandTimeoutName {
            get {
                return ResourceManager.GetString("TelemetryProperties_TagnTrackPTZCommandTimeoutName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Автоматически.
        /// </summary>
        internal static string TelemetryProperties_TagTrackPriority_Automatic {
            get {
                return ResourceManager.GetString("TelemetryProperties_TagTrackPriority_Automatic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Вручную.
        /// </summary>
        internal static string TelemetryProperties_TagTrackPriority_Manual {
            get {
                return ResourceManager.GetString("TelemetryProperties_TagTrackPriority_Manual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Нет.
        /// </summary>
        internal static string TelemetryProperties_TagTrackPriority_None {
            get {
                return ResourceManager.GetString("TelemetryProperties_TagTrackPriority_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Пользовательский приоритет.
        /// </summary>
        internal static string TelemetryProperties_TagTrackPriority_UserPriority {
            get {
                return ResourceManager.GetString("TelemetryProperties_TagTrackPriority_UserPriority", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Пользовательский приоритет вручную.
        /// </summary>
        internal static string TelemetryProperties_TagTrackPriority_UserPriorityManual {
            get {
                return ResourceManager.GetString("TelemetryProperties_TagTrackPriority_UserPriorityManual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Непрерывный приоритет над дискретным.
        /// </summary>
        internal static string TelemetryUnit_DiscreteOverContinous {
            get {
                return ResourceManager.GetString("TelemetryUnit_DiscreteOverContinous", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Задает приоритет команд непрерывного и дискретного управления.
        ///Если значение истина, то приоритетными будут являться команды непрерывного управления, иначе – команды 
        ///дискретного управления. В случае, если  управление PTZ-камерой осуществляется с помощью нескольких клиентов, система будет отслеживать 
        ///команды в порядке их поступления. Если сервер принял множество команд непрерывного управления, после чего был принят хотя бы один запрос 
        ///на дискретное управление, то дискретное управление будет возобновлено только после того, как все зарегистрированные непрерывные команды будут отменены. 
        ///Аналогичная ситуация происходит и в обратном случае, когда перед непрерывными командами были приняты дискретные.
        ///.
        /// </summary>
        internal static string TelemetryUnit_DiscreteOverContinousDescription {
            get {
                return ResourceManager.GetString("TelemetryUnit_DiscreteOverContinousDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемый идентификатор.
        /// </summary>
        internal static string TelemetryUnit_DisplayId {
            get {
                return ResourceManager.GetString("TelemetryUnit_DisplayId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор, отображаемый в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string TelemetryUnit_DisplayIdDescription {
            get {
                return ResourceManager.GetString("TelemetryUnit_DisplayIdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемое имя.
        /// </summary>
        internal static string TelemetryUnit_DisplayName {
            get {
                return ResourceManager.GetString("TelemetryUnit_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя, отображаемое в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string TelemetryUnit_DisplayNameDescription {
            get {
                return ResourceManager.GetString("TelemetryUnit_DisplayNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Телеметрия.
        /// </summary>
        internal static string TelemetryUnit_Enabled {
            get {
                return ResourceManager.GetString("TelemetryUnit_Enabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включает управление телеметрической PTZ-камерой. В случае использования несколькими клиентами позволяет включить режим совместного использования ресурса..
        /// </summary>
        internal static string TelemetryUnit_EnabledDescription {
            get {
                return ResourceManager.GetString("TelemetryUnit_EnabledDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Поддержка одновременного управления.
        /// </summary>
        internal static string TelemetryUnit_EnableMultipleControl {
            get {
                return ResourceManager.GetString("TelemetryUnit_EnableMultipleControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр включает/отключает возможность одновременного управления PTZ-камерами..
        /// </summary>
        internal static string TelemetryUnit_EnableMultipleControlDescription {
            get {
                return ResourceManager.GetString("TelemetryUnit_EnableMultipleControlDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Поиск локализованной строки, похожей на Патруль.
        /// </summary>
        internal static string TelemetryUnit_EnablePatrol {
            get {
                return ResourceManager.GetString("TelemetryUnit_EnablePatrol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр определяет, входит ли камера в патруль..
        /// </summary>
        internal static string TelemetryUnit_EnablePatrolDescription {
            get {
                return ResourceManager.GetString("TelemetryUnit_EnablePatrolDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Описание камеры.
        ///.
        /// </summary>
        internal static string TelemetryUnit_EnableTelemetry2 {
            get {
                return LocalizedResources.ResourceManager.GetString("TelemetryUnit_EnableTelemetry2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Парметр включает\отключает возможность телеметрического управления PTZ-камерами..
        /// </summary>
        internal static string TelemetryUnit_EnableTelemetry2Description {
            get {
                return LocalizedResources.ResourceManager.GetString("TelemetryUnit_EnableTelemetry2Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Домашняя позиция.
        /// </summary>
        internal static string TelemetryUnit_HomePreset {
            get {
                return ResourceManager.GetString("TelemetryUnit_HomePreset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Если бездействие PTZ-камеры длилось дольше значения, указанного в параметре  , то произойдет автоматический возврат камеры в домашнюю позицию..
        /// </summary>
        internal static string TelemetryUnit_HomePresetDescription {
            get {
                return ResourceManager.GetString("TelemetryUnit_HomePresetDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Домашняя позиция: таймаут.
        /// </summary>
        internal static string TelemetryUnit_HomePresetTimeout {
            get {
                return ResourceManager.GetString("TelemetryUnit_HomePresetTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Тайм-аут бездействия камеры, по истечения которого произойдет переход PTZ-камеры в домашнее положение. Задается в секундах..
        /// </summary>
        internal static string TelemetryUnit_HomePresetTimeoutDescription {
            get {
                return ResourceManager.GetString("TelemetryUnit_HomePresetTimeoutDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор.
        /// </summary>
        internal static string TelemetryUnit_Id {
            get {
                return ResourceManager.GetString("TelemetryUnit_Id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор в базе данных..
        /// </summary>
        internal static string TelemetryUnit_IdDescription {
            get {
                return ResourceManager.GetString("TelemetryUnit_IdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Скорость патруля.
        /// </summary>
        internal static string TelemetryUnit_PatrolSpeed {
            get {
                return ResourceManager.GetString("TelemetryUnit_PatrolSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Скорость движения камеры из одной позиции в другую в процессе патруля. Если в момент патрулирования поступит команда оператора на управление камерой, то системаarrow
        ///  не будет блокировать управление, но в момент бездействия камеры по завершению времени таймаута, установленного оператором
        /// </summary>
        internal static string TelemetryUnit_PatrolSpeedDescription {
            get {
                return ResourceManager.GetString("TelemetryUnit_PatrolSpeedDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Таймаут патруля.
        /// </summary>
        internal static string TelemetryUnit_PatrolTimeout {
            get {
                return ResourceManager.GetString("TelemetryUnit_PatrolTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Таймаут время возврата PTZ-камеры в режим патрулирования в случае бездействия..
        /// </summary>
        internal static string TelemetryUnit_PatrolTimeoutDescription {
            get {
                return ResourceManager.GetString("TelemetryUnit_PatrolTimeoutDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Сохранять пресеты в устройстве.
        /// </summary>
        internal static string TelemetryUnit_SavePresetsOnDevice {
            get {
                return ResourceManager.GetString("TelemetryUnit_SavePresetsOnDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр включает/отключает режим хранения пресетов в памяти PTZ-камеры.
        ///При включении режима клиент сохраняет кэш пресетов в памяти устройства и в будущем может заимствовать пресеты из него.
        ///Данный режим может быть использован в ситуациях, когда требуется более высокая скорость загрузки позиций камеры при соединении с несколькими серверами или же при переносе пресетов между камерами.
        ///Обратите внимание, что включение данного режима может вызвать проблемы в случае, когда PTZ-камера используется совместно несколькими серверами, т.к. каждый из серверов начнет независимо сохранять пресеты в памяти устройства..
        /// </summary>
        internal static string TelemetryUnit_SavePresetsOnDeviceDescription {
            get {
                return ResourceManager.GetString("TelemetryUnit_SavePresetsOnDeviceDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Использовать пресеты в устройстве.
        /// </summary>
        internal static string TelemetryUnit_UseDevicePresets {
            get {
                return ResourceManager.GetString("TelemetryUnit_UseDevicePresets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр включает\отключает кэширование пресетов на сервере.  
        ///Если необходимо, чтобы пресеты управлялись девайсом и не кэшировались в базе сервера, то нужно появить использование локального кэша пресетов «галочкой» напротив «Использовать пресеты в устройстве». Вызовы GetPresets будут транслироваться в устройство.
        ///Также в этом случае, если пресет был удален в девайсе, то его внешнее ID не вернется, и ссылки на потерянные пресеты будут удалены с сервера.
        ///После перевода девайса назад в режим работы с локальными пресетами будет выполнена синхронизация пресетов между сервером и девайсом. (Серверные пресеты будут загружены в девайс)
        ///.
        /// </summary>
        internal static string TelemetryUnit_UseDevicePresetsDescription {
            get {
                return ResourceManager.GetString("TelemetryUnit_UseDevicePresetsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Текстовое событие.
        /// </summary>
        internal static string TextEventDevice_value {
            get {
                return ResourceManager.GetString("TextEventDevice_value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Денежные чеки.
        /// </summary>
        internal static string TextEventSourceUnit_BillsOnly {
            get {
                return LocalizedResources.ResourceManager.GetString("TextEventSourceUnit_BillsOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр включает режим выбора в печать только фискальных чеков..
        /// </summary>
        internal static string TextEventSourceUnit_BillsOnlyDescription {
            get {
                return LocalizedResources.ResourceManager.GetString("TextEventSourceUnit_BillsOnlyDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Цвет.
        /// </summary>
        internal static string TextEventSourceUnit_Color {
            get {
                return ResourceManager.GetString("TextEventSourceUnit_Color", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Цвет фона.
        /// </summary>
        internal static string TextEventSourceUnit_ColorBackground {
            get {
                return ResourceManager.GetString("TextEventSourceUnit_ColorBackground", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Цвет окна для вывода чеков..
        /// </summary>
        internal static string TextEventSourceUnit_ColorBackgroundDescription {
            get {
                return ResourceManager.GetString("TextEventSourceUnit_ColorBackgroundDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Цвет символов для вывода чеков..
        /// </summary>
        internal static string TextEventSourceUnit_ColorDescription {
            get {
                return ResourceManager.GetString("TextEventSourceUnit_ColorDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемый идентификатор.
        /// </summary>
        internal static string TextEventSourceUnit_DisplayId {
            get {
                return ResourceManager.GetString("TextEventSourceUnit_DisplayId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя, отображаемое в интерфейсе системы мониторинга и управления.
        /// </summary>
        internal static string TextEventSourceUnit_DisplayName {
            get {
                return ResourceManager.GetString("TextEventSourceUnit_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Очищать окно по окончании печати.
        /// </summary>
        internal static string TextEventSourceUnit_EraseAfterEnd {
            get {
                return ResourceManager.GetString("TextEventSourceUnit_EraseAfterEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр включает функцию, при которой после завершения долгой печати или вывода текста, превышающего максимально возможные размеры окна для печати, окно с текстом очищается. Если параметр отключить, то по окончании вывода данных будет вновь выведен пользовательский текст..
        /// </summary>
        internal static string TextEventSourceUnit_EraseAfterEndDescription {
            get {
                return ResourceManager.GetString("TextEventSourceUnit_EraseAfterEndDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Шрифт.
        /// </summary>
        internal static string TextEventSourceUnit_Font {
            get {
                return ResourceManager.GetString("TextEventSourceUnit_Font", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Полужирный.
        /// </summary>
        internal static string TextEventSourceUnit_FontBold {
            get {
                return ResourceManager.GetString("TextEventSourceUnit_FontBold", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр определяет начертание шрифта, в котором будут отображены чеки..
        /// </summary>
        internal static string TextEventSourceUnit_FontDescription {
            get {
                return ResourceManager.GetString("TextEventSourceUnit_FontDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Курсив.
        /// </summary>
        internal static string TextEventSourceUnit_FontItalic {
            get {
                return ResourceManager.GetString("TextEventSourceUnit_FontItalic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Период отображения чека.
        /// </summary>
        internal static string TextEventSourceUnit_SampleDuration {
            get {
                return ResourceManager.GetString("TextEventSourceUnit_SampleDuration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Период отображения документа на клиентском АРМ в секундах. Задавать значение этого параметра рекомендуется на несколько секунд больше, чем время, необходимое печати документа..
        /// </summary>
        internal static string TextEventSourceUnit_SampleDurationDescription {
            get {
                return ResourceManager.GetString("TextEventSourceUnit_SampleDurationDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Поправка чека.
        /// </summary>
        internal static string TextEventSourceUnit_SampleOffset {
            get {
                return ResourceManager.GetString("TextEventSourceUnit_SampleOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Время предварительного отображения документа на клиентском АРМ в секундах.
        ///Полная продолжительность отображения чека на клиентском АРМ состоит из параметров  + .
        /// </summary>
        internal static string TextEventSourceUnit_SampleOffsetDescription {
            get {
                return ResourceManager.GetString("TextEventSourceUnit_SampleOffsetDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Последовательные интерфейсы.
        /// </summary>
        internal static string TextEventSourceUnit_SerialPorts {
            get {
                return ResourceManager.GetString("TextEventSourceUnit_SerialPorts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Прием данных условного доступа по последовательному порту. 
        ///Каждый последовательный интерфейс должен быть записан в поле девайса со скоростью 80-e и 81-ые сообщения должны быть закрыты спецификацией ANSI X3 4-1968..
        /// </summary>
        internal static string TextEventSourceUnit_SerialPortsDescription {
            get {
                return ResourceManager.GetString("TextEventSourceUnit_SerialPortsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Номер видеоканала.
        /// </summary>
        internal static string VideoChannelUnit_ChannelId {
            get {
                return ResourceManager.GetString("VideoChannelUnit_ChannelId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Номер аппаратного видеоканала на устройстве..
        /// </summary>
        internal static string VideoChannelUnit_ChannelIdDescription {
            get {
                return ResourceManager.GetString("VideoChannelUnit_ChannelIdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Комментарий.
        /// </summary>
        internal static string VideoChannelUnit_Comment {
            get {
                return ResourceManager.GetString("VideoChannelUnit_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Комментарий к объекту..
        /// </summary>
        internal static string VideoChannelUnit_CommentDescription {
            get {
                return ResourceManager.GetString("VideoChannelUnit_CommentDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемый идентификатор.
        /// </summary>
        internal static string VideoChannelUnit_DisplayId {
            get {
                return ResourceManager.GetString("VideoChannelUnit_DisplayId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Идентификатор, отображаемый в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string VideoChannelUnit_DisplayIdDescription {
            get {
                return ResourceManager.GetString("VideoChannelUnit_DisplayIdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Отображаемое имя.
        /// </summary>
        internal static string VideoChannelUnit_DisplayName {
            get {
                return ResourceManager.GetString("VideoChannelUnit_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Имя, отображаемое в интерфейсе системы мониторинга и управления..
        /// </summary>
        internal static string VideoChannelUnit_DisplayNameDescription {
            get {
                return ResourceManager.GetString("VideoChannelUnit_DisplayNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включен.
        /// </summary>
        internal static string VideoChannelUnit_Enabled {
            get {
                return ResourceManager.GetString("VideoChannelUnit_Enabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Определяет, включен ли видеоканал..
        /// </summary>
        internal static string VideoChannelUnit_EnabledDescription {
            get {
                return ResourceManager.GetString("VideoChannelUnit_EnabledDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Ожидаемая частота кадров.
        /// </summary>
        internal static string VideoChannelUnit_ExpectedFps {
            get {
                return ResourceManager.GetString("VideoChannelUnit_ExpectedFps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Ожидаемая предельная частота кадров видеопотоков..
        /// </summary>
        internal static string VideoChannelUnit_ExpectedFpsDescription {
            get {
                return ResourceManager.GetString("VideoChannelUnit_ExpectedFpsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Частота кадров.
        /// </summary>
        internal static string VideoChannelUnit_Fps {
            get {
                return ResourceManager.GetString("VideoChannelUnit_Fps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Частота кадров видеопотоков..
        /// </summary>
        internal static string VideoChannelUnit_FpsDescription {
            get {
                return ResourceManager.GetString("VideoChannelUnit_FpsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Сырой видеопоток высокого разрешения.
        /// </summary>
        internal static string VideoChannelUnit_HighResAuxRawStreamingName {
            get {
                return LocalizedResources.ResourceManager.GetString("VideoChannelUnit_HighResAuxRawStreamingName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Название видеопотока для Raw HighResAuxVideoStream 
        ///Редоконечное устройство должно поддерживать режим сырого видеопотока (работы без сжатия).
        ///В противном случае поток для камеры будет недоступен.
        ///Данный видеопоток нужен для работы HighResAuxPTZ.
        ///. .
        /// </summary>
        internal static string VideoChannelUnit_HighResAuxRawStreamingNameDescription {
            get {
                return LocalizedResources.ResourceManager.GetString("VideoChannelUnit_HighResAuxRawStreamingNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Сырой видеопоток низкого разрешения.
        /// </summary>
        internal static string VideoChannelUnit_LowResAuxRawStreamingName {
            get {
                return LocalizedResources.ResourceManager.GetString("VideoChannelUnit_LowResAuxRawStreamingName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Название видеопотока для Raw LowResAuxVideoStream  Редоконечное устройство должно поддерживать режим сырого видеопотока (работы без сжатия).
        ///В противном случае поток для камеры будет недоступен.
        ///Данный видеопоток нужен для работы LowResAuxPTZ..
        /// </summary>
        internal static string VideoChannelUnit_LowResAuxRawStreamingNameDescription {
            get {
                return LocalizedResources.ResourceManager.GetString("VideoChannelUnit_LowResAuxRawStreamingNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Видеопоток для записи.
        /// </summary>
        internal static string VideoChannelUnit_RegistrationStreamingName {
            get {
                return ResourceManager.GetString("VideoChannelUnit_RegistrationStreamingName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Название видеопотока для записи.
        ///Настраивается на редоконечном устройстве в зависимости от высокочувствительного режима потока, совместно со схемой потока DVR_FLOW_FILTO или  Axis.  
        ///В системе видеонаблюдения под записью или регистрацией понимается запись событий в архив на DVR..
        /// </summary>
        internal static string VideoChannelUnit_RegistrationStreamingNameDescription {
            get {
                return ResourceManager.GetString("VideoChannelUnit_RegistrationStreamingNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Видеопоток по умолчанию.
        /// </summary>
        internal static string VideoChannelUnit_RepresentationStreamingName {
            get {
                return ResourceManager.GetString("VideoChannelUnit_RepresentationStreamingName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Видеопоток по умолчанию  Минимальное разрешение видеопотока в системе. Он необходим по нескольким причинам..
        /// </summary>
        internal static string VideoChannelUnit_RepresentationStreamingNameDescription {
            get {
                return LocalizedResources.ResourceManager.GetString("VideoChannelUnit_RepresentationStreamingNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Разрешение.
        /// </summary>
        internal static string VideoChannelUnit_Resolution {
            get {
                return ResourceManager.GetString("VideoChannelUnit_Resolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Разрешение видеопотоков..
        /// </summary>
        internal static string VideoChannelUnit_ResolutionDescription {
            get {
                return ResourceManager.GetString("VideoChannelUnit_ResolutionDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Телевизионный стандарт.
        /// </summary>
        internal static string VideoChannelUnit_TvStandard {
            get {
                return ResourceManager.GetString("VideoChannelUnit_TvStandard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Телевизионный стандарт..
        /// </summary>
        internal static string VideoChannelUnit_TvStandardDescription {
            get {
                return ResourceManager.GetString("VideoChannelUnit_TvStandardDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Устройство1.
        /// </summary>
        internal static string VideoDeviceInfoCategory_value {
            get {
                return ResourceManager.GetString("VideoDeviceInfoCategory_value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Устройство3.
        /// </summary>
        internal static string VideoDeviceInfoCategoryWidthEmbedded_value {
            get {
                return ResourceManager.GetString("VideoDeviceInfoCategoryWidthEmbedded_value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включен.
        /// </summary>
        internal static string WebServerUnit_Activated {
            get {
                return ResourceManager.GetString("WebServerUnit_Activated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр определяет, включен ли веб-сервер..
        /// </summary>
        internal static string WebServerUnit_ActivatedDescription {
            get {
                return ResourceManager.GetString("WebServerUnit_ActivatedDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Сертификат.
        /// </summary>
        internal static string WebServerUnit_CertificateFile {
            get {
                return ResourceManager.GetString("WebServerUnit_CertificateFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр определяет путь к сертификату сервера для доступа по протоколу HTTPS.
        ///Вы можете создать свой сертификат или же использовать ключи, которые по умолчанию устанавливаются вместе с сервером: server.crt и server.ca-bundle, расположенные в папке ..
        ///.
        /// </summary>
        internal static string WebServerUnit_CertificateFileDescription {
            get {
                return ResourceManager.GetString("WebServerUnit_CertificateFileDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Поддержка запросов CORS.
        /// </summary>
        internal static string WebServerUnit_EnableCORS {
            get {
                return ResourceManager.GetString("WebServerUnit_EnableCORS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Включает поддержку запросов CORS..
        /// </summary>
        internal static string WebServerUnit_EnableCORSDescription {
            get {
                return ResourceManager.GetString("WebServerUnit_EnableCORSDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Порт.
        /// </summary>
        internal static string WebServerUnit_Port {
            get {
                return ResourceManager.GetString("WebServerUnit_Port", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр определяет порт веб-сервера..
        /// </summary>
        internal static string WebServerUnit_PortDescription {
            get {
                return ResourceManager.GetString("WebServerUnit_PortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Префикс.
        /// </summary>
        internal static string WebServerUnit_Prefix {
            get {
                return ResourceManager.GetString("WebServerUnit_Prefix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр определяет префикс для URL, по которому доступен веб-сервер. Установка префикса (например, video/open724) уменьшит вероятность попадания сервера в сеть. Если требуется, чтобы веб-сервер был доступен без определенного префикса, можно установить значение по умолчанию "/"..
        /// </summary>
        internal static string WebServerUnit_PrefixDescription {
            get {
                return ResourceManager.GetString("WebServerUnit_PrefixDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Закрытый ключ.
        /// </summary>
        internal static string WebServerUnit_PrivateKeyFile {
            get {
                return ResourceManager.GetString("WebServerUnit_PrivateKeyFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр определяет путь к закрытому ключу сервера. Вы можете создать свой ключ или использовать ключ, который по умолчанию устанавливается вместе с сервером: server.ca-bundle, расположенный в папке ..
        ///.
        /// </summary>
        internal static string WebServerUnit_PrivateKeyFileDescription {
            get {
                return ResourceManager.GetString("WebServerUnit_PrivateKeyFileDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на RTSP порт.
        /// </summary>
        internal static string WebServerUnit_RtspPort {
            get {
                return ResourceManager.GetString("WebServerUnit_RtspPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр определяет порт, используемый веб-сервером при работе по протоколу RTSP..
        /// </summary>
        internal static string WebServerUnit_RtspPortDescription {
            get {
                return ResourceManager.GetString("WebServerUnit_RtspPortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на SSL-порт.
        /// </summary>
        internal static string WebServerUnit_SSLPort {
            get {
                return ResourceManager.GetString("WebServerUnit_SSLPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Параметр определяет порт, используемый по умолчанию веб-сервером при работе по протоколу HTTPS..
        /// </summary>
        internal static string WebServerUnit_SSLPortDescription {
            get {
                return ResourceManager.GetString("WebServerUnit_SSLPortDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Длина кэша.
        /// </summary>
        internal static string EmbeddedStorageUnit_CacheDepth {
            get {
                return ResourceManager.GetString("EmbeddedStorageUnit_CacheDepth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Количество событий, хранимых в кэше встроенного сервера хранения данных..
        /// </summary>
        internal static string EmbeddedStorageUnit_CacheDepthDescription {
            get {
                return ResourceManager.GetString("EmbeddedStorageUnit_CacheDepthDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Период обновления кэша.
        /// </summary>
        internal static string EmbeddedStorageUnit_CacheUpdatePeriod {
            get {
                return ResourceManager.GetString("EmbeddedStorageUnit_CacheUpdatePeriod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Поиск локализованной строки, похожей на Частота обновления кэша в миллисекундах..
        /// </summary>
        internal static string EmbeddedStorageUnit_CacheUpdatePeriodDescription {
            get {
                return ResourceManager.GetString("EmbeddedStorageUnit_CacheUpdatePeriodDescription", resourceCulture);
            }
        }
    }
}
