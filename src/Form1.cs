/*
 * A borderless, always-on-top stopwatch window. The start and reset keys stored in settings are
 * intercepted by ProcessCmdKey and passed to ControlTimer, which starts, pauses or resets a
 * Stopwatch and can first run a pre-roll countdown on a second stopwatch. A fast WinForms timer
 * re-reads the stopwatch on each tick and formats the label at the chosen precision. Context-menu
 * handlers change color, font, hotkeys, precision, pre-roll and swag mode through Set* methods;
 * each method writes the value to application settings, copies it into a field and updates the UI.
 * Swag mode recolors the label on every tick and pops up a second label at random, and dragging
 * anywhere on the labels or the image panel moves the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace Timer
{
    public class Form1 : Form
    {
        System.ComponentModel.IContainer components;
        Label lbl_Timer;
        System.Windows.Forms.Timer timer;
        System.Windows.Forms.Timer timer2;
        Stopwatch stopwatch;
        Label label1;
        /// <summary>
        /// Shared by two paths: timer_Tick overwrites it with the main elapsed time, and
        /// CountDownPreRoll reuses it as the countdown length. This works only because a countdown
        /// starts only while the main timer is stopped.
        /// </summary>
        TimeSpan ts = new TimeSpan();
        /// <summary>
        /// Offset of the left-button press inside the pressed control; Point.Empty means no drag is
        /// in progress.
        /// </summary>
        public Point downPoint = Point.Empty;
        ContextMenuStrip contextMenuStrip1;
        ToolStripMenuItem swagModeOnToolStripMenuItem;
        ToolStripMenuItem exitToolStripMenuItem;
        ToolStripSeparator toolStripMenuItem1;
        ToolStripMenuItem colorToolStripMenuItem;
        ColorDialog colorDialog1;
        ToolStripMenuItem fontToolStripMenuItem;
        ToolStripSeparator toolStripMenuItem2;
        FontDialog fontDialog1;
        ToolStripMenuItem timerAccuracyToolStripMenuItem;
        ToolStripMenuItem secondsToolStripMenuItem;
        ToolStripMenuItem tenthsToolStripMenuItem;        
        ToolStripMenuItem hundredthsToolStripMenuItem;
        ToolStripMenuItem hotkeysToolStripMenuItem;
        Panel panel1;
        Panel panel2;
        System.Windows.Forms.Timer timer3;
        ToolStripMenuItem preRollTimeToolStripMenuItem;
        System.Windows.Forms.Timer timerPreRoll;
        /// <summary>
        /// Times the countdown separately, so the main stopwatch stays at zero until the countdown
        /// ends.
        /// </summary>
        Stopwatch prerollStopwatch = new Stopwatch();
        Keys start;
        Keys reset;
        /// <summary>
        /// Label color saved when a countdown begins and restored when the countdown ends or is
        /// reset.
        /// </summary>
        Color before;
        int preRollSeconds;
        int preRollMilliseconds;
        Color bgColor;
        Font labelFont;
        bool swagMode;
        /// <summary>
        /// 0 means whole seconds, 1 tenths and 2 hundredths; timer_Tick shows whole seconds for any
        /// other value.
        /// </summary>
        byte timerAccuracy;
        /// <summary>
        /// Last random color components picked by ChangeColor. They stay 0 until swag mode has
        /// ticked, and CountDownPreRoll derives the countdown color from them.
        /// </summary>
        int red;
        int green;
        int blue;
        /// <summary>
        /// True from the start of a countdown until it finishes or is reset, including while it is
        /// paused.
        /// </summary>
        bool prerollActive = false;
        /// <summary>
        /// Latest window location, updated while dragging and written to settings on Exit.
        /// </summary>
        Point windowPosition;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the controls and the context menu. Both labels and panel1 route their mouse
        /// events to the form's drag handlers, so the borderless window can be dragged by any of
        /// them; panel2 has no such handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.swagModeOnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.colorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hotkeysToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timerAccuracyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.secondsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tenthsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hundredthsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.fontDialog1 = new System.Windows.Forms.FontDialog();
            this.lbl_Timer = new System.Windows.Forms.Label();
            this.timer3 = new System.Windows.Forms.Timer(this.components);
            this.preRollTimeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.timerPreRoll = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.AllowDrop = true;
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.swagModeOnToolStripMenuItem,
            this.toolStripMenuItem1,
            this.colorToolStripMenuItem,
            this.fontToolStripMenuItem,
            this.hotkeysToolStripMenuItem,
            this.preRollTimeToolStripMenuItem,
            this.timerAccuracyToolStripMenuItem,
            this.toolStripMenuItem2,
            this.exitToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(182, 170);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // swagModeOnToolStripMenuItem
            // 
            this.swagModeOnToolStripMenuItem.Checked = true;
            this.swagModeOnToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.swagModeOnToolStripMenuItem.Name = "swagModeOnToolStripMenuItem";
            this.swagModeOnToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.swagModeOnToolStripMenuItem.Text = "Swag Mode";
            this.swagModeOnToolStripMenuItem.Click += new System.EventHandler(this.swagModeOnToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(178, 6);
            // 
            // colorToolStripMenuItem
            // 
            this.colorToolStripMenuItem.Name = "colorToolStripMenuItem";
            this.colorToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.colorToolStripMenuItem.Text = "Background Color...";
            this.colorToolStripMenuItem.Click += new System.EventHandler(this.colorToolStripMenuItem_Click);
            // 
            // fontToolStripMenuItem
            // 
            this.fontToolStripMenuItem.Name = "fontToolStripMenuItem";
            this.fontToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.fontToolStripMenuItem.Text = "Font...";
            this.fontToolStripMenuItem.Click += new System.EventHandler(this.fontToolStripMenuItem_Click);
            // 
            // hotkeysToolStripMenuItem
            // 
            this.hotkeysToolStripMenuItem.Name = "hotkeysToolStripMenuItem";
            this.hotkeysToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.hotkeysToolStripMenuItem.Text = "Hotkeys...";
            this.hotkeysToolStripMenuItem.Click += new System.EventHandler(this.hotkeysToolStripMenuItem_Click);
            // 
            // timerAccuracyToolStripMenuItem
            // 
            this.timerAccuracyToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.secondsToolStripMenuItem,
            this.tenthsToolStripMenuItem,
            this.hundredthsToolStripMenuItem});
            this.timerAccuracyToolStripMenuItem.Name = "timerAccuracyToolStripMenuItem";
            this.timerAccuracyToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.timerAccuracyToolStripMenuItem.Text = "Timer Accuracy";
            // 
            // secondsToolStripMenuItem
            // 
            this.secondsToolStripMenuItem.Checked = true;
            this.secondsToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.secondsToolStripMenuItem.Name = "secondsToolStripMenuItem";
            this.secondsToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.secondsToolStripMenuItem.Text = "second";
            this.secondsToolStripMenuItem.Click += new System.EventHandler(this.secondsToolStripMenuItem_Click);
            // 
            // tenthsToolStripMenuItem
            // 
            this.tenthsToolStripMenuItem.Name = "tenthsToolStripMenuItem";
            this.tenthsToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.tenthsToolStripMenuItem.Text = "tenths";
            this.tenthsToolStripMenuItem.Click += new System.EventHandler(this.tenthsToolStripMenuItem_Click);
            // 
            // hundredthsToolStripMenuItem
            // 
            this.hundredthsToolStripMenuItem.Name = "hundredthsToolStripMenuItem";
            this.hundredthsToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
            this.hundredthsToolStripMenuItem.Text = "hundredths";
            this.hundredthsToolStripMenuItem.Click += new System.EventHandler(this.hundredthsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(178, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ContextMenuStrip = this.contextMenuStrip1;
            this.label1.Enabled = false;
            this.label1.Font = new System.Drawing.Font("Teen", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(111, 65);
            this.label1.Name = "label1";
            this.label1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.label1.Size = new System.Drawing.Size(0, 24);
            this.label1.TabIndex = 1;
            this.label1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseMove);
            this.label1.Click += new System.EventHandler(this.label1_Click);
            this.label1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseDown);
            this.label1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseUp);
            // 
            // lbl_Timer
            // 
            this.lbl_Timer.BackColor = System.Drawing.Color.Transparent;
            this.lbl_Timer.ContextMenuStrip = this.contextMenuStrip1;
            this.lbl_Timer.Font = new System.Drawing.Font("Arial", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_Timer.ForeColor = System.Drawing.Color.White;
            this.lbl_Timer.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lbl_Timer.Location = new System.Drawing.Point(12, 9);
            this.lbl_Timer.MaximumSize = new System.Drawing.Size(500, 100);
            this.lbl_Timer.Name = "lbl_Timer";
            this.lbl_Timer.Size = new System.Drawing.Size(280, 69);
            this.lbl_Timer.TabIndex = 0;
            this.lbl_Timer.Text = "00:00:00";
            this.lbl_Timer.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseMove);
            this.lbl_Timer.Click += new System.EventHandler(this.lbl_Timer_Click);
            this.lbl_Timer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseDown);
            this.lbl_Timer.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseUp);
            // 
            // timer3
            // 
            this.timer3.Tick += new System.EventHandler(this.timer3_Tick);
            // 
            // preRollTimeToolStripMenuItem
            // 
            this.preRollTimeToolStripMenuItem.Name = "preRollTimeToolStripMenuItem";
            this.preRollTimeToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.preRollTimeToolStripMenuItem.Text = "Pre-Roll Time";
            this.preRollTimeToolStripMenuItem.Click += new System.EventHandler(this.preRollTimeToolStripMenuItem_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Location = new System.Drawing.Point(211, -5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(81, 94);
            this.panel1.TabIndex = 2;
            this.panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseMove);
            this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseDown);
            this.panel1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseUp);
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = global::Timer.Properties.Resources.rpc_point;
            this.panel2.Location = new System.Drawing.Point(12, 65);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(234, 323);
            this.panel2.TabIndex = 3;
            // 
            // timerPreRoll
            // 
            this.timerPreRoll.Interval = 10;
            this.timerPreRoll.Tick += new System.EventHandler(this.timerPreRoll_Tick);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(292, 87);
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.lbl_Timer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.Name = "Form1";
            this.Text = "BlatSplit";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseUp);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseMove);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        /// <summary>
        /// Work that needs the designer controls to exist, so it runs after InitializeComponent.
        /// </summary>
        private void InitEverythingElse()
        {
            stopwatch = new Stopwatch();
            // The label is always recomputed from the stopwatch, so this interval only sets how
            // often the display refreshes, not how time is counted.
            timer.Interval = 1;
            timer.Tick += new EventHandler(timer_Tick);
            timer2.Tick += new EventHandler(this.timer2_Tick);
            // Start point of the scroll animation; timer3_Tick puts the panel back here when the
            // animation finishes.
            panel2.Location = new Point(12, 65);
            panel1.Visible = false;
            panel2.Visible = false;
            lbl_Timer.BackColor = Color.Transparent;
            
        }
        public Form1()
        {
            // Order matters: the controls must exist before handlers are attached and saved
            // settings are applied to them.
            InitializeComponent();
            InitEverythingElse();
            InitializeSettings();
        }

        private void Form1_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a left press starts a drag.
            if (e.Button != System.Windows.Forms.MouseButtons.Left) return;
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                contextMenuStrip1.Show();
            }
            // Coordinates are relative to the pressed control, and MouseMove reports coordinates
            // relative to the same control, so the two can be subtracted directly.
            downPoint = new Point(e.X, e.Y);
        }

        private void Form1_MouseMove(object sender, MouseEventArgs e)
        {
            if (downPoint == Point.Empty)
                return;

            // Example: the window's Left is 100, the press was at X=30 and the mouse is now at
            // X=50, so the new Left is 100+50-30 = 120.
            windowPosition = new Point(this.Left + e.X - downPoint.X, this.Top + e.Y - downPoint.Y);
            Location = windowPosition;
        }

        private void Form1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left) return;
            // Clearing the sentinel ends the drag, so later moves are ignored.
            downPoint = Point.Empty;

        }
        private void lbl_Timer_Click(object sender, EventArgs e)
        {
            
        }

        private void Form1_Load(object sender, EventArgs e)
        {
           
        }

        private void timer2_Tick(object sender, EventArgs e)
        {
            // Acts as a one-shot timer: it hides the popup image 1.5 s after ShowRPC started it,
            // then stops itself.
            panel1.Visible = false;
            timer2.Stop();
        }

        void timer_Tick(object sender, EventArgs e)
        {
            // Example: 3723450 ms is 01:02:03.45 with "ff" and 01:02:03.4 with "f". The value is
            // formatted as a time of day, so the hours wrap after 24.
            ts = TimeSpan.FromMilliseconds(stopwatch.ElapsedMilliseconds);
            if (timerAccuracy == 2)
            {
                lbl_Timer.Text = new DateTime(ts.Ticks).ToString("HH:mm:ss.ff");
            }
            else if (timerAccuracy == 1)
            {
                lbl_Timer.Text = new DateTime(ts.Ticks).ToString("HH:mm:ss.f");
            }
            else
            {
                lbl_Timer.Text = new DateTime(ts.Ticks).ToString("HH:mm:ss");
            }
            // In swag mode the color changes on every tick, and Blat runs on every tick.
            if (swagMode)
            {
                ChangeColor();
                Blat();
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (msg.Msg == 0x100 || msg.Msg==0x0104)
            {
                ControlTimer(keyData);
            }
            // Returning true for every message marks all keys as handled, so none reach the
            // controls.
            return true;
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void swagModeOnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Flips the mark shown on the menu item; SetSwagMode updates the mark to match.
            if (!swagModeOnToolStripMenuItem.Checked)
            {
                SetSwagMode(true);
            }
            else
            {
                SetSwagMode(false);
            }
            SaveSettings();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Stores the last dragged position so InitializeSettings restores it on the next
            // launch.
            SetWindowPosition(windowPosition);
            SaveSettings();
            this.Close();
        }

        private void fontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PickFont();
            SaveSettings();

        }

        private void colorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // PickBgColor saves on its own, and only when the dialog is confirmed.
            PickBgColor();

        }

        private void secondsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetTimerAccuracy(0);
            SaveSettings();
        }

        private void tenthsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetTimerAccuracy(1);
            SaveSettings();
        }

        private void hundredthsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetTimerAccuracy(2);
            SaveSettings();
        }

        private void hotkeysToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PickHotkeys();

        }
        /// <summary>
        /// The start key acts as a toggle. A running timer is paused. Otherwise, on a fresh start
        /// with a pre-roll configured, a countdown begins; a countdown that is already active is
        /// paused or resumed; and in any other case the main timer starts or resumes.
        /// </summary>
        private void ControlTimer( Keys keyData)
        {
            if (keyData == start)
            {
                if (timer.Enabled)
                {
                    timer.Stop();
                    stopwatch.Stop();
                    // A pause may show one of the popups.
                    ShowRPC();
                }
                else
                {
                    // Reset and the end of the countdown both write exactly this text. The
                    // countdown starts only when the label shows it and nothing has been counted.
                    if (lbl_Timer.Text == "00:00:00" && stopwatch.ElapsedTicks == 0)
                    {
                        if (preRollSeconds > 0 || preRollMilliseconds > 0)
                        {
                            CountDownPreRoll();
                            return;
                        }
                    }
                    // prerollActive stays true while a countdown is paused, so the next start
                    // press resumes the countdown instead of starting the main timer.
                    if (prerollActive && !timerPreRoll.Enabled)
                    {
                        timerPreRoll.Enabled = true;
                        timerPreRoll.Start();
                        prerollStopwatch.Start();
                        return;
                    }
                    else if (timerPreRoll.Enabled)
                    {
                        timerPreRoll.Enabled = false;
                        timerPreRoll.Stop();
                        prerollStopwatch.Stop();
                        return;
                    }
                    // The stopwatch keeps its elapsed time across pauses, so this resumes counting
                    // rather than restarting from zero.
                    timer.Start();
                    stopwatch.Start();
                }
                return;
            }
            if (keyData == reset)
            {
                // A countdown is cancelled first so its color and popup are undone before the main
                // timer is cleared.
                if (prerollActive)
                {
                        prerollStopwatch.Reset();
                        prerollActive = false;
                        timerPreRoll.Enabled = false;
                        timerPreRoll.Stop();
                        lbl_Timer.Text = "00:00:00";
                        lbl_Timer.ForeColor = before;
                        panel1.Visible = false;
                        this.Refresh();
                    
                }
                timer.Stop();
                stopwatch.Reset();
                stopwatch.Stop();
                // Writing this exact text together with a zeroed stopwatch allows the next start
                // press to begin a new countdown.
                lbl_Timer.Text = "00:00:00";
                label1.Enabled = false;
                label1.Text = "";
                this.Refresh();

            }
        }
       
        /// <summary>
        /// Runs on timerPreRoll at a 10 ms interval; timerPreRoll_Tick ends the countdown and hands
        /// over to the main timer.
        /// </summary>
        private void CountDownPreRoll()
        {
            prerollActive = true;
            timerPreRoll.Enabled = true;
            timerPreRoll.Start();
            
            // Example: 5 seconds and 500 milliseconds give a countdown of 5.5 s.
            ts = new TimeSpan(0, 0, 0, preRollSeconds, preRollMilliseconds);
            // The countdown color mirrors each component around 155. Red 255 gives 100 and red 30
            // gives 125; with swag mode never run, all components are 0, which gives grey
            // 155,155,155.
            int dif_1 = Math.Abs(155 - red);
            int dif_2 = Math.Abs(155 - green);
            int dif_3 = Math.Abs(155 - blue);
            before = lbl_Timer.ForeColor;
            lbl_Timer.ForeColor = Color.FromArgb(dif_1, dif_2, dif_3);
           
            prerollStopwatch.Start();
            panel1.Visible = true;
        }
        private void Blat()
        {
            Random rnd = new Random();
            // A 1-in-10 chance on each tick, so the popup label moves only now and then.
            int i = rnd.Next(0, 10);
            if (i == 0)
            {
                // x from 3 to 239 and y from 9 to 68, because the upper bounds are exclusive.
                label1.Location = new Point(rnd.Next(3, 240), rnd.Next(9, 69));
                if (!label1.Enabled)
                {
                    label1.Enabled = true;
                    label1.Text = "BLAT!!!";
                }
                else
                {
                    label1.Enabled = false;
                }
            }
        }
        private void ChangeColor()
        {
            Random rnd;
            rnd = new Random();
            // Each component is between 30 and 255, because Next excludes its upper bound.
            red = rnd.Next(30, 256);
            green = rnd.Next(30, 256);
            blue = rnd.Next(30, 256);
            lbl_Timer.ForeColor = Color.FromArgb(red, green, blue);
        }
        private void PickBgColor()
        {
            DialogResult result = this.colorDialog1.ShowDialog();
            // Comparing the text with "OK" matches DialogResult.OK.
            if (result.ToString() == "OK")
            {
                SetBgColor(colorDialog1.Color);
                SaveSettings();
            }
            
        }
        private void PickFont()
        {
            DialogResult result = this.fontDialog1.ShowDialog();
            if (result.ToString() == "OK")
            {
                // The font is not saved here; the menu handler saves it afterwards.
                SetFont(fontDialog1.Font);
                
            }
           
        }
        private void PickHotkeys()
        {
            Hotkey theKeys = new Hotkey(Timer.Properties.Settings.Default.start, Timer.Properties.Settings.Default.reset);
            theKeys.ShowDialog();
            if (theKeys.ToString() == "OK" && theKeys.IsChanged)
            {
                // A key is stored only when its text is non-empty, and all settings are then saved
                // once.
                if (theKeys.Start.ToString() != "")
                {
                    SetHotKeys("start", theKeys.Start);


                }
                if (theKeys.Reset.ToString() != "")
                {
                    SetHotKeys("reset", theKeys.Reset);
                   
                }
                SaveSettings();
            }
            // The dialog is disposed on every path once its values have been read.
            theKeys.Dispose();
        }
        private void SetHotKeys(string option, Keys theKey)
        {
            // Any option other than "start" or "reset" is ignored.
            if (option == "start")
            {
                Timer.Properties.Settings.Default.start = theKey;
                start = Timer.Properties.Settings.Default.start;
            }
            else if (option == "reset")
            {
                Timer.Properties.Settings.Default.reset = theKey;
                reset = Timer.Properties.Settings.Default.reset;
            }
        }
        private void SetFont(Font f)
        {
            Timer.Properties.Settings.Default.labelFont = f;
            lbl_Timer .Font= f;
        }
        /// <summary>
        /// The form and the label share the color, so the label has no visible box around its text.
        /// </summary>
        private void SetBgColor(Color col)
        {
            Timer.Properties.Settings.Default.bgColor = col;
            bgColor = Timer.Properties.Settings.Default.bgColor;
            BackColor = bgColor;
            lbl_Timer.BackColor = bgColor;
        }
        /// <summary>
        /// An Indeterminate check state marks the chosen precision. Any option other than 0 or 1
        /// marks hundredths.
        /// </summary>
        private void SetTimerAccuracy(byte option)
        {
            if (option == 0)
            {
                Timer.Properties.Settings.Default.timerAccuracy = option;
                timerAccuracy = Timer.Properties.Settings.Default.timerAccuracy;
                this.secondsToolStripMenuItem.CheckState = CheckState.Indeterminate;
                this.tenthsToolStripMenuItem.CheckState = CheckState.Unchecked;
                this.hundredthsToolStripMenuItem.CheckState = CheckState.Unchecked;
            }
            else if (option == 1)
            {
                Timer.Properties.Settings.Default.timerAccuracy = option;
                timerAccuracy = Timer.Properties.Settings.Default.timerAccuracy;
                this.secondsToolStripMenuItem.CheckState = CheckState.Unchecked;
                this.tenthsToolStripMenuItem.CheckState = CheckState.Indeterminate;
                this.hundredthsToolStripMenuItem.CheckState = CheckState.Unchecked;
            }
            else
            {
                Timer.Properties.Settings.Default.timerAccuracy = option;
                timerAccuracy = Timer.Properties.Settings.Default.timerAccuracy;
                this.secondsToolStripMenuItem.CheckState = CheckState.Unchecked;
                this.tenthsToolStripMenuItem.CheckState = CheckState.Unchecked;
                this.hundredthsToolStripMenuItem.CheckState = CheckState.Indeterminate;
            }
        }
        /// <summary>
        /// Shows or hides the popup label together with the mode, so turning the mode off also
        /// hides a label that Blat has shown.
        /// </summary>
        private void SetSwagMode(bool swag)
        {
            Timer.Properties.Settings.Default.swagMode = swag;
            swagMode = Timer.Properties.Settings.Default.swagMode;
            label1.Enabled = swag;
            label1.Visible = swag;
            if (swag)
            {
                swagModeOnToolStripMenuItem.CheckState = CheckState.Checked;
            }
            else
            {
                swagModeOnToolStripMenuItem.CheckState = CheckState.Unchecked;
            }
        }
            
        /// <summary>
        /// Picks a number from 0 to 30. Values 2–9 (8 of 31) show panel1 for 1.5 s, values 11–14 (4
        /// of 31) scroll panel2 upward, and all other values show nothing.
        /// </summary>
        private void ShowRPC()
        {
            Random rnd = new Random();
            int rpc = rnd.Next(0, 31);
            if (rpc > 1 && rpc < 10)
            {
                this.panel1.Visible = true;
                timer2.Interval = 1500;
                timer2.Start();
            }
            else if (rpc > 10 && rpc < 15)
            {
                this.panel2.Visible = true;
                timer3.Interval = 3;
                timer3.Start();
                // Reparenting the label makes it move with the scrolling panel; timer3_Tick gives
                // it back to the form.
                label1.Parent = panel2;
            }
        }

        /// <summary>
        /// Does the same as the "start" branch of SetHotKeys.
        /// </summary>
        private void setStartKey(Keys key)
        {

            Timer.Properties.Settings.Default.start = key;
            start = Timer.Properties.Settings.Default.start;

        }
        private void setResetKey(Keys key)
        {
            Timer.Properties.Settings.Default.reset = key;
            reset = Timer.Properties.Settings.Default.reset;

        }

        private void SaveSettings()
        {
            Timer.Properties.Settings.Default.Save();
        }
        
        private void SetWindowPosition(Point position)
        {
            // Manual start position makes the form honor Location when it is first shown, because
            // this runs from the constructor.
            StartPosition = FormStartPosition.Manual;
            Location = position;
            Timer.Properties.Settings.Default.windowPosition = position;
            windowPosition = Timer.Properties.Settings.Default.windowPosition;

        }
        /// <summary>
        /// Reads every setting into its field, then pushes each value through its setter so the UI
        /// matches. The setters write the same values back but do not save them.
        /// </summary>
        private void InitializeSettings()
        {
            start = Timer.Properties.Settings.Default.start;
            reset = Timer.Properties.Settings.Default.reset;
            bgColor = Timer.Properties.Settings.Default.bgColor;
            swagMode = Timer.Properties.Settings.Default.swagMode;
            timerAccuracy = Timer.Properties.Settings.Default.timerAccuracy;
            labelFont = Timer.Properties.Settings.Default.labelFont;
            windowPosition = Timer.Properties.Settings.Default.windowPosition;
            preRollSeconds = Timer.Properties.Settings.Default.preRollSecond;
            preRollMilliseconds = Timer.Properties.Settings.Default.preRollMillisecond;
            SetBgColor(bgColor);
            SetTimerAccuracy(timerAccuracy);
            SetFont(labelFont);
            SetSwagMode(swagMode);
            SetWindowPosition(windowPosition);
            SetHotKeys("start", start);
            SetHotKeys("reset", reset);
           
        }

        private void timer3_Tick(object sender, EventArgs e)
        {
            Point panelLocation = this.panel2.Location;
            // Moves the panel up 4 px per tick. Starting from y=65, it passes -300 after 92 ticks
            // (at y=-303), and the next tick resets the panel.
            if (panelLocation.Y > -300)
            {
                panelLocation.Y -= 4;
                panel2.Location = panelLocation;
            }
            else
            {
                panel2.Location = new Point(12, 65);
                timer3.Stop();
                panel2.Visible = false;
                label1.Parent = this;
                this.Controls.Add(lbl_Timer);
            }
        }
        private void preRollTimeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog opens with the current values; the new values are stored and saved only
            // when the dialog is confirmed.
            PreRollForm pre = new PreRollForm(preRollSeconds, preRollMilliseconds);
            pre.ShowDialog();
            if (pre.ToString() == "OK")
            {
                string secs = pre.Seconds.ToString();
                if (secs != "") { Timer.Properties.Settings.Default.preRollSecond = pre.Seconds; } else { Timer.Properties.Settings.Default.preRollSecond = 0; }
                preRollSeconds = Timer.Properties.Settings.Default.preRollSecond;
                string milli = pre.Milliseconds.ToString();
                if (milli != "") { Timer.Properties.Settings.Default.preRollMillisecond = pre.Milliseconds; } else { Timer.Properties.Settings.Default.preRollMillisecond = 0; }
                preRollMilliseconds = Timer.Properties.Settings.Default.preRollMillisecond;
                SaveSettings();
            }
            pre.Dispose();
        }

        private void timerPreRoll_Tick(object sender, EventArgs e)
        {
           
            if (prerollStopwatch.Elapsed <= ts)
            {
                // Shows the remaining time as raw seconds. Example: 5.5 s total with 1.2 s elapsed
                // displays "4.3" or a longer fraction.
                lbl_Timer.Text = (ts - prerollStopwatch.Elapsed).TotalSeconds.ToString();
                this.Refresh();
            }
            else
            {
                // The countdown is finished: its state is cleared and its color restored, the same
                // way reset does it.
                prerollStopwatch.Reset();
                prerollActive = false;
                timerPreRoll.Enabled = false;
                timerPreRoll.Stop();
                lbl_Timer.Text = "00:00:00";
                lbl_Timer.ForeColor = before;
                panel1.Visible = false;
                this.Refresh();
                // The main stopwatch is still at zero here, so counting starts from the end of the
                // countdown.
                timer.Start();
                stopwatch.Start();
            }
                
        }

    }

}
