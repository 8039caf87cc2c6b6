// Plain stand-in for the Dixeld ActiveX control and the imaging device behind it, which can't be
// had: it keeps the driver's state, plays the device taking an image (TakeImage) and sends its
// events to the sink, as the control's connection point would. Status codes: 0 done, -1 refused.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace DIXELDLib
{
	public class Dixeld : _DDixeld
	{
		_DDixeldEvents sink;
		bool open = false;
		bool dormant = false;
		int options = 0;
		int status = 0;
		string workDir = null;
		string restrictedHost = null;
		int[,] image = null;
		Dictionary<string, string> parameters = new Dictionary<string, string>();

		public Dixeld(_DDixeldEvents sink)
		{
			this.sink = sink;
		}

		/// <summary>
		/// Does COM's part that Mono's AxHost doesn't: puts a new Dixeld into AxHost's field
		/// instance, which GetOcx returns, and runs the control's AttachInterfaces.
		/// </summary>
		public static Dixeld Attach(AxHost control, _DDixeldEvents sink)
		{
			Dixeld dixeld = new Dixeld(sink);
			BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
			typeof(AxHost).GetField("instance", flags).SetValue(control, dixeld);
			typeof(AxHost).GetMethod("AttachInterfaces", flags).Invoke(control, null);
			return dixeld;
		}

		public int Display { get; set; }

		public int OpenDriver(int options, string workDir)
		{
			if( !Directory.Exists(workDir) )
			{
				return -1;
			}
			open = true;
			this.options = options;
			this.workDir = workDir;
			return 0;
		}

		public int CloseDriver()
		{
			if( !open )
			{
				return -1;
			}
			open = false;
			image = null;
			return 0;
		}

		public int GetDriverVersion()
		{
			return 100;
		}

		/// <summary>
		/// Plays the device taking a width x height 12-bit image at hostName, each row a gradient
		/// from 0 to 4095, and reports it; does nothing when the driver is closed, dormant, or
		/// restricted to another host.
		/// </summary>
		public void TakeImage(string hostName, int width, int height)
		{
			if( !open || dormant || (restrictedHost != null && restrictedHost != hostName) )
			{
				return;
			}
			image = new int[height, width];
			for( int y = 0; y < height; y++ )
			{
				for( int x = 0; x < width; x++ )
				{
					image[y, x] = width > 1 ? x * 4095 / (width - 1) : 0;
				}
			}
			sink.ImageExist(hostName);
		}

		public int GetImageSize()
		{
			return image == null ? 0 : image.Length;
		}

		public int GetPixelSize()
		{
			return image == null ? 0 : 20;
		}

		public int GetPixelDepth()
		{
			return image == null ? 0 : 8;
		}

		public int GetPixelDepth16()
		{
			return image == null ? 0 : 12;
		}

		public int StoreImage(string szImageStore)
		{
			return Store(szImageStore, 1);
		}

		public int StoreImage16(string szImageStore)
		{
			return Store(szImageStore, 2);
		}

		/// <summary>
		/// Writes the image row by row: one byte a pixel (value >> 4), or two, little-endian.
		/// </summary>
		int Store(string path, int bytesPerPixel)
		{
			if( image == null )
			{
				return -1;
			}
			using( BinaryWriter writer = new BinaryWriter(File.Create(path)) )
			{
				foreach( int value in image )
				{
					if( bytesPerPixel == 1 )
					{
						writer.Write((byte)(value >> 4));
					}
					else
					{
						writer.Write((ushort)value);
					}
				}
			}
			return 0;
		}

		public int StoreImage2(string szImageStore, string szFileFormat)
		{
			PropertyInfo format = typeof(ImageFormat).GetProperty(szFileFormat,
				BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
			if( image == null || format == null )
			{
				return -1;
			}
			using( Bitmap bitmap = new Bitmap(image.GetLength(1), image.GetLength(0)) )
			{
				for( int y = 0; y < bitmap.Height; y++ )
				{
					for( int x = 0; x < bitmap.Width; x++ )
					{
						int gray = image[y, x] >> 4;
						bitmap.SetPixel(x, y, Color.FromArgb(gray, gray, gray));
					}
				}
				bitmap.Save(szImageStore, (ImageFormat)format.GetValue(null));
			}
			return 0;
		}

		public int DiscardImage()
		{
			if( image == null )
			{
				return -1;
			}
			image = null;
			return 0;
		}

		public int SetOptions(int options)
		{
			this.options |= options;
			return this.options;
		}

		public int ResetOptions(int options)
		{
			this.options &= ~options;
			return this.options;
		}

		/// <summary>
		/// The device's settings dialog; here one line on standard output, since no window could be
		/// closed.
		/// </summary>
		public void DixelDialog()
		{
			Console.WriteLine("Dixeld settings: work folder {0}, options {1}, host {2}", workDir, options, restrictedHost);
		}

		public int RestrictHostName(string hostName)
		{
			restrictedHost = hostName;
			return 0;
		}

		public void GetDixelStatus()
		{
			sink.DixleStatus(status);
		}

		public void SetDixelStatus(int lStatus)
		{
			status = lStatus;
		}

		public int Dormant(bool bOn)
		{
			dormant = bOn;
			return 0;
		}

		/// <summary>
		/// "name=value" sets the parameter; "name" alone reads it. Returns the value the name now
		/// holds, "" for none.
		/// </summary>
		public string SetParameter(string szParameter)
		{
			string[] parts = szParameter.Split(new char[] { '=' }, 2);
			if( parts.Length == 2 )
			{
				parameters[parts[0]] = parts[1];
			}
			string value;
			return parameters.TryGetValue(parts[0], out value) ? value : "";
		}
	}
}
