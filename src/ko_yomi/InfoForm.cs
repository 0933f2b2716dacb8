using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MyConfig;

namespace ko_yomi
{
	/// <summary>
	/// InfoForm （仮：中身は後で実装）
	/// </summary>
	public class InfoForm : System.Windows.Forms.Form
	{
		public string sName;
		public string sType;
		public int iSeq;
		public int iUtaNo;
	}
}
