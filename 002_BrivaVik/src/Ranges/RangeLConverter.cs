using System;
using System.ComponentModel;
using BrivaVik.Ranges;
using System.Globalization;

namespace BrivaVik.Ranges
{
    /// <summary>
    /// Lets a property grid show a RangeL as a single editable text line while it still expands
    /// into its members.
    /// </summary>
    class RangeLConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is RangeL)
                return value.ToString();
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Any string goes straight to RangeL.Parse and the culture argument is not used, so
            // parsing follows whatever rules Parse applies.
            if (value is string)
                return RangeL.Parse((string)value);
            return base.ConvertFrom(context, culture, value);
        }
    }
}
