using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Security.Permissions;

using shell;

using V.Forms;
using V.Lang;
using V.Core;

namespace V.Tools
{
	/// <summary>
	/// Saves the current project and asks to save changes when the main form closes.
	/// </summary>
	public class SaveProjectItem : V.Core.vc22_f
	{
		internal static byte[] ProjectKey;
		internal static byte[] ProjectIv;
		internal static byte[] ProjectIvAlternate;
		private static bool lastSaveSucceeded;

		#region Constructor & Destructor

		public SaveProjectItem() 
		{
			if (V.Core.vc22_w.l() != null) 
			{ 
				Form form = V.Core.vc22_w.l().TopLevelControl as Form;

				form.Closing += new CancelEventHandler(OnMainFormClosing); 
			}

			V.Forms.vc22_w.a().c(new EventHandler(OnPlayerStateChanged)); 
		}
		public override void b8()
		{
			try
			{
				if (V.Core.vc22_w.l() != null) 
				{ 
					Form form = V.Core.vc22_w.l().TopLevelControl as Form;

					form.Closing -= new CancelEventHandler(OnMainFormClosing);
				}

				V.Forms.vc22_w.a().f(new EventHandler(OnPlayerStateChanged));
			}
			catch (Exception e) 
			{ 
				Console.Error.WriteLine(e.ToString()); 
			}

			base.b8 ();
		}

		#endregion
		#region Properties

		/// <summary>
		/// Icon name.
		/// </summary>
		public override string d() { return "FileSave"; }

		/// <summary>
		/// Toolbar indication.
		/// </summary>
		public override bool h() { return true; }

		/// <summary>
		/// Enabled.
		/// </summary>
		public override bool a() { return true; } 

		/// <summary>
		/// Begin group.
		/// </summary>
		public override bool e() { return true; }
		
		/// <summary>
		/// Tip.
		/// </summary>
		public override string b() { return V.Lang.vc22_b.a().f("saveproject", "Save..."); }

		/// <summary>
		/// Menu path.
		/// </summary>		
		public override string[] c() { return new string[] { V.Lang.vc22_b.a().f("project", "Project") }; } 

