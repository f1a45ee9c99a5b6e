using System;

namespace BELRETOR.Forms.Configuration
{
    /// <summary>
    /// What a change of a setting asks of the program: nothing, or a restart to take effect.
    /// </summary>
    public enum ConfigurationChangeAction
    {
        NoAction,
        Moderate
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ConfigurationChangePropertyAttribute : Attribute
    {
        public ConfigurationChangePropertyAttribute(ConfigurationChangeAction action)
        {
        }
    }
}
