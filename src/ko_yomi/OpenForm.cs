/*
 * A dialog that lists the datasets in the first configured data folder and lets the user open,
 * copy, rename or delete one. On load it takes the message and config objects from its MainForm
 * owner and adds a trailing backslash to the folder path. It then enumerates dataset names into
 * fileNameArray and adds a row for each dataset whose .idx header reads successfully. Choosing a
 * row stores its name in LastDatasetName and closes with OK. Delete, rename and copy call back
 * into the owner first when they affect the dataset named in LastDatasetName.
 */
using System;
using System.Drawing;
using System.Collections;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using MyDATASet;

namespace ko_yomi
{
    public class OpenForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ListView listViewFiles;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private System.Windows.Forms.ColumnHeader columnHeaderCount;
        private System.Windows.Forms.ColumnHeader columnHeaderSize;
        private System.Windows.Forms.ColumnHeader columnHeaderDate;

        public MyMsg msgObj;
        private MyConfig.ConfigSetting cfgObj;
        /// <summary>
        /// Dataset names filled by DSFile.mEnumFiles, sorted by name before rows are added, and
        /// cleared when the form closes.
        /// </summary>
        private ArrayList fileNameArray;
        /// <summary>
        /// Reused for every row in mAddOneItem and closed after each header read.
        /// </summary>
        private FileStream indexStream;
        private BinaryReader indexReader;
        /// <summary>
        /// Sort state for column clicks, reset on every relist so that the next click on any column
        /// sorts ascending.
        /// </summary>
        private bool bColSortAscending;
        private int iLastClickCol;
        private string basePath;
        /// <summary>
        /// Cleared before the rename/copy dialog; if it is still empty afterwards nothing is done,
        /// otherwise it names the target files and the row to reselect.
        /// </summary>
        public string newFileName;

        private System.Windows.Forms.ContextMenu contextMenuOpen;
        private System.Windows.Forms.MenuItem menuItemCopy;
        private System.Windows.Forms.MenuItem menuItemRename;
        private System.Windows.Forms.MenuItem menuItemDelete;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Label labelCount;
        
        private System.ComponentModel.Container components = null;

