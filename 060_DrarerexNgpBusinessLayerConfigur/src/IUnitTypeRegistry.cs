using System.Collections.Generic;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DynamicLocalization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser
{
    /// <summary>
    /// Интерфейс репозитория, позволяющего получить конкретный <see cref="UnitType"/> 
    /// по имени драйвера, либо полному классу устройства, либо имени детектора.
    /// Репозиторий поддерживает регистрацию, которая используется классом <see cref="DeviceInfoParser"/>.
    /// </summary>
    public interface IDeviceInfoRepository
    {
        /// <summary>
        /// Регистрирует объект класса устройства в репозитории,
        /// после вызова данного метода объект класса устройства начинает 
        /// возвращаться из репозитория.
        /// </summary>
        /// <param name="device">Объект класса устройства</param>
        void Register(DeviceType device);

        /// <summary>
        /// Регистрирует объект класса детектора в репозитории,
        /// после вызова данного метода объект класса детектора начинает 
        /// возвращаться из репозитория.
        /// </summary>
        /// <param name="detector">Объект класса детектора</param>
        void Register(DetectorType detector);
    }

    /// <summary>
    /// Интерфейс, позволяющий получить класс устрйоства <see cref="UnitType"/> 
    /// по имени драйвера, либо полному классу устройства, либо имени детектора.
    /// </summary>
    public interface IUnitTypeRegistry
    {
        /// <summary>
        /// Получает <see cref="DeviceType"/> по имени драйвера и версии,
        /// либо по полному классу устройства.
        /// 
        /// После начальной загрузки модели по данному методу находится
        /// устройство, совпадающее по имени драйвера и найденной версии.
        /// Если же такого устройства нет - выбирается устройство из 
        /// DriverManager.
        /// 
        /// Метод может вернуть <see langword="null"/>, если 
        /// объект не начал загружаться.
        /// </summary>
        /// <param name="driverName">Имя драйвера устройства</param>
        /// <param name="ver">Версия устройства</param>
        /// <param name="model">Полный путь модели</param>
        /// <returns><see cref="DeviceType"/> для устройства либо <see langword="null"/>.</returns>
        /// <example>
        /// var device = Registry.GetDeviceType("Dummy Camera", new Version("4.0.9"), "Dummy/Camera");
        ///
        /// Вызов метода class MyClass().MyMethod(...) будет означать, что объект класса устройства
        /// с именем драйвера "Dummy Camera" и версии "4.0.9" будет создан из документа Dummy_Camera_4.0.9/device.xml
        /// 
        /// var device2 = Registry.GetDeviceType("Dummy Camera", new Version("4.1.12"), "Dummy/Camera");
        /// Вызов метода class MyClass().MyMethod(...) вернет из Registry объект, созданный ранее, 
        /// т.к. метод возвращает объект класса устройства с точным совпадением по полному пути и имени драйвера устройства
        /// либо из Registry, либо создается новый испольуя документ Dummy_Camera_4.1.12/device.xml
        /// 
        /// var device3 = Registry.GetDeviceType("Dummy-Sony", new Version("4.1.12"), "Dummy/Camera");
        /// Вызов метода class MyClass().MyMethod(...) вернет из Registry объект, созданный ранее, 
        /// т.к. метод возвращает объект класса устройства с точным совпадением по полному пути
        /// либо из Registry, либо создается новый испольуя документ Dummy_Camera_4.1.12/device.xml
        /// 
        /// var device4 = Registry.GetDeviceType("Sony", new Version("4.1.12"), "Sony");
        /// Вызов метода class MyClass().MyMethod(...) вернет из Registry объект, созданный ранее, 
        /// т.к. метод возвращает объект класса устройства с точным совпадением по полному пути
        /// либо из Registry, либо создается новый испольуя документ DriverManager.xml
        /// </example>
        DeviceType GetDeviceType(string driverName, System.Version ver, string model);

        /// <summary>
        /// Получает <see cref="DetectorType"/> по имени драйвера, имени детектора и версии драйвера.
        ///
        /// После начальной загрузки модели по данному методу находится
        /// детектор, совпадающий по имени драйвера и найденной версии.
        /// Если же такого устройства нет - выбирается детектор из 
        /// DetectorManager.
        /// 
        /// Метод может вернуть <see langword="null"/>, если 
        /// объект не начал загружаться.
        /// </summary>
        /// <param name="driverName">Имя драйвера детектора</param>
        /// <param name="ver">Версия устройства</param>
        /// <param name="name">Полный путь модели</param>
        /// <returns><see cref="DetectorType"/> для детектора либо <see langword="null"/>.</returns>
        /// <example>
        /// var detector = Registry.GetDetectorType("Dummy Detector", new Version("3.0.9"), "Dummy Detector");
        ///
        /// Вызов метода class MyClass().MyMethod(...) будет означать, что объект класса детектора
        /// с именем драйвера "Dummy Detector" и версии "3.0.9" будет создан из документа Dummy_Detector_3.0.9/detector.xml
        /// 
        /// var detector2 = Registry.GetDetectorType("Dummy Detector", new Version("4.1.12"), "Dummy Detector");
        /// Вызов метода class MyClass().MyMethod(...) вернет из Registry объект, созданный ранее, 
        /// т.к. метод возвращает объект класса детектора с точным совпадением по полному пути и имени драйвера детектора
        /// либо из Registry, либо создается новый испольуя документ Dummy_Detector_4.1.12/detector.xml
        /// 
        /// var detector3 = Registry.GetDetectorType("Dummy_Detector_For_Sony", new Version("4.1.12"), "Dummy Detector");
        /// Вызов метода class MyClass().MyMethod(...) вернет из Registry объект, созданный ранее, 
        /// т.к. метод возвращает объект класса детектора с точным совпадением по полному пути
        /// либо из Registry, либо создается новый испольуя документ Dummy_Detector_4.1.12/detector.xml
        /// </example>
        DetectorType GetDetectorType(string driverName, System.Version ver, string name);

        /// <summary>
        /// Все <see cref="DetectorType"/>, зарегистрированные в данном репозитории.
        /// </summary>
        IEnumerable<DetectorType> DetectorTypes { get; }

        /// <summary>
        /// Все <see cref="DeviceType"/>, зарегистрированные в данном репозитории.
        /// </summary>
        IEnumerable<DeviceType> DeviceTypes { get; }
    }
}
