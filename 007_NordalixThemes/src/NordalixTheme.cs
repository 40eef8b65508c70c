namespace Nordalix.Themes
{
    using System;

    using System.Windows;

    /// <summary>
    /// Themes are built on every property read, so callers that merge the same theme more than once
    /// get distinct copies.
    /// </summary>
    public static class NordalixTheme
    {
        private static ResourceDictionary _blue;

        private static ResourceDictionary _britney;

        private static ResourceDictionary _silver;

        /// <summary>
        /// Gets the blue theme for our classic control templates.
        /// </summary>
        /// <value>A ResourceDictionary containing the blue theme.</value>
        public static ResourceDictionary Blue
        {
            get
            {
                // Each read builds and loads a fresh dictionary, so separate callers never share
                // one instance; the field keeps only the most recent.
                _blue = new ResourceDictionary();
                // Setting Source loads the XAML immediately from the Nordalix.Themes assembly, so
                // that assembly must be resolvable when this runs.
                _blue.Source = new Uri("/Nordalix.Themes;component/Themes/Blue.xaml", UriKind.RelativeOrAbsolute);
                return _blue;
            }
        }

        /// <summary>
        /// Gets the Britney theme for our classic control templates.
        /// </summary>
        /// <value>A ResourceDictionary containing the Britney theme.</value>
        public static ResourceDictionary Britney
        {
            get
            {
                _britney = new ResourceDictionary();
                _britney.Source = new Uri("/Nordalix.Themes;component/Themes/Britney.xaml", UriKind.RelativeOrAbsolute);
                return _britney;
            }
        }

        /// <summary>
        /// Gets the silver theme for our classic control templates.
        /// </summary>
        /// <value>A ResourceDictionary containing the silver theme.</value>
        public static ResourceDictionary Silver
        {
            get
            {
                _silver = new ResourceDictionary();
                _silver.Source = new Uri("/Nordalix.Themes;component/Themes/Silver.xaml", UriKind.RelativeOrAbsolute);
                return _silver;
            }
        }

        /// <summary>
        /// Gets the windows classic theme for our classic control templates.
        /// </summary>
        /// <value>A ResourceDictionary containing the windows classic theme.</value>
        public static ResourceDictionary WindowsClassic
        {
            get
            {
                // No field holds this theme; every read returns a new, independently loaded
                // dictionary.
                var dictionary = new ResourceDictionary();
                // The leading slash makes this a relative pack path resolved against the
                // application's pack base.
                dictionary.Source = new Uri("/Nordalix.Themes;component/Themes/WindowsClassic.xaml", UriKind.Relative);
                return dictionary;
            }
        }
    }
}
