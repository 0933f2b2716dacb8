/*
 * Keeps a list of page numbers with optional comments in a tool window, reads and writes that list
 * as a UTF-8 text file, and asks the owning MainForm to jump to a chosen page. Each line of the
 * file holds a number, optionally followed by a tab and a comment. The owner must be a MainForm:
 * Load takes its message and config objects, and every later handler relies on cfgObj having been
 * set there. Add, edit and delete mark the list dirty, and SaveCheck runs before reading, starting
 * a new list, or closing. Each item's Tag holds the parsed page number, which both jumping and
 * number-column sorting read.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text;
using MyConfig;

namespace ko_yomi
{
	public class JumpListForm : System.Windows.Forms.Form
	{
		//-----------------------------------
		private System.Windows.Forms.ColumnHeader columnHeaderNo;
		private System.Windows.Forms.ColumnHeader columnHeaderComment;
		private System.Windows.Forms.ListView listViewJump;
		private System.Windows.Forms.Button buttonRead;
		private System.Windows.Forms.Button buttonWrite;
		private System.Windows.Forms.Button buttonNew;
		private System.Windows.Forms.Button buttonEdit;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		/// <summary>
		/// Taken from the owner in Load; its JL_ members hold the current file path, last folder,
		/// window position and column widths.
		/// </summary>
		private ConfigSetting cfgObj	= null;
		//-----------------------------------
		public	MyMsg				msgObj		= null;
		//-----------------------------------
		private Point						saveWindowLocation	= new Point(0, 0);
		private Label labelCount;
		/// <summary>
		/// True while the list is tied to no file (no usable file at Load, or after New);
		/// buttonWrite_Click then skips the delete-file prompt for an empty list.
		/// </summary>
		private bool		bNew				= false;
		/// <summary>
		/// Set by add, edit and delete; cleared after a successful load or save, and by SaveCheck
		/// whatever the user answers.
		/// </summary>
		public	bool		bDirty				= false;
		//-----------------------------------
		private bool		bColSortAscending	= true;
		private int			iLastClickCol		= -1;
		//-----------------------------------
		public string		jmpEditNo			= null;
		public string		jmpEditComment		= null;
		//-----------------------------------
        private System.ComponentModel.Container components = null;

		public JumpListForm()
		{
			InitializeComponent();
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing ) {
				if (components != null) components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード 
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JumpListForm));
			this.listViewJump = new System.Windows.Forms.ListView();
			this.columnHeaderNo = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderComment = new System.Windows.Forms.ColumnHeader();
			this.buttonRead = new System.Windows.Forms.Button();
			this.buttonWrite = new System.Windows.Forms.Button();
			this.buttonNew = new System.Windows.Forms.Button();
			this.buttonEdit = new System.Windows.Forms.Button();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.labelCount = new System.Windows.Forms.Label();
			this.SuspendLayout();

			this.listViewJump.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnHeaderNo, this.columnHeaderComment });
			this.listViewJump.FullRowSelect = true;
			this.listViewJump.GridLines = true;
			this.listViewJump.HideSelection = false;
			this.listViewJump.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.listViewJump.Location = new System.Drawing.Point(8, 40);
			this.listViewJump.Name = "listViewJump";
			this.listViewJump.Size = new System.Drawing.Size(184, 152);
			this.listViewJump.TabIndex = 0;
			this.listViewJump.View = System.Windows.Forms.View.Details;

			this.listViewJump.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewJump_ColumnClick);
			this.listViewJump.KeyDown += new KeyEventHandler(this.listViewJump_KeyDown);
			this.listViewJump.DoubleClick += new System.EventHandler(this.listViewJump_DoubleClick);

			this.columnHeaderNo.Text = "番号";
			this.columnHeaderNo.Width = 38;
			this.columnHeaderComment.Text = "コメント";
			this.columnHeaderComment.Width = 126;

			this.buttonRead.Location = new System.Drawing.Point(16, 8);
			this.buttonRead.Name = "buttonRead";
			this.buttonRead.Size = new System.Drawing.Size(48, 23);
			this.buttonRead.TabIndex = 1;
			this.buttonRead.Text = "読込";
			this.buttonRead.Click += new System.EventHandler(this.buttonRead_Click);

			this.buttonWrite.Location = new System.Drawing.Point(76, 8);
			this.buttonWrite.Name = "buttonWrite";
			this.buttonWrite.Size = new System.Drawing.Size(48, 23);
			this.buttonWrite.TabIndex = 2;
			this.buttonWrite.Text = "書出";
			this.buttonWrite.Click += new System.EventHandler(this.buttonWrite_Click);

			this.buttonNew.Location = new System.Drawing.Point(136, 8);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Size = new System.Drawing.Size(48, 23);
			this.buttonNew.TabIndex = 3;
			this.buttonNew.Text = "新規";
			this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);

			this.buttonEdit.Location = new System.Drawing.Point(76, 216);
			this.buttonEdit.Name = "buttonEdit";
			this.buttonEdit.Size = new System.Drawing.Size(48, 23);
			this.buttonEdit.TabIndex = 5;
			this.buttonEdit.Text = "編集";
			this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);

			this.buttonDelete.Location = new System.Drawing.Point(136, 216);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new System.Drawing.Size(48, 23);
			this.buttonDelete.TabIndex = 6;
			this.buttonDelete.Text = "削除";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);

			this.buttonAdd.Location = new System.Drawing.Point(16, 216);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(48, 23);
			this.buttonAdd.TabIndex = 4;
			this.buttonAdd.Text = "追加";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);

			this.openFileDialog1.DefaultExt = "txt";
			this.openFileDialog1.Filter = "テキストファイル(*.txt)|*.txt|すべてのファイル(*.*)|*.*";

			this.saveFileDialog1.DefaultExt = "txt";
			this.saveFileDialog1.Filter = "テキストファイル(*.txt)|*.txt|すべてのファイル(*.*)|*.*";

			this.labelCount.Location = new System.Drawing.Point(8, 196);
			this.labelCount.Name = "labelCount";
			this.labelCount.Size = new System.Drawing.Size(92, 16);
			this.labelCount.TabIndex = 7;
			this.labelCount.Text = "10件";

			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(200, 250);
			this.Controls.Add(this.labelCount);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.buttonEdit);
			this.Controls.Add(this.buttonNew);
			this.Controls.Add(this.buttonWrite);
			this.Controls.Add(this.buttonRead);
			this.Controls.Add(this.listViewJump);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "JumpListForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "ジャンプリスト";

			this.Load += new System.EventHandler(this.JumpListForm_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.JumpListForm_Closing);
			this.Move += new System.EventHandler(this.JumpListForm_Move);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Returns false with an empty list and no message when the file is missing. For each
		/// non-blank line, the text before the first tab is parsed as the number and the rest is
		/// kept verbatim as the comment; a line with no tab is all number. Lines whose number does
		/// not parse are skipped. Example: "12\tch 2" gives "12" with comment "ch 2", " 7 " gives
		/// "7" with an empty comment, and "abc\tx" is dropped. On a read error the items read so
		/// far stay, and the flags are unchanged.
		/// </summary>
		private bool mLoad()
		{
			bColSortAscending	= true;
			iLastClickCol		= -1;

			labelCount.Text		= String.Empty;
			listViewJump.Items.Clear();
			// With a sorter set, Items.Add places each item by sort order; removing it keeps file
			// order.
			listViewJump.ListViewItemSorter = null;

			if( !System.IO.File.Exists( cfgObj.JL_lastFileName )) { bDirty = false; return false; }

			listViewJump.BeginUpdate();
			bool					fRet		= true;
			System.IO.StreamReader	fp			= null;

			// Lets pending paint messages, such as those from a just-closed file dialog, run
			// before the read.
			Application.DoEvents();

			Cursor	saveCursor	= this.Cursor;
			try {
				// Byte-order-mark detection is on, so a BOM in the file overrides UTF-8.
				fp	= new StreamReader( cfgObj.JL_lastFileName, Encoding.UTF8, true );

				while( true ) {
					string		inBuf = fp.ReadLine();
					if( inBuf == null ) break;
					if( inBuf.Trim().Length == 0 ) continue;

					int		ii;
					string	s;
					int		iTab	= inBuf.IndexOf('\t');
					if( iTab == -1 ) {
						try {
							ii	= int.Parse( inBuf.Trim() );
						}
						catch {
							continue;
						}
						s	= String.Empty;
					}
					else {
						try {
							ii	= int.Parse( inBuf.Substring( 0, iTab ).Trim() );
						}
						catch {
							continue;
						}
						s	= inBuf.Substring( iTab + 1 );
					}

					// The display text is the parsed int formatted again, so "007" shows as "7".
					ListViewItem	lvi = listViewJump.Items.Add(String.Format("{0}", ii));
					lvi.Tag = ii;
					lvi.SubItems.Add(s);
				}
			}
			catch {
				msgObj.ShowError( 15, "\n\n" + cfgObj.JL_lastFileName );
				fRet = false;
			}
			finally {
				this.Cursor = saveCursor;
				if( fp != null ) fp.Close();
				listViewJump.EndUpdate();
			}

			if( fRet ) {
				labelCount.Text	= String.Format( "{0:n0}件", listViewJump.Items.Count );
				bDirty = false;
				bNew = false;
			}
			return fRet;
		}


		/// <summary>
		/// Overwrites JL_lastFileName with the items in their current display order, writing each
		/// item's Text, not its Tag. The tab and comment are written only when the comment is
		/// non-empty, which mLoad reads back as an empty comment. The caller must have set the path
		/// first. The flags are cleared only on success.
		/// </summary>
		private bool mSave()
		{
			bool			fRet = true;
			StreamWriter	fp	= null;

			try {
				fp	= new StreamWriter( cfgObj.JL_lastFileName, false, Encoding.UTF8 );

				for( int ii=0; ii<listViewJump.Items.Count; ii++ ) {
					string str = listViewJump.Items[ii].Text;
					if( listViewJump.Items[ii].SubItems[1].Text.Length    > 0 ) str += "\t" + listViewJump.Items[ii].SubItems[1].Text;
					fp.WriteLine( str );
				}
			}
			catch {
				msgObj.ShowError( 26, "\n\n" + cfgObj.JL_lastFileName );
				fRet = false;
			}
			finally {
				// Runs in finally, so lines already written reach the file even after an error.
				if( fp != null ) fp.Flush();
				if( fp != null ) fp.Close();
			}
			if( fRet ) {
				bNew	= false;
				bDirty	= false;
			}
			return fRet;
		}


		//-----------------------------------------
		//--- 移動
		//-----------------------------------------
		private void mJump()
		{
			// Uses the first selected item's Tag; the owner must be a MainForm.
			if( listViewJump.SelectedItems.Count   <= 0 ) return;

			int		i			= listViewJump.SelectedItems[0].Index;
			int		iPage		= (int)listViewJump.Items[i].Tag;
			((MainForm)this.Owner).JumpShow( iPage );
		}


		//-----------------------------------------
		//--- 削除
		//-----------------------------------------
		private void mDelete()
		{
			// Each pass removes SelectedItems[0], because the selected collection shrinks after
			// every Remove; i ends as the index of the last removed item. That index, clamped to
			// the new end, gets the selection. Example: with 5 items, deleting index 4 leaves i=4
			// >= Count 4, so index 3 is selected.
			int	iSelCount = listViewJump.SelectedItems.Count;
			if( iSelCount  <= 0 ) return;

			listViewJump.BeginUpdate();
 			int i = 0;

			for( int ii=0; ii<iSelCount; ii++ ) {
				ListViewItem	lvi = listViewJump.SelectedItems[0];
				i = lvi.Index;
				lvi.Remove();
			}

			if( listViewJump.Items.Count > 0 ) {
				if( i >= listViewJump.Items.Count ) i = listViewJump.Items.Count -1;
				listViewJump.Items[i].Selected	= true;
				listViewJump.Items[i].Focused	= true;
				listViewJump.Items[i].EnsureVisible();
				labelCount.Text	= String.Format( "{0:n0}件", listViewJump.Items.Count );
			}
			else labelCount.Text = String.Empty;

			listViewJump.EndUpdate();
			listViewJump.Focus();
			bDirty = true;
		}


		//-----------------------------------------
		//--- 追加
		//-----------------------------------------
		private void mAdd()
		{
			// Opens the dialog in add mode. A number that does not parse discards the entry. The
			// new item goes before the first selected item, or at the end if none is selected, and
			// then becomes the only selection.
			JumpEditForm	jumpEd		= new JumpEditForm();

			jumpEd.bEditMode		= false;
			if( jumpEd.ShowDialog( this ) != System.Windows.Forms.DialogResult.OK ) {
				jumpEd.Dispose();	jumpEd	= null;
                listViewJump.Focus();
                return;
			}

			int		i;
			try {
				i	= Int32.Parse( jmpEditNo );
			}
			catch {
				return;
			}

			ListViewItem	lvi		= new ListViewItem( jmpEditNo );
			// コメントと Tag はリストに入れる前に付ける（並べ替え後は ListViewItemSorter が入れる位置を決めるため）
			lvi.SubItems.Add( jmpEditComment );
			lvi.Tag			= i;
			if( listViewJump.SelectedItems.Count > 0 ) {
				int		iSel	= listViewJump.SelectedItems[0].Index;
				listViewJump.Items.Insert( iSel, lvi );
				listViewJump.SelectedItems.Clear();
			}
			else {
				listViewJump.Items.Add( lvi );
			}

			lvi.Selected	= true;
			lvi.Focused		= true;
			lvi.EnsureVisible();

			labelCount.Text	= String.Format( "{0:n0}件", listViewJump.Items.Count );
			listViewJump.Focus();
			jumpEd.Dispose();	jumpEd	= null;
			bDirty = true;
		}


		//-----------------------------------------
		//--- 修正
		//-----------------------------------------
		private void mEdit()
		{
			// Edits the first selected item in place. If the returned number does not parse, the
			// item is left unchanged.
			if( listViewJump.SelectedItems.Count <= 0 ) return;

			int		i = listViewJump.SelectedItems[0].Index;
			jmpEditNo			= listViewJump.Items[i].Text;
			jmpEditComment		= listViewJump.Items[i].SubItems[1].Text;

			JumpEditForm	jumpEd		= new JumpEditForm();

			jumpEd.bEditMode		= true;
			if( jumpEd.ShowDialog( this ) != System.Windows.Forms.DialogResult.OK ) {
				jumpEd.Dispose();	jumpEd	= null;
                listViewJump.Focus();
                return;
			}

			int		j;
			try {
				j	= Int32.Parse( jmpEditNo );
			}
			catch {
				return;
			}

			listViewJump.Items[i].Text					= jmpEditNo;
			listViewJump.Items[i].SubItems[1].Text		= jmpEditComment;
			// Tag is replaced together with Text so that jumping and the number sort follow the
			// new number.
			listViewJump.Items[i].Tag					= j;

			listViewJump.SelectedItems.Clear();
			listViewJump.Items[i].Selected	= true;
			listViewJump.Items[i].Focused	= true;
			listViewJump.Items[i].EnsureVisible();

			listViewJump.Focus();
			jumpEd.Dispose();	jumpEd	= null;
			bDirty = true;
		}


		/// <summary>
		/// Asks only when dirty. On Yes, an untitled list goes through the write button's save
		/// dialog; otherwise it is saved to the current file. bDirty is cleared whatever the answer
		/// or save result.
		/// </summary>
		private void SaveCheck()
		{
			if( bDirty ) {
				if( msgObj.ShowCfm(15) == System.Windows.Forms.DialogResult.Yes ) {
					// 無題のリストは書出と同じく保存先を選んでから保存する
					if( cfgObj.JL_lastFileName == null || cfgObj.JL_lastFileName.Length == 0 ) buttonWrite_Click( this, EventArgs.Empty );
					else mSave();
				}
			}
			bDirty	= false;
		}


		/// <summary>
		/// Called from Closing only while the owner's bDispJumpListForm flag is set.
		/// </summary>
		public void SaveConfig()
		{
			cfgObj.JL_WindowLocation	= saveWindowLocation;
			cfgObj.JL_Col1Width			= listViewJump.Columns[0].Width;
			cfgObj.JL_Col2Width			= listViewJump.Columns[1].Width;
		}


		/// <summary>
		/// StartPosition is Manual, so the stored Location is used as set. Without a usable last
		/// file the title shows the untitled text and bNew is set; otherwise the title gets the
		/// file name and the file is loaded.
		/// </summary>
		private void JumpListForm_Load(object sender, System.EventArgs e)
		{
			bDirty = false;
			msgObj = ((MainForm)this.Owner).msgObj;
			cfgObj = ((MainForm)this.Owner).cfgObj;

			this.Location				= cfgObj.JL_WindowLocation;
			listViewJump.Columns[0].Width	= cfgObj.JL_Col1Width;
			listViewJump.Columns[1].Width	= cfgObj.JL_Col2Width;

			if( cfgObj.JL_lastFileName == null || cfgObj.JL_lastFileName.Length == 0 || !System.IO.File.Exists(cfgObj.JL_lastFileName) ) {
				this.Text = msgObj.GetString(51)+msgObj.GetString(52);
				labelCount.Text  = String.Empty;
				bNew = true;
			}
			else {
				System.IO.FileInfo fInfo = new System.IO.FileInfo( cfgObj.JL_lastFileName );
				this.Text = msgObj.GetString(51) + fInfo.Name;
				mLoad();
			}
		}


		/// <summary>
		/// The config is stored and the owner's flag cleared only while that flag is true; closing
		/// is never cancelled.
		/// </summary>
		private void JumpListForm_Closing(object sender, CancelEventArgs e)
		{
			SaveCheck();
			if( ((MainForm)this.Owner).bDispJumpListForm ) {
				SaveConfig();
				((MainForm)this.Owner).bDispJumpListForm = false;
			}
			e.Cancel = false;
		}


		private void JumpListForm_Move(object sender, System.EventArgs e)
		{
			if( this.WindowState == FormWindowState.Normal ) saveWindowLocation	= this.Location;
		}


		/// <summary>
		/// Offers to save first, then remembers the chosen file's folder and path and loads it. If
		/// the dialog is cancelled the current list stays, though SaveCheck has already cleared
		/// bDirty.
		/// </summary>
		private void buttonRead_Click(object sender, System.EventArgs e)
		{
			SaveCheck();
			openFileDialog1.InitialDirectory = this.cfgObj.JL_Folder;
			if( openFileDialog1.ShowDialog( this ) != System.Windows.Forms.DialogResult.OK ) return;
			Application.DoEvents();

			System.IO.FileInfo fInfo = new System.IO.FileInfo( openFileDialog1.FileName );
			cfgObj.JL_Folder		= fInfo.DirectoryName;
			cfgObj.JL_lastFileName	= openFileDialog1.FileName;
			this.Text				= msgObj.GetString(51) + fInfo.Name;

			mLoad();
			this.Activate();
		}


		/// <summary>
		/// With items, saves to a path picked in the dialog, and the title changes only if the save
		/// succeeds. With an empty list it does nothing for an untitled list; otherwise, after
		/// confirmation, it deletes the current file and returns to the untitled state.
		/// </summary>
		private void buttonWrite_Click(object sender, System.EventArgs e)
		{
			if( listViewJump.Items.Count <= 0 ) {
				if( bNew )  return;
				if( msgObj.ShowCfm(16) == System.Windows.Forms.DialogResult.Yes ) {
					try {
   						System.IO.File.Delete(cfgObj.JL_lastFileName);
					}
					catch {
						msgObj.ShowError( 17, "\n\n" + cfgObj.JL_lastFileName );
						return;
					}
					cfgObj.JL_lastFileName = String.Empty;
					this.Text = msgObj.GetString(51)+msgObj.GetString(52);
					labelCount.Text = String.Empty;
				}
				this.Activate();
				return;
			}

			saveFileDialog1.InitialDirectory = cfgObj.JL_Folder;
			if( saveFileDialog1.ShowDialog( this ) != System.Windows.Forms.DialogResult.OK ) return;
			Application.DoEvents();

			System.IO.FileInfo	fInfo			= new System.IO.FileInfo( saveFileDialog1.FileName );
			cfgObj.JL_Folder		= fInfo.DirectoryName;
			cfgObj.JL_lastFileName	= saveFileDialog1.FileName;
			if( mSave() ) this.Text	= msgObj.GetString(51) + fInfo.Name;
			this.Activate();
		}


		/// <summary>
		/// The sorter is not reset, so items added later are still placed by it.
		/// </summary>
		private void buttonNew_Click(object sender, System.EventArgs e)
		{
			SaveCheck();
			listViewJump.Items.Clear();
			cfgObj.JL_lastFileName	= String.Empty;
			this.Text				= msgObj.GetString(51)+msgObj.GetString(52);
			labelCount.Text			= String.Empty;
			bNew					= true;
		}


		private void listViewJump_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			// Example: clicking column 1 three times gives ascending, then descending, then
			// ascending.
			if( iLastClickCol != e.Column ) bColSortAscending = true;
			else                            bColSortAscending	= !bColSortAscending;

			listViewJump.ListViewItemSorter	= new ListViewItemComparer(e.Column, bColSortAscending);
			listViewJump.Sort();
			iLastClickCol					= e.Column;
		}


		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			mAdd();
		}


		private void buttonEdit_Click(object sender, System.EventArgs e)
		{
			mEdit();
		}


		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			mDelete();
		}


		/// <summary>
		/// A and E act without any modifier check; other keys pass through unhandled.
		/// </summary>
		private void listViewJump_KeyDown(object sender, KeyEventArgs e)
		{
			if( e.KeyCode == Keys.Delete ) {
				mDelete();
				listViewJump.Focus();
				e.Handled = true;
			}
			else if( e.KeyCode == Keys.Enter ) {
				mJump();
				listViewJump.Focus();
				e.Handled = true;
			}
			else if( e.KeyCode == Keys.A ) {
				mAdd();
				listViewJump.Focus();
				e.Handled = true;
			}
			else if( e.KeyCode == Keys.E ) {
				mEdit();
				listViewJump.Focus();
				e.Handled = true;
			}
			else {
				e.Handled = false;
			}
		}


		private void listViewJump_DoubleClick(object sender, System.EventArgs e)
		{
			mJump();
			listViewJump.Focus();
		}
	}


	//-----------------------------------------
	//--- ListView項目比較クラス
	//-----------------------------------------
	class ListViewItemComparer	: System.Collections.IComparer
	{
		private int	col;
		private int sortOrder;

		public ListViewItemComparer()
		{
			col = 0;
		}
		public ListViewItemComparer(int column)
		{
			col = column;
			sortOrder = 1;
		}
		/// <summary>
		/// sortOrder 1 keeps Compare's sign for ascending; -1 flips it for descending.
		/// </summary>
		public ListViewItemComparer(int column, bool bAscending)
		{
			col = column;
			if( bAscending ) sortOrder = 1;
			else             sortOrder =-1;
		}

		/// <summary>
		/// Column 0 compares the int Tags, so 9 sorts before 10; other columns compare subitem text
		/// with String.Compare. Example: Tags 12 and 7 give 5 ascending, putting 7 first, and -5
		/// descending.
		/// </summary>
		public int Compare(object x, object y)
		{
			if( col == 0 ) { return (((int)((ListViewItem)x).Tag - (int)((ListViewItem)y).Tag) * sortOrder); }
			else           { return (String.Compare(((ListViewItem)x).SubItems[col].Text, ((ListViewItem)y).SubItems[col].Text ) * sortOrder); }
		}
	}
}
