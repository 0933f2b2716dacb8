/*
 * Asks how to handle an output image whose file name already exists and reports the choice back to
 * the owning MainForm through its typeBmpProcess and newBmpFileName fields. The caller sets sPath,
 * sFileName and bPNG and shows the form with a MainForm owner. Load then picks the extension and
 * fills the title and the rename box. buttonOk_Click maps the selected radio button, and its
 * paired checkbox, to a code and closes the form. bDone tells the Closing handler whether that
 * happened or the window is being dismissed some other way.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;

namespace ko_yomi
{
	/// <summary>
	/// FileExistCheckForm の概要の説明です。
	/// </summary>
	public class FileExistCheckForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radioButtonRename;
		private System.Windows.Forms.RadioButton radioButtonOverWrite;
		private System.Windows.Forms.RadioButton radioButtonSkip;
		private System.Windows.Forms.RadioButton radioButtonStop;
		private System.Windows.Forms.TextBox textBoxRename;
		private System.Windows.Forms.CheckBox checkBoxOverWrite;
		private System.Windows.Forms.CheckBox checkBoxSkip;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Label labelFileExt;
		/// <summary>
		/// Read by Load and buttonOk_Click. sPath is put in front of the new name with no separator
		/// added, so it must already end in one if a directory is meant.
		/// </summary>
		public string	sPath;
		public string	sFileName;
		/// <summary>
		/// Chooses the extension: true gives .png and false gives .bmp.
		/// </summary>
		public bool		bPNG;

		private MyMsg	msgObj;
		private string	fileExt;
		/// <summary>
		/// Set only by buttonOk_Click after a choice is recorded. While it is false, closing the
		/// window asks for confirmation.
		/// </summary>
		private bool	bDone;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FileExistCheckForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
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

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。コード エディタで
		/// このメソッドの内容を変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ko_yomi.FileExistCheckForm));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.labelFileExt = new System.Windows.Forms.Label();
			this.checkBoxSkip = new System.Windows.Forms.CheckBox();
			this.checkBoxOverWrite = new System.Windows.Forms.CheckBox();
			this.textBoxRename = new System.Windows.Forms.TextBox();
			this.radioButtonStop = new System.Windows.Forms.RadioButton();
			this.radioButtonSkip = new System.Windows.Forms.RadioButton();
			this.radioButtonOverWrite = new System.Windows.Forms.RadioButton();
			this.radioButtonRename = new System.Windows.Forms.RadioButton();
			this.buttonOk = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.labelFileExt,
																					this.checkBoxSkip,
																					this.checkBoxOverWrite,
																					this.textBoxRename,
																					this.radioButtonStop,
																					this.radioButtonSkip,
																					this.radioButtonOverWrite,
																					this.radioButtonRename});
			this.groupBox1.Location = new System.Drawing.Point(5, 4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(328, 116);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// labelFileExt
			// 
			this.labelFileExt.AutoSize = true;
			this.labelFileExt.BackColor = System.Drawing.Color.Transparent;
			this.labelFileExt.Location = new System.Drawing.Point(239, 16);
			this.labelFileExt.Name = "labelFileExt";
			this.labelFileExt.Size = new System.Drawing.Size(28, 15);
			this.labelFileExt.TabIndex = 7;
			this.labelFileExt.Text = ".bmp";
			// 
			// checkBoxSkip
			// 
			this.checkBoxSkip.Enabled = false;
			this.checkBoxSkip.Location = new System.Drawing.Point(156, 61);
			this.checkBoxSkip.Name = "checkBoxSkip";
			this.checkBoxSkip.Size = new System.Drawing.Size(164, 24);
			this.checkBoxSkip.TabIndex = 6;
			this.checkBoxSkip.Text = "同名ファイルはすべてスキップ";
			// 
			// checkBoxOverWrite
			// 
			this.checkBoxOverWrite.Enabled = false;
			this.checkBoxOverWrite.Location = new System.Drawing.Point(156, 36);
			this.checkBoxOverWrite.Name = "checkBoxOverWrite";
			this.checkBoxOverWrite.Size = new System.Drawing.Size(158, 24);
			this.checkBoxOverWrite.TabIndex = 5;
			this.checkBoxOverWrite.Text = "同名ファイルはすべて上書き";
			// 
			// textBoxRename
			// 
			this.textBoxRename.Location = new System.Drawing.Point(90, 13);
			this.textBoxRename.Name = "textBoxRename";
			this.textBoxRename.Size = new System.Drawing.Size(142, 19);
			this.textBoxRename.TabIndex = 4;
			this.textBoxRename.Text = "";
			// 
			// radioButtonStop
			// 
			this.radioButtonStop.Location = new System.Drawing.Point(10, 87);
			this.radioButtonStop.Name = "radioButtonStop";
			this.radioButtonStop.Size = new System.Drawing.Size(86, 24);
			this.radioButtonStop.TabIndex = 3;
			this.radioButtonStop.Text = "処理を中止";
			this.radioButtonStop.CheckedChanged += new System.EventHandler(this.radioButtonStop_CheckedChanged);
			// 
			// radioButtonSkip
			// 
			this.radioButtonSkip.Location = new System.Drawing.Point(10, 61);
			this.radioButtonSkip.Name = "radioButtonSkip";
			this.radioButtonSkip.Size = new System.Drawing.Size(142, 24);
			this.radioButtonSkip.TabIndex = 2;
			this.radioButtonSkip.Text = "このファイルを出力しない";
			this.radioButtonSkip.CheckedChanged += new System.EventHandler(this.radioButtonSkip_CheckedChanged);
			// 
			// radioButtonOverWrite
			// 
			this.radioButtonOverWrite.Location = new System.Drawing.Point(10, 37);
			this.radioButtonOverWrite.Name = "radioButtonOverWrite";
			this.radioButtonOverWrite.Size = new System.Drawing.Size(72, 24);
			this.radioButtonOverWrite.TabIndex = 1;
			this.radioButtonOverWrite.Text = "上書き";
			this.radioButtonOverWrite.CheckedChanged += new System.EventHandler(this.radioButtonOverWrite_CheckedChanged);
			// 
			// radioButtonRename
			// 
			this.radioButtonRename.Location = new System.Drawing.Point(10, 12);
			this.radioButtonRename.Name = "radioButtonRename";
			this.radioButtonRename.Size = new System.Drawing.Size(72, 24);
			this.radioButtonRename.TabIndex = 0;
			this.radioButtonRename.Text = "名前変更";
			this.radioButtonRename.CheckedChanged += new System.EventHandler(this.radioButtonRename_CheckedChanged);
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(132, 128);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.TabIndex = 1;
			this.buttonOk.Text = "OK";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// FileExistCheckForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(338, 158);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.buttonOk,
																		  this.groupBox1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FileExistCheckForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "xxxは既に存在します";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FileExistCheckForm_Closing);
			this.Load += new System.EventHandler(this.FileExistCheckForm_Load);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void FileExistCheckForm_Load(
			object
			sender,
			System.EventArgs
			e)
			  // イベント(FileExistCheckForm.Load)の実行
		{
			// Owner must be a MainForm or this cast throws; the message object is borrowed from
			// it.
			msgObj = ((MainForm) Owner).msgObj;

			if( bPNG )
			{
				fileExt = ".png";
			}
			else
			{
				fileExt = ".bmp";
			}
			// The title is the name, then the extension, then message 21. For example, sFileName
			// "img" with bPNG false gives "img.bmp" followed by that text.
			this.Text = sFileName + fileExt + msgObj.GetString(21);

			textBoxRename.Text = sFileName;
			labelFileExt.Text = fileExt;

			bDone = false;
		}

		private void FileExistCheckForm_Closing(
			object
			sender,
			System.ComponentModel.CancelEventArgs
			e)
			  // イベント(FileExistCheckForm.Closing)の実行
		{
			if( !bDone )
			{
				// Dismissing the window without OK needs a Yes to message 3. It then stores 9, the
				// same code buttonOk_Click stores when no other choice is selected; otherwise the
				// form stays open.
				if( msgObj.ShowCfm(3) == DialogResult.Yes )
				{
					e.Cancel = false;
					((MainForm) Owner).typeBmpProcess = 9;
				}
				else
				{
					e.Cancel = true;
				}
			}
			else
			{
				e.Cancel = false;
			}
		}

		private void buttonOk_Click(
			object sender,
			System.EventArgs e)
			  // イベント(buttonOk.Click)の実行
		{
			// Radio buttons map to codes: rename gives 0, overwrite gives 1 or 3, and skip gives 2
			// or 4. Anything else gives 9, including the case where no radio button is checked,
			// since none starts checked.
			if( radioButtonRename.Checked )
			{
				// An empty name does nothing and leaves the dialog open.
				if( textBoxRename.Text.Length == 0 )
				{
					return;
				}
				string path = sPath + textBoxRename.Text + fileExt;
				System.IO.FileInfo fi;
				// FileInfo's constructor throws on a malformed path. That is reported as error 10
				// and the dialog stays open.
				try
				{
					fi = new System.IO.FileInfo(path);
				}
				catch
				{
					msgObj.ShowError(10);
					return;
				}
				// The new name must not collide either; an existing file gives error 18.
				if( fi.Exists )
				{
					msgObj.ShowError(18);
					return;
				}

				((MainForm) Owner).typeBmpProcess = 0;
				((MainForm) Owner).newBmpFileName = textBoxRename.Text;
			}
			else if( radioButtonOverWrite.Checked )
			{
				// A checkbox is read only under its own radio button, so a value left checked
				// while disabled is ignored. A checked box turns 1 into 3 and 2 into 4.
				if( checkBoxOverWrite.Checked )
				{
					((MainForm) Owner).typeBmpProcess = 3;
				}
				else
				{
					((MainForm) Owner).typeBmpProcess = 1;
				}
			}
			else if( radioButtonSkip.Checked )
			{
				if( checkBoxSkip.Checked )
				{
					((MainForm) Owner).typeBmpProcess = 4;
				}
				else
				{
					((MainForm) Owner).typeBmpProcess = 2;
				}
			}
			else
			{
				((MainForm) Owner).typeBmpProcess = 9;
			}

			// bDone must be set before Close so the Closing handler lets the form go without
			// asking.
			bDone = true;
			this.Close();
		}

		private void radioButtonRename_CheckedChanged(
			object sender,
			System.EventArgs e)
			  // イベント(radioButtonRename.CheckedChanged)の実行
		{
			// Each CheckedChanged handler enables only the checkbox paired with the newly checked
			// radio button; rename and stop enable neither.
			if( radioButtonRename.Checked )
			{
				checkBoxOverWrite.Enabled = false;
				checkBoxSkip.Enabled = false;
			}
		}

		private void radioButtonOverWrite_CheckedChanged(
			object sender,
			System.EventArgs e)
			   // イベント(radioButtonOverWrite.CheckedChanged)の実行
		{
			if( radioButtonOverWrite.Checked )
			{
				checkBoxOverWrite.Enabled = true;
				checkBoxSkip.Enabled = false;
			}
		}

		private void radioButtonSkip_CheckedChanged(
			object sender,
			System.EventArgs e)
			   // イベント(radioButtonSkip.CheckedChanged)の実行
		{
			if( radioButtonSkip.Checked )
			{
				checkBoxOverWrite.Enabled = false;
				checkBoxSkip.Enabled = true;
			}
		}

		private void radioButtonStop_CheckedChanged(
			object sender,
			System.EventArgs e)
			   // イベント(radioButtonStop.CheckedChanged)の実行
		{
			if( radioButtonStop.Checked )
			{
				checkBoxOverWrite.Enabled = false;
				checkBoxSkip.Enabled = false;
			}
		}
	}
}
