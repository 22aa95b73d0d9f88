/*
 * Shows a knob-style volume control drawn from an image stack. On load it creates a Volume bound
 * to the form and hooks custom renderers for the volume and mute LED elements, which draw the
 * current state into bitmaps. Mouse movement on the knob turns changes in pointer angle into level
 * changes. Volume messages arriving in WndProc invalidate both LEDs so the next UpdateImage
 * redraws them. Certain key releases save the window position to config.xml and close the form.
 * The volume field is null until onLoad runs, and most members check it before use.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Hotkeys.Tools;
using Hotkeys;
using HotKeysLib;
using System.Xml.Serialization;
using System.IO;

internal class VolumeForm : ImageStackForm
{
	private bool gotKnob = false;
	private bool gotBackground = false;
	private Volume volume;
	private Point pointerOffset;
	private float previousAngle;
	private bool toggleMode = false;
	private ImageStack imageStack;
	/// <summary>
	/// Counts key releases only while toggle mode is on.
	/// </summary>
	private int keyUpCount = 0;
	
	public int KeyUpCount
	{
		get
		{
			return keyUpCount;
		}
	}
	
	
	public bool ToggleMode
	{
		set
		{
			toggleMode = value;
		}
		get
		{
			return toggleMode;
		}
	}
	
	public void ToggleMute()
	{
		if (volume != null)
		{
			volume.Mute = !volume.Mute;
		}
	}
	
	public void VolumeUp(int percentage)
	{
		if (volume != null)
		{
			// Integer division makes each percent 655 units, so 10 percent adds 6550, and the
			// result is clamped at 65535.
			int delta = (65535 / 100) * percentage;
			if (volume.Level + delta > 65535)
			{
				volume.Level = 65535;
			}
			else
			{
				volume.Level += delta;
			}
		}
	}
	
	public void VolumeDown(int percentage)
	{
		if (volume != null)
		{
			// Uses the same 655-per-percent step as VolumeUp, clamped at zero.
			int delta = (65535 / 100) * percentage;
			if (volume.Level - delta < 0)
			{
				volume.Level = 0;
			}
			else
			{
				volume.Level -= delta;
			}
		}
	}
	
	public void onLoad(object sender, System.EventArgs e)
	{
		volume = new Volume(this);
		ImageStackElement element = imageStack.GetElement("VolumeLed");
		element.CustomRender += renderVolumeLed;
		element = imageStack.GetElement("MuteLed");
		element.CustomRender += renderMuteLed;
		UpdateImage();
	}
	
	public void renderVolumeLed(object sender, System.EventArgs eventArgs)
	{
		ImageStackElement element = imageStack.GetElement("VolumeLed");
		if (!element.Valid)
		{
			if (volume != null)
			{
				// The 257x257 bitmap is translated to its centre, so the rectangle drawn near the
				// top edge swings around the knob as the rotation changes. It is green when
				// unmuted and black when muted.
				element.Position = new Point(67, 58);
				Bitmap bitmap = new Bitmap(257, 257);
				Graphics graphics = Graphics.FromImage(bitmap);
				initializeGraphics(graphics);
				graphics.TranslateTransform(128, 128);
				graphics.RotateTransform(angleFromVolume());
				using (SolidBrush brush = getLedBrush(!volume.Mute))
					graphics.FillRectangle(brush, new Rectangle(-6, -113, 10, 25));
				element.Image = bitmap;
				graphics.Dispose();
			}
		}
	}
	
	public float angleFromVolume()
	{
		float angle = 0;
		if (volume != null)
		{
			// Integer division gives 242 units per degree. That maps level 0 to -135 degrees and
			// level 65535 to about 135.8 degrees, a sweep of roughly 270 degrees.
			float stepSize = 65535 / 270;
			angle = volume.Level / stepSize - 135;
		}
		return angle;
	}
	
	public int volumeFromAngle(float angle)
	{
		float stepSize = 0;
		if (volume != null)
		{
			stepSize = 65535 / 270;
			// Converts an angle difference to level units at the same 242 per degree, so 20
			// degrees becomes 4840.
			stepSize *= angle;
		}
		return (int)stepSize;
	}
	
	public void initializeGraphics(Graphics graphics)
	{
		graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
		graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
		graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
	}
	
	public void renderMuteLed(object sender, System.EventArgs eventArgs)
	{
		ImageStackElement element = imageStack.GetElement("MuteLed");
		if (!element.Valid)
		{
			if (volume != null)
			{
				element.Position = new Point(36, 336);
				Bitmap bitmap = new Bitmap(30, 20);
				Graphics graphics = Graphics.FromImage(bitmap);
				initializeGraphics(graphics);
				using (SolidBrush brush = getLedBrush(volume.Mute))
					graphics.FillRectangle(brush, new Rectangle(0, 0, 25, 11));
				element.Image = bitmap;
				graphics.Dispose();
			}
		}
	}
	
	private SolidBrush getLedBrush(bool enabled)
	{
		if (enabled)
		{
			return new SolidBrush(Color.Green);
		}
		return new SolidBrush(Color.Black);
	}
	
	void onMouseEnter(object sender, System.EventArgs e)
	{
		this.Capture = true;
	}
	
	void onMouseLeave(object sender, EventArgs e)
	{
		this.Capture = false;
		gotKnob = false;
		gotBackground = false;
	}
	
	private float getPointerAngle(MouseEventArgs e)
	{
		// Gives the pointer angle in degrees from the canvas centre, in the range -180 to 180,
		// with y growing downward.
		Point eventPoint = new Point(e.X - (imageStack.CanvasSize.Width / 2), e.Y - (imageStack.CanvasSize.Height / 2));
		double rad = Math.Atan2(eventPoint.Y, eventPoint.X);
		double angle = rad * (180 / Math.PI);
		return (float)angle;
	}
	
	protected override void OnMouseMove(MouseEventArgs e)
	{
		if (gotBackground)
		{
			Point eventPoint = new Point(pointerOffset.X - e.X, pointerOffset.Y - e.Y);
			this.Top -= eventPoint.Y;
			this.Left -= eventPoint.X;
		}
		if (gotKnob)
		{
			if (volume != null)
			{
				float angle = getPointerAngle(e);
				float delta = 0;
				// When the pointer crosses the ±180 seam, the raw difference would jump by about
				// 360. Here a move from 170 to -170 gives -20 instead of 340, and a move from -170
				// to 170 gives 20.
				if (previousAngle > 90 && previousAngle < 181 && angle > -181 && angle < -90)
				{
					delta = previousAngle - 180 + (-180 - angle);
				}
				else if (previousAngle > -181 && previousAngle < -90 && angle > 90 && angle < 181)
				{
					delta = 180 + previousAngle + (180 - angle);
				}
				else
				{
					delta = previousAngle - angle;
				}
				// Subtracting the converted delta means a -20 degree delta raises the level by
				// 4840. The result is then clamped to 0..65535.
				int level = volume.Level - volumeFromAngle(delta);
				if (level < 0)
				{
					level = 0;
				}
				if (level > 65535)
				{
					level = 65535;
				}
				volume.Level = level;
				// Stores the current pointer angle so the next move is measured from here.
				previousAngle = getPointerAngle(e);
			}
		}
		ImageStackElement element = imageStack.GetElementAt(e.X, e.Y);
		if (element != null)
		{
			if (element.Name == "Background")
			{
				SetCursor(Cursors.SizeAll);
			}
			else
			{
				SetCursor(Cursors.Hand);
			}
		}
		else
		{
			SetCursor(Cursors.Default);
		}
	}
	
	protected override void WndProc(MessageObject o)
	{
		// Invalidating both LED elements makes their CustomRender handlers redraw from the new
		// volume state before UpdateImage composes the image.
		if (volume != null && volume.IsVolumeMessage(o.InternalMessage))
		{
			ImageStackElement element = imageStack.GetElement("MuteLed");
			element.InvalidateElement();
			element = imageStack.GetElement("VolumeLed");
			element.InvalidateElement();
			UpdateImage();
		}
	}
	
	protected override void OnMouseUp(MouseEventArgs e)
	{
		gotKnob = false;
		gotBackground = false;
		ImageStackElement element = imageStack.GetElementAt(e.X, e.Y);
		if (element != null)
		{
			if (element.Name == "MuteLed")
			{
				volume.Mute = !volume.Mute;
			}
		}
	}
	
	protected override void OnKeyUp(KeyEventArgs e)
	{
		if (toggleMode)
		{
			keyUpCount++;
		}
		// The && binds tighter than ||, so a Windows key closes the form only outside toggle mode.
		// Escape or Space always close it after saving.
		if ((e.KeyCode == Keys.LWin || e.KeyCode == Keys.RWin) && !toggleMode || e.KeyCode == Keys.Escape || e.KeyCode == Keys.Space)
		{
			SaveSettings();
			this.Close();
		}
	}
	
	public void SaveSettings()
	{
		string configPath = Globals.CurrentToolConfigPath;
		string configPathFile = Path.Combine(configPath, "config.xml");
		VolumeSettings settings = new VolumeSettings();
		settings.Left = this.Left;
		settings.Top = this.Top;
		// Writes only the form's Left and Top to config.xml in the current tool config folder.
		LaxSerialization.LaxSerialize(settings, configPathFile);
	}
	
	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		imageStack.ReleaseMemory();
	}
}
