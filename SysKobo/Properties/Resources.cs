/*
 * Loads the framework's embedded Search bitmap by name through a single ResourceManager tied to
 * this assembly.
 */
using System.Drawing;
using System.Resources;

namespace SysKobo.Properties
{
    /// <summary>
    /// フレームワークのリソース
    /// </summary>
    public static class Resources
    {
        static readonly ResourceManager resourceMan = new ResourceManager("SysKobo.Properties.Resources", typeof(Resources).Assembly);

        public static Bitmap Search
        {
            // GetObject returns null when no resource has this name, so the property can be null.
            get { return (Bitmap)resourceMan.GetObject("Search"); }
        }
    }
}
