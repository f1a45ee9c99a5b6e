/*
 * Attributes for the PropertyGrid whose display name, category and description are stored as keys
 * and turned into text through LocalizationHelper.CurrentLocalizationHelper. An unknown key is
 * shown as it is.
 */
using System;
using System.ComponentModel;

namespace BELRETOR.Forms.Localization
{
    /// <summary>
    /// PropertyGrid texts looked up by key in LocalizationHelper.CurrentLocalizationHelper.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
    public class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        /// <summary>
        /// The key is kept as the base class's DisplayNameValue and looked up on every read, so it
        /// follows the helper that is current at that moment.
        /// </summary>
        public LocalizedDisplayNameAttribute(string key) : base(key)
        {
        }

        public override string DisplayName
        {
            get { return LocalizationHelper.CurrentLocalizationHelper[DisplayNameValue]; }
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedCategoryAttribute : CategoryAttribute
    {
        public LocalizedCategoryAttribute(string key) : base(key)
        {
        }

        /// <summary>
        /// The base CategoryAttribute calls this to turn the stored key into the text it shows.
        /// </summary>
        protected override string GetLocalizedString(string value)
        {
            return LocalizationHelper.CurrentLocalizationHelper[value];
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        public LocalizedDescriptionAttribute(string key) : base(key)
        {
        }

        public override string Description
        {
            // The stored key is DescriptionValue, and it is looked up again on every read.
            get { return LocalizationHelper.CurrentLocalizationHelper[DescriptionValue]; }
        }
    }
}
