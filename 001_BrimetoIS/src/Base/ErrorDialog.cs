/*
 * Shows an exception in a modal dialog. The static Show methods build the dialog from the
 * exception, filling in the message, the current time and the full exception text, then block in
 * ShowDialog until OK is clicked. The details button shows or hides the read-only text box and
 * changes the client height. While that box is visible, the Resize handler keeps it and the
 * message label sized to the form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Brimeto.IS.Base
{
    public class ErrorDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Starts false and is flipped after each toggle, so successive clicks alternate between
        /// expanding and collapsing.
        /// </summary>
        private bool m_IsDetailShown;
        private System.Windows.Forms.Label m_LbMessage;
        private System.Windows.Forms.Button m_BtOk;
        private System.Windows.Forms.Button m_BtDetails;
        private System.Windows.Forms.TextBox m_TbDetails;
        private System.Windows.Forms.Label m_Label_Time;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Private: instances are created only through the static Show methods.
        /// </summary>
        private ErrorDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            Focus();
        }

        private ErrorDialog(Exception ex) : this() 
        {
            // Overrides the designer's ShowInTaskbar = false, which this() has already applied
            // through InitializeComponent.
            ShowInTaskbar = true;
            m_Label_Time.Text = "Time: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            m_LbMessage.Text = ex.Message;
            // ToString adds the exception type and stack trace to the message; each "\n" becomes
            // Environment.NewLine for the multiline box.
            m_TbDetails.Text = ex.ToString().Replace("\n", Environment.NewLine);

            VisibleChanged += 
                new EventHandler(ErrorDialog_VisibleChanged);
        }

        void ErrorDialog_VisibleChanged(object sender, EventArgs e)
        {
            // Returns early once the form is disposed, so Focus is not called on a disposed form.
            if (IsDisposed)
            {
                return;
            }

            if (Visible)
            {
                Focus();

                Console.WriteLine("\b");
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorDialog));
            this.m_LbMessage = new System.Windows.Forms.Label();
            this.m_BtOk = new System.Windows.Forms.Button();
            this.m_BtDetails = new System.Windows.Forms.Button();
            this.m_TbDetails = new System.Windows.Forms.TextBox();
            this.m_Label_Time = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_LbMessage
            // 
            resources.ApplyResources(this.m_LbMessage, "m_LbMessage");
            this.m_LbMessage.Name = "m_LbMessage";
            // 
            // m_BtOk
            // 
            resources.ApplyResources(this.m_BtOk, "m_BtOk");
            this.m_BtOk.Name = "m_BtOk";
            this.m_BtOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // m_BtDetails
            // 
            resources.ApplyResources(this.m_BtDetails, "m_BtDetails");
            this.m_BtDetails.Name = "m_BtDetails";
            this.m_BtDetails.Click += new System.EventHandler(this.btDetails_Click);
            // 
            // m_TbDetails
            // 
            this.m_TbDetails.AcceptsReturn = true;
            resources.ApplyResources(this.m_TbDetails, "m_TbDetails");
            this.m_TbDetails.Name = "m_TbDetails";
            this.m_TbDetails.ReadOnly = true;
            // 
            // m_Label_Time
            // 
            resources.ApplyResources(this.m_Label_Time, "m_Label_Time");
            this.m_Label_Time.Name = "m_Label_Time";
            // 
            // ErrorDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_Label_Time);
            this.Controls.Add(this.m_BtDetails);
            this.Controls.Add(this.m_BtOk);
            this.Controls.Add(this.m_LbMessage);
            this.Controls.Add(this.m_TbDetails);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ErrorDialog";
            this.ShowInTaskbar = false;
            this.Resize += new System.EventHandler(this.ErrorDialog_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public static void Show(Exception exception)
        {
            ErrorDialog errorDla = new ErrorDialog(exception);
            errorDla.ShowDialog();
        }

        public static void Show(string title, Exception exception)
        {
            // Sets the caption before showing, replacing the title applied from resources.
            ErrorDialog errorDla = new ErrorDialog(exception);
            errorDla.Text = title;
            errorDla.ShowDialog();
        }

        private void btDetails_Click(object sender, System.EventArgs e)
        {
            if (!m_IsDetailShown)
            {
                m_BtDetails.Text = "Hide &details <<<";
                m_TbDetails.Visible = true;
                SetClientSizeCore( this.ClientSize.Width, 500);   
            }
            else
            {
                m_TbDetails.Visible = false;
                m_BtDetails.Text = "Show &details >>>";
                SetClientSizeCore( this.ClientSize.Width, 149); 
            }
            m_IsDetailShown = !m_IsDetailShown;
        }

        private void btOk_Click(object sender, System.EventArgs e)
        {
            this.Hide();
            this.Dispose(true);
        }

        private void ErrorDialog_Resize(object sender, System.EventArgs e)
        {
            if (m_TbDetails.Visible)
            {
                // For example, a 600x500 form gives a details box 416 high and 560 wide, and a
                // message label 568 wide.
                m_TbDetails.Height = Height - 184;
                m_TbDetails.Width = Width - 40;
            }
            m_LbMessage.Width = Width - 32;
        }
    }
}
