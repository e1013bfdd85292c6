/*
 * Forms a tree of scene objects that share one Direct3D device. Each lifecycle method first passes
 * the call to every child in list order and stops with false at the first child that fails. Only
 * then does it do this node's own work, such as storing or clearing the device. Only the name is
 * written to XML. PostDeserialize sends the post-load step down the same tree.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;

namespace VDX3D
{
	public class D3DDeviceBase:IDisposable
	{
		/// <summary>
		/// Typed indexer over ArrayList. Because the getter uses "as", an element of another type
		/// reads back as null.
		/// </summary>
		public class D3DDeviceBaseList:System.Collections.ArrayList
		{
			public D3DDeviceBaseList(){}
			new public D3DDeviceBase this[int index]{
				get{return base[index] as D3DDeviceBase;}
				set{base[index]=value;}
			}
		}
	
		public		D3DDeviceBase(){}
		public		D3DDeviceBase(string name){this.name=name;}
		
		#region IDisposable Members
		/// <summary>
		/// Disposes every child, then drops all references, including the device, so the node holds
		/// nothing afterwards.
		/// </summary>
		public virtual void Dispose()
		{
			foreach(D3DDeviceBase i in objects){i.Dispose();}
			objects.Clear();
			m_parent=null;
			m_device=null;
		}
		#endregion
		
		[XmlIgnore]		public Device device{get{return m_device;}}
		[XmlIgnore]		public D3DDeviceBase parent{get{return m_parent;} set{m_parent=value;}}
		[XmlAttribute]	public string name{get{return m_name;}set{m_name=value;}}
		[XmlIgnore]		public D3DDeviceBaseList objects{get{return m_objects;}}
	
		public virtual bool OneTimeSceneInit(){
			foreach(D3DDeviceBase i in objects){if(!i.OneTimeSceneInit()){return false;}}
			return true;
		}
		/// <summary>
		/// Children get the device before this node checks it, so a null device still reaches them,
		/// and then this node returns false.
		/// </summary>
		public virtual bool InitDeviceObjects(Device device){
			foreach(D3DDeviceBase i in objects){if(!i.InitDeviceObjects(device)){return false;}}
			return (m_device=device)!=null;
		}
		public virtual bool RestoreDeviceObjects(){
			foreach(D3DDeviceBase i in objects){if(!i.RestoreDeviceObjects()){return false;}}
			return true;
		}
		public virtual bool InvalidateDeviceObjects(){
			foreach(D3DDeviceBase i in objects){if(!i.InvalidateDeviceObjects()){return false;}}
			return true;
		}
		public virtual bool DeleteDeviceObjects(){
			foreach(D3DDeviceBase i in objects){if(!i.DeleteDeviceObjects()){return false;}}
			// Cleared only after every child succeeds. An early failure leaves this node's device
			// set.
			m_device=null;
			return true;
		}
		public virtual bool FrameMove(float elapsedTime){
			foreach(D3DDeviceBase i in objects){if(!i.FrameMove(elapsedTime)){return false;}}
			return true;
		}
		/// <summary>
		/// Returns true and draws nothing. It does not recurse into children, unlike the other
		/// lifecycle methods.
		/// </summary>
		public virtual bool Render(MaterialManager.MaterialSubset materialSubset){
			return true;
		}
		public virtual void PostDeserialize(){
			foreach(D3DDeviceBase i in objects){i.PostDeserialize();}
		}

		protected Device				m_device=null;
		protected D3DDeviceBase			m_parent=null;
		protected string				m_name=null;
		protected D3DDeviceBaseList		m_objects=new D3DDeviceBaseList();
	}
}
