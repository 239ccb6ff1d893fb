/*
 * Maps camera names to the collections of archive names selected for them, and serializes that map
 * as an array of key/value pairs. Deserialization is split in two. The constructor only keeps the
 * SerializationInfo, and OnDeserialization, which runs once the whole object graph is built, fills
 * the dictionary from it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.Configuration.SerializableObjects
{
   /// <summary>
   /// Коллекция выбранных архивов для нескольких камер
   /// </summary>
   [Serializable]
   public class SelectedArchivesCollection : ISelectedArchivesCollection, IDeserializationCallback, ISerializable
   {
      #region Constants and Fields

      private const string ENTRY_SELECTED_ARCHIVES = "SelectedArchives";
      private readonly IDictionary<string, ICollection<string>> _collection;

      private SerializationInfo _serializationInfo;

      #endregion

      #region Constructor

      public SelectedArchivesCollection()
      {
         _collection = new Dictionary<string, ICollection<string>>();
      }

      /// <summary>
      /// Reading is deferred here because objects nested in the stored array may not yet be fully
      /// deserialized when this constructor runs.
      /// </summary>
      public SelectedArchivesCollection( SerializationInfo info, StreamingContext context ) : this()
      {
         _serializationInfo = info;
      }

      #endregion

      #region ISerializable, IDeserializationCallback implementation

      public void GetObjectData( SerializationInfo info, StreamingContext context )
      {
         // The dictionary is not stored directly. Its pairs are copied into an array sized to
         // Count, and the array's own type is passed so it reads back as that same array type.
         var entries =  new KeyValuePair< string, ICollection< string > >[ _collection.Count ];
         _collection.CopyTo( entries, 0 );
         info.AddValue( ENTRY_SELECTED_ARCHIVES, entries, entries.GetType() );
      }

      //Вызывается после завершения десериализации
      public void OnDeserialization( object sender )
      {
         if ( _serializationInfo == null )
            return;

         var collection = 
             _serializationInfo.TryGetValue( ENTRY_SELECTED_ARCHIVES, Array.Empty< KeyValuePair< string, ICollection< string > > >() );

         // The dictionary is cleared and then refilled. A duplicate camera name in the stored
         // array would make Add throw ArgumentException.
         _collection.Clear();

         foreach ( var pair in collection )
         {
            _collection.Add( pair );
         }

         // Clearing the info releases it and makes any later call return at the null check.
         _serializationInfo = null;
      }

      #endregion

      #region ISelectedArchivesCollection implementation

      public bool TryGetValue( string cameraName, out ICollection< string > selectedArchives )
      {
         return _collection.TryGetValue( cameraName, out selectedArchives );
      }

      public ICollection< string > this[ string cameraName ]
      {
         // Throws KeyNotFoundException for an unknown camera, unlike TryGetValue. The setter adds
         // a new entry or replaces an existing one.
         get => _collection[cameraName];
         set => _collection[cameraName] = value;
      }
      
      #endregion
   }
}
