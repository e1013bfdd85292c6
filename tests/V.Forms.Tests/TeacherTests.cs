using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using V.Forms;
using Xunit;

namespace V.Forms.Tests
{
	public class TeacherTests : IDisposable
	{
		private static List<string> log = new List<string>();

		// The registered objects: the main window and the document both replay through Perform.
		public class Window : Form, Teacher.IPerformAction
		{
			public void Perform(Teacher.ActionType actionType, EventArgs e)
			{
				log.Add(actionType + " " + Describe(e));
			}
		}

		public class Document : UserControl, Teacher.IPerformAction
		{
			private double m_time = 0.0;

			public double time
			{
				get { return m_time; }
				set { m_time = value; log.Add("time " + value); }
			}

			public void Perform(Teacher.ActionType actionType, EventArgs e)
			{
				log.Add(actionType + " " + Describe(e));
				IDataObject data = Teacher.teacherGlobal.dragedObject;
				if (actionType == Teacher.ActionType.DragDrop && data != null)
				{
					if (data.GetDataPresent(typeof(DataRowView)))
						log.Add("row " + ((DataRowView)data.GetData(typeof(DataRowView)))["model"]);
					else
						log.Add("image " + ((GImageView.ImageInfo)data.GetData(typeof(GImageView.ImageInfo))).path);
				}
			}
		}

		private static string Describe(EventArgs e)
		{
			if (e is Teacher.MouseEventArgs)
			{
				Teacher.MouseEventArgs me = (Teacher.MouseEventArgs)e;
				return string.Join(" ", new object[] { me.Button, me.Clicks, me.X, me.Y, me.Delta, me.ctrl });
			}
			if (e is Teacher.KeyEventArgs)
				return ((Teacher.KeyEventArgs)e).KeyData.ToString();
			if (e is Teacher.PropertyEventArgs)
				return ((Teacher.PropertyEventArgs)e).name + "=" + ((Teacher.PropertyEventArgs)e).text;
			return ((Teacher.FormEventArgs)e).param;
		}

		private Teacher teacher = Teacher.teacherGlobal;
		private Window window = new Window();
		private Document document = new Document();
		private string dir = Path.Combine(Path.GetTempPath(), "teacher" + Guid.NewGuid().ToString("N"));

		public TeacherTests()
		{
			log.Clear();
			Directory.CreateDirectory(dir);
			window.Controls.Add(document);
			teacher.mainForm = window;
			teacher.documentControl = document;
			teacher.initialDirectory = dir;
		}

		public void Dispose()
		{
			teacher.Reset();
			teacher.mainForm = null;
			teacher.documentControl = null;
			teacher.timeControl = null;
			window.Dispose();
			Directory.Delete(dir, true);
		}

		private string Record(Action actions)
		{
			teacher.recorderActive = true;
			actions();
			string path = Path.Combine(dir, "sample.xml");
			AnswerSaveDialog(path);
			teacher.recorderActive = false;
			Assert.False(teacher.active);
			log.Clear();
			return path;
		}

		private void Play(string path)
		{
			teacher.Play(path);
			Stopwatch watch = Stopwatch.StartNew();
			while (teacher.playerActive && watch.ElapsedMilliseconds < 5000)
			{
				Application.DoEvents();
				Thread.Sleep(5);
			}
			Assert.False(teacher.playerActive);
		}

		private static T Find<T>(Control parent, Predicate<T> match) where T : Control
		{
			foreach (Control control in parent.Controls)
			{
				if (control is T && match((T)control))
					return (T)control;
				T found = Find<T>(control, match);
				if (found != null)
					return found;
			}
			return null;
		}

