/*
 * Keeps a left-handed look-at camera and a perspective projection, and pushes both into the device
 * transforms. The eye and look-at points are static, so every Camera instance shares them and
 * Reset puts them back to the defaults. The up vector, field of view and clip planes belong to
 * each instance. SetViewParams and SetProjParams derive the matrices, and InitDeviceObjects,
 * RestoreDeviceObjects and FrameMove each rebuild both and assign them, so a change to eyePt or
 * lookatPt takes effect on the next frame.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace VDX3D.Extend
{
	/// <summary>
	/// Summary description for Camera.
	/// </summary>
	public class Camera : D3DDeviceBase
	{
		/// <summary>
		/// Shared by all instances; the default look-at point is one unit further along +Y, so the
		/// camera starts looking along +Y with Z up.
		/// </summary>
		static Vector3 m_vEyePt 		= new Vector3 ( 0.0f,-10.0f, 3.0f );
		Vector3 m_vUpVec 		= new Vector3 ( 0.0f, 0.0f, 1.0f );
		Vector3 m_vViewDir 		= Vector3.Empty;
		static Vector3 m_vLookatPt 	= new Vector3 ( 0.0f,-9.0f, 3.0f );
		Vector3 m_vCross 		= Vector3.Empty;

		Matrix m_matView 		= Matrix.Identity;
		Matrix m_matProj 		= Matrix.Identity;

		/// <summary>
		/// Field of view in radians; PI/3 is 60 degrees.
		/// </summary>
		float m_fFOV 			= (float)Math.PI/3;
		float m_fAspect			= 1.0f;
		float m_fNearPlane 		= 0.1f;
		float m_fFarPlane 		= 1000.0f;

		public Camera() : base()
		{
		}
		
		static public void Reset()
		{
			m_vEyePt = new Vector3 ( 0.0f,-10.0f, 3.0f );
			m_vLookatPt = new Vector3 ( 0.0f,-9.0f, 3.0f );
		}

		public Vector3 eyePt
		{
			set
			{
				m_vEyePt = value;
			}
			get
			{
				return m_vEyePt;
			}
		}

		public Vector3 lookatPt
		{
			set
			{
				m_vLookatPt = value;
			}
			get
			{
				return m_vLookatPt;
			}
		}

		public Vector3 upVec
		{
			set
			{
				m_vUpVec = value;
			}
			get
			{
				return m_vUpVec;
			}
		}

		public Vector3 viewDir
		{
			get
			{
				return m_vViewDir;
			}
		}

		public Vector3 cross
		{
			get
			{
				return m_vCross;
			}
		}

		public Matrix matView
		{
			get
			{
				return m_matView;
			}
		}

		public Matrix matProj
		{
			get
			{
				return m_matProj;
			}
		}

		public float fFOV
		{
			get
			{
				return m_fFOV;
			}
		}

		public float fNearPlane
		{
			get
			{
				return m_fNearPlane;
			}
		}

		public float fFarPlane
		{
			get
			{
				return m_fFarPlane;
			}
		}

		public float fAspect
		{
			get
			{
				return m_fAspect;
			}
		}

		/// <summary>
		/// Worked example with the defaults: eye (0,-10,3), look-at (0,-9,3) and up (0,0,1) give
		/// view direction (0,1,0), and cross = viewDir x up = (1,0,0), the camera's right-hand
		/// axis.
		/// </summary>
		public void SetViewParams( Vector3 vEyePt, Vector3 vLookatPt, Vector3 vUpVec )
		{
			m_vUpVec = Vector3.Normalize ( vUpVec );
			
			m_vLookatPt = vLookatPt;
			m_vEyePt = vEyePt;
			m_matView = Matrix.LookAtLH ( m_vEyePt, m_vLookatPt, m_vUpVec );
			m_vViewDir = Vector3.Normalize ( m_vLookatPt - m_vEyePt );
			m_vCross = Vector3.Normalize ( Vector3.Cross ( m_vViewDir, m_vUpVec ) );
		}

		public void SetProjParams( float fFOV, float fNearPlane, float fFarPlane )
		{
			m_fFOV = fFOV;
			m_fNearPlane = fNearPlane;
			m_fFarPlane = fFarPlane;
			// Reads the back buffer size, so the device must already be assigned. For example,
			// 800x600 gives 1.333. Math.Max keeps a zero height from dividing by zero, and the
			// aspect then equals the width.
			m_fAspect = ((float)device.PresentationParameters.BackBufferWidth) / Math.Max ( device.PresentationParameters.BackBufferHeight, 1 );
			m_matProj = Matrix.PerspectiveFovLH ( m_fFOV, m_fAspect, m_fNearPlane, m_fFarPlane );
		}

		public override bool InitDeviceObjects ( Device device )
		{
			if ( !base.InitDeviceObjects ( device ) )
				return false;

			SetViewParams ( m_vEyePt, m_vLookatPt, m_vUpVec );
			SetProjParams ( m_fFOV, m_fNearPlane, m_fFarPlane );
			device.Transform.View = matView;
			device.Transform.Projection = matProj;

			return true;
		}

		public override bool RestoreDeviceObjects()
		{
			if ( !base.RestoreDeviceObjects () )
				return false;

			SetViewParams ( m_vEyePt, m_vLookatPt, m_vUpVec );
			SetProjParams ( m_fFOV, m_fNearPlane, m_fFarPlane );
			device.Transform.View = matView;
			device.Transform.Projection = matProj;

			return true;
		}

		/// <summary>
		/// Rebuilds both matrices every frame so that edits made through eyePt, lookatPt or upVec
		/// between frames are applied; if the base fails, the update is skipped.
		/// </summary>
		public override bool FrameMove ( float elapsedTime )
		{
			if ( !base.FrameMove ( elapsedTime ) )
				return false;

			SetViewParams ( m_vEyePt, m_vLookatPt, m_vUpVec );
			SetProjParams ( m_fFOV, m_fNearPlane, m_fFarPlane );
			device.Transform.View = matView;
			device.Transform.Projection = matProj;

			return true;
		}
	}
}
