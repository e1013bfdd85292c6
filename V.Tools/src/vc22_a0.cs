/*
 * Draws a one-page bill by first stretching an embedded bill image over the page margins and then
 * printing text fields over it. Each field sits at a fixed fraction of the margin width and
 * height, so the layout scales with the paper and the margins. Values come from vc22_w.i(): the
 * price is chosen from @do(), and the percentage comes from dn(). Any error is written to standard
 * error, and the page still ends without further pages.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using V.Core;

namespace V.Tools
{
	public class vc22_a0 : PrintDocument
	{
		public vc22_a0()
		{
			// Starts from new page settings forced to portrait, since every field position below
			// is measured as a fraction of the upright margin box.
			this.DefaultPageSettings = new System.Drawing.Printing.PageSettings();
			this.DefaultPageSettings.Landscape = false;
		}

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
			base.OnPrintPage(e);

			try
			{
				// If either object is null nothing is drawn, but the page is still ended below.
				if (vc22_w.i() != null && vc22_w.l() != null)
				{
					using(Bitmap bill = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.bill.gif")))
						e.Graphics.DrawImage(bill, e.MarginBounds);
					
					using(Font font = new Font("Times New Roman", 10))
					{
						using(StringFormat format = new StringFormat())
						{
							format.Alignment = StringAlignment.Near;
							format.LineAlignment = StringAlignment.Near;

							string orderID = String.Empty;
							// The price is 40 when @do() returns 1 and 4 for any other value; it
							// feeds all three amount cells and both percentage lines.
							double price = ((vc22_w.i().@do() == 1) ? 40 : 4);

							// Pads the parsed number to ten digits, so "123" becomes "0000000123";
							// if d9() is not an integer, the error is logged and the number prints
							// blank after "No.: ".
							try { orderID = Int32.Parse(vc22_w.i().d9()).ToString("d10"); }
							catch(Exception err){ Console.Error.WriteLine(err); }

							{
								Font nfont = new Font("Times New Roman", 14);
								// Each position is a fraction of the margin box plus its origin;
								// with a box 600 wide at X 50, this x is 0.63*600+50 = 428.
								try { e.Graphics.DrawString("No.: " + orderID, nfont, Brushes.Black, 0.63f * e.MarginBounds.Width + e.MarginBounds.X, 0.009f * e.MarginBounds.Height + e.MarginBounds.Y, format); }
								finally { if (nfont != null) nfont.Dispose(); }
							}

							e.Graphics.DrawString(vc22_w.i().dg(), font, Brushes.Black, 0.51f * e.MarginBounds.Width + e.MarginBounds.X, 0.06f * e.MarginBounds.Height + e.MarginBounds.Y, format);

							e.Graphics.DrawString(vc22_w.i().b(), font, Brushes.Black, 0.66f * e.MarginBounds.Width + e.MarginBounds.X, 0.195f * e.MarginBounds.Height + e.MarginBounds.Y, format);
							e.Graphics.DrawString(vc22_w.i().b(), font, Brushes.Black, 0.66f * e.MarginBounds.Width + e.MarginBounds.X, 0.212f * e.MarginBounds.Height + e.MarginBounds.Y, format);

							e.Graphics.DrawString(vc22_w.i().ap(), font, Brushes.Black, 0.51f * e.MarginBounds.Width + e.MarginBounds.X, 0.267f * e.MarginBounds.Height + e.MarginBounds.Y, format);

							e.Graphics.DrawString("Virtual CRASH project", font, Brushes.Black, 0.01f * e.MarginBounds.Width + e.MarginBounds.X, 0.42f * e.MarginBounds.Height + e.MarginBounds.Y, format);
							e.Graphics.DrawString("1", font, Brushes.Black, 0.50f * e.MarginBounds.Width + e.MarginBounds.X, 0.42f * e.MarginBounds.Height + e.MarginBounds.Y, format);
							e.Graphics.DrawString(price.ToString("f2"), font, Brushes.Black, 0.69f * e.MarginBounds.Width + e.MarginBounds.X, 0.42f * e.MarginBounds.Height + e.MarginBounds.Y, format);
							e.Graphics.DrawString(price.ToString("f2"), font, Brushes.Black, 0.87f * e.MarginBounds.Width + e.MarginBounds.X, 0.42f * e.MarginBounds.Height + e.MarginBounds.Y, format);
							e.Graphics.DrawString(price.ToString("f2"), font, Brushes.Black, 0.87f * e.MarginBounds.Width + e.MarginBounds.X, 0.623f * e.MarginBounds.Height + e.MarginBounds.Y, format);

							e.Graphics.DrawString(vc22_w.i().dn().ToString("f2") + "%", font, Brushes.Black, 0.69f * e.MarginBounds.Width + e.MarginBounds.X, 0.642f * e.MarginBounds.Height + e.MarginBounds.Y, format);
							// The percentage amount: with price 40 and dn() 20 this prints
							// 40*20/100 = 8.00, and the next line prints the price scaled by one
							// plus that percentage.
							e.Graphics.DrawString((price * vc22_w.i().dn() / 100).ToString("f2"), font, Brushes.Black, 0.87f * e.MarginBounds.Width + e.MarginBounds.X, 0.642f * e.MarginBounds.Height + e.MarginBounds.Y, format);
							e.Graphics.DrawString((price * (1 + vc22_w.i().dn() / 100)).ToString("f2"), font, Brushes.Black, 0.87f * e.MarginBounds.Width + e.MarginBounds.X, 0.661f * e.MarginBounds.Height + e.MarginBounds.Y, format);
                        }
					}
				} // fi 
			}
            catch (Exception err) { Console.Error.WriteLine(err); }

			// This is set outside the try, so even after an error the document ends after this
			// single page.
			e.HasMorePages = false;

		} // end of protected override void OnPrintPage(PrintPageEventArgs e)
	} // end of public class vc22_a0 : PrintDocument
} // end of namespace V.Tools
