using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using omg.org.CosTrading;
using ConfiguratorInterface;
using System.Xml.Serialization;
using garvito.ngp.Common.Config;

namespace ConfiguratorInterface
{
    /// <summary>
    /// Базовый класс для конфигураторов.
    /// </summary>
    /// <typeparam name="T">Тип конфигурации.</typeparam>
    public abstract class BasicConfigurator<T> : UserControl, IConfigurator where T : class, new()
    {
        /// <summary>
        /// May be null when a derived class uses a parameterless constructor; every helper below
        /// then throws NullReferenceException.
        /// </summary>
        private IManager manager;
        
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="manager">Интерфейс обратной связи.</param>
        protected BasicConfigurator(IManager manager)
        {
            this.manager = manager;
        }

        /// <summary>
        /// Загружает конфигурацию.
        /// </summary>
        /// <param name="stream">Поток с конфигурацией.</param>
        protected abstract T DeserializeConfig(Stream stream);

        /// <summary>
        /// Сохраняет конфигурацию.
        /// </summary>
        /// <param name="stream">Поток для хранения.</param>
        protected abstract void SerializeConfig(T configuration, Stream stream);

        /// <summary>
        /// Переносит конфигурацию в окно.
        /// </summary>
        protected abstract void ConfigToWindow(T configuration);

        /// <summary>
        /// Переносит конфигурацию из окна.
        /// </summary>
        protected abstract T WindowToConfig(IList<string> dependencies, IList<OfferBase> offers, Dictionary<string, int> licensedFeatures);

        /// <summary>
        /// Корневой контейнер службы управления.
        /// </summary>
        protected garvito.ngp.Application.IContainer RootContainer
        {
            get { return manager.RootContainer;  }
        }
 
        /// <summary>
        /// Получание ссылки на службу.
        /// </summary>
        /// <param name="uid">Уникальный идентификатор.</param>
        /// <returns>Ссылка на объект.</returns>
        protected MarshalByRefObject ResolveObject(string uid)
        {
            return manager.ResolveObject(uid);
        }
        
        /// <summary>
        /// Получание атрибутов оффера.
        /// </summary>
        /// <typeparam name="TOff">Тип оффера.</typeparam>
        /// <param name="uid">Уникальный идентификатор.</param>
        /// <returns></returns>
        protected TOff GetOffer<TOff>(string uid)
            where TOff : OfferBase, new()
        { 
            // The cast throws InvalidCastException if the manager does not also implement
            // IClientHelper.
            return ((IClientHelper)manager).GetOffer<TOff>(uid);
        }

        /// <summary>
        /// Возвращает имя хоста.
        /// </summary>
        protected string HostName
        {
            get { return manager.HostName; }
        }

        /// <summary>
        /// Возвращает список объектов, включая объекты, доступные через агентов.
        /// </summary>
        /// <param name="type">Тип объекта.</param>
        /// <param name="condition">Фильтр.</param>
        /// <returns>Массив ссылок.</returns>
        protected IObjectInfo[] FindObjects(string type, string condition)
        {
            return manager.FindObjects(type, condition);
        }
        
        /// <summary>
        /// Возвращает список объектов IObject, включая объекты, доступные через агентов.
        /// </summary>
        /// <param name="type">Тип объекта.</param>
        /// <param name="condition">Фильтр.</param>
        /// <returns>Массив ссылок.</returns>
        protected Offer[] FindOffers(string type, string condition)
        {
            return manager.FindOffers(type, condition);
        }

        /// <summary>
        /// Возвращает отображенное имя для уникального идентификатора объекта.
        /// </summary>
        /// <param name="uid">Уникальный идентификатор.</param>
        /// <param name="includeOwner">Признак добавления имени агента для удаленных объектов</param>
        /// <returns>Видимое имя объекта.</returns>
        protected string GetFriendlyName(string uid, bool includeOwner)
        {
            return manager.GetFriendlyName(uid, includeOwner);
        }

        #region IConfigurator Members

        Control IConfigurator.Control
        {
            get { return this; }
        }

        TabControl.TabPageCollection IConfigurator.TabPages
        {
            get
            {
                // Returns the pages of the first TabControl among the direct children only; nested
                // tab controls are not searched.
                foreach (Control x in this.Controls)
                {
                    TabControl tab = x as TabControl;
                    if (tab != null)
                    {
                        return tab.TabPages;
                    }
                }
                
                // Null when no TabControl was added, so AddPage would then fail.
                return null;
            }
        }

