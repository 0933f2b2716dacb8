/*
 * Replaces the help viewer with a shell script that writes its first argument to a file, then
 * opens Help > Contents. It checks the path handed over and that the build placed the chm beside
 * the test binaries.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

namespace ko_yomi.Tests
{
	public class HelpTests
	{
		/// <summary>ヘルプ > 目次 は実行ファイルの横の ko_yomi.chm をビューアに渡し、ビルドはそこに置く</summary>
		[Fact]
		public void HelpContentsOpensTheChmBesideTheExe()
		{
			string d = TestUtil.NewFolder();
			string viewer = Path.Combine(d, "viewer.sh"), got = Path.Combine(d, "got.txt");
			File.WriteAllText(viewer, "#!/bin/sh\necho \"$1\" > " + got + "\n");
			System.Diagnostics.Process.Start("chmod", "+x " + viewer).WaitForExit();
			// Mono の Help.ShowHelp は MONO_HELP_VIEWER のプログラムにファイルを渡す
			Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
			MainForm f = TestUtil.StartMain(d, null);
			TestUtil.Click(f, "menuItemHelpContents");
			// Polls for up to 100 × 50 ms, five seconds, since the viewer runs as a separate
			// process.
			for(int i = 0; i < 100 && !File.Exists(got); i++) Thread.Sleep(50);
			TestUtil.Close(f);
			Assert.EndsWith("/ko_yomi.chm", File.ReadAllText(got).Trim());
			Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ko_yomi.chm")));
		}
	}
}
