/*
 * Works on its own ListConfig taken from the owner MainForm, and the alternate-image dialog opened
 * from here edits that same object. Nothing reaches MainForm until OK passes mValueCheck. OK then
 * assigns this object itself to MainForm.lnkObj instead of copying fields into it, so both forms
 * refer to one instance afterwards.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MyConfig;

namespace ko_yomi
{
	/// <summary>
	/// 関連画像／テキストとのリンク情報の設定ダイアログ。
	/// 所有者 MainForm のリンク情報の複写を編集し、OK のときだけ所有者へ戻して .lst に保存する。
	/// </summary>
	public class LinkInfoForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBoxImage;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBoxImageSubFolder;
		private System.Windows.Forms.TextBox textBoxImagePrefix;
		private System.Windows.Forms.TextBox textBoxImageExt;
		private System.Windows.Forms.GroupBox groupBoxText;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox textBoxTextSubFolder;
		private System.Windows.Forms.TextBox textBoxTextPrefix;
		private System.Windows.Forms.TextBox textBoxTextExt;
		private System.Windows.Forms.GroupBox groupBoxUtaNo;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox textBoxUtaNoMin;
		private System.Windows.Forms.TextBox textBoxUtaNoMax;
		private System.Windows.Forms.TextBox textBoxUtaNoCol;
		private System.Windows.Forms.Button buttonAltImage;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ConfigSetting cfgObj;
		public MyMsg msgObj;
		// 所有者のリンク情報の複写（AltImageForm もこれを読み書きする）
		public ListConfig lnkObj;

		public LinkInfoForm()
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
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LinkInfoForm));
			this.groupBoxImage = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxImageSubFolder = new System.Windows.Forms.TextBox();
			this.textBoxImagePrefix = new System.Windows.Forms.TextBox();
			this.textBoxImageExt = new System.Windows.Forms.TextBox();
			this.groupBoxText = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.textBoxTextSubFolder = new System.Windows.Forms.TextBox();
			this.textBoxTextPrefix = new System.Windows.Forms.TextBox();
			this.textBoxTextExt = new System.Windows.Forms.TextBox();
			this.groupBoxUtaNo = new System.Windows.Forms.GroupBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.textBoxUtaNoMin = new System.Windows.Forms.TextBox();
			this.textBoxUtaNoMax = new System.Windows.Forms.TextBox();
			this.textBoxUtaNoCol = new System.Windows.Forms.TextBox();
			this.buttonAltImage = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBoxImage.SuspendLayout();
			this.groupBoxText.SuspendLayout();
			this.groupBoxUtaNo.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxImage
			// 
			this.groupBoxImage.Controls.Add(this.label1);
			this.groupBoxImage.Controls.Add(this.textBoxImageSubFolder);
			this.groupBoxImage.Controls.Add(this.label2);
			this.groupBoxImage.Controls.Add(this.textBoxImagePrefix);
			this.groupBoxImage.Controls.Add(this.label3);
			this.groupBoxImage.Controls.Add(this.label4);
			this.groupBoxImage.Controls.Add(this.textBoxImageExt);
			this.groupBoxImage.Location = new System.Drawing.Point(8, 8);
			this.groupBoxImage.Name = "groupBoxImage";
			this.groupBoxImage.Size = new System.Drawing.Size(326, 72);
			this.groupBoxImage.TabIndex = 0;
			this.groupBoxImage.TabStop = false;
			this.groupBoxImage.Text = "関連画像";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(9, 22);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(84, 16);
			this.label1.TabIndex = 7;
			this.label1.Text = "フォルダ";
			// 
			// textBoxImageSubFolder
			// 
			this.textBoxImageSubFolder.Location = new System.Drawing.Point(97, 18);
			this.textBoxImageSubFolder.Name = "textBoxImageSubFolder";
			this.textBoxImageSubFolder.Size = new System.Drawing.Size(216, 19);
			this.textBoxImageSubFolder.TabIndex = 0;
			this.textBoxImageSubFolder.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(9, 49);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(84, 16);
			this.label2.TabIndex = 8;
			this.label2.Text = "ファイルの Prefix";
			// 
			// textBoxImagePrefix
			// 
			this.textBoxImagePrefix.Location = new System.Drawing.Point(97, 45);
			this.textBoxImagePrefix.Name = "textBoxImagePrefix";
			this.textBoxImagePrefix.Size = new System.Drawing.Size(60, 19);
			this.textBoxImagePrefix.TabIndex = 1;
			this.textBoxImagePrefix.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(177, 49);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(43, 16);
			this.label3.TabIndex = 9;
			this.label3.Text = "拡張子";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(221, 49);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(12, 16);
			this.label4.TabIndex = 10;
			this.label4.Text = "．";
			// 
			// textBoxImageExt
			// 
			this.textBoxImageExt.Location = new System.Drawing.Point(233, 45);
			this.textBoxImageExt.Name = "textBoxImageExt";
			this.textBoxImageExt.Size = new System.Drawing.Size(40, 19);
			this.textBoxImageExt.TabIndex = 2;
			this.textBoxImageExt.Text = "";
			// 
			// groupBoxText
			// 
			this.groupBoxText.Controls.Add(this.label5);
			this.groupBoxText.Controls.Add(this.textBoxTextSubFolder);
			this.groupBoxText.Controls.Add(this.label6);
			this.groupBoxText.Controls.Add(this.textBoxTextPrefix);
			this.groupBoxText.Controls.Add(this.label7);
			this.groupBoxText.Controls.Add(this.label8);
			this.groupBoxText.Controls.Add(this.textBoxTextExt);
			this.groupBoxText.Location = new System.Drawing.Point(8, 88);
			this.groupBoxText.Name = "groupBoxText";
			this.groupBoxText.Size = new System.Drawing.Size(326, 72);
			this.groupBoxText.TabIndex = 1;
			this.groupBoxText.TabStop = false;
			this.groupBoxText.Text = "関連テキスト";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(9, 22);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(84, 16);
			this.label5.TabIndex = 7;
			this.label5.Text = "フォルダ";
			// 
			// textBoxTextSubFolder
			// 
			this.textBoxTextSubFolder.Location = new System.Drawing.Point(97, 18);
			this.textBoxTextSubFolder.Name = "textBoxTextSubFolder";
			this.textBoxTextSubFolder.Size = new System.Drawing.Size(216, 19);
			this.textBoxTextSubFolder.TabIndex = 0;
			this.textBoxTextSubFolder.Text = "";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(9, 49);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(84, 16);
			this.label6.TabIndex = 8;
			this.label6.Text = "ファイルの Prefix";
			// 
			// textBoxTextPrefix
			// 
			this.textBoxTextPrefix.Location = new System.Drawing.Point(97, 45);
			this.textBoxTextPrefix.Name = "textBoxTextPrefix";
			this.textBoxTextPrefix.Size = new System.Drawing.Size(60, 19);
			this.textBoxTextPrefix.TabIndex = 1;
			this.textBoxTextPrefix.Text = "";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(177, 49);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(43, 16);
			this.label7.TabIndex = 9;
			this.label7.Text = "拡張子";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(221, 49);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(12, 16);
			this.label8.TabIndex = 10;
			this.label8.Text = "．";
			// 
			// textBoxTextExt
			// 
			this.textBoxTextExt.Location = new System.Drawing.Point(233, 45);
			this.textBoxTextExt.Name = "textBoxTextExt";
			this.textBoxTextExt.Size = new System.Drawing.Size(40, 19);
			this.textBoxTextExt.TabIndex = 2;
			this.textBoxTextExt.Text = "";
			// 
			// groupBoxUtaNo
			// 
			this.groupBoxUtaNo.Controls.Add(this.label9);
			this.groupBoxUtaNo.Controls.Add(this.textBoxUtaNoMin);
			this.groupBoxUtaNo.Controls.Add(this.label10);
			this.groupBoxUtaNo.Controls.Add(this.textBoxUtaNoMax);
			this.groupBoxUtaNo.Controls.Add(this.label11);
			this.groupBoxUtaNo.Controls.Add(this.textBoxUtaNoCol);
			this.groupBoxUtaNo.Location = new System.Drawing.Point(8, 168);
			this.groupBoxUtaNo.Name = "groupBoxUtaNo";
			this.groupBoxUtaNo.Size = new System.Drawing.Size(326, 48);
			this.groupBoxUtaNo.TabIndex = 2;
			this.groupBoxUtaNo.TabStop = false;
			this.groupBoxUtaNo.Text = "関連番号";
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(9, 22);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(84, 16);
			this.label9.TabIndex = 7;
			this.label9.Text = "範囲";
			// 
			// textBoxUtaNoMin
			// 
			this.textBoxUtaNoMin.Location = new System.Drawing.Point(97, 18);
			this.textBoxUtaNoMin.MaxLength = 5;
			this.textBoxUtaNoMin.Name = "textBoxUtaNoMin";
			this.textBoxUtaNoMin.Size = new System.Drawing.Size(50, 19);
			this.textBoxUtaNoMin.TabIndex = 0;
			this.textBoxUtaNoMin.Text = "";
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(151, 22);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(14, 16);
			this.label10.TabIndex = 8;
			this.label10.Text = "～";
			// 
			// textBoxUtaNoMax
			// 
			this.textBoxUtaNoMax.Location = new System.Drawing.Point(167, 18);
			this.textBoxUtaNoMax.MaxLength = 5;
			this.textBoxUtaNoMax.Name = "textBoxUtaNoMax";
			this.textBoxUtaNoMax.Size = new System.Drawing.Size(50, 19);
			this.textBoxUtaNoMax.TabIndex = 1;
			this.textBoxUtaNoMax.Text = "";
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(233, 22);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(30, 16);
			this.label11.TabIndex = 9;
			this.label11.Text = "桁数";
			// 
			// textBoxUtaNoCol
			// 
			this.textBoxUtaNoCol.Location = new System.Drawing.Point(265, 18);
			this.textBoxUtaNoCol.MaxLength = 1;
			this.textBoxUtaNoCol.Name = "textBoxUtaNoCol";
			this.textBoxUtaNoCol.Size = new System.Drawing.Size(30, 19);
			this.textBoxUtaNoCol.TabIndex = 2;
			this.textBoxUtaNoCol.Text = "";
			// 
			// buttonAltImage
			// 
			this.buttonAltImage.Location = new System.Drawing.Point(8, 226);
			this.buttonAltImage.Name = "buttonAltImage";
			this.buttonAltImage.Size = new System.Drawing.Size(110, 23);
			this.buttonAltImage.TabIndex = 3;
			this.buttonAltImage.Text = "別画像の設定...";
			this.buttonAltImage.Click += new System.EventHandler(this.buttonAltImage_Click);
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(172, 226);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.TabIndex = 4;
			this.buttonOk.Text = "OK";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(258, 226);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 5;
			this.buttonCancel.Text = "キャンセル";
			// 
			// LinkInfoForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(342, 260);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonAltImage);
			this.Controls.Add(this.groupBoxUtaNo);
			this.Controls.Add(this.groupBoxText);
			this.Controls.Add(this.groupBoxImage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LinkInfoForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "関連画像／テキストとのリンク情報";
			this.Load += new System.EventHandler(this.LinkInfoForm_Load);
			this.groupBoxImage.ResumeLayout(false);
			this.groupBoxText.ResumeLayout(false);
			this.groupBoxUtaNo.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 所有者 MainForm から設定を受け取り、リンク情報は複写して表示する。
		/// 複写なので、キャンセル（別画像の設定の後も）では所有者の設定は変わらない。
		/// </summary>
		private void LinkInfoForm_Load(object sender, System.EventArgs e)
		{
			msgObj = ((MainForm)Owner).msgObj;
			cfgObj = ((MainForm)Owner).cfgObj;
			lnkObj = new ListConfig(((MainForm)Owner).lnkObj);

			// 各設定を表示
			textBoxImageSubFolder.Text = lnkObj.ImageSubFolder;
			textBoxImagePrefix.Text = lnkObj.ImagePrefix;
			textBoxImageExt.Text = lnkObj.ImageExt;
			textBoxTextSubFolder.Text = lnkObj.TextSubFolder;
			textBoxTextPrefix.Text = lnkObj.TextPrefix;
			textBoxTextExt.Text = lnkObj.TextExt;
			// Numbers are shown with ToString and parsed back on OK. Unchanged values therefore
			// pass validation only if they are non-negative and Min does not exceed Max.
			textBoxUtaNoMin.Text = lnkObj.UtaNoMin.ToString();
			textBoxUtaNoMax.Text = lnkObj.UtaNoMax.ToString();
			textBoxUtaNoCol.Text = lnkObj.UtaNoCol.ToString();
		}

		// 別画像の設定（このフォームを所有者として開き、lnkObj に書き戻させる）
		private void buttonAltImage_Click(object sender, System.EventArgs e)
		{
			AltImageForm altImage = new AltImageForm();
			// The returned DialogResult is ignored, and the text boxes here are not reloaded
			// afterwards.
			altImage.ShowDialog(this);
			altImage.Dispose();
		}

		/// <summary>
		/// 入力チェック。誤りがあればメッセージを出し、その欄にフォーカスを移して false を返す。
		/// </summary>
		private bool mValueCheck()
		{
			// フォルダはデータフォルダからの相対パスとして解決できること
			string folder = cfgObj.DataFolders[0];
			// DataFolders[0] must be non-empty because its last character is read. A missing
			// backslash is appended, so C:\data becomes C:\data\ before GetFullPath sees it.
			if (folder[folder.Length-1] != '\\')
			{
				folder += '\\';
			}
			TextBox[] folders = { textBoxImageSubFolder, textBoxTextSubFolder };
			foreach (TextBox tb in folders)
			{
				// An empty result counts as failure. The image folder is checked before the text
				// folder, and the first failure stops the check.
				if (cfgObj.GetFullPath(folder, tb.Text).Length == 0)
				{
					msgObj.ShowError(1);
					tb.Focus();
					return false;
				}
			}

			// 関連番号の範囲と桁数は 0 以上の整数
			TextBox[] numbers = { textBoxUtaNoMin, textBoxUtaNoMax, textBoxUtaNoCol };
			foreach (TextBox tb in numbers)
			{
				int n;
				// TryParse rejects empty text, non-numeric text and values outside int, and n < 0
				// rejects negatives. With MaxLength, typed values are limited to 0–99999 for the
				// range and 0–9 for the digit count.
				if (!int.TryParse(tb.Text, out n) || n < 0)
				{
					msgObj.ShowInf(22);
					tb.Focus();
					return false;
				}
			}

			// 範囲の下限は上限を超えないこと
			if (int.Parse(textBoxUtaNoMin.Text) > int.Parse(textBoxUtaNoMax.Text))
			{
				// Both boxes already passed TryParse, so the Parse calls above cannot throw. Min
				// 10 with Max 5 fails, while equal bounds such as 7 and 7 pass.
				msgObj.ShowInf(22);
				textBoxUtaNoMin.Focus();
				return false;
			}
			return true;
		}

		/// <summary>
		/// 入力が正しければ複写に戻し、所有者のリンク情報と置き換えて .lst に保存する。
		/// </summary>
		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			if (!mValueCheck())
			{
				return;
			}

			lnkObj.ImageSubFolder = textBoxImageSubFolder.Text;
			lnkObj.ImagePrefix = textBoxImagePrefix.Text;
			lnkObj.ImageExt = textBoxImageExt.Text;
			lnkObj.TextSubFolder = textBoxTextSubFolder.Text;
			lnkObj.TextPrefix = textBoxTextPrefix.Text;
			lnkObj.TextExt = textBoxTextExt.Text;
			// Cannot throw, because mValueCheck has already parsed all three boxes.
			lnkObj.UtaNoMin = int.Parse(textBoxUtaNoMin.Text);
			lnkObj.UtaNoMax = int.Parse(textBoxUtaNoMax.Text);
			lnkObj.UtaNoCol = int.Parse(textBoxUtaNoCol.Text);

			((MainForm)Owner).lnkObj = lnkObj;
			lnkObj.Save();
			DialogResult = DialogResult.OK;
		}
	}
}
