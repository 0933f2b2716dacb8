using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MyConfig;

namespace ko_yomi
{
	/// <summary>
	/// MarkStatusForm （仮：中身は後で実装）
	/// </summary>
	public class MarkStatusForm : System.Windows.Forms.Form
	{

	}
}
