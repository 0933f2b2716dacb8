/*
 * Asks the user to replace a file name that contains characters not allowed in a path, and returns
 * the outcome through DialogResult. OK means the new name has been written to the owning
 * MainForm's renameNew, Cancel means skip, and Abort means stop. The caller sets renameOld and
 * shows the form with a MainForm owner. Each button sets bDone before DialogResult so the Closing
 * handler does not ask for confirmation.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ko_yomi
{
	/// <summary>
	/// FileRenameForm の概要の説明です。
	/// </summary>
	public class FileRenameForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxOld;
		private System.Windows.Forms.TextBox textBoxNew;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonSkip;
		private System.Windows.Forms.Button buttonStop;
		/// <summary>
		/// Shown read-only and also used as the starting text of the editable box.
		/// </summary>
		public string	renameOld;

		private MyMsg	msgObj;
		private bool	bDone;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FileRenameForm()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ko_yomi.FileRenameForm));
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxOld = new System.Windows.Forms.TextBox();
			this.textBoxNew = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonSkip = new System.Windows.Forms.Button();
			this.buttonStop = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Location = new System.Drawing.Point(10, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(220, 15);
			this.label1.TabIndex = 0;
			this.label1.Text = "ファイル名として無効な文字が含まれています";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Location = new System.Drawing.Point(10, 60);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(116, 15);
			this.label2.TabIndex = 1;
			this.label2.Text = "名前を変更してください";
			// 
			// textBoxOld
			// 
			this.textBoxOld.BackColor = System.Drawing.SystemColors.Control;
			this.textBoxOld.Location = new System.Drawing.Point(10, 28);
			this.textBoxOld.Name = "textBoxOld";
			this.textBoxOld.ReadOnly = true;
			this.textBoxOld.Size = new System.Drawing.Size(242, 19);
			this.textBoxOld.TabIndex = 1;
			this.textBoxOld.Text = "";
			// 
			// textBoxNew
			// 
			this.textBoxNew.Location = new System.Drawing.Point(10, 76);
			this.textBoxNew.Name = "textBoxNew";
			this.textBoxNew.Size = new System.Drawing.Size(242, 19);
			this.textBoxNew.TabIndex = 0;
			this.textBoxNew.Text = "";
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(10, 108);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonSkip
			// 
			this.buttonSkip.Location = new System.Drawing.Point(94, 108);
			this.buttonSkip.Name = "buttonSkip";
			this.buttonSkip.TabIndex = 2;
			this.buttonSkip.Text = "スキップ";
			this.buttonSkip.Click += new System.EventHandler(this.buttonSkip_Click);
			// 
			// buttonStop
			// 
			this.buttonStop.Location = new System.Drawing.Point(178, 108);
			this.buttonStop.Name = "buttonStop";
			this.buttonStop.TabIndex = 3;
			this.buttonStop.Text = "処理を中止";
			this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
			// 
			// FileRenameForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(262, 142);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.buttonStop,
																		  this.buttonSkip,
																		  this.buttonOK,
																		  this.textBoxNew,
																		  this.textBoxOld,
																		  this.label2,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FileRenameForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ファイル名のチェック";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FileRenameForm_Closing);
			this.Load += new System.EventHandler(this.FileRenameForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void FileRenameForm_Load(
			object
			sender,
			System.EventArgs
			e)
			  // イベント(FileRenameForm.Load)の実行
		{
			// Owner must be a MainForm or this cast throws.
			msgObj = ((MainForm) Owner).msgObj;

			textBoxOld.Text = renameOld;
			textBoxNew.Text = renameOld;
			// Focuses the editable box so the user can type straight away.
			textBoxNew.Select();

			bDone = false;
		}

		private void FileRenameForm_Closing(
			object
			sender,
			System.ComponentModel.CancelEventArgs
			e)
			  // イベント(FileRenameForm.Closing)の実行
		{
			if( !bDone )
			{
				// Closing any other way needs a Yes to message 3 and is then treated as Abort; any
				// other answer cancels the close.
				if( msgObj.ShowCfm(3) != DialogResult.Yes )
				{
					e.Cancel = true;
				}
				else
				{
					bDone =true;
					this.DialogResult = DialogResult.Abort;
					e.Cancel = false;
				}
			}
			else
			{
				e.Cancel = false;
			}
		}

		private void buttonOK_Click(
			object sender,
			System.EventArgs e)
			  // イベント(buttonOK.Click)の実行
		{
			if( textBoxNew.Text.Length == 0 )
			{
				return;
			}
			bool illegal = false;
			// Rejects characters from the framework's invalid path set and from the set on
			// MyDATASet.DSFile. On a match, message 27 is shown and focus returns to the box.
			if( textBoxNew.Text.IndexOfAny(System.IO.Path.InvalidPathChars) != -1
				|| textBoxNew.Text.IndexOfAny(MyDATASet.DSFile.InvalidPathChars) != -1 )
			{
				illegal = true;
			}
			if( illegal )
			{
				msgObj.ShowInf(27);
				textBoxNew.Select();
				return;
			}
			
			((MainForm) Owner).renameNew = textBoxNew.Text;
			bDone = true;
			// Setting DialogResult closes the form when it is shown with ShowDialog; renameNew is
			// written only on this path.
			this.DialogResult = DialogResult.OK;
		}

		private void buttonSkip_Click(
			object sender,
			System.EventArgs e)
			  // イベント(buttonSkip.Click)の実行
		{
			bDone = true;
			this.DialogResult = DialogResult.Cancel;
		}

		private void buttonStop_Click(
			object sender,
			System.EventArgs e)
			  // イベント(buttonStop.Click)の実行
		{
			// Message 4 is shown before aborting, unlike the confirmation used when the window is
			// closed directly.
			msgObj.ShowInf(4);
			bDone =true;
			this.DialogResult = DialogResult.Abort;
		}
	}
}
