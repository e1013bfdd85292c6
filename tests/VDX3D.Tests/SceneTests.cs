using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using VDX3D;
using VDX3D.Extend;
using Xunit;

namespace VDX3D.Tests
{
	/// <summary>
	/// A scene as the Animation tool writes it: the empty base scene (not shipped), a car scene
	/// read from car.xml, fitted into its box, coloured and moved by its keys, and a road mesh.
	/// </summary>
	public class SceneTests : IDisposable
	{
		private readonly string m_dir = Path.Combine(Path.GetTempPath(), "vdx3d-tests");
		private Device m_device;

		private const string c_scene =
			"<?xml version='1.0' encoding='utf-8' ?><Scene><SceneList><Scene path='sceneempty.xml'/>" +
			"<Scene path='car.xml' colourize='255, 0, 0'><DeformInfo length='4' width='2' height='1' minx='-2' miny='-1' minz='0.2'/>" +
			"<AnimationList><Animation name='default'><KeyList><Key time='0'/><Key time='1'><NodeMatrix _41='10'/></Key>" +
			"<Key time='2'><NodeMatrix _41='10' _42='5'/></Key></KeyList></Animation></AnimationList></Scene></SceneList>" +
			"<MeshList><Mesh name='road' t0='true'><MaterialList><Material name='road' shader='shaders\\Bitmap_D.sha' numvertices='3' numfaces='1'/></MaterialList>" +
			"<VertexList><Vertex id='0' x='0' y='0' z='0' u0='0' v0='0'/><Vertex id='1' x='1' y='0' z='0' u0='1' v0='0'/><Vertex id='2' x='1' y='1' z='0' u0='1' v0='1'/></VertexList>" +
			"<FaceList><Face id='0' a='0' b='1' c='2'/></FaceList></Mesh></MeshList></Scene>";

		public SceneTests()
		{
			Directory.CreateDirectory(Path.Combine(m_dir, "Shaders"));
			File.WriteAllText(Path.Combine(m_dir, "Shaders", "default_c.sha"), "technique t {}");
			File.WriteAllText(Path.Combine(m_dir, "Shaders", "bitmap_d.sha"), "technique t {}");
			File.WriteAllText(Path.Combine(m_dir, "car.xml"),
				"<Scene><MeshList><Mesh name='body' diffuse='true'><MaterialList><Material name='paint' shader='Shaders\\default_c.sha' numvertices='3' numfaces='1'/></MaterialList>" +
				"<VertexList><Vertex id='0' x='0' y='0' z='0'/><Vertex id='1' x='2' y='0' z='0'/><Vertex id='2' x='2' y='1' z='1'/></VertexList>" +
				"<FaceList><Face id='0' a='0' b='1' c='2'/></FaceList></Mesh></MeshList></Scene>");
			Client.rootDataPath = m_dir;

			Client.OneTimeSceneInit();
			Assert.True(Client.scene.Add(new MemoryStream(Encoding.UTF8.GetBytes(c_scene))));
			Client.scene.PostDeserialize();
			Client.scene.animation = "default";

			PresentParameters presentParams = new PresentParameters();
			presentParams.BackBufferWidth = 600;
			presentParams.BackBufferHeight = 400;
			m_device = new Device(0, DeviceType.Hardware, null, CreateFlags.HardwareVertexProcessing | CreateFlags.PureDevice, presentParams);
		}

		public void Dispose()
		{
			Client.DeleteDeviceObjects();
			Client.Dispose();
			Directory.Delete(m_dir, true);
		}

		private Mesh body { get { return (Mesh)Client.scene.objects[1].objects[0]; } }
		private Mesh road { get { return (Mesh)Client.scene.objects[2]; } }

		private static Vector3 Position(Mesh mesh)
		{
			Matrix world = mesh.offsetMatrix * mesh.transform;
			return new Vector3(world.M41, world.M42, world.M43);
		}

		[Fact]
		public void TheSceneHoldsAMeshForEachObjectAndMovesTheCarAlongItsKeys()
		{
			// every shader resolves, though written with backslashes and in another case
			Assert.True(Client.InitDeviceObjects(m_device));
			Assert.True(Client.RestoreDeviceObjects());
			Assert.Empty(Client.scene.objects[0].objects);
			Assert.NotNull(body.vertexBuffer);
			Assert.NotNull(road.vertexBuffer);
			Assert.Equal(2, Client.materialManager.m_materialSubsets.Count);

			Client.scene.time = 0.5f;
			Client.FrameMove(0);
			Assert.Equal(new Vector3(5, 0, 0), Position(body));
			Client.FrameMove(1);
			Assert.Equal(new Vector3(10, 2.5f, 0), Position(body));
			Assert.Equal(new Vector3(0, 0, 0), Position(road));
			// past the last key the time starts again from the first
			Client.FrameMove(1);
			Assert.Equal(new Vector3(5, 0, 0), Position(body));
			Assert.True(Client.Render());
		}

		[Fact]
		public void DeformInfoFitsTheModelIntoItsBoxAndColourizeTintsItsVertices()
		{
			Frame.Bounds b = body.bounds;
			Assert.Equal(new float[] { -2, 2, -1, 1, 0.2f, 1.2f }, new float[] { b.minx, b.maxx, b.miny, b.maxy, b.minz, b.maxz });

			Client.InitDeviceObjects(m_device);
			Client.RestoreDeviceObjects();
			object vertex = body.vertices.GetValue(2);
			Assert.Equal(new Vector3(2, 1, 1.2f), vertex.GetType().GetField("position").GetValue(vertex));
			Assert.Equal(Color.FromArgb(255, 192, 192).ToArgb(), vertex.GetType().GetField("diffuse").GetValue(vertex));
		}
	}
}
