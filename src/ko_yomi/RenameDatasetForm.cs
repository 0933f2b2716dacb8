/*
 * Asks for a new dataset name, for a rename or for a copy. The caller sets the three public fields
 * and shows the dialog with an OpenForm as its owner. Load takes the message object from the owner
 * and fills in the old name. OK checks the name, writes it to the owner's newFileName and closes
 * with OK. Cancel closes without writing anything.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MyConfig;

namespace ko_yomi
{
	/// <summary>
	/// データセットの名前変更／コピーで新しい名前を入力するダイアログ。
	/// Owner は OpenForm で、OK のとき新しい名前を OpenForm.newFileName に書く。
	/// </summary>
	public class RenameDatasetForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelOld;
		private System.Windows.Forms.Label labelNew;
		private System.Windows.Forms.TextBox textBoxOld;
		private System.Windows.Forms.TextBox textBoxNew;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		/// <summary>
		/// These fields must be set before the dialog is shown. The root path and the name feed the
		/// duplicate check.
		/// </summary>
		public string sDatasetRootPath;		// データフォルダ（末尾は \）
		public string sDatasetName;			// 元のデータセット名
		public bool bCopy;					// true: コピー, false: 名前変更

		/// <summary>
		/// This stays null until Load runs, and mValueCheck depends on it.
		/// </summary>
		private MyMsg msgObj;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public RenameDatasetForm()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ko_yomi.RenameDatasetForm));
			this.labelOld = new System.Windows.Forms.Label();
			this.labelNew = new System.Windows.Forms.Label();
			this.textBoxOld = new System.Windows.Forms.TextBox();
			this.textBoxNew = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelOld
			// 
			this.labelOld.AutoSize = true;
			this.labelOld.Location = new System.Drawing.Point(10, 10);
			this.labelOld.Name = "labelOld";
			this.labelOld.Size = new System.Drawing.Size(110, 15);
			this.labelOld.TabIndex = 4;
			this.labelOld.Text = "現在のデータセット名";
			// 
			// textBoxOld
			// 
			this.textBoxOld.BackColor = System.Drawing.SystemColors.Control;
			this.textBoxOld.Location = new System.Drawing.Point(10, 28);
			this.textBoxOld.Name = "textBoxOld";
			this.textBoxOld.ReadOnly = true;
			this.textBoxOld.Size = new System.Drawing.Size(262, 19);
			this.textBoxOld.TabIndex = 5;
			this.textBoxOld.TabStop = false;
			this.textBoxOld.Text = "";
			// 
			// labelNew
			// 
			this.labelNew.AutoSize = true;
			this.labelNew.Location = new System.Drawing.Point(10, 58);
			this.labelNew.Name = "labelNew";
			this.labelNew.Size = new System.Drawing.Size(110, 15);
			this.labelNew.TabIndex = 3;
			this.labelNew.Text = "新しいデータセット名";
			// 
			// textBoxNew
			// 
			this.textBoxNew.Location = new System.Drawing.Point(10, 76);
			this.textBoxNew.Name = "textBoxNew";
			this.textBoxNew.Size = new System.Drawing.Size(262, 19);
			this.textBoxNew.TabIndex = 0;
			this.textBoxNew.Text = "";
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(64, 110);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(148, 110);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "キャンセル";
			// 
			// RenameDatasetForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(282, 144);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.buttonCancel,
																		  this.buttonOK,
																		  this.textBoxNew,
																		  this.labelNew,
																		  this.textBoxOld,
																		  this.labelOld});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RenameDatasetForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "データセット名の変更";
			this.Load += new System.EventHandler(this.RenameDatasetForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Owner は OpenForm。新しい名前の欄は元の名前から始める。
		/// </summary>
		private void RenameDatasetForm_Load(object sender, System.EventArgs e)
		{
			msgObj = ((OpenForm)Owner).msgObj;

			if( bCopy )
			{
				labelNew.Text = "コピー先のデータセット名";
			}
			textBoxOld.Text = sDatasetName;
			// The new name starts as the old name, all selected, so typing replaces it. Leaving it
			// unchanged is rejected.
			textBoxNew.Text = sDatasetName;
			textBoxNew.SelectAll();
			textBoxNew.Select();
		}

		/// <summary>
		/// 新しい名前のチェック。だめなら理由を表示して false を返す。
		/// </summary>
		private bool mValueCheck()
		{
			// The checks run in order, and only the first failure is reported.
			string s = textBoxNew.Text;
			// 名前が空
			if( s.Length == 0 )
			{
				msgObj.ShowInf(44);
				return false;
			}
			// 名前が変わっていない
			if( s == sDatasetName )
			{
				msgObj.ShowInf(45);
				return false;
			}
			// ファイル名に使えない文字
			if( s.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) != -1
				|| s.IndexOfAny(MyDATASet.DSFile.InvalidPathChars) != -1 )
			{
				msgObj.ShowInf(27);
				return false;
			}
			// 同じ名前のデータセットが既にある
			if( MyDATASet.DSFile.Exists(sDatasetRootPath, s) )
			{
				// A name that is already taken is shown with ShowError, while the other failures
				// use ShowInf.
				msgObj.ShowError(18);
				return false;
			}
			return true;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if( !mValueCheck() )
			{
				// The OK button has no DialogResult of its own, so a failed check leaves the
				// dialog open with the focus back in the text box.
				textBoxNew.Select();
				return;
			}
			((OpenForm)Owner).newFileName = textBoxNew.Text;
			// Setting DialogResult closes the modal dialog, and it does so only after newFileName
			// has been written.
			this.DialogResult = DialogResult.OK;
		}
	}
}
