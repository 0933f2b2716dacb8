using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MyConfig;

namespace ko_yomi
{
	/// <summary>
	/// TextSearchForm （仮：中身は後で実装）
	/// </summary>
	public class TextSearchForm : System.Windows.Forms.Form
	{
		public MyMsg msgObj;
		public ConfigSetting cfgObj;
		public ListConfig lnkObj;
		public string textPath;
		public int matchCount;

		public void SaveConfig()
		{
		}
	}
}
