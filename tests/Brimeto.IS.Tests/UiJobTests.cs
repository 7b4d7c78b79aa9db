using System;
using System.Drawing;
using System.ServiceProcess;
using System.Windows.Forms;
using TSA.UI;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// The jobs of the tray UI TSA.UI (issue 6), each from the UI's start (new MainForm(arg), as UIApp.Main does),
	/// against the real TTSA service program started through the service control manager stand-in, on loopback ports
	/// 19300-19399, under Xvfb.
	/// </summary>
	public class UiJobTests : IDisposable
	{
		private readonly UiTestEnvironment m_Env = new UiTestEnvironment();

		public void Dispose()
		{
			m_Env.Dispose();
		}

		/// <summary>
		/// The colour in the middle of the tray icon: the placeholder icons are green (normal), yellow (warning) and
		/// red (error).
		/// </summary>
		private static Color IconColor(MainForm main)
		{
			NotifyIcon icon = UiTestEnvironment.Field<NotifyIcon>(main, "m_NotifyIcon");
			using (Bitmap b = icon.Icon.ToBitmap())
			{
				return b.GetPixel(8, 8);
			}
		}

		/// <summary>
		/// Job 1: with TTSA running, the UI reads TSAUi.config, brings its channel up, connects, and its icon and
		/// tooltip show the overall state (nothing watched: everything OK).
		/// </summary>
		[Fact]
		public void Job1_StartConnectsToTheRunningServiceAndShowsTheOverallState()
		{
			m_Env.StartService();
			MainForm main = m_Env.StartUi();

			Assert.Equal(OverallState.EverythingOK, main.ConfigSet.OverallState);
			Assert.Equal(OverallState.EverythingOK, UiTestEnvironment.UiState(main));
			Assert.NotNull(main.ConfigSet["localhost"].Watchdog.GetVersion());
			Assert.Equal(Color.FromArgb(255, 0, 160, 0), IconColor(main));
			Assert.Equal("Watchdog Security Attendant", UiTestEnvironment.Field<NotifyIcon>(main, "m_NotifyIcon").Text);
			Assert.Empty(m_Env.Guard.Unexpected);
		}

		/// <summary>
		/// Job 1: with no service running, the UI asks whether to start it; Yes starts TTSA through the service
		/// control manager and the UI connects.
		/// </summary>
		[Fact]
		public void Job1_WithoutServiceTheUiOffersToStartItAndConnects()
		{
			m_Env.Guard.Expect("TSA: No Connection", "Yes");
			MainForm main = m_Env.StartUi();

			Assert.Contains("TSA: No Connection", m_Env.Guard.Answered);
			Assert.Equal(ServiceControllerStatus.Running, UiTestEnvironment.Status("TTSA"));
			Assert.Equal(OverallState.EverythingOK, main.ConfigSet.OverallState);
			Assert.Empty(m_Env.Guard.Unexpected);
		}
	}
}
