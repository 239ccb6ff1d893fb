/*
 * Extension methods that read and store UI options on a configuration storage. GetUIOptions
 * decodes the Base64 JSON text only while the cached UIOptions is null. It falls back to fresh
 * defaults when the text is empty or cannot be read, and caches the result on the storage.
 * SaveUIOptions replaces the cache, re-encodes the options into the text and saves the storage.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Configuration.SerializableObjects;
using DRAREREX.Framework.Utility;
using System;
using DRAREREX.Framework.UI.Utility;
using System.IO;

namespace DRAREREX.BusinessLayer.Configuration
{
  public static class ConfigurationStorageExtensions
  {
    public static IUIOptions GetUIOptions(this IConfigurationStorage storage)
    {
      if (storage.UIOptions == null)
      {
        if (!string.IsNullOrEmpty(storage.SerializedUIOptions))
        {
          try
          {
            using (var source = new MemoryStream(Convert.FromBase64String(storage.SerializedUIOptions)))
              storage.UIOptions = SerializeHelper.DeserializeObject<IUIOptions>(source, SerializationFormat.Json);
          }
          catch (Exception e)
          {
            Framework.BaseUtils.Logging.Log.Warn(e, "Can't deserialize UIOptions. Use default options");
          }
        }
        storage.UIOptions = storage.UIOptions ?? new UIOptions();
      }

      return storage.UIOptions as IUIOptions;
    }

    public static void SaveUIOptions(this IConfigurationStorage storage, IUIOptions uiOptions)
    {
      storage.UIOptions = uiOptions;
      // GetBuffer returns the stream's whole backing array, which can be longer than the data, so
      // only the first Length bytes are encoded.
      using (var stream = SerializeHelper.SerializeObject(uiOptions, SerializationFormat.Json))
        storage.SerializedUIOptions = Convert.ToBase64String(stream.GetBuffer(), 0, (int)stream.Length);

      storage.Save();
    }
  }
}
