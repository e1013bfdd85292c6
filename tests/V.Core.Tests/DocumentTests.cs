using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using V.Core;
using V.Core.UndoRedo;
using Xunit;

namespace V.Core.Tests
{
	/// <summary>
	/// The jobs of the core through a Document set up as MainForm does: a DocumentControl with the
	/// GDIPlus renderer, vehicles from data/vehicles.xml dropped in as DocumentControl does.
	/// </summary>
	public class DocumentTests
	{
		private static readonly string s_vehicles = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "DradaTix", "data", "vehicles.xml");

		private static Document NewDocument()
		{
			DocumentControl documentControl = new DocumentControl();
			documentControl.renderer = new V.Renderer.GDIPlus();
			documentControl.document = new Document();
			return documentControl.document;
		}

		private static DB.vehiclesRow Vehicle(string model)
		{
			DB db = new DB();
			db.ReadXml(s_vehicles);
			foreach (DB.vehiclesRow row in db.vehicles.Rows)
				if (row.model == model) return row;
			return null;
		}

		// x, y in m, as DocumentControl passes them
		private static DrawCar NewCar(Document document, double x, double y)
		{
			return new DrawCar(Vehicle("Passenger car"), document, x, y, Color.Red);
		}

		[Fact]
		public void VehicleDataSetReadsTheVehicleList()
		{
			DB db = new DB();
			db.ReadXml(s_vehicles);
			DB.vehiclesRow car = Vehicle("Passenger car");
			Assert.True(db.vehicles.Rows.Count >= 6);
			Assert.IsType<DB.vehiclesRow>(db.vehicles.Rows[0]);
			Assert.Equal("car", car.category);
			Assert.Equal(1323.95, car.mass);
			Assert.Equal(2, (int)car.numAxles);
			Assert.Equal("2.54", car.whlBase);
			// the barrier row has no car columns: they read as not defined
			Assert.Equal(0.0, Vehicle("Barrier").numAxles);
			Assert.Equal("", Vehicle("Barrier").axles);
		}

