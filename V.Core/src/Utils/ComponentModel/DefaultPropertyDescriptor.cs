using System;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;
using System.Drawing.Design;
using System.Windows.Forms;
using V.Lang;


namespace V.Core.Utils.ComponentModel
{
	#region Class DefaultPropertyDescriptor
	/// <summary>
	/// 表示名とカテゴリを言語リソースから取得する PropertyDescriptor クラス
	/// V.Core.Utils.ComponentModel.DefaultTypeConverter 等との利用を想定しています
	/// </summary>
	public class DefaultPropertyDescriptor : PropertyDescriptor
	{
		PropertyDescriptor inner = null;
		public DefaultPropertyDescriptor(PropertyDescriptor descriptor) : base(descriptor)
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
				// Falls back to the inner descriptor's name when the property carries no Translate
				// attribute.
				V.Lang.TranslateAttribute lf = Attributes[typeof(V.Lang.TranslateAttribute)] as V.Lang.TranslateAttribute;
				if(lf!=null)
				{
					// Looks up the text by lf.name, with defaultPropertyText passed as the
					// fallback.
					return V.Lang.Language.languageGlobal.GetProperty(lf.name, lf.defaultPropertyText);
				}
				return base.DisplayName;
			}
		}
		
		
		public override string Category
		{
			get{
				V.Lang.TranslateAttribute lf = Attributes[typeof(V.Lang.TranslateAttribute)] as V.Lang.TranslateAttribute;
				if(lf!=null)
				{
					// Same lookup as DisplayName, but with the category default text.
					return V.Lang.Language.languageGlobal.GetCategory(lf.name, lf.defaultCategoryText);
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

}
