using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Google.Protobuf;
using Newtonsoft.Json.Linq;
using Norvivio.Bl.Maps;

namespace DRAREREX.BusinessLayer.Model.Map
{
    /// <summary>
    /// Reads the map providers this client supports (offered when a provider is added to the server's
    /// configuration) from MapProviders.json beside the program: a JSON array of map provider messages, e.g.
    /// [{"id": "...", "name": "...", "mapTypes": {"ROADMAP": {"name": "Roads", "enabled": true}}}].
    /// No file means no supported providers; a malformed one throws.
    /// </summary>
    public static class MapProvidersConfigurationParser
    {
        public const string FILE_NAME = "MapProviders.json";

        public static IReadOnlyList<MapProvider> Parse()
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FILE_NAME);
            if (!File.Exists(path))
                return Array.Empty<MapProvider>();

            return JArray.Parse(File.ReadAllText(path))
                .Select(item => JsonParser.Default.Parse<MapProvider>(item.ToString()))
                .ToList();
        }
    }
}
