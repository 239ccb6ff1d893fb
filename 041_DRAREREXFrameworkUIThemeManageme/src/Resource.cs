using System;
using System.Drawing;
using System.IO;

namespace DRAREREX.Framework.UI.ThemeManagement
{
    /// <summary>Resource struct</summary>
    [Serializable]
    public class Resource
    {
        /// <summary>Gets or sets the stream.</summary>
        /// <value>The stream.</value>
        public Stream Stream { get; private set; }

        /// <summary>Gets or sets the size.</summary>
        /// <value>The size.</value>
        public Size Size { get; private set; }

        #region Constructor
        /// <summary>Initializes a new instance of the <see cref="Resource" /> class.</summary>
        /// <param name="stream">The stream.</param>
        /// <param name="size">The size.</param>
        public Resource(Stream stream, Size size)
        {
            // The stream is kept as given and is not copied; ResourceManager.Dispose later
            // disposes it.
            Stream = stream;
            Size = size;
        }
        #endregion
    }
}