		[Fact]
		public void AnObjectIsHitWhereItIsDrawnAndNotElsewhere()
		{
			Document document = NewDocument();
			DrawCar car = NewCar(document, 10, 5);
			int handle;
			// drawing units are cm with y down (DrawBody draws with scale (100, -100))
			Assert.Same(car, document.Hit(new PointF(1000, -500), true, true, out handle));
			Assert.Equal(0, handle);
			Assert.Null(document.Hit(new PointF(1000, 500), true, true, out handle));
			Assert.Null(document.Hit(new PointF(1000, -800), true, true, out handle));
			Assert.Equal("Generic / Passenger car", car.name);

			// drawn through the renderer as DocumentControl paints: 10 cm a pixel, (1000, -500) at (100, 100)
			IRenderer renderer = document.documentControl.renderer;
			renderer.transform = new System.Drawing.Drawing2D.Matrix(0.1f, 0, 0, 0.1f, 0, 150);
			using (Bitmap bitmap = new Bitmap(200, 200))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				Assert.True(renderer.Start(new System.Windows.Forms.PaintEventArgs(g, new Rectangle(0, 0, 200, 200)), new Size(200, 200), Brushes.White));
				document.Draw(renderer);
				Bitmap img = ((V.Renderer.GDIPlus)renderer).img;
				Assert.NotEqual(Color.White.ToArgb(), img.GetPixel(90, 103).ToArgb());
				Assert.Equal(Color.White.ToArgb(), img.GetPixel(100, 130).ToArgb());
			}
		}

		[Fact]
		public void HoldUndoAndRedoRestoreAnAddedObject()
		{
			Document document = NewDocument();
			Hold.holdGlobal.Begin();
			DrawCar car = NewCar(document, 0, 0);
			Hold.holdGlobal.Accept();
			Assert.Equal(1, document.dynaObjects.Count);

			Hold.holdGlobal.Undo();
			Assert.Equal(0, document.dynaObjects.Count);
			Hold.holdGlobal.Redo();
			Assert.Equal(1, document.dynaObjects.Count);
			Assert.Same(car, document.dynaObjects[0]);
		}

		[Fact]
		public void ACarGivenAStartVelocityMovesByTheMotionRules()
		{
			Document document = NewDocument();
			DrawCar car = NewCar(document, 0, 0);
			car.v0 = 36; // km/h = 10 m/s along x (vni0 = 0)
			Assert.True(document.numKeys > 10);

			double dt = document.delta_t;
			for (int k = 1; k < document.numKeys; k++)
			{
				DrawDynaObject.DynaKey src = car.dynaKey(k - 1), dst = car.dynaKey(k);
				// cog' = cog + v dt + a dt^2 / 2 with v' = v + a dt
				vector2 expected = src.cog + src.v * dt + (dst.v - src.v) * (dt / 2);
				Assert.True((dst.cog - expected).r < 1e-9, "key " + k);
			}
			vector2 first = car.dynaKey(1).cog;
			Assert.InRange(first.x, 9.5 * dt, 10 * dt + 1e-9);
			Assert.True(Math.Abs(first.y) < 1e-6);
			// tires roll and only slow the car: it keeps heading along x
			vector2 last = car.dynaKey(document.numKeys - 1).cog;
			Assert.True(last.x > first.x && Math.Abs(last.y) < 0.01);
			Assert.True(car.dynaKey(document.numKeys - 1).v.r <= 10.0);
		}

		[Fact]
		public void TwoCarsThatMeetCollide()
		{
			Document document = NewDocument();
			DrawCar first = NewCar(document, 0, 0);
			DrawCar second = NewCar(document, 8, 0);
			first.v0 = 50;

			int key = -1;
			for (int k = 0; k < document.numKeys && key < 0; k++)
				if (document.collisionManager.HasCollision(first, k, false)) key = k;
			Assert.True(key > 0);
			Assert.True(document.collisionManager.HasCollision(second, key, false));
			// the impulse sets the standing car moving along x
			Assert.True(second.dynaKey(key).v.x > 1.0);
			Assert.True(first.dynaKey(key).v.x < first.dynaKey(key - 1).v.x - 1.0);
		}

		[Fact]
		public void ADocumentSavedAsXmlReadsBackWithTheSameObjects()
		{
			Document document = NewDocument();
			DrawCar car = NewCar(document, 3, 4);
			car.v0 = 20;
			DrawPoint point = new DrawPoint(document, 150, -250);
			// the stored image path keeps its case, so it still resolves on a case-sensitive disk
			string image = Path.Combine(Path.GetTempPath(), "Shapes Test", "Stop.png");
			Directory.CreateDirectory(Path.GetDirectoryName(image));
			using (Bitmap b = new Bitmap(40, 20)) b.Save(image, System.Drawing.Imaging.ImageFormat.Png);
			DrawBitmap bitmap = new DrawBitmap(document, 0, 0, image);

			StringBuilder xml = new StringBuilder();
			XmlSerializer serializer = new XmlSerializer(typeof(Document), Document.types);
			using (StringWriter writer = new StringWriter(xml))
				serializer.Serialize(writer, document);
			Document read = (Document)serializer.Deserialize(new StringReader(xml.ToString()));
			read.PostDeserialize();

			Assert.Equal(1, read.dynaObjects.Count);
			Assert.Equal(2, read.drawObjects.Count);
			DrawCar readCar = Assert.IsType<DrawCar>(read.dynaObjects[0]);
			Assert.Equal(car.name, readCar.name);
			Assert.Equal(car.mass, readCar.mass);
			Assert.Equal(20, readCar.v0, 6);
			Assert.Equal(3, readCar.dynaKey(0).cog.x, 6);
			Assert.Equal(4, readCar.dynaKey(0).cog.y, 6);
			Assert.Equal(point.frame, Assert.IsType<DrawPoint>(read.drawObjects[1]).frame);
			DrawBitmap readBitmap = Assert.IsType<DrawBitmap>(read.drawObjects[0]);
			Assert.Equal(image, readBitmap.fileName);
			Assert.Equal(bitmap.frame, readBitmap.frame);

			// copying the objects out leaves the document as it was
			read.saved = true;
			Assert.Equal(2, new ArrayList(read.drawObjects).Count);
			Assert.True(read.saved);
		}
	}
}
