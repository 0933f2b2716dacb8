using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MyConfig;

namespace ko_yomi
{
	/// <summary>
	/// RenameDatasetForm （仮：中身は後で実装）
	/// </summary>
	public class RenameDatasetForm : System.Windows.Forms.Form
	{
		public string sDatasetRootPath;
		public string sDatasetName;
		public bool bCopy;
	}
}
