/*
 * Each test starts from reset user settings and a freshly shown Form1, reaches its private fields
 * and methods by reflection, and pumps the message loop with Wait so that Forms timers tick
 * between steps. Answer handles menu items that open a modal dialog by polling for the dialog from
 * inside that dialog's own loop. Persistence is checked with Reload, which replaces in-memory
 * values with the stored ones, so a value seen after Reload must have been saved by the form.
 * Tests that change settings call Relaunch, because a form reads the settings when it is built.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace Timer.Tests
{
    /// <summary>
    /// Drives Form1 as a user would: hotkeys through ProcessCmdKey, menu items by PerformClick,
    /// dialogs closed with their own OK or Cancel button.
    /// </summary>
    [TestFixture]
    public class Form1Tests
    {
        /// <summary>
        /// ProcessCmdKey and the form's control fields are instance members outside public reach,
        /// so every reflective lookup uses these flags.
        /// </summary>
        const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;
        Form1 form;

        /// <summary>
        /// The settings class is internal, so it is found by name in the form's assembly, and its
        /// static Default is read with a null target.
        /// </summary>
        static ApplicationSettingsBase Settings
        {
            get { return (ApplicationSettingsBase)typeof(Form1).Assembly.GetType("Timer.Properties.Settings").GetProperty("Default").GetValue(null, null); }
        }

        [SetUp]
        public void NewForm()
        {
            // Every test starts from the defaults, but with swag mode off and hundredths shown so
            // that the colours stay put and a short wait shows on the label.
            Settings.Reset();
            Settings["swagMode"] = false;
            Settings["timerAccuracy"] = (byte)2;
            // Settings are prepared before the form is built, since the form takes its starting
            // state from them.
            form = Show(new Form1());
        }

        /// <summary>
        /// The current form is disposed before a new one is built, so only one Form1 is open when
        /// Answer searches the open forms.
        /// </summary>
        void Relaunch()
        {
            form.Dispose();
            form = Show(new Form1());
        }

        [TearDown]
        public void CloseForm()
        {
            form.Dispose();
        }

        static Form1 Show(Form1 f)
        {
            f.Show();
            // Pumps messages briefly so the shown form has settled before a test acts on it.
            Wait(50);
            return f;
        }

        static T Get<T>(object owner, string field)
        {
            // GetField returns null for an unknown name, so a misspelt field name shows up here as
            // a NullReferenceException.
            return (T)owner.GetType().GetField(field, Hidden).GetValue(owner);
        }

        static bool Press(Form f, Keys key)
        {
            // 0x100 is one of the two codes Hotkey.ProcessCmdKey acts on. The window handle is
            // left at zero because the handler is called directly, and the key value carries any
            // modifiers, so Keys.Control | Keys.F5 counts as a single press.
            Message msg = Message.Create(IntPtr.Zero, 0x100, IntPtr.Zero, IntPtr.Zero);
            return (bool)f.GetType().GetMethod("ProcessCmdKey", Hidden).Invoke(f, new object[] { msg, key });
        }

        static void Mouse(Control c, string method, int x, int y)
        {
            // Calls the protected OnMouseDown, OnMouseMove or OnMouseUp directly with a
            // left-button event, with x and y in the control's own coordinates.
            typeof(Control).GetMethod(method, Hidden).Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        static void Wait(int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Everything runs on one thread, so DoEvents is what lets timer ticks and queued
            // messages run during a wait. The short sleep keeps the loop from spinning, which
            // means a wait can overshoot by a few milliseconds.
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        /// <summary>
        /// Clicks the menu item; once its dialog is open, fill runs on it and then the dialog's
        /// button with the given text is pressed.
        /// </summary>
        void Answer(string item, Action<Form> fill, string button)
        {
            // The poll is set up before the click because the click does not return while a modal
            // dialog is open. A Forms timer still ticks inside that dialog's loop on this thread.
            System.Windows.Forms.Timer poll = new System.Windows.Forms.Timer();
            poll.Interval = 50;
            poll.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    // The first visible form other than the main one is taken to be the dialog.
                    if (open != form && open.Visible)
                    {
                        // Stopped first so that no further tick acts on the dialog while fill and
                        // the button click run.
                        poll.Stop();
                        fill(open);
                        // A button with a DialogResult closes the dialog, which lets the blocked
                        // menu click return.
                        Find(open, button).PerformClick();
                        return;
                    }
                }
            };
            poll.Start();
            Get<ToolStripMenuItem>(form, item).PerformClick();
            poll.Dispose();
        }

        /// <summary>
        /// Searches depth first through nested containers for an exact text match. It returns null
        /// if there is none, which makes the PerformClick in Answer throw.
        /// </summary>
        static Button Find(Control parent, string text)
        {
            foreach (Control c in parent.Controls)
            {
                Button b = c as Button;
                if (b != null && b.Text == text) return b;
                b = Find(c, text);
                if (b != null) return b;
            }
            return null;
        }

        string Shown
        {
            get { return Get<Label>(form, "lbl_Timer").Text; }
        }

        [Test]
        public void StartKeyStartsStopsAndResumes()
        {
            // F1 and F2 are the default start and reset keys, restored by SetUp.
            Press(form, Keys.F1);
            Wait(300);
            Press(form, Keys.F1);
            string stopped = Shown;
            StringAssert.StartsWith("00:00:00.", stopped);
            Wait(100);
            Assert.AreEqual(stopped, Shown);
            Press(form, Keys.F1);
            Wait(100);
            // Ordinal comparison works because the label has a fixed width; for example,
            // 00:00:00.41 sorts after 00:00:00.30.
            Assert.Greater(string.CompareOrdinal(Shown, stopped), 0, "resumes from the stopped time");
        }

        [Test]
        public void ResetKeyClearsTheCount()
        {
            Press(form, Keys.F1);
            Wait(100);
            Press(form, Keys.F2);
            Wait(50);
            // Even with hundredths selected, the reset label shows no fraction, and the count's
            // timer must be stopped, not just zeroed.
            Assert.AreEqual("00:00:00", Shown);
            Assert.IsFalse(Get<System.Windows.Forms.Timer>(form, "timer").Enabled);
        }

        [Test]
        public void PreRollCountsDownPausesAndHandsOverToTheCount()
        {
            // A 400 ms pre-roll shown to whole seconds, so the later 00:00:00 has no fraction.
            Settings["preRollMillisecond"] = 400;
            Settings["timerAccuracy"] = (byte)0;
            Relaunch();
            Label timer = Get<Label>(form, "lbl_Timer");
            Color before = timer.ForeColor;
            Press(form, Keys.F1);
            Wait(100);
            // During the pre-roll the label shows the remaining time as a plain number, about 0.3
            // after 100 ms; the range leaves room for timing slack.
            Assert.That(double.Parse(Shown), Is.InRange(0.1, 0.4));
            Assert.AreEqual(Color.FromArgb(155, 155, 155), timer.ForeColor);
            Assert.IsTrue(Get<Panel>(form, "panel1").Visible);
            Press(form, Keys.F1);
            string paused = Shown;
            Wait(100);
            Assert.AreEqual(paused, Shown);
            Press(form, Keys.F1);
            // About 300 ms of pre-roll remained, so after 500 ms the count has taken over and the
            // grey colour and the panel are gone.
            Wait(500);
            Assert.AreEqual("00:00:00", Shown);
            Assert.IsTrue(Get<System.Windows.Forms.Timer>(form, "timer").Enabled);
            Assert.AreEqual(before, timer.ForeColor);
            Assert.IsFalse(Get<Panel>(form, "panel1").Visible);
            // Stopped and started again within the count's first second, it resumes the count.
            Press(form, Keys.F1);
            Press(form, Keys.F1);
            Assert.IsTrue(Get<System.Windows.Forms.Timer>(form, "timer").Enabled);
        }

        [Test]
        public void ResetCancelsThePreRoll()
        {
            Settings["preRollMillisecond"] = 200;
            Relaunch();
            Color before = Get<Label>(form, "lbl_Timer").ForeColor;
            Press(form, Keys.F1);
            Wait(50);
            Press(form, Keys.F2);
            // The 300 ms wait outlasts the 150 ms of pre-roll left at the reset, so a countdown
            // still running would have handed over to the count.
            Wait(300);
            Assert.AreEqual("00:00:00", Shown);
            Assert.AreEqual(before, Get<Label>(form, "lbl_Timer").ForeColor);
            Assert.IsFalse(Get<Panel>(form, "panel1").Visible);
        }

        [Test]
        public void SwagModeTogglesColoursAndIsSaved()
        {
            ToolStripMenuItem item = Get<ToolStripMenuItem>(form, "swagModeOnToolStripMenuItem");
            item.PerformClick();
            Assert.IsTrue(item.Checked);
            // label1 showing is the visible sign of swag mode.
            Assert.IsTrue(Get<Label>(form, "label1").Visible);
            Press(form, Keys.F1);
            Wait(50);
            Assert.AreNotEqual(Color.White.ToArgb(), Get<Label>(form, "lbl_Timer").ForeColor.ToArgb());
            item.PerformClick();
            Assert.IsFalse(item.Checked);
            Assert.IsFalse(Get<Label>(form, "label1").Visible);
            // SetUp turned swag mode off only in memory and its default is True, so reading false
            // back proves the form saved the change.
            Settings.Reload();
            Assert.AreEqual(false, Settings["swagMode"]);
        }

        [Test]
        public void BackgroundColorIsSetAndSaved()
        {
            // Colours are compared by ToArgb because Color equality also compares names, so the
            // named Navy would not equal the same value built from numbers.
            Answer("colorToolStripMenuItem", delegate { Get<ColorDialog>(form, "colorDialog1").Color = Color.Navy; }, "OK");
            Assert.AreEqual(Color.Navy.ToArgb(), form.BackColor.ToArgb());
            Assert.AreEqual(Color.Navy.ToArgb(), Get<Label>(form, "lbl_Timer").BackColor.ToArgb());
            Settings.Reload();
            Assert.AreEqual(Color.Navy.ToArgb(), ((Color)Settings["bgColor"]).ToArgb());
        }

        [Test]
        public void FontIsSetAndSaved()
        {
            // Matching the Name relies on the DejaVu Serif family being installed, since a missing
            // family is replaced by another.
            Answer("fontToolStripMenuItem", delegate { Get<FontDialog>(form, "fontDialog1").Font = new Font("DejaVu Serif", 20F); }, "OK");
            Font shown = Get<Label>(form, "lbl_Timer").Font;
            Assert.AreEqual("DejaVu Serif", shown.Name);
            Assert.AreEqual(20F, shown.Size);
            Settings.Reload();
            Assert.AreEqual("DejaVu Serif", ((Font)Settings["labelFont"]).Name);
        }

        [Test]
        public void HotkeysDialogSetsTheKeysOnOkOnly()
        {
            Answer("hotkeysToolStripMenuItem", delegate(Form dialog)
            {
                // Hotkey records a key only for the box that has focus.
                dialog.ActiveControl = Get<TextBox>(dialog, "txt_Start");
                Press(dialog, Keys.F5);
            }, "Cancel");
            // After Cancel, the start key stays at its default F1.
            Assert.AreEqual(Keys.F1, Settings["start"]);
            Answer("hotkeysToolStripMenuItem", delegate(Form dialog)
            {
                dialog.ActiveControl = Get<TextBox>(dialog, "txt_Start");
                Press(dialog, Keys.Control | Keys.F5);
            }, "OK");
            // F1 no longer starts the count, and plain F5 does not match Control+F5, so the label
            // stays at zero until the exact combination is pressed.
            Press(form, Keys.F1);
            Press(form, Keys.F5);
            Wait(50);
            Assert.AreEqual("00:00:00", Shown);
            Press(form, Keys.Control | Keys.F5);
            Wait(50);
            Assert.AreNotEqual("00:00:00", Shown);
            Settings.Reload();
            Assert.AreEqual(Keys.Control | Keys.F5, Settings["start"]);
        }

        [Test]
        public void PreRollDialogSetsTheCountdownAndTakesAnEmptyFieldAsZero()
        {
            Answer("preRollTimeToolStripMenuItem", delegate(Form dialog)
            {
                Get<TextBox>(dialog, "txt_Seconds").Text = "";
                Get<TextBox>(dialog, "txt_Milliseconds").Text = "300";
            }, "OK");
            Settings.Reload();
            Assert.AreEqual(0, Settings["preRollSecond"]);
            Assert.AreEqual(300, Settings["preRollMillisecond"]);
            Press(form, Keys.F1);
            Wait(100);
            // With 300 ms of pre-roll and 100 ms gone, about 0.2 remains.
            Assert.That(double.Parse(Shown), Is.InRange(0.1, 0.3));
            Wait(300);
            // After 400 ms in all, the count is running and shows hundredths.
            StringAssert.StartsWith("00:00:00.", Shown);
        }

        [Test]
        public void TimerAccuracyMarksTheItemAndSetsTheFormat()
        {
            Get<ToolStripMenuItem>(form, "tenthsToolStripMenuItem").PerformClick();
            // The chosen accuracy is marked Indeterminate rather than Checked, and the other items
            // are cleared.
            Assert.AreEqual(CheckState.Indeterminate, Get<ToolStripMenuItem>(form, "tenthsToolStripMenuItem").CheckState);
            Assert.AreEqual(CheckState.Unchecked, Get<ToolStripMenuItem>(form, "hundredthsToolStripMenuItem").CheckState);
            Press(form, Keys.F1);
            Wait(150);
            StringAssert.IsMatch(@"^00:00:00\.\d$", Shown);
            Settings.Reload();
            // Accuracy is stored as a byte: 0 for seconds, 1 for tenths, 2 for hundredths,
            // matching the items and formats these tests check.
            Assert.AreEqual((byte)1, Settings["timerAccuracy"]);
        }

        [Test]
        public void DragMovesTheWindowWhileTheLeftButtonIsDown()
        {
            Label timer = Get<Label>(form, "lbl_Timer");
            Point start = form.Location;
            // Pressing at (10,10) and moving to (40,25) moves the window by (30,15); once the
            // button is released, further moves change nothing.
            Mouse(timer, "OnMouseDown", 10, 10);
            Mouse(timer, "OnMouseMove", 40, 25);
            Assert.AreEqual(new Point(start.X + 30, start.Y + 15), form.Location);
            Mouse(timer, "OnMouseUp", 40, 25);
            Mouse(timer, "OnMouseMove", 90, 90);
            Assert.AreEqual(new Point(start.X + 30, start.Y + 15), form.Location);
        }

        [Test]
        public void ExitSavesTheWindowPositionAndCloses()
        {
            Label timer = Get<Label>(form, "lbl_Timer");
            Mouse(timer, "OnMouseDown", 10, 10);
            Mouse(timer, "OnMouseMove", 50, 30);
            Mouse(timer, "OnMouseUp", 50, 30);
            Get<ToolStripMenuItem>(form, "exitToolStripMenuItem").PerformClick();
            Assert.IsTrue(form.IsDisposed);
            Settings.Reload();
            // The window starts at the default saved position (0,0), so a drag of (40,20) leaves
            // it at (40,20), which exit stores.
            Assert.AreEqual(new Point(40, 20), Settings["windowPosition"]);
        }

        [Test]
        public void SavedSettingsAreReadBackAtTheNextStart()
        {
            Settings["start"] = Keys.F5;
            Settings["bgColor"] = Color.Navy;
            Settings["labelFont"] = new Font("DejaVu Serif", 20F);
            Settings["timerAccuracy"] = (byte)0;
            Settings["swagMode"] = true;
            Settings["windowPosition"] = new Point(70, 80);
            // Saved and then reloaded so the new form reads the values from the store, not just
            // from memory.
            Settings.Save();
            Settings.Reload();
            Relaunch();
            Assert.AreEqual(Color.Navy.ToArgb(), form.BackColor.ToArgb());
            Assert.AreEqual("DejaVu Serif", Get<Label>(form, "lbl_Timer").Font.Name);
            Assert.AreEqual(CheckState.Indeterminate, Get<ToolStripMenuItem>(form, "secondsToolStripMenuItem").CheckState);
            Assert.IsTrue(Get<ToolStripMenuItem>(form, "swagModeOnToolStripMenuItem").Checked);
            Assert.AreEqual(new Point(70, 80), form.Location);
            // F5 is now the start key, and with no pre-roll set it starts the count at once.
            Press(form, Keys.F5);
            Assert.IsTrue(Get<System.Windows.Forms.Timer>(form, "timer").Enabled);
        }
    }
}
