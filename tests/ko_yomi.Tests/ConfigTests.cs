/*
 * Exercises the settings classes without any window: ConfigSetting's load, save and path
 * resolution, and ListConfig's defaults and range repair. Each test instance works in its own
 * temporary folder, created in the constructor and deleted with its contents in Dispose. Round
 * trips are compared through XmlSerializer output, so every public field is checked at once.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using MyConfig;
using Xunit;

namespace ko_yomi.Tests
{
	public class ConfigTests : IDisposable
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

		public ConfigTests() { Directory.CreateDirectory(dir); }
		public void Dispose() { Directory.Delete(dir, true); }

		static string Xml(ConfigSetting c)
		{
			StringWriter w = new StringWriter();
			new XmlSerializer(typeof(ConfigSetting)).Serialize(w, c);
			return w.ToString();
		}

		[Fact]
		public void LoadWithoutFileSetsDefaultsInTheConfigFolder()
		{
			// With no file present, Load still returns true and fills in defaults; the folders all
			// resolve to the folder of the config path.
			ConfigSetting cfg = new ConfigSetting(dir + "\\ko_yomi.config");
			Assert.True(cfg.Load());
			Assert.Equal(new[] { dir, dir, dir }, new[] { cfg.DataFolders[0], cfg.ColorFolder, cfg.JL_Folder });
			Assert.Equal(new[] { "", "" }, new[] { cfg.LastDatasetName, cfg.SR_Strings[0] });
			Assert.Equal(new[] { 100, 500, 38, 149 }, new[] { cfg.StartUpLimit, cfg.Select_LimitCount, cfg.SR_Col1Width, cfg.SR_Col2Width });
			Assert.Equal(new Size(640, 520), cfg.WindowSize);
		}

		[Fact]
		public void SaveThenLoadKeepsEveryField()
		{
			string file = dir + "\\ko_yomi.config";
			ConfigSetting cfg = new ConfigSetting(file);
			int i = 0;
			// Each public field gets a distinct value by type: ints 100+i, bools true, points
			// (i,-i), sizes (i,2i), string arrays a/b pairs, and anything else the string "s"+i; a
			// field of another type would make SetValue throw.
			foreach(FieldInfo f in typeof(ConfigSetting).GetFields())
			{
				Type t = f.FieldType;
				object v = "s" + ++i;
				if(t == typeof(int)) v = 100 + i;
				else if(t == typeof(bool)) v = true;
				else if(t == typeof(Point)) v = new Point(i, -i);
				else if(t == typeof(Size)) v = new Size(i, 2 * i);
				else if(t == typeof(string[])) v = new[] { "a" + i, "b" + i };
				f.SetValue(cfg, v);
			}
			cfg.DataFolders = new[] { dir, dir + "2" };	// the first must exist, or LastDatasetName is dropped
			Assert.True(cfg.Save());
			ConfigSetting back = new ConfigSetting(file);
			Assert.True(back.Load());
			Assert.Equal(Xml(cfg), Xml(back));
		}

		[Theory]
		[InlineData("sub", "/tmp/ky/cfg/sub")]
		[InlineData("..\\up", "/tmp/ky/up")]
		[InlineData("", "/tmp/ky\\cfg\\")]
		[InlineData("\\abs", "")]
		public void GetFullPathResolvesAgainstTheFolder(string rel, string expected)
		{
			Assert.Equal(expected, new ConfigSetting().GetFullPath("/tmp/ky\\cfg\\", rel));
		}

		[Fact]
		public void ListLoadWithoutFileSetsDefaults()
		{
			ListConfig l = new ListConfig(dir + "\\data.list");
			Assert.True(l.Load());
			Assert.Equal(new[] { "Image", "Text", "png", "txt", "u", "u", "", "", "png", "", "", "png" },
				new[] { l.ImageSubFolder, l.TextSubFolder, l.ImageExt, l.TextExt, l.ImagePrefix, l.TextPrefix,
					l.AltSubFolder1, l.AltPrefix1, l.AltExt1, l.AltSubFolder2, l.AltPrefix2, l.AltExt2 });
			Assert.Equal(new[] { 1, 1100, 4 }, new[] { l.UtaNoMin, l.UtaNoMax, l.UtaNoCol });
		}

		[Theory]
		[InlineData(50, 20, 9, 20, 9)]	// UtaNoMin above UtaNoMax comes down to it; a wider UtaNoCol is kept
		[InlineData(1, 99999, 3, 1, 5)]	// UtaNoCol widened to the digits of UtaNoMax
		public void ListLoadMendsUtaNoRange(int min, int max, int col, int expMin, int expCol)
		{
			string file = dir + "\\data.list";
			// Save keeps the inconsistent values as given; only Load adjusts them, and UtaNoMax
			// itself is never changed.
			Assert.True(new ListConfig(file) { UtaNoMin = min, UtaNoMax = max, UtaNoCol = col }.Save());
			ListConfig l = new ListConfig(file);
			Assert.True(l.Load());
			Assert.Equal(new[] { expMin, max, expCol }, new[] { l.UtaNoMin, l.UtaNoMax, l.UtaNoCol });
		}
	}
}