        bool IConfigurator.IsValid
        {
            get { return OnCheckValid(); }
        }

        void IConfigurator.ResetConfiguration()
        {
            // A reset shows a freshly constructed T, so the new() constraint supplies the
            // defaults.
            ConfigToWindow(new T());
        }

        void IConfigurator.LoadConfiguration(Stream stream)
        {
            ConfigToWindow(DeserializeConfig(stream));
        }

        void IConfigurator.SaveConfiguration(Stream stream, out string[] dependencies, out OfferBase[] offers, out Dictionary<string, int> licensedFeatures)
        {
            // The lists start empty for each save; WindowToConfig fills them and the caller
            // receives them as arrays.
            List<string> dep = new List<string>();
			List<OfferBase> off = new List<OfferBase>();
			licensedFeatures = new Dictionary<string, int>();

            // Collection runs before serialization, so a failure in WindowToConfig leaves the
            // stream untouched.
            T cfg = WindowToConfig(dep, off, licensedFeatures);
            SerializeConfig(cfg, stream);
            // The out arrays are assigned only after SerializeConfig returns; if it throws, the
            // caller gets no dependencies or offers.
            dependencies = dep.ToArray();
            offers = off.ToArray();
        }

        private ConfigChangedEventHandler configChangedHandlers;
        /// <summary>
        /// Both this private event and the explicit interface event share one delegate field, so
        /// subscribers via either path are raised together.
        /// </summary>
        private event ConfigChangedEventHandler configChanged
        {
            add
            {
                configChangedHandlers += value;
            }
            remove
            {
                configChangedHandlers -= value;
            }
        }
        event ConfigChangedEventHandler IConfigurator.ConfigChanged
        {
            add 
            {
                configChangedHandlers += value;
            }
            remove
            {
                configChangedHandlers -= value;
            }
        }

        #endregion

        /// <summary>
        /// Вызывается при запуске конфигуратора.
        /// </summary>
        public virtual void OnStart()
        {
        }

        /// <summary>
        /// Вызывается при закрытии конфигуратора.
        /// </summary>
        public virtual void OnStop() 
        {
        }

        /// <summary>
        /// Вызывается при завершении редактирования для проверки введенных данных
        /// </summary>
        /// <returns>true - закрыть конфигуратор; false - запретить операцию</returns>
        protected virtual bool OnCheckValid()
        {
            return true;
        }

        /// <summary>
        /// Передает сообщение об изменении конфигурации.
        /// </summary>
        /// <param name="isChanged">Признак того, является ли конфигурация справедливой.</param>
        protected void RaiseConfigChanged(bool isChanged)
        {
            // Invoked only when at least one handler is subscribed; handlers run synchronously on
            // the caller's thread.
            if (configChangedHandlers != null)
            {
                configChangedHandlers(this, new ConfigChangedEventArgs(isChanged));
            }
        }
    }

    /// <summary>
    /// Базовый класс для конфигураторов сервисов, использующих XML-файлы конфигурации.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class BasicXmlConfigurator<T> : BasicConfigurator<T> 
        where T : class, new()
    {
        /// <summary>
        /// One serializer per closed generic type T, built once and shared by all instances of that
        /// configurator type.
        /// </summary>
        static XmlSerializer ser = new XmlSerializer(typeof(T));
        
        /// <summary>
        /// Конструктор.
        /// </summary>
		protected BasicXmlConfigurator()
			: this(null)
		{
		}

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="manager">Интерфейс обратной связи.</param>
		protected BasicXmlConfigurator(IManager manager) 
			: base(manager)
		{
		}

        /// <summary>
        /// Сохраняет конфигурацию.
        /// </summary>
        /// <param name="configuration">Конфигурация.</param>
        /// <param name="stream">Поток для сохранения.</param>
        protected override void SerializeConfig(T configuration, Stream stream)
        {
            // Writes at the stream's current position and does not close the stream.
            ser.Serialize(stream, configuration);
        }

        /// <summary>
        /// Загружает конфигурацию.
        /// </summary>
        /// <param name="stream">Поток.</param>
        override protected T DeserializeConfig(Stream stream)
        {
            // Throws InvalidOperationException when the stream does not hold XML for T.
            return (T)ser.Deserialize(stream);
        }
    }

