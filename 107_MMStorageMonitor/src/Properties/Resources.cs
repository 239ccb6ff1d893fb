namespace MMStorageMonitor.Properties
{
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// The pictures of the sources tree (Resources.resx), read through one ResourceManager.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("MMStorageMonitor.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static Bitmap Storage { get { return (Bitmap)ResourceManager.GetObject("Storage"); } }

        internal static Bitmap Volume { get { return (Bitmap)ResourceManager.GetObject("Volume"); } }

        internal static Bitmap Context { get { return (Bitmap)ResourceManager.GetObject("Context"); } }

        internal static Bitmap Source { get { return (Bitmap)ResourceManager.GetObject("Source"); } }
    }
}
