/*
 * Shows how many elements the owner's open dataset has, and how many are unprocessed and
 * processed. The counts are taken once in Load. The OK button is both the accept and the cancel
 * button, so Enter and Escape both close the dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MyConfig;
using MyDATASet;

namespace ko_yomi
{
	/// <summary>
	/// 処理済件数の表示（開いているデータセット全体の件数、未処理と処理済の件数）
	/// </summary>
	public class MarkStatusForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBoxCount;
		private System.Windows.Forms.TextBox textBoxNoMark;
		private System.Windows.Forms.TextBox textBoxMark;
		private System.Windows.Forms.Button buttonOK;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public MarkStatusForm()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ko_yomi.MarkStatusForm));
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxCount = new System.Windows.Forms.TextBox();
			this.textBoxNoMark = new System.Windows.Forms.TextBox();
			this.textBoxMark = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(10, 13);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(60, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "全件数";
			// 
			// textBoxCount
			// 
			this.textBoxCount.BackColor = System.Drawing.SystemColors.Control;
			this.textBoxCount.Location = new System.Drawing.Point(72, 10);
			this.textBoxCount.Name = "textBoxCount";
			this.textBoxCount.ReadOnly = true;
			this.textBoxCount.Size = new System.Drawing.Size(90, 19);
			this.textBoxCount.TabIndex = 1;
			this.textBoxCount.Text = "";
			this.textBoxCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(10, 38);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(60, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "未処理";
			// 
			// textBoxNoMark
			// 
			this.textBoxNoMark.BackColor = System.Drawing.SystemColors.Control;
			this.textBoxNoMark.Location = new System.Drawing.Point(72, 35);
			this.textBoxNoMark.Name = "textBoxNoMark";
			this.textBoxNoMark.ReadOnly = true;
			this.textBoxNoMark.Size = new System.Drawing.Size(90, 19);
			this.textBoxNoMark.TabIndex = 3;
			this.textBoxNoMark.Text = "";
			this.textBoxNoMark.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(10, 63);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(60, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "処理済";
			// 
			// textBoxMark
			// 
			this.textBoxMark.BackColor = System.Drawing.SystemColors.Control;
			this.textBoxMark.Location = new System.Drawing.Point(72, 60);
			this.textBoxMark.Name = "textBoxMark";
			this.textBoxMark.ReadOnly = true;
			this.textBoxMark.Size = new System.Drawing.Size(90, 19);
			this.textBoxMark.TabIndex = 5;
			this.textBoxMark.Text = "";
			this.textBoxMark.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(50, 92);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 6;
			this.buttonOK.Text = "OK";
			// 
			// MarkStatusForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonOK;
			this.ClientSize = new System.Drawing.Size(174, 126);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.buttonOK,
																		  this.textBoxMark,
																		  this.label3,
																		  this.textBoxNoMark,
																		  this.label2,
																		  this.textBoxCount,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MarkStatusForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "処理済件数";
			this.Load += new System.EventHandler(this.MarkStatusForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Owner は MainForm。開いているデータセットの全要素を Mark で数える（0 が未処理）。
		/// </summary>
		private void MarkStatusForm_Load(object sender, System.EventArgs e)
		{
			// The Owner must be a MainForm, or this cast throws. Show the dialog with its owner
			// set.
			DSControl cb = ((MainForm)Owner).DataControlBlock;
			int iNoMark = 0;
			foreach(DSElement el in cb.Elements)
			{
				// Only Mark 0 counts as unprocessed, and any other value counts as processed.
				if(el.Mark == 0)
					iNoMark++;
			}
			textBoxCount.Text = String.Format("{0:n0}件", cb.Elements.Count);
			textBoxNoMark.Text = String.Format("{0:n0}件", iNoMark);
			// Processed is found by subtraction: with 120 elements and 30 at Mark 0, this gives
			// 90.
			textBoxMark.Text = String.Format("{0:n0}件", cb.Elements.Count - iNoMark);
			buttonOK.Select();
		}
	}
}
