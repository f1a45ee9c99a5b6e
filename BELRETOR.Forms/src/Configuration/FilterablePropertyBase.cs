/*
 * Decides which properties a PropertyGrid lists and in what order, and turns booleans into
 * localized Yes/No text. FilterablePropertyBase describes itself to the grid: each time the grid
 * asks for properties, it reads the current value of the property that a
 * DynamicPropertyFilterAttribute names, and drops the marked property unless that value is on the
 * attribute's list. PropertySorter then orders whatever set it is given by PropertyOrderAttribute.
 * BooleanTypeConverter reads its Yes/No texts from LocalizationHelper.CurrentLocalizationHelper,
 * so that helper must be set before the grid shows a bool.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using BELRETOR.Forms.Localization;

namespace BELRETOR.Forms.Configuration
{
    /// <summary>
    /// Settings object for a PropertyGrid: a property marked with DynamicPropertyFilter is listed
    /// only while the property it names has one of the given values.
    /// </summary>
    public abstract class FilterablePropertyBase : ICustomTypeDescriptor
    {
        /// <summary>
        /// Each property is checked separately and the filter is worked out afresh on every call,
        /// so a change to a controlling property shows up the next time the properties are asked
        /// for.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Passing true skips this object's own ICustomTypeDescriptor, so the full reflected
            // list comes back instead of calling this method again.
            PropertyDescriptorCollection all = TypeDescriptor.GetProperties(this, attributes, true);
            var shown = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor property in all)
            {
                var filter = (DynamicPropertyFilterAttribute)property.Attributes[typeof(DynamicPropertyFilterAttribute)];
                // The controlling value is read from the unfiltered, attribute-free list, so it is
                // found even when that property is itself hidden. PropertyName must name a
                // property of this object, because the indexer gives null for an unknown name.
                if (filter == null || filter.ShowsFor(TypeDescriptor.GetProperties(this, true)[filter.PropertyName].GetValue(this)))
                    shown.Add(property);
            }
            return new PropertyDescriptorCollection(shown.ToArray());
        }

        /// <summary>
        /// Null means no attribute filter, so every property goes through the DynamicPropertyFilter
        /// check.
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        /// <summary>
        /// Each member below hands the default reflected description back with true, which keeps
        /// TypeDescriptor from calling back into this object.
        /// </summary>
        public AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        public string GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        public string GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        public EventDescriptor GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
        public PropertyDescriptor GetDefaultProperty() { return TypeDescriptor.GetDefaultProperty(this, true); }
        public object GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        public EventDescriptorCollection GetEvents() { return TypeDescriptor.GetEvents(this, true); }
        public EventDescriptorCollection GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
        /// <summary>
        /// Descriptors read and write their values on this object itself.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd) { return this; }

        /// <summary>
        /// Lists the properties by their PropertyOrder (unnumbered ones last, by name).
        /// </summary>
        public class PropertySorter : ExpandableObjectConverter
        {
            public override bool GetPropertiesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            /// <summary>
            /// Example: orders 2 and 1 plus the unnumbered properties Beta and Alpha come out as 1,
            /// 2, Alpha, Beta.
            /// </summary>
            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
            {
                // The call does not skip custom descriptors, so when value is a
                // FilterablePropertyBase, only its filtered set gets sorted.
                PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, attributes);
                string[] order = properties.Cast<PropertyDescriptor>()
                    .OrderBy(p => ((PropertyOrderAttribute)p.Attributes[typeof(PropertyOrderAttribute)] ?? PropertyOrderAttribute.Last).Order)
                    .ThenBy(p => p.Name)
                    .Select(p => p.Name)
                    .ToArray();
                // Sort puts the named properties first, in the order of the array.
                return properties.Sort(order);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        /// <summary>
        /// The int.MaxValue order puts unnumbered properties after every numbered one. A property
        /// marked with int.MaxValue ties with them and is then placed by name.
        /// </summary>
        internal static readonly PropertyOrderAttribute Last = new PropertyOrderAttribute(int.MaxValue);

        public PropertyOrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class DynamicPropertyFilterAttribute : Attribute
    {
        /// <param name="propertyName">the property whose value decides</param>
        /// <param name="showOn">the value(s), comma separated, that show the marked property</param>
        public DynamicPropertyFilterAttribute(string propertyName, string showOn)
        {
            PropertyName = propertyName;
            ShowOn = showOn;
        }

        public string PropertyName { get; private set; }

        public string ShowOn { get; private set; }

        internal bool ShowsFor(object value)
        {
            // The value is turned into invariant text: a bool gives "True" or "False", and null
            // gives an empty string.
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            // Items are trimmed and compared ignoring case. So showOn "false" matches the text
            // "False", and null matches only a list with an empty item such as "a,".
            return ShowOn.Split(',').Any(v => string.Equals(v.Trim(), text, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// Shows a bool as the localized Yes / No.
    /// </summary>
    public class BooleanTypeConverter : BooleanConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only bool-to-string goes through the localized texts. Every other conversion keeps
            // the base behaviour.
            if (value is bool && destinationType == typeof(string))
                return LocalizationHelper.CurrentLocalizationHelper[(bool)value ? "Yes" : "No"];
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            // This is an exact, case-sensitive match against the current language's texts. A value
            // that is not a string becomes null, matches neither text and goes to the base
            // converter.
            if (text == LocalizationHelper.CurrentLocalizationHelper["Yes"])
                return true;
            if (text == LocalizationHelper.CurrentLocalizationHelper["No"])
                return false;
            return base.ConvertFrom(context, culture, value);
        }
    }
}
