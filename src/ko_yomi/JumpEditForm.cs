using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MyConfig;

namespace ko_yomi
{
	/// <summary>
	/// JumpEditForm （仮：中身は後で実装）
	/// </summary>
	public class JumpEditForm : System.Windows.Forms.Form
	{
		public bool bEditMode;
	}
}
