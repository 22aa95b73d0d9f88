/*
 * Drives the clock tool through its ToolInterface and reads the clock form's private fields and
 * image layers by reflection. It checks opening and closing the clock, arming the alarm, dragging
 * the alarm hand, and bringing back saved state. The tests stand in for the user by calling the
 * form's OnMouseUp, OnMouseDown, OnMouseMove and OnKeyUp handlers directly with built event
 * arguments. The constructor gives each test a fresh temporary config folder, so a config.xml
 * written in one test is not read by the next.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Hotkeys.Tools;
using Hotkeys.Tools.Builder;
using Hotkeys.Tools.Builder.UI.Forms;
using HotKeysLib;
using Xunit;

namespace HotkeysTools.Tests
{
	public class ClockTests : IDisposable
	{
		/// <summary>
		/// Kept so the host test can put Console.Out back right after the builder form is
		/// constructed.
		/// </summary>
		private TextWriter console = Console.Out;
		private ToolInterface tool = new ToolInterface();

		public ClockTests()
		{
			Globals.CurrentToolConfigPath = Private.TempFolder();
		}

		public void Dispose()
		{
			// Runs after every test, including those that already called CloseTool, so a second
			// call has to be harmless.
			tool.CloseTool();
		}

		private ClockForm openClock()
		{
			tool.InvokeAction("ShowClock", "");
			return (ClockForm)Private.Get(tool, "clockForm");
		}

		private static ImageStack stack(ClockForm clock)
		{
			return (ImageStack)Private.Get(clock, "imageStack");
		}

		private static void mouse(ClockForm clock, string handler, int x, int y)
		{
			// Left button, one click and no wheel delta, at the given point on the form.
			Private.Call(clock, handler, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		private void writeConfig(DateTime alarm, bool enabled)
		{
			// Fixed position (40, 50); the bool is written as True or False, and the "o" format
			// round-trips the alarm time exactly.
			File.WriteAllText(Path.Combine(Globals.CurrentToolConfigPath, "config.xml"), "<Object type=\"Hotkeys.Tools.ClockSettings, ClockTool\"><Left>40</Left><Top>50</Top>"
				+ "<AlarmEnabled>" + enabled + "</AlarmEnabled><AlarmDateTime>" + alarm.ToString("o") + "</AlarmDateTime></Object>");
		}

		[Fact]
		public void InvokeActionOpensOneClockThatCloseToolCloses()
		{
			ClockForm clock = openClock();
			// A second ShowClock must reuse the open form rather than make another.
			tool.InvokeAction("ShowClock", "");

			Assert.Same(clock, Private.Get(tool, "clockForm"));
			Assert.True(clock.Visible);
			// The day has no padding, so the 7th is shown as "7".
			Assert.Equal(DateTime.Now.Day.ToString(), stack(clock).GetElement("DayText").Text);

			tool.CloseTool();
			Assert.True(clock.IsDisposed);
			Assert.Null(Private.Get(tool, "clockForm"));
		}

		[Fact]
		public void TheDotsArmAndDisarmTheAlarm()
		{
			ClockForm clock = openClock();
			ImageStack layers = stack(clock);
			Assert.False(layers.GetElement("AlarmArm").Visible);

			// Releasing at (150, 238) toggles the alarm; arming shows the alarm hand and its time
			// text and swaps the red dot for the green one.
			mouse(clock, "OnMouseUp", 150, 238);
			Assert.True(layers.GetElement("AlarmArm").Visible);
			Assert.True(layers.GetElement("AlarmTimeText").Visible);
			Assert.True(layers.GetElement("Greendot").Visible);
			Assert.False(layers.GetElement("Reddot").Visible);

			// The same release again disarms, hiding the hand and showing the red dot.
			mouse(clock, "OnMouseUp", 150, 238);
			Assert.False(layers.GetElement("AlarmArm").Visible);
			Assert.True(layers.GetElement("Reddot").Visible);
		}

		[Fact]
		public void AKeyClosesTheClockWhichComesBackWithItsAlarmAndPosition()
		{
			ClockForm clock = openClock();
			mouse(clock, "OnMouseUp", 150, 238);
			clock.Location = new Point(70, 80);
			DateTime alarm = (DateTime)Private.Get(clock, "alarmTime");

			// Escape closes the clock, writes config.xml and clears the tool's reference to the
			// form.
			Private.Call(clock, "OnKeyUp", new KeyEventArgs(Keys.Escape));
			Assert.True(File.Exists(Path.Combine(Globals.CurrentToolConfigPath, "config.xml")));
			Assert.Null(Private.Get(tool, "clockForm"));

			// The reopened form takes its position, alarm time and armed state from config.xml.
			clock = openClock();
			Assert.Equal(new Point(70, 80), clock.Location);
			Assert.Equal(alarm, (DateTime)Private.Get(clock, "alarmTime"));
			Assert.True(stack(clock).GetElement("Greendot").Visible);
		}

		[Fact]
		public void ArmingRollsAPassedAlarmOverAndKeepsAComingOne()
		{
			// 07:00 three days ago, stored disarmed.
			DateTime passed = DateTime.Today.AddDays(-3).AddHours(7);
			writeConfig(passed, false);
			ClockForm clock = openClock();
			mouse(clock, "OnMouseUp", 150, 238);
			DateTime armed = (DateTime)Private.Get(clock, "alarmTime");
			// Arming moves a passed alarm to its next occurrence within a day at the same time of
			// day. At 09:00 it becomes 07:00 tomorrow; at 06:00 it becomes 07:00 today.
			Assert.True(armed > DateTime.Now && armed <= DateTime.Now.AddDays(1));
			Assert.Equal(passed.TimeOfDay, armed.TimeOfDay);
			tool.CloseTool();

			// A time still ahead, two days from now, is kept as it is.
			DateTime coming = DateTime.Today.AddDays(2).AddHours(7);
			writeConfig(coming, false);
			clock = openClock();
			mouse(clock, "OnMouseUp", 150, 238);
			Assert.Equal(coming, (DateTime)Private.Get(clock, "alarmTime"));
		}

		[Fact]
		public void TheAlarmHandPassingTwelveSwitchesMorningAndAfternoon()
		{
			writeConfig(DateTime.Today.AddDays(1).AddHours(11).AddMinutes(30), true);
			ClockForm clock = openClock();
			// The Arms layer is hidden so that it cannot catch the press meant for the alarm hand.
			// UpdateImage then redraws without it.
			stack(clock).GetElement("Arms").Visible = false;
			clock.UpdateImage();

			// The alarm hand at half past eleven, 80 pixels out from the centre.
			mouse(clock, "OnMouseDown", 129, 73);
			// The press caught the alarm hand, which starts a drag.
			Assert.True((bool)Private.Get(clock, "gotAlarmArm"));
			// Dragging right, past the twelve, turns 11:30 into 12:30.
			mouse(clock, "OnMouseMove", 171, 73);
			Assert.Equal(12, ((DateTime)Private.Get(clock, "alarmTime")).Hour);
			// Both sides are trimmed, so any padding in the shown time does not matter.
			Assert.Equal(" 12:30".Trim(), stack(clock).GetElement("AlarmTimeText").Text.Trim());
			// Dragging back across the twelve returns the hour to 11.
			mouse(clock, "OnMouseMove", 129, 73);
			Assert.Equal(11, ((DateTime)Private.Get(clock, "alarmTime")).Hour);
			// Releasing ends the drag.
			mouse(clock, "OnMouseUp", 129, 73);
			Assert.False((bool)Private.Get(clock, "gotAlarmArm"));
		}

		[Fact]
		public void TheClockComesBackWithItsSavedAlarmAfterTheHostRestarts()
		{
			// Four levels up from the test output folder to the tool's sources.
			string source = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../Tools/src"));
			string path = Path.Combine(Private.TempFolder(), "Clock");
			foreach(string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
			{
				// Stripping the source prefix keeps each file's relative path under the copy.
				string copy = path + file.Substring(source.Length);
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(file, copy);
			}
			ToolBuilderForm form = new ToolBuilderForm();
			Console.SetOut(console);
			Private.Call(form, "setCurrentTool", path);
			ToolRemoteHost host = (ToolRemoteHost)Private.Get(form, "remoteToolHost");
			// Removed so that the first Start begins with no saved clock state.
			File.Delete(Path.Combine(Globals.CurrentToolConfigPath, "config.xml"));

			// Each Start loads tool.dll anew, so the clock's own types come from the last one; the
			// first assembly named tool (ClockTestsFirst runs this before any other tool loads) is
			// the stale one.
			host.Start();
			host.InvokeAction("ShowClock", "");
			// Typed as Form because the clock's class comes from the tool.dll the host loaded, not
			// from the ClockForm this project references.
			Form clock = (Form)Private.Get(Private.Get(host, "tool"), "clockForm");
			Private.Call(clock, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 150, 238, 0));
			clock.Location = new Point(60, 70);
			Private.Call(clock, "OnKeyUp", new KeyEventArgs(Keys.Escape));

			// Starting again loads a new tool, which must read back what Escape saved.
			host.Start();
			host.InvokeAction("ShowClock", "");
			clock = (Form)Private.Get(Private.Get(host, "tool"), "clockForm");
			Assert.Equal(new Point(60, 70), clock.Location);
			Assert.True((bool)Private.Get(clock, "alarmEnabled"));
			host.Stop();
			form.Dispose();
		}

		[Fact]
		public void GetElementAtFindsTheTopmostVisibleDrawnElement()
		{
			ImageStack layers = new ImageStack();
			Bitmap half = new Bitmap(20, 20);
			using(Graphics g = Graphics.FromImage(half))
				g.FillRectangle(Brushes.Red, 0, 0, 10, 20);
			// Bottom is an opaque 30×30 image with no alpha. Top is 20×20, with only its left 10
			// columns drawn red and the rest transparent.
			layers.Elements = new ImageStackElement[] {element("Bottom", new Bitmap(30, 30, System.Drawing.Imaging.PixelFormat.Format24bppRgb)), element("Top", half)};

			// (5, 5) lands on Top's red half. (15, 5) passes through Top's transparent half to
			// Bottom. (40, 5) lies outside both images.
			Assert.Equal("Top", layers.GetElementAt(5, 5).Name);
			Assert.Equal("Bottom", layers.GetElementAt(15, 5).Name);
			Assert.Null(layers.GetElementAt(40, 5));
			// A hidden element is skipped even where it is drawn.
			layers.GetElement("Top").Visible = false;
			Assert.Equal("Bottom", layers.GetElementAt(5, 5).Name);
		}

		private static ImageStackElement element(string name, Image image)
		{
			ImageStackElement e = new ImageStackElement();
			e.Name = name;
			e.Image = image;
			return e;
		}
	}
}
