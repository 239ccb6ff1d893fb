/*
 * Persists window arrangements as one Base64 string in the configuration storage and reads them
 * back. Saving collects each form controller's arrangement, serializes the list with
 * SerializeHelper, Base64-encodes the bytes and saves the storage. Loading reverses these steps
 * and returns an empty list whenever anything fails. The save work is handed to
 * CallHelper.AsyncInvoke with the default task scheduler and a token that cannot be cancelled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.SystemMonitor;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;

namespace DRAREREX.Application.Common
{
    public class FormArrangementStorage
    {
        #region public methods

        /// <summary>
        /// Loads form arrangements from persistent storage.
        /// </summary>
        /// <returns>returns list of form arrangements or empty list</returns>
        public static IList<IFormArrangement> LoadFormArrangements()
        {
            // Exceptions here are logged and end in the empty-list fallback instead of
            // propagating.
            try
            {
                // A null stored value throws on the length check in
                // tryDeserializeObjectFromString, outside its own try, so it is caught by this
                // method's handler.
                if (tryDeserializeObjectFromString(ServiceLocator.GetInstance<IConfigurationStorage>().FormArangements, out IList<IFormArrangement> obj))
                {
                    return obj;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Exception occurred while trying to load form arrangements.");
            }

            // A new list is returned on each failure, so callers may modify it.
            return new List<IFormArrangement>();
        }

        /// <summary>
        /// Saves form controller arrangments to persistent storage. Runs aynchronous with non cancellable token;
        /// </summary>
        /// <param name="formControllers">collection of form controllers which arrangements should be saved</param>
        public static void SaveFormArrangements(IEnumerable<System.Video.Contracts.Controllers.Monitor.IBaseFormController> formControllers)
        {
            CallHelper.AsyncInvoke(saveAsync, CancellationToken.None, TaskScheduler.Default);
            
            // The arrangements are gathered inside this local function, so the controllers are
            // read only when it runs, not when SaveFormArrangements is called.
            void saveAsync()
            {
                SaveFormArrangementsToConfiguration(getFormArrangements(formControllers));
            }
        }

        private static IEnumerable<IFormArrangement> getFormArrangements(IEnumerable<System.Video.Contracts.Controllers.Monitor.IBaseFormController> controllers)
        {
            // ToList makes every GetFormArrangement call happen now, so serialization works on a
            // fixed snapshot.
            return controllers.Select(formController => formController.GetFormArrangement())
                              .ToList();
        }

        #endregion

        #region private methods

        /// <summary>
        /// Serializes form arrangement collection ant stores it to persistence storage. Uses base64 encoding to store form arrangements as a string
        /// </summary>
        /// <param name="formArrangements">collection of form arrangements to be saved</param>
        public static void SaveFormArrangementsToConfiguration(IEnumerable<IFormArrangement> formArrangements)
        {
            try
            {
                var storage = ServiceLocator.GetInstance<IConfigurationStorage>();
                // The whole collection replaces the previous stored value; Save then writes the
                // storage.
                storage.FormArangements = serializeObjectToString(formArrangements);
                storage.Save();
            }
            catch(Exception ex)
            {
                Log.Error(ex, "Exception occurred while trying to save form arrangements.");
            }
        }

        private static string serializeObjectToString<T>(T serializedObject)
        {
            using (var stream = SerializeHelper.SerializeObject(serializedObject))
            {
                // Base64 keeps the binary serializer output storable as text; for example, the
                // bytes 0x01 0x02 become AQI=.
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        private static bool tryDeserializeObjectFromString<T>(string base64String, out T objectToDeserialize)
        {
            objectToDeserialize = default(T);

            // An empty string means nothing has been stored yet, so the method returns false
            // without logging.
            if (base64String.Length <= 0)
            {
                return false;
            }

            try
            {
                // Invalid Base64 throws FormatException here; it is logged below and reported as
                // false.
                using (var stream = new MemoryStream(Convert.FromBase64String(base64String)))
                {
                    objectToDeserialize = SerializeHelper.DeserializeObject<T>(stream);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error occurred while trying to deserialize form arrangement.");
            }

            return false;
        }

        #endregion

        #region private static fields

        /// <summary>
        /// The logger is static so that the static methods can use it.
        /// </summary>
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<FormArrangementStorage>();

        #endregion
    }
}
