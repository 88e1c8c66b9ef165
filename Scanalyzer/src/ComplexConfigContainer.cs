namespace Scanalyzer
{
    /// <summary>
    /// A scanner's full configuration: its factory defaults, user defaults and the active
    /// configuration. A factory area the scanner does not have stays null; user defaults that were
    /// not read are the active configuration, so a file made without a factory area holds the
    /// active settings.
    /// </summary>
    public class ComplexConfigContainer
    {
        public ConfigurationContainer Factory = null;
        public ConfigurationContainer Active = null;
        private ConfigurationContainer UserDefaults = null;

        public ConfigurationContainer User
        {
            get { return UserDefaults ?? Active; }
            set { UserDefaults = value; }
        }
    }
}
