/*
 * Shows one item's name, type and numbers from public fields that the caller sets before
 * ShowDialog. Only the done checkbox can be edited. Both OK and the related-image button store
 * that checkbox into the owner's current element and close with OK. Cancel leaves the element
 * unchanged.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MyConfig;

namespace ko_yomi
{
	/// <summary>
	/// データ情報（読み、種別、付加番号、関連番号と処理済の切り替え）
	/// </summary>
	public class InfoForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.TextBox textBoxType;
		private System.Windows.Forms.TextBox textBoxSeq;
		private System.Windows.Forms.TextBox textBoxUtaNo;
		private System.Windows.Forms.CheckBox checkBoxDone;
		private System.Windows.Forms.Button buttonShowUta;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		/// <summary>
		/// The caller fills these before showing the dialog. They are only displayed and are never
		/// written back.
		/// </summary>
		public string sName;
		public string sType;
		public int iSeq;
		public int iUtaNo;

		private MainForm mainForm;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public InfoForm()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ko_yomi.InfoForm));
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.textBoxType = new System.Windows.Forms.TextBox();
			this.textBoxSeq = new System.Windows.Forms.TextBox();
			this.textBoxUtaNo = new System.Windows.Forms.TextBox();
			this.checkBoxDone = new System.Windows.Forms.CheckBox();
			this.buttonShowUta = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(10, 13);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(60, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "読み";
			// 
			// textBoxName
			// 
			this.textBoxName.BackColor = System.Drawing.SystemColors.Control;
			this.textBoxName.Location = new System.Drawing.Point(72, 10);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.ReadOnly = true;
			this.textBoxName.Size = new System.Drawing.Size(150, 19);
			this.textBoxName.TabIndex = 1;
			this.textBoxName.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(10, 38);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(60, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "種別";
			// 
			// textBoxType
			// 
			this.textBoxType.BackColor = System.Drawing.SystemColors.Control;
			this.textBoxType.Location = new System.Drawing.Point(72, 35);
			this.textBoxType.Name = "textBoxType";
			this.textBoxType.ReadOnly = true;
			this.textBoxType.Size = new System.Drawing.Size(150, 19);
			this.textBoxType.TabIndex = 3;
			this.textBoxType.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(10, 63);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(60, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "付加番号";
			// 
			// textBoxSeq
			// 
			this.textBoxSeq.BackColor = System.Drawing.SystemColors.Control;
			this.textBoxSeq.Location = new System.Drawing.Point(72, 60);
			this.textBoxSeq.Name = "textBoxSeq";
			this.textBoxSeq.ReadOnly = true;
			this.textBoxSeq.Size = new System.Drawing.Size(60, 19);
			this.textBoxSeq.TabIndex = 5;
			this.textBoxSeq.Text = "";
			this.textBoxSeq.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(10, 88);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(60, 16);
			this.label4.TabIndex = 6;
			this.label4.Text = "関連番号";
			// 
			// textBoxUtaNo
			// 
			this.textBoxUtaNo.BackColor = System.Drawing.SystemColors.Control;
			this.textBoxUtaNo.Location = new System.Drawing.Point(72, 85);
			this.textBoxUtaNo.Name = "textBoxUtaNo";
			this.textBoxUtaNo.ReadOnly = true;
			this.textBoxUtaNo.Size = new System.Drawing.Size(60, 19);
			this.textBoxUtaNo.TabIndex = 7;
			this.textBoxUtaNo.Text = "";
			this.textBoxUtaNo.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// buttonShowUta
			// 
			this.buttonShowUta.Location = new System.Drawing.Point(138, 83);
			this.buttonShowUta.Name = "buttonShowUta";
			this.buttonShowUta.Size = new System.Drawing.Size(84, 23);
			this.buttonShowUta.TabIndex = 8;
			this.buttonShowUta.Text = "関連画像表示";
			this.buttonShowUta.Click += new System.EventHandler(this.buttonShowUta_Click);
			// 
			// checkBoxDone
			// 
			this.checkBoxDone.Location = new System.Drawing.Point(72, 112);
			this.checkBoxDone.Name = "checkBoxDone";
			this.checkBoxDone.Size = new System.Drawing.Size(100, 20);
			this.checkBoxDone.TabIndex = 9;
			this.checkBoxDone.Text = "処理済";
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(66, 142);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 10;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(147, 142);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 11;
			this.buttonCancel.Text = "キャンセル";
			// 
			// InfoForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(232, 176);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.buttonCancel,
																		  this.buttonOK,
																		  this.checkBoxDone,
																		  this.buttonShowUta,
																		  this.textBoxUtaNo,
																		  this.label4,
																		  this.textBoxSeq,
																		  this.label3,
																		  this.textBoxType,
																		  this.label2,
																		  this.textBoxName,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InfoForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "データ情報";
			this.Load += new System.EventHandler(this.InfoForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Owner は MainForm。処理済のチェックは Owner の現在の要素から取る。
		/// </summary>
		private void InfoForm_Load(object sender, System.EventArgs e)
		{
			mainForm = (MainForm)Owner;

			textBoxName.Text = sName;
			textBoxType.Text = sType;
			textBoxSeq.Text = iSeq.ToString();
			textBoxUtaNo.Text = iUtaNo.ToString();
			// Reads the element at infoBlock.currentIndex. mSetDone later writes to the same
			// position, so that index must stay valid and unchanged while the dialog is open.
			checkBoxDone.Checked = mainForm.drwObj.infoBlock.elements[mainForm.drwObj.infoBlock.currentIndex].bDone;
			buttonOK.Select();
		}

		/// <summary>
		/// 処理済のチェックを Owner の現在の要素に書いて閉じる
		/// </summary>
		private void mSetDone()
		{
			mainForm.drwObj.infoBlock.elements[mainForm.drwObj.infoBlock.currentIndex].bDone = checkBoxDone.Checked;
			// The OK button has no DialogResult of its own, so it closes the dialog only through
			// this assignment.
			this.DialogResult = DialogResult.OK;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			mSetDone();
		}

		/// <summary>
		/// 関連画像の表示を Owner に頼む（閉じた後で mShowInfo が表示する）
		/// </summary>
		private void buttonShowUta_Click(object sender, System.EventArgs e)
		{
			// The flag is set before the dialog closes, so the owner finds it set once ShowDialog
			// returns. mSetDone still saves the checkbox on this path.
			mainForm.bRequestFromInfo = true;
			mSetDone();
		}
	}
}
