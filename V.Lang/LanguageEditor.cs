using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace V.Lang
{
	/// <summary>
	/// Drop-down editor that offers the languages found under lang/.
	/// </summary>
	public class LanguageEditor : UITypeEditor
	{
		private IWindowsFormsEditorService editorService = null;
		private ListBox listBox = null;

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider != null && (editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService))) != null)
			{
				listBox = new ListBox();
				listBox.BorderStyle = BorderStyle.None;
				listBox.Click += new EventHandler(OnListBoxClick);
				listBox.Items.AddRange(Language.languages);
				// no click keeps the old value
				listBox.SelectedItem = value;
				listBox.Height = listBox.ItemHeight * (listBox.Items.Count + 1);
				editorService.DropDownControl(listBox);
				if (listBox.SelectedItem != null) return listBox.SelectedItem;
			}
			return value;
		}

		private void OnListBoxClick(object sender, EventArgs e)
		{
			if (editorService != null) editorService.CloseDropDown();
		}
	}
}
