/*
 * Implements a modal settings dialog that copies values from the owner MainForm's cfgObj into
 * tabbed controls on Load and writes them back only when the user confirms. The color buttons'
 * BackColor values hold the pending colors; the preview panels mirror them, and mChangeColor
 * copies them into cfgObj from ConfigForm_Closing when DialogResult is OK. buttonOk_Click runs
 * mValueCheck first and then copies the folder list, startup, search and double-click settings, so
 * an invalid entry keeps the dialog open. Color files are read and written through
 * MyConfig.ColorConfig. The form has to be shown with a MainForm owner, because Load, the color
 * handlers, Cancel and the close-dataset button all cast Owner to MainForm.
 */
namespace ko_yomi {
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

public class ConfigForm : System.Windows.Forms.Form
{
	private System.Windows.Forms.TabControl tabControlEnv;
	private System.Windows.Forms.TabPage tabPagePath;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.TabPage tabPageStartUp;
	private System.Windows.Forms.ComboBox comboBoxDataFolder;
	private System.Windows.Forms.LinkLabel linkLabelDataFolder;
	private System.Windows.Forms.Button buttonOk;
	private System.Windows.Forms.Button buttonCancel;
	private System.Windows.Forms.CheckBox checkBoxNoSplash;
	private System.Windows.Forms.TabPage tabPageSelect;
	private System.Windows.Forms.Label label3;
	private System.Windows.Forms.TextBox textBoxSelectLimitCount;
	private System.Windows.Forms.CheckBox checkBoxSelectNoLimit;
	private System.Windows.Forms.TabPage tabPageColor;
	private System.Windows.Forms.ColorDialog colorDialog1;
	private System.Windows.Forms.Label label4;
	private System.Windows.Forms.Label label7;
	private System.Windows.Forms.Label label5;
	private System.Windows.Forms.Button buttonColorTypeFore1;
	private System.Windows.Forms.Panel panel1;
	private System.Windows.Forms.Panel panel4;
	private System.Windows.Forms.Label label9;
	private System.Windows.Forms.Label label10;
	private System.Windows.Forms.Label label11;
	private System.Windows.Forms.Button buttonColorTypeBack1;
	private System.Windows.Forms.Button buttonColorMojiBack1;
	private System.Windows.Forms.Button buttonColorMojiFore1;
	private System.Windows.Forms.Panel panelColorMoji1;
	private System.Windows.Forms.Panel panelColorType1;
	private System.Windows.Forms.Label labelColorType1;
	private System.Windows.Forms.Panel panelColorType2;
	private System.Windows.Forms.Label labelColorType2;
	private System.Windows.Forms.Panel panelColorMoji2;
	private System.Windows.Forms.Button buttonColorMojiBack2;
	private System.Windows.Forms.Button buttonColorMojiFore2;
	private System.Windows.Forms.Button buttonColorTypeBack2;
	private System.Windows.Forms.Button buttonColorTypeFore2;
	private System.Windows.Forms.Button buttonColorReset;
	private System.Windows.Forms.CheckBox checkBoxNoReOpen;
	private System.Windows.Forms.CheckBox checkBoxNoReAct;
	private System.Windows.Forms.Button buttonLoad;
	private System.Windows.Forms.Button buttonSave;
	private System.Windows.Forms.OpenFileDialog openFileDialog1;
	private System.Windows.Forms.SaveFileDialog saveFileDialog1;
	private System.Windows.Forms.Label label6;
	private System.Windows.Forms.ComboBox comboBoxQuality;
	/// <summary>
	/// Taken by reference from the owner in ConfigForm_Load; every write made here changes the
	/// owner's settings object directly, not a copy.
	/// </summary>
	private MyConfig.ConfigSetting cfgObj;
	private MyMsg msgObj;
	/// <summary>
	/// True while ConfigForm_Load fills the controls, so the two startup CheckedChanged handlers
	/// return early and leave Load's visibility decisions alone.
	/// </summary>
	private bool bOnLoad;
	/// <summary>
	/// Set by the caller before the dialog is shown; when true, Load opens the dialog on the color
	/// tab.
	/// </summary>
	public bool bColorPageSelect;
	private System.Windows.Forms.TabPage tabPageImage;
	private System.Windows.Forms.Label label8;
	private System.Windows.Forms.RadioButton radioButtonImage1;
	private System.Windows.Forms.RadioButton radioButtonImage2;
	private System.Windows.Forms.Label label16;
	private System.Windows.Forms.ComboBox comboBoxZoomInQuality;
	private System.Windows.Forms.TabPage tabPageMoji;
	private System.Windows.Forms.Panel panel2;
	private System.Windows.Forms.Panel panel3;
	private System.Windows.Forms.Label label18;
	private System.Windows.Forms.Panel panel5;
	private System.Windows.Forms.Label label19;
	private System.Windows.Forms.ComboBox comboBoxMojiType;
	private System.Windows.Forms.ComboBox comboBoxMojiBody;
	private System.Windows.Forms.Panel panel6;
	private System.Windows.Forms.Panel panel7;
	private System.Windows.Forms.Label label20;
	private System.Windows.Forms.Label label21;
	private System.Windows.Forms.Panel panelComment;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.Label labelWarning1;
	private System.Windows.Forms.Label labelWarning2;
	private System.Windows.Forms.TextBox textBoxStartUpLimit;
	private System.Windows.Forms.Label labelStartUpLimit;
	private System.Windows.Forms.Button buttonCloseDataset;
	private System.Windows.Forms.CheckBox checkBoxAutoSave;
	/// <summary>
	/// 必要なデザイナ変数です。
	/// </summary>
	private System.ComponentModel.Container components = null;

