/*
 * Reads an xdt text file picked in a file dialog into two curves. Each curve takes its time from
 * the first numeric column of a data row; the first curve takes its value from the second numeric
 * column and the second curve from the third. Each line is handled according to its section: a
 * "title" key in [MeasurementDescription] names both curves, and [Data] rows are parsed with every
 * other row dropped. Each curve with more than one point is moved by getShift through shiftCurve
 * and then passed to vc22_w.i().bd().a, after which a vc22_y form may be opened. The d event
 * handler starts import.
 */
using System.Windows.Forms;

namespace V.Tools
{
    using Core;

    // telemetry import (xdt format)
    public class ImportXLMeter : Core.vc22_f
    {
        public ImportXLMeter() {}

        // mode name
        public override string d() { return "ImportXLMeter"; }

        // uses views
        public override bool a() { return true; }

        // menu entry
        public override string b() { return Lang.vc22_b.a().f("importxlm", "XL Meter..."); }

        // submenu entries
        public override string[] c() { return new string[] { Lang.vc22_b.a().f("project", "Project"), Lang.vc22_b.a().f("import", "Import")}; }

        // calculate shift between points
        protected static double getShift(Core.vc22_d.b curve)
		{
			try
			{
                double num = 0;
                double num2 = 0;
                int index = curve.points.Count - 1;
                // Averages over at most the last 17 points, index - 16 through index; for a curve
                // of 5 points num4 clamps to 0 and all of them are used.
                int num4 = System.Math.Max(index - 16, 0);
                double y = ((Core.vc22_d.b.a)curve.points[index]).y;

				for(int i = num4; i <= index; i++)
				{
					// The weight falls off with distance from the end: the last point weighs 1,
					// the one before it 0.5, then 1/3, and so on.
					double w = 1.0 / (index - i + 1);
                    num += (((Core.vc22_d.b.a)curve.points[i]).y - y) * w;
					num2 += w;
				}

				// Equals the weighted mean of the window's y values, summed as offsets from the
				// last y. Example: y values 1 and 3 give num = (1 - 3) * 0.5 = -1 and num2 = 1.5,
				// so the result is 3 - 0.667 = 2.333.
				return (y + num / num2);
			}
			catch(System.Exception e)
			{
				System.Console.Error.WriteLine(e);
			}
			// Reached only after an exception, such as an empty curve where index is -1; a shift
			// of 0 leaves the curve unchanged.
			return 0;
		}

        // shift curve
        protected static void shiftCurve(Core.vc22_d.b curve, double shift)
		{
			try
			{
				foreach(Core.vc22_d.b.a a in curve.points)
				{
					// Points are changed in place, so afterwards the weighted tail average found
					// by getShift sits at zero.
					a.y -= shift;
				}
			}
			catch(System.Exception e)
			{
				System.Console.Error.WriteLine(e);
			}
		}

