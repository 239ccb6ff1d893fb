using System;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.BusinessLayer.Configuration.SerializableObjects
{
   /// <summary>
   /// Объект, предназначенный для хранения настроек поиска фрагментов в БД.
   /// </summary>
   [Serializable]
   public class FragmentsSearchStorageEntry : SerializableObject
   {
      #region Constants and Fields

      /// <summary>
      /// Наименование записи "Приближение на тревожном объекте"
      /// </summary>
      private const string ENTRY_USE_ZOOM_ON_ALERT_OBJECT = "UseZoomOnAlertObject";

      /// <summary>
      /// Наименование записи "Тип модификатора"
      /// </summary>
      private const string ENTRY_MODIFIER_TYPE = "ModifierType";

      /// <summary>
      /// Returned by GetSerializationVersion. The deserialization constructor passes
      /// VersionCheck.Ignore, so this number is not checked against stored data on reading.
      /// </summary>
      private const int SERIALIZATION_VERSION = 1;
      #endregion

      #region Public Properties

      /// <summary>
      /// Настройки поиска фрагментов
      /// </summary>
      public IFragmentsSearchSettings FragmentsSearchSettings { get; set; }

      #endregion

      #region Costruction 
      /// <summary>
      /// Конструктор
      /// </summary>
      /// <param name="settings"></param>
      public FragmentsSearchStorageEntry(IFragmentsSearchSettings settings)
      {
         FragmentsSearchSettings = settings;
      }

      /// <summary>
      /// Конструктор десериализации
      /// </summary>
      /// <param name="info"></param>
      /// <param name="context"></param>
      public FragmentsSearchStorageEntry(SerializationInfo info, StreamingContext context) :
         base(info, context, VersionCheck.Ignore)
      {
         // The zoom flag is required and reading fails without it. A missing or unreadable
         // modifier type falls back through getModifierType.
         FragmentsSearchSettings = new FragmentsSearchSettings();
         FragmentsSearchSettings.UseZoomOnAlertObject =
            info.GetBoolean( ENTRY_USE_ZOOM_ON_ALERT_OBJECT );
         FragmentsSearchSettings.ModifierType = getModifierType(info);
      }

      protected override int GetSerializationVersion()
      {
         return SERIALIZATION_VERSION;
      }
      /// <summary>
      /// Сериализует данный объект.
      /// </summary>
      /// <param name="info">SerializationInfo.</param>
      /// <param name="context">StreamingContext.</param>
      public override void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         base.GetObjectData(info, context);
         
         // FragmentsSearchSettings must be non-null here. An entry built with null settings throws
         // when serialized.
         info.AddValue( ENTRY_USE_ZOOM_ON_ALERT_OBJECT,  FragmentsSearchSettings.UseZoomOnAlertObject );
         info.AddValue( ENTRY_MODIFIER_TYPE, FragmentsSearchSettings.ModifierType );
      }

      #endregion

      /// <summary>
      /// Возвращает тип модифицированного поиска. <paramref name="info"/>.
      /// </summary>
      /// <param name="info"><see cref="SerializationInfo"/></param>
      /// <returns>Тип модифицированного поиска</returns>
      private ModifierType getModifierType(SerializationInfo info)
      {
         // Kept when the entry is absent or cannot be converted. The exception is only logged at
         // debug level, so loading continues.
         var type = ModifierType.OwnOrSearchTree;
         try
         {
            type = (ModifierType)info.GetValue(ENTRY_MODIFIER_TYPE, typeof(ModifierType));
         }
         catch (Exception ex)
         {
            Log.Debug(ex, "GetModifierType(). An exception occurred" );
         }
         return type;
      }
   }
}
