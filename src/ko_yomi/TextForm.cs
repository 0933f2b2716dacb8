/*
 * Shows one text file in two read-only or editable boxes: lines beginning with "//" go to the note
 * box with the prefix removed, and all other lines go to the main box. Each time the form becomes
 * visible, mLoad rebuilds both boxes from disk. Hiding the form, closing it, or switching to view
 * mode calls SaveCheck, which offers to write pending edits through mSave. The TextChanged
 * handlers set the shared bDirty flag, and bOnLoad stops them from doing so while mLoad fills the
 * boxes. Resize, Move and the splitter keep the last normal window bounds and note height in
 * fields, which SaveConfig copies into the config object along with mode and font size.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text;

namespace ko_yomi
{
    /// <summary>
    /// TextForm の概要の説明です。
    /// </summary>
    public class TextForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.TextBox textBoxComment;
        private System.Windows.Forms.TextBox textBoxMain;
        private System.Windows.Forms.Panel panelComment;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.ComboBox comboBoxMode;
        private System.Windows.Forms.Panel panelNavi;

        /// <summary>
        /// Must be assigned before Load, because TextForm_Load takes the message and config objects
        /// from it and TextForm_Closing reads and clears its bDispTextForm flag.
        /// </summary>
        public MainForm myOwner;// 親フォーム（メインフォーム）
        public MyMsg msgObj;	// メッセージオブジェクト
        public MyConfig.ConfigSetting cfgObj;	// 環境設定オブジェクト
        public MyConfig.ListConfig lnkObj;	// リストから直接起動設定オブジェクト

        /// <summary>
        /// Path that mLoad reads each time the form is shown and that mSave overwrites, or deletes
        /// when both boxes are empty.
        /// </summary>
        public string sTextFileName;
        /// <summary>
        /// Used only to build the window title when the form becomes visible.
        /// </summary>
        public int iCurrentUtaNo;
        /// <summary>
        /// Passed on to each search form that buttonSave_Click opens.
        /// </summary>
        public string textPath;
        /// <summary>
        /// Set by either box's TextChanged; cleared by mLoad, by a successful mSave, and always by
        /// SaveCheck.
        /// </summary>
        public bool bDirty;
        /// <summary>
        /// True only while mLoad clears and fills the boxes, so the TextChanged events raised by
        /// that filling do not count as edits.
        /// </summary>
        private bool bOnLoad;
        /// <summary>
        /// True while a search form opened here is showing; it blocks a second one and tells
        /// TextForm_Closing to save its settings and close it.
        /// </summary>
        public bool bDispSearchForm;
        private TextSearchForm srchForm;
        /// <summary>
        /// Updated only while the window is in the Normal state, so a maximized or minimized window
        /// still saves its last normal bounds.
        /// </summary>
        private Point saveWindowLocation;
        private Size saveWindowSize;
        private System.Windows.Forms.CheckBox checkBoxLargeFont;
        /// <summary>
        /// Follows panelComment's height, including drags of splitter1, for SaveConfig.
        /// </summary>
        private int saveCommentHeight;

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

        public TextForm()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TextForm));
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelComment = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.textBoxComment = new System.Windows.Forms.TextBox();
            this.textBoxMain = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelNavi = new System.Windows.Forms.Panel();
            this.comboBoxMode = new System.Windows.Forms.ComboBox();
            this.buttonSave = new System.Windows.Forms.Button();
            this.checkBoxLargeFont = new System.Windows.Forms.CheckBox();
            this.panelComment.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelNavi.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 50);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(242, 3);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // panelComment
            // 
            this.panelComment.Controls.Add(this.panel6);
            this.panelComment.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelComment.Location = new System.Drawing.Point(0, 53);
            this.panelComment.Name = "panelComment";
            this.panelComment.Size = new System.Drawing.Size(242, 20);
            this.panelComment.TabIndex = 2;
            this.panelComment.Resize += new System.EventHandler(this.panelComment_Resize);
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.textBoxComment);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(242, 20);
            this.panel6.TabIndex = 3;
            // 
            // textBoxComment
            // 
            this.textBoxComment.AcceptsReturn = true;
            this.textBoxComment.AcceptsTab = true;
            this.textBoxComment.BackColor = System.Drawing.Color.White;
            this.textBoxComment.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxComment.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.textBoxComment.ForeColor = System.Drawing.Color.Green;
            this.textBoxComment.HideSelection = false;
            this.textBoxComment.Location = new System.Drawing.Point(0, 0);
            this.textBoxComment.MaxLength = 0;
            this.textBoxComment.Multiline = true;
            this.textBoxComment.Name = "textBoxComment";
            this.textBoxComment.ReadOnly = true;
            this.textBoxComment.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxComment.Size = new System.Drawing.Size(242, 20);
            this.textBoxComment.TabIndex = 4;
            this.textBoxComment.TabStop = false;
            this.textBoxComment.Text = "";
            this.textBoxComment.WordWrap = false;
            this.textBoxComment.TextChanged += new System.EventHandler(this.textBoxComment_TextChanged);
            // 
            // textBoxMain
            // 
            this.textBoxMain.AcceptsReturn = true;
            this.textBoxMain.AcceptsTab = true;
            this.textBoxMain.BackColor = System.Drawing.Color.White;
            this.textBoxMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxMain.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.textBoxMain.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textBoxMain.HideSelection = false;
            this.textBoxMain.Location = new System.Drawing.Point(0, 28);
            this.textBoxMain.MaxLength = 0;
            this.textBoxMain.Multiline = true;
            this.textBoxMain.Name = "textBoxMain";
            this.textBoxMain.ReadOnly = true;
            this.textBoxMain.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxMain.Size = new System.Drawing.Size(242, 22);
            this.textBoxMain.TabIndex = 3;
            this.textBoxMain.TabStop = false;
            this.textBoxMain.Text = "";
            this.textBoxMain.WordWrap = false;
            this.textBoxMain.TextChanged += new System.EventHandler(this.textBoxMain_TextChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.textBoxMain);
            this.panel1.Controls.Add(this.panelNavi);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(242, 50);
            this.panel1.TabIndex = 4;
            // 
            // panelNavi
            // 
            this.panelNavi.BackColor = System.Drawing.SystemColors.Control;
            this.panelNavi.Controls.Add(this.checkBoxLargeFont);
            this.panelNavi.Controls.Add(this.comboBoxMode);
            this.panelNavi.Controls.Add(this.buttonSave);
            this.panelNavi.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelNavi.Location = new System.Drawing.Point(0, 0);
            this.panelNavi.Name = "panelNavi";
            this.panelNavi.Size = new System.Drawing.Size(242, 28);
            this.panelNavi.TabIndex = 3;
            // 
            // comboBoxMode
            // 
            this.comboBoxMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMode.Items.AddRange(new object[] {
                                                              "表示",
                                                              "編集"});
            this.comboBoxMode.Location = new System.Drawing.Point(2, 4);
            this.comboBoxMode.MaxDropDownItems = 2;
            this.comboBoxMode.Name = "comboBoxMode";
            this.comboBoxMode.Size = new System.Drawing.Size(65, 20);
            this.comboBoxMode.TabIndex = 0;
            this.comboBoxMode.SelectedIndexChanged += new System.EventHandler(this.comboBoxMode_SelectedIndexChanged);
            // 
            // buttonSave
            // 
            this.buttonSave.BackColor = System.Drawing.SystemColors.Control;
            this.buttonSave.Location = new System.Drawing.Point(80, 3);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(40, 22);
            this.buttonSave.TabIndex = 1;
            this.buttonSave.Text = "検索";
            this.buttonSave.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // checkBoxLargeFont
            // 
            this.checkBoxLargeFont.Location = new System.Drawing.Point(132, 3);
            this.checkBoxLargeFont.Name = "checkBoxLargeFont";
            this.checkBoxLargeFont.Size = new System.Drawing.Size(104, 22);
            this.checkBoxLargeFont.TabIndex = 2;
            this.checkBoxLargeFont.Text = "文字サイズ拡大";
            this.checkBoxLargeFont.CheckedChanged += new System.EventHandler(this.checkBoxLargeFont_CheckedChanged);
            // 
            // TextForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(242, 73);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panelComment);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(250, 100);
            this.Name = "TextForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "テキスト";
            this.Resize += new System.EventHandler(this.TextForm_Resize);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.TextForm_Closing);
            this.Load += new System.EventHandler(this.TextForm_Load);
            this.Move += new System.EventHandler(this.TextForm_Move);
            this.VisibleChanged += new System.EventHandler(this.TextForm_VisibleChanged);
            this.panelComment.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panelNavi.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        // Textフォーム・ロード
        private bool mLoad()
        {
            bool bRtn;	// 戻り値

            // Raised before the boxes are cleared, because clearing them also fires TextChanged.
            bOnLoad = true;
            this.textBoxMain.Text = String.Empty;
            this.textBoxComment.Text = String.Empty;

            // A missing file leaves both boxes empty and clean and returns false without an error
            // message; the form then starts an empty text.
            if (!File.Exists(sTextFileName))
            {
                bDirty = false;
                bOnLoad = false;
                return false;	// ファイルがない
            }
            bRtn = true;
            StreamReader sr = null;

            try
            {

                // The final true lets the reader switch encoding when the file begins with a byte
                // order mark; without one it reads UTF-8.
                sr = new StreamReader(sTextFileName, Encoding.UTF8, true);
                bool bFirstMain = true;     // 本文にまだ一行も入れていない
                bool bFirstComment = true;  // 注にまだ一行も入れていない

                while (true)
                {
                    String sLine;
                    sLine = sr.ReadLine();
                    if (sLine == null)
                    {
                        break;
                    }
                    // For example "//abc" becomes the note line "abc" and "//" becomes an empty
                    // note line, while a one-character line such as "/" stays in the main text.
                    if (sLine.Length >= 2 && sLine.Substring(0, 2) == "//")
                    {
                        string addCr;
                        // The first appended line gets no leading line break. Every later line,
                        // even after an empty one, is joined with "\r\n".
                        if (bFirstComment)
                        {
                            addCr = String.Empty;
                            bFirstComment = false;
                        }
                        else
                        {
                            addCr = "\r\n";
                        }
                        this.textBoxComment.AppendText(addCr + sLine.Substring(2, sLine.Length - 2));
                    }
                    else
                    {
                        string addCr;
                        // The main box uses the same join rule, so the loaded text has no trailing
                        // line break.
                        if (bFirstMain)
                        {
                            addCr = String.Empty;
                            bFirstMain = false;
                        }
                        else
                        {
                            addCr = "\r\n";
                        }
                        this.textBoxMain.AppendText(addCr + sLine);
                    }
                }
            }
            catch
            {
                // Lines appended before the failure stay in the boxes; the method returns false,
                // and they are still marked clean below.
                msgObj.ShowError(15, "\n\n" + sTextFileName);	// テキストファイルの読込失敗
                bRtn = false;
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }
            // AppendText leaves the caret at the end, so each non-empty box is scrolled back to
            // its first line.
            if (this.textBoxMain.Lines.Length > 0)
            {
                this.textBoxMain.SelectionStart = 0;
                this.textBoxMain.SelectionLength = 0;
                this.textBoxMain.ScrollToCaret();
            }
            if (this.textBoxComment.Lines.Length > 0)
            {
                this.textBoxComment.SelectionStart = 0;
                this.textBoxComment.SelectionLength = 0;
                this.textBoxComment.ScrollToCaret();
            }
            // Cleared even after a read error, so text shown straight after loading never counts
            // as an edit.
            bDirty = false;
            bOnLoad = false;
            return bRtn;
        }
        // Textフォーム・セーブ
        private bool mSave()
        {
            // When both boxes are empty the file is deleted instead of being written empty;
            // File.Delete does not throw when the file is already absent.
            if (this.textBoxMain.Text.Length == 0
                && this.textBoxComment.Text.Length == 0)
            {	// 入力文字数ゼロ
                // ファイル削除
                try
                {
                    File.Delete(sTextFileName);
                }
                catch
                {
                    msgObj.ShowError(17, "\n\n" + sTextFileName);	// ファイル削除失敗
                    return false;
                }
                // Dirty フラグ解除
                bDirty = false;
                return true;
            }
            // ファイルオープン
            bool bRtn;	//戻り値
            bRtn = true;
            StreamWriter sw = null;
            int i;
            try
            {
                // Overwrites the file in UTF-8, main lines first and then note lines, each ending
                // in a line break; this is the layout mLoad splits again.
                sw = new StreamWriter(sTextFileName, false, Encoding.UTF8);
                for (i = 0; i < this.textBoxMain.Lines.Length; i++)
                {
                    sw.WriteLine(this.textBoxMain.Lines[i]);
                }
            }
            catch
            {
                // A failure while opening the file or writing the main text returns false and
                // leaves bDirty set, so the edit can be saved again.
                msgObj.ShowError(26, "\n\n" + sTextFileName);	// ファイルオープン失敗
                if (sw != null)
                {
                    sw.Close();
                }
                return false;
            }
            try
            {
                // The note lines get their own try so that a failure here still reaches the
                // finally block, which flushes and closes the writer.
                for (i = 0; i < this.textBoxComment.Lines.Length; i++)
                {
                    sw.WriteLine("//" + this.textBoxComment.Lines[i]);
                }
            }
            catch
            {
                msgObj.ShowError(26, "\n\n" + sTextFileName);	// 書き込み失敗
                bRtn = false;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Flush();
                }
                if (sw != null)
                {
                    sw.Close();
                }
            }
            // Dirty フラグ解除
            if (bRtn)
            {
                // Cleared only when every line was written.
                bDirty = false;
            }
            return bRtn;
        }
        // テキスト保存確認・実行
        private void SaveCheck()
        {
            // The prompt appears only when there are edits; answering Yes writes them with mSave.
            if (bDirty)
            {
                if (msgObj.ShowCfm(12) == DialogResult.Yes)
                {
                    mSave();
                }
            }
            // Cleared whatever the answer or save result, so declined or failed edits are dropped
            // and the next mLoad shows the file on disk.
            bDirty = false;
        }


        // 環境設定情報の更新
        // （環境設定情報を残すための　クローズ時の処理を移動）
        public void SaveConfig()
        {
            // Stores the tracked normal bounds rather than the current ones, and the window state
            // as an int.
            cfgObj.UT_WindowLocation = saveWindowLocation;
            cfgObj.UT_WindowSize = saveWindowSize;
            cfgObj.UT_WindowState = (int)this.WindowState;
            cfgObj.UT_CommentHeight = saveCommentHeight;
            // Index 0 is view mode and index 1 is edit mode; TextForm_Load maps the setting back
            // the same way.
            if (this.comboBoxMode.SelectedIndex == 0)
            {
                cfgObj.UT_EditMode = false;
            }
            else
            {
                cfgObj.UT_EditMode = true;
            }
            cfgObj.UT_LargeFont = this.checkBoxLargeFont.Checked;
        }
        // ロード
        private void TextForm_Load(object sender, System.EventArgs e)
        {
            // These must be taken first, because setting SelectedIndex below runs
            // comboBoxMode_SelectedIndexChanged, which calls msgObj.
            msgObj = myOwner.msgObj;
            cfgObj = myOwner.cfgObj;
            lnkObj = myOwner.lnkObj;
            bDirty = false;
            bDispSearchForm = false;
            this.Location = cfgObj.UT_WindowLocation;
            this.Size = cfgObj.UT_WindowSize;
            // Setting the height fires panelComment_Resize, which copies it into
            // saveCommentHeight.
            this.panelComment.Height = cfgObj.UT_CommentHeight;
            this.WindowState = (FormWindowState)cfgObj.UT_WindowState;
            // Setting the index switches the boxes to read-only or editable and gives the button
            // its label through the mode handler.
            if (!cfgObj.UT_EditMode)
            {
                this.comboBoxMode.SelectedIndex = 0;
            }
            else
            {
                this.comboBoxMode.SelectedIndex = 1;
            }
            this.checkBoxLargeFont.Checked = cfgObj.UT_LargeFont;
        }
        // クローズ
        private void TextForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The search form's settings are saved and the flag cleared before that form is
            // closed.
            if (bDispSearchForm)
            {
                srchForm.SaveConfig();  // 環境設定情報の更新
                bDispSearchForm = false;
                srchForm.Close();	// 検索フォームを閉じる
            }
            // テキスト保存確認・自動保存
            SaveCheck();
            // The owner's flag makes sure the settings are written and the flag cleared only once.
            if (myOwner.bDispTextForm)
            {
                SaveConfig();
                myOwner.bDispTextForm = false;
            }
            e.Cancel = false;	// 終了を許可
        }
        // 変更フラグ・セット（メインテキスト）
        private void textBoxMain_TextChanged(object sender, System.EventArgs e)
        {
            // Ignores the changes that mLoad itself makes.
            if (bOnLoad)
            {
                return;
            }
            bDirty = true;
            this.buttonSave.Enabled = true;
        }
        // 変更フラグ・セット（コメント）
        private void textBoxComment_TextChanged(object sender, System.EventArgs e)
        {
            if (bOnLoad)
            {
                return;
            }
            bDirty = true;
            this.buttonSave.Enabled = true;
        }
        // 表示領域変更
        private void TextForm_VisibleChanged(object sender, System.EventArgs e)
        {
            // Hiding offers to save; showing updates the title and reloads the file, replacing
            // whatever the boxes held.
            if (!this.Visible)
            {
                // テキスト保存確認・実行
                SaveCheck();
            }
            else
            {	// フォーム表示時
                this.Text = "テキスト：" + iCurrentUtaNo.ToString();
                // Textロード
                mLoad();
            }
        }
        // ボタン（保存）クリック
        private void buttonSave_Click(object sender, System.EventArgs e)
        {
            // In view mode the button opens the search form; in edit mode it saves.
            if (this.comboBoxMode.SelectedIndex == 0)
            {
                if (bDispSearchForm)
                {	// 検索フォームは表示中
                    return;
                }
                // Set before Show, so a further click cannot open a second search form.
                bDispSearchForm = true;
                srchForm = new TextSearchForm();
                srchForm.textPath = textPath;
                srchForm.Owner = this;
                srchForm.Show();
            }
            else
            {
                // テキスト保存
                mSave();
                // Stays enabled when the save failed, because bDirty is then still set.
                this.buttonSave.Enabled = bDirty;
            }
        }
        // 表示／編集　モード切り替え
        private void comboBoxMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // SaveCheck runs before the boxes become read-only, so pending edits are saved or
            // dropped here.
            if (this.comboBoxMode.SelectedIndex == 0)
            {
                // テキスト保存確認・実行
                SaveCheck();
                // 読み取り専用
                this.textBoxMain.ReadOnly = true;
                this.textBoxComment.ReadOnly = true;
                // 検索ボタンに変更
                this.buttonSave.Text = msgObj.GetString(7);
                // 常時有効
                this.buttonSave.Enabled = true;
                // コントロールの背景を標準
                this.panelNavi.BackColor = Color.FromKnownColor(System.Drawing.KnownColor.Control);
                this.textBoxComment.Select();   // （カーソルを表示させるため）
            }
            else
            {
                // 編集可
                this.textBoxMain.ReadOnly = false;
                this.textBoxComment.ReadOnly = false;
                // 保存ボタンに変更
                this.buttonSave.Text = msgObj.GetString(6);
                // 内容に変更があれば有効
                this.buttonSave.Enabled = bDirty;
                // コントロールの背景を灰色
                this.panelNavi.BackColor = System.Drawing.Color.Gray;
                this.textBoxComment.Select();   // （カーソルを表示させるため）
            }
        }

        // ウィンドウのリサイズ（サイズ、位置）
        private void TextForm_Resize(object sender, System.EventArgs e)
        {
            // Only the Normal state is recorded, so a maximized size never replaces the saved
            // normal size.
            if (this.WindowState == FormWindowState.Normal)
            {	// ウィンドウが通常状態
                saveWindowLocation = this.Location;
                saveWindowSize = this.Size;
            }
        }
        // ウィンドウ移動
        private void TextForm_Move(object sender, System.EventArgs e)
        {
            if (this.WindowState == FormWindowState.Normal)
            {	// ウィンドウが通常状態
                saveWindowLocation = this.Location;
            }
        }

        /// <summary>
        /// Fires on form layout and on splitter drags.
        /// </summary>
        private void panelComment_Resize(object sender, System.EventArgs e)
        {
            saveCommentHeight = this.panelComment.Height;
        }

        // 文字サイズ・チェックボックス変更
        private void checkBoxLargeFont_CheckedChanged(object sender, System.EventArgs e)
        {
            float fontSize;
            // Large font is 12 points and normal is 9; both boxes keep their own font family.
            if (this.checkBoxLargeFont.Checked)
            {
                fontSize = 12;
            }
            else
            {
                fontSize = 9;
            }
            this.textBoxMain.Font =
                new Font(this.textBoxMain.Font.FontFamily, fontSize);
            this.textBoxComment.Font =
                new Font(this.textBoxComment.Font.FontFamily, fontSize);
            this.buttonSave.Focus();
        }
    }
}
