namespace Scanalyzer
{
    /// <summary>
    /// A scanner's full configuration: its factory defaults, user defaults and the active
    /// configuration; a part the scanner does not have stays null.
    /// </summary>
    public class ComplexConfigContainer
    {
        public ConfigurationContainer Factory = null;
        public ConfigurationContainer User = null;
        public ConfigurationContainer Active = null;
    }
}
