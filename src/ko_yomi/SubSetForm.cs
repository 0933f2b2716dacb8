/*
 * Dialog that collects the settings for building a subset: which data to use, the new dataset name
 * and two options. The caller must make a MainForm the Owner and set brwsCount before showing it,
 * because Load reads the message and config objects and the default name from that owner. On OK,
 * mValueCheck must pass before anything is written back. Only then are the name stored in the
 * owner and the choices stored in the config, and DialogResult set to OK. Cancel writes nothing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MyConfig;

namespace ko_yomi
{
	/// <summary>
	/// サブセットの作成ダイアログ。対象と名前とオプションを選び、OK で設定と
	/// Owner（MainForm）の ExtractName に書く。作成は MainForm.mCreateSubSet が行う。
	/// </summary>
	public class SubSetForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBoxTarget;
		private System.Windows.Forms.RadioButton radioButtonAll;
		private System.Windows.Forms.RadioButton radioButtonBrowse;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.CheckBox checkBoxReLoad;
		private System.Windows.Forms.CheckBox checkBoxLinkReCalc;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		/// <summary>
		/// Number of entries now displayed, set by the caller before ShowDialog; it appears in the
		/// radio button text, and zero disables the "displayed data" choice.
		/// </summary>
		public int brwsCount;		// 表示中の件数

		private MyMsg msgObj;
		private ConfigSetting cfgObj;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SubSetForm()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ko_yomi.SubSetForm));
			this.groupBoxTarget = new System.Windows.Forms.GroupBox();
			this.radioButtonAll = new System.Windows.Forms.RadioButton();
			this.radioButtonBrowse = new System.Windows.Forms.RadioButton();
			this.labelName = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.checkBoxReLoad = new System.Windows.Forms.CheckBox();
			this.checkBoxLinkReCalc = new System.Windows.Forms.CheckBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBoxTarget.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxTarget
			// 
			this.groupBoxTarget.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.radioButtonBrowse,
																						 this.radioButtonAll});
			this.groupBoxTarget.Location = new System.Drawing.Point(8, 4);
			this.groupBoxTarget.Name = "groupBoxTarget";
			this.groupBoxTarget.Size = new System.Drawing.Size(276, 68);
			this.groupBoxTarget.TabIndex = 0;
			this.groupBoxTarget.TabStop = false;
			this.groupBoxTarget.Text = "対象データ";
			// 
			// radioButtonAll
			// 
			this.radioButtonAll.Location = new System.Drawing.Point(10, 16);
			this.radioButtonAll.Name = "radioButtonAll";
			this.radioButtonAll.Size = new System.Drawing.Size(256, 24);
			this.radioButtonAll.TabIndex = 0;
			this.radioButtonAll.Text = "すべての未処理データ";
			// 
			// radioButtonBrowse
			// 
			this.radioButtonBrowse.Location = new System.Drawing.Point(10, 40);
			this.radioButtonBrowse.Name = "radioButtonBrowse";
			this.radioButtonBrowse.Size = new System.Drawing.Size(256, 24);
			this.radioButtonBrowse.TabIndex = 1;
			this.radioButtonBrowse.Text = "表示中のデータ";
			// 
			// labelName
			// 
			this.labelName.AutoSize = true;
			this.labelName.Location = new System.Drawing.Point(10, 82);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(130, 15);
			this.labelName.TabIndex = 1;
			this.labelName.Text = "作成するデータセット名";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(10, 100);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(272, 19);
			this.textBoxName.TabIndex = 2;
			this.textBoxName.Text = "";
			// 
			// checkBoxReLoad
			// 
			this.checkBoxReLoad.Location = new System.Drawing.Point(10, 128);
			this.checkBoxReLoad.Name = "checkBoxReLoad";
			this.checkBoxReLoad.Size = new System.Drawing.Size(272, 24);
			this.checkBoxReLoad.TabIndex = 3;
			this.checkBoxReLoad.Text = "作成後にそのデータセットを開く";
			// 
			// checkBoxLinkReCalc
			// 
			this.checkBoxLinkReCalc.Location = new System.Drawing.Point(10, 152);
			this.checkBoxLinkReCalc.Name = "checkBoxLinkReCalc";
			this.checkBoxLinkReCalc.Size = new System.Drawing.Size(272, 24);
			this.checkBoxLinkReCalc.TabIndex = 4;
			this.checkBoxLinkReCalc.Text = "関連番号の範囲を含まれる番号に合わせる";
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(66, 186);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 5;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(150, 186);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 6;
			this.buttonCancel.Text = "キャンセル";
			// 
			// SubSetForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(292, 220);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.buttonCancel,
																		  this.buttonOK,
																		  this.checkBoxLinkReCalc,
																		  this.checkBoxReLoad,
																		  this.textBoxName,
																		  this.labelName,
																		  this.groupBoxTarget});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SubSetForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "サブセットの作成";
			this.Load += new System.EventHandler(this.SubSetForm_Load);
			this.groupBoxTarget.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 設定から画面を作る。表示中のデータが無いときは「表示中のデータ」を選べない。
		/// </summary>
		private void SubSetForm_Load(object sender, System.EventArgs e)
		{
			// Owner is cast to MainForm without a check, so the dialog must be shown with a
			// MainForm owner or this line throws.
			msgObj = ((MainForm)Owner).msgObj;
			cfgObj = ((MainForm)Owner).cfgObj;

			// The n0 format adds group separators, so a count of 1234 shows as 1,234 under a
			// culture that uses commas.
			radioButtonBrowse.Text = string.Format("表示中のデータ（{0:n0}件）", brwsCount);
			// With nothing displayed the saved Subset_AllFlag is ignored and "all unprocessed
			// data" is forced, since the other choice is disabled.
			if( brwsCount == 0 )
			{
				radioButtonBrowse.Enabled = false;
				radioButtonAll.Checked = true;
			}
			else if( cfgObj.Subset_AllFlag )
			{
				radioButtonAll.Checked = true;
			}
			else
			{
				radioButtonBrowse.Checked = true;
			}

			textBoxName.Text = ((MainForm)Owner).ExtractName;
			checkBoxReLoad.Checked = cfgObj.Subset_ReLoad;
			checkBoxLinkReCalc.Checked = cfgObj.Subset_LinkReCalc;
			// Focus starts in the name box so the user can type or confirm the name at once.
			textBoxName.Select();
		}

		/// <summary>
		/// 名前のチェック。既にあるデータセット名なら置き換えてよいか確認する。
		/// </summary>
		private bool mValueCheck()
		{
			string s = textBoxName.Text;
			// 名前が空
			if( s.Length == 0 )
			{
				msgObj.ShowInf(44);
				return false;
			}
			// ファイル名に使えない文字
			if( s.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) != -1
				|| s.IndexOfAny(MyDATASet.DSFile.InvalidPathChars) != -1 )
			{
				msgObj.ShowInf(27);
				return false;
			}
			// 同じ名前のデータセットがあれば置き換えるか確認
			string path = cfgObj.DataFolders[0];
			// A trailing backslash is appended only when missing, so DSFile.Exists always receives
			// the first data folder in the form "folder\".
			if( path[path.Length - 1] != '\\' )
			{
				path += "\\";
			}
			if( MyDATASet.DSFile.Exists(path, s) )
			{
				// Only an explicit Yes lets an existing dataset of the same name be replaced; any
				// other answer fails the check and keeps the dialog open.
				if( msgObj.ShowCfm(17, "\n\n［データセット名］ " + s) != DialogResult.Yes )
				{
					return false;
				}
			}
			return true;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// On a failed check DialogResult stays unset, so the modal dialog remains open and
			// focus returns to the name for correction.
			if( !mValueCheck() )
			{
				textBoxName.Select();
				return;
			}
			((MainForm)Owner).ExtractName = textBoxName.Text;
			cfgObj.Subset_AllFlag = radioButtonAll.Checked;
			cfgObj.Subset_ReLoad = checkBoxReLoad.Checked;
			cfgObj.Subset_LinkReCalc = checkBoxLinkReCalc.Checked;
			// The OK button has no DialogResult of its own, so this assignment is the only way the
			// dialog closes with OK.
			this.DialogResult = DialogResult.OK;
		}
	}
}
