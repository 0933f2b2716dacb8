/*
 * xUnit tests that start a MainForm over sample data with Sample.Start and drive the number bar at
 * the bottom. The bar's parts under test are direct number entry, the previous, next and current
 * buttons, the arrow links, the mark filter and the range clamping. Results are read through
 * Sample.Listed and Sample.Counts and the cfgObj Seq_* fields, and each test closes the form in a
 * finally block. The sample numbers run from 1 to 20.
 */
using System.Windows.Forms;
using Xunit;

namespace ko_yomi.Tests
{
	public class BottomBarTests
	{
		/// <summary>
		/// Joins the config's current number and the current-number button text, e.g. "2:2", so one
		/// assertion checks that both agree.
		/// </summary>
		private static string Current(MainForm f)
		{
			return f.cfgObj.Seq_Current + ":" + Sample.C<Button>(f, "buttonSeqCurrent").Text;
		}

		[Fact]
		public void DirectNumber_EnterAndLinkShowThatNumber()
		{
			string d;
			MainForm f = Sample.Start(out d);
			try
			{
				TextBox tb = Sample.C<TextBox>(f, "textBoxSeqDirect");
				tb.Text = "2";
				Sample.Key(f, "textBoxSeqDirect", Keys.Enter);
				Assert.Equal("2,6", Sample.Listed(f));
				Assert.Equal("2/1/1", Sample.Counts(f));
				Assert.Equal("2:2:0", f.cfgObj.Seq_Direct + ":" + f.cfgObj.Seq_Last + ":" + f.cfgObj.Seq_LastAction);

				// Surrounding spaces are accepted, and the link performs the same action as Enter.
				tb.Text = " 1 ";
				Sample.Link(f, "linkLabelSeqDirect");
				Assert.Equal("0,1", Sample.Listed(f));

				// 範囲外 (UtaNoMin 1..UtaNoMax 20) と数字でないものは無視
				foreach(string bad in new[] { "0", "21", "-1", "x" })
				{
					tb.Text = bad;
					Sample.Key(f, "textBoxSeqDirect", Keys.Enter);
					// Every rejected input leaves the list at "0,1" and Seq_Direct at 1 from the
					// previous step; the input is prefixed so a failure names which one broke.
					Assert.Equal(bad + ":0,1:1", bad + ":" + Sample.Listed(f) + ":" + f.cfgObj.Seq_Direct);
				}
				// 番号が一件もない番号も表示する（一覧は空）
				tb.Text = "4";
				Sample.Key(f, "textBoxSeqDirect", Keys.Enter);
				Assert.Equal("", Sample.Listed(f));
				Assert.Equal(4, f.cfgObj.Seq_Direct);
			}
			finally { TestUtil.Close(f); }
		}

		[Fact]
		public void PrevNextCurrentAndLinks_StayInsideTheRange()
		{
			string d;
			MainForm f = Sample.Start(out d);
			try
			{
				Assert.Equal("1:1", Current(f));
				Sample.Click(f, "buttonSeqPrev");
				// Previous at the lower bound 1 stays at 1.
				Assert.Equal("1:1", Current(f));
				Sample.Click(f, "buttonSeqNext");
				Assert.Equal("2:2", Current(f));
				Assert.Equal("2,6", Sample.Listed(f));
				Sample.Click(f, "buttonSeqPrev");
				Assert.Equal("0,1", Sample.Listed(f));

				// ＞ リンク: 番号指定を現在の番号へ
				Sample.C<TextBox>(f, "textBoxSeqDirect").Text = "20";
				Sample.Link(f, "linkLabelMoveRight");
				Assert.Equal("20:20", Current(f));
				Sample.Click(f, "buttonSeqNext");
				// Next at the upper bound 20 stays at 20.
				Assert.Equal("20:20", Current(f));
				Assert.Equal("5", Sample.Listed(f));

				// ＜ リンク: 現在の番号を番号指定へ
				Sample.C<TextBox>(f, "textBoxSeqDirect").Text = "3";
				// Previous moves the current number from 20 to 19, and the left link then
				// overwrites the "3" typed in the direct box with 19.
				Sample.Click(f, "buttonSeqPrev");
				Sample.Link(f, "linkLabelMoveLeft");
				Assert.Equal("19", Sample.C<TextBox>(f, "textBoxSeqDirect").Text);
				Assert.Equal(19, f.cfgObj.Seq_Direct);

				// 現在の番号ボタンは検索の後で現在の番号を表示し直す
				Sample.Click(f, "buttonSeqNext");
				Search(f);
				Sample.Click(f, "buttonSeqCurrent");
				Assert.Equal("5", Sample.Listed(f));
				Assert.Equal(0, f.cfgObj.Seq_LastAction);
			}
			finally { TestUtil.Close(f); }
		}

