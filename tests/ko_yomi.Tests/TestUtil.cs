/*
 * Shared helpers for the ko_yomi tests: temp folders, and full datasets (.idx/.dat/.nam/.lst plus
 * page images and texts) written through the application's own DSControl and ListConfig save code.
 * They also start MainForm as Main does, reach private members by reflection and answer modal
 * dialogs. Modal polls Application.OpenForms with a WinForms timer while the test's action is
 * blocked inside ShowDialog or a MessageBox. Any action that may open a dialog must therefore run
 * while a Modal is alive. Open forms, the static Modal.Errors list and the startup config are all
 * shared, so parallel execution is switched off for the assembly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using MyConfig;
using MyDATASet;
using Xunit;

// フォームと ko_yomi.config は共有なので、テストは一つずつ実行する
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ko_yomi.Tests
{
	/// <summary>テスト用データの一件（読み、種別、付加番号、関連番号、処理済）</summary>
	public class Entry
	{
		/// <summary>
		/// Type, Seq and UtaNo are narrowed or copied into DSElement fields by MakeDataset, and
		/// Done becomes Mark 1 or 0.
		/// </summary>
		public string Name; public int Type; public int Seq; public int UtaNo; public bool Done;
		public Entry(string name, int type, int seq, int utaNo, bool done = false)
		{ Name = name; Type = type; Seq = seq; UtaNo = utaNo; Done = done; }
	}

	/// <summary>
	/// テストの共通部品: 一時フォルダ、データセット作成、Main と同じ手順の MainForm、
	/// private メンバーの呼び出し、モーダルダイアログへの応答
	/// </summary>
	public static class TestUtil
	{
		/// <summary>
		/// Two bytes per RGB565 pixel make a 16-pixel row exactly 32 bytes. One image is 12 × 32 =
		/// 384 bytes.
		/// </summary>
		public const int ImageWidth = 16, ImageStride = 32, ImageHeight = 12;

		public static string NewFolder()
		{
			// The GUID makes each folder unique; nothing here deletes it afterwards.
			string d = Path.Combine(Path.GetTempPath(), "ko_yomi_test_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(d);
			return d;
		}

		/// <summary>
		/// folder に name.idx/.dat/.nam/.lst を DSControl.Save と ListConfig.Save で書く。
		/// 画像は白地に黒の横線（行 i % ImageHeight）。pages の番号には Image\u0001.png と Text\u0001.txt も置く。
		/// </summary>
		public static ListConfig MakeDataset(string folder, string name, Entry[] entries, int utaNoMax = 20, params int[] pages)
		{
			DSControl cb = new DSControl();
			cb.dsh.ImageWidth = ImageWidth;
			cb.dsh.ImageStride = ImageStride;
			cb.dsh.ElementSize = DSElement.GetSize();
			cb.dsh.Elements = entries.Length;
			StringBuilder names = new StringBuilder();
			MemoryStream dat = new MemoryStream();
			for(int i = 0; i < entries.Length; i++)
			{
				Entry e = entries[i];
				DSElement el = new DSElement();
				el.ImageHeight = ImageHeight;
				el.ImageSize = (uint)(ImageHeight * ImageStride);
				// Images are packed back to back, so each offset is the bytes written so far; for
				// example, the third entry starts at 768.
				el.ImageOffset = (uint)dat.Length;
				// Entry i gets its line on row i % 12, so the first twelve entries have distinct
				// images that tests can match against Glyph.
				dat.Write(Glyph(i % ImageHeight), 0, (int)el.ImageSize);
				// Offsets and sizes count string characters in the StringBuilder, while the .nam
				// file is written as UTF-8 without a BOM.
				el.NameOffset = (uint)names.Length;
				el.NameSize = e.Name.Length;
				names.Append(e.Name);
				el.NameType = (short)e.Type;
				el.NameSeq = (short)e.Seq;
				el.UtaNo = e.UtaNo;
				el.Mark = (ushort)(e.Done ? 1 : 0);
				cb.Elements.Add(el);
			}
			string basePath = Path.Combine(folder, name);
			using(BinaryWriter bw = new BinaryWriter(File.Create(basePath + ".idx")))
				Assert.True(cb.Save(bw));
			File.WriteAllBytes(basePath + ".dat", dat.ToArray());
			File.WriteAllText(basePath + ".nam", names.ToString(), new UTF8Encoding(false));
			ListConfig lnk = new ListConfig(basePath + ".lst");
			lnk.ImageSubFolder = "Image"; lnk.TextSubFolder = "Text";
			lnk.ImagePrefix = "u"; lnk.TextPrefix = "u";
			lnk.ImageExt = "png"; lnk.TextExt = "txt";
			// The link range is 1..utaNoMax, 20 unless given.
			lnk.UtaNoMin = 1; lnk.UtaNoMax = utaNoMax; lnk.UtaNoCol = 4;
			lnk.AltExt1 = "png"; lnk.AltExt2 = "png";
			Assert.True(lnk.Save());
			Directory.CreateDirectory(Path.Combine(folder, "Image"));
			Directory.CreateDirectory(Path.Combine(folder, "Text"));
			// Each page number p gets a 40×30 gray PNG and a text file named u plus four digits,
			// for example 1 gives u0001.png and u0001.txt. The text holds a body line and a //
			// comment line, written in Encoding.Default.
			foreach(int p in pages)
			{
				using(Bitmap b = new Bitmap(40, 30))
				{
					using(Graphics g = Graphics.FromImage(b)) g.Clear(Color.Gray);
					b.Save(Path.Combine(folder, "Image", "u" + p.ToString("0000") + ".png"), System.Drawing.Imaging.ImageFormat.Png);
				}
				File.WriteAllText(Path.Combine(folder, "Text", "u" + p.ToString("0000") + ".txt"), "本文" + p + "\n//注" + p + "\n", Encoding.Default);
			}
			return lnk;
		}

		/// <summary>白 (0xFFFF) 地に、行 row だけ黒 (0x0000) の RGB565 ラスター</summary>
		public static byte[] Glyph(int row)
		{
			// row must be below ImageHeight, or the index runs past the array.
			byte[] b = new byte[ImageHeight * ImageStride];
			for(int i = 0; i < b.Length; i++) b[i] = 0xFF;
			// Only the 32 bytes of the chosen row are cleared to black; every other byte stays
			// 0xFF.
			for(int x = 0; x < ImageWidth * 2; x++) b[row * ImageStride + x] = 0;
			return b;
		}

		/// <summary>実行ファイルのフォルダの ko_yomi.config（MainForm のコンストラクタが読む）</summary>
		public static string ConfigPath
		{
			get { return Application.StartupPath + "\\" + "ko_yomi.config"; }
		}

		/// <summary>
		/// Main と同じ手順で MainForm を作る: dataFolder と datasetName を ko_yomi.config に書き、
		/// コンストラクタの後に mMyInit を呼んで表示する。adjust で設定を変えられる。
		/// テストの実行ファイルのフォルダ（Application.StartupPath）は dotnet の testhost のフォルダで、
		/// 他の作業ツリーのテストとも共有なので、既定ではテストごとのフォルダの ko_yomi.config を
		/// cfgObj に読み直す。startupConfig が true の時は、コンストラクタが読んだものをそのまま使う。
		/// </summary>
		public static MainForm StartMain(string dataFolder, string datasetName, Action<ConfigSetting> adjust = null, bool startupConfig = false)
		{
			// By default each start gets its own config in a new folder. startupConfig uses the
			// shared file the constructor reads.
			string path = startupConfig ? ConfigPath : Path.Combine(NewFolder(), "ko_yomi.config");
			ConfigSetting cfg = new ConfigSetting(path);
			// Deleting first means Load starts without values left by an earlier run.
			File.Delete(path);
			cfg.Load();
			cfg.DataFolders[0] = dataFolder;
			cfg.LastDatasetName = datasetName ?? string.Empty;
			cfg.NoSplash = true;
			if(adjust != null) adjust(cfg);
			Assert.True(cfg.Save());
			MainForm f = new MainForm();
			// The constructor has already read the shared config. It is replaced by the per-test
			// one before mMyInit, which opens the dataset.
			if(!startupConfig)
			{
				f.cfgObj = new ConfigSetting(path);
				f.cfgObj.Load();
			}
			f.mMyInit();
			f.Show();
			// Lets pending messages run so the form is fully shown before the test continues.
			Application.DoEvents();
			return f;
		}

		/// <summary>閉じる時の保存確認などに答えずに済むよう、変更を捨てて閉じる</summary>
		public static void Close(Form f)
		{
			// Discards the dataset's changes first; anything still asked while closing is answered
			// No.
			if(f is MainForm) ((MainForm)f).CloseDataset(true);
			Modal.Answer(DialogResult.No, () => f.Close());
			f.Dispose();
		}

		// ---- private メンバー ----

		public static T Get<T>(object o, string name)
		{
			// The loop walks up the base types because a private field declared on a base class is
			// not returned for the derived type. Get throws MissingFieldException when no level
			// has the field.
			Type t = o.GetType();
			for(; t != null; t = t.BaseType)
			{
				FieldInfo fi = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if(fi != null) return (T)fi.GetValue(o);
			}
			throw new MissingFieldException(o.GetType().Name, name);
		}

		public static void Set(object o, string name, object value)
		{
			// Only the runtime type itself is searched, unlike Get.
			o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
		}

		public static object Call(object o, string name, params object[] args)
		{
			try
			{
				return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
			}
			catch(TargetInvocationException e)
			{
				// The exception thrown by the invoked method is rethrown so the test sees it
				// instead of the reflection wrapper.
				throw e.InnerException;
			}
		}

		/// <summary>コントロール（ボタン、メニュー項目）の Click を起こす</summary>
		public static void Click(object o, string name)
		{
			// Controls without PerformClick, such as radio buttons, get their protected OnClick
			// called through Call. DoEvents then runs whatever the click queued.
			object c = Get<object>(o, name);
			if(c is Button) ((Button)c).PerformClick();
			else if(c is MenuItem) ((MenuItem)c).PerformClick();
			else Call(c, "OnClick", EventArgs.Empty);
			Application.DoEvents();
		}
	}

	/// <summary>
	/// action の中で開くモーダルダイアログ（MessageBox、ShowDialog）に順に答える。
	/// 答えの Func はダイアログを受け取り、閉じる結果を返す（ダイアログを操作してから閉じてもよい）。
	/// 開いたダイアログの題名と本文を Seen に記録する。
	/// </summary>
	public class Modal : IDisposable
	{
		/// <summary>
		/// Each entry is the dialog title, "|", then all the text Modal can find in it.
		/// </summary>
		public readonly List<string> Seen = new List<string>();
		private readonly Queue<Func<Form, DialogResult>> answers;
		private readonly System.Windows.Forms.Timer timer;
		/// <summary>
		/// Forms already open when the Modal is made, and dialogs already answered, are never
		/// answered again.
		/// </summary>
		private readonly HashSet<Form> known = new HashSet<Form>();

		public Modal(params Func<Form, DialogResult>[] answers)
		{
			// The list is static, so creating a Modal clears errors that an enclosing Modal has
			// not yet reported.
			Errors.Clear();
			this.answers = new Queue<Func<Form, DialogResult>>(answers);
			foreach(Form f in Application.OpenForms) known.Add(f);
			timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += mTick;
			timer.Start();
		}

		private void mTick(object sender, EventArgs e)
		{
			foreach(Form f in Application.OpenForms)
			{
				// Only a new, modal and visible form is handled, and at most one per tick.
				if(known.Contains(f) || !f.Modal || !f.Visible) continue;
				known.Add(f);
				Seen.Add(f.Text + "|" + mText(f));
				// Once the queued answers run out, further dialogs are cancelled.
				Func<Form, DialogResult> a = answers.Count > 0 ? answers.Dequeue() : (x => DialogResult.Cancel);
				DialogResult r = a(f);
				// None means the answer closes the dialog itself later, as Inside does.
				if(r != DialogResult.None) f.DialogResult = r;
				return;
			}
		}

		private static string mText(Control c)
		{
			StringBuilder sb = new StringBuilder();
			// Control texts are concatenated depth first; for a message box this includes the
			// button captions.
			foreach(Control x in c.Controls) sb.Append(x.Text).Append(mText(x));
			// Mono の MessageBox は本文をコントロールでなく msgbox_text フィールドに持つ
			FieldInfo fi = c.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
			if(fi != null) sb.Append(fi.GetValue(c));
			return sb.ToString();
		}

		public void Dispose()
		{
			timer.Stop();
			timer.Dispose();
			// Failures raised inside Inside actions surface here, so an assertion failing inside a
			// dialog still fails the test.
			if(Errors.Count > 0) throw new AggregateException(Errors);
		}

		/// <summary>Inside の中で起きた例外（Dispose で投げ直す）</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		/// <summary>
		/// ダイアログの中で a を実行する答え。Mono のタイマーは Tick の中で開いたダイアログには Tick しないので、
		/// a の中で開くダイアログにも答えられるよう、a は Tick の外で（Load の DoEvents に紛れないよう Shown の後に）実行する。
		/// a がダイアログを閉じなければキャンセルで閉じる。
		/// </summary>
		public static Func<Form, DialogResult> Inside(Action<Form> a)
		{
			return f =>
			{
				Action run = () =>
				{
					try { a(f); }
					catch(Exception e) { Errors.Add(e); }
					if(f.DialogResult == DialogResult.None) f.DialogResult = DialogResult.Cancel;
				};
				// shown_raised tells whether Shown has already fired. BeginInvoke posts run to the
				// dialog's own message loop, so it runs outside the timer Tick.
				if(TestUtil.Get<bool>(f, "shown_raised")) f.BeginInvoke(run);
				else f.Shown += (s, e) => f.BeginInvoke(run);
				// None keeps mTick from setting a result; run sets one when it finishes.
				return DialogResult.None;
			};
		}

		/// <summary>action の中のダイアログすべてに result で答え、見たものを返す</summary>
		public static List<string> Answer(DialogResult result, Action action)
		{
			using(Modal m = new Modal())
			{
				m.answers.Clear();
				// Twenty identical answers are queued; a 21st dialog would be cancelled.
				for(int i = 0; i < 20; i++) m.answers.Enqueue(x => result);
				action();
				Application.DoEvents();
				// The list is returned after the Modal is disposed; Dispose may throw first if an
				// Inside action failed.
				return m.Seen;
			}
		}
	}
}
