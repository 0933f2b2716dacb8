/*
 * Shows a small modal progress dialog that searches a range of numbered text files with a regular
 * expression, writing one summary line per file that matches. On load it takes its message,
 * setting and list objects from its TextSearchForm owner. The search runs on the first Activated
 * event. Each line of a file goes into either a comment text or a body text, and the regex is
 * counted on each. A Stop click is noticed between files, and the number of matching files is
 * passed back to the owner.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Text;
namespace ko_yomi
{
	/// <summary>
	/// TextSProcForm の概要の説明です。
	/// </summary>
	public class TextSProcForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button buttonStop;
		private System.Windows.Forms.Label labelMatchCount;
		public string textPath;
		public System.IO.StreamWriter writeSr;
		private System.IO.StreamReader readSr;
		private MyConfig.ConfigSetting cfgObj;
		private MyMsg	msgObj;
		private MyConfig.ListConfig lnkObj;
		public Regex regSearch;
		private MatchCollection matchCol;
		private int matchCount, matchCountT, matchCountC;
		private bool bOnLoad=false;
		/// <summary>
		/// Blocks re-entry into the search, since DoEvents inside the loop can raise Activated
		/// again.
		/// </summary>
		private bool bNoReEnt=false;
		public bool bStopFlag;
		private string textFileNameFormat;
		private string textFileName;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TextSProcForm()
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
			if( disposing && components != null )
			{
				components.Dispose();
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
			System.Resources.ResourceManager resources=
				new System.Resources.ResourceManager(typeof(TextSProcForm));
			this.buttonStop = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.labelMatchCount = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// buttonStop
			// 
			this.buttonStop.Location = new System.Drawing.Point(94, 44);
			this.buttonStop.Name = "buttonStop";
			this.buttonStop.TabIndex = 0;
			this.buttonStop.Text = "中止";
			this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "検索実行中．．．";
			// 
			// labelMatchCount
			// 
			this.labelMatchCount.Location = new System.Drawing.Point(110, 16);
			this.labelMatchCount.Name = "labelMatchCount";
			this.labelMatchCount.Size = new System.Drawing.Size(98, 16);
			this.labelMatchCount.TabIndex = 2;
			this.labelMatchCount.Text = "0";
			this.labelMatchCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(208, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(48, 16);
			this.label3.TabIndex = 3;
			this.label3.Text = "件マッチ";
			// 
			// TextSProcForm
			// 
			this.AcceptButton = this.buttonStop;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.BackColor = SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(262, 78);
			this.ControlBox = false;
			this.Controls.Add(this.label3);
			this.Controls.Add(this.labelMatchCount);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonStop);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TextSProcForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.TextSProcForm_Load);
			this.Activated += new System.EventHandler(this.TextSProcForm_Activated);
			this.ResumeLayout(false);

		}
		#endregion
		private void mMainProc()
		{
			string uta_no;
			// The range includes both ends; with UtaNoCol 3 and i=7 the name becomes
			// textPath+TextPrefix+"007"+"."+TextExt, and numbers with no file are skipped.
			for(int i=lnkObj.UtaNoMin; i<=lnkObj.UtaNoMax; i++)
			{
				if(bStopFlag)
					break;
				uta_no = i.ToString(textFileNameFormat);
				textFileName = textPath+lnkObj.TextPrefix+uta_no+"."+lnkObj.TextExt;
				if(File.Exists(textFileName))
				{
					if(mOneFileProc(textFileName, uta_no)==false)
					{
						bStopFlag = true;
						break;
					}
					labelMatchCount.Text = matchCount.ToString();
					// Lets the Stop click and the label repaint be handled; the flag is checked at
					// the top of the next pass.
					Application.DoEvents();
				}
			}
			if(matchCount > 0)
				writeSr.Flush();
		}
		//===================================================
		//
		//===================================================
		private bool mOneFileProc(string filename, string utaNo)
		{
			readSr = null;
			matchCountT=0;
			matchCountC=0;
			string textT = string.Empty;
			string textC = string.Empty;
			try
			{
				readSr = new System.IO.StreamReader(filename, System.Text.Encoding.UTF8, true);
				string lineStr;
				while((lineStr = readSr.ReadLine()) != null)
				{
					// Lines starting with "//" count as comment text with the prefix removed.
					// SR_Target 0 keeps only body text, 1 keeps only comment text, and 2 keeps
					// both.
					if(lineStr.Length >= 2 && lineStr.Substring(0, 2) == "//")
					{
						if(cfgObj.SR_Target != 0)
							textC += (textC.Length>0 && cfgObj.SR_Proc == 0 ? "\n" : string.Empty) + lineStr.Substring(2, lineStr.Length -2);
					}
					else
					{
						if(cfgObj.SR_Target != 1)
							textT += (textT.Length>0 && cfgObj.SR_Proc == 0 ? "\n" : string.Empty) + lineStr;
					}
				}
			}
			catch // File I/O error
			{
				// Returning false makes mMainProc set bStopFlag, so the dialog closes with Cancel.
				msgObj.ShowError(15, "\n\n"+filename);
				return false;
			}
			finally
			{
				if(readSr != null)
					readSr.Close();
				readSr = null;
			}
			if(cfgObj.SR_Target != 1)
			{
				matchCol = regSearch.Matches(textT);
				matchCountT += matchCol.Count;
			}
			if(cfgObj.SR_Target != 0)
			{
				matchCol = regSearch.Matches(textC);
				matchCountC += matchCol.Count;
			}
			// matchCount counts files with any match, not the matches themselves.
			if((matchCountT + matchCountC) > 0)
				matchCount ++;
			string textStr;
			if((matchCountT + matchCountC) > 0)
			{
				// With SR_Target 2, 3 body matches and 1 comment match, the line is utaNo, a tab,
				// message 55 "[3] / ", then message 56 "[1]".
				textStr = utaNo+"\t";
				if(cfgObj.SR_Target == 0 || cfgObj.SR_Target == 2)
				{
					textStr += msgObj.GetString(55) + "[" + matchCountT.ToString() + "]";
					if(cfgObj.SR_Target == 2)
						textStr += " / ";
				}
				if(cfgObj.SR_Target == 1 || cfgObj.SR_Target == 2)
					textStr += msgObj.GetString(56) + "[" + matchCountC.ToString() + "]";
				try
				{
					writeSr.WriteLine(textStr);
				}
				catch // File I/O error
				{
					msgObj.ShowError(20);
					return false;
				}
			}
			return true;
		}

		//===================================================
		//
		//===================================================
		private void TextSProcForm_Load(object sender, System.EventArgs e)
		{
			bOnLoad = true;
			// Owner must be a TextSearchForm, or these casts throw.
			msgObj = ((TextSearchForm)Owner).msgObj;
			cfgObj = ((TextSearchForm)Owner).cfgObj;
			lnkObj = ((TextSearchForm)Owner).lnkObj;
			// A format of zeros pads the number; UtaNoCol 3 gives "000".
			textFileNameFormat = new string('0', lnkObj.UtaNoCol);
			bStopFlag = false;
			matchCount=0;
			bOnLoad = false;
		}

		//===================================================
		//
		//===================================================
		private void TextSProcForm_Activated(object sender, System.EventArgs e)
		{
			if(bOnLoad || bNoReEnt)
				return;
			Application.DoEvents();
			bNoReEnt = true;
			mMainProc();
			if(Owner != null)
				((TextSearchForm)Owner).matchCount = matchCount;
			bNoReEnt = false;
			// The dialog closes with Cancel after a user stop or an I/O error, and with OK
			// otherwise.
			if(bStopFlag)
			{
				DialogResult = DialogResult.Cancel;
				return;
			}
			DialogResult = DialogResult.OK;
		}

		//===================================================
		//
		//===================================================
		private void buttonStop_Click(object sender, System.EventArgs e)
		{
			bStopFlag = true;
		}
	}
}
