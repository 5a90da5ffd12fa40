/*
 * Shows a RangeUI as an expandable entry that can also be edited as text. ToString produces the
 * text and RangeUI.Parse reads it back, so edits only work if Parse accepts that format.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Globalization;
namespace BrivaVik.Ranges{
	internal class RangeUIConverter: ExpandableObjectConverter{
		public override bool CanConvertTo(ITypeDescriptorContext context, 
			Type destinationType){
			if (destinationType == typeof(string)){
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context,
			CultureInfo culture, object value, Type destinationType){
			// A string target whose value is not a RangeUI is passed to the base converter.
			if (destinationType == typeof(string) && 
				value is RangeUI){
				return value.ToString();
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context,	
			Type sourceType){
			if (sourceType == typeof(string)){
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context,	
			CultureInfo culture, object value){
			// A null value is not a string, so it is passed to the base converter rather than to
			// Parse.
			if (value is string){
				return RangeUI.Parse((string)value);
			}
			return base.ConvertFrom(context, culture, value);
		}
	}
}
