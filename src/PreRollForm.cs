/*
 * A modal dialog for the pre-roll time: the constructor writes the current seconds and
 * milliseconds into two editable boxes, and Seconds and Milliseconds parse the box text again on
 * every read, so they reflect any edits made before the caller reads them.
 */
using System.Windows.Forms;

namespace Timer
{
    public class PreRollForm : Form
    {
        Label lbl_Seconds;
        Label lbl_Milliseconds;
        TextBox txt_Seconds;
        TextBox txt_Milliseconds;
        Button btn_OK;
        Button btn_Cancel;

        private void InitializeComponent()
        {
            this.lbl_Seconds = new System.Windows.Forms.Label();
            this.lbl_Milliseconds = new System.Windows.Forms.Label();
            this.txt_Seconds = new System.Windows.Forms.TextBox();
            this.txt_Milliseconds = new System.Windows.Forms.TextBox();
            this.btn_OK = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbl_Seconds
            // 
            this.lbl_Seconds.AutoSize = true;
            this.lbl_Seconds.Location = new System.Drawing.Point(12, 15);
            this.lbl_Seconds.Name = "lbl_Seconds";
            this.lbl_Seconds.Text = "Seconds:";
            // 
            // txt_Seconds
            // 
            this.txt_Seconds.Location = new System.Drawing.Point(90, 12);
            this.txt_Seconds.Name = "txt_Seconds";
            this.txt_Seconds.Size = new System.Drawing.Size(150, 20);
            this.txt_Seconds.TabIndex = 0;
            // 
            // lbl_Milliseconds
            // 
            this.lbl_Milliseconds.AutoSize = true;
            this.lbl_Milliseconds.Location = new System.Drawing.Point(12, 41);
            this.lbl_Milliseconds.Name = "lbl_Milliseconds";
            this.lbl_Milliseconds.Text = "Milliseconds:";
            // 
            // txt_Milliseconds
            // 
            this.txt_Milliseconds.Location = new System.Drawing.Point(90, 38);
            this.txt_Milliseconds.Name = "txt_Milliseconds";
            this.txt_Milliseconds.Size = new System.Drawing.Size(150, 20);
            this.txt_Milliseconds.TabIndex = 1;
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
            // PreRollForm
            // 
            this.AcceptButton = this.btn_OK;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(252, 105);
            this.Controls.Add(this.lbl_Seconds);
            this.Controls.Add(this.txt_Seconds);
            this.Controls.Add(this.lbl_Milliseconds);
            this.Controls.Add(this.txt_Milliseconds);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.btn_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PreRollForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Pre-Roll Time";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        public PreRollForm(int seconds, int milliseconds)
        {
            InitializeComponent();
            txt_Seconds.Text = seconds.ToString();
            txt_Milliseconds.Text = milliseconds.ToString();
        }

        public int Seconds
        {
            get { return ToNumber(txt_Seconds.Text); }
        }

        public int Milliseconds
        {
            get { return ToNumber(txt_Milliseconds.Text); }
        }

        /// <summary>
        /// An empty field, or one that holds no whole number, counts as 0.
        /// </summary>
        private int ToNumber(string text)
        {
            int number;
            // TryParse leaves 0 when it fails, so "12a" and an overflowing "99999999999" both give
            // 0, while "-5" comes back as -5.
            int.TryParse(text, out number);
            return number;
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
