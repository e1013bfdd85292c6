namespace V.Core {

using V.Forms;

using System;
using System.Drawing;
using System.Windows.Forms;



public class vc22_ad : UserControl, V.Forms.vc22_w.g {





private System.ComponentModel.Container components = null;




public vc22_ad()
{
	InitializeComponent();
	SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint, true);

	vc22_n.wnd_Create(0, Handle);

	vc22_i.themeGlobal.g(new EventHandler(DocumentView3D_ThemeChanged));
}

protected override void Dispose( bool disposing )
{
	if ( disposing )
	{
		vc22_i.themeGlobal.f(new EventHandler(DocumentView3D_ThemeChanged));

		vc22_n.wnd_Destroy(0, Handle);

		if ( components != null )
		{
			components.Dispose();
		}
	}
	base.Dispose( disposing );
}



/// <summary> 
/// Required method for Designer support - do not modify 
/// the contents of this method with the code editor.
/// </summary>
private void InitializeComponent()
{
	this.AllowDrop = true;
	this.BackColor = SystemColors.Window;
	this.ForeColor = SystemColors.WindowText;
	this.Name = "DocumentView3D";

	this.SizeChanged += new EventHandler(DocumentView3D_SizeChanged);
	this.MouseUp += new MouseEventHandler(DocumentView3D_MouseUp);
	this.MouseMove += new MouseEventHandler(DocumentView3D_MouseMove);
	this.MouseDown += new MouseEventHandler(DocumentView3D_MouseDown);
	this.MouseWheel += new MouseEventHandler(DocumentView3D_MouseWheel);
	this.MouseLeave += new EventHandler(DocumentView3D_MouseLeave);
	this.MouseEnter += new EventHandler(DocumentView3D_MouseEnter);
	this.DragEnter += new DragEventHandler(DocumentView3D_DragEnter);
	this.DragDrop += new DragEventHandler(DocumentView3D_DragDrop);
	this.DragOver += new DragEventHandler(DocumentView3D_DragOver);
}

public void UpdateWindowInvert()
{
	vc22_n.wnd_Invert(0, Handle);
}

public void UpdateWindowShowContours()
{
	vc22_n.wnd_TurnContours(0, Handle);
}

public void UpdateWindowShowEdges()
{
	vc22_n.wnd_TurnEdges(0, Handle);
}

public void UpdateWindowShowShadows()
{
	vc22_n.wnd_TurnShadows(0, Handle);
}

public void UpdateWindowShowText()
{
	vc22_n.wnd_TurnText(0, Handle);
}




protected override void OnPaint(PaintEventArgs e)
{
	vc22_w.a(e);
}

protected override void OnKeyDown(KeyEventArgs e)
{
	vc22_w.b(e);

	base.OnKeyDown(e);
}

protected override void OnKeyUp(KeyEventArgs e)
{
	vc22_w.a(e);

	base.OnKeyUp(e);
}

protected override void OnKeyPress(KeyPressEventArgs e)
{
	vc22_w.a(e);

	base.OnKeyPress(e);
}

protected override bool IsInputKey(Keys keyData)
{
	return keyData == Keys.Right || keyData == Keys.Left || keyData == Keys.Home || keyData == Keys.End || keyData == Keys.Enter;
}




void DocumentView3D_SizeChanged(object sender, EventArgs e)
{
	vc22_n.wnd_OnSize(0, Handle);
}

void DocumentView3D_MouseDown(object sender, MouseEventArgs e)
{
	vc22_w.d(sender, e);
}

void DocumentView3D_MouseUp(object sender, MouseEventArgs e)
{
	vc22_w.c(sender, e);
}

void DocumentView3D_MouseLeave(object sender, EventArgs e)
{
	vc22_w.o(sender, e);
}

void DocumentView3D_MouseEnter(object sender, EventArgs e)
{
	vc22_w.p(sender, e);
}

void DocumentView3D_MouseMove(object sender, MouseEventArgs e)
{
	vc22_w.b(sender, e);
}

void DocumentView3D_MouseWheel(object sender, MouseEventArgs e)
{
	vc22_w.a(sender, e);
}

void DocumentView3D_ThemeChanged(object sender, EventArgs e)
{
	vc22_w.ag();

	Invalidate();
}

void DocumentView3D_DragEnter(object sender, DragEventArgs e)
{
	vc22_w.c(sender, e);
}

void DocumentView3D_DragDrop(object sender, DragEventArgs e)
{
	vc22_w.b(sender, e);
}

void DocumentView3D_DragOver(object sender, DragEventArgs e)
{
	vc22_w.a(sender, e);
}





public void a(V.Forms.vc22_w.ActionType action, EventArgs args)
{
	Point screenPoint;

	string[] parts;

	string material;

	if ( args is MouseEventArgs )
	{
		MouseEventArgs mouse = args as MouseEventArgs;

		switch ( action )
		{
			case V.Forms.vc22_w.ActionType.DocumentPressMouse:
			if ( !Focused )
			{
				Focus();
			}

			DocumentView3D_MouseDown(this, mouse);

			break;

			case V.Forms.vc22_w.ActionType.DocumentReleaseMouse:
			DocumentView3D_MouseUp(this, mouse);

			break;

			case V.Forms.vc22_w.ActionType.DocumentMoveMouse:
			DocumentView3D_MouseMove(this, mouse);

			break;

			case V.Forms.vc22_w.ActionType.DocumentWheelMouse:
			DocumentView3D_MouseWheel(this, mouse);

			break;

			case V.Forms.vc22_w.ActionType.DocumentActCopyResource:
			Cursor = V.Forms.vc22_d.cursorDragCopy;
			break;

			case V.Forms.vc22_w.ActionType.DocumentActDropResource:
			screenPoint = PointToScreen(new Point(mouse.X, mouse.Y));

			if ( V.Forms.vc22_w.a().y() != null )
			{
				DocumentView3D_DragDrop(this, new DragEventArgs(V.Forms.vc22_w.a().y(), 0, screenPoint.X, screenPoint.Y, DragDropEffects.Copy, DragDropEffects.Copy));
			}

			break;
		}

		if ( mouse != null )
		{
			Cursor.Position = PointToScreen(new Point(mouse.X, mouse.Y));
		}
	}

	if ( args is V.Forms.vc22_w.k )
	{
		V.Forms.vc22_w.k dragArgs = args as V.Forms.vc22_w.k;

		switch ( action )
		{
			case V.Forms.vc22_w.ActionType.DocumentActDragMaterial:
			parts = dragArgs.param.Split(';');

			material = parts[2];

			material = vc22_l.configGlobal.a(material, false);

			material = vc22_l.configGlobal.a(material, material, new String[] { V.Forms.vc22_w.a().w() } );

			V.Core.UndoRedo.vc22_a.holdGlobal.p();

			vc22_w.i().a(new vc22_aa(vc22_w.i(), Double.Parse(parts[0]), Double.Parse(parts[1]), material), Selection.View);

			V.Core.UndoRedo.vc22_a.holdGlobal.q();

			vc22_w.i().de();

			if ( vc22_w.a(true, true) )
			{
				vc22_w.d();
			}

			break;
		}
	}

	if ( args is KeyEventArgs )
	{
		switch ( action )
		{
			case V.Forms.vc22_w.ActionType.DocumentActKeyDown:
			OnKeyDown(args as KeyEventArgs);

			break;
		}
	}

	if ( args is KeyPressEventArgs )
	{
		switch ( action )
		{
			case V.Forms.vc22_w.ActionType.DocumentActKeyPress:
			OnKeyPress(args as KeyPressEventArgs);

			break;
		}
	}
}





}

}
