/*
 * A small progress window whose bar its owner advances and which reports cancellation through the
 * owner's bProgressStop flag. Both the abort button and an attempt to close the window set that
 * flag. A close attempt is refused until EndProgress marks the close as normal. The owner must be
 * a MainForm.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ko_yomi
{
    public class ProgressForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Button buttonAbort;
        /// <summary>
        /// Becomes true only in EndProgress; the Closing handler checks it.
        /// </summary>
        private bool bNormal;
        
        private System.ComponentModel.Container components = null;

        public ProgressForm()
        {
            InitializeComponent();
            bNormal = false;
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof( ProgressForm ) );
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.buttonAbort = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point( 8, 8 );
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size( 256, 16 );
			this.progressBar.TabIndex = 0;
			// 
			// buttonAbort
			// 
			this.buttonAbort.BackColor = System.Drawing.Color.Transparent;
			this.buttonAbort.Location = new System.Drawing.Point( 98, 36 );
			this.buttonAbort.Name = "buttonAbort";
			this.buttonAbort.TabIndex = 1;
			this.buttonAbort.Text = "中止";
			this.buttonAbort.Click += new System.EventHandler( this.buttonAbort_Click );
			// 
			// ProgressForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 12 );
			this.ClientSize = new System.Drawing.Size( 274, 67 );
			this.Controls.Add( this.buttonAbort );
			this.Controls.Add( this.progressBar );
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject( "$this.Icon" )));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProgressForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Closing += new System.ComponentModel.CancelEventHandler( this.ProgressForm_Closing );
			this.ResumeLayout( false );

		}

		public void SetTitle( string s )
		{
			this.Text = s;
		}

		public void GainProgress( int v )
		{
			// The value is only increased while it is below Maximum, and never past it.
			if( progressBar.Value < progressBar.Maximum ){
				// For example, with Value 95, Maximum 100 and v 10, Value becomes 100.
				progressBar.Value = Math.Min( progressBar.Value + v, progressBar.Maximum );
			}
		}

		public void EndProgress()
		{
			bNormal = true;
			this.Close();
		}

		/// <summary>
		/// A close that does not come from EndProgress is cancelled and turned into a stop request
		/// to the owner.
		/// </summary>
		private void ProgressForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if( !bNormal ){
				MainForm f = (MainForm)this.Owner;
				f.bProgressStop = true;
				e.Cancel = true;
				return;
			}
			e.Cancel = false;
		}

		private void buttonAbort_Click(object sender, System.EventArgs e)
		{
			MainForm form = (MainForm)this.Owner;
			form.bProgressStop = true;
		}
    }
}