		private static void Search(MainForm f)
		{
			Sample.C<TextBox>(f, "textBoxUtaNo").Text = "1-20";
			Sample.Click(f, "buttonSelectGo");
			// In the sample data the range 1-20 yields 7 elements.
			Assert.Equal(7, f.drwObj.infoBlock.elementCount);
		}

		[Fact]
		public void MarkFilter_LimitsTheNumberViewAndCountLimitApplies()
		{
			string d;
			// Select_LimitCount is 2, so a count confirmation can appear. As seen.Count shows,
			// only the unfiltered view (index 0, two entries) raises it.
			MainForm f = Sample.Start(out d, c => c.Select_LimitCount = 2);
			try
			{
				ComboBox flag = Sample.C<ComboBox>(f, "comboBoxSeqFlag");
				string[] expect = { "0,1", "0", "1" };
				for(int i = 0; i < 3; i++)
				{
					flag.SelectedIndex = i;
					Assert.Equal(i, f.cfgObj.Seq_Flag);
					var seen = Sample.Expect(DialogResult.Yes, () => Sample.Click(f, "buttonSeqCurrent"));
					Assert.Equal(expect[i], Sample.Listed(f));
					Assert.Equal(i == 0 ? 1 : 0, seen.Count);
				}
				// 件数の確認で「いいえ」なら一覧を作らない
				flag.SelectedIndex = 0;
				// Answering No leaves the list empty with all counts at zero.
				Sample.Expect(DialogResult.No, () => Sample.Click(f, "buttonSeqCurrent"));
				Assert.Equal("", Sample.Listed(f));
				Assert.Equal("0/0/0", Sample.Counts(f));
			}
			finally { TestUtil.Close(f); }
		}

		[Fact]
		public void AdjustSeq_ClampsDirectAndCurrentIntoTheRange()
		{
			string d;
			// 開いたときに範囲外の番号を UtaNoMin..UtaNoMax に収める
			MainForm f = Sample.Start(out d, c => { c.Seq_Direct = 99; c.Seq_Current = -3; });
			try
			{
				Assert.Equal("20", Sample.C<TextBox>(f, "textBoxSeqDirect").Text);
				Assert.Equal(20, f.cfgObj.Seq_Direct);
				Assert.Equal("1:1", Current(f));
				// 数字でないものは 0 として UtaNoMin へ、範囲内はそのまま
				Sample.C<TextBox>(f, "textBoxSeqDirect").Text = "x";
				Sample.C<Button>(f, "buttonSeqCurrent").Text = "7";
				// mAdjustSeq is called through TestUtil.Call. The non-numeric "x" becomes 1, and
				// the in-range button text "7" is kept.
				TestUtil.Call(f, "mAdjustSeq");
				Assert.Equal("1", Sample.C<TextBox>(f, "textBoxSeqDirect").Text);
				Assert.Equal(1, f.cfgObj.Seq_Direct);
				Assert.Equal("7", Sample.C<Button>(f, "buttonSeqCurrent").Text);
			}
			finally { TestUtil.Close(f); }
		}
	}
}
