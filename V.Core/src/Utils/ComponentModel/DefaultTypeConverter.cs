namespace V.Core.Utils.ComponentModel
{
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using System.Reflection;

	/////////////////////////////////////////////////////////////////////////
	// DefaultTypeConverter
	public class DefaultTypeConverter : TypeConverter
	{
		#region constructors and destructors
		/// <summary>
		/// Converts nothing. It only controls which properties the property grid shows.
		/// </summary>
		public DefaultTypeConverter()
		{
		}
		#endregion constructors and destructors

		#region Inherited from BaseConverter
		//
		// Returns whether this converter can convert an object of the given type to
		// the type of this converter, using the specified context.
		//
		public override bool CanConvertFrom(ITypeDescriptorContext context,Type sourceType)
		{
			// No conversion in either direction, so the grid treats the value as read-only text
			// and not as editable.
			return false;
		}

		//
		// Returns whether this converter can convert the object to the specified type,
		// using the specified context.
		//
		public override bool CanConvertTo(ITypeDescriptorContext context,Type destinationType)
		{
			return false;
		}

		//
		// Converts the given object to the type of this converter, using the specified context.
		//
		public override object ConvertFrom(ITypeDescriptorContext context,CultureInfo culture,object value)
		{
			return null;
		}

		//
		// Converts the given value object to the specified type, using the specified context.
		//
		public override object ConvertTo(ITypeDescriptorContext context,
										 CultureInfo culture,
										 object value,
										 Type destinationType)
		{
			return null;
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,object value,Attribute[] attributes)
		{
			try
			{
				// Starts empty. Only browsable properties that the object accepts are added.
				PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null);
			
				// Objects that do not implement IPropertySupported show every browsable property.
				IPropertySupported iPropertySupported = value as IPropertySupported;
			
				foreach(PropertyDescriptor pd in TypeDescriptor.GetProperties(value))
				{
					// Properties marked [Browsable(false)] are hidden.
					if (pd.Attributes[typeof(BrowsableAttribute)].Equals(BrowsableAttribute.Yes))
					{
						if (iPropertySupported != null)
						{
							if (iPropertySupported.PropertySupport(pd))
							{
								pdc.Add(new DefaultPropertyDescriptor(pd));
							}
						}
						else
						{
							pdc.Add(new DefaultPropertyDescriptor(pd));
						}
					}
				}
			
				return pdc;
			}
			catch (Exception ex)
			{
				// On failure the exception is logged and null is returned.
				Console.Error.WriteLine(ex);
			}
			
			return null;
		}
		#endregion Inherited from BaseConverter
	}
}
