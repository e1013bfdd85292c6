using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using V.Forms;
using Xunit;

namespace V.Forms.Tests
{
	public class FormsTests
	{
		public class Bound
		{
			private double m_speed = 10.0;
			public List<double> written = new List<double>();

			public double speed
			{
				get { return m_speed; }
				set { m_speed = value; written.Add(value); }
			}
		}

		private static System.Windows.Forms.TrackBar Slider(V.Forms.TrackBar bar)
		{
			foreach (Control control in bar.Controls)
			{
				if (control is System.Windows.Forms.TrackBar)
					return (System.Windows.Forms.TrackBar)control;
			}
			return null;
		}

		[Fact]
		public void TrackBarWritesItsPropertyBetweenPreAndPostChangeAndFollowsItBack()
		{
			Bound bound = new Bound();
			using (TrackBarListForm menu = new TrackBarListForm(0, 0))
			{
				List<string> log = new List<string>();
				menu.PreChange += (s, bar) => log.Add("pre " + ((Bound)bar.instance).speed);
				menu.PostChange += (s, bar) => log.Add("post " + ((Bound)bar.instance).speed);
				V.Forms.TrackBar trackBar = menu.AddTrackBar(bound, "speed", 0, 250, 0.5, "v", "km/h");
				Assert.Equal(20, Slider(trackBar).Value);

				trackBar.value = 42.5;
				Assert.Equal(42.5, bound.speed);
				Assert.Equal(new[] { "pre 10", "post 42.5" }, log);
				Assert.Equal(85, Slider(trackBar).Value);

				// the bar follows the property without writing it back
				bound.speed = 100;
				bound.written.Clear();
				trackBar.UpdateValue(false, false);
				Assert.Equal(200, Slider(trackBar).Value);
				Assert.Empty(bound.written);
			}
		}

		[Fact]
		public void MenuBuilderAddsUnderThePathAndReusesExistingParents()
		{
			V.Forms.MainMenu menu = new V.Forms.MainMenu();
			V.Forms.MenuItem open = new V.Forms.MenuItem("open");
			V.Forms.MenuItem save = new V.Forms.MenuItem("save");
			V.Forms.MenuItem about = new V.Forms.MenuItem("about");
			MenuBuilder.Add(menu, new string[] { "Project", "File" }, open);
			MenuBuilder.Add(menu, new string[] { "Project", "File" }, save);
			MenuBuilder.Add(menu, null, about);

			Assert.Equal(2, menu.Items.Count);
			System.Windows.Forms.MenuItem project = menu.Items[0];
			Assert.Equal("Project", project.Text);
			Assert.Single(project.MenuItems);
			Assert.Equal("File", project.MenuItems[0].Text);
			Assert.Equal(new[] { open, save }, new[] { project.MenuItems[0].MenuItems[0], project.MenuItems[0].MenuItems[1] });
			Assert.Same(about, menu.Items[1]);
		}

		[Fact]
		public void GListViewControlShowsAndGroupsTheRowsOfATable()
		{
			DataTable table = new DataTable("vehicles");
			table.Columns.Add("category");
			table.Columns.Add("manufacturer");
			table.Columns.Add("model");
			table.Columns.Add("mass", typeof(double));
			table.Rows.Add("car", "B", "b1", 1200.0);
			table.Rows.Add("car", "A", "a1", 1000.0);
			table.Rows.Add("truck", "A", "a9", 9000.0);
			table.Rows.Add("car", "A", "a2", 1100.0);
			using (GListViewControl control = new GListViewControl())
			{
				control.Table = table;
				control.ShowCollumns("category", "manufacturer", "model");
				control.GroupBy("category", "manufacturer");

				ListView list = control.listView;
				Assert.Equal(3, list.Columns.Count);
				string[] shown = new string[list.Items.Count];
				for (int i = 0; i < shown.Length; i++)
					shown[i] = list.Items[i].Text + (list.Items[i].SubItems.Count > 2 ? " " + list.Items[i].SubItems[2].Text : "");
				Assert.Equal(new[] { "- car / A", "car a1", "car a2", "- car / B", "car b1", "- truck / A", "truck a9" }, shown);
				// each row item carries its row, which is what a drag hands over
				Assert.Equal("a1", ((DataRowView)list.Items[1].Tag)["model"]);
				Assert.IsType<string>(list.Items[0].Tag);
			}
		}

		[Fact]
		public void GImageViewListsTheImagesOfAFolder()
		{
			string root = Path.Combine(Path.GetTempPath(), "gimageview" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(root, "signs"));
			try
			{
				using (Bitmap bitmap = new Bitmap(8, 8))
				{
					bitmap.Save(Path.Combine(root, "tree.png"), ImageFormat.Png);
					bitmap.Save(Path.Combine(root, "house.png"), ImageFormat.Png);
					bitmap.Save(Path.Combine(root, "signs", "stop.png"), ImageFormat.Png);
				}
				File.WriteAllText(Path.Combine(root, "readme.txt"), "no image");
				using (GImageView view = new GImageView())
				{
					view.FillTreeView(root);
					Assert.Equal(new[] { "house", "tree" }, new[] { view.listView.Items[0].Text, view.listView.Items[1].Text });
					Assert.Equal(2, view.listView.Items.Count);
					Assert.Equal(Path.Combine(root, "house.png"), ((GImageView.ImageInfo)view.listView.Items[0].Tag).path);
				}
			}
			finally
			{
				Directory.Delete(root, true);
			}
		}
	}
}
