/*
 * Saves a configuration object to a file as indented JSON and loads it back from the same path
 * given at construction. Both directions share one static settings object, so enum values are
 * written and read by name. Json.NET's ISerializable handling lets each wrapper's GetObjectData
 * and serialization constructor define the JSON layout.
 */
using Newtonsoft.Json;
using garvito.ngp.Common.Backup;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using garvito.ngp.Common.Logging;

namespace GuiClient.Backup
{
    public class ConfigToJSONSerializer : IConfigSerializer
    {
        readonly string _filePath;
        public ConfigToJSONSerializer(string filePath)
        {
            _filePath = filePath;
        }

        private static readonly JsonSerializerSettings JSON_SETTINGS = getOptions();

        private static JsonSerializerSettings getOptions()
        {
            var options = new JsonSerializerSettings { Formatting = Formatting.Indented };
            // StringEnumConverter writes enums by name rather than number, and CamelCaseText =
            // false keeps each name exactly as declared.
            options.Converters.Add(new Newtonsoft.Json.Converters.StringEnumConverter { CamelCaseText = false });
            return options;
        }

        public void Serialize(ISerializable config)
        {
            Log.Debug("Start serialize configuration to JSON format");
            string json = JsonConvert.SerializeObject(config, JSON_SETTINGS);

            byte[] buffer = Encoding.UTF8.GetBytes(json);
            // File.Create replaces any existing file at the path, so a new backup overwrites the
            // old one rather than appending to it.
            using (var sw = File.Create(_filePath))
            {
                sw.Write(buffer, 0, buffer.Length);
            }
            Log.Debug("Serialization to JSON finished successfull");
        }

        public T Deserialize<T>() where T : ISerializable
        {
            Log.Debug("Start serialize from JSON format");
            string json;
            using (var sr = new StreamReader(File.OpenRead(_filePath), Encoding.UTF8))
            {
                json = sr.ReadToEnd();
            }
            
            var result = JsonConvert.DeserializeObject<T>(json, JSON_SETTINGS);
            Log.Debug("Deserialize from JSON finished successfull");
            return result;
        }
    }
}
