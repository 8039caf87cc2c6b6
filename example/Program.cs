/*
 * Runs the Dixeld control through one session on the work folder given as the first argument,
 * printing each result. It first shows that a member call fails before the control is joined. It
 * then attaches a Dixeld so calls reach it and registers handlers for ImageExist and DixleStatus.
 * Calls then follow the driver's order: open, set options and parameters, restrict the host, take
 * images, close.
 */
using System;
using System.IO;
using System.Windows.Forms;
using AxDIXELDLib;
using DIXELDLib;

namespace Example
{
	/// <summary>
	/// Hosts AxDixeld on the Dixeld stand-in and runs its jobs on the work folder given as the one
	/// argument, printing what comes back.
	/// </summary>
	class Program
	{
		static void Main(string[] args)
		{
			string dir = args[0];
			AxDixeld control = new AxDixeld();
			try
			{
				// No Dixeld is attached yet, so this call throws instead of opening the driver.
				control.OpenDriver(0, dir);
			}
			catch( AxHost.InvalidActiveXStateException ex )
			{
				Console.WriteLine("before joining: {0}", ex.GetType().Name);
			}

			Dixeld dixeld = Dixeld.Attach(control, new AxDixeldEventMulticaster(control));
			control.ImageExist += (sender, e) =>
			{
				// For a 640 x 480 image this prints size 307200, pixel size 20, depth 8 and
				// depth16 12.
				Console.WriteLine("ImageExist {0}: size {1}, pixel size {2}, depth {3}, depth16 {4}", e.hostName,
					control.GetImageSize(), control.GetPixelSize(), control.GetPixelDepth(), control.GetPixelDepth16());
				Console.WriteLine("StoreImage {0}, StoreImage16 {1}, StoreImage2 {2}",
					control.StoreImage(Path.Combine(dir, "image.raw")), control.StoreImage16(Path.Combine(dir, "image16.raw")),
					control.StoreImage2(Path.Combine(dir, "image.png"), "png"));
				Console.WriteLine("DiscardImage {0}", control.DiscardImage());
			};
			control.DixleStatus += (sender, e) => Console.WriteLine("DixleStatus {0}", e.lStatus);

			Console.WriteLine("OpenDriver {0}, version {1}", control.OpenDriver(0, dir), control.GetDriverVersion());
			// Arguments run left to right: options 0 | 5 gives 5, then 5 & ~1 gives 4.
			Console.WriteLine("SetOptions 5: {0}, ResetOptions 1: {1}", control.SetOptions(5), control.ResetOptions(1));
			Console.WriteLine("SetParameter gain=3: {0}", control.SetParameter("gain=3"));
			control.Display = 1;
			Console.WriteLine("Display {0}", control.Display);
			control.SetDixelStatus(7);
			control.GetDixelStatus();
			Console.WriteLine("RestrictHostName {0}", control.RestrictHostName(Environment.MachineName));
			dixeld.TakeImage(Environment.MachineName, 640, 480);
			Console.WriteLine("TakeImage elsewhere");
			dixeld.TakeImage("elsewhere", 640, 480);
			Console.WriteLine("Dormant on {0}; TakeImage", control.Dormant(true));
			dixeld.TakeImage(Environment.MachineName, 640, 480);
			Console.WriteLine("Dormant off {0}", control.Dormant(false));
			control.DixelDialog();
			Console.WriteLine("CloseDriver {0}", control.CloseDriver());
		}
	}
}
