using System;
using System.Windows.Forms;
using AxDIXELDLib;
using Xunit;

namespace AxDIXELDLib.Tests
{
	public class AxDixeldTests
	{
		[Fact]
		public void MembersThrowBeforeTheControlHasItsOcx()
		{
			AxDixeld control = new AxDixeld();
			Assert.Throws<AxHost.InvalidActiveXStateException>(() => control.OpenDriver(0, "."));
			Assert.Throws<AxHost.InvalidActiveXStateException>(() => control.Display);
		}
	}
}
