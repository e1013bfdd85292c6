using System;
using System.IO;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace VDX3D
{
	/// <summary>
	/// Summary description for ShaderManager.
	/// </summary>
	public class ShaderManager : D3DDeviceBase	// managed direct3d device
	{
		/// <summary>
		/// MapParams records only these names, so only these names may be passed to
		/// IsParameterUsed. Any other name has no entry, and unboxing its missing value throws.
		/// </summary>
		public static String[]	CommonConsts = {
					"matrixWorld",
					"matrixView",
					"matrixProjection",
					"matrixViewProjection",
					"matrixWorldViewProjection",
					"vectorFarPlane",
					"vectorCameraPosition",
					"vectorLightPosition",
					"colorLight",
					"colorFog",
					"textureDiffuse",
					"textureBump",
					"textureReflect",
					"textureLightMap"
				};

		// a generic shader object
		public class Shader : D3DDeviceBase						// 1 per Effect handle
		{
			protected Microsoft.DirectX.Direct3D.Effect m_effectHandle;

			// we need to map out what constants are used by the effect handle
			protected System.Collections.Hashtable m_parameterUsedMap = new System.Collections.Hashtable();

			public Shader(String name) : base(name) {}

			public Microsoft.DirectX.Direct3D.Effect effectHandle
			{
				get { return m_effectHandle; }
			}

			/// <summary>
			/// Returns false for a null name or a failed load. All exceptions are caught here. With
			/// a null device it returns true and no effect is loaded.
			/// </summary>
			public override bool InitDeviceObjects(Device device)
			{
				if (!base.InitDeviceObjects(device)) return false;

				try
				{
					m_effectHandle = null;
					if (name==null) return false;

					if (device!=null)
					{
						String errors = String.Empty;

						// load the shader file into the effect handle
						m_effectHandle = Microsoft.DirectX.Direct3D.Effect.FromFile(device,
							Client.GetPath(name), null, null, ShaderFlags.None, null, out errors);
						// Any non-empty compiler message counts as failure, even if an effect was
						// returned. The throw lands in the catch below, which logs and returns
						// false.
						if (errors!=String.Empty) { System.Console.Error.WriteLine(errors); throw new Exception(); }
				
						// find the first supported technique for this shader
						if ((m_effectHandle.Technique = m_effectHandle.FindNextValidTechnique(null)) == null) { System.Console.Error.WriteLine("... FindValidTechnique failed - ShaderManager"); throw new Exception(); }

						// get a list of all supported constants and register them for the current technique
						MapParams();
					}

					return true;
				}
				catch
				{
					System.Console.Error.WriteLine("... LoadShader( {0} ) failed", Path.Combine(Client.rootDataPath,name));
				}

				return false;
			}

			public override bool RestoreDeviceObjects()
			{
				if (!base.RestoreDeviceObjects()) return false;

				// restore references to anything held in video memory
				if (m_effectHandle!=null) m_effectHandle.OnResetDevice();

				return true;
			}

			/// <summary>
			/// This must run before the device is reset. RestoreDeviceObjects pairs with it by
			/// calling OnResetDevice afterwards.
			/// </summary>
			public override bool InvalidateDeviceObjects()
			{
				// lose references to anything held in video memory
				if (m_effectHandle!=null) m_effectHandle.OnLostDevice();

				return base.InvalidateDeviceObjects();
			}

			public override bool DeleteDeviceObjects()
			{
				if (m_effectHandle!=null) { m_effectHandle.Dispose(); m_effectHandle = null; }
				return base.DeleteDeviceObjects();
			}

			public void SetTechnique(String techniqueName)
			{
				// The parameter-used map was built for the technique current at MapParams time.
				// Call MapParams again after switching, or the map describes the old technique.
				if (m_effectHandle!=null) m_effectHandle.Technique = techniqueName;
			}

			/// <summary>
			/// Returns the pass count, or 0 without an effect, so a pass loop over the result does
			/// nothing.
			/// </summary>
			public int Begin()
			{
				if (m_effectHandle==null) return 0;
				return m_effectHandle.Begin(FX.None);
			}

			public void BeginPass(int passNumber)
			{
				if (m_effectHandle!=null) m_effectHandle.Pass(passNumber);
			}

			public void EndPass()
			{
			}

			public void End()
			{
				if (m_effectHandle!=null) m_effectHandle.End();
			}

			public void MapParams()
			{
				if (m_effectHandle==null) return;

				// go through all the common constants and see which ones are being
				//  used in this shader
				foreach(String param in CommonConsts)
				{
					m_parameterUsedMap[param]
						= m_effectHandle.IsParameterUsed(param, m_effectHandle.CurrentTechnique);
				}
			}

			/// <summary>
			/// Throws for any name MapParams did not store, including every name when no effect was
			/// loaded.
			/// </summary>
			public bool IsParameterUsed(String param)
			{
				return (bool) m_parameterUsedMap[param];
			}

			/// <summary>
			/// Returns false when the subset, material, shader or its mapped effect is missing. Otherwise it sets only
			/// the parameters the current technique uses. Combined matrices multiply World * View *
			/// Projection in that order, matching Direct3D row vectors.
			/// </summary>
			public static bool SetShaderCommonConstants(MaterialManager.MaterialSubset materialSubset)
			{
				if (materialSubset == null
					|| materialSubset.material == null
					|| materialSubset.material.shader == null
					|| materialSubset.material.shader.effectHandle == null
					|| materialSubset.material.shader.m_parameterUsedMap.Count == 0) return false;

				VDX3D.ShaderManager.Shader shader = materialSubset.material.shader;

				// World - the Final World object - World1 * World2 * World3 * ... Worldn in current matrix stack
				if (shader.IsParameterUsed("matrixWorld"))
					shader.effectHandle.SetValue("matrixWorld", Client.camera.device.Transform.World);

				// View - the Camera object
				if (shader.IsParameterUsed("matrixView"))
					shader.effectHandle.SetValue("matrixView", Client.camera.matView);

				// This is the Projection object
				if (shader.IsParameterUsed("matrixProjection"))
					shader.effectHandle.SetValue("matrixProjection", Client.camera.matProj);

				// This is the combined View and Projection transformation.
				if (shader.IsParameterUsed("matrixViewProjection"))
					shader.effectHandle.SetValue("matrixViewProjection",
						Client.camera.matView * Client.camera.matProj);

				// This is the combined world, view, and projection transformation
				if (shader.IsParameterUsed("matrixWorldViewProjection"))
					shader.effectHandle.SetValue("matrixWorldViewProjection",
						Client.camera.device.Transform.World
							* Client.camera.matView
							* Client.camera.matProj );

				// LightManager (world position for now)
				if (shader.IsParameterUsed("vectorLightPosition"))
					shader.effectHandle.SetValue("vectorLightPosition", new Vector4(100, 100, 100, 0));

				// Camera Position (world position)
				if (shader.IsParameterUsed("vectorCameraPosition"))
					shader.effectHandle.SetValue("vectorCameraPosition",
						new Vector4(Client.camera.eyePt.X, Client.camera.eyePt.Y, Client.camera.eyePt.Z, 0));

				// Texture Map Diffuse
				if (shader.IsParameterUsed("textureDiffuse") && materialSubset.material.textureDiffuse != null)
					shader.effectHandle.SetValue("textureDiffuse", materialSubset.material.textureDiffuse.textureHandle);

				// Texture Map Bump
				if (shader.IsParameterUsed("textureBump") && materialSubset.material.textureBump != null)
					shader.effectHandle.SetValue("textureBump", materialSubset.material.textureBump.textureHandle);

				// Texture Map Reflect
				if (shader.IsParameterUsed("textureReflect") && materialSubset.material.textureReflect != null)
					shader.effectHandle.SetValue("textureReflect", materialSubset.material.textureReflect.textureHandle);

				return true;
			}
		}

		public ShaderManager()
		{
		}

		/// <summary>
		/// Returns the already-loaded shader when one exists. The new shader joins objects before
		/// it loads, so it stays listed even when its load fails.
		/// </summary>
		public Shader Add(String name)
		{
			try
			{
				if (name == null) return null;
				// Names match ignoring case, so "Water.fx" and "water.fx" share one shader.
				foreach(Shader shader in objects) if (shader.name.ToLower().CompareTo(name.ToLower())==0) return shader;
		
				System.Console.Out.WriteLine("... loading shader {0}", name);

				Shader newShader = new Shader(name);
				objects.Add(newShader);
				if (device!=null)
				{
					// Init creates the effect and Restore then prepares it for the current device
					// state. This keeps the same order the device would use.
					newShader.InitDeviceObjects(device);
					newShader.RestoreDeviceObjects();
				}
				return newShader;
			}
			catch
			{
				System.Console.Error.WriteLine("... LoadShader( {0} ) failed", Path.Combine(Client.rootDataPath,name));
			}

			return null;
		}
	}
}
