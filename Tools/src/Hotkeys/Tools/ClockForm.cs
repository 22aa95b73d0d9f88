using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using HotKeysLib;

namespace Hotkeys.Tools
{
    /// <summary>
    /// A clock window with an alarm, drawn from an ImageStack. The drawing is in
    /// ClockForm.Drawing.cs; this half builds the window, restores the saved alarm and position,
    /// and handles the pointer.
    /// </summary>
    public partial class ClockForm
    {
        public ClockForm(ImageStack stack) : base(stack)
        {
            imageStack = stack;
            alarmTime = DateTime.Now;

            // Restore what OnKeyUp saved when the clock was last closed.
            ClockSettings settings = (ClockSettings)LaxSerialization.LaxDeserialize(Path.Combine(Globals.CurrentToolConfigPath, "config.xml"));
            if(settings != null)
            {
                alarmEnabled = settings.AlarmEnabled;
                alarmTime = settings.AlarmDateTime;
                Location = new Point(settings.Left, settings.Top);
            }
            updateAlarmRelatedElements();

            Load += new EventHandler(onLoad);
            MouseEnter += new EventHandler(onMouseEnter);
            MouseLeave += new EventHandler(onMouseLeave);
        }

        /// <summary>
        /// Moves an alarm time that has passed to the next time that time of day comes.
        /// </summary>
        private void RolloverTime()
        {
            DateTime now = DateTime.Now;
            if(alarmTime <= now)
            {
                alarmTime = now.Date + alarmTime.TimeOfDay;
                if(alarmTime <= now)
                {
                    alarmTime = alarmTime.AddDays(1);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            ImageStackElement element = imageStack.GetElementAt(e.X, e.Y);

            if(element != null && element.Name == "AlarmArm")
            {
                // The hand follows the pointer; the timer redraws fast while it is held.
                gotAlarmArm = true;
                previousAlarmHour = alarmTime.Hour % 12;
                armInSecondDayHalf = alarmTime.Hour >= 12;
                Timer.Interval = 50;
            }
            else if(element == null || (element.Name != "Reddot" && element.Name != "Greendot"))
            {
                gotClock = true;
                pointerOffset = new Point(e.X, e.Y);
                DragEverywhere = true;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if(gotAlarmArm)
            {
                // Degrees clockwise from twelve, then minutes on the twelve-hour dial.
                double angle = Math.Atan2(e.X - imageStack.CanvasSize.Width / 2, imageStack.CanvasSize.Height / 2 - e.Y) * 180 / Math.PI;
                int minutes = (int)((angle + 360) % 360 * 2);
                int hour = minutes / 60;

                // Passing twelve switches between morning and afternoon.
                if((previousAlarmHour == 11 && hour == 0) || (previousAlarmHour == 0 && hour == 11))
                {
                    armInSecondDayHalf = !armInSecondDayHalf;
                }
                previousAlarmHour = hour;

                alarmTime = DateTime.Now.Date.AddHours(armInSecondDayHalf ? hour + 12 : hour).AddMinutes(minutes % 60);
                RolloverTime();
                setAlarmText();
                UpdateImage();
            }
            base.OnMouseMove(e);
        }
    }
}
