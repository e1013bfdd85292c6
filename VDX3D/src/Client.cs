using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;

namespace VDX3D
{
	/// <summary>
	/// The shared state of the 3-D window: camera, texture, shader and material managers and the
	/// scene, run through the device life cycle in that order. All of it is static, so the scene
	/// files, materials and extensions reach it from anywhere.
	/// </summary>
	public class Client
	{
		/// <summary>
		/// The folder the scene, shader and texture files are read from.
		/// </summary>
		public static string					rootDataPath		= Path.Combine(Application.StartupPath, "data3d");

		public static Extend.Camera				camera;
		public static TextureManager			textureManager;
		public static ShaderManager				shaderManager;
		public static MaterialManager			materialManager;
		public static Extend.Scene				scene;

		private static D3DDeviceBase			m_root;

		static Client()
		{
			Create();
		}

		private static void Create()
		{
			m_root = new D3DDeviceBase("client");
			m_root.objects.Add(camera = new Extend.Camera());
			m_root.objects.Add(textureManager = new TextureManager());
			m_root.objects.Add(shaderManager = new ShaderManager());
			m_root.objects.Add(materialManager = new MaterialManager());
			m_root.objects.Add(scene = new Extend.Scene());
		}

		/// <summary>
		/// Disposes everything and starts again empty, so the next window builds its own scene.
		/// </summary>
		public static void Dispose()
		{
			m_root.Dispose();
			Create();
		}

		public static bool OneTimeSceneInit(){return m_root.OneTimeSceneInit();}
		public static bool InitDeviceObjects(Device device){return m_root.InitDeviceObjects(device);}
		public static bool RestoreDeviceObjects(){return m_root.RestoreDeviceObjects();}
		public static bool InvalidateDeviceObjects(){return m_root.InvalidateDeviceObjects();}
		public static bool DeleteDeviceObjects(){return m_root.DeleteDeviceObjects();}
		public static bool FrameMove(float elapsedTime){return m_root.FrameMove(elapsedTime);}

		/// <summary>
		/// Everything visible is drawn through its material subsets.
		/// </summary>
		public static bool Render()
		{
			return materialManager.Render(null);
		}

		/// <summary>
		/// A data file name under rootDataPath (or a full path), with backslashes read as separators
		/// and each part of the path matched ignoring case, so the names written for Windows
		/// resolve on Linux too.
		/// </summary>
		public static string GetPath(string name)
		{
			string path = Path.Combine(rootDataPath, name.Replace('\\', Path.DirectorySeparatorChar));
			string result = Path.GetPathRoot(path);
			foreach (string part in path.Substring(result.Length).Split(Path.DirectorySeparatorChar))
			{
				string next = Path.Combine(result, part);
				if (part.Length > 0 && !File.Exists(next) && !Directory.Exists(next) && Directory.Exists(result))
				{
					foreach (string entry in Directory.GetFileSystemEntries(result))
					{
						if (string.Compare(Path.GetFileName(entry), part, true) == 0) { next = entry; break; }
					}
				}
				result = next;
			}
			return result;
		}
	}
}