		// Mono's save dialog is a form of its own: a timer that runs in its modal loop types the
		// file name and presses Save, as the user would.
		private static void AnswerSaveDialog(string path)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					ComboBox name = Find<ComboBox>(form, c => c.DropDownStyle == ComboBoxStyle.DropDown);
					System.Windows.Forms.Button save = Find<System.Windows.Forms.Button>(form, b => b.Text.Replace("&", "") == "Save");
					if (name != null && save != null)
					{
						timer.Dispose();
						name.Text = path;
						save.PerformClick();
						return;
					}
				}
			};
			timer.Start();
		}

		[Fact]
		public void RecordedEventsAreSavedAndReplayedInOrderOnTheirTargets()
		{
			V.Forms.TrackBar time = new V.Forms.TrackBar(document, "time", 0, 100, 0.5, "t", "s");
			Panel toolBar = new Panel();
			toolBar.Name = "toolBar";
			V.Forms.Button select = new V.Forms.Button();
			select.Name = "select";
			select.Click += delegate { log.Add("click"); };
			toolBar.Controls.Add(select);
			window.Controls.Add(toolBar);
			window.Controls.Add(time);
			teacher.timeControl = time;
			window.Show();

			string path = Record(delegate
			{
				teacher.OnMouseDown(document, new MouseEventArgs(MouseButtons.Left, 1, 10, 20, 0));
				teacher.OnMouseMove(new Panel(), new MouseEventArgs(MouseButtons.None, 0, 1, 1, 0));
				teacher.OnKeyDown(document, Keys.Delete);
				select.PerformClick();
				teacher.OnPropertyEnter(window, "width", "1.5");
				teacher.OnFormOpenBitmap(document, "shapes\\b.png", 1.25, -2.5);
				time.value = 42.5;
				teacher.OnValueChange(time);
				teacher.OnMouseUp(document, new MouseEventArgs(MouseButtons.Left, 1, 12, 22, 0));
			});
			Play(path);
			Assert.Equal(new string[] {
				"MouseDown Left 1 10 20 0 False",
				"KeyDown Delete",
				"click",
				"PropertyEnter width=1.5",
				"InsertBackgroundImage 1.25;-2.5;shapes\\b.png",
				"time 42.5",
				"MouseUp Left 1 12 22 0 False" }, log);
		}

		[Fact]
		public void DroppedVehicleAndImageAreFoundAgainFromTheirListsOnReplay()
		{
			DataTable table = new DataTable("vehicles");
			table.Columns.Add("model");
			table.Columns.Add("mass", typeof(double));
			table.Rows.Add("Golf", 1200.0);
			table.Rows.Add("Polo", 1000.0);
			GListViewControl vehicles = new GListViewControl();
			vehicles.Table = table;
			vehicles.ShowCollumns("model");
			GImageView shapes = new GImageView();
			shapes.FillTreeView(dir);
			teacher.vehicleList = vehicles.listView;
			teacher.shapeList = shapes;
			window.Show();
			Point screen = document.PointToScreen(new Point(5, 6));
			try
			{
				string path = Record(delegate
				{
					teacher.OnDragDrop(document, new DragEventArgs(new DataObject(new DataView(table)[1]), 0, screen.X, screen.Y, DragDropEffects.Copy, DragDropEffects.Copy));
					teacher.OnDragDrop(document, new DragEventArgs(new DataObject(new GImageView.ImageInfo(Path.Combine(dir, "signs" + Path.DirectorySeparatorChar + "stop.png"))), 0, screen.X, screen.Y, DragDropEffects.Copy, DragDropEffects.Copy));
				});
				Assert.DoesNotContain(dir, File.ReadAllText(path));
				Play(path);
			}
			finally
			{
				teacher.vehicleList = null;
				teacher.shapeList = null;
			}
			Assert.Equal(new string[] { "DragDrop None 0 5 6 0 False", "row Polo", "DragDrop None 0 5 6 0 False", "image " + Path.Combine(dir, "signs" + Path.DirectorySeparatorChar + "stop.png") }, log);
		}

		[Fact]
		public void ButtonRenamedAfterRecordingIsFoundByItsIndex()
		{
			Panel toolBar = new Panel();
			toolBar.Name = "toolBar";
			toolBar.Controls.Add(new V.Forms.Button());
			V.Forms.Button point = new V.Forms.Button();
			point.Name = "Create Point";
			point.Click += delegate { log.Add("click"); };
			toolBar.Controls.Add(point);
			window.Controls.Add(toolBar);
			window.Show();

			string path = Record(delegate { point.PerformClick(); });
			// A language change renames the tool buttons (Tool._PostChangeLanguage).
			point.Name = "Punkt erstellen";
			Play(path);
			Assert.Equal(new string[] { "click" }, log);
		}

		[Fact]
		public void CancelledStartPlaysNothing()
		{
			string path = Path.Combine(dir, "key.xml");
			File.WriteAllText(path, "<tutorial><action time=\"0\" type=\"KeyDown\" target=\"documentControl\" key=\"A\" /></tutorial>");
			CancelEventHandler cancel = delegate(object sender, CancelEventArgs e) { e.Cancel = true; };
			teacher.StartPlayer += cancel;
			try
			{
				Play(path);
			}
			finally
			{
				teacher.StartPlayer -= cancel;
			}
			Assert.Empty(log);
		}

		[Theory]
		[InlineData("plain text")]
		[InlineData("<document><action time=\"0\" type=\"KeyDown\" target=\"documentControl\" key=\"A\" /></document>")]
		public void FileThatIsNoTutorialIsRefused(string text)
		{
			string path = Path.Combine(dir, "other.xml");
			File.WriteAllText(path, text);
			bool started = false;
			CancelEventHandler start = delegate { started = true; };
			teacher.StartPlayer += start;
			try
			{
				Play(path);
			}
			finally
			{
				teacher.StartPlayer -= start;
			}
			Assert.False(started);
			Assert.Empty(log);
		}
	}
}
