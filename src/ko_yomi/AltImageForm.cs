/*
 * Dialog that shows and edits the two optional alternate-image settings of a link: subfolder, file
 * prefix and extension. On load it takes the config, link and message objects from its owning
 * LinkInfoForm and fills read-only text boxes, and each edit link unlocks one box. OK checks both
 * subfolders against the first data folder through GetFullPath. Only if both resolve does it copy
 * the folder and prefix values back to the link object and close with DialogResult.OK. Cancel
 * closes through the button's DialogResult without copying anything.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ko_yomi
{
	/// <summary>
	/// Dialog for the alternate image settings of a link.
	/// </summary>
	public class AltImageForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Two identical groups of controls, one per setting; the extension boxes have no edit
		/// link, so they stay read-only.
		/// </summary>
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox textBoxAltExt1;
		private System.Windows.Forms.LinkLabel linkLabelAltPrefix1;
		private System.Windows.Forms.TextBox textBoxAltPrefix1;
		private System.Windows.Forms.LinkLabel linkLabelAltSubFolder1;
		private System.Windows.Forms.TextBox textBoxAltSubFolder1;
		private System.Windows.Forms.TextBox textBoxAltExt2;
		private System.Windows.Forms.LinkLabel linkLabelAltPrefix2;
		private System.Windows.Forms.TextBox textBoxAltPrefix2;
		private System.Windows.Forms.LinkLabel linkLabelAltSubFolder2;
		private System.Windows.Forms.TextBox textBoxAltSubFolder2;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Label label7;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Owner must be set before the form loads, since Load reads everything from it.
		/// </summary>
		public AltImageForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container only on explicit disposal, then lets the base form
			// release its controls.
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AltImageForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label17 = new System.Windows.Forms.Label();
            this.textBoxAltExt1 = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.linkLabelAltPrefix1 = new System.Windows.Forms.LinkLabel();
            this.label14 = new System.Windows.Forms.Label();
            this.textBoxAltPrefix1 = new System.Windows.Forms.TextBox();
            this.linkLabelAltSubFolder1 = new System.Windows.Forms.LinkLabel();
            this.textBoxAltSubFolder1 = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxAltExt2 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.linkLabelAltPrefix2 = new System.Windows.Forms.LinkLabel();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxAltPrefix2 = new System.Windows.Forms.TextBox();
            this.linkLabelAltSubFolder2 = new System.Windows.Forms.LinkLabel();
            this.textBoxAltSubFolder2 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label17);
            this.groupBox1.Controls.Add(this.textBoxAltExt1);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.linkLabelAltPrefix1);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.textBoxAltPrefix1);
            this.groupBox1.Controls.Add(this.linkLabelAltSubFolder1);
            this.groupBox1.Controls.Add(this.textBoxAltSubFolder1);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Location = new System.Drawing.Point(52, 30);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(277, 72);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(221, 49);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(12, 16);
            this.label17.TabIndex = 16;
            this.label17.Text = "．";
            // 
            // textBoxAltExt1
            // 
            this.textBoxAltExt1.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxAltExt1.Location = new System.Drawing.Point(233, 45);
            this.textBoxAltExt1.Name = "textBoxAltExt1";
            this.textBoxAltExt1.ReadOnly = true;
            this.textBoxAltExt1.Size = new System.Drawing.Size(30, 19);
            this.textBoxAltExt1.TabIndex = 15;
            this.textBoxAltExt1.TabStop = false;
            this.textBoxAltExt1.Text = "";
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(177, 49);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(43, 16);
            this.label15.TabIndex = 14;
            this.label15.Text = "拡張子";
            // 
            // linkLabelAltPrefix1
            // 
            this.linkLabelAltPrefix1.Location = new System.Drawing.Point(144, 49);
            this.linkLabelAltPrefix1.Name = "linkLabelAltPrefix1";
            this.linkLabelAltPrefix1.Size = new System.Drawing.Size(32, 16);
            this.linkLabelAltPrefix1.TabIndex = 3;
            this.linkLabelAltPrefix1.TabStop = true;
            this.linkLabelAltPrefix1.Text = "編集";
            this.linkLabelAltPrefix1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelAltPrefix1_LinkClicked);
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(9, 49);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(84, 16);
            this.label14.TabIndex = 13;
            this.label14.Text = "ファイルの Prefix";
            // 
            // textBoxAltPrefix1
            // 
            this.textBoxAltPrefix1.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxAltPrefix1.Location = new System.Drawing.Point(97, 45);
            this.textBoxAltPrefix1.Name = "textBoxAltPrefix1";
            this.textBoxAltPrefix1.ReadOnly = true;
            this.textBoxAltPrefix1.Size = new System.Drawing.Size(44, 19);
            this.textBoxAltPrefix1.TabIndex = 2;
            this.textBoxAltPrefix1.TabStop = false;
            this.textBoxAltPrefix1.Text = "";
            // 
            // linkLabelAltSubFolder1
            // 
            this.linkLabelAltSubFolder1.Location = new System.Drawing.Point(237, 18);
            this.linkLabelAltSubFolder1.Name = "linkLabelAltSubFolder1";
            this.linkLabelAltSubFolder1.Size = new System.Drawing.Size(32, 16);
            this.linkLabelAltSubFolder1.TabIndex = 1;
            this.linkLabelAltSubFolder1.TabStop = true;
            this.linkLabelAltSubFolder1.Text = "編集";
            this.linkLabelAltSubFolder1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelAltSubFolder1_LinkClicked);
            // 
            // textBoxAltSubFolder1
            // 
            this.textBoxAltSubFolder1.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxAltSubFolder1.Location = new System.Drawing.Point(73, 14);
            this.textBoxAltSubFolder1.Name = "textBoxAltSubFolder1";
            this.textBoxAltSubFolder1.ReadOnly = true;
            this.textBoxAltSubFolder1.Size = new System.Drawing.Size(160, 19);
            this.textBoxAltSubFolder1.TabIndex = 0;
            this.textBoxAltSubFolder1.TabStop = false;
            this.textBoxAltSubFolder1.Text = "";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(9, 18);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(60, 16);
            this.label13.TabIndex = 7;
            this.label13.Text = "フォルダ";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 38);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 16);
            this.label1.TabIndex = 6;
            this.label1.Text = "設定１";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 118);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(44, 16);
            this.label2.TabIndex = 8;
            this.label2.Text = "設定２";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.textBoxAltExt2);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.linkLabelAltPrefix2);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.textBoxAltPrefix2);
            this.groupBox2.Controls.Add(this.linkLabelAltSubFolder2);
            this.groupBox2.Controls.Add(this.textBoxAltSubFolder2);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Location = new System.Drawing.Point(52, 110);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(277, 72);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(221, 49);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(12, 16);
            this.label3.TabIndex = 16;
            this.label3.Text = "．";
            // 
            // textBoxAltExt2
            // 
            this.textBoxAltExt2.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxAltExt2.Location = new System.Drawing.Point(233, 45);
            this.textBoxAltExt2.Name = "textBoxAltExt2";
            this.textBoxAltExt2.ReadOnly = true;
            this.textBoxAltExt2.Size = new System.Drawing.Size(30, 19);
            this.textBoxAltExt2.TabIndex = 15;
            this.textBoxAltExt2.TabStop = false;
            this.textBoxAltExt2.Text = "";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(177, 49);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(43, 16);
            this.label4.TabIndex = 14;
            this.label4.Text = "拡張子";
            // 
            // linkLabelAltPrefix2
            // 
            this.linkLabelAltPrefix2.Location = new System.Drawing.Point(144, 49);
            this.linkLabelAltPrefix2.Name = "linkLabelAltPrefix2";
            this.linkLabelAltPrefix2.Size = new System.Drawing.Size(32, 16);
            this.linkLabelAltPrefix2.TabIndex = 3;
            this.linkLabelAltPrefix2.TabStop = true;
            this.linkLabelAltPrefix2.Text = "編集";
            this.linkLabelAltPrefix2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelAltPrefix2_LinkClicked);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(9, 49);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(84, 16);
            this.label5.TabIndex = 13;
            this.label5.Text = "ファイルの Prefix";
            // 
            // textBoxAltPrefix2
            // 
            this.textBoxAltPrefix2.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxAltPrefix2.Location = new System.Drawing.Point(97, 45);
            this.textBoxAltPrefix2.Name = "textBoxAltPrefix2";
            this.textBoxAltPrefix2.ReadOnly = true;
            this.textBoxAltPrefix2.Size = new System.Drawing.Size(44, 19);
            this.textBoxAltPrefix2.TabIndex = 2;
            this.textBoxAltPrefix2.TabStop = false;
            this.textBoxAltPrefix2.Text = "";
            // 
            // linkLabelAltSubFolder2
            // 
            this.linkLabelAltSubFolder2.Location = new System.Drawing.Point(237, 18);
            this.linkLabelAltSubFolder2.Name = "linkLabelAltSubFolder2";
            this.linkLabelAltSubFolder2.Size = new System.Drawing.Size(32, 16);
            this.linkLabelAltSubFolder2.TabIndex = 1;
            this.linkLabelAltSubFolder2.TabStop = true;
            this.linkLabelAltSubFolder2.Text = "編集";
            this.linkLabelAltSubFolder2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelAltSubFolder2_LinkClicked);
            // 
            // textBoxAltSubFolder2
            // 
            this.textBoxAltSubFolder2.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxAltSubFolder2.Location = new System.Drawing.Point(73, 14);
            this.textBoxAltSubFolder2.Name = "textBoxAltSubFolder2";
            this.textBoxAltSubFolder2.ReadOnly = true;
            this.textBoxAltSubFolder2.Size = new System.Drawing.Size(160, 19);
            this.textBoxAltSubFolder2.TabIndex = 0;
            this.textBoxAltSubFolder2.TabStop = false;
            this.textBoxAltSubFolder2.Text = "";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(9, 18);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(60, 16);
            this.label6.TabIndex = 7;
            this.label6.Text = "フォルダ";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(188, 195);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "キャンセル";
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(80, 195);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.TabIndex = 2;
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(8, 10);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(316, 16);
            this.label7.TabIndex = 11;
            this.label7.Text = "別画像用の設定は任意指定で、最大二つまで設定可能です。";
            // 
            // AltImageForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(342, 230);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AltImageForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "リンク情報 - 別画像用の設定";
            this.Load += new System.EventHandler(this.AltImageForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Set in Load from the owning LinkInfoForm and used by buttonOk_Click; they are null until
        /// Load runs.
        /// </summary>
        MyConfig.ConfigSetting cfgObj;
        MyConfig.ListConfig    lnkObj;
        MyMsg   msgObj;

        /// <summary>
        /// The casts require Owner to be a LinkInfoForm; with no owner, or an owner of another
        /// type, loading fails with an exception.
        /// </summary>
        private void AltImageForm_Load(object sender, System.EventArgs e)
        {
            // LinkInfoForm のオブジェクトを取得
            cfgObj = ((LinkInfoForm)Owner).cfgObj;
            lnkObj = ((LinkInfoForm)Owner).lnkObj;
            msgObj = ((LinkInfoForm)Owner).msgObj;

            // 各設定を表示
            textBoxAltSubFolder1.Text = lnkObj.AltSubFolder1;
            textBoxAltPrefix1.Text = lnkObj.AltPrefix1;
            textBoxAltExt1.Text = lnkObj.AltExt1;
            textBoxAltSubFolder2.Text = lnkObj.AltSubFolder2;
            textBoxAltPrefix2.Text = lnkObj.AltPrefix2;
            textBoxAltExt2.Text = lnkObj.AltExt2;
        }

        private void linkLabelAltSubFolder1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // 設定１の編集
            textBoxAltSubFolder1.ReadOnly = false;
            // The white background marks the box as editable; it stays editable until the dialog
            // closes.
            textBoxAltSubFolder1.BackColor = System.Drawing.Color.White;
            textBoxAltSubFolder1.Focus();
        }

        private void linkLabelAltSubFolder2_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // 設定２の編集
            textBoxAltSubFolder2.ReadOnly = false;
            textBoxAltSubFolder2.BackColor = System.Drawing.Color.White;
            textBoxAltSubFolder2.Focus();
        }

        private void linkLabelAltPrefix1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // 設定１の編集
            textBoxAltPrefix1.ReadOnly = false;
            textBoxAltPrefix1.BackColor = System.Drawing.Color.White;
            textBoxAltPrefix1.Focus();
        }

        private void linkLabelAltPrefix2_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // 設定２の編集
            textBoxAltPrefix2.ReadOnly = false;
            textBoxAltPrefix2.BackColor = System.Drawing.Color.White;
            textBoxAltPrefix2.Focus();
        }

        /// <summary>
        /// Validation stops at the first failing setting, shows message 1, moves focus to that
        /// folder box and leaves the dialog open.
        /// </summary>
        private void buttonOk_Click(object sender, System.EventArgs e)
        {
            string folder = cfgObj.DataFolders[0];
            // DataFolders[0] must be non-empty because its last character is read; a trailing
            // backslash is appended when missing so GetFullPath always receives a folder ending in
            // a separator.
            if (folder[folder.Length-1] != '\\')
            {
                folder += '\\';
            }

            // 設定１の存在チェック
            string path = cfgObj.GetFullPath(folder, textBoxAltSubFolder1.Text);
            // An empty path from GetFullPath counts as a failed check.
            if (path.Length == 0)
            {
                msgObj.ShowError(1);
                textBoxAltSubFolder1.Focus();
                return;
            }

            // 設定２の存在チェック
            path = cfgObj.GetFullPath(folder, textBoxAltSubFolder2.Text);
            // Same check for the second setting, which runs only after the first has passed.
            if (path.Length == 0)
            {
                msgObj.ShowError(1);
                textBoxAltSubFolder2.Focus();
                return;
            }

            // データに戻して終了
            lnkObj.AltSubFolder1 = textBoxAltSubFolder1.Text;
            lnkObj.AltPrefix1 = textBoxAltPrefix1.Text;
            lnkObj.AltSubFolder2 = textBoxAltSubFolder2.Text;
            lnkObj.AltPrefix2 = textBoxAltPrefix2.Text;
            // Only folder and prefix values were copied back; setting DialogResult closes the
            // modal dialog with OK.
            DialogResult = DialogResult.OK;
        }
	}
}
