/*
 * Serializable face, identified by Uid, whose metadata items are stored grouped by exact runtime
 * type. The Metadata property flattens the groups on read and rebuilds them on every write.
 * GetMetadata and GetMetadataArray each look up one group by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Drarerex.FaceService.Contract
{
   [DataContract]
   public class Face
   {
       /// <summary>
       /// Keys are exact runtime types, so asking for a base type such as Metadata finds no
       /// subclass items; an absent type yields null or an empty array.
       /// </summary>
       private Dictionary<Type, Metadata[]> _metadata = new Dictionary<Type, Metadata[]>();
       [DataMember]
       public Guid Uid { get; set; }

       [DataMember]
       public Metadata[] Metadata
       {
           get
           {
               return _metadata.SelectMany(g => g.Value, (g, m) => m).ToArray();
           }
           set
           {
               if (value == null)
               {
                   _metadata = new Dictionary<Type, Metadata[]>();
                   return;
               }

               _metadata = value
                   .GroupBy(m => m.GetType())
                   .Select(g => new { Type = g.Key, Data = g.ToArray() })
                   .ToDictionary(m => m.Type, m => m.Data);
           }
       }

       public T GetMetadata<T>() where T : Metadata
       {
           Metadata[] data;
           if (_metadata.TryGetValue(typeof (T), out data))
               return data[0] as T;
           return null;
       }

       public T[] GetMetadataArray<T>() where T: Metadata
       {
           Metadata[] data;
           return _metadata.TryGetValue(typeof(T), out data) ? data.Cast<T>().ToArray() : new T[0];
       }
   }
}
