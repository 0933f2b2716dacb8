/*
 * Checks the binary data set format and the file helpers that treat a set as four files sharing
 * one name, with the extensions in All. SavedSet builds a two-element set whose values fill large
 * or signed fields and writes it to memory; the Create tests read those bytes back, or damage them
 * first. The DSFile tests lay out small files in a per-test temporary folder, removed in Dispose.
 * Each file's content is just its extension, so copies and moves can be checked by reading them.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using MyDATASet;
using Xunit;

namespace ko_yomi.Tests
{
	public class DataSetTests : IDisposable
	{
		static readonly string[] All = { "idx", "dat", "nam", "lst" };
		readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

		public DataSetTests() { Directory.CreateDirectory(dir); }
		public void Dispose() { Directory.Delete(dir, true); }

		// A folder path ending in "\\", as the code expects
		string Folder(string sub)
		{
			string p = Path.Combine(dir, sub);
			Directory.CreateDirectory(p);
			return p + "\\";
		}

		static void Put(string folder, string name, params string[] exts)
		{
			foreach(string x in exts)
				File.WriteAllText(folder + name + "." + x, x);
		}

		static byte[] SavedSet()
		{
			DSControl ds = new DSControl();
			ds.dsh.ImageWidth = 48;
			ds.dsh.ImageStride = 96;
			// Values reach the edges of their fields: ImageSize above 2^31, negative NameType,
			// UtaNo of 140000 beyond 16 bits, and Mark near 0xFFFF.
			for(int i=1; i<=2; i++)
				ds.AddElement(new DSElement { ImageHeight = i, ImageSize = 0xF0000000u + (uint)i, ImageOffset = 20u * (uint)i, NameSize = 3 * i,
					NameOffset = 4u * (uint)i, NameType = (short)(-5 * i), NameSeq = (short)(6 * i), UtaNo = 70000 * i, UtaSubNo = (short)(8 * i), Mark = (ushort)(0xFFF0 + i) });
			MemoryStream ms = new MemoryStream();
			Assert.True(ds.Save(new BinaryWriter(ms)));
			return ms.ToArray();
		}

		[Fact]
		public void CreateReadsBackWhatSaveWrote()
		{
			byte[] b = SavedSet();
			// A 16-byte header followed by 32 bytes per element, so two elements make 80 bytes.
			Assert.Equal(16 + 2 * 32, b.Length);
			DSControl ds = new DSControl();
			Assert.True(ds.Create(new BinaryReader(new MemoryStream(b))));
			Assert.Equal(new[] { 48, 96, 32, 2 }, new int[] { ds.dsh.ImageWidth, ds.dsh.ImageStride, ds.dsh.ElementSize, ds.dsh.Elements });
			for(int i=1; i<=2; i++)
			{
				DSElement e = (DSElement)ds.Elements[i - 1];
				// Compared as longs so the unsigned, short and ushort fields all fit one array.
				Assert.Equal(new long[] { i, 0xF0000000L + i, 20 * i, 3 * i, 4 * i, -5 * i, 6 * i, 70000 * i, 8 * i, 0xFFF0 + i },
					new long[] { e.ImageHeight, e.ImageSize, e.ImageOffset, e.NameSize, e.NameOffset, e.NameType, e.NameSeq, e.UtaNo, e.UtaSubNo, e.Mark });
			}
		}

		[Theory]
		[InlineData(0, 0)]	// id
		[InlineData(2, 0)]	// version
		[InlineData(4, 0)]	// header size
		[InlineData(-1, 1)]	// second record one byte short
		public void CreateRejectsWrongHeaderOrShortRecord(int at, int cut)
		{
			byte[] b = SavedSet();
			// Flipping every bit of byte 0, 2 or 4 spoils the id, version or header size; at -1
			// nothing is flipped and the last byte is cut instead.
			if(at >= 0)
				b[at] ^= 0xFF;
			DSControl ds = new DSControl();
			Assert.False(ds.Create(new BinaryReader(new MemoryStream(b, 0, b.Length - cut))));
			// A header fault keeps no element, while a short second record still leaves the first
			// one read even though Create returns false.
			Assert.Equal(at < 0 ? 1 : 0, ds.Elements.Count);
		}

		[Theory]
		[InlineData("idx")]
		[InlineData("dat")]
		[InlineData("nam")]
		[InlineData("lst")]
		public void ExistsOnAnyOneFileAndDeleteRemovesIt(string ext)
		{
			string f = Folder("");
			Assert.False(DSFile.Exists(f, "set"));
			Put(f, "set", ext);
			Assert.True(DSFile.Exists(f, "set"));
			// Delete returns 0 on success and removes a set that was found through any single
			// file.
			Assert.Equal(0, DSFile.Delete(f, "set"));
			Assert.False(DSFile.Exists(f, "set"));
		}

		[Fact]
		public void CopyAndMoveRefuseAnExistingTarget()
		{
			string a = Folder("a"), b = Folder("b"), c = Folder("c");
			Put(a, "s", All);
			// Copying onto b a second time returns 11, and so does moving onto b, where the set
			// now exists; the move to the empty c returns 0 and takes the files out of a.
			Assert.Equal(0, DSFile.Copy(a, b, "s"));
			Assert.Equal(11, DSFile.Copy(a, b, "s"));
			Assert.Equal(11, DSFile.Move(a, b, "s"));
			Assert.Equal(0, DSFile.Move(a, c, "s"));
			Assert.False(DSFile.Exists(a, "s"));
			// Each file's content equals its extension, so this shows every file arrived under its
			// own extension.
			Assert.Equal(All, All.Select(x => File.ReadAllText(b + "s." + x)));
			Assert.Equal(All, All.Select(x => File.ReadAllText(c + "s." + x)));
		}

		[Fact]
		public void CountAndEnumTakeOnlyCompleteSets()
		{
			string f = Folder(""), sub = Folder("sub");
			Put(f, "a", All);
			Put(f, "b", All);
			Put(f, "c", "idx", "nam", "lst");
			Put(f, "e", "idx", "dat", "lst");
			Put(f, "g", "idx", "dat", "nam");
			Put(sub, "d", All);
			// Only the complete sets a and b count; c, e and g each lack one file. The named set
			// is left out of the count, so "a" gives 1 and "x" gives 2.
			Assert.Equal(1, DSFile.CountFiles(f, "a"));
			Assert.Equal(2, DSFile.CountFiles(f, "x"));
			ArrayList top = new ArrayList(), deep = new ArrayList();
			// true keeps to the top folder, and false also descends into sub and adds "d"; names
			// are sorted before comparing so enumeration order does not matter.
			DSFile.mEnumFiles(new DirectoryInfo(dir), true, top);
			DSFile.mEnumFiles(new DirectoryInfo(dir), false, deep);
			Assert.Equal(new[] { "a", "b" }, top.Cast<string>().OrderBy(s => s));
			Assert.Equal(new[] { "a", "b", "d" }, deep.Cast<string>().OrderBy(s => s));
		}
	}
}