		/// <summary>
		/// Toolbar bitmap.
		/// </summary>
		public override Bitmap f() { return Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.FileSave.png")) as Bitmap; }

		/// <summary>
		/// Description of item.
		/// </summary>
		public override string g() { return V.Lang.vc22_b.a().b("saveproject", "Save Project"); }

		#endregion
		#region Methods

		/// <summary>
		/// Writes the current project encrypted to the given file. Without a current project
		/// nothing happens. Failures are logged and shown in a message box rather than thrown, so
		/// callers learn only from lastSaveSucceeded whether the file was written.
		/// </summary>
		private static void SaveToFile(string filename) 
		{
			if (V.Core.vc22_w.i() == null) 
			{
				return;
			}

			Cursor.Current = Cursors.WaitCursor; 

			try 
			{
				SymmetricAlgorithm algorithm = SymmetricAlgorithm.Create();

				MemoryStream fileStream = new MemoryStream();
				// The IV is picked by the project's a0() flag, so a file written here must be read
				// back with the same key and the same choice of IV. The algorithm comes from
				// SymmetricAlgorithm.Create(), so the reader has to use the same default
				// algorithm.
				CryptoStream cryptoStream = new CryptoStream(fileStream, algorithm.CreateEncryptor(ProjectKey, V.Core.vc22_w.i().a0() ? ProjectIvAlternate : ProjectIv), CryptoStreamMode.Write);
				// The extra types from vc22_c.a() are passed to the serializer, so every derived
				// type the project can hold must appear in that list or serialization throws.
				XmlSerializer serializer = new XmlSerializer(typeof (V.Core.vc22_c), V.Core.vc22_c.a());

				try
				{
					// The file name and the b(true) flag are set before serializing, so the
					// written file already holds them. If serializing fails, the catch block below
					// sets the flag back to false.
					V.Core.vc22_w.i().k(filename);
					V.Core.vc22_w.i().b(true);

					serializer.Serialize(cryptoStream, V.Core.vc22_w.i());
					
					// FlushFinalBlock writes the last padded block. Without it the file ends
					// mid-block and cannot be decrypted.
					cryptoStream.Flush();
					cryptoStream.FlushFinalBlock();

					File.WriteAllBytes(filename, fileStream.ToArray());
				}
				catch (Exception e) 
				{ 
					// "throw e" resets the stack trace. The outer catch still receives the
					// exception and reports it.
					V.Core.vc22_w.i().b(false); throw e; 
				}
				finally 
				{ 
					// The crypto stream is closed before the buffer stream it writes to.
					cryptoStream.Close(); fileStream.Close(); 
				}

				// This is reached only when the write succeeded. It passes the saved path to
				// vc22_l.c().c.
				lastSaveSucceeded = true;
				V.Core.vc22_l.c().c(filename); 
			}
			catch (Exception e) 
			{ 
				Console.Error.WriteLine(e.ToString());
				MessageBox.Show(e.ToString(), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);			
			}

			Cursor.Current = Cursors.Default;
		}
		/// <summary>
		/// Saves the current project. With directly false, the known file is overwritten when it
		/// still exists; otherwise, or with directly true ("save as"), a dialog asks for the name.
		/// It returns false when there is no project, the dialog is cancelled, the name is not a
		/// .vcp name or the save failed. It returns true on a successful save and on the blocked
		/// demo case, so the close handler treats these as "may close".
		/// </summary>
		public static bool Save(bool directly) 
		{ 
			if (V.Core.vc22_w.i() == null) 
			{
				return false;
			}

			try 
			{
				lastSaveSucceeded = false;

				// The same condition is checked twice. c4() runs once when the first check holds,
				// and the save is blocked only if the condition still holds afterwards.
				if (!V.Core.vc22_ab.e() && !V.Core.vc22_w.i().a1())
				{
					V.Core.vc22_w.i().c4();
				}

				if (!V.Core.vc22_ab.e() && !V.Core.vc22_w.i().a1())
				{
					MessageBox.Show(V.Lang.vc22_b.a().a("demofunction", "This function is not available in demoversion!"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);

					// This returns true even though nothing was saved, so closing the form is not
					// cancelled when saving is unavailable.
					return true;
				}

				// If the stored path no longer exists on disk, for example because the file was
				// deleted, the code falls through to the dialog instead of recreating the file.
				if (!directly && V.Core.vc22_w.i().d1() != null && File.Exists(V.Core.vc22_w.i().d1()))
				{
					SaveToFile(V.Core.vc22_w.i().d1());
				}
				else
				{
					SaveFileDialog dialog = new SaveFileDialog();

					dialog.Title = V.Lang.vc22_b.a().f("saveproject", "Save...");
					dialog.Filter = @"vcp files (*.vcp)|*.vcp";
						
					// A null or whitespace-only directory is ignored. In that case
					// RestoreDirectory keeps the dialog from changing the current directory.
					if (V.Core.vc22_l.c().l() != null && V.Core.vc22_l.c().l().Trim().Length > 0) 
					{
						dialog.InitialDirectory = V.Core.vc22_l.c().l();
					}
					else
					{
						dialog.RestoreDirectory = true;
					}

					if (dialog.ShowDialog() != DialogResult.OK) 
					{ 
						return false; 
					}
					// The extension check ignores case, so ".VCP" passes. Any other extension is
					// not saved, and Save then returns false.
					if (Path.GetExtension(dialog.FileName).ToLower() == ".vcp") 
					{ 
						SaveToFile(dialog.FileName); 
					}
				}
			}
			catch (Exception e) 
			{ 
				Console.Error.WriteLine(e.ToString()); 
				MessageBox.Show(e.ToString(), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return lastSaveSucceeded; 
		}

		protected override void a(object sender, EventArgs args) { Save(false); }

		/// <summary>
		/// Asks whether to save when the main form closes, but only if c8() reports the project as
		/// not saved. Cancel, or a save that is cancelled or fails, keeps the form open. No keeps the project
		/// unsaved. Errors are only logged, and the form then closes.
		/// </summary>
		private void OnMainFormClosing(object sender, CancelEventArgs args) 
		{
			try 
			{
				if (V.Core.vc22_w.i() != null && !V.Core.vc22_w.i().c8()) 
				{
					// When the project has no path yet, the prompt names it "untitled".
					DialogResult result = MessageBox.Show(string.Format(V.Lang.vc22_b.a().c("savechanges", "Save changes to [{0}]?"), (V.Core.vc22_w.i().d1() != null ? V.Core.vc22_w.i().d1() : "untitled")), Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

					if (result == DialogResult.Cancel) 
					{ 
						args.Cancel = true; 
					}
					if (result == DialogResult.Yes) 
					{
						if (!Save(false)) 
						{ 
							args.Cancel = true; 
						}
					}
				}
			}
			catch (Exception e) 
			{ 
				Console.Error.WriteLine(e.ToString()); 
			}
		}
		/// <summary>
		/// While the help player reports u() as true, all toolbar buttons of this item are
		/// disabled, and they are enabled again when it reports false.
		/// </summary>
		private void OnPlayerStateChanged(object sender, EventArgs args) 
		{
			try 
			{
				foreach (Button button in base.a)
				{
					button.Enabled = !V.Forms.vc22_w.a().u();
				}
			}
			catch (Exception e) 
			{ 
				Console.Error.WriteLine(e.ToString()); 
			}
		}

		#endregion
	}

	/// <summary>
	/// Saves the current project under a new name.
	/// </summary>
	public class SaveProjectAsItem : V.Core.vc22_f
	{
		#region Constructor & Destructor

		public SaveProjectAsItem() {}

		#endregion
		#region Properties

		/// <summary>
		/// Icon name.
		/// </summary>
		public override string d() { return "FileSaveAs";  }

		/// <summary>
		/// Enabled.
		/// </summary>
		public override bool a() { return true; } 
	
		/// <summary>
		/// Tip.
		/// </summary>
		public override string b() { return V.Lang.vc22_b.a().f("saveprojectas", "Save As..."); }

		/// <summary>
		/// Menu path.
		/// </summary>		
		public override string[] c() { return new string[] { V.Lang.vc22_b.a().f("project", "Project") }; } 

		#endregion
		#region Methods

		/// <summary>
		/// Passing true always shows the file dialog, even when the project already has a path.
		/// </summary>
		protected override void d(object sender, EventArgs args) { SaveProjectItem.Save(true); }

		#endregion
	}

	/// <summary>
	/// Plays the recorded help sample.
	/// </summary>
	public class PlaySampleItem : V.Core.vc22_f
	{
		#region Constructor & Destructor

		public PlaySampleItem() {}

		#endregion
		#region Properties

		/// <summary>
		/// Icon name.
		/// </summary>
		public override string d() { return "HelpPlay"; }

		/// <summary>
		/// Toolbar indication.
		/// </summary>
		public override bool h() { return true; }

		/// <summary>
		/// Enabled.
		/// </summary>
		public override bool a() { return true; } 

		/// <summary>
		/// Begin group.
		/// </summary>
		public override bool e() { return true; }
		
		/// <summary>
		/// Tip.
		/// </summary>
		public override string b() { return V.Lang.vc22_b.a().f("helpplay", "Play Sample"); }

		/// <summary>
		/// Menu path.
		/// </summary>		
		public override string[] c() { return new string[] { V.Lang.vc22_b.a().f("help", "Help") }; } 

		/// <summary>
		/// Toolbar bitmap.
		/// </summary>
		public override Bitmap f() { return Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.HelpPlay.png")) as Bitmap; }

		/// <summary>
		/// Description of item.
		/// </summary>
		public override string g() { return V.Lang.vc22_b.a().b("helpplay", "Play Sample"); }

		#endregion
		#region Methods

		protected override void a(object sender, EventArgs args) 
		{
			try
			{
				// Playback starts only when the player is not already active, so a repeated click
				// does nothing while playing.
				if (!V.Forms.vc22_w.a().u())
				{
					V.Forms.vc22_w.a().b(true);
				}
			}
			catch (Exception e) 
			{ 
				Console.Error.WriteLine(e.ToString()); 
			}
		}

		#endregion
	}

	/// <summary>
	/// Starts or stops recording a help sample.
	/// </summary>
	public class RecordSampleItem : V.Core.vc22_f
	{
		#region Constructor & Destructor

		public RecordSampleItem() {}

		#endregion
		#region Properties

		/// <summary>
		/// Icon name.
		/// </summary>
		public override string d() { return "HelpRecord"; }

		/// <summary>
		/// Toolbar indication.
		/// </summary>
		public override bool h() { return true; }

		/// <summary>
		/// Enabled.
		/// </summary>
		public override bool a() { return true; } 

		/// <summary>
		/// Begin group.
		/// </summary>
		public override bool e() { return true; }
		
		/// <summary>
		/// Tip.
		/// </summary>
		public override string b() { return V.Lang.vc22_b.a().f("helprecord", "Record Sample"); }

		/// <summary>
		/// Menu path.
		/// </summary>		
		public override string[] c() { return new string[] { V.Lang.vc22_b.a().f("help", "Help") }; } 

		/// <summary>
		/// Toolbar bitmap.
		/// </summary>
		public override Bitmap f() { return Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.HelpRecord.png")) as Bitmap; }

		/// <summary>
		/// Description of item.
		/// </summary>
		public override string g() { return V.Lang.vc22_b.a().b("helprecord", "Record Sample"); }

		#endregion
		#region Methods

		protected override void a(object sender, EventArgs args)
		{
			try
			{
				// Recording is refused when n() and t() are both false and vc22_ab.e() is false.
				// The message says "light version" when the project reports bp(), and "demo
				// version" otherwise.
				if (!V.Forms.vc22_w.a().n() && !V.Core.vc22_ab.e() && !V.Forms.vc22_w.a().t())
				{
					MessageBox.Show(V.Core.vc22_w.i() != null && V.Core.vc22_w.i().bp() ? V.Lang.vc22_b.a().a("lightfunction", "This function is not available in light version!") : V.Lang.vc22_b.a().a("demofunction", "This function is not available in demoversion!"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
						
					return;
				}

				// While t() holds, nothing is toggled. Otherwise each click flips recording
				// between on and off, based on n().
				if (!V.Forms.vc22_w.a().t())
				{
					if (!V.Forms.vc22_w.a().n())
					{
						V.Forms.vc22_w.a().a(true);
					}
					else
					{
						V.Forms.vc22_w.a().a(false);
					}
				}
			}
			catch (Exception e) 
			{ 
				Console.Error.WriteLine(e.ToString()); 
			}
		}

		#endregion
	}

	/// <summary>
	/// Plays a recorded voice sample chosen from a file.
	/// </summary>
	public class RecordVoiceItem : V.Core.vc22_f
	{
		#region Constructor & Destructor

		public RecordVoiceItem() {}

		#endregion
		#region Properties

		/// <summary>
		/// Icon name.
		/// </summary>
		public override string d() { return "HelpRecordVoice"; }

		/// <summary>
		/// Enabled.
		/// </summary>
		public override bool a() { return true; } 

		/// <summary>
		/// Begin group.
		/// </summary>
		public override bool e() { return true; }
		
		/// <summary>
		/// Tip.
		/// </summary>
		public override string b() { return V.Lang.vc22_b.a().f("helprecordvoice", "Record Voice"); }

		/// <summary>
		/// Toplevel item.
		/// </summary>
		public override MenuItem i() 
		{ 
			// Builds the menu entry by hand instead of calling the base method, so its Enabled
			// state comes from vc22_x.a() and not from a().
			V.Forms.vc22_o item = new V.Forms.vc22_o();
				
			item.Text = b(); item.a(f()); item.Enabled = V.Forms.vc22_x.a();

			item.Disposed += new EventHandler(p);
			item.Click += new EventHandler(d);

			// The entry is added to the base list so that the base class sees it together with its
			// other items.
			base.b.Add(item);

			return item; 
		}

		/// <summary>
		/// Menu path.
		/// </summary>		
		public override string[] c() { return new string[] { V.Lang.vc22_b.a().f("help", "Help") }; } 

		/// <summary>
		/// Toolbar bitmap.
		/// </summary>
		public override Bitmap f() { return Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.HelpRecordV.png")) as Bitmap; }

		/// <summary>
		/// Description of item.
		/// </summary>
		public override string g() { return V.Lang.vc22_b.a().b("helprecordvoice", "Record Voice"); }

		#endregion
		#region Methods

		protected override void a(object sender, EventArgs args)
		{
			try
			{
				// The file dialog opens only while the player is inactive.
				if (!V.Forms.vc22_w.a().u())
				{
					OpenFileDialog dialog = new OpenFileDialog();

					dialog.Title = V.Lang.vc22_b.a().f("openproject", "Open...");
					dialog.Filter = @"xml files (*.xml)|*.xml";
					dialog.InitialDirectory = V.Forms.vc22_w.a().m();

					if (dialog.ShowDialog() == DialogResult.OK)
					{
						V.Forms.vc22_w.a().a(dialog.FileName, true);
					}
				}
			}
			catch (Exception e) 
			{ 
				Console.Error.WriteLine(e.ToString()); 
			}
		}

		#endregion
	}

	/// <summary>
	/// Selects the speed of the help player.
	/// </summary>
	public class PlayerSpeedItem : V.Core.vc22_f
	{
		#region Constructor & Destructor

		public PlayerSpeedItem() {}
		
		#endregion
		#region Properties

		/// <summary>
		/// Icon name.
		/// </summary>
		public override string d() { return "HelpPlayerSpeed"; }

		/// <summary>
		/// Enabled.
		/// </summary>
		public override bool a() { return true; } 
		
		/// <summary>
		/// Tip.
		/// </summary>
		public override string b() { return V.Lang.vc22_b.a().f("helpplayerspeed", "Player Speed"); }

		/// <summary>
		/// Toplevel item.
		/// </summary>
		public override MenuItem i() 
		{ 
			// Extends the base menu item with one submenu entry per speed.
			V.Forms.vc22_o item = base.i() as V.Forms.vc22_o;

			// The entries must stay in the order 1, 1/2, 1/4, 1/8, because UpdateSpeedChecks maps
			// them by position to the values 1, 2, 4 and 8.
			item.MenuItems.Add(new V.Forms.vc22_o("1", new EventHandler(OnSpeedFull)));
			item.MenuItems.Add(new V.Forms.vc22_o("1/2", new EventHandler(OnSpeedHalf)));
			item.MenuItems.Add(new V.Forms.vc22_o("1/4", new EventHandler(OnSpeedQuarter)));
			item.MenuItems.Add(new V.Forms.vc22_o("1/8", new EventHandler(OnSpeedEighth)));
			
			UpdateSpeedChecks();

			return item; 
		}

		/// <summary>
		/// Menu path.
		/// </summary>		
		public override string[] c() { return new string[] { V.Lang.vc22_b.a().f("help", "Help") }; } 

		#endregion
		#region Methods

		/// <summary>
		/// Checks the submenu entry whose position value matches the current speed v(). The value
		/// doubles per entry: the first entry is 1, the second 2, the third 4 and the fourth 8. If
		/// v() is any other value, no entry is checked.
		/// </summary>
		protected void UpdateSpeedChecks()
		{
			try
			{
				foreach (MenuItem item in base.b)
				{
					int index = 1;

					foreach (MenuItem subitem in item.MenuItems)
					{
						subitem.Checked = V.Forms.vc22_w.a().v() == index;	

						index *= 2;
					}
				}
			}
			catch (Exception e) 
			{ 
				Console.Error.WriteLine(e.ToString()); 
			}
		}

		private void OnSpeedFull(object sender, EventArgs args) 
		{ 
			V.Forms.vc22_w.a().a(1); UpdateSpeedChecks(); 
		}
		private void OnSpeedHalf(object sender, EventArgs args) 
		{ 
			V.Forms.vc22_w.a().a(2); UpdateSpeedChecks(); 
		}
		private void OnSpeedQuarter(object sender, EventArgs args) 
		{ 
			V.Forms.vc22_w.a().a(4); UpdateSpeedChecks(); 
		}
		private void OnSpeedEighth(object sender, EventArgs args) 
		{ 
			V.Forms.vc22_w.a().a(8); UpdateSpeedChecks(); 
		}

		#endregion
	}

	/// <summary>
	/// Offers help samples for the items that have one.
	/// </summary>
	public class WhatIsThisItem : V.Core.vc22_f
	{
		private ArrayList helpItems = new ArrayList();
		private Hashtable menuItemNames = new Hashtable();

		#region Constructor & Destructor

		public WhatIsThisItem() {}

		public override void b8() 
		{ 
			try 
			{
				this.helpItems.Clear();
				this.menuItemNames.Clear();
			}
			catch (Exception e) 
			{ 
				Console.Error.WriteLine(e.ToString()); 
			}

			base.b8 ();
		}

		#endregion
		#region Properties

		/// <summary>
		/// Icon name.
		/// </summary>
		public override string d() { return "HelpWhatIsThis"; }

		/// <summary>
		/// Enabled.
		/// </summary>
		public override bool a() { return true; } 
		
		/// <summary>
		/// Tip.
		/// </summary>
		public override string b() { return V.Lang.vc22_b.a().f("helpwhatisthis", "What is This?"); }

		/// <summary>
		/// Menu path.
		/// </summary>		
		public override string[] c() { return new string[] { V.Lang.vc22_b.a().f("help", "Help") }; } 

		#endregion
		#region Methods

		/// <summary>
		/// Keeps only the items that have an icon name and a matching "&lt;name&gt;.xml" file under
		/// the "what is this" folder. The name is lowercased, so "FileSave" looks for
		/// "filesave.xml". It then rebuilds the submenu.
		/// </summary>
		public void SetItems(ArrayList items) 
		{ 
			try 
			{ 
				this.helpItems.Clear();

				foreach (object item in items)
				{
					if (item is V.Core.vc22_f && (item as V.Core.vc22_f).d() != null)
					{
						string name = Path.Combine(Path.Combine(V.Core.vc22_l.c().v(), "what is this"), (item as V.Core.vc22_f).d().ToLower() + ".xml");

						if (File.Exists(name)) { this.helpItems.Add(item); }
					}
				}
				
				RebuildMenu(); 
			}
			catch (Exception e) 
			{ 
				Console.Error.WriteLine(e.ToString()); 
			}
		}
		
		protected void RebuildMenu()
		{
			try
			{
				// The name map and the existing submenu entries are cleared before each rebuild
				// adds the entries again.
				this.menuItemNames.Clear();

				foreach (V.Forms.vc22_o item in base.b)
				{
					item.MenuItems.Clear();

					foreach (V.Core.vc22_f subitem in this.helpItems) 
					{
						V.Forms.vc22_o menuitem = new V.Forms.vc22_o();

						menuitem.Text = subitem.b();
						menuitem.a(subitem.f());

						menuitem.Click += new EventHandler(OnHelpItemClick); 
						item.MenuItems.Add(menuitem);

						// Maps the menu entry itself to the lowercased icon name. The click
						// handler looks the file up by sender, so the key must be this same
						// instance.
						this.menuItemNames[menuitem] = subitem.d().ToLower();
					}
				}
			}
			catch (Exception e) 
			{ 
				Console.Error.WriteLine(e.ToString()); 
			}
		}

		/// <summary>
		/// The submenu is rebuilt after the base handler g has run.
		/// </summary>
		protected override void g(object sender, EventArgs args) { base.g(sender, args); RebuildMenu(); }

		private void OnHelpItemClick(object sender, EventArgs args) 
		{
			try
			{
				// Clicks from entries not in the map, or clicks made while the player is active,
				// are ignored. The file's existence is checked again because it may have been
				// removed since the menu was built.
				if (this.menuItemNames.Contains(sender) && !V.Forms.vc22_w.a().u())
				{
					string name = Path.Combine(Path.Combine(V.Core.vc22_l.c().v(), "what is this"), (this.menuItemNames[sender] as string) + ".xml"); 
						
					if (File.Exists(name)) { V.Forms.vc22_w.a().a(name, false); }
				}
			}
			catch (Exception e) 
			{ 
				Console.Error.WriteLine(e.ToString()); 
			}
		}

		#endregion
	}

	/// <summary>
	/// Runs the presentation demo.
	/// </summary>
	public class PresentationModeItem : V.Core.vc22_f
	{
		#region Constructor & Destructor

		public PresentationModeItem() {}

		#endregion
		#region Properties

		/// <summary>
		/// Icon name.
		/// </summary>
		public override string d() { return "PresentMode"; }

		/// <summary>
		/// Enabled.
		/// </summary>
		public override bool a() { return true; } 

		/// <summary>
		/// Begin group.
		/// </summary>
		public override bool e() { return true; }
		
		/// <summary>
		/// Tip.
		/// </summary>
		public override string b() { return V.Lang.vc22_b.a().f("presentmode", "Presentation Mode"); }

		/// <summary>
		/// Menu path.
		/// </summary>		
		public override string[] c() { return new string[] { V.Lang.vc22_b.a().f("help", "Help") }; } 

		/// <summary>
		/// Toolbar bitmap.
		/// </summary>
		public override Bitmap f() { return Bitmap.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.HelpPlay.png")) as Bitmap; }

		#endregion
		#region Methods

		protected override void d(object sender, EventArgs args) 
		{
			if (V.Forms.vc22_w.a().u()) 
			{
				return;
			}

			try
			{
				// The previous demo is given d() before a new one replaces it. The field is
				// static, so this holds across all instances.
				if (demo != null) 
				{
					demo.d();
				}
				// The constructed object is never null, so the null check here always passes.
				if ((demo = new V.Forms.vc22_w.h(V.Core.vc22_l.c().a(@"help\demo.xml", false))) != null) 
				{
					demo.b();
				}
			}
			catch (Exception e) 
			{ 
				Console.Error.WriteLine(e.ToString()); 
			}
		}

		public static V.Forms.vc22_w.h demo = null;

		#endregion
	}

	/// <summary>
	/// Sends a request to testing.
	/// </summary>
	public class RequestToTestItem : V.Core.vc22_f
	{
		#region Constructor & Destructor

		public RequestToTestItem() {}

		#endregion
		#region Properties

		/// <summary>
		/// Enabled.
		/// </summary>
		public override bool a() { return true; } 
		
		/// <summary>
		/// Tip.
		/// </summary>
		public override string b() { return V.Lang.vc22_b.a().f("requesttotest", "Send Request To Testing"); }

		/// <summary>
		/// Menu path.
		/// </summary>		
		public override string[] c() { return new string[] { V.Lang.vc22_b.a().f("help", "Help") }; } 

		#endregion
		#region Methods

		protected override void d(object sender, EventArgs args) { ShowRequestDialog(); }

		public static void ShowRequestDialog() 
		{ 
			// Needs both a current project and a main control. Returns early while the player is
			// active.
			if (V.Core.vc22_w.i() == null || V.Core.vc22_w.l() == null) 
			{
				return;
			}
			if (V.Forms.vc22_w.a().u()) 
			{
				return;
			}

			try 
			{
				V.Forms.vc22_l form = new V.Forms.vc22_l(V.Core.vc22_w.i());

				if (form.ShowDialog() != DialogResult.OK) { return; }

				// a4() runs only after the dialog returns OK. Its failure is shown as a warning,
				// using the exception message only.
				try { V.Core.vc22_w.i().a4(); } 
				catch (Exception e) { MessageBox.Show(e.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning); }
			}
			catch (Exception e) 
			{ 
				Console.Error.WriteLine(e.ToString()); 
			}
		}

		#endregion
	}

	/// <summary>
	/// Opens the product home page.
	/// </summary>
	public class HomePageItem : V.Core.vc22_f
	{
		#region Constructor & Destructor

		public HomePageItem() {} 

		#endregion
		#region Properties

		/// <summary>
		/// Icon name.
		/// </summary>
		public override string d() { return "HomePage"; }

		/// <summary>
		/// Enabled.
		/// </summary>
		public override bool a() { return true; } 
		
		/// <summary>
		/// Tip.
		/// </summary>
		public override string b() { return V.Lang.vc22_b.a().f("helponline", "Virtual CRASH Online") + " (" + V.Core.vc22_l.b() + ")"; }

		/// <summary>
		/// Menu path.
		/// </summary>		
		public override string[] c() { return new string[] { V.Lang.vc22_b.a().f("help", "Help") }; } 

		#endregion
		#region Methods

		protected override void d(object sender, EventArgs args) 
		{
			if (V.Forms.vc22_w.a().u()) 
			{
				return;
			}

			try 
			{
				Process.Start(@"IExplore.exe", string.Format(@"http://{0}", V.Core.vc22_l.b())); 
			}
			catch (Exception e) 
			{ 
				Console.Error.WriteLine(e.ToString()); 
			}
		}
		#endregion
	}
	/// <summary>
	/// Writes a mail to technical support.
	/// </summary>
	public class TechSupportItem : V.Core.vc22_f
	{
		#region Constructor & Destructor

		public TechSupportItem() {}
		
		#endregion
		#region Properties

		/// <summary>
		/// Icon name.
		/// </summary>
		public override string d() { return "TechSupport"; }

		/// <summary>
		/// Enabled.
		/// </summary>
		public override bool a() { return true; } 
		
		/// <summary>
		/// Tip.
		/// </summary>
		public override string b() { return V.Lang.vc22_b.a().f("helpsupport", "Technical Support") + " (" + V.Core.vc22_l.a() + ")"; }

		/// <summary>
		/// Menu path.
		/// </summary>		
		public override string[] c() { return new string[] { V.Lang.vc22_b.a().f("help", "Help") }; } 

		#endregion
		#region Methods

		protected override void d(object sender, EventArgs args) 
		{
			if (V.Forms.vc22_w.a().u()) 
			{
				return;
			}

			try 
			{
				// The mail is sent only when a main control exists, because its top-level window
				// handle is passed to Mail.Send.
				if (V.Core.vc22_w.l() != null) 
				{
					Mail.Send(V.Core.vc22_w.l().TopLevelControl.Handle, V.Core.vc22_l.a(), @"Virtual CRASH 2.0 - Technical Support", string.Empty); 
				}
			}
			catch (Exception e) 
			{ 
				Console.Error.WriteLine(e.ToString()); 
			}
		}

		#endregion
	}

	/// <summary>
	/// Opens the product page on Facebook.
	/// </summary>
	public class FacebookItem : V.Core.vc22_f
	{
		#region Constructor & Destructor

		public FacebookItem() {}
		
		#endregion
		#region Properties

		/// <summary>
		/// Icon name.
		/// </summary>
		public override string d() { return "Facebook"; }

		/// <summary>
		/// Enabled.
		/// </summary>
		public override bool a() { return true; } 
		
		/// <summary>
		/// Tip.
		/// </summary>
		public override string b() { return V.Lang.vc22_b.a().f("facebook", "Virtual CRASH on Facebook") + " (www.facebook.com)"; }

		/// <summary>
		/// Menu path.
		/// </summary>		
		public override string[] c() { return new string[] { V.Lang.vc22_b.a().f("help", "Help") }; } 

		#endregion
		#region Methods

		protected override void d(object sender, EventArgs args) 
		{
			if (V.Forms.vc22_w.a().u()) 
			{
				return;
			}

			try 
			{
				Process.Start(@"IExplore.exe", @"http://www.facebook.com/group.php?gid=000000000000&v=wall"); 
			}
			catch (Exception e) 
			{ 
				Console.Error.WriteLine(e.ToString()); 
			}
		}

		#endregion
	}
}
