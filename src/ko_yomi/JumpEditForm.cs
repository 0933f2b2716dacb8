/*
 * Load uses bEditMode to choose between prefilling from the owning JumpListForm and starting with
 * blank fields. OK accepts only a number that parses as Int32. The caller sets bEditMode before
 * ShowDialog and reads the owner's fields after an OK result.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MyConfig;

namespace ko_yomi
{
	/// <summary>
	/// ジャンプリストの項目（番号とコメント）を追加・修正するダイアログ
	/// （Owner は JumpListForm。値は Owner の jmpEditNo, jmpEditComment で受け渡す）
	/// </summary>
	public class JumpEditForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxNo;
		private System.Windows.Forms.TextBox textBoxComment;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		public bool		bEditMode;		// true:修正　false:追加
		private MyMsg	msgObj;			// メッセージオブジェクト

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public JumpEditForm()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ko_yomi.JumpEditForm));
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxNo = new System.Windows.Forms.TextBox();
			this.textBoxComment = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(10, 14);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 16);
			this.label1.TabIndex = 4;
			this.label1.Text = "番号";
			// 
			// textBoxNo
			// 
			this.textBoxNo.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.textBoxNo.Location = new System.Drawing.Point(70, 12);
			this.textBoxNo.MaxLength = 10;
			this.textBoxNo.Name = "textBoxNo";
			this.textBoxNo.Size = new System.Drawing.Size(80, 19);
			this.textBoxNo.TabIndex = 0;
			this.textBoxNo.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(10, 42);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 16);
			this.label2.TabIndex = 5;
			this.label2.Text = "コメント";
			// 
			// textBoxComment
			// 
			this.textBoxComment.ImeMode = System.Windows.Forms.ImeMode.On;
			this.textBoxComment.Location = new System.Drawing.Point(70, 40);
			this.textBoxComment.Name = "textBoxComment";
			this.textBoxComment.Size = new System.Drawing.Size(182, 19);
			this.textBoxComment.TabIndex = 1;
			this.textBoxComment.Text = "";
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(96, 74);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(178, 74);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "キャンセル";
			// 
			// JumpEditForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(262, 108);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.buttonCancel,
																		  this.buttonOK,
																		  this.textBoxComment,
																		  this.label2,
																		  this.textBoxNo,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "JumpEditForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ジャンプリスト";
			this.Load += new System.EventHandler(this.JumpEditForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 入力値のチェック（番号は空でない整数であること）
		/// </summary>
		private bool mValueCheck()
		{
			try
			{
				// The parsed value is discarded; this only validates, and OK stores the trimmed
				// text. For example, " 12 " passes and is stored as "12". Empty text, "1.5", or a
				// 10-digit value above Int32 range (MaxLength allows 10) throws and fails.
				Int32.Parse( textBoxNo.Text.Trim() );
			}
			catch
			{
				msgObj.ShowInf(22);		// 数値の指定が不正
				textBoxNo.Select();
				textBoxNo.SelectAll();
				return false;
			}
			return true;
		}

		/// <summary>
		/// ロード：修正なら Owner の現在値を、追加なら空欄を表示する
		/// </summary>
		private void JumpEditForm_Load(
			object sender,
			System.EventArgs e)
			  // イベント(JumpEditForm.Load)の実行
		{
			JumpListForm jmpForm = (JumpListForm) Owner;
			// Owner must be a JumpListForm. mValueCheck uses msgObj, so it depends on Load having
			// run.
			msgObj = jmpForm.msgObj;

			if( bEditMode )
			{
				this.Text = "ジャンプリスト - 修正";
				textBoxNo.Text = jmpForm.jmpEditNo;
				textBoxComment.Text = jmpForm.jmpEditComment;
			}
			else
			{
				this.Text = "ジャンプリスト - 追加";
				textBoxNo.Text = String.Empty;
				textBoxComment.Text = String.Empty;
			}
			// Selecting the whole number lets the user type over it at once.
			textBoxNo.Select();
			textBoxNo.SelectAll();
		}

		/// <summary>
		/// OK：番号が正しければ Owner へ書き戻して閉じる（不正ならダイアログはそのまま）
		/// </summary>
		private void buttonOK_Click(
			object sender,
			System.EventArgs e)
			  // イベント(buttonOK.Click)の実行
		{
			if( !mValueCheck() )
			{
				return;
			}
			JumpListForm jmpForm = (JumpListForm) Owner;
			jmpForm.jmpEditNo = textBoxNo.Text.Trim();
			// The comment is stored as typed, with no trimming or check, so an empty comment is
			// accepted.
			jmpForm.jmpEditComment = textBoxComment.Text;
			this.DialogResult = DialogResult.OK;
		}
	}
}