        // open file dialog (xdt format)
        public static void import()
        {
            // Both are needed later: curves go to vc22_w.i(), and the optional form is owned by
            // the top-level form of vc22_w.l().
            if (Core.vc22_w.i() == null || Core.vc22_w.l() == null)
                return;

            try
            {
                System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
                openFileDialog.Title = Lang.vc22_b.a().f("importxlm", "XL Meter...");
                openFileDialog.Filter = "xdt files (*.xdt)|*.xdt|All files (*.*)|*.*";
                openFileDialog.RestoreDirectory = true;

                if (openFileDialog.ShowDialog() != DialogResult.OK) return;
                using (System.IO.TextReader sr = new System.IO.StreamReader(openFileDialog.FileName))
                {
                    // A fixed en-US format keeps '.' as the decimal separator whatever the machine
                    // culture; commas in data rows are turned into dots before parsing.
                    System.Globalization.NumberFormatInfo format = new System.Globalization.CultureInfo("en-US", false).NumberFormat;

                    // Both curves use s for time and m/s2 for values; their names start empty and
                    // are filled from the title and a suffix at the end.
                    Core.vc22_d.b c = new Core.vc22_d.b(string.Empty, "s", "m/s2", System.Drawing.Color.Red);
                    Core.vc22_d.b c2 = new Core.vc22_d.b(string.Empty, "s", "m/s2", System.Drawing.Color.Blue);

                    string line = null;
                    int count = 0; // data line counter, every second line is used
                    int section = 0; // 1 = measurement description, 2 = data

                    string ll;
                    string[] descr;
                    string key;
                    string[] split;
                    int index;
                    double px;
                    double py;
                    while ((line = sr.ReadLine()) != null)
                    {
                        ll = line.Trim().ToLower();
                        if (ll.StartsWith("["))
                        {
                            if (ll == "[measurementdescription]")
                            {
                                section = 1;
                                continue;
                            }
                            if (ll == "[data]")
                            {
                                section = 2;
                                continue;
                            }
                            // Any other bracketed header ends the current section, and the header
                            // line itself then matches no case in the switch.
                            section = 0;
                        }

                        switch (section)
                        {
                            case 1:
                                try
                                {
                                    // Only the text between the first and second '=' is kept as
                                    // the value; lines without '=' are ignored.
                                    descr = line.Split(new char[] { '=' });
                                    if (descr != null && descr.Length > 1)
                                    {
                                        key = descr[0].Trim().ToLower();
                                        if (key == "title")
                                        {
                                            c.name = descr[1].Trim();
                                            c2.name = descr[1].Trim();
                                        }
                                    }
                                }
                                catch(System.Exception e)
                                {
                                    System.Console.Error.WriteLine(e);
                                }
                                break;
                            case 2:
                                try
                                {
                                    // The counter is never reset, so across all [data] sections
                                    // the 1st, 3rd, 5th ... data lines are kept and the rest
                                    // skipped; this break leaves the switch.
                                    if (count++ % 2 != 0)
                                        break;

                                    // Repeated separators produce empty tokens; these and any
                                    // non-numeric tokens fail TryParse and do not advance the
                                    // column index.
                                    split = line.Replace(",", ".").Split(new char[] {' ', '\t'});
                                    index = 0; // column index
                                    px = 0; // time
                                    py = 0; // value

                                    if (split != null)
                                    {
                                        foreach (string token in split)
                                        {
                                            double v = 0; // value
                                            if (double.TryParse(token, System.Globalization.NumberStyles.Any, format, out v))
                                            {
                                                // Example: "0.02 0,5 9.81" gives c the point (0.02,
                                                // 0.5) and c2 the point (0.02, 9.81); a fourth
                                                // number would only overwrite py.
                                                if (index == 0) px = v; else py = v;
                                                if (index == 1)
                                                {
                                                    c.points.Add(new Core.vc22_d.b.a(px, py));
                                                }

                                                if (index == 2)
                                                {
                                                    c2.points.Add(new Core.vc22_d.b.a(px, py));
                                                }
                                                index++;
                                            }
                                        }
                                    }
                                }
                                catch(System.Exception e)
                                {
                                    System.Console.Error.WriteLine(e);
                                }
                                break;
                        }
                    }
                    // Example: title "Run 1" gives "Run 1 - longitudinal acceleration"; without a
                    // title the name is just "longitudinal acceleration".
                    c.name += (c.name.Length > 0 ? " - longitudinal acceleration" : "longitudinal acceleration");
                    c2.name += (c2.name.Length > 0 ? " - vertical acceleration" : "vertical acceleration");

                    // A curve must have at least two points to be shifted and added; a shorter one
                    // is dropped.
                    if (c.points.Count > 1)
                    {
                        shiftCurve(c, getShift(c));
                        Core.vc22_w.i().bd().a(c);
                    }

                    if (c2.points.Count > 1)
                    {
                        shiftCurve(c2, getShift(c2));
                        Core.vc22_w.i().bd().a(c2);
                    }
                    
                    // The form opens only when vc22_ab.e() is true, or when both bp() and @do() >
                    // 0 hold on vc22_w.i(), and in either case only if at least one curve was
                    // added.
                    if (Core.vc22_ab.e() || (Core.vc22_w.i().bp() && Core.vc22_w.i().@do() > 0))
                    {
                        if (c.points.Count > 1 || c2.points.Count > 1)
                        {
                            // The index passed is bd().i() - 1, taken from the same object the
                            // curves were added to.
                            Forms.vc22_y des = new Forms.vc22_y(Core.vc22_w.i().bd(), Core.vc22_w.i().bd().i() - 1);
                            des.Owner = (Core.vc22_w.l().TopLevelControl as System.Windows.Forms.Form);
                            des.Show();
                        }
                    }
                }
            }
            catch(System.Exception e)
            {
                // Dialog, file and parse errors all end here and are only written to standard
                // error.
                System.Console.Error.WriteLine(e);
            }
        }
        
        protected override void d(object sender, System.EventArgs args)
        {
            // When Forms.vc22_w.a().u() is true, the menu action does nothing.
            if (Forms.vc22_w.a().u()) return;
            import();
        }
    }
}
