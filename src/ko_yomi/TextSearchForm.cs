/*
 * Modeless text search window owned by a TextForm, from which Load copies the message, config and
 * link objects and restores the search history and options. A search first builds a Regex, then
 * stores the current options in the config, because the processing dialog reads the target and
 * method from there. It then runs TextSProcForm modally, which writes tab-separated result lines
 * to a UTF-8 temporary file and sets matchCount. After an OK result the file is read back into the
 * list. Choosing a result parses its number and asks the owner's myOwner to show it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MyConfig;

namespace ko_yomi
{
	/// <summary>
	/// テキスト検索フォーム（TextForm の表示モードの「検索」ボタンで開く、モードレス）
	/// 検索の実行は TextSProcForm が行い、結果（番号と件数）を一覧に表示する。
	/// </summary>
	public class TextSearchForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBoxString;
		private System.Windows.Forms.Button buttonSearch;
		private System.Windows.Forms.CheckBox checkBoxRegexp;
		private System.Windows.Forms.GroupBox groupBoxTarget;
		private System.Windows.Forms.RadioButton radioButtonTarget0;
		private System.Windows.Forms.RadioButton radioButtonTarget1;
		private System.Windows.Forms.RadioButton radioButtonTarget2;
		private System.Windows.Forms.GroupBox groupBoxProc;
		private System.Windows.Forms.RadioButton radioButtonProc0;
		private System.Windows.Forms.RadioButton radioButtonProc1;
		private System.Windows.Forms.Label labelCount;
		private System.Windows.Forms.ListView listViewResult;
		private System.Windows.Forms.ColumnHeader columnHeaderNo;
		private System.Windows.Forms.ColumnHeader columnHeaderResult;

		public MyMsg msgObj;						// メッセージオブジェクト
		public ConfigSetting cfgObj;				// 環境設定オブジェクト
		public ListConfig lnkObj;					// リンク情報オブジェクト
		public string textPath;						// テキストファイルのフォルダ
		/// <summary>
		/// Reset to 0 before every search; only the processing dialog fills it, and the label shows
		/// it after an OK result.
		/// </summary>
		public int matchCount;						// マッチしたファイル数（TextSProcForm が設定）

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TextSearchForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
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
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TextSearchForm));
			this.label1 = new System.Windows.Forms.Label();
			this.comboBoxString = new System.Windows.Forms.ComboBox();
			this.buttonSearch = new System.Windows.Forms.Button();
			this.checkBoxRegexp = new System.Windows.Forms.CheckBox();
			this.groupBoxTarget = new System.Windows.Forms.GroupBox();
			this.radioButtonTarget0 = new System.Windows.Forms.RadioButton();
			this.radioButtonTarget1 = new System.Windows.Forms.RadioButton();
			this.radioButtonTarget2 = new System.Windows.Forms.RadioButton();
			this.groupBoxProc = new System.Windows.Forms.GroupBox();
			this.radioButtonProc0 = new System.Windows.Forms.RadioButton();
			this.radioButtonProc1 = new System.Windows.Forms.RadioButton();
			this.labelCount = new System.Windows.Forms.Label();
			this.listViewResult = new System.Windows.Forms.ListView();
			this.columnHeaderNo = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderResult = new System.Windows.Forms.ColumnHeader();
			this.groupBoxTarget.SuspendLayout();
			this.groupBoxProc.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 16);
			this.label1.TabIndex = 7;
			this.label1.Text = "検索文字";
			// 
			// comboBoxString
			// 
			this.comboBoxString.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxString.ImeMode = System.Windows.Forms.ImeMode.On;
			this.comboBoxString.Location = new System.Drawing.Point(58, 9);
			this.comboBoxString.Name = "comboBoxString";
			this.comboBoxString.Size = new System.Drawing.Size(150, 20);
			this.comboBoxString.TabIndex = 0;
			this.comboBoxString.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBoxString_KeyDown);
			// 
			// buttonSearch
			// 
			this.buttonSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSearch.Location = new System.Drawing.Point(214, 8);
			this.buttonSearch.Name = "buttonSearch";
			this.buttonSearch.Size = new System.Drawing.Size(48, 22);
			this.buttonSearch.TabIndex = 1;
			this.buttonSearch.Text = "検索";
			this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
			// 
			// checkBoxRegexp
			// 
			this.checkBoxRegexp.Location = new System.Drawing.Point(58, 34);
			this.checkBoxRegexp.Name = "checkBoxRegexp";
			this.checkBoxRegexp.Size = new System.Drawing.Size(120, 18);
			this.checkBoxRegexp.TabIndex = 2;
			this.checkBoxRegexp.Text = "正規表現";
			// 
			// groupBoxTarget
			// 
			this.groupBoxTarget.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.radioButtonTarget2,
																						 this.radioButtonTarget1,
																						 this.radioButtonTarget0});
			this.groupBoxTarget.Location = new System.Drawing.Point(8, 56);
			this.groupBoxTarget.Name = "groupBoxTarget";
			this.groupBoxTarget.Size = new System.Drawing.Size(254, 40);
			this.groupBoxTarget.TabIndex = 3;
			this.groupBoxTarget.TabStop = false;
			this.groupBoxTarget.Text = "検索対象";
			// 
			// radioButtonTarget0
			// 
			this.radioButtonTarget0.Location = new System.Drawing.Point(10, 16);
			this.radioButtonTarget0.Name = "radioButtonTarget0";
			this.radioButtonTarget0.Size = new System.Drawing.Size(64, 18);
			this.radioButtonTarget0.TabIndex = 0;
			this.radioButtonTarget0.Text = "本文";
			// 
			// radioButtonTarget1
			// 
			this.radioButtonTarget1.Location = new System.Drawing.Point(84, 16);
			this.radioButtonTarget1.Name = "radioButtonTarget1";
			this.radioButtonTarget1.Size = new System.Drawing.Size(72, 18);
			this.radioButtonTarget1.TabIndex = 1;
			this.radioButtonTarget1.Text = "コメント";
			// 
			// radioButtonTarget2
			// 
			this.radioButtonTarget2.Location = new System.Drawing.Point(166, 16);
			this.radioButtonTarget2.Name = "radioButtonTarget2";
			this.radioButtonTarget2.Size = new System.Drawing.Size(80, 18);
			this.radioButtonTarget2.TabIndex = 2;
			this.radioButtonTarget2.Text = "両方";
			// 
			// groupBoxProc
			// 
			this.groupBoxProc.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.radioButtonProc1,
																					   this.radioButtonProc0});
			this.groupBoxProc.Location = new System.Drawing.Point(8, 100);
			this.groupBoxProc.Name = "groupBoxProc";
			this.groupBoxProc.Size = new System.Drawing.Size(254, 40);
			this.groupBoxProc.TabIndex = 4;
			this.groupBoxProc.TabStop = false;
			this.groupBoxProc.Text = "検索方法";
			// 
			// radioButtonProc0
			// 
			this.radioButtonProc0.Location = new System.Drawing.Point(10, 16);
			this.radioButtonProc0.Name = "radioButtonProc0";
			this.radioButtonProc0.Size = new System.Drawing.Size(80, 18);
			this.radioButtonProc0.TabIndex = 0;
			this.radioButtonProc0.Text = "行単位";
			// 
			// radioButtonProc1
			// 
			this.radioButtonProc1.Location = new System.Drawing.Point(100, 16);
			this.radioButtonProc1.Name = "radioButtonProc1";
			this.radioButtonProc1.Size = new System.Drawing.Size(140, 18);
			this.radioButtonProc1.TabIndex = 1;
			this.radioButtonProc1.Text = "改行をまたいで検索";
			// 
			// labelCount
			// 
			this.labelCount.Location = new System.Drawing.Point(8, 146);
			this.labelCount.Name = "labelCount";
			this.labelCount.Size = new System.Drawing.Size(120, 14);
			this.labelCount.TabIndex = 6;
			this.labelCount.Text = "";
			// 
			// listViewResult
			// 
			this.listViewResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.listViewResult.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							 this.columnHeaderNo,
																							 this.columnHeaderResult});
			this.listViewResult.FullRowSelect = true;
			this.listViewResult.GridLines = true;
			this.listViewResult.HideSelection = false;
			this.listViewResult.Location = new System.Drawing.Point(8, 162);
			this.listViewResult.MultiSelect = false;
			this.listViewResult.Name = "listViewResult";
			this.listViewResult.Size = new System.Drawing.Size(254, 160);
			this.listViewResult.TabIndex = 5;
			this.listViewResult.View = System.Windows.Forms.View.Details;
			this.listViewResult.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listViewResult_KeyDown);
			this.listViewResult.DoubleClick += new System.EventHandler(this.listViewResult_DoubleClick);
			// 
			// columnHeaderNo
			// 
			this.columnHeaderNo.Text = "番号";
			this.columnHeaderNo.Width = 38;
			// 
			// columnHeaderResult
			// 
			this.columnHeaderResult.Text = "結果";
			this.columnHeaderResult.Width = 149;
			// 
			// TextSearchForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(270, 330);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.listViewResult,
																		  this.labelCount,
																		  this.groupBoxProc,
																		  this.groupBoxTarget,
																		  this.checkBoxRegexp,
																		  this.buttonSearch,
																		  this.comboBoxString,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(278, 250);
			this.Name = "TextSearchForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "テキスト検索";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.TextSearchForm_Closing);
			this.Load += new System.EventHandler(this.TextSearchForm_Load);
			this.groupBoxTarget.ResumeLayout(false);
			this.groupBoxProc.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 検索パターンを作る（正規表現でなければ文字どおりに検索）。
		/// 空の文字列、正しくない正規表現ではメッセージを出して null を返す。
		/// </summary>
		private Regex mMakeRegex()
		{
			if(comboBoxString.Text.Length == 0)
			{
				msgObj.ShowInf(21);		// 検索条件が指定されていない
				comboBoxString.Select();
				return null;
			}
			string pattern;
			if(checkBoxRegexp.Checked)
				pattern = comboBoxString.Text;
			else
				pattern = Regex.Escape(comboBoxString.Text);
			try
			{
				// 行単位では行を "\n" でつなぐので、^ と $ は各行の先頭と末尾に合わせる
				return new Regex(pattern, RegexOptions.Multiline);
			}
			catch(ArgumentException)
			{
				msgObj.ShowInf(46, "\n\n" + comboBoxString.Text);	// 正規表現が正しくない
				comboBoxString.Select();
				return null;
			}
		}

		/// <summary>
		/// 検索の実行：TextSProcForm に一時ファイルへ結果を書かせ、OK ならその行を一覧に表示する
		/// </summary>
		private void mSearch()
		{
			Regex reg = mMakeRegex();
			if(reg == null)
				return;
			MainForm.mRefreshNameComboBox(comboBoxString);
			// TextSProcForm は検索対象と検索方法を cfgObj から読む
			SaveConfig();

			// The previous results are cleared before the dialog runs, so a cancelled search
			// leaves an empty list and empty count.
			listViewResult.Items.Clear();
			labelCount.Text = String.Empty;
			matchCount = 0;

			// GetTempFileName creates the empty file; the outer finally deletes it on every path,
			// including cancel and exceptions.
			string tmpName = Path.GetTempFileName();
			try
			{
				DialogResult dlgRet;
				// The writer lives only for the dialog: the inner finally closes it before reading
				// back, so buffered output reaches the file before the StreamReader opens it.
				StreamWriter sw = new StreamWriter(tmpName, false, Encoding.UTF8);
				TextSProcForm procForm = new TextSProcForm();
				try
				{
					procForm.textPath = textPath;
					procForm.regSearch = reg;
					procForm.writeSr = sw;
					dlgRet = procForm.ShowDialog(this);
				}
				finally
				{
					procForm.Dispose();
					sw.Close();
				}
				// Any result other than OK returns here; the outer finally still removes the
				// temporary file.
				if(dlgRet != DialogResult.OK)
					return;		// 中止

				StreamReader sr = new StreamReader(tmpName, Encoding.UTF8);
				// BeginUpdate suppresses redraws while many rows are added; the finally guarantees
				// EndUpdate even if reading fails.
				listViewResult.BeginUpdate();
				try
				{
					string line;
					while((line = sr.ReadLine()) != null)
					{
						// 「番号<TAB>結果」の一行が一件
						int iTab = line.IndexOf('\t');
						// Lines without a tab are skipped. The split is at the first tab, so
						// "12\tabc\tdef" gives number "12" and result "abc\tdef".
						if(iTab < 0)
							continue;
						ListViewItem lvi = listViewResult.Items.Add(line.Substring(0, iTab));
						lvi.SubItems.Add(line.Substring(iTab + 1));
					}
				}
				finally
				{
					listViewResult.EndUpdate();
					sr.Close();
				}
				labelCount.Text = String.Format("{0:n0}件", matchCount);
				// Selecting and focusing the first row lets Enter in the list jump to it
				// immediately.
				if(listViewResult.Items.Count > 0)
				{
					listViewResult.Items[0].Selected = true;
					listViewResult.Items[0].Focused = true;
					listViewResult.Focus();
				}
			}
			finally
			{
				File.Delete(tmpName);	// 一時ファイルは削除
			}
		}

		/// <summary>
		/// 選択中の結果の番号をメインフォームに表示する
		/// </summary>
		private void mJump()
		{
			if(listViewResult.SelectedItems.Count <= 0)
				return;
			int iUtaNo;
			try
			{
				// A number column that is not an integer is ignored silently and nothing is shown.
				iUtaNo = Int32.Parse(listViewResult.SelectedItems[0].Text);
			}
			catch
			{
				return;
			}
			((TextForm)Owner).myOwner.JumpShow(iUtaNo);
		}

		/// <summary>
		/// 環境設定情報の更新（履歴、オプション、カラム幅）
		/// </summary>
		public void SaveConfig()
		{
			// The history is replaced only when the combo box has items, so an empty box keeps the
			// previously saved SR_Strings.
			if(comboBoxString.Items.Count > 0)
			{
				cfgObj.SR_Strings = new string[comboBoxString.Items.Count];
				comboBoxString.Items.CopyTo(cfgObj.SR_Strings, 0);
			}
			cfgObj.SR_Regexp = checkBoxRegexp.Checked;
			// SR_Target is 1 for comment, 2 for both and 0 for body; Load maps any other stored
			// value back to body.
			if(radioButtonTarget1.Checked)
				cfgObj.SR_Target = 1;
			else if(radioButtonTarget2.Checked)
				cfgObj.SR_Target = 2;
			else
				cfgObj.SR_Target = 0;
			if(radioButtonProc1.Checked)
				cfgObj.SR_Proc = 1;
			else
				cfgObj.SR_Proc = 0;
			// Column widths are saved here and restored in Load.
			cfgObj.SR_Col1Width = listViewResult.Columns[0].Width;
			cfgObj.SR_Col2Width = listViewResult.Columns[1].Width;
		}

		// ロード
		private void TextSearchForm_Load(object sender, System.EventArgs e)
		{
			TextForm txtForm = (TextForm)Owner;
			msgObj = txtForm.msgObj;
			cfgObj = txtForm.cfgObj;
			lnkObj = txtForm.lnkObj;

			// テキストウィンドウの右上に重ねて表示
			this.Location = new Point(txtForm.Right - this.Width, txtForm.Top);

			// 履歴（空の文字列は履歴にしない）
			if(cfgObj.SR_Strings != null)
			{
				// Null or empty saved entries are dropped, so they never appear as history.
				foreach(string s in cfgObj.SR_Strings)
				{
					if(s != null && s.Length > 0)
						comboBoxString.Items.Add(s);
				}
			}
			// The first history item, which Load added first, is placed in the text box as the
			// default search string.
			if(comboBoxString.Items.Count > 0)
				comboBoxString.Text = comboBoxString.Items[0].ToString();

			checkBoxRegexp.Checked = cfgObj.SR_Regexp;
			if(cfgObj.SR_Target == 1)
				radioButtonTarget1.Checked = true;
			else if(cfgObj.SR_Target == 2)
				radioButtonTarget2.Checked = true;
			else
				radioButtonTarget0.Checked = true;
			if(cfgObj.SR_Proc == 1)
				radioButtonProc1.Checked = true;
			else
				radioButtonProc0.Checked = true;
			listViewResult.Columns[0].Width = cfgObj.SR_Col1Width;
			listViewResult.Columns[1].Width = cfgObj.SR_Col2Width;
			labelCount.Text = String.Empty;
		}

		// クローズ（TextForm から閉じられたときは TextForm 側で保存済み）
		private void TextSearchForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TextForm txtForm = (TextForm)Owner;
			// The flag is still set only when this form is closed on its own. In that case
			// settings are saved here and the flag is cleared. Otherwise TextForm has already
			// saved them, as the comment above says.
			if(txtForm.bDispSearchForm)
			{
				SaveConfig();	// 環境設定情報の更新
				txtForm.bDispSearchForm = false;
			}
		}

		// 検索ボタン
		private void buttonSearch_Click(object sender, System.EventArgs e)
		{
			mSearch();
		}

		// Enterキーで検索
		private void comboBoxString_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Enter)
			{
				mSearch();
				// Marking the key handled stops the combo box from processing Enter itself after
				// the search.
				e.Handled = true;
			}
			else
				e.Handled = false;
		}

		// 結果の上で Enter キー：その番号を表示
		private void listViewResult_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Enter)
			{
				mJump();
				e.Handled = true;
			}
			else
				e.Handled = false;
		}

		// 結果のダブルクリック：その番号を表示
		private void listViewResult_DoubleClick(object sender, System.EventArgs e)
		{
			mJump();
		}
	}
}
