/*
 * A mouse tool that sends view changes to vc22_w. A press records the point and picks a rotate or
 * pan cursor. With vc22_w.p() true, each move sends the offset since the previous move: to
 * vc22_w.a, anchored at the press point, when rotation applies, and to vc22_w.b, from the last
 * point, otherwise. While vc22_w.g() holds and vc22_w.a() exceeds 1000, press, move and release
 * only show the default cursor and the wheel does nothing.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using V.Core;

namespace V.Tools
{
	public class PanTool : vc22_f
	{
		/// <summary>
		/// Both cursors are read from embedded resources once per instance and are disposed in b8.
		/// </summary>
		Cursor panCursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Pan.cur"));
		Cursor rotateCursor = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Rotate.cur"));
		PointF lastPoint = PointF.Empty, currentPoint = PointF.Empty, startPoint = PointF.Empty;
		public PanTool()
		{
			// b8 removes the handler with a new delegate, which still detaches this one because
			// delegates compare equal by target and method.
			vc22_w.af(new EventHandler(OnActiveToolChanged));
		}

		public override void b8()
		{
			// A failure here is only written to standard error, so base.b8 still runs.
			try
			{
				vc22_w.ae(new EventHandler(OnActiveToolChanged));
				panCursor.Dispose();
				rotateCursor.Dispose();
			}
			catch (Exception ex) { Console.Error.WriteLine(ex); }
			base.b8();
		}

		public override string d()
		{
		    return "Pan";
		}

		public override bool h()
		{
		    return true;
		}

		public override bool a()
		{
		    return true;
		}

        public override bool e()
        {
            return true;
        }

		public override string b()
		{
			return Lang.vc22_b.a().f("pan", "Pan");
		}

		public override Control j()
		{
			Forms.vc22_a button = (Forms.vc22_a)base.j();
			button.b(vc22_w.h() == this);
			return button;
		}

        public override MenuItem i()
        {
            Forms.vc22_o menuItem = (Forms.vc22_o)base.i();
            menuItem.RadioCheck = true;
            menuItem.Checked = vc22_w.h() == this;
            return menuItem;
        }

        public override string[] c()
        {
            return new string[] { Lang.vc22_b.a().f("tools", "Tools") };
        }

		public override Bitmap f()
		{
			return (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.Pan.png"));
		}

		public override string g()
		{
			return Lang.vc22_b.a().b("pan", "Pan");
		}

		public override bool o()
		{
			return false;
		}

		public override void a(object sender, vc22_f.a args)
		{
			// All three points start at the press, so the first move's offset is measured from
			// here.
			currentPoint.X = startPoint.X = lastPoint.X = args.X;
			currentPoint.Y = startPoint.Y = lastPoint.Y = args.Y;
			if (vc22_w.g() && vc22_w.a() > 1000)
			{
				vc22_w.a(Cursors.Default);
			}
			else
			{
				// Rotation needs the right button and either vc22_w.g() false or vc22_w.a() at
				// most -1. A right press while vc22_w.a() is above -1 and at most 1000 gets the
				// pan cursor.
				bool rotate = (args.inner.Button & MouseButtons.Right) != 0 && 
					(!vc22_w.g() || (vc22_w.a() <= -1));
				vc22_w.a(rotate ? rotateCursor : panCursor);
			}
		}

		public override void d(object sender, vc22_f.a args)
		{
			vc22_w.a(vc22_w.g() && vc22_w.a() > 1000 ? Cursors.Default : panCursor);
		}

		public override void c(object sender, vc22_f.a args)
		{
			if (vc22_w.g() && vc22_w.a() > 1000)
			{
				vc22_w.a(Cursors.Default);
				return;
			}
			bool rotate = (args.inner.Button & MouseButtons.Right) != 0 && 
				(!vc22_w.g() || (vc22_w.a() <= -1));
			bool shift = args.inner is Forms.vc22_w.a ? (args.inner as Forms.vc22_w.a).shift :
				(Control.ModifierKeys & Keys.Shift) == Keys.Shift;
			vc22_w.a(rotate ? rotateCursor : panCursor);
			// Without vc22_w.p() true only the cursor changes and no offset is sent.
			if (vc22_w.p() == true)
			{
				currentPoint.X = (float)args.X;
				currentPoint.Y = (float)args.Y;
				if (rotate == true)
				{
					// Example: a press at (100,50) and moves to (110,55) then (112,55) send (10,5)
					// then (2,0), both anchored at (100,50).
					vc22_w.a(startPoint.X, startPoint.Y, currentPoint.X - lastPoint.X, currentPoint.Y - lastPoint.Y, shift);
				}
				else
				{
					vc22_w.b(lastPoint.X, lastPoint.Y, currentPoint.X - lastPoint.X, currentPoint.Y - lastPoint.Y, 
						vc22_w.g() && vc22_w.a() > -1);
				}
				// Advancing lastPoint keeps each call incremental; without it every move would
				// resend the whole offset from the press.
				lastPoint = currentPoint;
				vc22_w.c();
			}
		}

		public override void b(object sender, vc22_f.a args)
		{
			if (vc22_w.g() && vc22_w.a() > 1000)
			{
				return;
			}
			// Any positive wheel delta sends -1.0; zero or negative sends 1.0.
			vc22_w.a(args.X, args.Y, args.inner.Delta > 0 ? -1.0 : 1.0);
			vc22_w.c();
		}

		protected override void a(object sender, EventArgs args)
		{
			vc22_w.a(this);
		}

		void OnActiveToolChanged(object sender, EventArgs args)
		{
			try
			{
				// Runs on every tool change, so each button and menu item this tool made is
				// checked only while vc22_w.h() returns this tool.
				foreach (Forms.vc22_a button in base.a)
				{
					button.b(vc22_w.h() == this);
				}
				foreach (Forms.vc22_o menuItem in base.b)
				{
					menuItem.Checked = vc22_w.h() == this;
				}
			}
			catch (Exception ex) { Console.Error.WriteLine(ex); }
		}
	}
}
