/*
 * A modal dialog for choosing the start/stop and reset keys. The constructor shows the current
 * keys, and ProcessCmdKey replaces the key of whichever read-only box has focus. The caller reads
 * Start, Reset and IsChanged after the dialog closes. Start and Reset change as soon as a key is
 * pressed, so a caller must check the result from ToString before using them.
 */
using System.Windows.Forms;

namespace Timer
{
    public class Hotkey : Form
    {
        Label lbl_Start;
        Label lbl_Reset;
        TextBox txt_Start;
        TextBox txt_Reset;
        Button btn_OK;
        Button btn_Cancel;
        public Keys Start { get; private set; }
        public Keys Reset { get; private set; }
        /// <summary>
        /// Set by any captured key, even one equal to the key it replaces.
        /// </summary>
        public bool IsChanged { get; private set; }

        private void InitializeComponent()
        {
            this.lbl_Start = new System.Windows.Forms.Label();
            this.lbl_Reset = new System.Windows.Forms.Label();
            this.txt_Start = new System.Windows.Forms.TextBox();
            this.txt_Reset = new System.Windows.Forms.TextBox();
            this.btn_OK = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbl_Start
            // 
            this.lbl_Start.AutoSize = true;
            this.lbl_Start.Location = new System.Drawing.Point(12, 15);
            this.lbl_Start.Name = "lbl_Start";
            this.lbl_Start.Text = "Start / Stop:";
            // 
            // txt_Start
            // 
            this.txt_Start.Location = new System.Drawing.Point(90, 12);
            this.txt_Start.Name = "txt_Start";
            this.txt_Start.ReadOnly = true;
            this.txt_Start.Size = new System.Drawing.Size(150, 20);
            this.txt_Start.TabIndex = 0;
            // 
            // lbl_Reset
            // 
            this.lbl_Reset.AutoSize = true;
            this.lbl_Reset.Location = new System.Drawing.Point(12, 41);
            this.lbl_Reset.Name = "lbl_Reset";
            this.lbl_Reset.Text = "Reset:";
            // 
            // txt_Reset
            // 
            this.txt_Reset.Location = new System.Drawing.Point(90, 38);
            this.txt_Reset.Name = "txt_Reset";
            this.txt_Reset.ReadOnly = true;
            this.txt_Reset.Size = new System.Drawing.Size(150, 20);
            this.txt_Reset.TabIndex = 1;
            // 
            // btn_OK
            // 
            this.btn_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_OK.Location = new System.Drawing.Point(84, 70);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(75, 23);
            this.btn_OK.TabIndex = 2;
            this.btn_OK.Text = "OK";
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(165, 70);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_Cancel.TabIndex = 3;
            this.btn_Cancel.Text = "Cancel";
            // 
            // Hotkey
            // 
            this.AcceptButton = this.btn_OK;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(252, 105);
            this.Controls.Add(this.lbl_Start);
            this.Controls.Add(this.txt_Start);
            this.Controls.Add(this.lbl_Reset);
            this.Controls.Add(this.txt_Reset);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.btn_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Hotkey";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Hotkeys";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        public Hotkey(Keys start, Keys reset)
        {
            InitializeComponent();
            Start = start;
            Reset = reset;
            txt_Start.Text = start.ToString();
            txt_Reset.Text = reset.ToString();
        }

        /// <summary>
        /// While a box has focus, the next key down, with its modifiers as Form1's ProcessCmdKey
        /// sees them, becomes that box's key.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Only the two message codes tested here are captured, and keyData includes any held
            // modifiers, so Ctrl+F5 is stored as Keys.Control | Keys.F5.
            if (msg.Msg == 0x100 || msg.Msg == 0x0104)
            {
                if (ActiveControl == txt_Start)
                {
                    Start = keyData;
                    txt_Start.Text = keyData.ToString();
                    IsChanged = true;
                    // Returning true consumes the key, so Enter and Escape are recorded as keys
                    // too instead of reaching the OK or Cancel button.
                    return true;
                }
                if (ActiveControl == txt_Reset)
                {
                    Reset = keyData;
                    txt_Reset.Text = keyData.ToString();
                    IsChanged = true;
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Form1 compares this with "OK".
        /// </summary>
        public override string ToString()
        {
            return DialogResult.ToString();
        }
    }
}
