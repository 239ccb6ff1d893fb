/*
 * Describes cameras under their server and lets a camera list be copied with text in every
 * connection string replaced.
 */
using DRAREREX.Reporting.Plugin;
using System.Linq;

namespace DRAREREX.Reporting.FacePlugin.Models.Api
{
    public class Camera : IChildNamedObject
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string ConnectionString { get; set; }
        public Server Server { get; set; }
        /// <summary>
        /// Exposes Server as the generic parent; assigning a parent that is not a Server stores
        /// null.
        /// </summary>
        INamedObject IChildNamedObject.Parent
        {
            get { return Server; }
            set { Server = value as Server; }
        }
    }

    public class CamerasList
    {
        public Camera[] Cameras { get; set; }

        /// <summary>
        /// Returns the same list unchanged when either string is null or empty. Otherwise it builds
        /// new Camera objects with every occurrence of ipFrom in ConnectionString replaced by ipTo,
        /// sharing the original Server references.
        /// </summary>
        public static CamerasList withReplace(CamerasList source, string ipFrom, string ipTo)
        {
            if (string.IsNullOrEmpty(ipFrom) || string.IsNullOrEmpty(ipTo))
            {
                return source;
            }

            return new CamerasList
            {
                Cameras = source.Cameras.Select(b => new Camera
                {
                    Id = b.Id,
                    Name = b.Name,
                    Server = b.Server,
                    ConnectionString = b.ConnectionString.Replace(ipFrom, ipTo)
                }).ToArray()
            };
        }
    }
}
