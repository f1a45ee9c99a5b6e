namespace BELRETOR.TaxPayer.GUI.Properties
{
    /// <summary>
    /// Strongly typed access to the images of Properties/Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("BELRETOR.TaxPayer.GUI.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        private static global::System.Drawing.Bitmap GetBitmap(string name)
        {
            return (global::System.Drawing.Bitmap)ResourceManager.GetObject(name);
        }

        internal static global::System.Drawing.Bitmap CheckGrammarHS { get { return GetBitmap("CheckGrammarHS"); } }
        internal static global::System.Drawing.Bitmap CopyHS { get { return GetBitmap("CopyHS"); } }
        internal static global::System.Drawing.Bitmap DeleteHS { get { return GetBitmap("DeleteHS"); } }
        internal static global::System.Drawing.Bitmap DocumentHS { get { return GetBitmap("DocumentHS"); } }
        internal static global::System.Drawing.Bitmap PrintPreviewHS { get { return GetBitmap("PrintPreviewHS"); } }
        internal static global::System.Drawing.Bitmap XMLFileHS { get { return GetBitmap("XMLFileHS"); } }
        internal static global::System.Drawing.Bitmap exceldoc { get { return GetBitmap("exceldoc"); } }
        internal static global::System.Drawing.Bitmap keys { get { return GetBitmap("keys"); } }
        internal static global::System.Drawing.Bitmap openHS { get { return GetBitmap("openHS"); } }
        internal static global::System.Drawing.Bitmap saveHS { get { return GetBitmap("saveHS"); } }
        internal static global::System.Drawing.Bitmap setup { get { return GetBitmap("setup"); } }
        internal static global::System.Drawing.Bitmap user { get { return GetBitmap("user"); } }
    }
}
