/*
 * Supplies the game's strings: a ResourceManager created on first use, and the culture that every
 * lookup uses.
 */
using System.Globalization;
using System.Resources;

namespace Words.Properties
{
    /// <summary>The strings of AppResources.resx.</summary>
    public class AppResources
    {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager("Words.Properties.AppResources", typeof(AppResources).Assembly)); }
        }

        /// <summary>
        /// Null makes ResourceManager.GetString use the current UI culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }
    }
}
