using System;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;
using System.Drawing.Design;
using System.Windows.Forms;
using V.Lang;


namespace V.Core.Utils.ComponentModel
{
	#region Class LangPropertyDescriptor
	/// <summary>
	/// 表示名とカテゴリを言語リソースから取得する PropertyDescriptor クラス
	/// V.Core.Utils.ComponentModel.LangPropertyConverter 等との利用を想定しています
	/// </summary>
	public class LangPropertyDescriptor : PropertyDescriptor
	{
		PropertyDescriptor inner = null;
		public LangPropertyDescriptor(PropertyDescriptor descriptor) : base(descriptor)
		{
			inner = descriptor;
		}
		#region Overides
		public override Type ComponentType
		{
			get{
				return inner.ComponentType;
			}
		}
		
		
		public override bool IsReadOnly
		{
			get{
				return inner.IsReadOnly;
			}
		}
		
		
		public override Type PropertyType
		{
			get{
				return inner.PropertyType;
			}
		}
		
		
		public override string DisplayName
		{
			get{
				// Falls back to the inner descriptor's name when the property carries no vc22_c
				// attribute.
				V.Lang.vc22_c lf = Attributes[typeof(V.Lang.vc22_c)] as V.Lang.vc22_c;
				if(lf!=null)
				{
					// Looks up the text by lf.name, with defaultPropertyText passed as the
					// fallback.
					return V.Lang.vc22_b.a().e(lf.name, lf.defaultPropertyText);
				}
				return base.DisplayName;
			}
		}
		
		
		public override string Category
		{
			get{
				V.Lang.vc22_c lf = Attributes[typeof(V.Lang.vc22_c)] as V.Lang.vc22_c;
				if(lf!=null)
				{
					// Same lookup as DisplayName, but with the category default text.
					return V.Lang.vc22_b.a().g(lf.name, lf.defaultCategoryText);
				}
				return base.Category;
			}
		}
		
		public override string Description
		{
		    get{
				return base.Description;
		    }
		}
				

		public override bool CanResetValue(object component)
		{
			return inner.CanResetValue(component);
		}
		
		
		public override object GetValue(object component)
		{
			object d = inner.GetValue(component);
			// Values shown in the grid are rounded to 4 decimals, e.g. 1.234567 displays as
			// 1.2346; the stored value is unchanged.
			if(d is double) return Math.Round( (double)d, 4 );
			// A float is rounded through double and cast back, so the returned type still matches
			// PropertyType.
			if(d is float ) return (float)Math.Round( (float)d, 4 );
			return d;
		}
		
		
		
		
		public override void ResetValue(object component)
		{
			inner.ResetValue(component);
		}
		
		
		public override void SetValue(object component, object value)
		{
			inner.SetValue(component, value);
		}
		
		
		public override bool ShouldSerializeValue(object component)
		{
			return inner.ShouldSerializeValue(component);
		}
		#endregion
	}
	#endregion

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