	/// <summary>
	/// All controls and their event wiring come from InitializeComponent; settings are not read
	/// until the Load event, because Owner is not known yet.
	/// </summary>
	public ConfigForm()
	{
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

	#region Windows フォーム デザイナ生成コード
	/// <summary>
	/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
	/// コード エディタで変更しないでください。
	/// </summary>
	private void InitializeComponent()
	{
		System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ConfigForm));
		this.tabControlEnv = new System.Windows.Forms.TabControl();
		this.tabPagePath = new System.Windows.Forms.TabPage();
		this.panelComment = new System.Windows.Forms.Panel();
		this.buttonCloseDataset = new System.Windows.Forms.Button();
		this.labelWarning2 = new System.Windows.Forms.Label();
		this.label2 = new System.Windows.Forms.Label();
		this.labelWarning1 = new System.Windows.Forms.Label();
		this.linkLabelDataFolder = new System.Windows.Forms.LinkLabel();
		this.comboBoxDataFolder = new System.Windows.Forms.ComboBox();
		this.label1 = new System.Windows.Forms.Label();
		this.tabPageMoji = new System.Windows.Forms.TabPage();
		this.panel7 = new System.Windows.Forms.Panel();
		this.panel6 = new System.Windows.Forms.Panel();
		this.comboBoxMojiBody = new System.Windows.Forms.ComboBox();
		this.comboBoxMojiType = new System.Windows.Forms.ComboBox();
		this.label19 = new System.Windows.Forms.Label();
		this.panel2 = new System.Windows.Forms.Panel();
		this.panel3 = new System.Windows.Forms.Panel();
		this.label18 = new System.Windows.Forms.Label();
		this.panel5 = new System.Windows.Forms.Panel();
		this.tabPageColor = new System.Windows.Forms.TabPage();
		this.comboBoxQuality = new System.Windows.Forms.ComboBox();
		this.label6 = new System.Windows.Forms.Label();
		this.buttonSave = new System.Windows.Forms.Button();
		this.buttonLoad = new System.Windows.Forms.Button();
		this.buttonColorReset = new System.Windows.Forms.Button();
		this.panel4 = new System.Windows.Forms.Panel();
		this.panelColorType2 = new System.Windows.Forms.Panel();
		this.labelColorType2 = new System.Windows.Forms.Label();
		this.panelColorMoji2 = new System.Windows.Forms.Panel();
		this.buttonColorMojiBack2 = new System.Windows.Forms.Button();
		this.buttonColorMojiFore2 = new System.Windows.Forms.Button();
		this.buttonColorTypeBack2 = new System.Windows.Forms.Button();
		this.buttonColorTypeFore2 = new System.Windows.Forms.Button();
		this.label9 = new System.Windows.Forms.Label();
		this.label10 = new System.Windows.Forms.Label();
		this.label11 = new System.Windows.Forms.Label();
		this.panel1 = new System.Windows.Forms.Panel();
		this.panelColorType1 = new System.Windows.Forms.Panel();
		this.labelColorType1 = new System.Windows.Forms.Label();
		this.panelColorMoji1 = new System.Windows.Forms.Panel();
		this.buttonColorMojiBack1 = new System.Windows.Forms.Button();
		this.buttonColorMojiFore1 = new System.Windows.Forms.Button();
		this.buttonColorTypeBack1 = new System.Windows.Forms.Button();
		this.buttonColorTypeFore1 = new System.Windows.Forms.Button();
		this.label5 = new System.Windows.Forms.Label();
		this.label7 = new System.Windows.Forms.Label();
		this.label4 = new System.Windows.Forms.Label();
		this.tabPageImage = new System.Windows.Forms.TabPage();
		this.comboBoxZoomInQuality = new System.Windows.Forms.ComboBox();
		this.label16 = new System.Windows.Forms.Label();
		this.radioButtonImage2 = new System.Windows.Forms.RadioButton();
		this.radioButtonImage1 = new System.Windows.Forms.RadioButton();
		this.label8 = new System.Windows.Forms.Label();
		this.tabPageStartUp = new System.Windows.Forms.TabPage();
		this.labelStartUpLimit = new System.Windows.Forms.Label();
		this.textBoxStartUpLimit = new System.Windows.Forms.TextBox();
		this.checkBoxAutoSave = new System.Windows.Forms.CheckBox();
		this.label21 = new System.Windows.Forms.Label();
		this.label20 = new System.Windows.Forms.Label();
		this.checkBoxNoReAct = new System.Windows.Forms.CheckBox();
		this.checkBoxNoReOpen = new System.Windows.Forms.CheckBox();
		this.checkBoxNoSplash = new System.Windows.Forms.CheckBox();
		this.tabPageSelect = new System.Windows.Forms.TabPage();
		this.checkBoxSelectNoLimit = new System.Windows.Forms.CheckBox();
		this.textBoxSelectLimitCount = new System.Windows.Forms.TextBox();
		this.label3 = new System.Windows.Forms.Label();
		this.buttonOk = new System.Windows.Forms.Button();
		this.buttonCancel = new System.Windows.Forms.Button();
		this.colorDialog1 = new System.Windows.Forms.ColorDialog();
		this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
		this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
		this.tabControlEnv.SuspendLayout();
		this.tabPagePath.SuspendLayout();
		this.panelComment.SuspendLayout();
		this.tabPageMoji.SuspendLayout();
		this.panel2.SuspendLayout();
		this.panel3.SuspendLayout();
		this.tabPageColor.SuspendLayout();
		this.panel4.SuspendLayout();
		this.panelColorType2.SuspendLayout();
		this.panel1.SuspendLayout();
		this.panelColorType1.SuspendLayout();
		this.tabPageImage.SuspendLayout();
		this.tabPageStartUp.SuspendLayout();
		this.tabPageSelect.SuspendLayout();
		this.SuspendLayout();
		// 
		// tabControlEnv
		// 
		this.tabControlEnv.Controls.Add(this.tabPagePath);
		this.tabControlEnv.Controls.Add(this.tabPageMoji);
		this.tabControlEnv.Controls.Add(this.tabPageColor);
		this.tabControlEnv.Controls.Add(this.tabPageImage);
		this.tabControlEnv.Controls.Add(this.tabPageStartUp);
		this.tabControlEnv.Controls.Add(this.tabPageSelect);
		this.tabControlEnv.Location = new System.Drawing.Point(8, 4);
		this.tabControlEnv.Name = "tabControlEnv";
		this.tabControlEnv.SelectedIndex = 0;
		this.tabControlEnv.Size = new System.Drawing.Size(396, 232);
		this.tabControlEnv.TabIndex = 0;
		// 
		// tabPagePath
		// 
		this.tabPagePath.Controls.Add(this.panelComment);
		this.tabPagePath.Controls.Add(this.linkLabelDataFolder);
		this.tabPagePath.Controls.Add(this.comboBoxDataFolder);
		this.tabPagePath.Controls.Add(this.label1);
		this.tabPagePath.Location = new System.Drawing.Point(4, 21);
		this.tabPagePath.Name = "tabPagePath";
		this.tabPagePath.Size = new System.Drawing.Size(388, 207);
		this.tabPagePath.TabIndex = 0;
		this.tabPagePath.Text = "ファイル関係";
		// 
		// panelComment
		// 
		this.panelComment.BackColor = System.Drawing.SystemColors.Control;
		this.panelComment.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		this.panelComment.Controls.Add(this.buttonCloseDataset);
		this.panelComment.Controls.Add(this.labelWarning2);
		this.panelComment.Controls.Add(this.label2);
		this.panelComment.Controls.Add(this.labelWarning1);
		this.panelComment.Location = new System.Drawing.Point(8, 64);
		this.panelComment.Name = "panelComment";
		this.panelComment.Size = new System.Drawing.Size(360, 116);
		this.panelComment.TabIndex = 8;
		// 
		// buttonCloseDataset
		// 
		this.buttonCloseDataset.Location = new System.Drawing.Point(232, 80);
		this.buttonCloseDataset.Name = "buttonCloseDataset";
		this.buttonCloseDataset.Size = new System.Drawing.Size(116, 23);
		this.buttonCloseDataset.TabIndex = 4;
		this.buttonCloseDataset.Text = "データセットを閉じる";
		this.buttonCloseDataset.Click += new System.EventHandler(this.buttonCloseDataset_Click);
		// 
		// labelWarning2
		// 
		this.labelWarning2.ForeColor = System.Drawing.Color.IndianRed;
		this.labelWarning2.Location = new System.Drawing.Point(4, 56);
		this.labelWarning2.Name = "labelWarning2";
		this.labelWarning2.Size = new System.Drawing.Size(336, 16);
		this.labelWarning2.TabIndex = 3;
		this.labelWarning2.Text = "変更するには、先に現在開かれているデータセットを閉じてください。";
		// 
		// label2
		// 
		this.label2.Location = new System.Drawing.Point(4, 8);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(216, 16);
		this.label2.TabIndex = 2;
		this.label2.Text = "データセットのある場所を指定してください。";
		// 
		// labelWarning1
		// 
		this.labelWarning1.ForeColor = System.Drawing.Color.IndianRed;
		this.labelWarning1.Location = new System.Drawing.Point(4, 32);
		this.labelWarning1.Name = "labelWarning1";
		this.labelWarning1.Size = new System.Drawing.Size(336, 16);
		this.labelWarning1.TabIndex = 1;
		this.labelWarning1.Text = "データセットが開かれているとこのフォルダの変更はできません。";
		// 
		// linkLabelDataFolder
		// 
		this.linkLabelDataFolder.AutoSize = true;
		this.linkLabelDataFolder.Location = new System.Drawing.Point(304, 16);
		this.linkLabelDataFolder.Name = "linkLabelDataFolder";
		this.linkLabelDataFolder.Size = new System.Drawing.Size(64, 15);
		this.linkLabelDataFolder.TabIndex = 4;
		this.linkLabelDataFolder.TabStop = true;
		this.linkLabelDataFolder.Text = "場所の指定";
		this.linkLabelDataFolder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelDataFolder_LinkClicked);
		// 
		// comboBoxDataFolder
		// 
		this.comboBoxDataFolder.BackColor = System.Drawing.Color.White;
		this.comboBoxDataFolder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.comboBoxDataFolder.Location = new System.Drawing.Point(8, 36);
		this.comboBoxDataFolder.Name = "comboBoxDataFolder";
		this.comboBoxDataFolder.Size = new System.Drawing.Size(360, 20);
		this.comboBoxDataFolder.TabIndex = 1;
		this.comboBoxDataFolder.SelectedIndexChanged += new System.EventHandler(this.comboBoxDataFolder_SelectedIndexChanged);
		// 
		// label1
		// 
		this.label1.Location = new System.Drawing.Point(8, 16);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(140, 16);
		this.label1.TabIndex = 0;
		this.label1.Text = "データセットのルートフォルダ";
		// 
		// tabPageMoji
		// 
		this.tabPageMoji.Controls.Add(this.panel7);
		this.tabPageMoji.Controls.Add(this.panel6);
		this.tabPageMoji.Controls.Add(this.comboBoxMojiBody);
		this.tabPageMoji.Controls.Add(this.comboBoxMojiType);
		this.tabPageMoji.Controls.Add(this.label19);
		this.tabPageMoji.Controls.Add(this.panel2);
		this.tabPageMoji.Location = new System.Drawing.Point(4, 21);
		this.tabPageMoji.Name = "tabPageMoji";
		this.tabPageMoji.Size = new System.Drawing.Size(388, 207);
		this.tabPageMoji.TabIndex = 5;
		this.tabPageMoji.Text = "文字画面";
		// 
		// panel7
		// 
		this.panel7.BackColor = System.Drawing.Color.Black;
		this.panel7.Location = new System.Drawing.Point(64, 117);
		this.panel7.Name = "panel7";
		this.panel7.Size = new System.Drawing.Size(54, 1);
		this.panel7.TabIndex = 40;
		// 
		// panel6
		// 
		this.panel6.BackColor = System.Drawing.Color.Black;
		this.panel6.Location = new System.Drawing.Point(64, 58);
		this.panel6.Name = "panel6";
		this.panel6.Size = new System.Drawing.Size(54, 1);
		this.panel6.TabIndex = 39;
		// 
		// comboBoxMojiBody
		// 
		this.comboBoxMojiBody.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.comboBoxMojiBody.Items.AddRange(new object[] {
															  "処理済／未処理の切り替え",
															  "データ情報の表示",
															  "関連画像の表示",
															  "何もしない"});
		this.comboBoxMojiBody.Location = new System.Drawing.Point(120, 108);
		this.comboBoxMojiBody.Name = "comboBoxMojiBody";
		this.comboBoxMojiBody.Size = new System.Drawing.Size(168, 20);
		this.comboBoxMojiBody.TabIndex = 36;
		// 
		// comboBoxMojiType
		// 
		this.comboBoxMojiType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.comboBoxMojiType.Items.AddRange(new object[] {
															  "処理済／未処理の切り替え",
															  "データ情報の表示",
															  "関連画像の表示",
															  "何もしない"});
		this.comboBoxMojiType.Location = new System.Drawing.Point(120, 49);
		this.comboBoxMojiType.Name = "comboBoxMojiType";
		this.comboBoxMojiType.Size = new System.Drawing.Size(168, 20);
		this.comboBoxMojiType.TabIndex = 35;
		// 
		// label19
		// 
		this.label19.Location = new System.Drawing.Point(24, 16);
		this.label19.Name = "label19";
		this.label19.Size = new System.Drawing.Size(116, 16);
		this.label19.TabIndex = 34;
		this.label19.Text = "ダブルクリック時の動作";
		// 
		// panel2
		// 
		this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.panel2.Controls.Add(this.panel3);
		this.panel2.Controls.Add(this.panel5);
		this.panel2.Location = new System.Drawing.Point(28, 43);
		this.panel2.Name = "panel2";
		this.panel2.Size = new System.Drawing.Size(56, 130);
		this.panel2.TabIndex = 23;
		// 
		// panel3
		// 
		this.panel3.BackColor = System.Drawing.Color.White;
		this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		this.panel3.Controls.Add(this.label18);
		this.panel3.Location = new System.Drawing.Point(8, 4);
		this.panel3.Name = "panel3";
		this.panel3.Size = new System.Drawing.Size(36, 20);
		this.panel3.TabIndex = 1;
		// 
		// label18
		// 
		this.label18.BackColor = System.Drawing.Color.Transparent;
		this.label18.Location = new System.Drawing.Point(9, 2);
		this.label18.Name = "label18";
		this.label18.Size = new System.Drawing.Size(14, 16);
		this.label18.TabIndex = 0;
		this.label18.Text = "四";
		// 
		// panel5
		// 
		this.panel5.BackColor = System.Drawing.Color.PapayaWhip;
		this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		this.panel5.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
		this.panel5.Location = new System.Drawing.Point(8, 28);
		this.panel5.Name = "panel5";
		this.panel5.Size = new System.Drawing.Size(36, 92);
		this.panel5.TabIndex = 0;
		// 
		// tabPageColor
		// 
		this.tabPageColor.Controls.Add(this.comboBoxQuality);
		this.tabPageColor.Controls.Add(this.label6);
		this.tabPageColor.Controls.Add(this.buttonSave);
		this.tabPageColor.Controls.Add(this.buttonLoad);
		this.tabPageColor.Controls.Add(this.buttonColorReset);
		this.tabPageColor.Controls.Add(this.panel4);
		this.tabPageColor.Controls.Add(this.buttonColorMojiBack2);
		this.tabPageColor.Controls.Add(this.buttonColorMojiFore2);
		this.tabPageColor.Controls.Add(this.buttonColorTypeBack2);
		this.tabPageColor.Controls.Add(this.buttonColorTypeFore2);
		this.tabPageColor.Controls.Add(this.label9);
		this.tabPageColor.Controls.Add(this.label10);
		this.tabPageColor.Controls.Add(this.label11);
		this.tabPageColor.Controls.Add(this.panel1);
		this.tabPageColor.Controls.Add(this.buttonColorMojiBack1);
		this.tabPageColor.Controls.Add(this.buttonColorMojiFore1);
		this.tabPageColor.Controls.Add(this.buttonColorTypeBack1);
		this.tabPageColor.Controls.Add(this.buttonColorTypeFore1);
		this.tabPageColor.Controls.Add(this.label5);
		this.tabPageColor.Controls.Add(this.label7);
		this.tabPageColor.Controls.Add(this.label4);
		this.tabPageColor.Location = new System.Drawing.Point(4, 21);
		this.tabPageColor.Name = "tabPageColor";
		this.tabPageColor.Size = new System.Drawing.Size(388, 207);
		this.tabPageColor.TabIndex = 3;
		this.tabPageColor.Text = "色の設定";
		// 
		// comboBoxQuality
		// 
		this.comboBoxQuality.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.comboBoxQuality.Items.AddRange(new object[] {
															 "標準",
															 "細め",
															 "ギザギザ"});
		this.comboBoxQuality.Location = new System.Drawing.Point(108, 176);
		this.comboBoxQuality.Name = "comboBoxQuality";
		this.comboBoxQuality.Size = new System.Drawing.Size(88, 20);
		this.comboBoxQuality.TabIndex = 8;
		// 
		// label6
		// 
		this.label6.Location = new System.Drawing.Point(12, 180);
		this.label6.Name = "label6";
		this.label6.Size = new System.Drawing.Size(96, 16);
		this.label6.TabIndex = 31;
		this.label6.Text = "データの描画方法";
		// 
		// buttonSave
		// 
		this.buttonSave.Location = new System.Drawing.Point(270, 176);
		this.buttonSave.Name = "buttonSave";
		this.buttonSave.Size = new System.Drawing.Size(40, 23);
		this.buttonSave.TabIndex = 10;
		this.buttonSave.Text = "書出";
		this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
		// 
		// buttonLoad
		// 
		this.buttonLoad.Location = new System.Drawing.Point(224, 176);
		this.buttonLoad.Name = "buttonLoad";
		this.buttonLoad.Size = new System.Drawing.Size(40, 23);
		this.buttonLoad.TabIndex = 9;
		this.buttonLoad.Text = "読込";
		this.buttonLoad.Click += new System.EventHandler(this.buttonLoad_Click);
		// 
		// buttonColorReset
		// 
		this.buttonColorReset.Location = new System.Drawing.Point(316, 176);
		this.buttonColorReset.Name = "buttonColorReset";
		this.buttonColorReset.Size = new System.Drawing.Size(56, 23);
		this.buttonColorReset.TabIndex = 11;
		this.buttonColorReset.Text = "初期値";
		this.buttonColorReset.Click += new System.EventHandler(this.buttonColorReset_Click);
		// 
		// panel4
		// 
		this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.panel4.Controls.Add(this.panelColorType2);
		this.panel4.Controls.Add(this.panelColorMoji2);
		this.panel4.Location = new System.Drawing.Point(185, 33);
		this.panel4.Name = "panel4";
		this.panel4.Size = new System.Drawing.Size(55, 131);
		this.panel4.TabIndex = 30;
		// 
		// panelColorType2
		// 
		this.panelColorType2.BackColor = System.Drawing.SystemColors.Control;
		this.panelColorType2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		this.panelColorType2.Controls.Add(this.labelColorType2);
		this.panelColorType2.Location = new System.Drawing.Point(8, 4);
		this.panelColorType2.Name = "panelColorType2";
		this.panelColorType2.Size = new System.Drawing.Size(36, 20);
		this.panelColorType2.TabIndex = 1;
		// 
		// labelColorType2
		// 
		this.labelColorType2.BackColor = System.Drawing.Color.Transparent;
		this.labelColorType2.ForeColor = System.Drawing.Color.Black;
		this.labelColorType2.Location = new System.Drawing.Point(9, 2);
		this.labelColorType2.Name = "labelColorType2";
		this.labelColorType2.Size = new System.Drawing.Size(14, 16);
		this.labelColorType2.TabIndex = 0;
		this.labelColorType2.Text = "済";
		// 
		// panelColorMoji2
		// 
		this.panelColorMoji2.BackColor = System.Drawing.Color.PapayaWhip;
		this.panelColorMoji2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		this.panelColorMoji2.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
		this.panelColorMoji2.Location = new System.Drawing.Point(8, 28);
		this.panelColorMoji2.Name = "panelColorMoji2";
		this.panelColorMoji2.Size = new System.Drawing.Size(36, 92);
		this.panelColorMoji2.TabIndex = 0;
		this.panelColorMoji2.Paint += new System.Windows.Forms.PaintEventHandler(this.panelColorMoji2_Paint);
		// 
		// buttonColorMojiBack2
		// 
		this.buttonColorMojiBack2.BackColor = System.Drawing.Color.PapayaWhip;
		this.buttonColorMojiBack2.Location = new System.Drawing.Point(295, 93);
		this.buttonColorMojiBack2.Name = "buttonColorMojiBack2";
		this.buttonColorMojiBack2.Size = new System.Drawing.Size(36, 19);
		this.buttonColorMojiBack2.TabIndex = 7;
		this.buttonColorMojiBack2.Click += new System.EventHandler(this.buttonColorTypeFore1_Click);
		// 
		// buttonColorMojiFore2
		// 
		this.buttonColorMojiFore2.BackColor = System.Drawing.Color.White;
		this.buttonColorMojiFore2.Location = new System.Drawing.Point(251, 93);
		this.buttonColorMojiFore2.Name = "buttonColorMojiFore2";
		this.buttonColorMojiFore2.Size = new System.Drawing.Size(36, 19);
		this.buttonColorMojiFore2.TabIndex = 6;
		this.buttonColorMojiFore2.Click += new System.EventHandler(this.buttonColorTypeFore1_Click);
		// 
		// buttonColorTypeBack2
		// 
		this.buttonColorTypeBack2.BackColor = System.Drawing.SystemColors.Control;
		this.buttonColorTypeBack2.Location = new System.Drawing.Point(295, 41);
		this.buttonColorTypeBack2.Name = "buttonColorTypeBack2";
		this.buttonColorTypeBack2.Size = new System.Drawing.Size(36, 19);
		this.buttonColorTypeBack2.TabIndex = 5;
		this.buttonColorTypeBack2.Click += new System.EventHandler(this.buttonColorTypeFore1_Click);
		// 
		// buttonColorTypeFore2
		// 
		this.buttonColorTypeFore2.BackColor = System.Drawing.Color.Black;
		this.buttonColorTypeFore2.Location = new System.Drawing.Point(251, 41);
		this.buttonColorTypeFore2.Name = "buttonColorTypeFore2";
		this.buttonColorTypeFore2.Size = new System.Drawing.Size(36, 19);
		this.buttonColorTypeFore2.TabIndex = 4;
		this.buttonColorTypeFore2.Click += new System.EventHandler(this.buttonColorTypeFore1_Click);
		// 
		// label9
		// 
		this.label9.Location = new System.Drawing.Point(299, 13);
		this.label9.Name = "label9";
		this.label9.Size = new System.Drawing.Size(32, 16);
		this.label9.TabIndex = 25;
		this.label9.Text = "背景";
		// 
		// label10
		// 
		this.label10.Location = new System.Drawing.Point(250, 13);
		this.label10.Name = "label10";
		this.label10.Size = new System.Drawing.Size(44, 16);
		this.label10.TabIndex = 24;
		this.label10.Text = "文字色";
		// 
		// label11
		// 
		this.label11.Location = new System.Drawing.Point(187, 13);
		this.label11.Name = "label11";
		this.label11.Size = new System.Drawing.Size(56, 16);
		this.label11.TabIndex = 23;
		this.label11.Text = "［処理済］";
		// 
		// panel1
		// 
		this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.panel1.Controls.Add(this.panelColorType1);
		this.panel1.Controls.Add(this.panelColorMoji1);
		this.panel1.Location = new System.Drawing.Point(12, 34);
		this.panel1.Name = "panel1";
		this.panel1.Size = new System.Drawing.Size(56, 130);
		this.panel1.TabIndex = 22;
		// 
		// panelColorType1
		// 
		this.panelColorType1.BackColor = System.Drawing.Color.White;
		this.panelColorType1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		this.panelColorType1.Controls.Add(this.labelColorType1);
		this.panelColorType1.Location = new System.Drawing.Point(8, 4);
		this.panelColorType1.Name = "panelColorType1";
		this.panelColorType1.Size = new System.Drawing.Size(36, 20);
		this.panelColorType1.TabIndex = 1;
		// 
		// labelColorType1
		// 
		this.labelColorType1.BackColor = System.Drawing.Color.Transparent;
		this.labelColorType1.Location = new System.Drawing.Point(9, 2);
		this.labelColorType1.Name = "labelColorType1";
		this.labelColorType1.Size = new System.Drawing.Size(14, 16);
		this.labelColorType1.TabIndex = 0;
		this.labelColorType1.Text = "四";
		// 
		// panelColorMoji1
		// 
		this.panelColorMoji1.BackColor = System.Drawing.Color.PapayaWhip;
		this.panelColorMoji1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		this.panelColorMoji1.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
		this.panelColorMoji1.Location = new System.Drawing.Point(8, 28);
		this.panelColorMoji1.Name = "panelColorMoji1";
		this.panelColorMoji1.Size = new System.Drawing.Size(36, 92);
		this.panelColorMoji1.TabIndex = 0;
		this.panelColorMoji1.Paint += new System.Windows.Forms.PaintEventHandler(this.panelColorMoji1_Paint);
		// 
		// buttonColorMojiBack1
		// 
		this.buttonColorMojiBack1.BackColor = System.Drawing.Color.PapayaWhip;
		this.buttonColorMojiBack1.Location = new System.Drawing.Point(122, 94);
		this.buttonColorMojiBack1.Name = "buttonColorMojiBack1";
		this.buttonColorMojiBack1.Size = new System.Drawing.Size(36, 18);
		this.buttonColorMojiBack1.TabIndex = 3;
		this.buttonColorMojiBack1.Click += new System.EventHandler(this.buttonColorTypeFore1_Click);
		// 
		// buttonColorMojiFore1
		// 
		this.buttonColorMojiFore1.BackColor = System.Drawing.Color.Black;
		this.buttonColorMojiFore1.Location = new System.Drawing.Point(78, 94);
		this.buttonColorMojiFore1.Name = "buttonColorMojiFore1";
		this.buttonColorMojiFore1.Size = new System.Drawing.Size(36, 18);
		this.buttonColorMojiFore1.TabIndex = 2;
		this.buttonColorMojiFore1.Click += new System.EventHandler(this.buttonColorTypeFore1_Click);
		// 
		// buttonColorTypeBack1
		// 
		this.buttonColorTypeBack1.BackColor = System.Drawing.Color.White;
		this.buttonColorTypeBack1.Location = new System.Drawing.Point(122, 42);
		this.buttonColorTypeBack1.Name = "buttonColorTypeBack1";
		this.buttonColorTypeBack1.Size = new System.Drawing.Size(36, 18);
		this.buttonColorTypeBack1.TabIndex = 1;
		this.buttonColorTypeBack1.Click += new System.EventHandler(this.buttonColorTypeFore1_Click);
		// 
		// buttonColorTypeFore1
		// 
		this.buttonColorTypeFore1.BackColor = System.Drawing.Color.Black;
		this.buttonColorTypeFore1.Location = new System.Drawing.Point(78, 42);
		this.buttonColorTypeFore1.Name = "buttonColorTypeFore1";
		this.buttonColorTypeFore1.Size = new System.Drawing.Size(36, 18);
		this.buttonColorTypeFore1.TabIndex = 0;
		this.buttonColorTypeFore1.Click += new System.EventHandler(this.buttonColorTypeFore1_Click);
		// 
		// label5
		// 
		this.label5.Location = new System.Drawing.Point(126, 14);
		this.label5.Name = "label5";
		this.label5.Size = new System.Drawing.Size(32, 16);
		this.label5.TabIndex = 5;
		this.label5.Text = "背景";
		// 
		// label7
		// 
		this.label7.Location = new System.Drawing.Point(77, 14);
		this.label7.Name = "label7";
		this.label7.Size = new System.Drawing.Size(42, 16);
		this.label7.TabIndex = 4;
		this.label7.Text = "文字色";
		// 
		// label4
		// 
		this.label4.Location = new System.Drawing.Point(14, 14);
		this.label4.Name = "label4";
		this.label4.Size = new System.Drawing.Size(56, 16);
		this.label4.TabIndex = 1;
		this.label4.Text = "［未処理］";
		// 
		// tabPageImage
		// 
		this.tabPageImage.Controls.Add(this.comboBoxZoomInQuality);
		this.tabPageImage.Controls.Add(this.label16);
		this.tabPageImage.Controls.Add(this.radioButtonImage2);
		this.tabPageImage.Controls.Add(this.radioButtonImage1);
		this.tabPageImage.Controls.Add(this.label8);
		this.tabPageImage.Location = new System.Drawing.Point(4, 21);
		this.tabPageImage.Name = "tabPageImage";
		this.tabPageImage.Size = new System.Drawing.Size(388, 207);
		this.tabPageImage.TabIndex = 4;
		this.tabPageImage.Text = "画像画面";
		// 
		// comboBoxZoomInQuality
		// 
		this.comboBoxZoomInQuality.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.comboBoxZoomInQuality.Items.AddRange(new object[] {
																   "標準",
																   "細め",
																   "ギザギザ"});
		this.comboBoxZoomInQuality.Location = new System.Drawing.Point(161, 48);
		this.comboBoxZoomInQuality.Name = "comboBoxZoomInQuality";
		this.comboBoxZoomInQuality.Size = new System.Drawing.Size(88, 20);
		this.comboBoxZoomInQuality.TabIndex = 3;
		// 
		// label16
		// 
		this.label16.Location = new System.Drawing.Point(13, 52);
		this.label16.Name = "label16";
		this.label16.Size = new System.Drawing.Size(144, 16);
		this.label16.TabIndex = 33;
		this.label16.Text = "拡大時のデータの描画方法";
		// 
		// radioButtonImage2
		// 
		this.radioButtonImage2.Location = new System.Drawing.Point(252, 12);
		this.radioButtonImage2.Name = "radioButtonImage2";
		this.radioButtonImage2.Size = new System.Drawing.Size(124, 24);
		this.radioButtonImage2.TabIndex = 1;
		this.radioButtonImage2.Text = "同番号別画像切替";
		// 
		// radioButtonImage1
		// 
		this.radioButtonImage1.Location = new System.Drawing.Point(136, 12);
		this.radioButtonImage1.Name = "radioButtonImage1";
		this.radioButtonImage1.Size = new System.Drawing.Size(112, 24);
		this.radioButtonImage1.TabIndex = 0;
		this.radioButtonImage1.Text = "拡大／等倍切替";
		// 
		// label8
		// 
		this.label8.Location = new System.Drawing.Point(12, 20);
		this.label8.Name = "label8";
		this.label8.Size = new System.Drawing.Size(116, 16);
		this.label8.TabIndex = 1;
		this.label8.Text = "ダブルクリック時の動作";
		// 
		// tabPageStartUp
		// 
		this.tabPageStartUp.Controls.Add(this.labelStartUpLimit);
		this.tabPageStartUp.Controls.Add(this.textBoxStartUpLimit);
		this.tabPageStartUp.Controls.Add(this.checkBoxAutoSave);
		this.tabPageStartUp.Controls.Add(this.label21);
		this.tabPageStartUp.Controls.Add(this.label20);
		this.tabPageStartUp.Controls.Add(this.checkBoxNoReAct);
		this.tabPageStartUp.Controls.Add(this.checkBoxNoReOpen);
		this.tabPageStartUp.Controls.Add(this.checkBoxNoSplash);
		this.tabPageStartUp.Location = new System.Drawing.Point(4, 21);
		this.tabPageStartUp.Name = "tabPageStartUp";
		this.tabPageStartUp.Size = new System.Drawing.Size(388, 207);
		this.tabPageStartUp.TabIndex = 1;
		this.tabPageStartUp.Text = "起動時・終了時";
		// 
		// labelStartUpLimit
		// 
		this.labelStartUpLimit.Location = new System.Drawing.Point(108, 108);
		this.labelStartUpLimit.Name = "labelStartUpLimit";
		this.labelStartUpLimit.Size = new System.Drawing.Size(216, 16);
		this.labelStartUpLimit.TabIndex = 6;
		this.labelStartUpLimit.Text = "件以上データがあったらデータは復元しない";
		// 
		// textBoxStartUpLimit
		// 
		this.textBoxStartUpLimit.Location = new System.Drawing.Point(68, 104);
		this.textBoxStartUpLimit.MaxLength = 4;
		this.textBoxStartUpLimit.Name = "textBoxStartUpLimit";
		this.textBoxStartUpLimit.Size = new System.Drawing.Size(36, 19);
		this.textBoxStartUpLimit.TabIndex = 3;
		this.textBoxStartUpLimit.Text = "";
		this.textBoxStartUpLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		// 
		// checkBoxAutoSave
		// 
		this.checkBoxAutoSave.Location = new System.Drawing.Point(48, 152);
		this.checkBoxAutoSave.Name = "checkBoxAutoSave";
		this.checkBoxAutoSave.Size = new System.Drawing.Size(312, 24);
		this.checkBoxAutoSave.TabIndex = 4;
		this.checkBoxAutoSave.Text = "処理済／未処理の状態を自動的にデータセットに保存する";
		// 
		// label21
		// 
		this.label21.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
		this.label21.Location = new System.Drawing.Point(12, 136);
		this.label21.Name = "label21";
		this.label21.Size = new System.Drawing.Size(48, 16);
		this.label21.TabIndex = 4;
		this.label21.Text = "終了時";
		// 
		// label20
		// 
		this.label20.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
		this.label20.Location = new System.Drawing.Point(8, 12);
		this.label20.Name = "label20";
		this.label20.Size = new System.Drawing.Size(48, 16);
		this.label20.TabIndex = 3;
		this.label20.Text = "起動時";
		// 
		// checkBoxNoReAct
		// 
		this.checkBoxNoReAct.Location = new System.Drawing.Point(48, 76);
		this.checkBoxNoReAct.Name = "checkBoxNoReAct";
		this.checkBoxNoReAct.Size = new System.Drawing.Size(208, 24);
		this.checkBoxNoReAct.TabIndex = 2;
		this.checkBoxNoReAct.Text = "最後に開いていた状態を復元しない";
		this.checkBoxNoReAct.CheckedChanged += new System.EventHandler(this.checkBoxNoReAct_CheckedChanged);
		// 
		// checkBoxNoReOpen
		// 
		this.checkBoxNoReOpen.Location = new System.Drawing.Point(48, 52);
		this.checkBoxNoReOpen.Name = "checkBoxNoReOpen";
		this.checkBoxNoReOpen.Size = new System.Drawing.Size(240, 24);
		this.checkBoxNoReOpen.TabIndex = 1;
		this.checkBoxNoReOpen.Text = "最後に開いていたデータセットを読み込まない";
		this.checkBoxNoReOpen.CheckedChanged += new System.EventHandler(this.checkBoxNoReOpen_CheckedChanged);
		// 
		// checkBoxNoSplash
		// 
		this.checkBoxNoSplash.Location = new System.Drawing.Point(48, 28);
		this.checkBoxNoSplash.Name = "checkBoxNoSplash";
		this.checkBoxNoSplash.Size = new System.Drawing.Size(168, 24);
		this.checkBoxNoSplash.TabIndex = 0;
		this.checkBoxNoSplash.Text = "スプラッシュ画面を表示しない";
		// 
		// tabPageSelect
		// 
		this.tabPageSelect.Controls.Add(this.checkBoxSelectNoLimit);
		this.tabPageSelect.Controls.Add(this.textBoxSelectLimitCount);
		this.tabPageSelect.Controls.Add(this.label3);
		this.tabPageSelect.Location = new System.Drawing.Point(4, 21);
		this.tabPageSelect.Name = "tabPageSelect";
		this.tabPageSelect.Size = new System.Drawing.Size(388, 207);
		this.tabPageSelect.TabIndex = 2;
		this.tabPageSelect.Text = "検索時";
		// 
		// checkBoxSelectNoLimit
		// 
		this.checkBoxSelectNoLimit.Location = new System.Drawing.Point(260, 24);
		this.checkBoxSelectNoLimit.Name = "checkBoxSelectNoLimit";
		this.checkBoxSelectNoLimit.Size = new System.Drawing.Size(68, 20);
		this.checkBoxSelectNoLimit.TabIndex = 3;
		this.checkBoxSelectNoLimit.Text = "無制限";
		this.checkBoxSelectNoLimit.Click += new System.EventHandler(this.checkBoxSelectNoLimit_Click);
		// 
		// textBoxSelectLimitCount
		// 
		this.textBoxSelectLimitCount.Location = new System.Drawing.Point(12, 24);
		this.textBoxSelectLimitCount.MaxLength = 6;
		this.textBoxSelectLimitCount.Name = "textBoxSelectLimitCount";
		this.textBoxSelectLimitCount.Size = new System.Drawing.Size(52, 19);
		this.textBoxSelectLimitCount.TabIndex = 2;
		this.textBoxSelectLimitCount.Text = "";
		this.textBoxSelectLimitCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		// 
		// label3
		// 
		this.label3.Location = new System.Drawing.Point(68, 28);
		this.label3.Name = "label3";
		this.label3.Size = new System.Drawing.Size(176, 16);
		this.label3.TabIndex = 1;
		this.label3.Text = "件以上マッチしたら警告を表示する";
		// 
		// buttonOk
		// 
		this.buttonOk.Location = new System.Drawing.Point(112, 248);
		this.buttonOk.Name = "buttonOk";
		this.buttonOk.TabIndex = 1;
		this.buttonOk.Text = "OK";
		this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
		// 
		// buttonCancel
		// 
		this.buttonCancel.Location = new System.Drawing.Point(220, 248);
		this.buttonCancel.Name = "buttonCancel";
		this.buttonCancel.TabIndex = 2;
		this.buttonCancel.Text = "キャンセル";
		this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
		// 
		// colorDialog1
		// 
		this.colorDialog1.AnyColor = true;
		this.colorDialog1.FullOpen = true;
		// 
		// openFileDialog1
		// 
		this.openFileDialog1.Filter = "色設定ファイル(*.xml)|*.xml|すべてのファイル(*.*)|*.*";
		// 
		// saveFileDialog1
		// 
		this.saveFileDialog1.DefaultExt = "xml";
		this.saveFileDialog1.Filter = "色設定ファイル(*.xml)|*.xml|すべてのファイル(*.*)|*.*";
		// 
		// ConfigForm
		// 
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
		this.ClientSize = new System.Drawing.Size(412, 282);
		this.Controls.Add(this.buttonCancel);
		this.Controls.Add(this.buttonOk);
		this.Controls.Add(this.tabControlEnv);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
		this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "ConfigForm";
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "環境設定";
		this.Closing += new System.ComponentModel.CancelEventHandler(this.ConfigForm_Closing);
		this.Load += new System.EventHandler(this.ConfigForm_Load);
		this.tabControlEnv.ResumeLayout(false);
		this.tabPagePath.ResumeLayout(false);
		this.panelComment.ResumeLayout(false);
		this.tabPageMoji.ResumeLayout(false);
		this.panel2.ResumeLayout(false);
		this.panel3.ResumeLayout(false);
		this.tabPageColor.ResumeLayout(false);
		this.panel4.ResumeLayout(false);
		this.panelColorType2.ResumeLayout(false);
		this.panel1.ResumeLayout(false);
		this.panelColorType1.ResumeLayout(false);
		this.tabPageImage.ResumeLayout(false);
		this.tabPageStartUp.ResumeLayout(false);
		this.tabPageSelect.ResumeLayout(false);
		this.ResumeLayout(false);

	}
	#endregion

	// 共通コンボボックス処理
	// ------------------------------

	// フォルダ選択ダイアログを表示
	// ------------------------------
	private void mShowFolderDialog(ComboBox cb){
		// The dialog starts at the combo box's current text and, if the user confirms, puts the
		// chosen path at the top of the list.
		using(FolderBrowserDialog f = new FolderBrowserDialog()){
			f.SelectedPath = cb.Text;
			if(f.ShowDialog(this) != DialogResult.OK) return;
			this.mPushIntoComboBox(ref cb, f.SelectedPath, 0);
		}
	}
	// コンボボックスに値をセット
	// ------------------------------
	private void mPushIntoComboBox(ref ComboBox cb, string name, int pos){
		// A position past the end of the list would make Insert throw, so such a call does
		// nothing.
		if(pos > cb.Items.Count) return;

		// リストに無ければ入れ、あれば元の位置から削除
		int nPos = cb.FindStringExact(name);
		// The new entry goes in before the old copy is removed, so the old index may have moved.
		// Example: list [A,B,C], push B at 0: nPos=1, list becomes [B,A,B,C], and because 0 is not
		// greater than 1 the copy at nPos+1=2 is removed, leaving [B,A,C].
		cb.Items.Insert(pos, name);
		if(nPos != -1){
			if(pos > nPos)
				cb.Items.RemoveAt( nPos );
			else
				cb.Items.RemoveAt( nPos + 1 );
		}else if(cb.Items.Count > cb.MaxDropDownItems){
			cb.Items.RemoveAt( cb.Items.Count - 1 );
		}
		// Only an insert at the top becomes the shown value; other positions just add to the
		// history.
		if(pos == 0)
			cb.Text = name;

	}
	// 選択項目を先頭に移動
	// ------------------------------
	private void mSelectComboBox(ref ComboBox cb)
	{
		// Moves the picked entry to index 0 so that Items[0] is always the current data folder,
		// the one mValueCheck and the OK handler rely on. Index 0 or a single item needs no move.
		if(cb.Items.Count > 1 && cb.SelectedIndex > 0){
			string s = cb.SelectedItem.ToString();
			cb.Items.RemoveAt(cb.SelectedIndex);
			cb.Items.Insert(0, s);
			cb.Text = s;
		}
	}
	
	// 入力チェック
	// ------------------------------
	private bool mValueCheck()
	{
		int n;
		// FindOnce設定
		if(!this.checkBoxSelectNoLimit.Checked){
			// A non-numeric or empty text makes int.Parse throw; the catch shows the same message
			// as the range check and moves the user to the offending box.
			try{
				n = int.Parse(this.textBoxSelectLimitCount.Text);
			}catch{
				this.msgObj.ShowInf(22);
				this.tabControlEnv.SelectedTab = this.tabPageSelect;
				this.textBoxSelectLimitCount.Focus();
				return false;
			}
			if(n <= 0 || n > 100000){
				this.msgObj.ShowInf(22);
				this.tabControlEnv.SelectedTab = this.tabPageSelect;
				this.textBoxSelectLimitCount.Focus();
				return false;
			}
		}
		// データフォルダ設定
		if(this.comboBoxDataFolder.Items.Count == 0 
			|| !Directory.Exists(this.comboBoxDataFolder.Items[0].ToString()))
		{
			this.msgObj.ShowInf(43);
			this.linkLabelDataFolder.Select();
			return false;
		}

		// 終了時状態回復設定
		if(!this.checkBoxNoReOpen.Checked && !this.checkBoxNoReAct.Checked){
			// 最後に開いていた状態を復元する場合
			try{
				n = int.Parse(this.textBoxStartUpLimit.Text);
			}catch{
				this.msgObj.ShowInf(22);
				this.tabControlEnv.SelectedTab = this.tabPageStartUp;
				this.textBoxStartUpLimit.Focus();
				return false;
			}
			if(n <= 0){
				this.msgObj.ShowInf(22);
				this.tabControlEnv.SelectedTab = this.tabPageStartUp;
				this.textBoxStartUpLimit.Focus();
				return false;
			}
		}
		// Reaching here also means that the int.Parse calls in buttonOk_Click see texts that were
		// already parsed here.
		return true;
	}
	// 色埋込みパネルを設定から更新
	// ------------------------------
	private void mSetColor(){
		// Each chained assignment sets the preview and its button from one stored ARGB value; the
		// button's BackColor is what mChangeColor reads back later.
		panelColorType1.BackColor 
			= buttonColorTypeBack1.BackColor 
			= Color.FromArgb(this.cfgObj.Color_TypeBack1);
		panelColorType2.BackColor 
			= buttonColorTypeBack2.BackColor 
			= Color.FromArgb(this.cfgObj.Color_TypeBack2);
		labelColorType1.ForeColor 
			= buttonColorTypeFore1.BackColor 
			= Color.FromArgb(this.cfgObj.Color_TypeFore1);
		labelColorType2.ForeColor 
			= buttonColorTypeFore2.BackColor 
			= Color.FromArgb(this.cfgObj.Color_TypeFore2);
		panelColorMoji1.BackColor 
			= buttonColorMojiBack1.BackColor 
			= Color.FromArgb(this.cfgObj.Color_MojiBack1);
		panelColorMoji2.BackColor 
			= buttonColorMojiBack2.BackColor 
			= Color.FromArgb(this.cfgObj.Color_MojiBack2);
		// The text color of the sample panels has no control of its own; the Paint handlers read
		// it from these buttons.
		buttonColorMojiFore1.BackColor = Color.FromArgb(this.cfgObj.Color_MojiFore1);
		buttonColorMojiFore2.BackColor = Color.FromArgb(this.cfgObj.Color_MojiFore2);
	}
	// 色設定をコンフィグに反映
	// ------------------------------
	private void mChangeColor(){
		// Reads the pending colors from the buttons' BackColor, because every color change is
		// stored there.
		cfgObj.Color_TypeBack1 = buttonColorTypeBack1.BackColor.ToArgb();
		cfgObj.Color_TypeBack2 = buttonColorTypeBack2.BackColor.ToArgb();
		cfgObj.Color_TypeFore1 = buttonColorTypeFore1.BackColor.ToArgb();
		cfgObj.Color_TypeFore2 = buttonColorTypeFore2.BackColor.ToArgb();
		cfgObj.Color_MojiBack1 = buttonColorMojiBack1.BackColor.ToArgb();
		cfgObj.Color_MojiBack2 = buttonColorMojiBack2.BackColor.ToArgb();
		cfgObj.Color_MojiFore1 = buttonColorMojiFore1.BackColor.ToArgb();
		cfgObj.Color_MojiFore2 = buttonColorMojiFore2.BackColor.ToArgb();
	}
	// 色設定再表示
	// ------------------------------
	private void mReSetColor(MyConfig.ColorConfig clrObj){
		// Same as mSetColor, but fed from a ColorConfig (defaults or a loaded file) instead of
		// cfgObj.
		panelColorType1.BackColor 
			= buttonColorTypeBack1.BackColor 
			= Color.FromArgb(clrObj.TypeBack1);
		panelColorType2.BackColor 
			= buttonColorTypeBack2.BackColor 
			= Color.FromArgb(clrObj.TypeBack2);
		labelColorType1.ForeColor
			= buttonColorTypeFore1.BackColor 
			= Color.FromArgb(clrObj.TypeFore1);
		labelColorType2.ForeColor
			= buttonColorTypeFore2.BackColor 
			= Color.FromArgb(clrObj.TypeFore2);
		panelColorMoji1.BackColor 
			= buttonColorMojiBack1.BackColor 
			= Color.FromArgb(clrObj.MojiBack1);
		panelColorMoji2.BackColor 
			= buttonColorMojiBack2.BackColor 
			= Color.FromArgb(clrObj.MojiBack2);
		buttonColorMojiFore1.BackColor = Color.FromArgb(clrObj.MojiFore1);
		buttonColorMojiFore2.BackColor = Color.FromArgb(clrObj.MojiFore2);
		// The sample text is drawn in Paint from the button colors, so the panels need a repaint
		// to show the new text colors.
		panelColorMoji1.Refresh();
		panelColorMoji2.Refresh();
		((MainForm)this.Owner).bColorChanged = true;
	}
	// データフォルダの設定後処理
	// ------------------------------
	private void mCheckFolders(){
		// Runs only if the config is still on its defaults (one data folder, and the color and
		// jump-list folders all equal to the default) and the user picked another folder.
		string defFolder = cfgObj.GetDefaultFolder();
		if( cfgObj.DataFolders.Length == 1
			&& cfgObj.DataFolders[0] == defFolder
			&& cfgObj.ColorFolder == defFolder
			&& cfgObj.JL_Folder == defFolder
			&& cfgObj.DataFolders[0] != this.comboBoxDataFolder.Text )
		{
			// Color and JumpList subfolders of the new data folder are adopted only if they
			// already exist; otherwise the default stays.
			string newFolder = this.comboBoxDataFolder.Text + "\\Color";
			if(Directory.Exists(newFolder))
				cfgObj.ColorFolder = newFolder;
			newFolder = this.comboBoxDataFolder.Text + "\\JumpList";
			if(Directory.Exists(newFolder))
				cfgObj.JL_Folder = newFolder;
		}
	}

	// 初期化
	// ------------------------------
	private void ConfigForm_Load(object sender, System.EventArgs e)
	{
		bOnLoad = true;
		// Both the message helper and the settings object come from the owner, so Owner must be a
		// MainForm by this time.
		msgObj = ((MainForm)this.Owner).msgObj;
		cfgObj = ((MainForm)this.Owner).cfgObj;

		// データフォルダ格納欄を作成
		this.comboBoxDataFolder.Items.AddRange(this.cfgObj.DataFolders);
		// 存在しないフォルダならば格納欄から削除
		for(int i = 0; i < comboBoxDataFolder.Items.Count; i++){
			if(!Directory.Exists(comboBoxDataFolder.Items[i].ToString())){
				comboBoxDataFolder.Items.RemoveAt(i);
				i--;
			}
		}
		// 格納欄が無くなってしまったら初期化
		if(this.comboBoxDataFolder.Items.Count == 0) {
			this.cfgObj.DataFolders = new string[1];
			this.cfgObj.DataFolders[0] = this.cfgObj.GetDefaultFolder();
			this.comboBoxDataFolder.Items.Add(this.cfgObj.DataFolders[0]);
		}
		this.comboBoxDataFolder.Text = this.comboBoxDataFolder.Items[0].ToString();

		// スプラッシュ表示状態を設定
		this.checkBoxNoSplash.Checked = this.cfgObj.NoSplash;
		this.checkBoxNoReOpen.Checked = this.cfgObj.NoReOpen;
		// When reopening is off, restoring state has no meaning, so that box is cleared and
		// locked.
		if(this.cfgObj.NoReOpen){
			this.checkBoxNoReAct.Checked = false;
			this.checkBoxNoReAct.Enabled = false;
		}else{
			this.checkBoxNoReAct.Checked = this.cfgObj.NoReAct;
			this.checkBoxNoReAct.Enabled = true;
		}
		// The startup-limit box is shown only when restoring is possible and chosen, the same
		// condition mValueCheck uses for validating it.
		if(this.checkBoxNoReAct.Enabled && !this.checkBoxNoReAct.Checked){
			this.textBoxStartUpLimit.Visible = true;
			this.labelStartUpLimit.Visible = true;
		}else{
			this.textBoxStartUpLimit.Visible = false;
			this.labelStartUpLimit.Visible = false;
		}
		this.textBoxStartUpLimit.Text = this.cfgObj.StartUpLimit.ToString();
		this.checkBoxAutoSave.Checked = this.cfgObj.AutoSave;
		// 検索時の警告件数を表示
		this.textBoxSelectLimitCount.Text = this.cfgObj.Select_LimitCount.ToString();
		this.checkBoxSelectNoLimit.Checked = this.cfgObj.Select_NoLimitFlag;
		// The stored count stays in cfgObj but the box is emptied and disabled while "no limit" is
		// on.
		if(this.checkBoxSelectNoLimit.Checked){
			this.textBoxSelectLimitCount.Enabled = false;
			this.textBoxSelectLimitCount.Text = string.Empty;
		}else
			this.textBoxSelectLimitCount.Enabled = true;
		// 色埋込みパネルを再設定
		this.mSetColor();
		// データ描画方法判定
		this.comboBoxQuality.SelectedIndex = this.cfgObj.Quality;
		// These SelectedIndex values are taken from the config as stored; each combo box has three
		// entries.
		this.comboBoxZoomInQuality.SelectedIndex = this.cfgObj.ZoomInQuality;
		// 画像ダブルクリック時の動作
		if(this.cfgObj.UI_DoubleClick == 1)
			this.radioButtonImage2.Checked = true;
		else
			this.radioButtonImage1.Checked = true;

		// データセットが開かれている場合、フォルダ変更は出来ない
		if(this.cfgObj.LastDatasetName.Length != 0){
			comboBoxDataFolder.Enabled = false;
			linkLabelDataFolder.Enabled = false;
			labelWarning1.Visible = true;
			labelWarning2.Visible = true;
			this.buttonCloseDataset.Visible = true;
		}else{
			labelWarning1.Visible = false;
			labelWarning2.Visible = false;
			this.buttonCloseDataset.Visible = false;
		}
		// 色設定フォームから呼ばれたら色設定タブを選択
		if(this.bColorPageSelect)
			this.tabControlEnv.SelectedTab = this.tabPageColor;
		// ダブルクリック時の動作
		comboBoxMojiType.SelectedIndex = cfgObj.DClickMode1;
		comboBoxMojiBody.SelectedIndex = cfgObj.DClickMode2;
		
		// Cleared last, so the CheckedChanged handlers react only to the user's own clicks.
		this.bOnLoad = false;
	}
	// データフォルダ表示
	// ------------------------------
	private void linkLabelDataFolder_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
	{
		this.mShowFolderDialog(this.comboBoxDataFolder);
	}
	// OKボタン
	// ------------------------------
	private void buttonOk_Click(object sender, System.EventArgs e)
	{
		// Validation runs first; on failure the dialog stays open on the offending control.
		if(!mValueCheck()) return;
		this.mCheckFolders();
		// データフォルダ格納欄を設定
		if(this.comboBoxDataFolder.Items.Count > 0){
			// The combo box order is kept, so the current folder is DataFolders[0].
			this.cfgObj.DataFolders = new string[this.comboBoxDataFolder.Items.Count];
			this.comboBoxDataFolder.Items.CopyTo(this.cfgObj.DataFolders, 0);
		}else{
			this.cfgObj.DataFolders = new string[1];
			this.cfgObj.DataFolders[0] = string.Empty;
		}
		this.cfgObj.NoSplash = this.checkBoxNoSplash.Checked;
		this.cfgObj.NoReOpen = this.checkBoxNoReOpen.Checked;
		// Not reopening implies not restoring, so NoReAct is stored as true whatever its box
		// shows.
		if(this.cfgObj.NoReOpen)
			this.cfgObj.NoReAct = true;
		else
			this.cfgObj.NoReAct = this.checkBoxNoReAct.Checked;
		// The startup limit is updated only when it was visible and validated; otherwise the old
		// value is kept.
		if(!this.cfgObj.NoReOpen && !this.cfgObj.NoReAct)
			this.cfgObj.StartUpLimit = int.Parse(this.textBoxStartUpLimit.Text);
		this.cfgObj.AutoSave = this.checkBoxAutoSave.Checked;

		this.cfgObj.Select_NoLimitFlag = this.checkBoxSelectNoLimit.Checked;
		if(!this.checkBoxSelectNoLimit.Checked){
			this.cfgObj.Select_LimitCount = int.Parse(textBoxSelectLimitCount.Text);
		}else
			this.cfgObj.Select_LimitCount = 0;
		
		cfgObj.DClickMode1 = comboBoxMojiType.SelectedIndex;
		cfgObj.DClickMode2 = comboBoxMojiBody.SelectedIndex;
		
		// Setting DialogResult closes the modal dialog and raises Closing, where the colors,
		// drawing quality and image double-click mode are saved.
		this.DialogResult = DialogResult.OK;
	}
	// キャンセルボタン
	// ------------------------------
	private void buttonCancel_Click(object sender, System.EventArgs e)
	{
		((MainForm)this.Owner).bColorChanged = false;
		// Closing sees Cancel, so the pending colors never reach cfgObj.
		this.DialogResult = DialogResult.Cancel;
	}
	// データフォルダコンボボックス
	// ------------------------------
	private void comboBoxDataFolder_SelectedIndexChanged(object sender, System.EventArgs e)
	{
		// Runs whenever the user picks a folder from the list.
		this.mSelectComboBox(ref this.comboBoxDataFolder);
	}
	// 検索時の無制限チェックボックス
	// ------------------------------
	private void checkBoxSelectNoLimit_Click(object sender, System.EventArgs e)
	{
		// Only enables or disables the box; the text stays, and mValueCheck skips it while the box
		// is checked.
		if(this.checkBoxSelectNoLimit.Checked)
			this.textBoxSelectLimitCount.Enabled = false;
		else
			this.textBoxSelectLimitCount.Enabled = true;
	}
	// テキストの色のパネル
	// ------------------------------
	private void panelColorMoji1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
	{
		// The sample is drawn with the color held on buttonColorMojiFore1, so a Refresh after that
		// button changes shows the new color.
		Graphics g = e.Graphics;
		using(StringFormat sf = new StringFormat(StringFormatFlags.LineLimit))
		using(SolidBrush br = new SolidBrush(buttonColorMojiFore1.BackColor))
			g.DrawString("サンプル", panelColorMoji1.Font, br, 7, 2, sf);
	}
	// テキストの色のパネル
	// ------------------------------
	private void panelColorMoji2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
	{
		Graphics g = e.Graphics;
		using(StringFormat sf = new StringFormat(StringFormatFlags.LineLimit))
		using(SolidBrush br = new SolidBrush(buttonColorMojiFore2.BackColor))
			g.DrawString("サンプル", panelColorMoji1.Font, br, 7, 2, sf);
	}

	// 種類文字／背景色／表示文字／背景ボタンクリック
	// ------------------------------
	private void buttonColorTypeFore1_Click(object sender, System.EventArgs e)
	{
		// All eight color buttons share this handler; the clicked button is taken from sender, and
		// its Name picks which preview to update.
		Button btn = ((Button)sender);
		colorDialog1.Color = btn.BackColor;
		// A cancelled color dialog leaves both the button and the preview unchanged.
		if(colorDialog1.ShowDialog() != DialogResult.OK) return;
		// The button keeps the chosen color; this BackColor is the value later saved to cfgObj or
		// a file.
		btn.BackColor = colorDialog1.Color;
		((MainForm)this.Owner).bColorChanged = true;

		if(btn.Name == "buttonColorTypeFore1")
			labelColorType1.ForeColor = btn.BackColor;
		else if(btn.Name == "buttonColorTypeFore2")
			labelColorType2.ForeColor = btn.BackColor;
		else if(btn.Name == "buttonColorTypeBack1")
			panelColorType1.BackColor = btn.BackColor;
		else if(btn.Name == "buttonColorTypeBack2")
			panelColorType2.BackColor = btn.BackColor;
		else if(btn.Name == "buttonColorMojiFore1")
			panelColorMoji1.Refresh();	// 再描画
		else if(btn.Name == "buttonColorMojiFore2")
			panelColorMoji2.Refresh();	// 再描画
		else if(btn.Name == "buttonColorMojiBack1")
			panelColorMoji1.BackColor = btn.BackColor;
		else if(btn.Name == "buttonColorMojiBack2")
			panelColorMoji2.BackColor = btn.BackColor;
	}
	// フォーム閉じる前処理
	// ------------------------------
	private void ConfigForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
	{
		// Saves the settings that buttonOk_Click does not write, and only on OK; with Cancel or
		// the window's close box the pending values are dropped.
		if(this.DialogResult == DialogResult.OK){
			this.mChangeColor();
			this.cfgObj.Quality = this.comboBoxQuality.SelectedIndex;
			this.cfgObj.ZoomInQuality = this.comboBoxZoomInQuality.SelectedIndex;
			if(this.radioButtonImage2.Checked)
				this.cfgObj.UI_DoubleClick = 1;
			else
				this.cfgObj.UI_DoubleClick = 0;
		}
		// Closing is never blocked here; validation has already happened in the OK handler.
		e.Cancel = false;
	}
	// 標準に戻す
	// ------------------------------
	private void buttonColorReset_Click(object sender, System.EventArgs e)
	{
		// A fresh ColorConfig filled by SetDefault provides the default colors; drawing quality
		// goes back to its first entry.
		MyConfig.ColorConfig clrObj = new MyConfig.ColorConfig();
		clrObj.SetDefault();
		this.mReSetColor(clrObj);
		this.comboBoxQuality.SelectedIndex = 0;
	}
	// データセット再読込チェックボックス
	// ------------------------------
	private void checkBoxNoReOpen_CheckedChanged(object sender, System.EventArgs e)
	{
		// Ignored while Load fills the controls, since Load applies the same rules itself.
		if(bOnLoad) return;
		if(this.checkBoxNoReOpen.Checked){
			// This mirrors the load-time rule: re-opening off forces state restore off.
			this.checkBoxNoReAct.Checked = false;
			this.checkBoxNoReAct.Enabled = false;
		}else{
			this.checkBoxNoReAct.Enabled = true;
		}
		// 件数の欄も読込時と同じく、復元する時だけ表示する
		bool bShow = this.checkBoxNoReAct.Enabled && !this.checkBoxNoReAct.Checked;
		this.textBoxStartUpLimit.Visible = bShow;
		this.labelStartUpLimit.Visible = bShow;
	}
	// 状態復元チェックボックス
	// ------------------------------
	private void checkBoxNoReAct_CheckedChanged(object sender, System.EventArgs e)
	{
		// Ignored during Load. Unchecking shows the startup-limit box, which mValueCheck then
		// requires to be a positive number.
		if(bOnLoad) return;
		if(!this.checkBoxNoReAct.Checked){
			this.textBoxStartUpLimit.Visible = true;
			this.labelStartUpLimit.Visible = true;
		}else{
			this.textBoxStartUpLimit.Visible = false;
			this.labelStartUpLimit.Visible = false;
		}
	}
	// 書き出し
	// ------------------------------
	private void buttonSave_Click(object sender, System.EventArgs e)
	{
		// The dialog opens in the remembered color folder, and the folder of the chosen file is
		// stored back in cfgObj.
		this.saveFileDialog1.InitialDirectory = this.cfgObj.ColorFolder;
		if(this.saveFileDialog1.ShowDialog(this) != DialogResult.OK)
			return;
		// Lets the form repaint after the file dialog closes before the file is written.
		Application.DoEvents();
		// フォルダ記録
		FileInfo fi = new FileInfo( this.saveFileDialog1.FileName );
		this.cfgObj.ColorFolder = fi.DirectoryName;

		// The colors saved are the ones held on the buttons, including changes that are not yet
		// confirmed, plus the drawing quality.
		MyConfig.ColorConfig clrObj = new MyConfig.ColorConfig(saveFileDialog1.FileName);
		clrObj.TypeBack1 = buttonColorTypeBack1.BackColor.ToArgb();
		clrObj.TypeBack2 = buttonColorTypeBack2.BackColor.ToArgb();
		clrObj.TypeFore1 = buttonColorTypeFore1.BackColor.ToArgb();
		clrObj.TypeFore2 = buttonColorTypeFore2.BackColor.ToArgb();
		clrObj.MojiBack1 = buttonColorMojiBack1.BackColor.ToArgb();
		clrObj.MojiBack2 = buttonColorMojiBack2.BackColor.ToArgb();
		clrObj.MojiFore1 = buttonColorMojiFore1.BackColor.ToArgb();
		clrObj.MojiFore2 = buttonColorMojiFore2.BackColor.ToArgb();
		clrObj.Quality = this.comboBoxQuality.SelectedIndex;
		clrObj.Save();
		return;
	}
	// 読み込み
	// ------------------------------
	private void buttonLoad_Click(object sender, System.EventArgs e)
	{
		// Same folder handling as the save button: the dialog starts in ColorFolder, which is then
		// set to the chosen file's folder.
		this.openFileDialog1.InitialDirectory = this.cfgObj.ColorFolder;
		if(this.openFileDialog1.ShowDialog(this) != DialogResult.OK)
			return;
		Application.DoEvents();
		// フォルダ記録
		FileInfo fi = new FileInfo(openFileDialog1.FileName);
		this.cfgObj.ColorFolder = fi.DirectoryName;

		MyConfig.ColorConfig clrObj = new MyConfig.ColorConfig(openFileDialog1.FileName);
		// The loaded values only update the controls; they reach cfgObj when the dialog is
		// confirmed with OK.
		clrObj.Load();
		// ファイルからデータを読込
		this.comboBoxQuality.SelectedIndex = clrObj.Quality;
		this.mReSetColor(clrObj);
		this.tabPageColor.Refresh();
	}

	// データセットを閉じる
	// ------------------------------
	private void buttonCloseDataset_Click(object sender, System.EventArgs e)
	{
		((MainForm)this.Owner).CloseDataset(false);
		// Lets the owner's close work finish before the folder controls are unlocked.
		Application.DoEvents();
		// Undoes the lock applied in Load when a dataset was open, so the folder can be changed
		// now.
		this.comboBoxDataFolder.Enabled = true;
		this.linkLabelDataFolder.Enabled = true;
		this.labelWarning1.Visible = false;
		this.labelWarning2.Visible = false;
		this.buttonCloseDataset.Visible = false;
	}
}
}
