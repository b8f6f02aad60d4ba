namespace setup.Properties
{
    /// <summary>
    /// Reads the images of Properties/Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan = new System.Resources.ResourceManager("setup.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// The 150x57 banner shown at the top left of every screen.
        /// </summary>
        internal static System.Drawing.Bitmap _150x57
        {
            get
            {
                return (System.Drawing.Bitmap)resourceMan.GetObject("_150x57");
            }
        }
    }
}