    /// <summary>
    /// Базовый класс для конфигураторов сервисов, использующих Boost-сериализацию.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class BasicBSConfigurator<T> : BasicConfigurator<T>
        where T : BoostConfig, new()
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        protected BasicBSConfigurator()
            : this(null)
        {
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="manager">Интерфейс обратной связи.</param>
        protected BasicBSConfigurator(IManager manager)
            : base(manager)
        {
        }

        /// <summary>
        /// Сохраняет конфигурацию.
        /// </summary>
        /// <param name="configuration">Конфигурация.</param>
        /// <param name="stream">Поток для сохранения.</param>
        protected override void SerializeConfig(T configuration, Stream stream)
        {
            // The configuration writes itself, so the format is whatever BoostConfig defines.
            configuration.Serialize(stream);
        }

        /// <summary>
        /// Загружает конфигурацию.
        /// </summary>
        /// <param name="stream">Поток.</param>
        override protected T DeserializeConfig(Stream stream)
        {
            // Static generic factory; the type argument decides the concrete configuration class.
            return BoostConfig.Deserialize<T>(stream);
        }
    }

	/// <summary>
	/// Конфигуратор, использующий PropertyGrid.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class SimpleConfigurator<T> : BasicXmlConfigurator<T>
		where T : class, new()
	{
		PropertyGrid grid;

        /// <summary>
        /// Конструктор.
        /// </summary>
		public SimpleConfigurator()
			: this(null)
		{
		}

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="manager">Интерфейс обратной связи.</param>
		public SimpleConfigurator(IManager manager)
			: base(manager)
		{
			// creating wizard logic
			TabControl wizard = new TabControl();
			// Added directly to this control so that IConfigurator.TabPages finds it and AddPage
			// appends to it.
			Controls.Add(wizard);
			wizard.Dock = DockStyle.Fill;
			// tab page for settings
			TabPage page = new TabPage("Settings");
			wizard.TabPages.Add(page);
			// property grid
			grid = new PropertyGrid();
			page.Controls.Add(grid);
			grid.Dock = DockStyle.Fill;
			// Any edit in the grid reports a change with isChanged set to true.
			grid.PropertyValueChanged += new PropertyValueChangedEventHandler(grid_PropertyValueChanged);
		}

        private void grid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            RaiseConfigChanged(true);
        }

        /// <summary>
        /// Перенос конфигурации в окно.
        /// </summary>
        /// <param name="configuration">Конфигурация.</param>
        protected override void ConfigToWindow(T configuration)
        {
            // The grid edits this object in place; no copy is made.
            grid.SelectedObject = configuration;
        }

        /// <summary>
        /// Перенос конфигурации из окна. 
        /// </summary>
        /// <param name="dependencies"></param>
        /// <param name="offers"></param>
        /// <param name="licensedFeatures"></param>
        /// <returns>Конфигурация.</returns>
        protected override T WindowToConfig(IList<string> dependencies, IList<OfferBase> offers, Dictionary<string, int> licensedFeatures)
        {
            // Returns the same instance passed to ConfigToWindow, with the grid's edits applied.
            T result = (T)grid.SelectedObject;
            ProcessConfiguration(result, dependencies, offers);
            return result;
        }

        /// <summary>
        /// Выполняет дополнительную обработку конфигурации.
        /// </summary>
        /// <param name="configuration">Обрабатываемая конфигурация.</param>
        /// <param name="dependencies"></param>
        /// <param name="offers"></param>
        protected virtual void ProcessConfiguration(T configuration, IList<string> dependencies, IList<OfferBase> offers)
        {
        }

        /// <summary>
        /// Добавляет закладку в элемент управления.
        /// </summary>
        /// <param name="text">Текст заголовка закладки.</param>
        /// <returns>Объект вновь созданной закладки.</returns>
        protected TabPage AddPage(string text)
        {
            // TabPages is an explicit interface member, so it is reached through an IConfigurator
            // reference.
            IConfigurator conf = this;
            TabPage page = new TabPage(text);
            conf.TabPages.Add(page);
            return page;
        }
    }
}
