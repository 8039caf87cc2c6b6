/*
 * Checks the Dixeld control end to end. Each test attaches a fresh Dixeld through Open and drives
 * it through the control. Results are read from return values, written files, the hosts list or
 * standard output. xUnit builds a new instance for each test, so each test gets its own control,
 * empty temp folder and empty hosts list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AxDIXELDLib;
using DIXELDLib;
using Xunit;

namespace AxDIXELDLib.Tests
{
	public class AxDixeldTests
	{
		AxDixeld control = new AxDixeld();
		string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
		List<string> hosts = new List<string>();

		/// <summary>
		/// Joins the control to a new stand-in, as the host does, and opens the driver on dir.
		/// </summary>
		Dixeld Open()
		{
			Dixeld dixeld = Dixeld.Attach(control, new AxDixeldEventMulticaster(control));
			control.ImageExist += (sender, e) => hosts.Add(e.hostName);
			// DixelDialogShowsTheSettings expects these options, 2, to be printed.
			Assert.Equal(0, control.OpenDriver(2, dir));
			return dixeld;
		}

		[Fact]
		public void MembersThrowBeforeTheControlHasItsOcx()
		{
			Assert.Throws<AxHost.InvalidActiveXStateException>(() => control.OpenDriver(0, "."));
			Assert.Throws<AxHost.InvalidActiveXStateException>(() => control.Display);
		}

		[Fact]
		public void DriverOpensOnAnExistingFolderOnly()
		{
			Open();
			// A refused open leaves the earlier one in place, so CloseDriver still returns 0.
			Assert.Equal(-1, control.OpenDriver(0, Path.Combine(dir, "missing")));
			Assert.Equal(100, control.GetDriverVersion());
			Assert.Equal(0, control.CloseDriver());
		}

		[Fact]
		public void NewImageIsReportedMeasuredStoredAndDiscarded()
		{
			Open().TakeImage("here", 4, 2);
			Assert.Equal(new[] { "here" }, hosts);
			// A 4 x 2 image has 8 pixels, and each row holds x * 4095 / 3, that is 0, 1365, 2730,
			// 4095.
			Assert.Equal(new[] { 8, 20, 8, 12 }, new[] { control.GetImageSize(), control.GetPixelSize(), control.GetPixelDepth(), control.GetPixelDepth16() });

			Assert.Equal(0, control.StoreImage(Path.Combine(dir, "image.raw")));
			// One byte a pixel is value >> 4, so 4095 becomes 255.
			Assert.Equal(new byte[] { 0, 85, 170, 255, 0, 85, 170, 255 }, File.ReadAllBytes(Path.Combine(dir, "image.raw")));
			Assert.Equal(0, control.StoreImage16(Path.Combine(dir, "image16.raw")));
			byte[] raw16 = File.ReadAllBytes(Path.Combine(dir, "image16.raw"));
			Assert.Equal(16, raw16.Length);
			// Offset 6 is the fourth pixel of the first row, stored little-endian.
			Assert.Equal(4095, BitConverter.ToUInt16(raw16, 6));
			// PNG matches because the format lookup ignores case.
			Assert.Equal(0, control.StoreImage2(Path.Combine(dir, "image.png"), "PNG"));
			using( Bitmap png = new Bitmap(Path.Combine(dir, "image.png")) )
			{
				// Pixel (2, 1) is 2730 >> 4 = 170 in each channel.
				Assert.Equal(170, png.GetPixel(2, 1).R);
			}
			Assert.Equal(-1, control.StoreImage2(Path.Combine(dir, "image.x"), "none"));

			Assert.Equal(0, control.DiscardImage());
			Assert.Equal(0, control.GetImageSize());
		}

		[Fact]
		public void ImageFromAnotherHostOrWhileDormantIsNotReported()
		{
			Dixeld dixeld = Open();
			Assert.Equal(0, control.RestrictHostName("here"));
			dixeld.TakeImage("elsewhere", 4, 2);
			Assert.Equal(0, control.Dormant(true));
			dixeld.TakeImage("here", 4, 2);
			// Both earlier images were refused, one for the host and one for dormancy.
			Assert.Empty(hosts);
			Assert.Equal(0, control.Dormant(false));
			dixeld.TakeImage("here", 4, 2);
			Assert.Equal(new[] { "here" }, hosts);
		}

		[Fact]
		public void OptionsParametersAndDisplayAreKept()
		{
			Open();
			Assert.Equal(7, control.SetOptions(5));
			// Options 2 | 5 = 7, then 7 & ~3 = 4.
			Assert.Equal(4, control.ResetOptions(3));
			Assert.Equal("3", control.SetParameter("gain=3"));
			Assert.Equal("3", control.SetParameter("gain"));
			Assert.Equal("", control.SetParameter("offset"));
			control.Display = 2;
			Assert.Equal(2, control.Display);
		}

		[Fact]
		public void StatusArrivesThroughDixleStatus()
		{
			Open();
			// Starting at -1 shows the value came from the handler.
			int status = -1;
			control.DixleStatus += (sender, e) => status = e.lStatus;
			control.SetDixelStatus(7);
			control.GetDixelStatus();
			Assert.Equal(7, status);
		}

		[Fact]
		public void DixelDialogShowsTheSettings()
		{
			Open();
			control.RestrictHostName("here");
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			control.DixelDialog();
			// Standard output is restored before the check, so a failing assertion leaves Console
			// on the real stream.
			Console.SetOut(console);
			Assert.Equal("Dixeld settings: work folder " + dir + ", options 2, host here", output.ToString().Trim());
		}
	}
}
