using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MyConfig;

namespace ko_yomi
{
	/// <summary>
	/// LinkInfoForm （仮：中身は後で実装）
	/// </summary>
	public class LinkInfoForm : System.Windows.Forms.Form
	{
		public ConfigSetting cfgObj;
		public MyMsg msgObj;
		public ListConfig lnkObj;
	}
}
