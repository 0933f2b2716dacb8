/*
 * A borderless, always-on-top window that shows the product name and version at startup. Only one
 * instance exists, held in a static field. ShowSplash shows it and starts a 1500 ms timer. The
 * tick, or a direct call to CloseSplash, closes the window and clears the field.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ko_yomi
{
	/// <summary>
	/// 起動中に表示するスプラッシュ画面
	/// </summary>
	public class SplashForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.Timer timerClose;
		private System.ComponentModel.IContainer components;

		// 表示中のスプラッシュ画面
		private static SplashForm splashForm = null;

		public SplashForm()
		{
			InitializeComponent();
			labelName.Text = Application.ProductName;
			labelVersion.Text = "Version " + Application.ProductVersion;
		}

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

		#region Windows フォーム デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.labelName = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.timerClose = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// labelName
			// 
			this.labelName.Font = new System.Drawing.Font("MS UI Gothic", 20F, System.Drawing.FontStyle.Bold);
			this.labelName.Location = new System.Drawing.Point(16, 24);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(256, 40);
			this.labelName.TabIndex = 0;
			this.labelName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelVersion
			// 
			this.labelVersion.Location = new System.Drawing.Point(16, 72);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(256, 16);
			this.labelVersion.TabIndex = 1;
			this.labelVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// timerClose
			// 
			this.timerClose.Interval = 1500;
			this.timerClose.Tick += new System.EventHandler(this.timerClose_Tick);
			// 
			// SplashForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(288, 112);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.labelName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SplashForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// スプラッシュ画面を表示する。タイマーはメッセージループが回り始めてから、
		/// つまりメイン画面が表示された後に閉じる。
		/// </summary>
		public static void ShowSplash()
		{
			splashForm = new SplashForm();
			splashForm.Show();
			// The message loop is not running yet, so Refresh paints the window now.
			splashForm.Refresh();
			// The tick is handled by the message loop, so the splash closes no sooner than 1500 ms
			// and not before Application.Run starts.
			splashForm.timerClose.Start();
		}

		/// <summary>
		/// スプラッシュ画面をすぐに閉じる
		/// </summary>
		public static void CloseSplash()
		{
			// The null check makes a second call, from the tick or elsewhere, do nothing.
			if(splashForm != null)
			{
				splashForm.timerClose.Stop();
				splashForm.Close();
				splashForm = null;
			}
		}

		private void timerClose_Tick(object sender, System.EventArgs e)
		{
			CloseSplash();
		}
	}
}