        public OpenForm()
        {
            InitializeComponent();
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof( OpenForm ) );
			this.listViewFiles = new System.Windows.Forms.ListView();
			this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderCount = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderSize = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDate = new System.Windows.Forms.ColumnHeader();
			this.contextMenuOpen = new System.Windows.Forms.ContextMenu();
			this.menuItemCopy = new System.Windows.Forms.MenuItem();
			this.menuItemRename = new System.Windows.Forms.MenuItem();
			this.menuItemDelete = new System.Windows.Forms.MenuItem();
			this.panel1 = new System.Windows.Forms.Panel();
			this.labelCount = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// listViewFiles
			// 
			this.listViewFiles.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
																							  this.columnHeaderName,
																							  this.columnHeaderCount,
																							  this.columnHeaderSize,
																							  this.columnHeaderDate} );
			this.listViewFiles.ContextMenu = this.contextMenuOpen;
			this.listViewFiles.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listViewFiles.FullRowSelect = true;
			this.listViewFiles.Location = new System.Drawing.Point( 0, 0 );
			this.listViewFiles.MultiSelect = false;
			this.listViewFiles.Name = "listViewFiles";
			this.listViewFiles.Size = new System.Drawing.Size( 476, 148 );
			this.listViewFiles.TabIndex = 0;
			this.listViewFiles.View = System.Windows.Forms.View.Details;
			this.listViewFiles.KeyDown += new System.Windows.Forms.KeyEventHandler( this.listViewFiles_KeyDown );
			this.listViewFiles.DoubleClick += new System.EventHandler( this.listViewFiles_DoubleClick );
			this.listViewFiles.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler( this.listViewFiles_ColumnClick );
			// 
			// columnHeaderName
			// 
			this.columnHeaderName.Text = "データセット名";
			this.columnHeaderName.Width = 160;
			// 
			// columnHeaderCount
			// 
			this.columnHeaderCount.Text = "データ数";
			this.columnHeaderCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnHeaderCount.Width = 75;
			// 
			// columnHeaderSize
			// 
			this.columnHeaderSize.Text = "サイズ";
			this.columnHeaderSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnHeaderSize.Width = 80;
			// 
			// columnHeaderDate
			// 
			this.columnHeaderDate.Text = "更新日時";
			this.columnHeaderDate.Width = 135;
			// 
			// contextMenuOpen
			// 
			this.contextMenuOpen.MenuItems.AddRange( new System.Windows.Forms.MenuItem[] {
																							  this.menuItemCopy,
																							  this.menuItemRename,
																							  this.menuItemDelete} );
			this.contextMenuOpen.Popup += new System.EventHandler( this.contextMenuOpen_Popup );
			// 
			// menuItemCopy
			// 
			this.menuItemCopy.Index = 0;
			this.menuItemCopy.Text = "コピー";
			this.menuItemCopy.Click += new System.EventHandler( this.menuItemCopy_Click );
			// 
			// menuItemRename
			// 
			this.menuItemRename.Index = 1;
			this.menuItemRename.Text = "名前変更";
			this.menuItemRename.Click += new System.EventHandler( this.menuItemRename_Click );
			// 
			// menuItemDelete
			// 
			this.menuItemDelete.Index = 2;
			this.menuItemDelete.Text = "削除";
			this.menuItemDelete.Click += new System.EventHandler( this.menuItemDelete_Click );
			// 
			// panel1
			// 
			this.panel1.Controls.Add( this.labelCount );
			this.panel1.Controls.Add( this.buttonCancel );
			this.panel1.Controls.Add( this.buttonOk );
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point( 0, 148 );
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size( 476, 48 );
			this.panel1.TabIndex = 5;
			// 
			// labelCount
			// 
			this.labelCount.Location = new System.Drawing.Point( 4, 4 );
			this.labelCount.Name = "labelCount";
			this.labelCount.Size = new System.Drawing.Size( 104, 16 );
			this.labelCount.TabIndex = 8;
			this.labelCount.Text = "10件";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point( 255, 13 );
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 6;
			this.buttonCancel.Text = "キャンセル";
			this.buttonCancel.Click += new System.EventHandler( this.buttonCancel_Click );
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point( 147, 13 );
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.TabIndex = 5;
			this.buttonOk.Text = "OK";
			this.buttonOk.Click += new System.EventHandler( this.buttonOk_Click );
			// 
			// OpenForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 12 );
			this.ClientSize = new System.Drawing.Size( 476, 196 );
			this.Controls.Add( this.listViewFiles );
			this.Controls.Add( this.panel1 );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject( "$this.Icon" )));
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size( 484, 600 );
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size( 484, 220 );
			this.Name = "OpenForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "データセットを開く";
			this.Closing += new System.ComponentModel.CancelEventHandler( this.OpenForm_Closing );
			this.Load += new System.EventHandler( this.OpenForm_Load );
			this.panel1.ResumeLayout( false );
			this.ResumeLayout( false );

		}

		/// <summary>
		/// Rebuilds the list from disk with a wait cursor. If enumeration throws, error 1 is shown
		/// and the count label stays empty.
		/// </summary>
		private void mListDataset()
		{
			bColSortAscending = true;
			iLastClickCol = -1;
			labelCount.Text = string.Empty;
			// Lets the cleared label repaint before the potentially slow enumeration.
			Application.DoEvents();
			Cursor oldCursor = Cursor;
			try{
				Cursor = Cursors.WaitCursor;
				fileNameArray.Clear();
				try{
					DirectoryInfo di = new DirectoryInfo( cfgObj.DataFolders[0] );
					DSFile.mEnumFiles( di, true, fileNameArray );
				}catch{
					msgObj.ShowError( 1 );
					return;
				}
				mAddToListView();
			}finally{
				Cursor = oldCursor;
			}
			labelCount.Text = string.Format( "{0:n0}件", listViewFiles.Items.Count );
		}

		/// <summary>
		/// Adds rows in name order and selects and focuses the first one.
		/// </summary>
		private void mAddToListView()
		{
			listViewFiles.Items.Clear();
			// Removing the column sorter keeps rows in the order added rather than re-sorting them
			// by the last clicked column.
			listViewFiles.ListViewItemSorter = null;
			if( fileNameArray.Count == 0 ) return;
			Application.DoEvents();
			fileNameArray.Sort();
			listViewFiles.BeginUpdate();

			foreach( string s in fileNameArray ){
				mAddOneItem( basePath, s );
				Application.DoEvents();
			}

			if( listViewFiles.Items.Count > 0 ){
				listViewFiles.EnsureVisible( 0 );
				listViewFiles.Items[0].Selected = true;
				listViewFiles.Items[0].Focused = true;
			}
			listViewFiles.EndUpdate();
			listViewFiles.Focus();
		}

		/// <summary>
		/// Adds one row: name, record count, total size and index write time. The tag holds [count,
		/// total bytes], which the comparer uses to sort columns 1 and 2 numerically.
		/// </summary>
		private void mAddOneItem( string basepath, string filename )
		{
			string s = basepath + filename;
			string count = string.Empty;
			string date;
			long[] tag = new long[2];

			// false means the dataset is skipped.
			bool bHeaderOk = true;
			try{
				// FileShare.ReadWrite allows the index to be opened even while another stream has
				// it open for writing.
				indexStream = new FileStream( s + ".idx", FileMode.Open, FileAccess.Read, FileShare.ReadWrite );
				indexReader = new BinaryReader( indexStream );
				DSHeader header = new DSHeader();
				if( header.Read( indexReader ) ){
					count = string.Format( "{0:n0}件", header.Elements );
					tag[0] = header.Elements;
				}else{
					bHeaderOk = false;
				}
			}catch{
				bHeaderOk = false;
			}finally{
				if( indexReader != null ) indexReader.Close();
			}
			// A dataset with an unreadable index or header gets no row at all.
			if( !bHeaderOk ) return;

			string size;
			try{
				FileInfo fi = new FileInfo( s + ".idx" );
				long len = fi.Length;
				// Date and time come only from the .idx file, in the current culture's short date
				// and long time formats.
				date = " " + fi.LastWriteTime.ToString( "d" ) + " " + fi.LastWriteTime.ToString( "T" );
				fi = new FileInfo( s + ".dat" );
				len += fi.Length;
				fi = new FileInfo( s + ".nam" );
				len += fi.Length;
				fi = new FileInfo( s + ".lst" );
				len += fi.Length;
				// Sizes sum all four files. For example, 1536 bytes shows as "1KB " (integer
				// division), and 3,145,728 bytes shows as "3.00MB ".
				if( len < 1024 ){
					size = string.Format( "{0:d0}バイト ", len );
				}else if( len < 1024*1024 ){
					size = string.Format( "{0:n0}KB ", len / 1024 );
				}else{
					size = string.Format( "{0:n2}MB ", len / (1024.0*1024.0) );
				}
				tag[1] = len;
			}catch{
				// If any of the four files cannot be read, the row is still added with blank size
				// and date, and tag[1] stays 0.
				size = string.Empty;
				date = string.Empty;
			}	
			
			ListViewItem item = new ListViewItem( new string[]{ filename, count, size, date } );
			item.Tag = tag;
			listViewFiles.Items.Add( item );
		}

		/// <summary>
		/// Returns 0 when no row matches, so callers fall back to the first row.
		/// </summary>
		private int mListViewFindString( string name )
		{
			foreach( ListViewItem li in listViewFiles.Items ){
				if( li.Text == name ){
					return li.Index;
				}
			}
			return 0;
		}

		/// <summary>
		/// Acts only with exactly one row selected.
		/// </summary>
		private void mViewClick()
		{
			if( listViewFiles.Items.Count <= 0 ) return;
			if( listViewFiles.SelectedIndices.Count != 1 ) return;
			cfgObj.LastDatasetName = listViewFiles.SelectedItems[0].Text;
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Deletes the selected dataset after confirmation 2, which shows its name. The selection
		/// then moves to the same index, or to the new last row if the last row was deleted.
		/// </summary>
		private void mDeleteFile()
		{
			if( listViewFiles.Items.Count <= 0 ) return;
			if( listViewFiles.SelectedIndices.Count != 1 ) return;

			string txt = listViewFiles.SelectedItems[0].Text;
			int pos = listViewFiles.SelectedItems[0].Index;

			if( msgObj.ShowCfm( 2, "\n\n［データセット名］ " + txt ) != DialogResult.Yes ) return;
			// Closes the dataset in the owner before its files are deleted.
			if( txt == cfgObj.LastDatasetName ) this.CloseDataset();
			DSFile.Delete( basePath, txt );
			listViewFiles.Items.RemoveAt( listViewFiles.SelectedIndices[0] );
			if( listViewFiles.Items.Count == 0 ) return;
			if( pos >= listViewFiles.Items.Count ) pos = listViewFiles.Items.Count-1;
			listViewFiles.EnsureVisible( pos );
			listViewFiles.Items[pos].Selected = true;
			listViewFiles.Items[pos].Focused = true;
			labelCount.Text = string.Format( "{0:n0}件", listViewFiles.Items.Count );
		}

		/// <summary>
		/// Requires the form to have been shown with a MainForm as its Owner.
		/// </summary>
		private void CloseDataset()
		{
			MainForm form = (MainForm)this.Owner;
			form.CloseDataset( false );
			Application.DoEvents();
		}

		/// <summary>
		/// Type 1 renames and type 2 copies; other values leave the dialog title and bCopy unset.
		/// After a successful dialog, the list is rebuilt and the row named newFileName is
		/// selected.
		/// </summary>
		private void mShowRenameForm( int type )
		{
			if( listViewFiles.Items.Count <= 0 ) return;
			if( listViewFiles.SelectedIndices.Count != 1 ) return;

			string oldfile = listViewFiles.SelectedItems[0].Text;
			RenameDatasetForm dlg = new RenameDatasetForm();
			dlg.sDatasetRootPath = basePath;
			dlg.sDatasetName = oldfile;
			newFileName = string.Empty;
			switch( type ){
			case 1:
				dlg.Text = msgObj.GetString(2) + msgObj.GetString(16);
				dlg.bCopy = false;
				break;
			case 2:
				dlg.Text = msgObj.GetString(2) + msgObj.GetString(17);
				dlg.bCopy = true;
				break;
			}
			if( dlg.ShowDialog(this) != DialogResult.OK ){
				dlg.Dispose();
				return;
			}
			dlg.Dispose();
			if( newFileName.Length == 0 ) return;
			// A rename first closes the dataset in the owner; a copy first saves it through
			// mSaveDataset, so the copied files reflect the owner's current data.
			if( oldfile == cfgObj.LastDatasetName ){
				if( type == 1 ){
					this.CloseDataset();
				}else{
					MainForm form = (MainForm)this.Owner;
					form.mSaveDataset();
					Application.DoEvents();
				}
			}
			mRenameDataset( type, oldfile );
			mListDataset();
			int n = mListViewFindString( newFileName );
			listViewFiles.EnsureVisible( n );
			listViewFiles.Items[n].Selected = true;
			listViewFiles.Items[n].Focused = true;
			labelCount.Text = string.Format( "{0:n0}件", listViewFiles.Items.Count );
		}

		/// <summary>
		/// Copies or moves the four files in the order .idx, .dat, .nam, .lst. On the first failure
		/// it shows error 19 with that file's path and stops, so files already handled remain at
		/// the new name. File.Copy without overwrite fails if the target exists.
		/// </summary>
		private void mRenameDataset( int type, string oldFileName )
		{
			bool bCopy;
			if( type == 1 ){
				bCopy = false;
			}else{
				bCopy = true;
			}
			string s1 = basePath + oldFileName;
			string s2 = basePath + newFileName;

			try{
				if( bCopy ){
					File.Copy( s1 + ".idx", s2 + ".idx" );
				}else{
					File.Move( s1 + ".idx", s2 + ".idx" );
				}
			}catch{
				msgObj.ShowError( 19, "\n\n" + s1 + ".idx" );
				return;
			}
			try{
				if( bCopy ){
					File.Copy( s1 + ".dat", s2 + ".dat" );
				}else{
					File.Move( s1 + ".dat", s2 + ".dat" );
				}
			}catch{
				msgObj.ShowError( 19, "\n\n" + s1 + ".dat" );
				return;
			}
			try{
				if( bCopy ){
					File.Copy( s1 + ".nam", s2 + ".nam" );
				}else{
					File.Move( s1 + ".nam", s2 + ".nam" );
				}
			}catch{
				msgObj.ShowError( 19, "\n\n" + s1 + ".nam" );
				return;
			}
			try{
				if( bCopy ){
					File.Copy( s1 + ".lst", s2 + ".lst" );
				}else{
					File.Move( s1 + ".lst", s2 + ".lst" );
				}
			}catch{
				msgObj.ShowError( 19, "\n\n" + s1 + ".lst" );
				return;
			}
		}

		private void OpenForm_Load(object sender, System.EventArgs e)
		{
			msgObj = ((MainForm)this.Owner).msgObj;
			cfgObj = ((MainForm)this.Owner).cfgObj;
			fileNameArray = new ArrayList();
			this.Text = msgObj.GetString(2) + msgObj.GetString(15);
			labelCount.Text = string.Empty;
			basePath = cfgObj.DataFolders[0];
			// For example, "D:\data" becomes "D:\data\", so dataset names can be appended
			// directly.
			if( basePath[basePath.Length-1] != '\\' ){
				basePath += "\\";
			}
			mListDataset();
		}

		private void listViewFiles_DoubleClick(object sender, System.EventArgs e)
		{
			mViewClick();
		}

		/// <summary>
		/// Enter opens, Delete deletes, R renames and C copies. KeyCode ignores modifiers, so
		/// Ctrl+C also copies. On an empty list every key is passed on.
		/// </summary>
		private void listViewFiles_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if( listViewFiles.Items.Count == 0 ){
				e.Handled = false;
				return;
			}
			if( e.KeyCode == Keys.Return ){
				this.mViewClick();
				e.Handled = true;
				return;
			}
			if( e.KeyCode == Keys.Delete ){
				this.mDeleteFile();
				e.Handled = true;
				return;
			}
			if( e.KeyCode == Keys.R ){
				this.mShowRenameForm( 1 );
				e.Handled = true;
				return;
			}
			if( e.KeyCode == Keys.C ){
				this.mShowRenameForm( 2 );
				e.Handled = true;
				return;
			}
			e.Handled = false;
		}

		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			this.mViewClick();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Enables the three commands only when exactly one row is selected, matching the checks
		/// inside the handlers.
		/// </summary>
		private void contextMenuOpen_Popup(object sender, System.EventArgs e)
		{
			if( this.listViewFiles.Items.Count <= 0 || this.listViewFiles.SelectedIndices.Count != 1 ){
				this.menuItemCopy.Enabled = false;
				this.menuItemRename.Enabled = false;
				this.menuItemDelete.Enabled = false;
			}else{
				this.menuItemCopy.Enabled = true;
				this.menuItemRename.Enabled = true;
				this.menuItemDelete.Enabled = true;
			}
		}

		private void menuItemDelete_Click(object sender, System.EventArgs e)
		{
			this.mDeleteFile();
		}

		private void menuItemCopy_Click(object sender, System.EventArgs e)
		{
			this.mShowRenameForm( 2 );
		}

		private void menuItemRename_Click(object sender, System.EventArgs e)
		{
			this.mShowRenameForm( 1 );
		}

		private void listViewFiles_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			// Clicking a new column sorts ascending; clicking the same column again reverses the
			// order.
			if( iLastClickCol != e.Column ){
				bColSortAscending = true;
			}else{
				bColSortAscending = !bColSortAscending;
			}
			this.listViewFiles.ListViewItemSorter = new ListViewItemComparerOpen( e.Column, bColSortAscending );
			this.listViewFiles.Sort();
			iLastClickCol = e.Column;
		}

		private void OpenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			fileNameArray.Clear();
			e.Cancel = false;
		}
    }

	/// <summary>
	/// Columns 1 and 2 compare the numeric tag values; other columns compare the displayed text. As
	/// text, "10件" sorts before "9件"; numerically, 9 comes first.
	/// </summary>
	internal class ListViewItemComparerOpen : IComparer 
	{
		private int col;
		private int sortOrder;
		
		public ListViewItemComparerOpen() 
		{
			col = 0;
			sortOrder = 1;
		}

		public ListViewItemComparerOpen( int column )
		{
			col = column;
			sortOrder = 1;
		}

		public ListViewItemComparerOpen( int column, bool bAscending )
		{
			col = column;
			// The sign flip reverses every comparison for descending order.
			sortOrder = bAscending ? 1 : -1;
		}

		public int Compare( object x, object y ) 
		{
			long[] tagX;
			long[] tagY;
			switch( col ){
			case 1:
				tagX = (long[])((ListViewItem)x).Tag;
				tagY = (long[])((ListViewItem)y).Tag;
				return tagX[0].CompareTo(tagY[0]) * sortOrder;
			case 2:
				tagX = (long[])((ListViewItem)x).Tag;
				tagY = (long[])((ListViewItem)y).Tag;
				return tagX[1].CompareTo(tagY[1]) * sortOrder;
			default:
				return String.Compare( ((ListViewItem)x).SubItems[col].Text, ((ListViewItem)y).SubItems[col].Text ) * sortOrder;
			}
		}
	}
}
