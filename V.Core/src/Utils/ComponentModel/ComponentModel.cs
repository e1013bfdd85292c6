using System;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;
using System.Drawing.Design;
using System.Windows.Forms;
using V.Lang;


namespace V.Core.Utils.ComponentModel
{
	#region LangPropertyConverter
	/// <summary>
	/// V.Core.Utils.ComponentModel.LangPropertyDescriptor と共に利用、
	/// 表示可能なプロパティを LangPropertyDescriptor で包んで取り出す TypeConverter クラス
	/// </summary>
	public class LangPropertyConverter : TypeConverter
	{
		public LangPropertyConverter()
		{
		}
		
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
		    // Conversion is refused both ways so the grid only shows the object as expandable, not
		    // as editable text.
		    return false; // We don't want to convert to anything
		}
		
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return false; // We don't want to convert from anything
		}
		
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			return null; // We don't wan't to convert from anything
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
		    return null; // We don't want to convert to anything
		}
		
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true; // Always an expandable object
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			try{
				PropertyDescriptorCollection pc = new PropertyDescriptorCollection(null);
				vc22_b ut = value as vc22_b;
				
				foreach(PropertyDescriptor e in TypeDescriptor.GetProperties(value))
				{
					// Only properties marked Browsable(true) are listed; properties hidden from
					// the grid are skipped.
					if(e.Attributes[typeof(BrowsableAttribute)].Equals(BrowsableAttribute.Yes))
					{
						// When the value is a vc22_b, its a(e) decides per property whether it
						// appears; other objects show every browsable property.
						if(ut==null || ut.a(e))
						{
							pc.Add(new LangPropertyDescriptor(e));
						}
					}
				}
				return pc;
			}catch(Exception e){
				Console.Error.WriteLine(e);
			}
			// After any exception it returns null and the grid shows no child properties.
			return null;
		}
	}
	#endregion


}
