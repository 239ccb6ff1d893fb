using System.Data.EntityClient;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Xml.Serialization;
namespace DRAREREX.Intellect.Analytics.DataSource
{
    #region Контексты
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public partial class EFOccupancyContainer : ObjectContext
    {
        #region Конструкторы
    
        /// <summary>
        /// Initializes a new EFOccupancyContainer object using the connection string found in the 'EFOccupancyContainer' section of the application configuration file.
        /// </summary>
        public EFOccupancyContainer() : base("name=EFOccupancyContainer", "EFOccupancyContainer")
        {
            OnContextCreated();
        }
    
        /// <summary>
        /// Initialize a new EFOccupancyContainer object.
        /// </summary>
        public EFOccupancyContainer(string connectionString) : base(connectionString, "EFOccupancyContainer")
        {
            OnContextCreated();
        }
    
        /// <summary>
        /// Initialize a new EFOccupancyContainer object.
        /// </summary>
        public EFOccupancyContainer(EntityConnection connection) : base(connection, "EFOccupancyContainer")
        {
            OnContextCreated();
        }

        #endregion

        #region Partial Методы
    
        partial void OnContextCreated();

        #endregion
    
        #region ObjectSet Свойства
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<PROTOCOL> PROTOCOLS
        {
            get
            {
                if ((_PROTOCOLS == null))
                {
                    _PROTOCOLS = base.CreateObjectSet<PROTOCOL>("PROTOCOLS");
                }
                return _PROTOCOLS;
            }
        }
        private ObjectSet<PROTOCOL> _PROTOCOLS;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND> V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND
        {
            get
            {
                if ((_V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND == null))
                {
                    _V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND = base.CreateObjectSet<V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND>("V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND");
                }
                return _V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND;
            }
        }
        private ObjectSet<V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND> _V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<V_PROTOCOL_CAM_PERSON_NOT_FOUND> V_PROTOCOL_CAM_PERSON_NOT_FOUND
        {
            get
            {
                if ((_V_PROTOCOL_CAM_PERSON_NOT_FOUND == null))
                {
                    _V_PROTOCOL_CAM_PERSON_NOT_FOUND = base.CreateObjectSet<V_PROTOCOL_CAM_PERSON_NOT_FOUND>("V_PROTOCOL_CAM_PERSON_NOT_FOUND");
                }
                return _V_PROTOCOL_CAM_PERSON_NOT_FOUND;
            }
        }
        private ObjectSet<V_PROTOCOL_CAM_PERSON_NOT_FOUND> _V_PROTOCOL_CAM_PERSON_NOT_FOUND;

        #endregion
        #region AddTo методы
    
        /// <summary>
        /// Deprecated Method for adding a new object to the PROTOCOLS EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToPROTOCOLS(PROTOCOL pROTOCOL)
        {
            base.AddObject("PROTOCOLS", pROTOCOL);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToV_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND(V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND v_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND)
        {
            base.AddObject("V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND", v_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the V_PROTOCOL_CAM_PERSON_NOT_FOUND EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToV_PROTOCOL_CAM_PERSON_NOT_FOUND(V_PROTOCOL_CAM_PERSON_NOT_FOUND v_PROTOCOL_CAM_PERSON_NOT_FOUND)
        {
            base.AddObject("V_PROTOCOL_CAM_PERSON_NOT_FOUND", v_PROTOCOL_CAM_PERSON_NOT_FOUND);
        }

        #endregion
    }
    

    #endregion
    
}
