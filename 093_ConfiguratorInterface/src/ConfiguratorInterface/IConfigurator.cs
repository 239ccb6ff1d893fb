using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;

namespace ConfiguratorInterface
{
    /// <summary>
    /// args carries the new changed state. FallbackConfigurator raises this only when that state
    /// actually flips, not on every edit.
    /// </summary>
    public delegate void ConfigChangedEventHandler(object sender, ConfigChangedEventArgs args);

    /// <summary>
    /// Интерфейс редактора одного модуля 
    /// В ГУИ заполняет вкладку содержимым настроек этого модуля
    /// В периоды переходов необходимо вызывать следующие функции:
    /// после инициализации вызывается LoadConfiguration - загружает конфигурацию в визуальные элементы
    /// перед выполнением команды вызывается ResetConfiguration - сбрасывает 
    /// внесенные изменения
    /// </summary>
    public interface IConfigurator : IDisposable
    {
        ///<summary>Содержимое вкладки</summary>
        Control Control { get; }
        ///<summary>Cтраницы сложной вкладки</summary>
        TabControl.TabPageCollection TabPages { get; }
        ///<summary>Конфигурация корректна</summary>
        bool IsValid { get; }
        ///<summary>Обновить конфигурацию на вкладке</summary>
        void ResetConfiguration();
        ///<summary>Загрузить конфигурацию из потока, сохраненную 
        ///раньше в методе SaveConfiguration</summary>
        void LoadConfiguration(Stream stream);
        ///<summary>Сохранить конфигурацию в поток, чтобы потом 
        ///загрузить ее из LoadConfiguration</summary>
        void SaveConfiguration(Stream stream, out string[] dependencies, out OfferBase[] offers, out Dictionary<string, int> licensedFeatures);
        ///<summary>Событие срабатывает при изменении конфигурации</summary>
        event ConfigChangedEventHandler ConfigChanged;

        /// <summary>
        /// FallbackConfigurator implements both as empty methods, so an editor with nothing to do
        /// here may leave them empty.
        /// </summary>
        void OnStart();
        void OnStop();
    }

}
