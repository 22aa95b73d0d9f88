/*
 * Draws an analogue clock with an alarm hand onto named layers of an image stack, and saves the
 * alarm state and window position on exit. onLoad attaches custom render callbacks to the "Arms",
 * "AlarmArm" and "Knob" layers, and each callback paints a fresh bitmap into its layer. The two
 * arm callbacks repaint only when their time has changed or the layer is invalid, using
 * previousDateTime and previousAlarmTime as the last drawn values. alarmEnabled and alarmTime
 * drive both the alarm sound and which alarm layers are visible. Clicking the green or red dot
 * toggles the alarm, and releasing any key saves settings and closes the form.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

using HotKeysLib;

namespace Hotkeys.Tools
{
    public partial class ClockForm : Hotkeys.Tools.ImageStackForm
    {
        /// <summary>
        /// Cleared on mouse up and mouse leave; while it is false, every arm render puts the timer
        /// back to one tick per second.
        /// </summary>
        bool gotAlarmArm = false;
        bool gotClock = false;
        bool alarmEnabled = false;
        /// <summary>
        /// Compared with the current time on each arm redraw to sound the alarm, and drawn as the
        /// green hand.
        /// </summary>
        DateTime alarmTime;
        DateTime previousAlarmTime;
        /// <summary>
        /// Time of the last arm redraw; calls within the same second reuse the existing bitmap
        /// instead of repainting.
        /// </summary>
        DateTime previousDateTime;
        Point pointerOffset;
        int previousAlarmHour = 0;
        bool armInSecondDayHalf;
        ImageStack imageStack;

        private void onLoad(object sender, EventArgs e)
        {
            ImageStackElement element = imageStack.GetElement("Arms");
            element.CustomRender += new EventHandler(renderArms);

            element = imageStack.GetElement("AlarmArm");
            element.CustomRender += new EventHandler(renderAlarmArm);

            element = imageStack.GetElement("Knob");
            element.CustomRender += new EventHandler(renderKnob);

            // The day label and the render callbacks are set up before the first image is
            // requested.
            setDay();

            UpdateImage();
        }

        private void renderArms(object sender, EventArgs eventArgs)
        {
            if(!gotAlarmArm)
            {
                Timer.Interval = 1000;
            }

            ImageStackElement element = (ImageStackElement)sender;

            DateTime now = DateTime.Now;
            // Minute is checked as well as second, so a gap of exactly one minute still redraws:
            // last draw 10:15:30, now 10:16:30, seconds equal, minutes differ.
            if (previousDateTime.Second != now.Second ||
                previousDateTime.Minute != now.Minute ||
                (!element.Valid) )
            {
                // The sound is started on every redraw while now is past alarmTime and the alarm
                // is on, so it repeats each second until the alarm is switched off or alarmTime
                // moves.
                if(now > alarmTime && alarmEnabled)
                {
                    // Play an audible alarm
                    Sound.PlayWav(Path.Combine(Globals.CurrentToolPath, "Alarm.wav"));
                }

                setDay();

                int canvasHeight = imageStack.CanvasSize.Height;
                int canvasWidth = imageStack.CanvasSize.Width;
                Bitmap bitmap = new Bitmap(canvasWidth, canvasHeight);
                Graphics g = Graphics.FromImage(bitmap);

                initializeGraphics(g);

                // Integer degrees clockwise from 12 o'clock; Hour is 0–23, so at 14:45 the hour
                // hand gets 360*14/12 + 30*45/60 = 420 + 22 = 442, which draws the same as 82.
                renderShadowedArm(g, imageStack.CanvasSize, 9, Color.Black, 90, (360 * now.Hour / 12) + (30 * now.Minute / 60));
                // At 45:30 the minute hand gets 270 + 3 = 273 degrees; the second hand moves 6
                // degrees per second.
                renderShadowedArm(g, imageStack.CanvasSize, 6, Color.Black, 120, (360 * now.Minute / 60) + (6 * now.Second / 60));
                renderShadowedArm(g, imageStack.CanvasSize, 3, Color.Red, 120, (360 * now.Second / 60));

                // Stored only after a repaint, so the next tick compares against the time actually
                // shown.
                previousDateTime = now;

                element.Image = bitmap;

                g.Dispose();
            }
        }

        private void renderKnob(object sender, EventArgs eventArgs)
        {
            ImageStackElement element = (ImageStackElement)sender;

            const int shadowHeight = 6;

            // The bitmap is shadowHeight pixels taller than the knob so the shadow ellipse,
            // shifted down by that amount, fits below it.
            Bitmap bitmap = new Bitmap(30, 30 + shadowHeight);
            Graphics g = Graphics.FromImage(bitmap);
            initializeGraphics(g);

            Rectangle coordinates = new Rectangle(0, 0, 30, 30);

            // Move element to center. This is a convenient place to do it.
            element.Position = new Point((imageStack.CanvasSize.Width - coordinates.Width) / 2,
                                         (imageStack.CanvasSize.Height - coordinates.Height) / 2);

            SolidBrush brush = new SolidBrush(Color.FromArgb(50, 0, 0, 0));
            // The translucent shadow is drawn first so the opaque knob at the top covers all but
            // its lower edge.
            g.FillEllipse(brush, new Rectangle(new Point(0, shadowHeight), coordinates.Size));
            brush.Dispose();

            g.FillEllipse(Brushes.Black, new Rectangle(new Point(0, 0), coordinates.Size));

            element.Image = bitmap;

            g.Dispose();
        }

        private void renderAlarmArm(object sender, EventArgs eventArgs)
        {
            ImageStackElement element = (ImageStackElement)sender;

            // Repaints only when the alarm time differs from the one last painted or the layer was
            // invalidated.
            if (previousAlarmTime != alarmTime ||
                (!element.Valid) )
            {
                int canvasHeight = imageStack.CanvasSize.Height;
                int canvasWidth = imageStack.CanvasSize.Width;
                Bitmap bitmap = new Bitmap(canvasWidth, canvasHeight);
                Graphics g = Graphics.FromImage(bitmap);
                initializeGraphics(g);
                // Uses the hour-hand formula, so the green hand points where the hour hand will be
                // at the alarm time.
                renderShadowedArm(g, imageStack.CanvasSize, 3, Color.Green, 120, (360 * alarmTime.Hour / 12) + (30 * alarmTime.Minute / 60));

                previousAlarmTime = alarmTime;

                element.Image = bitmap;

                g.Dispose();
            }
        }

        private void setAlarmText()
        {
            // The hour is padded with a space and the minute with a zero, so 7:05 becomes " 7:05"
            // and 19:05 stays "19:05", keeping five characters.
            string hourText = alarmTime.Hour.ToString();
            if(hourText.Length == 1)
            {
                hourText = " " + hourText;
            }

            string minuteText = alarmTime.Minute.ToString();
            if (minuteText.Length == 1)
            {
                minuteText = "0" + minuteText;
            }

            imageStack.GetElement("AlarmTimeText").Text = hourText + ":" + minuteText;
        }

        private void initializeGraphics(Graphics graphics)
        {
            graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
        }

        private void renderShadowedArm(Graphics g, Size canvasSize, int width, Color color, int length, float angle)
        {
            // The shadow is a 25% black copy, five pixels shorter and five pixels lower, drawn
            // before the coloured arm so the arm covers it.
            renderArm(g, canvasSize, width, Color.FromArgb(64, 0, 0, 0), length - 5, angle, 0, 5);
            renderArm(g, canvasSize, width, color, length, angle);
        }

        private void renderArm(Graphics g, Size canvasSize, int width, Color color, int length, float angle)
        {
            renderArm(g, canvasSize, width, color, length, angle, 0, 0);
        }

        /// <summary>
        /// Moves the origin to the canvas centre plus the offset and rotates by angle, so the line
        /// from y=20 to y=-length points at 12 o'clock for angle 0, with a 20-pixel tail past the
        /// centre.
        /// </summary>
        private void renderArm(Graphics g, Size canvasSize, int width, Color color, int length, float angle, int xOffset, int yOffset)
        {
            // Saving and restoring keeps translations and rotations from piling up across the arms
            // drawn on one Graphics.
            GraphicsState state = g.Save();

            g.TranslateTransform(canvasSize.Width / 2 + xOffset, canvasSize.Height / 2 + yOffset);
            g.RotateTransform(angle);

            SolidBrush brush = new SolidBrush(color);
            Pen pen = new Pen(brush, width);

            g.DrawLine(pen, 0, 20, 0, -length);

            pen.Dispose();
            brush.Dispose();

            g.Restore(state);
        }

        private void setDay()
        {
            ImageStackElement element = imageStack.GetElement("DayText");

            // The day of the last arm redraw is compared with the label, and the label is
            // rewritten only when they differ.
            if(element != null && previousDateTime.Day.ToString() != element.Text)
            {
                element.Text = DateTime.Now.Day.ToString();

                if(element.Text.Length == 1)
                {
                    // One-digit days start 8 pixels further right than two-digit days; Y is kept.
                    element.Position = new Point(257, element.Position.Y);
                }
                else
                {
                    element.Position = new Point(249, element.Position.Y);
                }
            }
        }

        private void onMouseEnter(object sender, EventArgs e)
        {
            // Capture keeps mouse events coming to the form while the pointer is over it; leaving
            // releases it and drops both drag flags.
            Capture = true;
        }

        private void onMouseLeave(object sender, EventArgs e)
        {
            Capture = false;
            gotClock = false;
            gotAlarmArm = false;
        }

        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            gotClock = false;
            gotAlarmArm = false;

            DragEverywhere = false;

            // Hit-tests the release point against the stack's layers; the dot buttons act on mouse
            // up.
            ImageStackElement element = imageStack.GetElementAt(e.X, e.Y);

            if(element != null)
            {
                if(element.Name == "Greendot")
                {
                    alarmEnabled = false;
                    updateAlarmRelatedElements();
                }

                if(element.Name == "Reddot")
                {
                    // RolloverTime runs before the alarm is enabled and before the text and
                    // visibility are refreshed.
                    RolloverTime();
                    alarmEnabled = true;
                    updateAlarmRelatedElements();
                }
            }
        }

        private void updateAlarmRelatedElements()
        {
            setAlarmText();
            // The green dot shows while the alarm is on and the red dot while it is off, so
            // exactly one of them is visible.
            imageStack.GetElement("AlarmArm").Visible = alarmEnabled;
            imageStack.GetElement("AlarmTimeText").Visible = alarmEnabled;
            imageStack.GetElement("Greendot").Visible = alarmEnabled;
            imageStack.GetElement("Reddot").Visible = !alarmEnabled;
        }

        protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
        {
            // Any key release ends the clock: image memory is freed, ticking stops, the alarm and
            // window position go to config.xml in the tool's config folder, then the form closes.
            imageStack.ReleaseMemory();
            Timer.Enabled = false;

            string toolConfigPath = Globals.CurrentToolConfigPath;
            string configFile = Path.Combine(toolConfigPath, "config.xml");

            ClockSettings settings = new ClockSettings();

            settings.AlarmEnabled = alarmEnabled;
            settings.AlarmDateTime = alarmTime;
            
            settings.Left = Left;
            settings.Top = Top;

            HotKeysLib.LaxSerialization.LaxSerialize(settings, configFile);

            Close();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Image memory is also released on disposal, which covers forms closed without a key
            // press.
            imageStack.ReleaseMemory();
        }
    }

    /// <summary>
    /// Settings record written by LaxSerialization on key release; the properties expose its
    /// fields.
    /// </summary>
    [Serializable]
    internal class ClockSettings
    {
        int left = 0;
        int top = 0;
        bool alarmEnabled = false;
        /// <summary>
        /// Defaults to the moment the object is created.
        /// </summary>
        DateTime alarmDateTime = DateTime.Now;

        public ClockSettings()
        {
        }

        public int Left
        {
            get { return left; }
            set { left = value; }
        }
        public int Top
        {
            get { return top; }
            set { top = value; }
        }
        public bool AlarmEnabled
        {
            get { return alarmEnabled; }
            set { alarmEnabled = value; }
        }
        public DateTime AlarmDateTime
        {
            get { return alarmDateTime; }
            set { alarmDateTime = value; }
        }
    }
}
