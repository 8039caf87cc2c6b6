/*
 * Hosts one ActiveX control inside Windows Forms and exposes its driver, image and status calls as
 * ordinary .NET members and events. Outgoing calls pass through guard methods that check the
 * control's interface field and then forward arguments and results unchanged. Incoming COM events
 * reach the multicaster, which wraps each argument in a small event object and hands it to the
 * host. The host then raises the matching .NET event. AxHost drives the setup: AttachInterfaces
 * fills the interface field, CreateSink connects the multicaster, and DetachSink disconnects it.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Windows.Forms;

namespace AxDIXELDLib
{
	/// <summary>
	/// DefaultEvent makes ImageExist the handler the designer creates on double-click; the
	/// ClsidAttribute value must match the class ID given to the base constructor.
	/// </summary>
	[DesignTimeVisible(true)] 
	[DefaultEvent("ImageExist")]
	[ClsidAttribute("{4e0228ae-3e5d-11d1-b0b2-006052024e07}")]
	public class AxDixeld : AxHost
	{
		/// <summary>
		/// Stays null until AttachInterfaces casts the created control successfully; every wrapper
		/// member checks it before forwarding.
		/// </summary>
		DIXELDLib._DDixeld ocx = null;

		/// <summary>
		/// Both are kept so DetachSink can disconnect the same connection that CreateSink made.
		/// </summary>
		AxDixeldEventMulticaster eventMulticaster = null;
		AxHost.ConnectionPointCookie cookie;

		/// <summary>
		/// Only records the class ID; AxHost creates the control later, when the host needs it
		/// running.
		/// </summary>
		public  AxDixeld() : base("4e0228ae-3e5d-11d1-b0b2-006052024e07") 
		{
		}

		/// <summary>
		/// Hidden serialization keeps the value out of designer-generated code, so it is only read
		/// or written at run time through the live control.
		/// </summary>
		[DispId(1)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int Display
		{
			get
			{
				if( ocx == null )          
				{
					throw new AxHost.InvalidActiveXStateException("Display", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.Display;
			}
			set
			{
				if( ocx == null )          
				{
					throw new AxHost.InvalidActiveXStateException("Display", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.Display = value;
			}
		}

		public event _DDixeldEvents_ImageExistEventHandler ImageExist;
		public event _DDixeldEvents_DixleStatusEventHandler DixleStatus;

		/// <summary>
		/// Shows the pattern every wrapper below uses: throw InvalidActiveXStateException naming
		/// this member while no interface is attached, otherwise return the control's own result
		/// unchanged.
		/// </summary>
		public virtual int OpenDriver(int options, string workDir)
		{			
			if( ocx == null )          
			{
				throw new AxHost.InvalidActiveXStateException("OpenDriver", AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return ocx.OpenDriver(options, workDir);

		}

		public virtual int CloseDriver()
		{			
			if( ocx == null )          
			{
				throw new AxHost.InvalidActiveXStateException("CloseDriver", AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return ocx.CloseDriver();

		}

		public virtual int GetDriverVersion()
		{			
			if( ocx == null )          
			{
				throw new AxHost.InvalidActiveXStateException("GetDriverVersion", AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return ocx.GetDriverVersion();

		}

		public virtual int StoreImage(string szImageStore)
		{			
			if( ocx == null )          
			{
				throw new AxHost.InvalidActiveXStateException("StoreImage", AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return ocx.StoreImage(szImageStore);

		}

		public virtual int GetImageSize()
		{			
			if( ocx == null )          
			{
				throw new AxHost.InvalidActiveXStateException("GetImageSize", AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return ocx.GetImageSize();

		}

		public virtual int GetPixelSize()
		{			
			if( ocx == null )          
			{
				throw new AxHost.InvalidActiveXStateException("GetPixelSize", AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return ocx.GetPixelSize();

		}

		public virtual int GetPixelDepth()
		{			
			if( ocx == null )          
			{
				throw new AxHost.InvalidActiveXStateException("GetPixelDepth", AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return ocx.GetPixelDepth();

		}

		public virtual int StoreImage16(string szImageStore)
		{			
			if( ocx == null )          
			{
				throw new AxHost.InvalidActiveXStateException("StoreImage16", AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return ocx.StoreImage16(szImageStore);

		}

		public virtual int GetPixelDepth16()
		{			
			if( ocx == null )          
			{
				throw new AxHost.InvalidActiveXStateException("GetPixelDepth16", AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return ocx.GetPixelDepth16();

		}

		public virtual int DiscardImage()
		{			
			if( ocx == null )          
			{
				throw new AxHost.InvalidActiveXStateException("DiscardImage", AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return ocx.DiscardImage();

		}

		public virtual int SetOptions(int options)
		{			
			if( ocx == null )          
			{
				throw new AxHost.InvalidActiveXStateException("SetOptions", AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return ocx.SetOptions(options);

		}

		public virtual int ResetOptions(int options)
		{			
			if( ocx == null )          
			{
				throw new AxHost.InvalidActiveXStateException("ResetOptions", AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return ocx.ResetOptions(options);

		}

		public virtual void DixelDialog()
		{			
			if( ocx == null )          
			{
				throw new AxHost.InvalidActiveXStateException("DixelDialog", AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			ocx.DixelDialog();

		}

		public virtual int RestrictHostName(string hostName)
		{			
			if( ocx == null )          
			{
				throw new AxHost.InvalidActiveXStateException("RestrictHostName", AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return ocx.RestrictHostName(hostName);

		}

		public virtual void GetDixelStatus()
		{			
			if( ocx == null )          
			{
				throw new AxHost.InvalidActiveXStateException("GetDixelStatus", AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			ocx.GetDixelStatus();

		}

		public virtual void SetDixelStatus(int lStatus)
		{			
			if( ocx == null )          
			{
				throw new AxHost.InvalidActiveXStateException("SetDixelStatus", AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			ocx.SetDixelStatus(lStatus);

		}

		public virtual int Dormant(bool bOn)
		{			
			if( ocx == null )          
			{
				throw new AxHost.InvalidActiveXStateException("Dormant", AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return ocx.Dormant(bOn);

		}

		/// <summary>
		/// Unlike the other calls, this one returns the control's string result rather than an int
		/// code.
		/// </summary>
		public virtual string SetParameter(string szParameter)
		{			
			if( ocx == null )          
			{
				throw new AxHost.InvalidActiveXStateException("SetParameter", AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return ocx.SetParameter(szParameter);

		}

		public virtual int StoreImage2(string szImageStore, string szFileFormat)
		{			
			if( ocx == null )          
			{
				throw new AxHost.InvalidActiveXStateException("StoreImage2", AxHost.ActiveXInvokeKind.MethodInvoke);
			}

			return ocx.StoreImage2(szImageStore, szFileFormat);

		}


		/// <summary>
		/// Reads ocx, so it relies on AttachInterfaces having run first; the cookie subscribes the
		/// multicaster to the control's _DDixeldEvents connection point.
		/// </summary>
		protected override void CreateSink()
		{
			try
			{
				eventMulticaster = new AxDixeldEventMulticaster(this);
				cookie = new AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(DIXELDLib._DDixeldEvents));
			}
			catch(Exception ex)
			{
				// Debug.Fail reports only in debug builds; in release the exception is swallowed
				// and no events are delivered.
				Debug.Fail(ex.ToString());
			}
		}
		protected override void DetachSink()
		{
			try
			{
				// Ends event delivery to the multicaster set up in CreateSink.
				cookie.Disconnect();
			}
			catch(Exception ex)
			{
				Debug.Fail(ex.ToString());
			}
		}
		protected override void AttachInterfaces()
		{
			try
			{
				// If this cast throws, ocx stays null and every wrapper member then throws
				// InvalidActiveXStateException.
				ocx = (DIXELDLib._DDixeld) GetOcx();
			}
			catch(Exception ex)
			{
				Debug.Fail(ex.ToString());
			}
		}


		/// <summary>
		/// Called only by the multicaster; the null check skips raising when nothing has
		/// subscribed.
		/// </summary>
		internal void RaiseOnImageExist(object sender, _DDixeldEvents_ImageExistEvent e)
		{
			if (ImageExist != null)
				ImageExist(sender, e);
		}

		internal void RaiseOnDixleStatus(object sender, _DDixeldEvents_DixleStatusEvent e)
		{
			if (DixleStatus != null)
				DixleStatus(sender, e);
		}

	}

	#region Event delegate declare
	/// <summary>
	/// Handlers receive the host control as sender and a plain argument object rather than an
	/// EventArgs subclass.
	/// </summary>
	public delegate void _DDixeldEvents_ImageExistEventHandler(object sender, _DDixeldEvents_ImageExistEvent e);
	public delegate void _DDixeldEvents_DixleStatusEventHandler(object sender, _DDixeldEvents_DixleStatusEvent e);
	#endregion 
	#region EventArg Classes
	/// <summary>
	/// Carries the host name the control reports with ImageExist, as a public field set once in the
	/// constructor.
	/// </summary>
	public class _DDixeldEvents_ImageExistEvent
    {
		public string hostName;
		public _DDixeldEvents_ImageExistEvent(string hostName)
		{
			this.hostName = hostName;
		}
    }
	/// <summary>
	/// Carries the raw status value from DixleStatus unchanged.
	/// </summary>
	public class _DDixeldEvents_DixleStatusEvent
    {
		public int lStatus;
		public _DDixeldEvents_DixleStatusEvent(int lStatus)
		{
			this.lStatus = lStatus;
		}
    }
	#endregion

	#region EventMulticaster class

	/// <summary>
	/// ClassInterfaceType.None exposes only the implemented _DDixeldEvents interface to COM, which
	/// is what the connection point expects.
	/// </summary>
	[
		ClassInterface(ClassInterfaceType.None)
	]
	public class AxDixeldEventMulticaster : DIXELDLib._DDixeldEvents
	{
		AxDixeld parent;

		public AxDixeldEventMulticaster(AxDixeld parent)
		{
			this.parent = parent;
		}


		/// <summary>
		/// Passes the parent as sender, so subscribers see the AxDixeld control rather than this
		/// forwarding object.
		/// </summary>
		public virtual void ImageExist(string hostName)
		{
			parent.RaiseOnImageExist(parent, new _DDixeldEvents_ImageExistEvent(hostName));
		}

		public virtual void DixleStatus(int lStatus)
		{
			parent.RaiseOnDixleStatus(parent, new _DDixeldEvents_DixleStatusEvent(lStatus));
		}

	}
	#endregion
}
