/*
 * Keeps textures shared by name, loading each one once and handing the same VTexture back on later
 * requests. VTexture loads its image from the name itself when that file exists, otherwise through
 * Client.GetPath. VTextureFromBMP builds its texture from an in-memory Bitmap and is named after
 * the bitmap's hash code, so the same bitmap object is found again. Both create textures in the
 * managed pool and release them in DeleteDeviceObjects.
 */
using System;
using System.IO;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Xml.Serialization;

namespace VDX3D
{
	/// <summary>
	/// Summary description for TextureManager.
	/// </summary>
	public class TextureManager : D3DDeviceBase
	{
		//========================================================================
		//========================================================================
		public class VTexture : D3DDeviceBase
		{
			/// <summary>
			/// Null until loaded, and it stays null when loading fails.
			/// </summary>
			protected Microsoft.DirectX.Direct3D.Texture m_textureHandle;

			public VTexture ( string name ) : base ( name )
			{
			}

			/// <summary>
			/// Drops only the reference; the texture itself is released in DeleteDeviceObjects.
			/// </summary>
			public override void Dispose()
			{
				m_textureHandle = null;

				base.Dispose ();
			}

			[ XmlIgnore ]
			public Microsoft.DirectX.Direct3D.Texture textureHandle
			{
				get
				{
					return m_textureHandle;
				}
			}

			public override bool InitDeviceObjects ( Device device )
			{
				if ( !base.InitDeviceObjects ( device ) )
					return false;

				try
				{
					// A texture without a name reports failure.
					if ( name == null )
						return false;

					// Uses the managed pool, so the texture needn't be recreated after a device
					// reset. Both the image and its mip levels are filtered with Mirror |
					// Triangle.
					m_textureHandle = TextureLoader.FromFile ( device,
						(File.Exists(name) ? name : Client.GetPath(name)),
						-1, -1, -1,
						Usage.None, Format.Unknown, Pool.Managed,
						Filter.Mirror | Filter.Triangle,
						Filter.Mirror | Filter.Triangle,
						0 );
				}
				catch
				{
					Console.Error.WriteLine ( "... AddTexture( {0} ) failed", File.Exists(name) ? name : Path.Combine(Client.rootDataPath, name) );
				}

				// Returns true even after a failed load, leaving textureHandle null.
				return true;
			}

			public override bool DeleteDeviceObjects()
			{
				if ( m_textureHandle != null )
				{
					m_textureHandle.Dispose();
				}
				m_textureHandle = null;

				return base.DeleteDeviceObjects();
			}
		}

		//========================================================================
		//========================================================================
		public class VTextureFromBMP : VTexture
		{
			protected Bitmap m_img;

			/// <summary>
			/// This name matches the one Add(Bitmap) searches for.
			/// </summary>
			public VTextureFromBMP ( Bitmap img ) : base ( "tbmp_" + img.GetHashCode() )
			{
				m_img = img;
			}

			public override void Dispose()
			{
				m_img = null;

				base.Dispose ();
			}

			[ XmlIgnore ]
			public Bitmap img
			{
				get
				{
					return m_img;
				}
			}

			public override bool InitDeviceObjects ( Device device )
			{
				// Sets m_device itself instead of calling the base, which would try to load the
				// name as a file.
				if ( ( m_device = device ) == null )
					return false;

				try
				{
					if ( m_img == null )
						return false;

					m_textureHandle = Microsoft.DirectX.Direct3D.Texture.FromBitmap ( device, m_img, Usage.None, Pool.Managed );
				}
				catch
				{
					Console.Error.WriteLine ( "... AddTexture( {0} ) failed", name );
					return true;
				}

				return true;
			}
		}

		//========================================================================
		//========================================================================
		//========================================================================
		public TextureManager() : base()
		{
		}

		//========================================================================
		//========================================================================
		public new VTexture Add ( string name )
		{
			try
			{
				#region Validate parameters
				if ( name == null )
					return null;
				#endregion

				#region Try to find texture
				foreach ( VTexture texture in objects )
				{
					// The lookup ignores case; a name already known returns the existing texture.
					if ( texture.name.ToLower().CompareTo (name.ToLower()) == 0 )
						return texture;
				}
				#endregion

				Console.Out.WriteLine ( "... loading texture {0}", name );

				VTexture newTexture = new VTexture ( name );

				objects.Add ( newTexture );

				// When a device exists, the texture is loaded right away.
				if ( device != null )
				{
					newTexture.InitDeviceObjects ( device );
					newTexture.RestoreDeviceObjects ();
				}

				return newTexture;
			}
			catch
			{
				// Any failure is logged and null is returned.
				Console.Error.WriteLine ( "... AddTexture( {0} ) failed", File.Exists(name) ? name : Path.Combine(Client.rootDataPath, name) );
			}

			return null;
		}

		//========================================================================
		//========================================================================
		public VTexture Add ( Bitmap img )
		{
			string name = String.Empty;

			try
			{
				#region Validate parameters
				if ( img == null )
					return null;
				#endregion

				// The name comes from the bitmap's hash code, so the same Bitmap object maps to
				// one texture.
				name = "tbmp_" + img.GetHashCode();

				#region Try to find texture
				foreach ( VTexture texture in objects )
				{
					if ( texture.name.ToLower().CompareTo (name.ToLower()) == 0 )
						return texture;
				}
				#endregion

				Console.Out.WriteLine ( "... loading texture {0}", name );

				VTexture newTexture = new VTextureFromBMP ( img );

				objects.Add ( newTexture );

				if ( device != null )
				{
					newTexture.InitDeviceObjects ( device );
					newTexture.RestoreDeviceObjects ();
				}

				return newTexture;
			}
			catch
			{
				Console.Error.WriteLine ( "... AddTexture( {0} ) failed", name );
			}

			return null;
		}
	}
}
