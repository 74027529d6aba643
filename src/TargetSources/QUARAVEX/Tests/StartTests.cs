/*
 * Tests command-line parsing and the single-instance check; test parallelisation is turned off for
 * the assembly because these tests use static state.
 */
using System;
using System.Threading;
using GALNENIA.DeviceControlCenter.Executable;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GALNENIA.DeviceControlCenter.Tests
{
	public class StartTests
	{
		[Fact]
		public void AutoStartIsSetInAnyCaseAndOtherArgumentsAreIgnored()
		{
			CommandLineArgs.Parse(new[] { "/foo", "foo" });
			Assert.False(CommandLineArgs.AutoStart);

			CommandLineArgs.Parse(new[] { "/AutoStart" });
			Assert.True(CommandLineArgs.AutoStart);
		}

		[Fact]
		public void SecondInstanceActivatesTheFirst()
		{
			var activated = new ManualResetEvent(false);
			EventHandler onActivate = (sender, e) => activated.Set();
			SingleInstanceApp.ActivateReceived += onActivate;
			try
			{
				// The first call is expected to claim the single instance, and the second call in
				// the same process to find it taken.
				Assert.True(SingleInstanceApp.CheckAndInit());

				// the second instance finds the named event and signals it
				Assert.False(SingleInstanceApp.CheckAndInit());
				SingleInstanceApp.ActivateOtherInstance();
				// Waits at most five seconds for the ActivateReceived handler to set the event.
				Assert.True(activated.WaitOne(5000));

				SingleInstanceApp.Stop(); // returns when the receiver thread has ended
			}
			finally
			{
				SingleInstanceApp.ActivateReceived -= onActivate;
			}
		}
	}
}
