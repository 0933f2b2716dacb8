/*
 * Main window of a browser for datasets made of an index file, an image data file, a name file and
 * a link-list file, all read from the first configured data folder. Opening a dataset loads the
 * index into DataControlBlock, the names into Nameset and the image bytes into Bmpset. A search
 * (mSelect) or a related-number lookup (mSelect2) filters the elements into a list that drwObj
 * draws inside pictureBoxBase. Changing an element's mark updates DataControlBlock and the browse
 * counters and sets bDirty, and saving rewrites the index through a backup file. The same
 * in-memory data also feeds subset creation, image export and the companion image, text and
 * jump-list windows. mMyInit must run before the Load event, because Load reads
 * saveOuterAreaHeight from it and clears bOnLoad, and most operations hold bNoReEnt to block
 * nested runs started through DoEvents or control events.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Text;
using MyConfig;
using MyDATASet;
using MyBrowseInfo;

namespace ko_yomi
{
	/// <summary>
	/// MainForm の概要の説明です。
	/// </summary>
	public partial class MainForm : System.Windows.Forms.Form
	{
		#region デザイナで生成されたコード

		/// <summary>
		/// Window height applied to MinimumSize at design time and again by mOpenDataset whenever
		/// the opened dataset has elements; NoDataWindowMinHeight replaces it for an empty dataset.
		/// </summary>
		private const int NormalWindowMinHeight = 369;

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemFile;
		private System.Windows.Forms.MenuItem menuItemEnv;
		private System.Windows.Forms.MenuItem menuItemEnd;
		private System.Windows.Forms.MenuItem menuItemOpen;
		private System.Windows.Forms.MenuItem menuItemClose;
		private System.Windows.Forms.MenuItem menuItemLinkInfo;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label labelStatus;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.LinkLabel linkLabelSeqDirect;
		private System.Windows.Forms.ComboBox comboBoxSeqFlag;
		private System.Windows.Forms.Button buttonSeqCurrent;
		private System.Windows.Forms.Button buttonSeqPrev;
		private System.Windows.Forms.Button buttonSeqNext;
		private System.Windows.Forms.TextBox textBoxSeqDirect;
		private System.Windows.Forms.Button buttonSelectGo;
		private System.Windows.Forms.RadioButton radioButtonSel3;
		private System.Windows.Forms.RadioButton radioButtonSel2;
		private System.Windows.Forms.RadioButton radioButtonSel1;
		private System.Windows.Forms.TextBox textBoxSeq;
		private System.Windows.Forms.TextBox textBoxUtaNo;
		private System.Windows.Forms.ComboBox comboBoxType;
		private System.Windows.Forms.RadioButton radioButtonName2;
		private System.Windows.Forms.RadioButton radioButtonName1;
		private System.Windows.Forms.ComboBox comboBoxName;
		private System.Windows.Forms.CheckBox checkBoxSeq;
		private System.Windows.Forms.CheckBox checkBoxUtaNo;
		private System.Windows.Forms.CheckBox checkBoxType;
		private System.Windows.Forms.CheckBox checkBoxName;
		private System.Windows.Forms.Panel panelBrowse;
		private System.Windows.Forms.PictureBox pictureBoxBase;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label labelColLine;
		private System.Windows.Forms.LinkLabel linkLabelMoveLeft;
		private System.Windows.Forms.LinkLabel linkLabelMoveRight;
		private System.Windows.Forms.Panel panel6;
		private System.Windows.Forms.Panel panel7;
		private System.Windows.Forms.ContextMenu contextMenuBrowse;
		private System.Windows.Forms.MenuItem menuItemDone;
		private System.Windows.Forms.MenuItem menuItemShowUta;
		private System.Windows.Forms.MenuItem menuItemSave;
		private System.Windows.Forms.MenuItem menuItemSave2;
		private System.Windows.Forms.ToolBarButton toolBarButtonSearch;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolBar toolBarMain;
		private System.Windows.Forms.Panel panelBase;
		private System.Windows.Forms.Panel panelSearch;
		private System.Windows.Forms.ToolBarButton toolBarButtonSepa1;
		private System.Windows.Forms.ToolBarButton toolBarButtonSave;
		private System.Windows.Forms.MenuItem menuItemExtract;
		private System.Windows.Forms.ToolBarButton toolBarButtonOpen;
		private System.Windows.Forms.ToolBarButton toolBarButtonExtract;
		private System.Windows.Forms.ToolBarButton toolBarButtonSepa2;
		private System.Windows.Forms.MenuItem menuItemView;
		private System.Windows.Forms.MenuItem menuItemSearch;
		private System.Windows.Forms.MenuItem menuItemSepa11;
		private System.Windows.Forms.MenuItem menuItemSepa01;
		private System.Windows.Forms.MenuItem menuItemSepa02;
		private System.Windows.Forms.MenuItem menuItemP1;
		private System.Windows.Forms.MenuItem menuItemSepaP2;
		private System.Windows.Forms.MenuItem menuItemDisp;
		private System.Windows.Forms.MenuItem menuItemDisp2;
		private System.Windows.Forms.ToolBarButton toolBarButtonDisp;
		private System.Windows.Forms.ToolBarButton toolBarButtonDisp2;
		private System.Windows.Forms.MenuItem menuItemMouseInfo;
		private System.Windows.Forms.ToolBarButton toolBarButtonMouseInfo;
		private System.Windows.Forms.MenuItem menuItemData;
		private System.Windows.Forms.MenuItem menuItemUnMark;
		private System.Windows.Forms.MenuItem menuItemMark;
		private System.Windows.Forms.MenuItem menuItemSepa21;
		private System.Windows.Forms.MenuItem menuItemUnMarkAll;
		private System.Windows.Forms.MenuItem menuItemMarkAll;
		private System.Windows.Forms.ToolBarButton toolBarButtonSepa3;
		private System.Windows.Forms.ToolBarButton toolBarButtonUnMark;
		private System.Windows.Forms.ToolBarButton toolBarButtonMark;
		private System.Windows.Forms.ToolBarButton toolBarButtonUnMarkAll;
		private System.Windows.Forms.ToolBarButton toolBarButtonMarkAll;
		private System.Windows.Forms.MenuItem menuItemSepa12;
		private System.Windows.Forms.MenuItem menuItemRefresh;
		private System.Windows.Forms.ToolBarButton toolBarButtonSepa4;
		private System.Windows.Forms.ToolBarButton toolBarButtonRefresh;
		private System.Windows.Forms.ToolBarButton toolBarButtonSepa5;
		private System.Windows.Forms.ToolBarButton toolBarButtonColor;
		private System.Windows.Forms.MenuItem menuItemExport;
		private System.Windows.Forms.MenuItem menuItemSepa03;
		private System.Windows.Forms.MenuItem menuItemShowDataInfo;
		private System.Windows.Forms.MenuItem menuItemSepa22;
		private System.Windows.Forms.MenuItem menuItemMarkStatus;
		private System.Windows.Forms.ToolBarButton toolBarButtonMarkStatus;
		private System.Windows.Forms.MenuItem menuItemHelp;
		private System.Windows.Forms.MenuItem menuItemHelpContents;
		private System.Windows.Forms.MenuItem menuItemAbout;
		private System.Windows.Forms.Button buttonJump;
		private System.Windows.Forms.Panel panelMain;

		/// <summary>
		/// Stays 0 until MainForm_Load sets it to the outer frame height plus the menu, toolbar and
		/// bottom panel heights, so an empty dataset can shrink the window to just those strips.
		/// </summary>
		private int NoDataWindowMinHeight = 0;
		/// <summary>
		/// Size minus ClientSize, captured in mMyInit before the saved WindowState is applied, and
		/// used by MainForm_Load to compute NoDataWindowMinHeight.
		/// </summary>
		private int saveOuterAreaHeight;

		public string sDatasetRootPath;
		public MyMsg msgObj;
		public ConfigSetting cfgObj;
		/// <summary>
		/// Link-list settings (related-number range, digit count, image and text folders, prefixes
		/// and extensions) loaded from the dataset's .lst file; mClearMemory sets it to null, which
		/// makes the number-navigation methods return early.
		/// </summary>
		public ListConfig lnkObj;

		/// <summary>
		/// Paths and streams are shared fields: mFilePrepareRead fills them for reading,
		/// mBuildMemory closes them, and mSaveDataset and mFilePrepareWrite reuse indexStream,
		/// dataStream and nameStream for writing.
		/// </summary>
		private string indexPath;
		private string dataPath;
		private string namePath;
		private FileStream indexStream;
		private FileStream dataStream;
		private FileStream nameStream;
		private BinaryReader indexReader;
		private BinaryWriter indexWriter;
		private StreamWriter nameWriter;

		// インデクス管理ブロック
		public DSControl DataControlBlock;
		/// <summary>
		/// Whole text of the .nam file; an element's name is the substring that starts at its
		/// NameOffset and runs for NameSize characters.
		/// </summary>
		public StringBuilder Nameset;
		/// <summary>
		/// Whole content of the .dat file; an element's image bytes start at its ImageOffset and
		/// run for ImageSize bytes, and mCreateSubSet reads them straight from GetBuffer.
		/// </summary>
		public MemoryStream Bmpset;

		public MyDrawing drwObj;


		/// <summary>
		/// After any list build or mark change, brwsCount equals brwsNoMarkCount plus
		/// brwsMarkCount; mChangeMark, mMarkDispData and mMarkAllData keep that sum when they shift
		/// elements between the two counts.
		/// </summary>
		private int brwsCount = 0; // ブラウズ中の件数
		private int brwsNoMarkCount = 0; // ブラウズ中の未処理件数
		private int brwsMarkCount = 0; // ブラウズ中の処理済件数
		private ArrayList fileNameArray;
		/// <summary>
		/// True from mMyInit until the end of MainForm_Load; while set, list building skips the
		/// every-N confirmation, results above StartUpLimit are not drawn, and mOpenDataset leaves
		/// window sizing to MainForm_Load.
		/// </summary>
		private bool bOnLoad;
		/// <summary>
		/// Re-entry guard: search, refresh, navigation, save, mark, subset and export code sets it
		/// while working and returns early when it is already set; mBuildSelected also sets it so
		/// the TextChanged handlers do not auto-check the search boxes.
		/// </summary>
		private bool bNoReEnt;
		private bool bCreateData;
		private bool bStopCreateData;

		/// <summary>
		/// Set by the first mark change after an open or save; it enables the save commands, adds
		/// '*' to the title and makes CloseDataset prompt or auto-save.
		/// </summary>
		private bool bDirty;
		/// <summary>
		/// Public so the progress window can request a stop; mExportData resets it before the loop
		/// and tests it before each item.
		/// </summary>
		public bool bProgressStop;
		public bool bColorChanged;

		/// <summary>
		/// Last bounds seen while the window was in Normal state, recorded by Move and Resize and
		/// written to the config on closing, so maximized or minimized bounds are not stored.
		/// </summary>
		private Point saveWindowLocation;
		private Size saveWindowSize;
		private int lastWindowState;

		private Point moveMousePos;
		private int moveMouseId;
		/// <summary>
		/// Mouse position, screen location and item id read by the double-click handler and by
		/// mShowInfo to place the info dialog.
		/// </summary>
		private Point saveLastMousePos;
		private Point saveLastLocation;
		private int saveLastId;
		private bool bOnRightClick;

		// 選択条件
		private bool bSelectName;
		/// <summary>
		/// Snapshot of the search criteria copied from the controls by mCheckSelect;
		/// mMakeSelectedList filters against these fields, not against the live controls.
		/// </summary>
		private bool bSelectBeginWith;
		private bool bSelectType;
		private bool bSelectSeq;
		private bool bSelectUtaNo;
		private string sSelectName;
		private int iSelectType;
		private bool bSelectSeqOneFlag;
		private int iSelectSeqFrom;
		private int iSelectSeqTo;
		private bool bSelectUtaNoOneFlag;
		private int iSelectUtaNoFrom;
		private int iSelectUtaNoTo;
		private int iSelectTarget;

		/// <summary>
		/// True while the matching companion window object exists and is meant to be shown; code
		/// checks these before touching imgForm, txtForm or jmpForm.
		/// </summary>
		public bool bDispImageForm;
		public bool bDispTextForm;
		public bool bDispJumpListForm;

		/// <summary>
		/// Cleared before the info dialog opens; if it is true once the dialog returns OK,
		/// mShowInfo opens the related image for the inspected element.
		/// </summary>
		public bool bRequestFromInfo;

		/// <summary>
		/// A run of '0' characters, UtaNoCol long, used as a number format; with UtaNoCol 4,
		/// related number 12 formats as "0012" in image and text file names.
		/// </summary>
		private string imgFileNameFormat;

		private ImageForm imgForm;
		private TextForm txtForm;
		private JumpListForm jmpForm;

		/// <summary>
		/// Name of the dataset that mCreateSubSet writes, compared with the open dataset to decide
		/// whether the open one must be closed without saving.
		/// </summary>
		public string ExtractName;

		// サブセットの作成で使う
		private DSControl subDataControlBlock;
		/// <summary>
		/// Sub-dataset working objects that exist only during mCreateSubSet and are set back to
		/// null after the files are written.
		/// </summary>
		public ListConfig sublnkObj;
		private StringBuilder subNameset;
		private MemoryStream subBmpset;

		// 連番ファイルを作成するときの名前
		public string renameNew;

		// 画ファイルを作成するときのファイル名の設定状態
		// 0： まだ選択されていない
		// 1： 除去
		// 2： スキップ
		// 3： 上書
		// 4： 上書きしない
		// 9： 終了
		public int typeBmpProcess;

		/// <summary>
		/// Alternative file name for export, read by mWriteOneBmp when the file-exists dialog
		/// leaves typeBmpProcess at 0.
		/// </summary>
		public string newBmpFileName;

		#endregion

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Loads ko_yomi.config from the application folder; the rest of the runtime setup is left
		/// to mMyInit.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();
			cfgObj = new ConfigSetting(Application.StartupPath + "\\" + "ko_yomi.config");
			cfgObj.Load();
		}

		// <summary>
		// 使用されているリソースに後処理を実行します。
		// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

#region コードの自動生成

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容は
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemOpen = new System.Windows.Forms.MenuItem();
			this.menuItemClose = new System.Windows.Forms.MenuItem();
			this.menuItemSave = new System.Windows.Forms.MenuItem();
			this.menuItemSepa01 = new System.Windows.Forms.MenuItem();
			this.menuItemExtract = new System.Windows.Forms.MenuItem();
			this.menuItemExport = new System.Windows.Forms.MenuItem();
			this.menuItemSepa02 = new System.Windows.Forms.MenuItem();
			this.menuItemLinkInfo = new System.Windows.Forms.MenuItem();
			this.menuItemEnv = new System.Windows.Forms.MenuItem();
			this.menuItemSepa03 = new System.Windows.Forms.MenuItem();
			this.menuItemEnd = new System.Windows.Forms.MenuItem();
			this.menuItemView = new System.Windows.Forms.MenuItem();
			this.menuItemSearch = new System.Windows.Forms.MenuItem();
			this.menuItemMouseInfo = new System.Windows.Forms.MenuItem();
			this.menuItemSepa11 = new System.Windows.Forms.MenuItem();
			this.menuItemDisp = new System.Windows.Forms.MenuItem();
			this.menuItemDisp2 = new System.Windows.Forms.MenuItem();
			this.menuItemSepa12 = new System.Windows.Forms.MenuItem();
			this.menuItemRefresh = new System.Windows.Forms.MenuItem();
			this.menuItemData = new System.Windows.Forms.MenuItem();
			this.menuItemUnMark = new System.Windows.Forms.MenuItem();
			this.menuItemMark = new System.Windows.Forms.MenuItem();
			this.menuItemSepa21 = new System.Windows.Forms.MenuItem();
			this.menuItemUnMarkAll = new System.Windows.Forms.MenuItem();
			this.menuItemMarkAll = new System.Windows.Forms.MenuItem();
			this.menuItemSepa22 = new System.Windows.Forms.MenuItem();
			this.menuItemMarkStatus = new System.Windows.Forms.MenuItem();
			this.menuItemHelp = new System.Windows.Forms.MenuItem();
			this.menuItemHelpContents = new System.Windows.Forms.MenuItem();
			this.menuItemAbout = new System.Windows.Forms.MenuItem();
			this.panelMain = new System.Windows.Forms.Panel();
			this.panelBase = new System.Windows.Forms.Panel();
			this.panelBrowse = new System.Windows.Forms.Panel();
			this.pictureBoxBase = new System.Windows.Forms.PictureBox();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel7 = new System.Windows.Forms.Panel();
			this.labelStatus = new System.Windows.Forms.Label();
			this.panel6 = new System.Windows.Forms.Panel();
			this.labelColLine = new System.Windows.Forms.Label();
			this.panelSearch = new System.Windows.Forms.Panel();
			this.buttonSelectGo = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.radioButtonSel3 = new System.Windows.Forms.RadioButton();
			this.radioButtonSel2 = new System.Windows.Forms.RadioButton();
			this.radioButtonSel1 = new System.Windows.Forms.RadioButton();
			this.textBoxSeq = new System.Windows.Forms.TextBox();
			this.textBoxUtaNo = new System.Windows.Forms.TextBox();
			this.comboBoxType = new System.Windows.Forms.ComboBox();
			this.radioButtonName2 = new System.Windows.Forms.RadioButton();
			this.radioButtonName1 = new System.Windows.Forms.RadioButton();
			this.comboBoxName = new System.Windows.Forms.ComboBox();
			this.checkBoxSeq = new System.Windows.Forms.CheckBox();
			this.checkBoxUtaNo = new System.Windows.Forms.CheckBox();
			this.checkBoxType = new System.Windows.Forms.CheckBox();
			this.checkBoxName = new System.Windows.Forms.CheckBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel5 = new System.Windows.Forms.Panel();
			this.buttonJump = new System.Windows.Forms.Button();
			this.linkLabelMoveRight = new System.Windows.Forms.LinkLabel();
			this.linkLabelMoveLeft = new System.Windows.Forms.LinkLabel();
			this.linkLabelSeqDirect = new System.Windows.Forms.LinkLabel();
			this.comboBoxSeqFlag = new System.Windows.Forms.ComboBox();
			this.buttonSeqCurrent = new System.Windows.Forms.Button();
			this.buttonSeqPrev = new System.Windows.Forms.Button();
			this.buttonSeqNext = new System.Windows.Forms.Button();
			this.textBoxSeqDirect = new System.Windows.Forms.TextBox();
			this.contextMenuBrowse = new System.Windows.Forms.ContextMenu();
			this.menuItemDone = new System.Windows.Forms.MenuItem();
			this.menuItemP1 = new System.Windows.Forms.MenuItem();
			this.menuItemShowUta = new System.Windows.Forms.MenuItem();
			this.menuItemShowDataInfo = new System.Windows.Forms.MenuItem();
			this.menuItemSepaP2 = new System.Windows.Forms.MenuItem();
			this.menuItemSave2 = new System.Windows.Forms.MenuItem();
			this.toolBarMain = new System.Windows.Forms.ToolBar();
			this.toolBarButtonSearch = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonMouseInfo = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSepa1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonOpen = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSave = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonExtract = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSepa2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonUnMark = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonMark = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonUnMarkAll = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonMarkAll = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonMarkStatus = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSepa3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDisp = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDisp2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSepa4 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonRefresh = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSepa5 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonColor = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.panelMain.SuspendLayout();
			this.panelBase.SuspendLayout();
			this.panelBrowse.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel7.SuspendLayout();
			this.panel6.SuspendLayout();
			this.panelSearch.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel5.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItemFile,
																					  this.menuItemView,
																					  this.menuItemData,
																					  this.menuItemHelp});
			// 
			// menuItemFile
			// 
			this.menuItemFile.Index = 0;
			this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemOpen,
																						 this.menuItemClose,
																						 this.menuItemSave,
																						 this.menuItemSepa01,
																						 this.menuItemExtract,
																						 this.menuItemExport,
																						 this.menuItemSepa02,
																						 this.menuItemLinkInfo,
																						 this.menuItemEnv,
																						 this.menuItemSepa03,
																						 this.menuItemEnd});
			this.menuItemFile.Text = "ファイル(&F)";
			// 
			// menuItemOpen
			// 
			this.menuItemOpen.Index = 0;
			this.menuItemOpen.Text = "開く(&O)...";
			this.menuItemOpen.Click += new System.EventHandler(this.menuItemOpen_Click);
			// 
			// menuItemClose
			// 
			this.menuItemClose.Enabled = false;
			this.menuItemClose.Index = 1;
			this.menuItemClose.Text = "閉じる(&C)";
			this.menuItemClose.Click += new System.EventHandler(this.menuItemClose_Click);
			// 
			// menuItemSave
			// 
			this.menuItemSave.Enabled = false;
			this.menuItemSave.Index = 2;
			this.menuItemSave.Text = "保存(&S)";
			this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
			// 
			// menuItemSepa01
			// 
			this.menuItemSepa01.Index = 3;
			this.menuItemSepa01.Text = "-";
			// 
			// menuItemExtract
			// 
			this.menuItemExtract.Enabled = false;
			this.menuItemExtract.Index = 4;
			this.menuItemExtract.Text = "サブセットの作成(&U)...";
			this.menuItemExtract.Click += new System.EventHandler(this.menuItemExtract_Click);
			// 
			// menuItemExport
			// 
			this.menuItemExport.Enabled = false;
			this.menuItemExport.Index = 5;
			this.menuItemExport.Text = "データのエクスポート (&E)...";
			this.menuItemExport.Click += new System.EventHandler(this.menuItemExport_Click);
			// 
			// menuItemSepa02
			// 
			this.menuItemSepa02.Index = 6;
			this.menuItemSepa02.Text = "-";
			// 
			// menuItemLinkInfo
			// 
			this.menuItemLinkInfo.Enabled = false;
			this.menuItemLinkInfo.Index = 7;
			this.menuItemLinkInfo.Text = "関連画像／テキストとのリンク情報(&L)...";
			this.menuItemLinkInfo.Click += new System.EventHandler(this.menuItemLinkInfo_Click);
			// 
			// menuItemEnv
			// 
			this.menuItemEnv.Index = 8;
			this.menuItemEnv.Text = "環境設定(&T)...";
			this.menuItemEnv.Click += new System.EventHandler(this.menuItemEnv_Click);
			// 
			// menuItemSepa03
			// 
			this.menuItemSepa03.Index = 9;
			this.menuItemSepa03.Text = "-";
			// 
			// menuItemEnd
			// 
			this.menuItemEnd.Index = 10;
			this.menuItemEnd.Text = "終了(&X)";
			this.menuItemEnd.Click += new System.EventHandler(this.menuItemEnd_Click);
			// 
			// menuItemView
			// 
			this.menuItemView.Index = 1;
			this.menuItemView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemSearch,
																						 this.menuItemMouseInfo,
																						 this.menuItemSepa11,
																						 this.menuItemDisp,
																						 this.menuItemDisp2,
																						 this.menuItemSepa12,
																						 this.menuItemRefresh});
			this.menuItemView.Text = "表示(&V)";
			// 
			// menuItemSearch
			// 
			this.menuItemSearch.Index = 0;
			this.menuItemSearch.Text = "検索パネルの表示";
			this.menuItemSearch.Click += new System.EventHandler(this.menuItemSearch_Click);
			// 
			// menuItemMouseInfo
			// 
			this.menuItemMouseInfo.Index = 1;
			this.menuItemMouseInfo.Text = "マウスの動きに合わせて情報を表示";
			this.menuItemMouseInfo.Click += new System.EventHandler(this.menuItemMouseInfo_Click);
			// 
			// menuItemSepa11
			// 
			this.menuItemSepa11.Index = 2;
			this.menuItemSepa11.Text = "-";
			// 
			// menuItemDisp
			// 
			this.menuItemDisp.Enabled = false;
			this.menuItemDisp.Index = 3;
			this.menuItemDisp.Text = "画像とテキスト画面の最小化(&N)";
			this.menuItemDisp.Click += new System.EventHandler(this.menuItemDisp_Click);
			// 
			// menuItemDisp2
			// 
			this.menuItemDisp2.Enabled = false;
			this.menuItemDisp2.Index = 4;
			this.menuItemDisp2.Text = "画像とテキスト画面を元のサイズに戻す(&R)";
			this.menuItemDisp2.Click += new System.EventHandler(this.menuItemDisp2_Click);
			// 
			// menuItemSepa12
			// 
			this.menuItemSepa12.Index = 5;
			this.menuItemSepa12.Text = "-";
			// 
			// menuItemRefresh
			// 
			this.menuItemRefresh.Enabled = false;
			this.menuItemRefresh.Index = 6;
			this.menuItemRefresh.Text = "画面のリフレッシュ";
			this.menuItemRefresh.Click += new System.EventHandler(this.menuItemRefresh_Click);
			// 
			// menuItemData
			// 
			this.menuItemData.Index = 2;
			this.menuItemData.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemUnMark,
																						 this.menuItemMark,
																						 this.menuItemSepa21,
																						 this.menuItemUnMarkAll,
																						 this.menuItemMarkAll,
																						 this.menuItemSepa22,
																						 this.menuItemMarkStatus});
			this.menuItemData.Text = "データ(&D)";
			// 
			// menuItemUnMark
			// 
			this.menuItemUnMark.Enabled = false;
			this.menuItemUnMark.Index = 0;
			this.menuItemUnMark.Text = "表示データを一括で未処理にする(&M)";
			this.menuItemUnMark.Click += new System.EventHandler(this.menuItemUnMark_Click);
			// 
			// menuItemMark
			// 
			this.menuItemMark.Enabled = false;
			this.menuItemMark.Index = 1;
			this.menuItemMark.Text = "表示データを一括で処理済にする(&S)";
			this.menuItemMark.Click += new System.EventHandler(this.menuItemMark_Click);
			// 
			// menuItemSepa21
			// 
			this.menuItemSepa21.Index = 2;
			this.menuItemSepa21.Text = "-";
			// 
			// menuItemUnMarkAll
			// 
			this.menuItemUnMarkAll.Enabled = false;
			this.menuItemUnMarkAll.Index = 3;
			this.menuItemUnMarkAll.Text = "すべてのデータを未処理にする...";
			this.menuItemUnMarkAll.Click += new System.EventHandler(this.menuItemUnMarkAll_Click);
			// 
			// menuItemMarkAll
			// 
			this.menuItemMarkAll.Enabled = false;
			this.menuItemMarkAll.Index = 4;
			this.menuItemMarkAll.Text = "すべてのデータを処理済にする...";
			this.menuItemMarkAll.Click += new System.EventHandler(this.menuItemMarkAll_Click);
			// 
			// menuItemSepa22
			// 
			this.menuItemSepa22.Index = 5;
			this.menuItemSepa22.Text = "-";
			// 
			// menuItemMarkStatus
			// 
			this.menuItemMarkStatus.Enabled = false;
			this.menuItemMarkStatus.Index = 6;
			this.menuItemMarkStatus.Text = "処理済件数の表示(&G)";
			this.menuItemMarkStatus.Click += new System.EventHandler(this.menuItemMarkStatus_Click);
			// 
			// menuItemHelp
			// 
			this.menuItemHelp.Index = 3;
			this.menuItemHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemHelpContents,
																						 this.menuItemAbout});
			this.menuItemHelp.Text = "ヘルプ(&H)";
			// 
			// menuItemHelpContents
			// 
			this.menuItemHelpContents.Index = 0;
			this.menuItemHelpContents.Text = "目次(&C)";
			this.menuItemHelpContents.Click += new System.EventHandler(this.menuItemHelpContents_Click);
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.Index = 1;
			this.menuItemAbout.Text = "ko_yomi について(&A)";
			this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.panelBase);
			this.panelMain.Controls.Add(this.panelSearch);
			this.panelMain.Controls.Add(this.panel2);
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain.Location = new System.Drawing.Point(0, 28);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(560, 314);
			this.panelMain.TabIndex = 0;
			// 
			// panelBase
			// 
			this.panelBase.Controls.Add(this.panelBrowse);
			this.panelBase.Controls.Add(this.panel3);
			this.panelBase.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelBase.Location = new System.Drawing.Point(200, 0);
			this.panelBase.Name = "panelBase";
			this.panelBase.Size = new System.Drawing.Size(360, 276);
			this.panelBase.TabIndex = 4;
			// 
			// panelBrowse
			// 
			this.panelBrowse.AutoScroll = true;
			this.panelBrowse.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelBrowse.Controls.Add(this.pictureBoxBase);
			this.panelBrowse.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelBrowse.Location = new System.Drawing.Point(0, 24);
			this.panelBrowse.Name = "panelBrowse";
			this.panelBrowse.Size = new System.Drawing.Size(360, 252);
			this.panelBrowse.TabIndex = 1;
			this.panelBrowse.Click += new System.EventHandler(this.panelBrowse_Click);
			// 
			// pictureBoxBase
			// 
			this.pictureBoxBase.BackColor = System.Drawing.SystemColors.Control;
			this.pictureBoxBase.Location = new System.Drawing.Point(0, 0);
			this.pictureBoxBase.Name = "pictureBoxBase";
			this.pictureBoxBase.Size = new System.Drawing.Size(100, 200);
			this.pictureBoxBase.TabIndex = 0;
			this.pictureBoxBase.TabStop = false;
			this.pictureBoxBase.Tag = "";
			this.pictureBoxBase.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxBase_MouseUp);
			this.pictureBoxBase.DoubleClick += new System.EventHandler(this.pictureBoxBase_DoubleClick);
			this.pictureBoxBase.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxBase_MouseMove);
			this.pictureBoxBase.MouseLeave += new System.EventHandler(this.pictureBoxBase_MouseLeave);
			this.pictureBoxBase.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxBase_MouseDown);
			this.pictureBoxBase.LocationChanged += new System.EventHandler(this.pictureBoxBase_LocationChanged);
			// 
			// panel3
			// 
			this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel3.Controls.Add(this.panel7);
			this.panel3.Controls.Add(this.panel6);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel3.Location = new System.Drawing.Point(0, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(360, 24);
			this.panel3.TabIndex = 3;
			// 
			// panel7
			// 
			this.panel7.Controls.Add(this.labelStatus);
			this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel7.Location = new System.Drawing.Point(0, 0);
			this.panel7.Name = "panel7";
			this.panel7.Size = new System.Drawing.Size(260, 20);
			this.panel7.TabIndex = 10;
			// 
			// labelStatus
			// 
			this.labelStatus.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelStatus.Location = new System.Drawing.Point(5, 5);
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.Size = new System.Drawing.Size(176, 16);
			this.labelStatus.TabIndex = 7;
			this.labelStatus.Text = "4,010件 ［済］ 4,010 / ［未］ 4,000";
			this.labelStatus.Visible = false;
			// 
			// panel6
			// 
			this.panel6.Controls.Add(this.labelColLine);
			this.panel6.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel6.Location = new System.Drawing.Point(260, 0);
			this.panel6.Name = "panel6";
			this.panel6.Size = new System.Drawing.Size(96, 20);
			this.panel6.TabIndex = 9;
			// 
			// labelColLine
			// 
			this.labelColLine.Location = new System.Drawing.Point(8, 5);
			this.labelColLine.Name = "labelColLine";
			this.labelColLine.Size = new System.Drawing.Size(84, 16);
			this.labelColLine.TabIndex = 8;
			this.labelColLine.Text = "100列 x 100行";
			this.labelColLine.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.labelColLine.Visible = false;
			// 
			// panelSearch
			// 
			this.panelSearch.BackColor = System.Drawing.SystemColors.Control;
			this.panelSearch.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelSearch.Controls.Add(this.buttonSelectGo);
			this.panelSearch.Controls.Add(this.groupBox1);
			this.panelSearch.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelSearch.Location = new System.Drawing.Point(0, 0);
			this.panelSearch.Name = "panelSearch";
			this.panelSearch.Size = new System.Drawing.Size(200, 276);
			this.panelSearch.TabIndex = 2;
			this.panelSearch.Click += new System.EventHandler(this.panelSearch_Click);
			// 
			// buttonSelectGo
			// 
			this.buttonSelectGo.Enabled = false;
			this.buttonSelectGo.Location = new System.Drawing.Point(116, 218);
			this.buttonSelectGo.Name = "buttonSelectGo";
			this.buttonSelectGo.Size = new System.Drawing.Size(72, 23);
			this.buttonSelectGo.TabIndex = 0;
			this.buttonSelectGo.Text = "実行";
			this.buttonSelectGo.Click += new System.EventHandler(this.buttonSelectGo_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.groupBox2);
			this.groupBox1.Controls.Add(this.textBoxSeq);
			this.groupBox1.Controls.Add(this.textBoxUtaNo);
			this.groupBox1.Controls.Add(this.comboBoxType);
			this.groupBox1.Controls.Add(this.radioButtonName2);
			this.groupBox1.Controls.Add(this.radioButtonName1);
			this.groupBox1.Controls.Add(this.comboBoxName);
			this.groupBox1.Controls.Add(this.checkBoxSeq);
			this.groupBox1.Controls.Add(this.checkBoxUtaNo);
			this.groupBox1.Controls.Add(this.checkBoxType);
			this.groupBox1.Controls.Add(this.checkBoxName);
			this.groupBox1.Location = new System.Drawing.Point(4, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(188, 200);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "検索条件";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.radioButtonSel3);
			this.groupBox2.Controls.Add(this.radioButtonSel2);
			this.groupBox2.Controls.Add(this.radioButtonSel1);
			this.groupBox2.Location = new System.Drawing.Point(8, 150);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(172, 40);
			this.groupBox2.TabIndex = 11;
			this.groupBox2.TabStop = false;
			// 
			// radioButtonSel3
			// 
			this.radioButtonSel3.Enabled = false;
			this.radioButtonSel3.Location = new System.Drawing.Point(128, 12);
			this.radioButtonSel3.Name = "radioButtonSel3";
			this.radioButtonSel3.Size = new System.Drawing.Size(36, 24);
			this.radioButtonSel3.TabIndex = 2;
			this.radioButtonSel3.Text = "済";
			// 
			// radioButtonSel2
			// 
			this.radioButtonSel2.Enabled = false;
			this.radioButtonSel2.Location = new System.Drawing.Point(64, 12);
			this.radioButtonSel2.Name = "radioButtonSel2";
			this.radioButtonSel2.Size = new System.Drawing.Size(60, 24);
			this.radioButtonSel2.TabIndex = 1;
			this.radioButtonSel2.Text = "未処理";
			// 
			// radioButtonSel1
			// 
			this.radioButtonSel1.Enabled = false;
			this.radioButtonSel1.Location = new System.Drawing.Point(8, 12);
			this.radioButtonSel1.Name = "radioButtonSel1";
			this.radioButtonSel1.Size = new System.Drawing.Size(56, 24);
			this.radioButtonSel1.TabIndex = 0;
			this.radioButtonSel1.Text = "すべて";
			// 
			// textBoxSeq
			// 
			this.textBoxSeq.Enabled = false;
			this.textBoxSeq.Location = new System.Drawing.Point(76, 127);
			this.textBoxSeq.Name = "textBoxSeq";
			this.textBoxSeq.Size = new System.Drawing.Size(72, 19);
			this.textBoxSeq.TabIndex = 10;
			this.textBoxSeq.Text = "";
			this.textBoxSeq.Visible = false;
			this.textBoxSeq.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxSeq_KeyDown);
			this.textBoxSeq.TextChanged += new System.EventHandler(this.textBoxSeq_TextChanged);
			// 
			// textBoxUtaNo
			// 
			this.textBoxUtaNo.Enabled = false;
			this.textBoxUtaNo.Location = new System.Drawing.Point(76, 102);
			this.textBoxUtaNo.Name = "textBoxUtaNo";
			this.textBoxUtaNo.Size = new System.Drawing.Size(72, 19);
			this.textBoxUtaNo.TabIndex = 7;
			this.textBoxUtaNo.Text = "";
			this.textBoxUtaNo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxUtaNo_KeyDown);
			this.textBoxUtaNo.TextChanged += new System.EventHandler(this.textBoxUtaNo_TextChanged);
			// 
			// comboBoxType
			// 
			this.comboBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxType.Enabled = false;
			this.comboBoxType.Location = new System.Drawing.Point(56, 70);
			this.comboBoxType.Name = "comboBoxType";
			this.comboBoxType.Size = new System.Drawing.Size(121, 20);
			this.comboBoxType.TabIndex = 5;
			this.comboBoxType.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBoxType_KeyDown);
			this.comboBoxType.SelectedIndexChanged += new System.EventHandler(this.comboBoxType_SelectedIndexChanged);
			// 
			// radioButtonName2
			// 
			this.radioButtonName2.Enabled = false;
			this.radioButtonName2.Location = new System.Drawing.Point(124, 42);
			this.radioButtonName2.Name = "radioButtonName2";
			this.radioButtonName2.Size = new System.Drawing.Size(56, 24);
			this.radioButtonName2.TabIndex = 3;
			this.radioButtonName2.Text = "を含む";
			// 
			// radioButtonName1
			// 
			this.radioButtonName1.Enabled = false;
			this.radioButtonName1.Location = new System.Drawing.Point(56, 42);
			this.radioButtonName1.Name = "radioButtonName1";
			this.radioButtonName1.Size = new System.Drawing.Size(64, 24);
			this.radioButtonName1.TabIndex = 2;
			this.radioButtonName1.Text = "で始まる";
			// 
			// comboBoxName
			// 
			this.comboBoxName.Enabled = false;
			this.comboBoxName.ImeMode = System.Windows.Forms.ImeMode.On;
			this.comboBoxName.Location = new System.Drawing.Point(56, 20);
			this.comboBoxName.Name = "comboBoxName";
			this.comboBoxName.Size = new System.Drawing.Size(121, 20);
			this.comboBoxName.TabIndex = 1;
			this.comboBoxName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBoxName_KeyDown);
			this.comboBoxName.TextChanged += new System.EventHandler(this.comboBoxName_TextChanged);
			// 
			// checkBoxSeq
			// 
			this.checkBoxSeq.Enabled = false;
			this.checkBoxSeq.Location = new System.Drawing.Point(8, 126);
			this.checkBoxSeq.Name = "checkBoxSeq";
			this.checkBoxSeq.Size = new System.Drawing.Size(76, 24);
			this.checkBoxSeq.TabIndex = 9;
			this.checkBoxSeq.Text = "付加番号";
			this.checkBoxSeq.Visible = false;
			// 
			// checkBoxUtaNo
			// 
			this.checkBoxUtaNo.Enabled = false;
			this.checkBoxUtaNo.Location = new System.Drawing.Point(8, 99);
			this.checkBoxUtaNo.Name = "checkBoxUtaNo";
			this.checkBoxUtaNo.Size = new System.Drawing.Size(80, 24);
			this.checkBoxUtaNo.TabIndex = 6;
			this.checkBoxUtaNo.Text = "関連番号";
			// 
			// checkBoxType
			// 
			this.checkBoxType.Enabled = false;
			this.checkBoxType.Location = new System.Drawing.Point(8, 68);
			this.checkBoxType.Name = "checkBoxType";
			this.checkBoxType.Size = new System.Drawing.Size(52, 24);
			this.checkBoxType.TabIndex = 4;
			this.checkBoxType.Text = "タイプ";
			// 
			// checkBoxName
			// 
			this.checkBoxName.Enabled = false;
			this.checkBoxName.Location = new System.Drawing.Point(8, 18);
			this.checkBoxName.Name = "checkBoxName";
			this.checkBoxName.Size = new System.Drawing.Size(52, 24);
			this.checkBoxName.TabIndex = 0;
			this.checkBoxName.Text = "読み";
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.SystemColors.Control;
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel2.Controls.Add(this.panel5);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel2.Location = new System.Drawing.Point(0, 276);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(560, 38);
			this.panel2.TabIndex = 0;
			this.panel2.Click += new System.EventHandler(this.panel2_Click);
			// 
			// panel5
			// 
			this.panel5.Controls.Add(this.buttonJump);
			this.panel5.Controls.Add(this.linkLabelMoveRight);
			this.panel5.Controls.Add(this.linkLabelMoveLeft);
			this.panel5.Controls.Add(this.linkLabelSeqDirect);
			this.panel5.Controls.Add(this.comboBoxSeqFlag);
			this.panel5.Controls.Add(this.buttonSeqCurrent);
			this.panel5.Controls.Add(this.buttonSeqPrev);
			this.panel5.Controls.Add(this.buttonSeqNext);
			this.panel5.Controls.Add(this.textBoxSeqDirect);
			this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel5.Location = new System.Drawing.Point(108, 0);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(448, 34);
			this.panel5.TabIndex = 8;
			// 
			// buttonJump
			// 
			this.buttonJump.BackColor = System.Drawing.SystemColors.Control;
			this.buttonJump.Enabled = false;
			this.buttonJump.Location = new System.Drawing.Point(4, 5);
			this.buttonJump.Name = "buttonJump";
			this.buttonJump.Size = new System.Drawing.Size(80, 24);
			this.buttonJump.TabIndex = 0;
			this.buttonJump.Text = "ジャンプリスト";
			this.buttonJump.Click += new System.EventHandler(this.buttonJump_Click);
			// 
			// linkLabelMoveRight
			// 
			this.linkLabelMoveRight.Enabled = false;
			this.linkLabelMoveRight.Location = new System.Drawing.Point(224, 11);
			this.linkLabelMoveRight.Name = "linkLabelMoveRight";
			this.linkLabelMoveRight.Size = new System.Drawing.Size(20, 16);
			this.linkLabelMoveRight.TabIndex = 4;
			this.linkLabelMoveRight.TabStop = true;
			this.linkLabelMoveRight.Text = "＞";
			this.linkLabelMoveRight.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelMoveRight_LinkClicked);
			// 
			// linkLabelMoveLeft
			// 
			this.linkLabelMoveLeft.Enabled = false;
			this.linkLabelMoveLeft.Location = new System.Drawing.Point(200, 11);
			this.linkLabelMoveLeft.Name = "linkLabelMoveLeft";
			this.linkLabelMoveLeft.Size = new System.Drawing.Size(20, 16);
			this.linkLabelMoveLeft.TabIndex = 3;
			this.linkLabelMoveLeft.TabStop = true;
			this.linkLabelMoveLeft.Text = "＜";
			this.linkLabelMoveLeft.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelMoveLeft_LinkClicked);
			// 
			// linkLabelSeqDirect
			// 
			this.linkLabelSeqDirect.Enabled = false;
			this.linkLabelSeqDirect.Location = new System.Drawing.Point(140, 11);
			this.linkLabelSeqDirect.Name = "linkLabelSeqDirect";
			this.linkLabelSeqDirect.Size = new System.Drawing.Size(56, 16);
			this.linkLabelSeqDirect.TabIndex = 2;
			this.linkLabelSeqDirect.TabStop = true;
			this.linkLabelSeqDirect.Text = "番号指定";
			this.linkLabelSeqDirect.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelSeqDirect_LinkClicked);
			// 
			// comboBoxSeqFlag
			// 
			this.comboBoxSeqFlag.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSeqFlag.Enabled = false;
			this.comboBoxSeqFlag.Items.AddRange(new object[] {
																 "すべて",
																 "未処理のみ",
																 "処理済のみ"});
			this.comboBoxSeqFlag.Location = new System.Drawing.Point(248, 7);
			this.comboBoxSeqFlag.Name = "comboBoxSeqFlag";
			this.comboBoxSeqFlag.Size = new System.Drawing.Size(80, 20);
			this.comboBoxSeqFlag.TabIndex = 5;
			this.comboBoxSeqFlag.SelectedIndexChanged += new System.EventHandler(this.comboBoxSeqFlag_SelectedIndexChanged);
			// 
			// buttonSeqCurrent
			// 
			this.buttonSeqCurrent.BackColor = System.Drawing.SystemColors.Control;
			this.buttonSeqCurrent.Enabled = false;
			this.buttonSeqCurrent.Location = new System.Drawing.Point(368, 6);
			this.buttonSeqCurrent.Name = "buttonSeqCurrent";
			this.buttonSeqCurrent.Size = new System.Drawing.Size(40, 24);
			this.buttonSeqCurrent.TabIndex = 7;
			this.buttonSeqCurrent.Text = "1234";
			this.buttonSeqCurrent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonSeqCurrent.Click += new System.EventHandler(this.buttonSeqCurrent_Click);
			// 
			// buttonSeqPrev
			// 
			this.buttonSeqPrev.BackColor = System.Drawing.SystemColors.Control;
			this.buttonSeqPrev.Enabled = false;
			this.buttonSeqPrev.Location = new System.Drawing.Point(336, 6);
			this.buttonSeqPrev.Name = "buttonSeqPrev";
			this.buttonSeqPrev.Size = new System.Drawing.Size(24, 24);
			this.buttonSeqPrev.TabIndex = 6;
			this.buttonSeqPrev.Text = "＜";
			this.buttonSeqPrev.Click += new System.EventHandler(this.buttonSeqPrev_Click);
			// 
			// buttonSeqNext
			// 
			this.buttonSeqNext.BackColor = System.Drawing.SystemColors.Control;
			this.buttonSeqNext.Enabled = false;
			this.buttonSeqNext.Location = new System.Drawing.Point(416, 6);
			this.buttonSeqNext.Name = "buttonSeqNext";
			this.buttonSeqNext.Size = new System.Drawing.Size(24, 24);
			this.buttonSeqNext.TabIndex = 8;
			this.buttonSeqNext.Text = "＞";
			this.buttonSeqNext.Click += new System.EventHandler(this.buttonSeqNext_Click);
			// 
			// textBoxSeqDirect
			// 
			this.textBoxSeqDirect.Enabled = false;
			this.textBoxSeqDirect.Location = new System.Drawing.Point(92, 7);
			this.textBoxSeqDirect.MaxLength = 5;
			this.textBoxSeqDirect.Name = "textBoxSeqDirect";
			this.textBoxSeqDirect.Size = new System.Drawing.Size(44, 19);
			this.textBoxSeqDirect.TabIndex = 1;
			this.textBoxSeqDirect.Text = "";
			this.textBoxSeqDirect.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxSeqDirect.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxSeqDirect_KeyDown);
			// 
			// contextMenuBrowse
			// 
			this.contextMenuBrowse.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.menuItemDone,
																							  this.menuItemP1,
																							  this.menuItemShowUta,
																							  this.menuItemShowDataInfo,
																							  this.menuItemSepaP2,
																							  this.menuItemSave2});
			this.contextMenuBrowse.Popup += new System.EventHandler(this.contextMenuBrowse_Popup);
			// 
			// menuItemDone
			// 
			this.menuItemDone.Index = 0;
			this.menuItemDone.Text = "処理済にする";
			this.menuItemDone.Click += new System.EventHandler(this.menuItemDone_Click);
			// 
			// menuItemP1
			// 
			this.menuItemP1.Index = 1;
			this.menuItemP1.Text = "-";
			// 
			// menuItemShowUta
			// 
			this.menuItemShowUta.Index = 2;
			this.menuItemShowUta.Text = "関連画像表示";
			this.menuItemShowUta.Click += new System.EventHandler(this.menuItemShowUta_Click);
			// 
			// menuItemShowDataInfo
			// 
			this.menuItemShowDataInfo.Index = 3;
			this.menuItemShowDataInfo.Text = "データ情報表示";
			this.menuItemShowDataInfo.Click += new System.EventHandler(this.menuItemShowDataInfo_Click);
			// 
			// menuItemSepaP2
			// 
			this.menuItemSepaP2.Index = 4;
			this.menuItemSepaP2.Text = "-";
			// 
			// menuItemSave2
			// 
			this.menuItemSave2.Enabled = false;
			this.menuItemSave2.Index = 5;
			this.menuItemSave2.Text = "保存";
			this.menuItemSave2.Click += new System.EventHandler(this.menuItemSave2_Click);
			// 
			// toolBarMain
			// 
			this.toolBarMain.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBarMain.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						   this.toolBarButtonSearch,
																						   this.toolBarButtonMouseInfo,
																						   this.toolBarButtonSepa1,
																						   this.toolBarButtonOpen,
																						   this.toolBarButtonSave,
																						   this.toolBarButtonExtract,
																						   this.toolBarButtonSepa2,
																						   this.toolBarButtonUnMark,
																						   this.toolBarButtonMark,
																						   this.toolBarButtonUnMarkAll,
																						   this.toolBarButtonMarkAll,
																						   this.toolBarButtonMarkStatus,
																						   this.toolBarButtonSepa3,
																						   this.toolBarButtonDisp,
																						   this.toolBarButtonDisp2,
																						   this.toolBarButtonSepa4,
																						   this.toolBarButtonRefresh,
																						   this.toolBarButtonSepa5,
																						   this.toolBarButtonColor});
			this.toolBarMain.ButtonSize = new System.Drawing.Size(16, 16);
			this.toolBarMain.DropDownArrows = true;
			this.toolBarMain.ImageList = this.imageList1;
			this.toolBarMain.Location = new System.Drawing.Point(0, 0);
			this.toolBarMain.Name = "toolBarMain";
			this.toolBarMain.ShowToolTips = true;
			this.toolBarMain.Size = new System.Drawing.Size(560, 28);
			this.toolBarMain.TabIndex = 1;
			this.toolBarMain.Wrappable = false;
			this.toolBarMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarMain_ButtonClick);
			// 
			// toolBarButtonSearch
			// 
			this.toolBarButtonSearch.ImageIndex = 0;
			this.toolBarButtonSearch.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.toolBarButtonSearch.Tag = "1";
			this.toolBarButtonSearch.ToolTipText = "検索パネルの表示";
			// 
			// toolBarButtonMouseInfo
			// 
			this.toolBarButtonMouseInfo.ImageIndex = 1;
			this.toolBarButtonMouseInfo.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.toolBarButtonMouseInfo.Tag = "2";
			this.toolBarButtonMouseInfo.ToolTipText = "マウスの動きに合わせて情報を表示";
			// 
			// toolBarButtonSepa1
			// 
			this.toolBarButtonSepa1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButtonSepa1.Tag = "0";
			// 
			// toolBarButtonOpen
			// 
			this.toolBarButtonOpen.ImageIndex = 2;
			this.toolBarButtonOpen.Tag = "3";
			this.toolBarButtonOpen.ToolTipText = "開く";
			// 
			// toolBarButtonSave
			// 
			this.toolBarButtonSave.Enabled = false;
			this.toolBarButtonSave.ImageIndex = 3;
			this.toolBarButtonSave.Tag = "4";
			this.toolBarButtonSave.ToolTipText = "保存";
			// 
			// toolBarButtonExtract
			// 
			this.toolBarButtonExtract.Enabled = false;
			this.toolBarButtonExtract.ImageIndex = 4;
			this.toolBarButtonExtract.Tag = "5";
			this.toolBarButtonExtract.ToolTipText = "サブセットの作成";
			// 
			// toolBarButtonSepa2
			// 
			this.toolBarButtonSepa2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButtonSepa2.Tag = "0";
			// 
			// toolBarButtonUnMark
			// 
			this.toolBarButtonUnMark.Enabled = false;
			this.toolBarButtonUnMark.ImageIndex = 5;
			this.toolBarButtonUnMark.Tag = "8";
			this.toolBarButtonUnMark.ToolTipText = "表示データを一括で未処理にする";
			// 
			// toolBarButtonMark
			// 
			this.toolBarButtonMark.Enabled = false;
			this.toolBarButtonMark.ImageIndex = 6;
			this.toolBarButtonMark.Tag = "9";
			this.toolBarButtonMark.ToolTipText = "表示データを一括で処理済にする";
			// 
			// toolBarButtonUnMarkAll
			// 
			this.toolBarButtonUnMarkAll.Enabled = false;
			this.toolBarButtonUnMarkAll.ImageIndex = 7;
			this.toolBarButtonUnMarkAll.Tag = "10";
			this.toolBarButtonUnMarkAll.ToolTipText = "すべてのデータを未処理にする";
			// 
			// toolBarButtonMarkAll
			// 
			this.toolBarButtonMarkAll.Enabled = false;
			this.toolBarButtonMarkAll.ImageIndex = 8;
			this.toolBarButtonMarkAll.Tag = "11";
			this.toolBarButtonMarkAll.ToolTipText = "すべてのデータを処理済にする";
			// 
			// toolBarButtonMarkStatus
			// 
			this.toolBarButtonMarkStatus.Enabled = false;
			this.toolBarButtonMarkStatus.ImageIndex = 9;
			this.toolBarButtonMarkStatus.Tag = "12";
			this.toolBarButtonMarkStatus.ToolTipText = "処理済件数の表示";
			// 
			// toolBarButtonSepa3
			// 
			this.toolBarButtonSepa3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButtonSepa3.Tag = "0";
			// 
			// toolBarButtonDisp
			// 
			this.toolBarButtonDisp.ImageIndex = 10;
			this.toolBarButtonDisp.Tag = "6";
			this.toolBarButtonDisp.ToolTipText = "画像とテキスト画面の最小化";
			// 
			// toolBarButtonDisp2
			// 
			this.toolBarButtonDisp2.ImageIndex = 11;
			this.toolBarButtonDisp2.Tag = "7";
			this.toolBarButtonDisp2.ToolTipText = "画像とテキスト画面を元のサイズに戻す";
			// 
			// toolBarButtonSepa4
			// 
			this.toolBarButtonSepa4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButtonSepa4.Tag = "0";
			// 
			// toolBarButtonRefresh
			// 
			this.toolBarButtonRefresh.ImageIndex = 12;
			this.toolBarButtonRefresh.Tag = "13";
			this.toolBarButtonRefresh.ToolTipText = "画面のリフレッシュ";
			// 
			// toolBarButtonSepa5
			// 
			this.toolBarButtonSepa5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButtonSepa5.Tag = "0";
			// 
			// toolBarButtonColor
			// 
			this.toolBarButtonColor.ImageIndex = 13;
			this.toolBarButtonColor.Tag = "14";
			this.toolBarButtonColor.ToolTipText = "色の設定";
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(560, 342);
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.toolBarMain);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.KeyPreview = true;
			this.Menu = this.mainMenu1;
			this.MinimumSize = new System.Drawing.Size(488, NormalWindowMinHeight);
			this.Name = "MainForm";
			this.Text = "ko_yomi";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
			this.Resize += new System.EventHandler(this.MainForm_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.Move += new System.EventHandler(this.MainForm_Move);
			this.panelMain.ResumeLayout(false);
			this.panelBase.ResumeLayout(false);
			this.panelBrowse.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel7.ResumeLayout(false);
			this.panel6.ResumeLayout(false);
			this.panelSearch.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.ResumeLayout(false);

		}
#endregion

// ここから追加コーディング

		#region パブリック メソッド

		public void mMyInit()
		{
			// Second-stage setup: builds the message and drawing objects, restores the window and
			// search state from the config, and reopens the last dataset and its last view unless
			// the config says not to.
			bDispImageForm = false;
			bDispTextForm = false;
			bDispJumpListForm = false;

			fileNameArray = new System.Collections.ArrayList();

			msgObj = new MyMsg();

			// The drawing object gets the messages, config and form font, and its frame images are
			// built before any dataset is loaded.
			drwObj = new MyDrawing(msgObj, cfgObj, this.Font);
			drwObj.CreateFrameImage();
			drwObj.CreateSubFrameImage();

			if(cfgObj.SearchPanelDisp == true)
				panelSearch.Visible = true;
			else
				panelSearch.Visible = false;

			this.Location = cfgObj.WindowLocation;
			this.Size = cfgObj.WindowSize;

			NoDataWindowMinHeight = 0;
			// Read before WindowState is restored, while the form still has the size just set from
			// the config.
			saveOuterAreaHeight = (this.Size.Height - this.ClientSize.Height);

			this.WindowState = (FormWindowState)cfgObj.WindowState;
			lastWindowState = cfgObj.WindowState;

			toolBarButtonSearch.Pushed = cfgObj.SearchPanelDisp;
			menuItemSearch.Checked = toolBarButtonSearch.Pushed;

			toolBarButtonMouseInfo.Pushed = cfgObj.MouseInfo;
			menuItemMouseInfo.Checked = toolBarButtonMouseInfo.Pushed;

			pictureBoxBase.Tag = 0;

			// Fills the search and navigation controls from the config; bNoReEnt is held inside it
			// so the change handlers do not react.
			mBuildSelected();

			// Stays set until the end of MainForm_Load, so the replayed view below is not
			// interrupted by the result-limit prompt and a large result stays undrawn.
			bOnLoad = true;

			bool bRet;
			// Seq_LastAction records the last view: 0 means by related number (mSelect2), 1 means
			// a search (mSelect), and a negative value means nothing is replayed.
			if(cfgObj.NoReOpen == false && cfgObj.LastDatasetName.Length > 0)
			{
				bRet = mOpenDataset();
				if(bRet == true && cfgObj.NoReAct == false && cfgObj.Seq_LastAction >= 0)
				{
					if(cfgObj.Seq_LastAction == 0)
					{
						mSelect2(cfgObj.Seq_Last);
					}
					else
					{
						// 記憶したのは検索実行
						if((checkBoxName.Checked == true || checkBoxType.Checked == true || checkBoxUtaNo.Checked == true)
						   || (cfgObj.Select_Seq_VisibleFlag == true && checkBoxSeq.Checked == true))
						{
							// Replays the search, then opens the image and text for the last
							// related number shown.
							mSelect();
							mShowImage(cfgObj.Seq_Last);
						}
						else
						{
							// With no search criterion checked a replayed search would fail, so
							// the view falls back to a related-number lookup and records that
							// action instead.
							cfgObj.Seq_LastAction = 0;
							mSelect2(cfgObj.Seq_Last);
						}
					}
				}

				if(cfgObj.JL_bDispOnStart == true)
				{
					mShowJumpList();
				}
			}
		}

		public void PanelSelect()
		{
			// Puts focus on the browse panel; MainForm_KeyDown handles navigation keys only while
			// panelBrowse is the active control.
			panelBrowse.Select();
		}

		#endregion

		#region プライベート メソッド

		/// <summary>
		/// Loads the dataset named by cfgObj.LastDatasetName and switches menus, toolbar, panels
		/// and window size to match whether it has elements.
		/// </summary>
		private bool mOpenDataset()
		{
			// データセットを開く
			mClearMemory();
			// On failure the stored name is cleared so the next start does not try the same
			// dataset again.
			if(mBuildMemory() == false)
			{
				cfgObj.LastDatasetName = string.Empty;
				return false;
			}

			// The drawing object keeps the index and image buffer used for every later draw, so it
			// must be set after mBuildMemory has replaced them.
			drwObj.SetDataset(this.DataControlBlock, this.Bmpset);

			// タイトルバーを変更
			this.Text = msgObj.GetString(2) + cfgObj.LastDatasetName;

			// メニュー、ツールバーを設定
			menuItemClose.Enabled = true;
			// Save commands stay off until a mark changes.
			menuItemSave.Enabled = false;
			menuItemSave2.Enabled = false;
			toolBarButtonSave.Enabled = false;
			menuItemExtract.Enabled = true;
			toolBarButtonExtract.Enabled = true;
			menuItemLinkInfo.Enabled = true;
			toolBarButtonMarkAll.Enabled = true;
			menuItemMarkAll.Enabled = true;
			menuItemMarkStatus.Enabled = true;
			toolBarButtonMarkStatus.Enabled = true;

			mEnableSelected(true);

			// The element count comes from the index header, which the subset code also sets.
			if(DataControlBlock.dsh.Elements > 0)
			{
				this.MinimumSize = new System.Drawing.Size(
					this.MinimumSize.Width, NormalWindowMinHeight);
				toolBarButtonSearch.Enabled = true;
				toolBarButtonMouseInfo.Enabled = true;
				toolBarButtonUnMarkAll.Enabled = true;
				menuItemUnMarkAll.Enabled = true;
				menuItemExport.Enabled = true;
				panelBase.Visible = true;
				panelSearch.Visible = cfgObj.SearchPanelDisp;
			}
			else
			{
				// During startup MainForm_Load decides the window size, so the minimum size and
				// shrink are only applied when the dataset is opened from the menu.
				if(bOnLoad == false)
				{
					this.MinimumSize = new System.Drawing.Size(
						this.MinimumSize.Width, NoDataWindowMinHeight);
				}
				toolBarButtonSearch.Enabled = false;
				toolBarButtonMouseInfo.Enabled = false;
				toolBarButtonUnMarkAll.Enabled = false;
				menuItemUnMarkAll.Enabled = false;
				menuItemExport.Enabled = false;
				panelBase.Visible = false;
				panelSearch.Visible = false;

				if(bOnLoad == false)
				{
					this.Size = new System.Drawing.Size(
						this.MinimumSize.Width, this.MinimumSize.Height);

					panelBrowse.Select();
				}
			}

			// Rebuilt for each dataset because UtaNoCol comes from that dataset's link list.
			imgFileNameFormat = new string('0', lnkObj.UtaNoCol);

			// Pulls the direct-entry and current numbers into the new dataset's related-number
			// range.
			mAdjustSeq();

			// After a menu open the last action becomes "none" and the remembered number becomes
			// the current navigation number.
			if(bOnLoad == false)
			{
				// 開き直しは、シーケンス
				cfgObj.Seq_LastAction = -1;
				cfgObj.Seq_Last = cfgObj.Seq_Current;
			}

			bDirty = false;

			return true;
		}

		/// <summary>
		/// Closes the open dataset: unless bDontSave is true, unsaved marks are auto-saved or saved
		/// after a Yes answer, then windows, drawing state, memory and commands are reset.
		/// </summary>
		public void CloseDataset(bool bDontSave)
		{
			if(bDontSave == false && bDirty == true)
			{
				if(cfgObj.AutoSave == true)
				{
					mSaveDataset();
				}
				else
				{
					DialogResult dlgRet;
					dlgRet = msgObj.ShowCfm(11);
					if(dlgRet == DialogResult.Yes)
					{
						mSaveDataset();
					}
				}
			}

			// Companion windows show files of the dataset being closed, so they are closed first.
			if(bDispImageForm == true)
				imgForm.Close();

			if(bDispTextForm == true)
				txtForm.Close();

			menuItemDisp.Enabled = false;
			menuItemDisp2.Enabled = false;
			toolBarButtonDisp.Enabled = false;
			toolBarButtonDisp2.Enabled = false;

			mShowEmptyPanel();

			// The drawing object drops its references before mClearMemory closes Bmpset and clears
			// the index.
			drwObj.ReleaseDataset();
			mClearMemory();
			// Clears the remembered name; callers that need it afterwards (MainForm_Closing,
			// menuItemOpen_Click) save it and put it back around this call.
			cfgObj.LastDatasetName = String.Empty;
			this.Text = msgObj.GetString(1);
			menuItemClose.Enabled = false;
			menuItemSave.Enabled = false;
			menuItemSave2.Enabled = false;
			toolBarButtonSave.Enabled = false;
			menuItemExtract.Enabled = false;
			toolBarButtonExtract.Enabled = false;
			menuItemLinkInfo.Enabled = false;
			toolBarButtonUnMarkAll.Enabled = false;
			menuItemUnMarkAll.Enabled = false;
			toolBarButtonMarkAll.Enabled = false;
			menuItemMarkAll.Enabled = false;
			toolBarButtonMarkStatus.Enabled = false;
			menuItemMarkStatus.Enabled = false;
			toolBarButtonUnMark.Enabled = false;
			menuItemUnMark.Enabled = false;
			toolBarButtonMark.Enabled = false;
			menuItemMark.Enabled = false;
			toolBarButtonRefresh.Enabled = false;
			menuItemRefresh.Enabled = false;
			menuItemExport.Enabled = false;

			mEnableSelected(false);

			bDirty = false;
		}

		/// <summary>
		/// Writes the in-memory index back to the .idx file through a backup: the old .bak is
		/// deleted, the current .idx is renamed to .bak, a new .idx is written, then the .bak is
		/// deleted.
		/// </summary>
		public bool mSaveDataset()
		{
			if(cfgObj.LastDatasetName.Length == 0)
				return false;

			string s;
			s = cfgObj.DataFolders[0];
			if(s[s.Length - 1] != '\\')
				s = s + "\\";

			// Also overwrites the shared indexPath field.
			indexPath = s + cfgObj.LastDatasetName + ".idx";
			string backup;
			backup = s + cfgObj.LastDatasetName + ".bak";

			// File.Move throws when the destination already exists, so a leftover .bak is removed
			// first.
			if(File.Exists(backup))
			{
				try
				{
					File.Delete(backup);
				}
				catch
				{
					msgObj.ShowError(19);
					return false;
				}
			}

			try
			{
				// The current index is moved aside rather than overwritten; if creating or writing
				// the new file fails below, the previous index remains in the .bak file.
				File.Move(indexPath, backup);
			}
			catch
			{
				msgObj.ShowError(19);
				return false;
			}


			try
			{
				indexStream = new FileStream(indexPath, System.IO.FileMode.Create, FileAccess.Write, FileShare.None);
				indexWriter = new BinaryWriter(indexStream);
			}
			catch
			{
				msgObj.ShowError(3);
				return false;
			}

			// DSControl.Save writes the header and elements; the writer is closed on both
			// outcomes.
			if(DataControlBlock.Save(indexWriter) == false)
			{
				msgObj.ShowError(4);
				indexWriter.Close();
				return false;
			}

			indexWriter.Close();

			try
			{
				// Reached only after a full write, so the backup is no longer needed.
				File.Delete(backup);
			}
			catch
			{
				msgObj.ShowError(17);
				return false;
			}

			// Marks the dataset clean again: save commands off and the '*' removed from the title.
			bDirty = false;
			menuItemSave.Enabled = false;
			menuItemSave2.Enabled = false;
			toolBarButtonSave.Enabled = false;
			this.Text = msgObj.GetString(2) + cfgObj.LastDatasetName;

			return true;
		}

		/// <summary>
		/// Loads the three data files into memory: index first (which also opens the streams), then
		/// names, then images; images are skipped if names fail, and the three streams are closed
		/// on either result.
		/// </summary>
		private bool mBuildMemory()
		{
			// データファイル３つを、メモリにコピー

			// 索引
			if(mFilePrepareRead(cfgObj.LastDatasetName, ref DataControlBlock)
				== false)
				return false;

			// 件名
			bool bRet;
			bRet = true;
			if(mMakeNameset(ref this.Nameset) == false)
				bRet = false;

			// 画像
			if(bRet == true)
			{
				if(mMakeBmpset(ref this.Bmpset) == false)
					bRet = false;
			}

			indexReader.Close();
			dataStream.Close();
			nameStream.Close();

			return bRet;
		}

		/// <summary>
		/// Releases the loaded dataset: closes the image buffer, empties the names, clears the
		/// index, drops the link list and zeroes the browse counters.
		/// </summary>
		private void mClearMemory()
		{
			if(Bmpset != null)
			{
				Bmpset.Close();
			}
			if(Nameset != null)
			{
				Nameset.Length = 0;
			}
			if(DataControlBlock != null)
			{
				DataControlBlock.Clear();
			}
			if(lnkObj != null)
			{
				// Leaving lnkObj null makes mSeqDirect, mSeqMove and mAdjustSeq return early until
				// a dataset is loaded again.
				lnkObj = null;
			}

			brwsCount = 0;
			brwsNoMarkCount = 0;
			brwsMarkCount = 0;
		}

		/// <summary>
		/// Builds the .idx, .dat, .nam and .lst paths for the name in the first data folder, checks
		/// that the first three exist, parses the index into a new DSControl through cb, opens the
		/// data and name streams, and loads the link list.
		/// </summary>
		private bool mFilePrepareRead(string name, ref DSControl cb)
		{
			// アクセスを読み込み専用にして、索引をメモリに載せる

			string gname;

			gname = cfgObj.DataFolders[0];
			if(gname[gname.Length - 1] != '\\')
				gname = gname + "\\";

			indexPath = gname + name + ".idx";
			dataPath = gname + name + ".dat";
			namePath = gname + name + ".nam";
			string linkPath;
			linkPath = gname + name + ".lst";

			// Only the three data files are checked up front; a missing or broken .lst file shows
			// up as a failure of ListConfig.Load below.
			if(System.IO.File.Exists(indexPath) == false)
			{
				msgObj.ShowError(12, "\n" + indexPath);
				return false;
			}
			if(System.IO.File.Exists(dataPath) == false)
			{
				msgObj.ShowError(12, "\n" + dataPath);
				return false;
			}
			if(System.IO.File.Exists(namePath) == false)
			{
				msgObj.ShowError(12, "\n" + namePath);
				return false;
			}

			try
			{
				// Read access with FileShare.ReadWrite, so other processes may keep the files open
				// for reading or writing.
				indexStream = new FileStream(indexPath, System.IO.FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				indexReader = new BinaryReader(indexStream);
				cb = new DSControl();
				// cb is replaced by a fresh DSControl before parsing, so on failure
				// DataControlBlock refers to an object that did not finish loading.
				if(cb.Create(indexReader) == false)
				{
					msgObj.ShowError(14);
					indexReader.Close();
					return false;
				}
			}
			catch
			{
				msgObj.ShowError(13, "\n" + indexPath);
				if(indexStream != null)
					indexStream.Close();
				return false;
			}

			try
			{
				dataStream = new FileStream(dataPath, System.IO.FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			}
			catch
			{
				msgObj.ShowError(13, "\n" + dataPath);
				indexReader.Close();
				return false;
			}

			try
			{
				nameStream = new FileStream(namePath, System.IO.FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			}
			catch
			{
				msgObj.ShowError(13, "\n" + namePath);
				indexReader.Close();
				dataStream.Close();
				return false;
			}

			try
			{
				lnkObj = new ListConfig(linkPath);
				lnkObj.Load();
			}
			catch
			{
				msgObj.ShowError(13, "\n" + linkPath);
				indexReader.Close();
				dataStream.Close();
				nameStream.Close();
				return false;
			}

			return true;
		}

		/// <summary>
		/// Reads the whole name stream as text through a StreamReader with the default UTF-8
		/// decoding and byte-order-mark detection; names are later cut from this string by
		/// character offsets.
		/// </summary>
		private bool mMakeNameset(ref StringBuilder nameset)
		{
			// 件名を読み込む
			try
			{
				StreamReader namestr = new StreamReader(nameStream);
				nameset = new StringBuilder(namestr.ReadToEnd());
			}
			catch
			{
				msgObj.ShowError(15, "\n" + namePath);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Copies the whole data file into a MemoryStream whose capacity is the file length, so the
		/// file length must fit in an int.
		/// </summary>
		private bool mMakeBmpset(ref MemoryStream bmpset)
		{
			// 画像を読み込む
			try
			{
				bmpset = new MemoryStream( (int)dataStream.Length);
				byte[] bmp = new byte[dataStream.Length];
				dataStream.Read(bmp, 0, (int)dataStream.Length);
				bmpset.Write(bmp, 0, (int)dataStream.Length);
			}
			catch
			{
				msgObj.ShowError(15, "\n" + dataPath);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Handles a typed related number: the text is trimmed and parsed, then checked against the
		/// link list's UtaNoMin..UtaNoMax; with a range of 1..100, "150" or "abc" returns false and
		/// nothing changes.
		/// </summary>
		private bool mSeqDirect(string txt)
		{
			int iUtaNo;
			try
			{
				iUtaNo = Int32.Parse(txt.Trim());
			}
			catch
			{
				return false;
			}

			if(lnkObj == null || iUtaNo < 0 || iUtaNo < lnkObj.UtaNoMin ||
				iUtaNo > lnkObj.UtaNoMax)
				return false;

			// Only the direct number is stored; the current navigation number (Seq_Current) is
			// left as it was.
			cfgObj.Seq_Direct = iUtaNo;
			mSelect2(cfgObj.Seq_Direct);

			return true;
		}

		/// <summary>
		/// Moves the current navigation number to newseq and shows its elements; at the range ends
		/// the move is refused, so with UtaNoMin 1 and Seq_Current 1 the previous button leaves
		/// everything unchanged.
		/// </summary>
		private bool mSeqMove(int newseq)
		{
			if(lnkObj == null || newseq < 0 || newseq < lnkObj.UtaNoMin ||
				newseq > lnkObj.UtaNoMax)
				return false;

			// Refused while another operation holds the guard, before any state is changed.
			if(bNoReEnt == true)
				return false;

			cfgObj.Seq_Current = newseq;
			buttonSeqCurrent.Text = newseq.ToString();

			if(mSelect2(cfgObj.Seq_Current) == false)
				return false;

			return true;
		}

		/// <summary>
		/// Copies the saved search and navigation settings from the config into the controls while
		/// holding bNoReEnt, so the change handlers do not auto-check boxes or store values.
		/// </summary>
		private void mBuildSelected()
		{
			bNoReEnt = true;
			if(cfgObj.Select_Name != null && cfgObj.Select_Name.Length > 0)
			{
				comboBoxName.Items.AddRange(cfgObj.Select_Name);
				// The first history entry is the most recent search string.
				comboBoxName.Text = comboBoxName.Items[0].ToString();
			}

			comboBoxType.Items.AddRange(MyDATASet.DSControl.mojitypelong);
			// The saved type index is used only if it falls inside the list loaded from
			// DSControl.mojitypelong.
			if(cfgObj.Select_Type >= 0 && cfgObj.Select_Type < comboBoxType.Items.Count)
			{
				comboBoxType.SelectedIndex = cfgObj.Select_Type;
				comboBoxType.Text = comboBoxType.Items[cfgObj.Select_Type].ToString();
			}

			if(cfgObj.Select_Seq != null && cfgObj.Select_Seq.Length > 0)
			{
				textBoxSeq.Text = cfgObj.Select_Seq;
			}

			if(cfgObj.Select_UtaNo != null && cfgObj.Select_UtaNo.Length > 0)
			{
				textBoxUtaNo.Text = cfgObj.Select_UtaNo;
			}

			checkBoxName.Checked = cfgObj.Select_NameFlag;

			if(cfgObj.Select_BeginWith == true)
				radioButtonName1.Checked = true;
			else
				radioButtonName2.Checked = true;

			checkBoxType.Checked = cfgObj.Select_TypeFlag;
			checkBoxSeq.Checked = cfgObj.Select_SeqFlag;
			checkBoxUtaNo.Checked = cfgObj.Select_UtaNoFlag;

			// Select_TgtFlag 1 selects unprocessed only, 2 processed only, and any other value
			// all; mSaveSelected writes the same mapping back.
			if(cfgObj.Select_TgtFlag == 1)
				radioButtonSel2.Checked = true;
			else if(cfgObj.Select_TgtFlag == 2)
				radioButtonSel3.Checked = true;
			else
				radioButtonSel1.Checked = true;

			textBoxSeqDirect.Text = cfgObj.Seq_Direct.ToString();
			// Seq_Flag selects the entry in the three-item filter list; the same value is read by
			// mMakeSelectedList2 (1 unprocessed only, 2 processed only).
			comboBoxSeqFlag.SelectedIndex = cfgObj.Seq_Flag;
			buttonSeqCurrent.Text = cfgObj.Seq_Current.ToString();
			bNoReEnt = false;
		}

		/// <summary>
		/// Copies the search controls back into the config so MainForm_Closing can persist them;
		/// the type index is stored only when an entry is selected.
		/// </summary>
		private void mSaveSelected()
		{
			if(comboBoxName.Items.Count > 0)
			{
				cfgObj.Select_Name = new string[comboBoxName.Items.Count];
				comboBoxName.Items.CopyTo(cfgObj.Select_Name, 0);
			}
			cfgObj.Select_NameFlag = checkBoxName.Checked;

			cfgObj.Select_BeginWith = radioButtonName1.Checked;

			cfgObj.Select_TypeFlag = checkBoxType.Checked;

			cfgObj.Select_SeqFlag = checkBoxSeq.Checked;
			cfgObj.Select_UtaNoFlag = checkBoxUtaNo.Checked;

			if(comboBoxName.Items.Count > 0)
			{
				cfgObj.Select_Name = new string[comboBoxName.Items.Count];
				comboBoxName.Items.CopyTo(cfgObj.Select_Name, 0);
			}
			if(comboBoxType.SelectedIndex >= 0)
			{
				cfgObj.Select_Type = comboBoxType.SelectedIndex;
			}
			cfgObj.Select_Seq = textBoxSeq.Text;
			cfgObj.Select_UtaNo = textBoxUtaNo.Text;

			if(radioButtonSel2.Checked == true)
				cfgObj.Select_TgtFlag = 1;
			else if(radioButtonSel3.Checked == true)
				cfgObj.Select_TgtFlag = 2;
			else
				cfgObj.Select_TgtFlag = 0;
		}

		/// <summary>
		/// Turns every search and navigation control on or off together; the current-number
		/// button's background also changes to show its state, and both status labels are hidden in
		/// either case.
		/// </summary>
		private void mEnableSelected(bool enable)
		{
			if(enable == true)
			{
				checkBoxName.Enabled = true;
				checkBoxType.Enabled = true;
				checkBoxUtaNo.Enabled = true;
				checkBoxSeq.Enabled = true;
				comboBoxName.Enabled = true;
				comboBoxType.Enabled = true;
				textBoxUtaNo.Enabled = true;
				textBoxSeq.Enabled = true;
				radioButtonName1.Enabled = true;
				radioButtonName2.Enabled = true;
				radioButtonSel1.Enabled = true;
				radioButtonSel2.Enabled = true;
				radioButtonSel3.Enabled = true;
				buttonSelectGo.Enabled = true;
				textBoxSeqDirect.Enabled = true;
				linkLabelSeqDirect.Enabled = true;
				linkLabelMoveLeft.Enabled = true;
				linkLabelMoveRight.Enabled = true;
				comboBoxSeqFlag.Enabled = true;
				buttonSeqPrev.Enabled = true;
				buttonSeqCurrent.Enabled = true;
				buttonSeqCurrent.BackColor = System.Drawing.Color.White;
				buttonSeqNext.Enabled = true;
				buttonJump.Enabled = true;
			}
			else
			{
				checkBoxName.Enabled = false;
				checkBoxType.Enabled = false;
				checkBoxUtaNo.Enabled = false;
				checkBoxSeq.Enabled = false;
				comboBoxName.Enabled = false;
				comboBoxType.Enabled = false;
				textBoxUtaNo.Enabled = false;
				textBoxSeq.Enabled = false;
				radioButtonName1.Enabled = false;
				radioButtonName2.Enabled = false;
				radioButtonSel1.Enabled = false;
				radioButtonSel2.Enabled = false;
				radioButtonSel3.Enabled = false;
				buttonSelectGo.Enabled = false;
				textBoxSeqDirect.Enabled = false;
				linkLabelSeqDirect.Enabled = false;
				linkLabelMoveLeft.Enabled = false;
				linkLabelMoveRight.Enabled = false;
				comboBoxSeqFlag.Enabled = false;
				buttonSeqPrev.Enabled = false;
				buttonSeqCurrent.Enabled = false;
				buttonSeqCurrent.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control);
				buttonSeqNext.Enabled = false;
				buttonJump.Enabled = false;
			}
			labelStatus.Visible = false;
			labelColLine.Visible = false;
		}

		/// <summary>
		/// Redraws the current list without rebuilding it, after rebuilding the frame images so
		/// that colour or quality changes take effect; returns false when busy or when nothing is
		/// listed.
		/// </summary>
		private bool mRefresh()
		{
			if(bNoReEnt == true)
				return false;

			if(brwsCount == 0)
			{
				panelBrowse.Select();
				return false;
			}

			bNoReEnt = true;
			labelColLine.Visible = false;

			Cursor crsOld;
			crsOld = this.Cursor;
			// The try/finally restores the cursor and releases the guard even if drawing throws.
			try
			{
				this.Cursor = Cursors.WaitCursor;

				drwObj.CreateFrameImage();
				drwObj.CreateSubFrameImage();

				mShowData();

				if(brwsCount > 0)
				{
					labelColLine.Visible = true;
				}
			}
			finally
			{
				this.Cursor = crsOld;
				bNoReEnt = false;
			}

			panelBrowse.Select();

			return true;

		}

		/// <summary>
		/// Runs a search: checks and snapshots the criteria, builds the list, then shows one of
		/// three outcomes: no matches, a startup result above StartUpLimit left undrawn, or the
		/// drawn list.
		/// </summary>
		private bool mSelect()
		{
			if(bNoReEnt == true)
				return false;

			bNoReEnt = true;
			labelStatus.Visible = false;
			labelColLine.Visible = false;

			// Recorded before validation, so even a rejected search counts as the last action for
			// replay at the next start.
			cfgObj.Seq_LastAction = 1;

			if(mCheckSelect() == false)
			{
				bNoReEnt = false;
				return false;
			}

			// mMakeSelectedList returns false only when the user answers No at the every-N-results
			// confirmation.
			if(mMakeSelectedList(true) == false)
			{
				mShowEmptyPanel();
				labelStatus.Text = msgObj.GetString(40);
				labelStatus.Visible = true;
				bNoReEnt = false;
				return false;
			}

			if(brwsCount == 0)
			{
				mShowEmptyPanel();
				labelStatus.Text = msgObj.GetString(41);
				labelStatus.Visible = true;
				panelBrowse.Select();
				bNoReEnt = false;
				return true;
			}

			// At startup a result larger than StartUpLimit is not drawn; the status label shows
			// empty text and the list waits for a manual search or refresh.
			if(bOnLoad == true && brwsCount > cfgObj.StartUpLimit)
			{
				mShowEmptyPanel();
				labelStatus.Text = string.Empty;
				labelStatus.Visible = true;
				panelBrowse.Select();
				bNoReEnt = false;
				return true;
			}

			labelStatus.Text = msgObj.GetString(42);
			labelStatus.Visible = true;

			// Draws the list built above; the mark, unmark and refresh commands are enabled only
			// after something has been drawn.
			mShowData();

			if(brwsCount > 0)
			{
				labelColLine.Visible = true;
				toolBarButtonUnMark.Enabled = true;
				menuItemUnMark.Enabled = true;
				toolBarButtonMark.Enabled = true;
				menuItemMark.Enabled = true;
				toolBarButtonRefresh.Enabled = true;
				menuItemRefresh.Enabled = true;
			}

			bNoReEnt = false;

			return true;
		}

		/// <summary>
		/// Shows every element whose related number equals iUtaNo, filtered by Seq_Flag, and opens
		/// that number's image and text even when no element matches.
		/// </summary>
		private bool mSelect2(int iUtaNo)
		{
			if(bNoReEnt == true)
				return false;

			bNoReEnt = true;
			labelStatus.Visible = false;
			labelColLine.Visible = false;

			// Stored first so a restart replays this lookup.
			cfgObj.Seq_Last = iUtaNo;
			cfgObj.Seq_LastAction = 0;

			if(mMakeSelectedList2(iUtaNo) == false)
			{
				mShowEmptyPanel();
				labelStatus.Text = msgObj.GetString(40);
				labelStatus.Visible = true;
				bNoReEnt = false;
				return false;
			}

			if(brwsCount == 0)
			{
				mShowEmptyPanel();
				labelStatus.Text = msgObj.GetString(41);
				labelStatus.Visible = true;
				mShowImage(iUtaNo);
				// Activate brings the main window back in front after mShowImage has shown the
				// companion windows.
				this.Activate();
				panelBrowse.Select();
				bNoReEnt = false;
				return true;
			}

			if(bOnLoad == true && brwsCount > cfgObj.StartUpLimit)
			{
				mShowEmptyPanel();
				labelStatus.Text = string.Empty;
				labelStatus.Visible = true;
				mShowImage(iUtaNo);
				this.Activate();
				panelBrowse.Select();
				bNoReEnt = false;
				return true;
			}

			labelStatus.Text = msgObj.GetString(42);
			labelStatus.Visible = true;

			mShowData();

			if(brwsCount > 0)
			{
				labelColLine.Visible = true;
				toolBarButtonUnMark.Enabled = true;
				menuItemUnMark.Enabled = true;
				toolBarButtonMark.Enabled = true;
				menuItemMark.Enabled = true;
				toolBarButtonRefresh.Enabled = true;
				menuItemRefresh.Enabled = true;
			}

			mShowImage(iUtaNo);
			this.Activate();
			panelBrowse.Select();

			bNoReEnt = false;

			return true;
		}

		/// <summary>
		/// Clears the drawn list and zeroes the browse counters; list-dependent commands are
		/// disabled because there is nothing left to act on.
		/// </summary>
		private void mShowEmptyPanel()
		{
			drwObj.Clear(pictureBoxBase, panelBrowse);
			labelColLine.Visible = false;
			toolBarButtonUnMark.Enabled = false;
			menuItemUnMark.Enabled = false;
			toolBarButtonMark.Enabled = false;
			menuItemMark.Enabled = false;
			toolBarButtonRefresh.Enabled = false;
			menuItemRefresh.Enabled = false;
			brwsCount = 0;
			brwsNoMarkCount = 0;
			brwsMarkCount = 0;
		}

		private bool mCheckSelect()
		{
			if(checkBoxName.Checked == false && checkBoxType.Checked == false && checkBoxUtaNo.Checked == false)
			{
				// すべて選択していない
				if(cfgObj.Select_Seq_VisibleFlag == true)
				{
					// 設定項目「付加番号」を有効にしているときは、選択可能
					if(checkBoxSeq.Checked == false)
					{
						// 該当はないが
						msgObj.ShowInf(21);
						checkBoxName.Focus();
						return false;
					}
				}
				else
				{
					// 該当はないが
					msgObj.ShowInf(21);
					checkBoxName.Focus();
					return false;
				}
			}

			bool bOneSeq = false;
			int iFromSeq = 0;
			int iToSeq = 0;
			// The sequence criterion is validated only when the option makes it visible; an empty
			// box is rejected rather than treated as "any".
			if(cfgObj.Select_Seq_VisibleFlag == true && checkBoxSeq.Checked == true)
			{
				if(textBoxSeq.Text == null || textBoxSeq.Text.Length == 0)
				{
					// 読みを選択していない
					msgObj.ShowInf(22);
					textBoxSeq.Focus();
					return false;
				}
				else
				{
					if(mCheckNumber(textBoxSeq.Text, out bOneSeq, out iFromSeq, out iToSeq) == false)
					{
						textBoxSeq.Focus();
						return false;
					}
				}
			}

			bool bOneNo = false;
			int iFromNo = 0;
			int iToNo = 0;
			if(checkBoxUtaNo.Checked == true)
			{
				if(textBoxUtaNo.Text == null || textBoxUtaNo.Text.Length == 0)
				{
					// 読みを選択していない
					msgObj.ShowInf(22);
					textBoxUtaNo.Focus();
					return false;
				}
				else
				{
					if(textBoxUtaNo.Text != null && textBoxUtaNo.Text.Length > 0)
					{
						if(mCheckNumber(textBoxUtaNo.Text, out bOneNo, out iFromNo, out iToNo) == false)
						{
							textBoxUtaNo.Focus();
							return false;
						}
					}
					else
					{
						bOneNo = false;
						iFromNo = 0;
						iToNo = Int32.MaxValue;
					}
				}
			}

			// The snapshot fields are replaced only after every check has passed, so a rejected
			// search leaves the previous criteria in place.
			bSelectName = checkBoxName.Checked;
			bSelectBeginWith = radioButtonName1.Checked;
			bSelectType = checkBoxType.Checked;
			bSelectUtaNo = checkBoxUtaNo.Checked;
			if(cfgObj.Select_Seq_VisibleFlag == true)
				bSelectSeq = checkBoxSeq.Checked;
			else
				bSelectSeq = false;

			// The name and type values are copied only when their boxes are checked; otherwise the
			// old values stay but are ignored because bSelectName and bSelectType are false.
			if(checkBoxName.Checked == true)
				sSelectName = comboBoxName.Text;
			if(checkBoxType.Checked == true)
				iSelectType = comboBoxType.SelectedIndex;
			if(checkBoxUtaNo.Checked == true)
			{
				bSelectUtaNoOneFlag = bOneNo;
				iSelectUtaNoFrom = iFromNo;
				iSelectUtaNoTo = iToNo;
			}
			if(cfgObj.Select_Seq_VisibleFlag == true && checkBoxSeq.Checked == true)
			{
				bSelectSeqOneFlag = bOneSeq;
				iSelectSeqFrom = iFromSeq;
				iSelectSeqTo = iToSeq;
			}
			if(radioButtonSel2.Checked == true)
				iSelectTarget = 1;
			else if(radioButtonSel3.Checked == true)
				iSelectTarget = 2;
			else
				iSelectTarget = 0;

			// Adds the search string to the history list.
			mRefreshNameComboBox(comboBoxName);

			return true;
		}

		/// <summary>
		/// Parses "N" or "A-B" into a number or range: "12" gives bOne with 12; "5-9" gives 5..9;
		/// "5-" gives 5..Int32.MaxValue; "-9" gives 0..9; "9-5" and "1-2-3" are rejected with a
		/// message.
		/// </summary>
		private bool mCheckNumber(string s, out bool bOne, out int fromNo, out int toNo)
		{
			bOne = false;
			fromNo = 0;
			toNo = 0;
			if(s == null || s.Length == 0)
			{
				return false;
			}

			char[] sep = new char[]{'-'};
			string[] ss;
			ss = s.Split(sep);

			switch(ss.Length)
			{
				// A part that is only spaces leaves fromNo at 0, so "  " passes as the single
				// number 0.
				case 1:
					if(ss[0].Trim().Length > 0)
					{
						try{fromNo = Int32.Parse(ss[0].Trim());}
						catch{msgObj.ShowInf(22); return false;}
					}
					bOne = true;
					break;
				case 2:
					if(ss[0].Trim().Length > 0)
					{
						try{fromNo = Int32.Parse(ss[0].Trim());}
						catch{msgObj.ShowInf(22); return false;}
					}
					if(ss[1].Trim().Length > 0)
					{
						try{toNo = Int32.Parse(ss[1].Trim());}
						catch{msgObj.ShowInf(22); return false;}
					}
					else
						toNo = Int32.MaxValue;
					break;
				default:
					msgObj.ShowInf(22);
					return false;
			}

			if(bOne == false && fromNo > toNo)
			{
				msgObj.ShowInf(22);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Keeps a history of search strings in comboBoxName, with the newest first and no
		/// duplicates. TextSearchForm の検索文字列の履歴にも使う。
		/// </summary>
		internal static void mRefreshNameComboBox(ComboBox comboBoxName)
		{
			// Example: items ["b","a"] and text "a": FindStringExact returns 1, "a" goes to index
			// 0 giving ["a","b","a"], and index 2 is removed; FindStringExact ignores case, so "A"
			// also replaces "a".
			if(comboBoxName.Text.Length == 0)
				return;

			int idx;
			idx = comboBoxName.FindStringExact(comboBoxName.Text);
			comboBoxName.Items.Insert(0, comboBoxName.Text);

			if(idx != -1)
			{
				// 同じキーをさがしたときは、古い方は削除
				comboBoxName.Items.RemoveAt(idx + 1);
			}
			else
			{
				// 末尾を削除
				if(comboBoxName.Items.Count > comboBoxName.MaxDropDownItems)
				{
					comboBoxName.Items.RemoveAt(comboBoxName.Items.Count - 1);
				}
			}

			comboBoxName.Text = comboBoxName.Items[0].ToString();
		}

		/// <summary>
		/// Walks every index element and keeps those that pass the mark target, then type,
		/// sequence, name and related-number tests, collecting BRIelement entries for drwObj and
		/// counting marked and unmarked hits.
		/// </summary>
		private bool mMakeSelectedList(bool bFull)
		{
			// 条件に従って一覧を作成
			ArrayList tmplist = new ArrayList();
			brwsCount = 0;
			brwsNoMarkCount = 0;
			brwsMarkCount = 0;

			// Lets pending paint messages run, so the hidden status labels disappear before the
			// loop starts.
			System.Windows.Forms.Application.DoEvents();

			int i;
			bool bMark;
			DSElement dse;
			for(i = 0; i < DataControlBlock.Elements.Count; i++)
			{
				dse = (DSElement)DataControlBlock.Elements[i];

				// 処理対象チェック
				if(iSelectTarget == 1)
				{
					// 未処理のみ
					if(dse.Mark != 0)
						continue;
				}
				else if(iSelectTarget == 2)
				{
					// 処理済のみ
					if(dse.Mark == 0)
						continue;
				}

				// タイプチェック
				if(bFull == true && bSelectType == true)
				{
					int iType;
					iType = dse.NameType;
					// Types 0 to 9 must match exactly; any other selected index matches only
					// elements whose type lies outside 0 to 9.
					if(iSelectType >= 0 && iSelectType <= 9)
					{
						if(iSelectType != iType)
							continue;
					}
					else
					{
						if(iType >= 0 && iType <= 9)
							continue;
					}
				}

				// 付加番号チェック
				if(bFull == true && bSelectSeq == true)
				{
					int iSeq;
					iSeq = dse.NameSeq;
					if(bSelectSeqOneFlag == true)
					{
						if(iSelectSeqFrom != iSeq)
							continue;
					}
					else
					{
						if(iSelectSeqFrom > iSeq || iSelectSeqTo < iSeq)
							continue;
					}
				}

				// 読みチェック
				if(bFull == true && bSelectName == true)
				{
					string s;
					s = Nameset.ToString((int)dse.NameOffset, dse.NameSize);

					// An empty search string matches only elements with an empty name; otherwise
					// "begins with" requires the first occurrence at offset 0 and "contains"
					// accepts any offset, using a culture-sensitive IndexOf.
					if(sSelectName.Length == 0)
					{
						if(s.Length > 0)
							continue;
					}
					else
					{
						int offset;
						offset = s.IndexOf(sSelectName);
						if(offset < 0 || (bSelectBeginWith == true && offset != 0))
							continue;
					}
				}

				// 関連番号チェック
				if(bSelectUtaNo == true)
				{
					int iUtaNo;
					iUtaNo = dse.UtaNo;
					if(bSelectUtaNoOneFlag == true)
					{
						if(iSelectUtaNoFrom != iUtaNo)
							continue;
					}
					else
					{
						if(iSelectUtaNoFrom > iUtaNo || iSelectUtaNoTo < iUtaNo)
							continue;
					}
				}

				if(dse.Mark == 0)
					bMark = false;
				else
					bMark = true;

				// Each entry stores the image height, image offset, element index and mark; the
				// element index is what later mark changes and lookups use.
				tmplist.Add(new BRIelement(
								dse.ImageHeight,
								(int)dse.ImageOffset,
								i,
								bMark));
				brwsCount++;
				if(bMark == true)
					brwsMarkCount++;
				else
					brwsNoMarkCount++;

				// With Select_LimitCount 500 the user is asked at 500, 1000 and so on; answering
				// No returns before the drawing object's list is replaced.
				if(bOnLoad == false && cfgObj.Select_NoLimitFlag == false && (brwsCount % cfgObj.Select_LimitCount) == 0)
				{
					DialogResult dlgRet;
					dlgRet = msgObj.ShowCfm(10, " [ " + String.Format("{0:n0}", brwsCount) + " 件 ]");
					if(dlgRet == DialogResult.No)
						return false;
				}
			}

			drwObj.SetBRInfoElements(tmplist);

			return true;
		}

		/// <summary>
		/// Like mMakeSelectedList, but each element is kept when it passes the Seq_Flag mark filter
		/// and its related number equals targetNo exactly.
		/// </summary>
		private bool mMakeSelectedList2(int targetNo)
		{
			// 関連番号で一覧を作成
			ArrayList tmplist = new ArrayList();

			brwsCount = 0;
			brwsNoMarkCount = 0;
			brwsMarkCount = 0;

			System.Windows.Forms.Application.DoEvents();

			int i;
			bool bMark;
			DSElement dse;
			for(i = 0; i < DataControlBlock.Elements.Count; i++)
			{
				dse = (DSElement)DataControlBlock.Elements[i];

				// 処理対象チェック
				if(cfgObj.Seq_Flag == 1)
				{
					// 未処理のみ
					if(dse.Mark != 0)
						continue;
				}
				else if(cfgObj.Seq_Flag == 2)
				{
					// 処理済のみ
					if(dse.Mark == 0)
						continue;
				}

				if(targetNo == dse.UtaNo)
				{
					if(dse.Mark == 0)
						bMark = false;
					else
						bMark = true;

					tmplist.Add(new BRIelement(
						dse.ImageHeight,
						(int)dse.ImageOffset,
						i,
						bMark));
					brwsCount++;
					if(bMark == true)
						brwsMarkCount++;
					else
						brwsNoMarkCount++;

					if(bOnLoad == false && cfgObj.Select_NoLimitFlag == false && (brwsCount % cfgObj.Select_LimitCount) == 0)
					{
						DialogResult dlgRet;
						dlgRet = msgObj.ShowCfm(10, " [ " + String.Format("{0:n0}", brwsCount) + " 件 ]");
						if(dlgRet == DialogResult.No)
							return false;
					}

				}
			}

			drwObj.SetBRInfoElements(tmplist);

			return true;
		}

		/// <summary>
		/// Opens the modal info dialog for the current element next to the last mouse position,
		/// then applies any mark change the dialog made and any request it made to show the related
		/// image.
		/// </summary>
		private void mShowInfo()
		{
			int iElIndex;
			iElIndex = drwObj.infoBlock.GetCurrentElIndex();
			InfoForm infoForm = new InfoForm();

			infoForm.sName = DataControlBlock.GetName(iElIndex, this.Nameset);
			infoForm.sType = DataControlBlock.GetMojiTypeStringLong(iElIndex);
			infoForm.iSeq = DataControlBlock.GetNameSeq(iElIndex);
			infoForm.iUtaNo = DataControlBlock.GetUtaNo(iElIndex);

			Rectangle rect;
			// The dialog is centred vertically on the saved point and then pushed inside the
			// primary screen's working area; for example, with a bottom edge of 1040, a height of
			// 200 and Y 900, Y becomes 840.
			rect = new Rectangle(
				saveLastLocation.X,
				saveLastLocation.Y - infoForm.Height / 2,
				infoForm.Width,
				infoForm.Height);
			if(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Contains(rect) == false)
			{
				if(rect.Y < System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Y)
				{
					rect.Y = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Y;
				}
				else if(rect.Bottom > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Bottom)
				{
					rect.Y = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Bottom - infoForm.Height;
				}

				if(rect.X < System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.X)
				{
					rect.X = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.X;
				}
				else if(rect.Right > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Right)
				{
					rect.X = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Right - infoForm.Width;
				}
			}
			infoForm.Location = new Point(rect.X, rect.Y);
			
			// The mark is read before the dialog so that a change made while it was open can be
			// detected afterwards.
			bool bOldDone = drwObj.infoBlock.elements[drwObj.infoBlock.currentIndex].bDone;
			bRequestFromInfo = false;
			// Any result other than OK discards both the mark check and the related-image request.
			if(infoForm.ShowDialog(this) != DialogResult.OK)
			{
				infoForm.Dispose();
				return;
			}
			infoForm.Dispose();
			if(bOldDone != drwObj.infoBlock.elements[drwObj.infoBlock.currentIndex].bDone)
			{
				mChangeMark();
			}

			if(bRequestFromInfo)
			{
				mShowUta(iElIndex);
				bRequestFromInfo = false;
			}
		}

		/// <summary>
		/// Applies the current element's bDone to its index entry (1 or 0), redraws that element
		/// and moves one unit between the counters; with 10 items (4 unprocessed, 6 processed),
		/// marking one gives 3 and 7.
		/// </summary>
		private void mChangeMark()
		{
			if(drwObj == null || drwObj.infoBlock == null)
			{
				return;
			}
			
			int iElIndex = drwObj.infoBlock.elements[drwObj.infoBlock.currentIndex].elIndex;

			ushort iMark;
			if(drwObj.infoBlock.elements[drwObj.infoBlock.currentIndex].bDone)
				iMark = 1;
			else
				iMark = 0;

			DataControlBlock.SetMark(iElIndex, iMark);

			System.Windows.Forms.Application.DoEvents();
			// The counter adjustment below assumes bDone has already been flipped by the caller,
			// so a call without a real change would skew the counts.
			drwObj.ChangeStatus(pictureBoxBase);

			if(iMark == 0)
			{
				brwsNoMarkCount++;
				brwsMarkCount--;
			}
			else
			{
				brwsNoMarkCount--;
				brwsMarkCount++;
			}
			labelStatus.Text = String.Format("{0:n0}件 （未： {1:n0} / 済： {2:n0}）", brwsCount, brwsNoMarkCount, brwsMarkCount);

			// Only the first change after a clean state updates the save commands and adds the '*'
			// to the title.
			if(bDirty == false)
			{
				bDirty = true;
				menuItemSave.Enabled = true;
				menuItemSave2.Enabled = true;
				toolBarButtonSave.Enabled = true;
				this.Text = msgObj.GetString(2) + cfgObj.LastDatasetName + "*";
			}
		}

		/// <summary>
		/// Looks up the element's related number, shows its image and text, copies the number into
		/// the direct-entry field and restores companion windows that are minimized.
		/// </summary>
		private void mShowUta(int elIndex)
		{
			// 指定索引のユーザコードを参照
			int iUtaNo;
			iUtaNo = DataControlBlock.GetUtaNo(elIndex);

			// 画像とテキストを表示
			mShowImage(iUtaNo);

			// 選択したユーザコードを直接指定に反映
			cfgObj.Seq_Last = iUtaNo;
			cfgObj.Seq_Direct = iUtaNo;
			textBoxSeqDirect.Text = iUtaNo.ToString();

			if(bDispImageForm == true && imgForm.WindowState == FormWindowState.Minimized)
			{
				imgForm.WindowState = FormWindowState.Normal;
			}
			if(bDispTextForm == true && txtForm.WindowState == FormWindowState.Minimized)
			{
				txtForm.WindowState = FormWindowState.Normal;
			}
		}

		/// <summary>
		/// Shows the text, then the image for a related number; the image form is reused and hidden
		/// while its file names change, or created on first use.
		/// </summary>
		private void mShowImage(int iUtaNo)
		{
			// テキスト表示
			mShowText(iUtaNo);

			// 画像を表示
			if(bDispImageForm == false)
			{
				imgForm = new ImageForm();
				imgForm.myOwner = this;
				bDispImageForm = true;
			}
			else
			{
				imgForm.Hide();
			}

			string gname;
			string rootname;

			rootname = cfgObj.DataFolders[0];
			if(rootname[rootname.Length - 1] != '\\')
				rootname = rootname + "\\";

			// GetFullPath combines the data folder root with the link list's image subfolder; an
			// empty result means the folder could not be resolved, and the image is not shown.
			gname = cfgObj.GetFullPath(rootname, lnkObj.ImageSubFolder.Trim());
			if(gname.Length == 0)
			{
				msgObj.ShowError(1);
				bDispImageForm = false;
				return;
			}

			if(gname[gname.Length - 1] != '\\')
				gname = gname + "\\";

			imgForm.iCurrentUtaNo = iUtaNo;
			imgForm.sFileNameNo = iUtaNo.ToString(imgFileNameFormat);
			// File name = prefix + zero-padded number + "." + extension; for example prefix "img",
			// format "0000", number 12 and extension "png" give "img0012.png".
			imgForm.sBaseFileName = gname + lnkObj.ImagePrefix +
				imgForm.sFileNameNo + "." + lnkObj.ImageExt;

			// UI_AltMode 1 or 2 selects an alternate folder and name pattern; when that file is
			// missing the mode is reset to 0 in the config and the base file is used instead.
			if(cfgObj.UI_AltMode == 1)
			{
				gname = cfgObj.GetFullPath(rootname, lnkObj.AltSubFolder1.Trim());
				if(gname.Length == 0)
				{
					msgObj.ShowError(1);
					bDispImageForm = false;
					return;
				}

				if(gname[gname.Length - 1] != '\\')
					gname = gname + "\\";
				imgForm.sImageFileName = gname +
					lnkObj.AltPrefix1 + imgForm.sFileNameNo + "." +
					lnkObj.AltExt1;
				if(File.Exists(imgForm.sImageFileName) == false)
				{
					cfgObj.UI_AltMode = 0;
				}
			}
			else if(cfgObj.UI_AltMode == 2)
			{
				gname = cfgObj.GetFullPath(rootname, lnkObj.AltSubFolder2.Trim());
				if(gname.Length == 0)
				{
					msgObj.ShowError(1);
					bDispImageForm = false;
					return;
				}

				if(gname[gname.Length - 1] != '\\')
					gname = gname + "\\";

				imgForm.sImageFileName = gname +
					lnkObj.AltPrefix2 + imgForm.sFileNameNo + "." +
					lnkObj.AltExt2;
				if(File.Exists(imgForm.sImageFileName) == false)
				{
					cfgObj.UI_AltMode = 0;
				}
			}

			if(cfgObj.UI_AltMode == 0)
			{
				imgForm.sImageFileName = imgForm.sBaseFileName;
			}

			// With no image file the form is closed and its flag cleared, so the next call builds
			// a new form.
			if(File.Exists(imgForm.sImageFileName) == false)
			{
				imgForm.Close();
				bDispImageForm = false;
				return;
			}

			imgForm.bTopRightPos = true;
			imgForm.iSwitchMode = 0; // 情報取得ですよ
			imgForm.Show();

			// The minimize and restore commands are only useful once an image window is shown.
			menuItemDisp.Enabled = true;
			menuItemDisp2.Enabled = true;
			toolBarButtonDisp.Enabled = true;
			toolBarButtonDisp2.Enabled = true;
		}

		/// <summary>
		/// Shows the text file for a related number in the reused or new text form, built from the
		/// text subfolder, prefix, zero-padded number and extension, with no alternate modes; a
		/// missing file closes the form and clears its flag.
		/// </summary>
		private void mShowText(int iUtaNo)
		{
			// テキストを表示
			if(bDispTextForm == false)
			{
				txtForm = new TextForm();
				txtForm.myOwner = this;
				bDispTextForm = true;
			}
			else
			{
				txtForm.Hide();
			}

			string gname;

			gname = cfgObj.DataFolders[0];
			if(gname[gname.Length - 1] != '\\')
				gname = gname + "\\";

			gname = cfgObj.GetFullPath(gname, lnkObj.TextSubFolder.Trim());
			if(gname.Length == 0)
			{
				msgObj.ShowError(1);
				bDispTextForm = false;
				return;
			}

			if(gname[gname.Length - 1] != '\\')
				gname = gname + "\\";

			txtForm.textPath = gname;
			txtForm.iCurrentUtaNo = iUtaNo;

			txtForm.sTextFileName = gname +
				lnkObj.TextPrefix + iUtaNo.ToString(imgFileNameFormat) + "." +
				lnkObj.TextExt;

			if(File.Exists(txtForm.sTextFileName) == false)
			{
				txtForm.Close();
				bDispTextForm = false;
				return;
			}
			
			txtForm.Show();
		}

		/// <summary>
		/// Creates the jump list once with this form as owner and shows it again on later calls.
		/// </summary>
		private void mShowJumpList()
		{
			if(bDispJumpListForm == false)
			{
				jmpForm = new JumpListForm();
				jmpForm.Owner = this;
				bDispJumpListForm = true;
			}

			jmpForm.Show();
		}

		/// <summary>
		/// Stores the search panel choice, widens the window when it is no wider than the panel,
		/// and redraws the list for the new width.
		/// </summary>
		private void mChangeSearchDisp(bool bOn)
		{
			if(bNoReEnt == true)
				return;

			cfgObj.SearchPanelDisp = bOn;

			if(bOn)
			{
				if(this.Width <= panelSearch.Width)
					this.Width += panelSearch.Width;
				panelSearch.Visible = true;

				// DoEvents lets the layout change finish before mRefresh draws for the new browse
				// panel width.
				System.Windows.Forms.Application.DoEvents();
				mRefresh();
			}
			else
			{
				panelSearch.Visible = false;

				System.Windows.Forms.Application.DoEvents();
				mRefresh();
			}
		}

		/// <summary>
		/// Saves under the guard with a wait cursor; the finally block restores both even if the
		/// save throws.
		/// </summary>
		private void mSaveClick()
		{
			if(bNoReEnt == true)
				return;

			bNoReEnt = true;
			Cursor old;
			old = this.Cursor;
			try
			{
				this.Cursor = Cursors.WaitCursor;
				mSaveDataset();
			}
			finally
			{
				this.Cursor = old;
				bNoReEnt = false;
			}
		}

		/// <summary>
		/// Builds a sub-dataset from either all unprocessed elements (Subset_AllFlag) or every
		/// listed element regardless of mark, compacts their names and images into new buffers,
		/// writes them under ExtractName, and can then open the result.
		/// </summary>
		private bool mCreateSubSet()
		{
			bool bRet = true;

			subDataControlBlock = new DSControl();
			// The header is copied from the open dataset and its element count reset to 0, so
			// AddElement counts only the chosen entries.
			subDataControlBlock.dsh.CopyFrom(this.DataControlBlock.dsh);
			subDataControlBlock.dsh.Elements = 0;

			DSElement dse;
			if(cfgObj.Subset_AllFlag == true)
			{
				int k;
				for(k = 0; k < DataControlBlock.dsh.Elements; k++)
				{
					dse = (DSElement)DataControlBlock.Elements[k];
					if(dse.Mark == 0)
					{
						// AddElement stores a copy, so the offset changes below do not touch the
						// entries in DataControlBlock.
						subDataControlBlock.AddElement(dse);
					}
				}
			}
			else
			{
				int k;
				for(k = 0; k < drwObj.infoBlock.elementCount; k++)
				{
					BRIelement br;
					br = drwObj.infoBlock.elements[k];
					dse = (DSElement)DataControlBlock.Elements[br.elIndex];
					subDataControlBlock.AddElement(dse);
				}
			}

			sublnkObj = new ListConfig(lnkObj);

			// Offsets are rewritten in order; for two elements with NameSize 3 and 5 and ImageSize
			// 1000 and 800, the new name offsets are 0 and 3 and the new image offsets are 0 and
			// 1000.
			subNameset = new StringBuilder(Nameset.Length);
			subBmpset = new MemoryStream((int)Bmpset.Length);
			uint newNameOffset = 0;
			uint newImageOffset = 0;
			byte[] bmp;
			bmp = Bmpset.GetBuffer();
			int minUta;
			int maxUta;
			minUta = 0;
			maxUta = 0;

			int j;
			for(j = 0; j < subDataControlBlock.dsh.Elements; j++)
			{
				dse = (DSElement)subDataControlBlock.Elements[j];

				int ut;
				ut = dse.UtaNo;

				// The first element seeds the minimum and maximum related numbers; with no
				// elements both stay 0.
				if(j == 0)
				{
					minUta = ut;
					maxUta = ut;
				}
				else
				{
					if(ut < minUta)
						minUta = ut;
					if(ut > maxUta)
						maxUta = ut;
				}

				subNameset.Append(Nameset.ToString((int)dse.NameOffset, dse.NameSize));
				dse.NameOffset = newNameOffset;
				newNameOffset += (uint)dse.NameSize;
				subBmpset.Write(bmp, (int)dse.ImageOffset, (int)dse.ImageSize);
				dse.ImageOffset = newImageOffset;
				newImageOffset += dse.ImageSize;
			}
			
			// The subset's related-number range is either narrowed to the numbers actually present
			// or kept from the source dataset.
			if(cfgObj.Subset_LinkReCalc == true)
			{
				sublnkObj.UtaNoMin = minUta;
				sublnkObj.UtaNoMax = maxUta;
			}
			else
			{
				sublnkObj.UtaNoMin = lnkObj.UtaNoMin;
				sublnkObj.UtaNoMax = lnkObj.UtaNoMax;
			}

			// データの書き込み
			bRet = mWriteSubSet();

			// The working objects are released whether the write succeeded or not.
			subDataControlBlock.Clear();
			subDataControlBlock = null;
			sublnkObj = null;
			subNameset.Length = 0;
			subNameset = null;
			subBmpset.Close();
			subBmpset = null;

			if(bRet == true)
			{
				string saveDataName;
				saveDataName = cfgObj.LastDatasetName;

				// When the subset replaced the open dataset's own files, the close must not save,
				// because saving would write the old in-memory index over the new files.
				if(cfgObj.Subset_ReLoad == true || saveDataName == ExtractName)
				{
					if(saveDataName == ExtractName)
						CloseDataset(true);
					else
						CloseDataset(false);
					cfgObj.LastDatasetName = ExtractName;
					mOpenDataset();

					textBoxSeqDirect.Text = minUta.ToString();
					buttonSeqCurrent.Text = minUta.ToString();
					comboBoxSeqFlag.SelectedIndex = 0;
					cfgObj.Seq_Direct = minUta;
					cfgObj.Seq_Current = minUta;
					cfgObj.Seq_Flag = 0;
					checkBoxName.Checked = false;
					checkBoxType.Checked = false;
					// The reloaded view searches by the full related-number range of the subset,
					// from minUta to maxUta, over all marks.
					checkBoxUtaNo.Checked = true;
					textBoxUtaNo.Text = minUta.ToString() + "-" + maxUta.ToString();
					radioButtonSel1.Checked = true;

					// menuItemExtract_Click holds bNoReEnt during this method; it is cleared here
					// because mSelect would otherwise return at once.
					bNoReEnt = false;
					mSelect();
				}
			}
			return bRet;
		}

		/// <summary>
		/// Writes the sub-dataset: header, each element, the image bytes, the names, and finally
		/// the link list; after the first failure the remaining data steps are skipped, but the
		/// link list is still saved and all writers are closed.
		/// </summary>
		private bool mWriteSubSet()
		{
			// データを書き込む
			if(mFilePrepareWrite(ExtractName)
				== false)
				return false;

			bool bRet;
			bRet = true;

			// 索引を書き込む
			if(subDataControlBlock.dsh.Write(indexWriter) == false)
			{
				msgObj.ShowError(4);
				bRet = false;
			}
			if(bRet == true)
			{
				int i;
				DSElement dse;
				for(i = 0; i < subDataControlBlock.dsh.Elements; i++)
				{
					dse = (DSElement)subDataControlBlock.Elements[i];
					if(DSElement.Write(indexWriter, dse) == false)
					{
						msgObj.ShowError(4);
						bRet = false;
						break;
					}
				}
			}

			// 画像を書き込む
			if(bRet == true)
			{
				try
				{
					// Only Length bytes of the buffer are written, not the whole capacity that
					// GetBuffer exposes.
					dataStream.Write(
						subBmpset.GetBuffer(), 0,
						(int)subBmpset.Length);
					dataStream.Flush();
				}
				catch
				{
					msgObj.ShowError(9);
					bRet = false;
				}
			}

			// 件名を書き込む
			if(bRet == true)
			{
				try
				{
					// The StreamWriter built over the stream writes UTF-8 without a byte-order
					// mark, while reading in mMakeNameset detects the encoding.
					nameWriter.Write(subNameset.ToString());
					nameWriter.Flush();
				}
				catch
				{
					msgObj.ShowError(11);
					bRet = false;
				}
			}

			// リンク情報を書き込む
			sublnkObj.Save();

			indexWriter.Close();
			dataStream.Close();
			nameWriter.Close();

			return bRet;
		}

		/// <summary>
		/// Deletes any dataset files already named name, creates new .idx, .dat and .nam files for
		/// exclusive writing, and points sublnkObj at the new .lst path; sublnkObj must already
		/// exist when this runs.
		/// </summary>
		private bool mFilePrepareWrite(string name)
		{
			// アクセスを書き込み専用にして、出力準備をする。

			string gname;

			gname = cfgObj.DataFolders[0];
			if(gname[gname.Length - 1] != '\\')
				gname = gname + "\\";

			if(MyDATASet.DSFile.Exists(gname, name))
				MyDATASet.DSFile.Delete(gname, name);

			string newIndexPath;
			string newDataPath;
			string newNamePath;
			string newLinkPath;
			newIndexPath = gname + name + ".idx";
			newDataPath = gname + name + ".dat";
			newNamePath = gname + name + ".nam";
			newLinkPath = gname + name + ".lst";

			try
			{
				indexStream = new FileStream(newIndexPath, System.IO.FileMode.Create, FileAccess.Write, FileShare.None);
				indexWriter = new BinaryWriter(indexStream);
			}
			catch
			{
				msgObj.ShowError(3);
				return false;
			}

			try
			{
				dataStream = new FileStream(newDataPath, System.IO.FileMode.Create, FileAccess.Write, FileShare.None);
			}
			catch
			{
				msgObj.ShowError(3);
				indexWriter.Close();
				return false;
			}

			try
			{
				nameStream = new FileStream(newNamePath, System.IO.FileMode.Create, FileAccess.Write, FileShare.None);
				nameWriter = new StreamWriter(nameStream);
			}
			catch
			{
				msgObj.ShowError(3);
				indexWriter.Close();
				dataStream.Close();
				return false;
			}

			sublnkObj.sFileName = newLinkPath;

			return true;
		}

		/// <summary>
		/// Clamps the direct-entry field and the current-number button into UtaNoMin..UtaNoMax and
		/// stores the clamped values; with a range of 1..100, "250" becomes 100, and text that does
		/// not parse counts as 0 and is raised to the minimum.
		/// </summary>
		private void mAdjustSeq()
		{
			if(lnkObj == null)
				return;

			int iWk;
			try
			{
				iWk = Int32.Parse(textBoxSeqDirect.Text.Trim());
			}
			catch
			{
				iWk = 0;
			}

			if(iWk < lnkObj.UtaNoMin)
			{
				textBoxSeqDirect.Text = lnkObj.UtaNoMin.ToString();
				cfgObj.Seq_Direct = lnkObj.UtaNoMin;
			}
			else if(iWk > lnkObj.UtaNoMax)
			{
				textBoxSeqDirect.Text = lnkObj.UtaNoMax.ToString();
				cfgObj.Seq_Direct = lnkObj.UtaNoMax;
			}

			try
			{
				iWk = Int32.Parse(buttonSeqCurrent.Text.Trim());
			}
			catch
			{
				iWk = 0;
			}

			if(iWk < lnkObj.UtaNoMin)
			{
				buttonSeqCurrent.Text = lnkObj.UtaNoMin.ToString();
				cfgObj.Seq_Current = lnkObj.UtaNoMin;
			}
			else if(iWk > lnkObj.UtaNoMax)
			{
				buttonSeqCurrent.Text = lnkObj.UtaNoMax.ToString();
				cfgObj.Seq_Current = lnkObj.UtaNoMax;
			}
		}

		/// <summary>
		/// Sets the same mark on every listed element, both in the drawing list and in the index,
		/// redraws all entries and sets the counters all at once.
		/// </summary>
		private void mMarkDispData(bool bMark)
		{
			if(drwObj == null || drwObj.infoBlock == null)
				return;
			if(brwsCount == 0)
				return;

			ushort usNewMark;
			if(bMark == true)
				usNewMark = 1;
			else
				usNewMark = 0;

			int i;
			int j;
			Cursor crsOld;
			crsOld = this.Cursor;
			try
			{
				this.Cursor = Cursors.WaitCursor;

				labelStatus.Text = msgObj.GetString(42);

				System.Windows.Forms.Application.DoEvents();
				for(i = 0; i < drwObj.infoBlock.elementCount; i++)
				{
					drwObj.infoBlock.elements[i].bDone = bMark;
					j = drwObj.infoBlock.elements[i].elIndex;
					DataControlBlock.SetMark(j, usNewMark);
				}
				System.Windows.Forms.Application.DoEvents();

				drwObj.ChangeStatusAll(pictureBoxBase);

				if(bMark == true)
				{
					brwsNoMarkCount = 0;
					brwsMarkCount = brwsCount;
				}
				else
				{
					brwsNoMarkCount = brwsCount;
					brwsMarkCount = 0;
				}
			}
			finally
			{
				this.Cursor = crsOld;
				// The guard is cleared here and again by the calling menu handler.
				bNoReEnt = false;
			}

			labelStatus.Text = String.Format("{0:n0}件 （未： {1:n0} / 済： {2:n0}）", brwsCount, brwsNoMarkCount, brwsMarkCount);

			if(bDirty == false)
			{
				bDirty = true;
				menuItemSave.Enabled = true;
				menuItemSave2.Enabled = true;
				toolBarButtonSave.Enabled = true;
				this.Text = msgObj.GetString(2) + cfgObj.LastDatasetName + "*";
			}
		}

		/// <summary>
		/// After confirmation sets the mark on every element of the dataset, not just the listed
		/// ones, then brings the listed elements' drawing state and counters in line.
		/// </summary>
		private void mMarkAllData(bool bMark)
		{
			if(cfgObj.LastDatasetName.Length == 0)
				return;

			DialogResult dlgRet;
			if(bMark == true)
			{
				dlgRet = msgObj.ShowCfm(14);
				if(dlgRet != DialogResult.Yes)
					return;
			}
			else
			{
				dlgRet = msgObj.ShowCfm(13);
				if(dlgRet != DialogResult.Yes)
					return;
			}

			ushort usNewMark;
			if(bMark == true)
				usNewMark = 1;
			else
				usNewMark = 0;

			// The dataset is marked dirty before the early returns below, so the change is saved
			// even when nothing is listed.
			DataControlBlock.SetMarkAll(usNewMark);

			if(bDirty == false)
			{
				bDirty = true;
				menuItemSave.Enabled = true;
				menuItemSave2.Enabled = true;
				toolBarButtonSave.Enabled = true;
				this.Text = msgObj.GetString(2) + cfgObj.LastDatasetName + "*";
			}

			if(drwObj == null || drwObj.infoBlock == null)
				return;
			if(brwsCount == 0)
				return;

			int i;
			labelStatus.Text = msgObj.GetString(42);
			System.Windows.Forms.Application.DoEvents();
			for(i = 0; i < drwObj.infoBlock.elementCount; i++)
			{
				drwObj.infoBlock.elements[i].bDone = bMark;
			}
			System.Windows.Forms.Application.DoEvents();

			drwObj.ChangeStatusAll(pictureBoxBase);
			if(bMark == true)
			{
				brwsNoMarkCount = 0;
				brwsMarkCount = brwsCount;
			}
			else
			{
				brwsNoMarkCount = brwsCount;
				brwsMarkCount = 0;
			}

			labelStatus.Text = String.Format("{0:n0}件 （未： {1:n0} / 済： {2:n0}）", brwsCount, brwsNoMarkCount, brwsMarkCount);
		}

		/// <summary>
		/// Runs the settings dialog, with the colour page preselected when requested, and after OK
		/// redraws the list if colour or quality changed.
		/// </summary>
		private void mShowConfigForm(bool bColorPageSelect)
		{
			ConfigForm cfgForm = new ConfigForm();

			this.bColorChanged = false;
			int oldQuality;
			int oldZoomQuality;
			// Old quality values are captured so changes made by the dialog can be detected.
			oldQuality = cfgObj.Quality;
			oldZoomQuality = cfgObj.ZoomInQuality;

			cfgForm.bColorPageSelect = bColorPageSelect;
			if(cfgForm.ShowDialog(this) != DialogResult.OK)
			{
				cfgForm.Dispose();
				return;
			}
			cfgForm.Dispose();

			System.Windows.Forms.Application.DoEvents();

			if(this.bColorChanged == true || oldQuality != cfgObj.Quality)
			{
				mRefresh();
			}
			// 画像ビューア用のレンダリングサイズの変更があった場合は、
			// 現在いきなり表示すると、レンダリングは変更前のサイズで表示されるので
			// 画像ビューワを１回閉じてから再表示するようにする。
			if(oldZoomQuality != cfgObj.ZoomInQuality
				&& bDispImageForm == true && imgForm != null)
			{
				imgForm.Hide();
				imgForm.bTopRightPos = true;
				imgForm.iSwitchMode = 0; // 情報取得ですよ
				imgForm.Show();
				this.panelBrowse.Select();
			}
		}

		/// <summary>
		/// Exports element images to the export folder as PNG or BMP, either for all elements
		/// filtered by mark (Export_TypeFlag 0 all, 1 unprocessed, 2 processed) or for the listed
		/// elements, with a progress window the user can stop.
		/// </summary>
		private void mExportData()
		{
			string destPath;
			destPath = cfgObj.ExportFolder;
			if(destPath[destPath.Length - 1] != '\\')
				destPath = destPath + "\\";

			int iTarget = 0;
			if(cfgObj.Export_AllFlag == true)
			{
				// 全件の場合
				switch(cfgObj.Export_TypeFlag)
				{
					case 0:
						iTarget = DataControlBlock.dsh.Elements;
						break;
					case 1:
					{
						foreach(DSElement dse in DataControlBlock.Elements)
						{
							if(dse.Mark == 0)
								iTarget++;
						}
						break;
					}
					case 2:
					{
						foreach(DSElement dse in DataControlBlock.Elements)
						{
							if(dse.Mark != 0)
								iTarget++;
						}
						break;
					}
				}
			}
			else
			{
				// ブラウズ中の場合
				iTarget = brwsCount;
			}

			if(iTarget == 0)
				return;

			int iCount = 0;
			int iStatus = 0;

			// The overwrite choice is reset, so each export asks again about existing files.
			typeBmpProcess = 0;
			newBmpFileName = string.Empty;

			ProgressForm prgForm = new ProgressForm();
			prgForm.Owner = this;

			prgForm.SetTitle(msgObj.GetString(29));

			int iTen;
			// iTen is the number of items per progress step and iPer the percentage added per
			// step; 250 targets give steps of 25 items at 10% each, while 4 targets give 1 item at
			// 25%.
			iTen = (iTarget / 10);
			if(iTen == 0)
				iTen = 1;
			int iPer;
			iPer = 10;
			if(iTen == 1)
				iPer = 100 / iTarget;
			int iHit;
			iHit = iTen;

			bProgressStop = false;
			prgForm.Show();

			int i;
			int j;
			i = 0;

			if(cfgObj.Export_AllFlag == true)
			{
				// In the all-elements mode progress is measured by the element index j, so skipped
				// elements still move the bar forward.
				for(j = 0; j < DataControlBlock.dsh.Elements; j++)
				{
					if(bProgressStop == true)
					{
						prgForm.EndProgress();
						msgObj.ShowInf(4);
						iStatus = 9;
						break;
					}

					if(cfgObj.Export_TypeFlag == 1)
					{
						DSElement dse;
						dse = (DSElement)DataControlBlock.Elements[j];
						if(dse.Mark != 0)
							continue;
					}
					else if(cfgObj.Export_TypeFlag == 2)
					{
						DSElement dse;
						dse = (DSElement)DataControlBlock.Elements[j];
						if(dse.Mark == 0)
							continue;
					}

					iStatus = mWriteOneBmp(j, destPath);
					if(j >= iHit)
					{
						iHit += iTen;
						prgForm.GainProgress(iPer);
					}

					System.Windows.Forms.Application.DoEvents();

					// mWriteOneBmp returns 0 when written, 1 when skipped and 9 to stop; only 0
					// counts toward iTarget.
					if(iStatus == 0)
						iCount++;
					else if(iStatus == 1)
						continue;
					else
						break;

					if(iCount >= iTarget)
						break;
				}
			}
			else
			{
				for(j = 0; j < drwObj.infoBlock.elementCount; j++)
				{
					BRIelement br;
					br = drwObj.infoBlock.elements[j];
					if(bProgressStop == true)
					{
						prgForm.EndProgress();
						msgObj.ShowInf(4);
						iStatus = 9;
						break;
					}

					iStatus = mWriteOneBmp(br.elIndex, destPath);
					if(i >= iHit)
					{
						iHit += iTen;
						prgForm.GainProgress(iPer);
					}
					i++;

					System.Windows.Forms.Application.DoEvents();

					if(iStatus == 0)
						iCount++;
					else if(iStatus == 1)
						continue;
					else
						break;
				}
			}

			if(bProgressStop == false)
				prgForm.EndProgress();

			// The summary appears only when the loop ended without a stop status and at least one
			// file was written.
			if(iStatus <= 1 && iCount >= 1)
			{
				msgObj.ShowInf(11, "\n\n件数: " + String.Format("{0:n0}", iCount));
			}
		}

		/// <summary>
		/// Builds the export file name from type, name, sequence and related number, resolves
		/// invalid names and existing files through dialogs, then saves one image; returns 0 when
		/// written, 1 when skipped, 9 to stop.
		/// </summary>
		private int mWriteOneBmp(int elIndex, string basePath)
		{
			string sType;
			string sName;
			string sSeq;
			string sFileName;
			string sWk;

			int iWk;
			// Types 0 to 9 give "00_" to "09_", higher types give "99_", and negative types give
			// no prefix.
			iWk = DataControlBlock.GetNameType(elIndex);
			if(iWk >= 0 && iWk <= 9)
				sType = iWk.ToString("00") + "_";
			else if(iWk > 9)
				sType = "99_";
			else
				sType = string.Empty;

			sName = DataControlBlock.GetName(elIndex, Nameset);

			iWk = DataControlBlock.GetNameSeq(elIndex);
			if(iWk >= 1)
				sSeq = "_" + iWk.ToString("00");
			else
				sSeq = string.Empty;

			if(sType + sName + sSeq == string.Empty)
				sType = "99_"; // なんにもないやつなら

			// Example: type 3, name "abc", sequence 2 and related number 15 give "03_abc_02@0015";
			// numbers below 1 leave out their part.
			sFileName = sType + sName + sSeq;
			sWk = "@";
			iWk = DataControlBlock.GetUtaNo(elIndex);
			if(iWk >= 1)
				sWk += iWk.ToString("0000");
			if(sWk != "@")
				sFileName += sWk;

			string sFileNameExt;
			if(cfgObj.Export_PNGFlag == true)
			{
				sFileNameExt = sFileName + ".png";
			}
			else
			{
				sFileNameExt = sFileName + ".bmp";
			}

			bool bNg = false;
			if(sFileName.IndexOfAny(Path.InvalidPathChars) != -1
				|| sFileName.IndexOfAny(MyDATASet.DSFile.InvalidPathChars) != -1)
			{
				// 不正なファイル名だったら
				bNg = true;
			}

			// A name with invalid characters goes to a rename dialog that returns its result in
			// renameNew; OK uses the new name, Cancel skips the item and any other result stops
			// the export.
			if(bNg == true)
			{
				// リネーム入力画面を
				FileRenameForm fileRename = new FileRenameForm();
				fileRename.renameOld = sFileName;
				DialogResult dlgRet;
				dlgRet = fileRename.ShowDialog(this);
				fileRename.Dispose();
				if(dlgRet == DialogResult.OK)
				{
					sFileName = renameNew;
					if(cfgObj.Export_PNGFlag == true)
					{
						sFileNameExt = sFileName + ".png";
					}
					else
					{
						sFileNameExt = sFileName + ".bmp";
					}
				}
				else if(dlgRet == DialogResult.Cancel)
					return 1;
				else
					return 9;
			}

			if(File.Exists(basePath + sFileNameExt) == true)
			{
				// 同名ファイルが存在したら
				if(typeBmpProcess < 3)
				{
					FileExistCheckForm fileChk = new FileExistCheckForm();
					fileChk.sPath = basePath;
					fileChk.sFileName = sFileName;
					fileChk.bPNG = cfgObj.Export_PNGFlag;
					fileChk.ShowDialog(this);
					// Still 0 after the dialog means the user chose another name, which the dialog
					// left in newBmpFileName.
					if(typeBmpProcess == 0)
					{
						sFileName = newBmpFileName;
						if(cfgObj.Export_PNGFlag == true)
						{
							sFileNameExt = sFileName + ".png";
						}
						else
						{
							sFileNameExt = sFileName + ".bmp";
						}
					}
					fileChk.Dispose();
				}

				if(typeBmpProcess == 1 || typeBmpProcess == 3)
				{
					// 上書きする場合は
					try
					{
						File.Delete(basePath + sFileNameExt);
					}
					catch
					{
						msgObj.ShowError(17, "\n\n" + basePath + sFileNameExt);
						return 9;
					}
				}
				else if(typeBmpProcess == 2 || typeBmpProcess == 4)
				{
					// 上書きしない場合は
					return 1;
				}
				else if(typeBmpProcess == 9)
				{
					// 処理をやめる場合は
					return 9;
				}
			}

			bool bRet = true;
			if(cfgObj.Export_PNGFlag == true)
			{
				bRet = MyImageProc.SaveToPng(this.DataControlBlock, elIndex, this.Bmpset, cfgObj, drwObj, basePath + sFileName + ".png");
			}
			else
			{
				bRet = MyImageProc.SaveToBmp(this.DataControlBlock, elIndex, this.Bmpset, basePath + sFileName + ".bmp");
			}
			if(bRet == false)
			{
				msgObj.ShowError(26, "\n\n" + basePath + sFileNameExt);
				return 9;
			}

			return 0;
		}

		/// <summary>
		/// Runs the double-click action chosen in the config: 0 toggles the current element's mark,
		/// 1 opens the info dialog, 2 shows the related image; other values do nothing.
		/// </summary>
		private void mDClickAction(int iAction)
		{
			switch(iAction)
			{
				case 0:
					drwObj.infoBlock.elements[drwObj.infoBlock.currentIndex].bDone =
						!drwObj.infoBlock.elements[drwObj.infoBlock.currentIndex].bDone;
					mChangeMark();
					break;
				case 1:
					mShowInfo();
					break;
				case 2:
					mShowUta(drwObj.infoBlock.GetCurrentElIndex());
					break;
			}
		}

		/// <summary>
		/// Takes the number in the direct-entry field, checks it against the related-number range
		/// and makes it the current navigation number.
		/// </summary>
		private void mMoveNumberToRight()
		{
			int iNm;
			try
			{
				iNm = Int32.Parse(textBoxSeqDirect.Text);
			}
			catch
			{
				return;
			}

			if(lnkObj == null || iNm < 0 || iNm < lnkObj.UtaNoMin ||
				iNm > lnkObj.UtaNoMax)
				return;

			cfgObj.Seq_Direct = iNm;
			mSeqMove(cfgObj.Seq_Direct);
		}

		/// <summary>
		/// Public entry that moves to a related number and, when an image window is open, gives
		/// focus to its panel.
		/// </summary>
		public void JumpShow(int iUtaNo)
		{
			if(mSeqMove(iUtaNo) == false)
				return;

			if(bDispImageForm == true && imgForm != null)
				imgForm.PanelSelect();
		}

		#endregion

		#region イベントハンドラー

		/// <summary>
		/// Sizes the window now that the menu and toolbar heights are known, sets up the optional
		/// sequence criterion, and ends the startup phase.
		/// </summary>
		private void MainForm_Load(
			object sender,
			System.EventArgs e)
		{
			this.Location = cfgObj.WindowLocation;
			// Example: an outer frame of 30, a menu of 19, a toolbar of 28 and a bottom panel of
			// 38 give a minimum height of 115.
			NoDataWindowMinHeight
				= saveOuterAreaHeight
				+ SystemInformation.MenuHeight
				+ toolBarMain.Size.Height
				+ panel2.Height;
			// The saved size is kept when reopening is turned off or the dataset has elements;
			// otherwise the window shrinks to its no-data minimum.
			if(cfgObj.NoReOpen == true || cfgObj.NoReAct == true
				|| (DataControlBlock != null && DataControlBlock.dsh != null
					&& DataControlBlock.dsh.Elements > 0))
			{
				this.Size = cfgObj.WindowSize;
			}
			else
			{
				this.MinimumSize = new System.Drawing.Size(
					this.MinimumSize.Width, NoDataWindowMinHeight);
				this.Size = new System.Drawing.Size(
					this.MinimumSize.Width, this.MinimumSize.Height);
			}

			if(cfgObj.Select_Seq_VisibleFlag == true)
			{
				checkBoxSeq.Visible = true;
				textBoxSeq.Visible = true;
			}
			else
			{
				checkBoxSeq.Visible = false;
				textBoxSeq.Visible = false;
			}

			if(this.WindowState == FormWindowState.Minimized)
				SplashForm.CloseSplash();

			panelBrowse.Select();

			bOnLoad = false;
		}

		/// <summary>
		/// Saves the companion windows' settings, records whether the jump list was open, closes
		/// the dataset (saving as configured) while keeping its name for the next start, and stores
		/// the search state and last normal window bounds.
		/// </summary>
		private void MainForm_Closing(
			object sender,
			System.ComponentModel.CancelEventArgs e)
		{
			if(bDispImageForm == true)
			{
				imgForm.SaveConfig();
				bDispImageForm = false;
				imgForm.Close();
			}

			if(bDispTextForm == true)
			{
				txtForm.SaveConfig();
				bDispTextForm = false;
				txtForm.Close();
			}

			// Recorded before the jump list closes so mMyInit can reopen it at the next start.
			cfgObj.JL_bDispOnStart = bDispJumpListForm;
			if(bDispJumpListForm == true)
			{
				jmpForm.SaveConfig();
				bDispJumpListForm = false;
				jmpForm.Close();
			}

			if(cfgObj.LastDatasetName.Length > 0)
			{
				string saveNameLast;
				saveNameLast = cfgObj.LastDatasetName;
				CloseDataset(false);
				// CloseDataset clears the name, so it is restored to make the next start reopen
				// this dataset.
				cfgObj.LastDatasetName = saveNameLast;
			}

			mSaveSelected();

			cfgObj.WindowState = (int)this.WindowState;
			cfgObj.WindowLocation = this.saveWindowLocation;
			cfgObj.WindowSize = this.saveWindowSize;
			cfgObj.Save();

			e.Cancel = false;
		}

		private void menuItemEnd_Click(
			object sender,
			System.EventArgs e)
		{
			this.Close();
		}

		private void menuItemEnv_Click(
			object sender,
			System.EventArgs e)
		{
			mShowConfigForm(false);
		}

		/// <summary>
		/// The open dialog writes the chosen name into cfgObj.LastDatasetName; the old name is put
		/// back briefly so CloseDataset saves and closes the previous dataset, then the new name is
		/// restored for mOpenDataset.
		/// </summary>
		private void menuItemOpen_Click(
			object sender,
			System.EventArgs e)
		{
			string saveNameLast;
			saveNameLast = cfgObj.LastDatasetName;

			OpenForm openFile = new OpenForm();
			if(openFile.ShowDialog(this) != DialogResult.OK)
			{
				openFile.Dispose();
				return;
			}
			openFile.Dispose();

			System.Windows.Forms.Application.DoEvents();

			if(saveNameLast.Length > 0)
			{
				string saveNameThis;
				saveNameThis = cfgObj.LastDatasetName;
				cfgObj.LastDatasetName = saveNameLast;
				this.CloseDataset(false);
				cfgObj.LastDatasetName = saveNameThis;
			}

			Cursor old;
			old = this.Cursor;
			try
			{
				this.Cursor = Cursors.WaitCursor;

				mOpenDataset();
			}
			finally
			{
				this.Cursor = old;
			}
		}

		private void menuItemClose_Click(
			object sender,
			System.EventArgs e)
		{
			this.CloseDataset(false);
		}

		/// <summary>
		/// Companion windows are closed first because the link dialog can change the folders and
		/// name patterns they use; after OK the number format and the navigation numbers are
		/// recomputed.
		/// </summary>
		private void menuItemLinkInfo_Click(
			object sender,
			System.EventArgs e)
		{
			if(bDispImageForm == true)
				imgForm.Close();
			if(bDispTextForm == true)
				txtForm.Close();

			LinkInfoForm linkInfo = new LinkInfoForm();
			if(linkInfo.ShowDialog(this) == DialogResult.OK)
			{
				imgFileNameFormat = new string('0', lnkObj.UtaNoCol);
				mAdjustSeq();
			}

			linkInfo.Dispose();
		}

		private void textBoxSeqDirect_KeyDown(
			object sender,
			System.Windows.Forms.KeyEventArgs e)
		{
			// Enter shows the typed number; Ctrl+Right makes it the current navigation number;
			// empty text and other keys pass through unhandled.
			if(e.KeyCode == Keys.Enter)
			{
				// Enterキーを押したとき
				if(textBoxSeqDirect.Text.Length > 0)
				{
					mSeqDirect(textBoxSeqDirect.Text);
					e.Handled = true;
				}
				else
					e.Handled = false;
     	   }
			else if(e.Control == true && e.KeyCode == Keys.Right)
			{
				// Ctrlキーと方向キー(→)を同時に押したとき
				if(textBoxSeqDirect.Text.Length > 0)
				{
					// 番号を示すテキストを右に移動
					mMoveNumberToRight();
					e.Handled = true;
				}
				else
					e.Handled = false;
			}
			else
				e.Handled = false;
		}

		private void linkLabelSeqDirect_LinkClicked(
			object sender,
			System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			mSeqDirect(textBoxSeqDirect.Text);
		}

		private void comboBoxSeqFlag_SelectedIndexChanged(
			object sender,
			System.EventArgs e)
		{
			// Only the filter is stored; it takes effect on the next related-number lookup.
			if(bNoReEnt == true)
				return;

			cfgObj.Seq_Flag = comboBoxSeqFlag.SelectedIndex;

			panelBrowse.Select();
		}

		private void buttonSeqPrev_Click(
			object sender,
			System.EventArgs e)
		{
			// One step back or forward; mSeqMove refuses moves outside the related-number range.
			mSeqMove(cfgObj.Seq_Current - 1);
		}

		private void buttonSeqNext_Click(
			object sender,
			System.EventArgs e)
		{
			mSeqMove(cfgObj.Seq_Current + 1);
		}

		private void comboBoxName_KeyDown(
			object sender,
			System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Enter)
			{
				// Enterキーを押したとき
				if(comboBoxName.Text.Length > 0)
				{
					buttonSelectGo.PerformClick();
					e.Handled = true;
				}
				else
					e.Handled = false;
     	   }
			else
				e.Handled = false;
		}

		private void comboBoxName_TextChanged(
			object sender,
			System.EventArgs e)
		{
			if(bNoReEnt == true)
				return;

			// Typing auto-checks the matching criterion and clearing the text unchecks it.
			if(comboBoxName.Text.Length == 0)
				checkBoxName.Checked = false;
			else
				checkBoxName.Checked = true;
		}

		private void comboBoxType_KeyDown(
			object sender,
			System.Windows.Forms.KeyEventArgs e)
		{
			// Enter runs the search even without a selection, unlike the text fields, which
			// require text.
			if(e.KeyCode == Keys.Enter)
			{
				// Enterキーを押したとき
				buttonSelectGo.PerformClick();
				e.Handled = true;
     	   }
			else
				e.Handled = false;
		}

		private void comboBoxType_SelectedIndexChanged(
			object sender,
			System.EventArgs e)
		{
			if(bNoReEnt == true)
				return;

			checkBoxType.Checked = true;
		}

		private void textBoxSeq_KeyDown(
			object sender,
			System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Enter)
			{
				// Enterキーを押したとき
				if(textBoxSeq.Text.Length > 0)
				{
					buttonSelectGo.PerformClick();
					e.Handled = true;
				}
				else
					e.Handled = false;
     	   }
			else
				e.Handled = false;
		}

		private void textBoxSeq_TextChanged(
			object sender,
			System.EventArgs e)
		{
			if(bNoReEnt == true)
				return;

			if(textBoxSeq.Text.Length == 0)
				checkBoxSeq.Checked = false;
			else
				checkBoxSeq.Checked = true;
		}

		private void textBoxUtaNo_KeyDown(
			object sender,
			System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Enter)
			{
				// Enterキーを押したとき
				if(textBoxUtaNo.Text.Length > 0)
				{
					buttonSelectGo.PerformClick();
					e.Handled = true;
				}
				else
					e.Handled = false;
     	   }
			else
				e.Handled = false;
		}

		private void textBoxUtaNo_TextChanged(
			object sender,
			System.EventArgs e)
		{
			if(bNoReEnt == true)
				return;

			if(textBoxUtaNo.Text.Length == 0)
				checkBoxUtaNo.Checked = false;
			else
				checkBoxUtaNo.Checked = true;
		}

		private void buttonSelectGo_Click(
			object sender,
			System.EventArgs e)
		{
			Cursor old;
			old = this.Cursor;
			try
			{
				this.Cursor = Cursors.WaitCursor;

				mSelect();
			}
			finally
			{
				this.Cursor = old;
			}
		}

		/// <summary>
		/// With KeyPreview on, the form sees keys before its controls: Escape stops data creation,
		/// and scroll and navigation keys apply only while the browse panel has focus.
		/// </summary>
		private void MainForm_KeyDown(
			object sender,
			System.Windows.Forms.KeyEventArgs e)
		{
			if(bCreateData == true)
			{
				if(e.KeyCode == Keys.Escape)
				{
					bStopCreateData = true;
					e.Handled = true;
					return;
				}
			}

			if(this.ActiveControl != panelBrowse)
			{
				e.Handled = false;
				return;
			}

			// With no drawn image only Space and Enter, which navigate, still apply.
			if(pictureBoxBase.Image == null
				&& e.KeyCode != Keys.Space
				&& e.KeyCode != Keys.Enter)
			{
				e.Handled = false;
				return;
			}

			bool bResult = false;

			int iRowHeight;
			// Height of one row of entries from the drawing constants; PageUp and PageDown scroll
			// by exactly one row.
			iRowHeight = MyDrawing.H_MARGIN + MyDrawing.SUBFRAME_HEIGHT + MyDrawing.SUB_H_MARGIN + MyDrawing.FRAME_HEIGHT;

			if(e.KeyCode == Keys.Home)
			{
				// Home and End set X to canvasWidth and Y to 0 or canvasHeight.
				panelBrowse.AutoScrollPosition =
					new Point(drwObj.canvasWidth, 0);
				bResult = true;
			}
			else if(e.KeyCode == Keys.End)
			{
				panelBrowse.AutoScrollPosition =
					new Point(drwObj.canvasWidth, drwObj.canvasHeight);
				bResult = true;

			}
			else if(e.KeyCode == Keys.PageUp)
			{
				// AutoScrollPosition reads back as negative offsets but is set with positive
				// values, hence Math.Abs before adding the step.
				panelBrowse.AutoScrollPosition =
					new Point(System.Math.Abs(panelBrowse.AutoScrollPosition.X),
								System.Math.Abs(panelBrowse.AutoScrollPosition.Y)
								- iRowHeight);
				bResult = true;
			}
			else if(e.KeyCode == Keys.PageDown)
			{
				panelBrowse.AutoScrollPosition =
					new Point(System.Math.Abs(panelBrowse.AutoScrollPosition.X),
								System.Math.Abs(panelBrowse.AutoScrollPosition.Y)
								+ iRowHeight);
				bResult = true;
			}
			else if(e.KeyCode == Keys.Up)
			{
				panelBrowse.AutoScrollPosition =
					new Point(System.Math.Abs(panelBrowse.AutoScrollPosition.X),
					System.Math.Abs(panelBrowse.AutoScrollPosition.Y) - 10);
				bResult = true;
			}
			else if(e.KeyCode == Keys.Down)
			{
				panelBrowse.AutoScrollPosition =
					new Point(System.Math.Abs(panelBrowse.AutoScrollPosition.X),
					System.Math.Abs(panelBrowse.AutoScrollPosition.Y) + 10);
				bResult = true;
			}
			else if(e.KeyCode == Keys.Right)
			{
				panelBrowse.AutoScrollPosition =
					new Point(System.Math.Abs(panelBrowse.AutoScrollPosition.X) + 10,
					System.Math.Abs(panelBrowse.AutoScrollPosition.Y));
				bResult = true;
			}
			else if(e.KeyCode == Keys.Left)
			{
				panelBrowse.AutoScrollPosition =
					new Point(System.Math.Abs(panelBrowse.AutoScrollPosition.X) - 10,
					System.Math.Abs(panelBrowse.AutoScrollPosition.Y));
				bResult = true;
			}
			else if(e.KeyCode == Keys.Space)
			{
				// Space moves to the next related number, Ctrl+Space to the previous one.
				if(e.Control)
					buttonSeqPrev.PerformClick();
				else
					buttonSeqNext.PerformClick();
				bResult = true;
			}
			else if(e.KeyCode == Keys.Enter)
			{
				buttonSeqCurrent.PerformClick();
				bResult = true;
			}
			else if(e.KeyCode == Keys.S && e.Control == true)
			{
				// Ctrl+S saves only when saving is enabled, but the key is consumed either way.
				if(toolBarButtonSave.Enabled == true)
					menuItemSave.PerformClick();
				bResult = true;
			}

			e.Handled = bResult;
		}

		private void panelSearch_Click(
			object sender,
			System.EventArgs e)
		{
			panelBrowse.Select();
		}

		private void panelBrowse_Click(
			object sender,
			System.EventArgs e)
		{
			panelBrowse.Select();
		}

		private void panel2_Click(
			object sender,
			System.EventArgs e)
		{
			panelBrowse.Select();
		}

		private void buttonSeqCurrent_Click(
			object sender,
			System.EventArgs e)
		{
			// Shows the current navigation number's elements again using the current filter.
			mSelect2(cfgObj.Seq_Current);
		}

		private void linkLabelMoveLeft_LinkClicked(
			object sender,
			System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Copies the current navigation number into the direct-entry field and focuses it, the
			// reverse of mMoveNumberToRight.
			cfgObj.Seq_Direct = cfgObj.Seq_Current;
			textBoxSeqDirect.Text = cfgObj.Seq_Current.ToString();
			textBoxSeqDirect.Select();
		}

		private void linkLabelMoveRight_LinkClicked(
			object sender,
			System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			mMoveNumberToRight();
		}

		private void pictureBoxBase_MouseUp(
			object sender,
			System.Windows.Forms.MouseEventArgs e)
		{
			panelBrowse.Select();
		}

		private void pictureBoxBase_DoubleClick(
			object sender,
			System.EventArgs e)
		{
			// Hover info is turned off while the action runs and restored afterwards; CheckArea
			// maps the last mouse position to area 1 or 2, each with its own configured action,
			// and other areas do nothing.
			if(drwObj == null || drwObj.infoBlock == null)
				return;

			bool bOldMouseInfo;
			bOldMouseInfo = cfgObj.MouseInfo;
			cfgObj.MouseInfo = false;

			int iArea;
			iArea = drwObj.CheckArea(saveLastId, saveLastMousePos);
			switch(iArea)
			{
				case 1:
					mDClickAction(cfgObj.DClickMode1);
				break;

				case 2:
					mDClickAction(cfgObj.DClickMode2);
				break;
			}

			cfgObj.MouseInfo = bOldMouseInfo;
		}

		private void menuItemShowDataInfo_Click(
			object sender,
			System.EventArgs e)
		{
			if(drwObj == null || drwObj.infoBlock == null)
				return;

			// 右クリック情報画面表示
			this.bOnRightClick = true;
			mShowInfo();
			this.bOnRightClick = false;
		}

		private void menuItemDone_Click(
			object sender,
			System.EventArgs e)
		{
			if(drwObj == null || drwObj.infoBlock == null)
				return;

			// 右クリック既読フラグ切り替え
			this.bOnRightClick = true;

			drwObj.infoBlock.elements[drwObj.infoBlock.currentIndex].bDone =
				!drwObj.infoBlock.elements[drwObj.infoBlock.currentIndex].bDone;
			mChangeMark();

			this.bOnRightClick = false;
		}

		private void contextMenuBrowse_Popup(
			object sender,
			System.EventArgs e)
		{
			if(drwObj == null || drwObj.infoBlock == null)
				return;

			// The menu text offers the opposite of the current element's mark.
			if(drwObj.infoBlock.elements[drwObj.infoBlock.currentIndex].bDone)
				menuItemDone.Text = msgObj.GetString(45);
			else
				menuItemDone.Text = msgObj.GetString(44);

			if(bDirty)
				menuItemSave2.Enabled = true;
			else
				menuItemSave2.Enabled = false;
		}

		private void menuItemSave_Click(
			object sender,
			System.EventArgs e)
		{
			mSaveClick();
		}

		private void menuItemSave2_Click(
			object sender,
			System.EventArgs e)
		{
			// 右クリック保存
			this.bOnRightClick = true;
			mSaveClick();
			this.bOnRightClick = false;
		}

		private void menuItemShowUta_Click(
			object sender,
			System.EventArgs e)
		{
			if(drwObj == null || drwObj.infoBlock == null)
				return;

			// 右クリック関連画像表示
			this.bOnRightClick = true;
			mShowUta(drwObj.infoBlock.GetCurrentElIndex());
			this.bOnRightClick = false;
		}

		/// <summary>
		/// Each button's Tag holds a command number; separators carry "0" and fall through the
		/// switch, and a Tag that does not parse is ignored.
		/// </summary>
		private void toolBarMain_ButtonClick(
			object sender,
			System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			int tbutton;
			try
			{
				tbutton = Int32.Parse((string)e.Button.Tag);
			}
			catch
			{
				return;
			}

			switch(tbutton)
			{
				case 1: // 検索パネルの表示
					// The toggle button has already changed its pressed state, so the menu check
					// and the panel follow it directly.
					menuItemSearch.Checked = e.Button.Pushed;
					mChangeSearchDisp(e.Button.Pushed);
					break;
				case 2: // マウスの動きに合わせて情報を表示
					// The menu handler flips its own check and sets Pushed to match; since the
					// button has already flipped too, both end in the same state.
					menuItemMouseInfo.PerformClick();
					break;
				case 3: // ファイル＞開く
					menuItemOpen.PerformClick();
					break;
				case 4: // 保存
					menuItemSave.PerformClick();
					break;
				case 5: // サブセットを作成する
					menuItemExtract.PerformClick();
					break;
				case 6: // >	画像とテキスト画面の最小化
					menuItemDisp.PerformClick();
					break;
				case 7: // <	画像とテキスト画面を元のサイズに戻す
					menuItemDisp2.PerformClick();
					break;
				case 8: // 処理済みを未処理にする
					menuItemUnMark.PerformClick();
					break;
				case 9: // 未処理を処理済みにする
					menuItemMark.PerformClick();
					break;
				case 10: // すべてのデータを未処理にする
					menuItemUnMarkAll.PerformClick();
					break;
				case 11: // すべてのデータを処理済みにする
					menuItemMarkAll.PerformClick();
					break;
				case 12: // 処理済件数の表示
					menuItemMarkStatus.PerformClick();
					break;
				case 13: // 画面のリフレッシュ
					menuItemRefresh.PerformClick();
					break;
				case 14: // 設定画面の表示
					mShowConfigForm(true);
					break;
			}
		}

		/// <summary>
		/// Only Normal-state positions are kept, so a minimized or maximized window does not
		/// overwrite the saved location.
		/// </summary>
		private void MainForm_Move(object sender, System.EventArgs e)
		{
			if(this.WindowState == FormWindowState.Normal)
				saveWindowLocation = this.Location;
		}

		private void MainForm_Resize(object sender, System.EventArgs e)
		{
			if(this.WindowState != FormWindowState.Maximized)
			{
				if(this.WindowState == FormWindowState.Normal)
				{
					saveWindowLocation = this.Location;
					saveWindowSize = this.Size;
				}
				// When the window switches between Normal and Minimized, the companion windows
				// follow; Maximized is skipped entirely, so companions are never maximized.
				if(lastWindowState != (int)this.WindowState)
				{
					lastWindowState = (int)this.WindowState;
					if(bDispImageForm == true)
					{
						imgForm.WindowState = this.WindowState;
					}
					if(bDispTextForm == true)
					{
						txtForm.WindowState = this.WindowState;
					}
				}
			}
		}

		/// <summary>
		/// After the subset dialog returns OK, creates the subset under the guard and wait cursor;
		/// the dialog is given the current list count.
		/// </summary>
		private void menuItemExtract_Click(object sender, System.EventArgs e)
		{
			SubSetForm subsetForm = new SubSetForm();
			subsetForm.brwsCount = this.brwsCount;
			if(subsetForm.ShowDialog(this) != DialogResult.OK)
			{
				subsetForm.Dispose();
				return;
			}
			subsetForm.Dispose();

			// mCreateSubSet clears this guard itself before reloading the new dataset and
			// searching.
			bNoReEnt = true;
			System.Windows.Forms.Application.DoEvents();

			Cursor crs;
			crs = this.Cursor;
			try
			{
				this.Cursor = Cursors.WaitCursor;
				if(mCreateSubSet() == true)
				{
					msgObj.ShowInf(40);
				}
			}
			finally
			{
				this.Cursor = crs;
				bNoReEnt = false;
			}
		}

		private void menuItemSearch_Click(object sender, System.EventArgs e)
		{
			menuItemSearch.Checked = !this.menuItemSearch.Checked;
			toolBarButtonSearch.Pushed = this.menuItemSearch.Checked;
			mChangeSearchDisp(toolBarButtonSearch.Pushed);
		}

		private void menuItemDisp_Click(object sender, System.EventArgs e)
		{
			if(bDispImageForm == true && imgForm.WindowState == FormWindowState.Normal)
			{
				imgForm.WindowState = FormWindowState.Minimized;
			}
			if(bDispTextForm == true && txtForm.WindowState == FormWindowState.Normal)
			{
				txtForm.WindowState = FormWindowState.Minimized;
			}
		}

		/// <summary>
		/// Restores the image and text windows; if either is missing, both are rebuilt for the last
		/// shown number, for example when the image window exists but the text window was closed.
		/// </summary>
		private void menuItemDisp2_Click(object sender, System.EventArgs e)
		{
			bool bUndisp;
			bUndisp = false;

			if(bDispImageForm == true)
			{
				if(imgForm.WindowState == FormWindowState.Minimized)
				{
					imgForm.WindowState = FormWindowState.Normal;
				}
			}
			else
				bUndisp = true;

			if(bUndisp == false && bDispTextForm == true)
			{
				if(txtForm.WindowState == FormWindowState.Minimized)
				{
					txtForm.WindowState = FormWindowState.Normal;
				}
				txtForm.Activate();
			}
			else
				bUndisp = true;

			if(bUndisp == true)
			{
				mShowImage(cfgObj.Seq_Last);
			}

			if(bDispImageForm == true)
			{
				imgForm.Activate();
				imgForm.PanelSelect();
			}
			else
			{
				this.Activate();
			}
		}

		private void menuItemMouseInfo_Click(object sender, System.EventArgs e)
		{
			this.menuItemMouseInfo.Checked = !this.menuItemMouseInfo.Checked;
			toolBarButtonMouseInfo.Pushed = this.menuItemMouseInfo.Checked;
			cfgObj.MouseInfo = this.menuItemMouseInfo.Checked;
		}

		private void pictureBoxBase_MouseLeave(object sender, System.EventArgs e)
		{
			if(cfgObj.MouseInfo == false)
				return;

			if(drwObj == null || drwObj.infoBlock == null)
				return;

			string s;
			s = msgObj.GetString(2) + cfgObj.LastDatasetName;
			// Restores the plain title with '*' while unsaved changes remain.
			if(bDirty == true)
				s += "*";
			this.Text = s;
		}

		private void menuItemUnMark_Click(object sender, System.EventArgs e)
		{
			if(bNoReEnt == true)
				return;

			// Held during the bulk change so nothing else starts while mMarkDispData runs
			// DoEvents.
			bNoReEnt = true;
			mMarkDispData(false);
			bNoReEnt = false;
		}

		private void menuItemMark_Click(object sender, System.EventArgs e)
		{
			if(bNoReEnt == true)
				return;

			bNoReEnt = true;
			mMarkDispData(true);
			bNoReEnt = false;
		}

		private void menuItemUnMarkAll_Click(object sender, System.EventArgs e)
		{
			if(bNoReEnt == true)
				return;

			Cursor old;
			old = this.Cursor;
			try
			{
				this.Cursor = Cursors.WaitCursor;
				bNoReEnt = true;
				mMarkAllData(false);
				bNoReEnt = false;
			}
			finally
			{
				this.Cursor = old;
			}
		}

		private void menuItemMarkAll_Click(object sender, System.EventArgs e)
		{
			if(bNoReEnt == true)
				return;

			Cursor old;
			old = this.Cursor;
			try
			{
				this.Cursor = Cursors.WaitCursor;
				bNoReEnt = true;
				mMarkAllData(true);
				bNoReEnt = false;
			}
			finally
			{
				this.Cursor = old;
			}
		}

		private void menuItemRefresh_Click(object sender, System.EventArgs e)
		{
			if(drwObj == null || drwObj.infoBlock == null)
				return;

			// Refresh needs an open dataset and a drawn list.
			if(cfgObj.LastDatasetName.Length == 0)
				return;

			if(brwsCount == 0)
				return;

			mRefresh();
		}


		private void menuItemExport_Click(object sender, System.EventArgs e)
		{
			ExportForm expForm = new ExportForm();
			expForm.brwsCount = this.brwsCount;

			if(expForm.ShowDialog(this) != DialogResult.OK)
			{
				expForm.Dispose();
				return;
			}
			expForm.Dispose();

			System.Windows.Forms.Application.DoEvents();

			// Held for the whole export because mExportData runs DoEvents after each file.
			bNoReEnt = true;
			Cursor old;
			old = this.Cursor;
			try
			{
				this.Cursor = Cursors.WaitCursor;

				mExportData();
			}
			finally
			{
				this.Cursor = old;
				bNoReEnt = false;
			}
		}

		private void menuItemMarkStatus_Click(object sender, System.EventArgs e)
		{
			MarkStatusForm markStatus = new MarkStatusForm();
			markStatus.ShowDialog(this);
			markStatus.Dispose();
		}

		private void menuItemAbout_Click(object sender, System.EventArgs e)
		{
			AboutForm aboutForm = new AboutForm();
			aboutForm.ShowDialog(this);
			aboutForm.Dispose();
		}

		private void buttonJump_Click(object sender, System.EventArgs e)
		{
			this.mShowJumpList();
		}

		private void menuItemHelpContents_Click(
			object sender,
			System.EventArgs e)
		{
			// Opens the compiled help file from the application folder.
			System.Windows.Forms.Help.ShowHelp(
				this,
				Application.StartupPath + "\\ko_yomi.chm");
		}

		#endregion
	}
}
