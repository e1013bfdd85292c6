/*
 * Opens a project, either by importing a DXF drawing through vc22_n or by reading an encrypted XML
 * project file. The static a(fileName) first offers to save unsaved changes and shows a file
 * dialog when fileName is null. It then clears the current state and loads between the k() and w()
 * calls on the undo-redo object. The private a(path, useAlternateKey) decrypts and deserializes
 * the file, and its caller retries once with the alternate IV. The menu action only calls a(null).
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing;
using V.Core;
using V.Core.UndoRedo;
using V.Forms;
using V.Lang;
using vc22_w = V.Core.vc22_w;

namespace V.Tools
{
	public class vc22_c : vc22_f
	{
		public vc22_c()
		{
		}

		public override string d() { return "FileOpen"; }
		public override bool h() { return true; }
		public override bool a() { return true; }
		public override bool e() { return true; }

		public override string b() { return vc22_b.a().f("openproject", "Open..."); }

		public override string[] c() { return new string[]{ vc22_b.a().f("project", "Project") }; }

		public override Bitmap f() { return (Bitmap)(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.FileOpen.png"))); }

		public override string g() { return vc22_b.a().b("openproject", "Open Project"); }

		/// <summary>
		/// Returns false when vc22_w.i() is null or when opening, decrypting or deserializing
		/// throws; otherwise it returns true.
		/// </summary>
		private static bool a(string path, bool useAlternateKey)
		{
            if (vc22_w.i() == null)
				return false;

            bool ac = true;

			Cursor.Current = Cursors.WaitCursor;
            try
            {
                // SymmetricAlgorithm.Create() gives the platform's default algorithm; the key is
                // always vc22_a.en, and only the IV switches between eo and ep.
                System.Security.Cryptography.SymmetricAlgorithm sa = SymmetricAlgorithm.Create();
				FileStream _is = new FileStream(path, FileMode.Open, FileAccess.Read);
                CryptoStream cs = new CryptoStream(_is, sa.CreateDecryptor(vc22_a.en, useAlternateKey ? vc22_a.ep : vc22_a.eo), CryptoStreamMode.Read);

				XmlSerializer xmls = new XmlSerializer(typeof(V.Core.vc22_c), V.Core.vc22_c.a());

				try
				{
					// Holds the project folder only while Deserialize runs; the finally resets it
					// to null even when reading fails.
					vc22_w.deserializationDir = Path.GetDirectoryName(path);

					xmls.Deserialize(cs);

                    vc22_w.i().an();
                    vc22_w.i().k(path);
                    vc22_w.i().b(true);
				}
				finally
				{
					cs.Close();   // close cryptostream
					_is.Close(); // close file

					vc22_w.deserializationDir = null;
				}
            }
            catch(Exception err)
            {
                // Any failure, including a missing file or a wrong IV, lands here and makes the
                // method return false.
                new V.Core.vc22_c().b(true);
				Console.Error.WriteLine(err);
				ac = false;
            }

            Cursor.Current = Cursors.Default;
			return ac;
		}

		public static void a(string fileName)
		{
            if (vc22_w.i() == null || vc22_w.l() == null)
				return;

			bool loaded = true;

            try
            {
                // The save prompt is skipped when u() or c8() is true; Cancel, or Yes followed by
                // a failed vc22_a.a(false), aborts the open.
                if (!V.Forms.vc22_w.a().u() && !vc22_w.i().c8())
                {
                    DialogResult res = MessageBox.Show(String.Format(vc22_b.a().c("savechanges", "Save changes to [{0}]?"), (vc22_w.i().d1() != null) ? vc22_w.i().d1() : "untitled"), Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
					if (res == DialogResult.Cancel)
						return;
					if (res == DialogResult.Yes && !vc22_a.a(false))
						return;
                }

                if (fileName == null)
                {
                    OpenFileDialog ofd = new OpenFileDialog();
                    ofd.Title = vc22_b.a().f("openproject", "Open...");
					ofd.Filter = "vcp files (*.vcp)|*.vcp|dxf files (*.dxf)|*.dxf|All files (*.*)|*.*";
					if (vc22_l.c().l() != null && vc22_l.c().l().Trim().Length > 0)
						ofd.InitialDirectory = vc22_l.c().l();
					else
						ofd.RestoreDirectory = true;  // restore working directory after select directory

                    if (ofd.ShowDialog() != DialogResult.OK)
                        return;

					fileName = ofd.FileName;
					// This DXF branch runs only for a path picked in the dialog; it imports,
					// refreshes and returns without the decrypting load below.
					if (Path.GetExtension(fileName).ToLower() == ".dxf")
					{
						try
						{
							vc22_w.i().c1();
							
							vc22_n.dxf_Import(vc22_w.i().dxf = fileName);
                            vc22_w.i().ea();
							
							vc22_w.a(true);
							vc22_w.a(0, -1, false, -1);
						}
						catch(Exception err){ Console.Error.WriteLine(err); }

						return;
					}
                }

				// Passes a lowercased, shortened name: with base folder C:\Data and file
				// C:\Data\Crash.vcp, the text passed is crash.vcp.
				V.Forms.vc22_w.a().c(vc22_w.l().TopLevelControl, fileName.ToLower().Replace(vc22_l.c().i().ToLower() + Path.DirectorySeparatorChar, ""));

                // k() here and w() in the finally surround the whole load, so the closing call
                // runs even if loading throws.
                V.Core.UndoRedo.vc22_a.a().k();
                try
				{
					V.Core.UndoRedo.vc22_a.a().b();

                    // Raised for the load and lowered twice, at the end of the try and again after
                    // the catch, so an exception cannot leave it set.
                    vc22_w.deserialize = true;
                    vc22_w.i().c2();
                    vc22_n.wnd_CameraReset(1);
                    vc22_n.wnd_CameraReset(0);
                    // If the primary key fails, the project is cleared again and the alternate key
                    // is tried; if that second attempt also fails, an error is shown afterwards.
                    if (Path.GetExtension(fileName).ToLower() == ".vcp" && vc22_c.a(fileName, false) == false)
                    {
                        // Clears whatever the failed first attempt may have loaded before trying
                        // the alternate IV.
                        vc22_w.i().c2();
                        if (!vc22_c.a(fileName, true))
                            loaded = false;
                    }
                    // These steps also run for a file that is not .vcp, which is never
                    // deserialized here.
                    vc22_w.i().bi();
                    vc22_w.i().de();
                    vc22_w.i().d6();
                    vc22_w.i().b(true);
                    vc22_w.deserialize = false;
                    vc22_w.i().c4();
                    vc22_w.r();
                    vc22_w.a(0, -1, false, -1);
				}
				finally
				{
					V.Core.UndoRedo.vc22_a.a().w();
				}
			}
            catch (Exception err) { Console.Error.WriteLine(err); }

			vc22_w.deserialize = false;

            try
			{
                if (!V.Forms.vc22_w.a().u())
				{
					// Only a successful load whose a5() and al() match reaches
					// vc22_l.c().c(fileName); a mismatch shows a warning instead.
					if (!loaded)
						MessageBox.Show(vc22_b.a().a("cannotopenfile", "The file could not be opened."),
							Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					else if (vc22_w.i().a5() != vc22_w.i().al())
						MessageBox.Show(vc22_b.a().a("incompatiblefileversion", "incompatible file version - the results can be different"),
							Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					else
						vc22_l.c().c(fileName);
				}
            }
            catch (Exception err) { Console.Error.WriteLine(err); }
		}

        /// <summary>
        /// Always opens through the dialog, since the file name passed is null.
        /// </summary>
        protected override void a(object sender, EventArgs e)
		{
            if (V.Forms.vc22_w.a().t())
                return;

			vc22_c.a(null);
		}
	} // end of public class vc22_c : vc22_f
} // end of namespace V.Tools
