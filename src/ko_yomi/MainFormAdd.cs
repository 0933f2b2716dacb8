using System;
using System.Drawing;
using System.Windows.Forms;

namespace ko_yomi
{
	public partial class MainForm
	{
		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main()
		{
			// コンストラクタで実行ファイルのフォルダの ko_yomi.config を読む
			MainForm mainForm = new MainForm();
			if(mainForm.cfgObj.NoSplash == false)
			{
				SplashForm.ShowSplash();
			}
			mainForm.mMyInit();
			Application.Run(mainForm);
		}

		private void mShowData()
		{
		}

		private void pictureBoxBase_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void pictureBoxBase_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}
	}
}
