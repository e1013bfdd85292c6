/*
 * Loads scene objects from XML by deserializing a nested Scene and moving its objects into this
 * one. Any Frame objects among them get this scene as their parent before they are appended.
 * Setting the path attribute during deserialization triggers a load, so a scene file can pull in
 * other scene files.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

using System.Xml.Serialization;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace VDX3D.Extend
{
	/// <summary>
	/// Summary description for Scene.
	/// </summary>
	public class Scene : Frame
	{
		public Scene() : base()
		{
		}

		public bool Add ( string fileName )
		{
			try
			{
				XmlSerializer serializer = new XmlSerializer ( typeof(Scene) );
				TextReader reader = new StreamReader(fileName, System.Text.Encoding.UTF8);
				try
				{
					Scene loadScene = serializer.Deserialize ( reader ) as Scene;
					foreach ( D3DDeviceBase obj in loadScene.objects )
					{
						if ( obj is Frame )
							(obj as Frame).parent = this;
					}
					objects.AddRange ( loadScene.objects );
				}
				finally
				{
					// Closes the reader even when deserialization throws; the outer catch then
					// logs the error and returns false.
					reader.Close ();
				}
			}
			catch ( Exception exception )
			{
				Console.Error.WriteLine ( exception );
				return false;
			}
			return true;
		}

		public bool Add ( Stream stream )
		{
			try
			{
				XmlSerializer serializer = new XmlSerializer ( typeof(Scene) );
				Scene loadScene = serializer.Deserialize ( stream ) as Scene;
				foreach ( D3DDeviceBase obj in loadScene.objects )
				{
					if ( obj is Frame )
						(obj as Frame).parent = this;
				}
				objects.AddRange ( loadScene.objects );
			}
			catch ( Exception exception )
			{
				Console.Error.WriteLine ( exception );
				return false;
			}
			return true;
		}

		[ XmlAttribute ( "path" ) ]
		public string XMLpath
		{
			set
			{
				// A null value means no attribute was given. Otherwise the value is resolved
				// through Client.GetPath and loaded into this scene.
				if ( value != null )
					Add ( Client.GetPath ( value ) );
			}
			get
			{
				return null;
			}
		}
	}
}
