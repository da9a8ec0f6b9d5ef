namespace dralaVia.Mobile.Droid
{
    public static class BuildInfo
    {
        /// <summary>
        /// Base identifier shared by the package and the FileProvider authority below.
        /// </summary>
        public const string ApplicationDomain = "com.solrenor.belvarix";

        /// <summary>
        /// The application package name on the Play Store
        /// </summary>
        public const string ApplicationPackage = "com.solrenor.belvarix.droid";

        /// <summary>
        /// The device specific authority of the FileProvider, required for opening downloaded files.
        /// </summary>
        public const string ApplicationFileProviderAuthority = "com.solrenor.belvarix.droid.fileprovider";
    }
}
