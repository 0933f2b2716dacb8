/*
 * Load fills the dialog from the owner MainForm's ConfigSetting, and the type combo is enabled
 * only while "all data" is checked. OK rejects an empty or missing folder and keeps the dialog
 * open. Otherwise it writes folder, target, type and format back to the settings before closing.
 * Cancel writes nothing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MyConfig;

namespace ko_yomi
{
	/// <summary>
	/// データのエクスポートダイアログ。出力先、対象、形式を選び、OK で設定に書く。
	/// 出力は MainForm.mExportData が行う。
	/// </summary>
	public class ExportForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelFolder;
		private System.Windows.Forms.TextBox textBoxFolder;
		private System.Windows.Forms.Button buttonFolder;
		private System.Windows.Forms.GroupBox groupBoxTarget;
		private System.Windows.Forms.RadioButton radioButtonAll;
		private System.Windows.Forms.ComboBox comboBoxType;
		private System.Windows.Forms.RadioButton radioButtonBrowse;
		private System.Windows.Forms.GroupBox groupBoxFormat;
		private System.Windows.Forms.RadioButton radioButtonPNG;
		private System.Windows.Forms.RadioButton radioButtonBMP;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		/// <summary>
		/// The caller sets this before ShowDialog. A value of 0 disables the displayed-data option
		/// and forces "all data".
		/// </summary>
		public int brwsCount;		// 表示中の件数

		private MyMsg msgObj;
		private ConfigSetting cfgObj;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ExportForm()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ko_yomi.ExportForm));
			this.labelFolder = new System.Windows.Forms.Label();
			this.textBoxFolder = new System.Windows.Forms.TextBox();
			this.buttonFolder = new System.Windows.Forms.Button();
			this.groupBoxTarget = new System.Windows.Forms.GroupBox();
			this.radioButtonAll = new System.Windows.Forms.RadioButton();
			this.comboBoxType = new System.Windows.Forms.ComboBox();
			this.radioButtonBrowse = new System.Windows.Forms.RadioButton();
			this.groupBoxFormat = new System.Windows.Forms.GroupBox();
			this.radioButtonPNG = new System.Windows.Forms.RadioButton();
			this.radioButtonBMP = new System.Windows.Forms.RadioButton();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBoxTarget.SuspendLayout();
			this.groupBoxFormat.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelFolder
			// 
			this.labelFolder.AutoSize = true;
			this.labelFolder.Location = new System.Drawing.Point(10, 10);
			this.labelFolder.Name = "labelFolder";
			this.labelFolder.Size = new System.Drawing.Size(70, 15);
			this.labelFolder.TabIndex = 6;
			this.labelFolder.Text = "出力先フォルダ";
			// 
			// textBoxFolder
			// 
			this.textBoxFolder.Location = new System.Drawing.Point(10, 28);
			this.textBoxFolder.Name = "textBoxFolder";
			this.textBoxFolder.Size = new System.Drawing.Size(246, 19);
			this.textBoxFolder.TabIndex = 0;
			this.textBoxFolder.Text = "";
			// 
			// buttonFolder
			// 
			this.buttonFolder.Location = new System.Drawing.Point(260, 26);
			this.buttonFolder.Name = "buttonFolder";
			this.buttonFolder.Size = new System.Drawing.Size(40, 23);
			this.buttonFolder.TabIndex = 1;
			this.buttonFolder.Text = "参照";
			this.buttonFolder.Click += new System.EventHandler(this.buttonFolder_Click);
			// 
			// groupBoxTarget
			// 
			this.groupBoxTarget.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.radioButtonBrowse,
																						 this.comboBoxType,
																						 this.radioButtonAll});
			this.groupBoxTarget.Location = new System.Drawing.Point(8, 56);
			this.groupBoxTarget.Name = "groupBoxTarget";
			this.groupBoxTarget.Size = new System.Drawing.Size(294, 70);
			this.groupBoxTarget.TabIndex = 2;
			this.groupBoxTarget.TabStop = false;
			this.groupBoxTarget.Text = "対象データ";
			// 
			// radioButtonAll
			// 
			this.radioButtonAll.Location = new System.Drawing.Point(10, 16);
			this.radioButtonAll.Name = "radioButtonAll";
			this.radioButtonAll.Size = new System.Drawing.Size(130, 24);
			this.radioButtonAll.TabIndex = 0;
			this.radioButtonAll.Text = "すべてのデータから";
			this.radioButtonAll.CheckedChanged += new System.EventHandler(this.radioButtonAll_CheckedChanged);
			// 
			// comboBoxType
			// 
			this.comboBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxType.Items.AddRange(new object[] {
															  "すべて",
															  "未処理のみ",
															  "処理済のみ"});
			this.comboBoxType.Location = new System.Drawing.Point(144, 18);
			this.comboBoxType.Name = "comboBoxType";
			this.comboBoxType.Size = new System.Drawing.Size(120, 20);
			this.comboBoxType.TabIndex = 1;
			// 
			// radioButtonBrowse
			// 
			this.radioButtonBrowse.Location = new System.Drawing.Point(10, 42);
			this.radioButtonBrowse.Name = "radioButtonBrowse";
			this.radioButtonBrowse.Size = new System.Drawing.Size(254, 24);
			this.radioButtonBrowse.TabIndex = 2;
			this.radioButtonBrowse.Text = "表示中のデータ";
			// 
			// groupBoxFormat
			// 
			this.groupBoxFormat.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.radioButtonBMP,
																						 this.radioButtonPNG});
			this.groupBoxFormat.Location = new System.Drawing.Point(8, 132);
			this.groupBoxFormat.Name = "groupBoxFormat";
			this.groupBoxFormat.Size = new System.Drawing.Size(294, 44);
			this.groupBoxFormat.TabIndex = 3;
			this.groupBoxFormat.TabStop = false;
			this.groupBoxFormat.Text = "画像の形式";
			// 
			// radioButtonPNG
			// 
			this.radioButtonPNG.Location = new System.Drawing.Point(10, 14);
			this.radioButtonPNG.Name = "radioButtonPNG";
			this.radioButtonPNG.Size = new System.Drawing.Size(80, 24);
			this.radioButtonPNG.TabIndex = 0;
			this.radioButtonPNG.Text = "PNG";
			// 
			// radioButtonBMP
			// 
			this.radioButtonBMP.Location = new System.Drawing.Point(100, 14);
			this.radioButtonBMP.Name = "radioButtonBMP";
			this.radioButtonBMP.Size = new System.Drawing.Size(80, 24);
			this.radioButtonBMP.TabIndex = 1;
			this.radioButtonBMP.Text = "BMP";
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(74, 186);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(158, 186);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 5;
			this.buttonCancel.Text = "キャンセル";
			// 
			// ExportForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(310, 220);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.buttonCancel,
																		  this.buttonOK,
																		  this.groupBoxFormat,
																		  this.groupBoxTarget,
																		  this.buttonFolder,
																		  this.textBoxFolder,
																		  this.labelFolder});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "データのエクスポート";
			this.Load += new System.EventHandler(this.ExportForm_Load);
			this.groupBoxTarget.ResumeLayout(false);
			this.groupBoxFormat.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 設定から画面を作る。表示中のデータが無いときは「表示中のデータ」を選べない。
		/// </summary>
		private void ExportForm_Load(object sender, System.EventArgs e)
		{
			// Owner must be a MainForm or the cast throws. msgObj and cfgObj stay null until Load
			// runs, and buttonOK_Click relies on both.
			msgObj = ((MainForm)Owner).msgObj;
			cfgObj = ((MainForm)Owner).cfgObj;

			textBoxFolder.Text = cfgObj.ExportFolder;

			// The n0 format adds group separators, so 1234 shows as 表示中のデータ（1,234件）.
			radioButtonBrowse.Text = string.Format("表示中のデータ（{0:n0}件）", brwsCount);
			// Export_TypeFlag is used directly as the combo index, so it must be 0–2 for the three
			// items.
			comboBoxType.SelectedIndex = cfgObj.Export_TypeFlag;
			if( brwsCount == 0 )
			{
				radioButtonBrowse.Enabled = false;
				radioButtonAll.Checked = true;
			}
			else if( cfgObj.Export_AllFlag )
			{
				radioButtonAll.Checked = true;
			}
			else
			{
				radioButtonBrowse.Checked = true;
			}
			// CheckedChanged fires only when radioButtonAll actually changes. When the
			// displayed-data option is chosen it never fires, so the combo state is set explicitly
			// here.
			comboBoxType.Enabled = radioButtonAll.Checked;

			if( cfgObj.Export_PNGFlag )
			{
				radioButtonPNG.Checked = true;
			}
			else
			{
				radioButtonBMP.Checked = true;
			}
		}

		/// <summary>
		/// 種別の選択は「すべてのデータから」のときだけ
		/// </summary>
		private void radioButtonAll_CheckedChanged(object sender, System.EventArgs e)
		{
			comboBoxType.Enabled = radioButtonAll.Checked;
		}

		/// <summary>
		/// フォルダ選択ダイアログで出力先を選ぶ
		/// </summary>
		private void buttonFolder_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog f = new FolderBrowserDialog();
			f.SelectedPath = textBoxFolder.Text;
			if( f.ShowDialog(this) == DialogResult.OK )
			{
				textBoxFolder.Text = f.SelectedPath;
			}
			// Reached whether the folder dialog returned OK or not.
			f.Dispose();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// 出力先フォルダは存在していること（mExportData は末尾の文字を見る）
			if( textBoxFolder.Text.Length == 0 || !System.IO.Directory.Exists(textBoxFolder.Text) )
			{
				// No DialogResult is set, so the dialog stays open with focus back on the folder
				// box.
				msgObj.ShowError(1);
				textBoxFolder.Select();
				return;
			}
			cfgObj.ExportFolder = textBoxFolder.Text;
			cfgObj.Export_AllFlag = radioButtonAll.Checked;
			cfgObj.Export_TypeFlag = comboBoxType.SelectedIndex;
			cfgObj.Export_PNGFlag = radioButtonPNG.Checked;
			// The settings are already written at this point, so the caller can read them as soon
			// as ShowDialog returns OK.
			this.DialogResult = DialogResult.OK;
		}
	}
}
