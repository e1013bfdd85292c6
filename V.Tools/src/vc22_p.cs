/*
 * An Exit command whose handler closes the top-level form of vc22_w.l(), logging any error instead
 * of throwing.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using V.Core;
using V.Lang;

namespace V.Tools
{
	public class vc22_p : V.Core.vc22_f
	{
		public vc22_p()
		{ }
		
		public override string d() {
			return "Exit";
		}
		public override bool a() {
			return true;
		}
		
		public override string b() {
			return V.Lang.vc22_b.a().f("exit", "Exit");
		}
		
		public override string[] c() {
			return new string[]{ V.Lang.vc22_b.a().f("project", "Project")};
		}
		
		/// <summary>
		/// Overrides d rather than a; nothing happens when l() is null.
		/// </summary>
		protected override void d(object A_0, EventArgs A_1)
		{
			try
			{
				if(V.Core.vc22_w.l() != null) (V.Core.vc22_w.l().TopLevelControl as Form).Close();
			}
			catch(Exception ex) { Console.Error.WriteLine(ex); }
		}
	}
}
