/*
 * Stores, loads and manages a binary dataset index and the group of files that make up a dataset
 * on disk. The index is a 16-byte header followed by one 32-byte record per element. Each record
 * holds an offset and size into image raster data, and an offset and length into a shared name
 * text buffer. DSControl owns one header and a list of records. It fills them through Create
 * (header first, then records from the same stream) and writes them back through Save. It keeps
 * the header's element count equal to the list length on add and delete. DSFile treats the four
 * files .idx, .dat, .nam and .lst that share a base name as one dataset, and can check, delete,
 * copy, move, count and list them.
 */
using System;
using System.Collections;
using System.IO;

namespace MyDATASet
{
	/// <summary>
	/// for Dataset header
	/// </summary>
	public class DSHeader
	{
		/// <summary>
		/// Magic value that Read requires in the first two bytes. Write always emits this constant,
		/// not the Id field.
		/// </summary>
		public const ushort Id_Label = 0xF0F8;
		private const ushort Header_size = 16;
		private const ushort Header_version = 1;
		public ushort Id;			// Header ID  1111000011111000B
		public ushort Version;		// Header Version
		public ushort Size;			// Header Size
		public short ImageWidth;		// 画像幅（画素）
		public short ImageStride;		// 画像ラスターデータの幅(バイト)
		public short ElementSize;		// 各エレメントのサイズ(バイト）
		public int Elements;		// エレメント数

		/// <summary>
		/// Dataset Headerの構築
		/// </summary>
		public DSHeader()
		{
		}

		/// <summary>
		/// Dataset Headerの読み込み
		/// </summary>
		/// <param name="br"></param>
		/// <returns></returns>
		public bool Read(BinaryReader br)
		{
			// A null reader is reported as failure rather than thrown.
			if(br == null)
				return(false);

			try
			{
				// The header is always taken from the start of the stream, so the stream must be
				// seekable. The records are then read from wherever this leaves the position, byte
				// 16.
				br.BaseStream.Seek(0, SeekOrigin.Begin);
				// BinaryReader reads little-endian. The three checks below reject a stream whose
				// id, version or header size differ from the constants, before any image fields
				// are read.
				Id = br.ReadUInt16();
				if(Id != Id_Label)
					return(false);
				Version = br.ReadUInt16();
				if(Version != Header_version)
					return(false);
				Size = br.ReadUInt16();
				if(Size != Header_size)
					return(false);
				ImageWidth = br.ReadInt16();
				ImageStride = br.ReadInt16();
				ElementSize = br.ReadInt16();
				// Field widths total 2+2+2+2+2+2+4 = 16 bytes, which matches Header_size.
				Elements = br.ReadInt32();
			}
			catch
			{
				// A short stream (end-of-stream exception) or a non-seekable stream lands here and
				// reads as failure. Fields read before the failure keep their new values.
				return(false);
			}

			return(true);
		}

		/// <summary>
		/// Dataset Headerの書き込み
		/// </summary>
		/// <param name="bw"></param>
		/// <returns></returns>
		public bool Write(BinaryWriter bw)
		{
			if(bw == null)
				return(false);

			try
			{
				bw.BaseStream.Seek(0, SeekOrigin.Begin);
				// Id, version and size come from the constants, not from the fields. A cleared or
				// copied header therefore still writes a header that Read accepts.
				bw.Write(Id_Label);
				bw.Write(Header_version);
				bw.Write(Header_size);
				bw.Write(ImageWidth);
				bw.Write(ImageStride);
				// The element-size slot is written from the DSElement constant (a 2-byte short). A
				// header read with a different ElementSize is saved back as 32.
				bw.Write(DSElement.GetSize());
				bw.Write(Elements);
				bw.Flush();
			}
			catch
			{
				return(false);
			}

			return(true);
		}

		/// <summary>
		/// Dataset Headerのサイズを得る
		/// </summary>
		/// <returns></returns>
		public int GetSize()
		{
			return(Header_size);
		}

		/// <summary>
		/// Dataset Headerをクリア
		/// </summary>
		public void Clear()
		{
			// Id, Version and Size are left as they were; only the image and count fields are
			// reset.
			ImageWidth = 0;
			ImageStride = 0;
			ElementSize = 0;
			Elements = 0;
		}

		/// <summary>
		/// Dataset Headerを他のデータセットからコピー
		/// </summary>
		/// <param name="hd"></param>
		public void CopyFrom(DSHeader hd)
		{
			// hd must be non-null; every field is copied by value.
			Id = hd.Id;
			Version = hd.Version;
			Size = hd.Size;
			ImageWidth = hd.ImageWidth;
			ImageStride = hd.ImageStride;
			ElementSize = hd.ElementSize;
			Elements = hd.Elements;
		}

	}

	/// <summary>
	/// for Datasetの各要素
	/// </summary>
	public class DSElement
	{
		// エレメントのバイト数
		private const short Element_size = 32;

		/// <summary>
		/// The declaration order here matches the order Read and Write use. Sizes are
		/// 4+4+4+4+4+2+2+4+2+2 = 32 bytes, which matches Element_size.
		/// </summary>
		public int ImageHeight;
		public uint	ImageSize;
		public uint ImageOffset;
		public int NameSize;
		public uint	NameOffset;
		public short NameType;
		public short NameSeq;
		public int UtaNo;
		public short UtaSubNo;
		public ushort Mark;

		/// <summary>
		/// Datasetの各要素を構築
		/// </summary>
		public DSElement()
		{
		}

		/// <summary>
		/// Datasetの各要素を他のデータセットからコピー
		/// </summary>
		/// <param name="src"></param>
		public DSElement(DSElement src)
		{
			// Field-by-field copy, so the new record shares no state with src.
			this.ImageHeight = src.ImageHeight;
			this.ImageSize = src.ImageSize;
			this.ImageOffset = src.ImageOffset;
			this.NameSize = src.NameSize;
			this.NameOffset = src.NameOffset;
			this.NameType = src.NameType;
			this.NameSeq = src.NameSeq;
			this.UtaNo = src.UtaNo;
			this.UtaSubNo = src.UtaSubNo;
			this.Mark = src.Mark;
		}

		/// <summary>
		/// Datasetの各要素の読み込み
		/// </summary>
		/// <param name="br"></param>
		/// <param name="el"></param>
		/// <returns></returns>
		public static bool Read(BinaryReader br, ref DSElement el)
		{
			// el is filled in place and must already exist. The ref is not reassigned.
			if(br == null)
				return(false);

			try
			{
				// Reading starts at the stream's current position without seeking. Create relies
				// on the header read having left the position at the first record.
				el.ImageHeight = br.ReadInt32();
				el.ImageSize = br.ReadUInt32();
				el.ImageOffset = br.ReadUInt32();
				el.NameSize = br.ReadInt32();
				el.NameOffset = br.ReadUInt32();
				el.NameType = br.ReadInt16();
				el.NameSeq = br.ReadInt16();
				el.UtaNo = br.ReadInt32();
				el.UtaSubNo = br.ReadInt16();
				el.Mark = br.ReadUInt16();
			}
			catch
			{
				// Running out of stream mid-record returns false, leaving el partly filled.
				return(false);
			}

			return(true);
		}

		/// <summary>
		/// Datasetの各要素を書き込み
		/// </summary>
		/// <param name="bw"></param>
		/// <param name="el"></param>
		/// <returns></returns>
		public static bool Write(BinaryWriter bw, DSElement el)
		{
			if(bw == null)
				return(false);

			try
			{
				// Write order must mirror Read exactly, or saved files would load with shifted
				// fields.
				bw.Write(el.ImageHeight);
				bw.Write(el.ImageSize);
				bw.Write(el.ImageOffset);
				bw.Write(el.NameSize);
				bw.Write(el.NameOffset);
				bw.Write(el.NameType);
				bw.Write(el.NameSeq);
				bw.Write(el.UtaNo);
				bw.Write(el.UtaSubNo);
				bw.Write(el.Mark);
				bw.Flush();
			}
			catch
			{
				return(false);
			}

			return(true);
		}

		/// <summary>
		/// Datasetの各要素のサイズを得る
		/// </summary>
		/// <returns></returns>
		public static short GetSize()
		{
			return(Element_size);
		}
	}

	/// <summary>
	/// for Datasetの制御
	/// </summary>
	public class DSControl
	{
		// 文字の判定結果の種類
		public static readonly string[] mojitype;
		/// <summary>
		/// Long labels in parallel with mojitype, using the same 11 indexes.
		/// </summary>
		public static readonly string[] mojitypelong;
		public DSHeader dsh;				// Datasetのヘッダ
		/// <summary>
		/// Holds DSElement objects. Every accessor below bounds-checks against dsh.Elements rather
		/// than the list's Count, so the two must stay equal.
		/// </summary>
		public ArrayList Elements;			// Datasetの各要素

		/// <summary>
		/// Datasetの制御を構築
		/// </summary>
		public DSControl()
		{
			dsh = new DSHeader();
			Elements = new ArrayList();
		}

		/// <summary>
		/// Datasetの制御を複製を構築
		/// </summary>
		/// <param name="src"></param>
		public DSControl(DSControl src)
		{
			dsh = new DSHeader();
			dsh.CopyFrom(src.dsh);
			// The capacity and loop bound come from src's header count, which must match src's
			// list length. Each record is deep-copied.
			Elements = new ArrayList(src.dsh.Elements);
			for(int i=0; i<src.dsh.Elements; i++)
			{
				Elements.Add(new DSElement((DSElement)src.Elements[i]));
			}
		}

		/// <summary>
		/// Datasetの制御をクリア
		/// </summary>
		public void Clear()
		{
			// The header's Id/Version/Size stay; its count drops to 0 along with the list.
			dsh.Clear();
			Elements.Clear();
		}

		/// <summary>
		/// Datasetの制御を構築
		/// </summary>
		/// <param name="br"></param>
		/// <returns></returns>
		public bool Create(BinaryReader br)
		{
			// 前に読んだレコードは捨てて、ヘッダの件数と合わせる
			Elements.Clear();
			// A failed header read returns before any record is read, leaving the list empty.
			bool result = dsh.Read(br);
			if(!result)
				return(result);

			try
			{
				// One record per header count. If a record read fails, the records read so far
				// stay in the list while dsh.Elements still holds the header count.
				for(int i=0; i<dsh.Elements; i++)
				{
					DSElement el = new DSElement();
					result = DSElement.Read(br, ref el);
					if(!result)
						return(result);
					Elements.Add(el);
				}
			}
			catch
			{
				return(false);
			}

			return(true);
		}

		/// <summary>
		/// Datasetの制御を保存
		/// </summary>
		/// <param name="bw"></param>
		/// <returns></returns>
		public bool Save(BinaryWriter bw)
		{
			// Writing the header seeks to 0, so records are written immediately after it, in list
			// order.
			bool result = dsh.Write(bw);
			if(!result)
				return(result);

			try
			{
				// The loop bound is dsh.Elements, so a list longer than the count would have its
				// extra entries not saved.
				for(int i=0; i<dsh.Elements; i++)
				{
					DSElement el = (DSElement)Elements[i];
					result = DSElement.Write(bw, el);
					if(!result)
						return(result);
				}
			}
			catch
			{
				return(false);
			}

			return(true);
		}

		/// <summary>
		/// Datasetの各エレメントを追加
		/// </summary>
		/// <param name="el"></param>
		/// <returns></returns>
		public int AddElement(DSElement el)
		{
			// A copy is stored, so later changes to the caller's el do not reach the dataset. With
			// 3 elements this returns index 3 and the count becomes 4.
			int result = Elements.Add(new DSElement(el));
			dsh.Elements++;
			return(result);
		}

		/// <summary>
		/// Datasetの各エレメントを削除
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public bool DeleteElement(int index)
		{
			// Removing shifts later records down by one, changing their indexes.
			if(index<0 || index>=dsh.Elements)
				return(false);
			Elements.RemoveAt(index);
			dsh.Elements--;
			return(true);
		}

		/// <summary>
		/// Datasetの各エレメントを交換
		/// </summary>
		/// <param name="index1"></param>
		/// <param name="index2"></param>
		/// <returns></returns>
		public bool SwapElement(int index1, int index2)
		{
			if(index1<0 || index1>=dsh.Elements)
				return(false);
			if(index2<0 || index2>=dsh.Elements)
				return(false);
			if(index1 == index2)
				return(true);

			// Each element is swapped by inserting it before the target slot and removing the old
			// occupant now one place later. Trace with [A,B,C], index1=0, index2=2: insert C at 0
			// gives [C,A,B,C], remove 1 gives [C,B,C], insert A at 2 gives [C,B,A,C], remove 3
			// gives [C,B,A].
			DSElement el = (DSElement)Elements[index1];
			Elements.Insert(index1, Elements[index2]);
			Elements.RemoveAt(index1 + 1);
			Elements.Insert(index2, el);
			Elements.RemoveAt(index2 + 1);

			return(true);
		}

		/// <summary>
		/// 文字判定の種類TEXTを得る
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public string GetMojiTypeString(int index)
		{
			// -1 from GetNameType means the index was out of range, so a stored NameType of -1
			// also yields an empty string.
			int type = GetNameType(index);
			if(type == -1)
				return(string.Empty);
			if(type > 9)
				return(mojitype[10]);	// 種類が不明の時は"多"のTEXTを返す
			// For example, type 3 returns mojitype[3]; any type above 9 shares entry 10.
			return(mojitype[type]);
		}

		/// <summary>
		/// 文字判定の種類TEXT long を得る
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public string GetMojiTypeStringLong(int index)
		{
			int type = GetNameType(index);
			if(type == -1)
				return(string.Empty);
			if(type > 9)
				return(mojitypelong[10]);	// 種類が不明の時は"多（不明）"のTEXTを返す
			// Same index mapping as GetMojiTypeString, using the long labels.
			return(mojitypelong[type]);
		}

		/// <summary>
		/// 文字判定の種類を得る
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public int GetNameType(int index)
		{
			if(index<0 || index>=dsh.Elements)
				return(-1);
			// The short NameType is widened to int.
			return(((DSElement)Elements[index]).NameType);
		}

		/// <summary>
		/// 文字判定結果データを得る
		/// </summary>
		/// <param name="index"></param>
		/// <param name="buf"></param>
		/// <returns></returns>
		public string GetName(int index, System.Text.StringBuilder buf)
		{
			if(index<0 || index>=dsh.Elements)
				return(string.Empty);
			// NameOffset and NameSize are a character start and length within the shared buffer
			// passed in. A range outside the buffer makes StringBuilder.ToString throw.
			return(buf.ToString((int)((DSElement)Elements[index]).NameOffset, ((DSElement)Elements[index]).NameSize));
		}

		/// <summary>
		/// 文字判定結果の座標を得る
		/// </summary>
		public int GetNameSeq(int index)
		{
			if(index<0 || index>=dsh.Elements)
				return(-1);
			return(((DSElement)Elements[index]).NameSeq);
		}

		/// <summary>
		/// 全文検索情報レコード番号（UtaObjのindex）を得る
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public int GetUtaNo(int index)
		{
			if(index<0 || index>=dsh.Elements)
				return(-1);
			return(((DSElement)Elements[index]).UtaNo);
		}

		/// <summary>
		/// 画像ラスタデータのオフセットを得る
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public int GetImageOffset(int index)
		{
			if(index<0 || index>=dsh.Elements)
				return(-1);
			// The uint offset is cast to int, so values above int.MaxValue come back negative.
			return((int)((DSElement)Elements[index]).ImageOffset);
		}

		/// <summary>
		/// 画像ラスタデータのサイズを得る
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public int GetImageSize(int index)
		{
			if(index<0 || index>=dsh.Elements)
				return(-1);
			return((int)((DSElement)Elements[index]).ImageSize);
		}

		/// <summary>
		/// 画像ラスタデータの高さを得る
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public int GetImageHeight(int index)
		{
			if(index<0 || index>=dsh.Elements)
				return(-1);
			return(((DSElement)Elements[index]).ImageHeight);
		}

		/// <summary>
		/// 文字判定結果の種類を設定する
		/// </summary>
		/// <param name="index"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public bool SetNameType(int index, int type)
		{
			if(index<0 || index>=dsh.Elements)
				return(false);
			((DSElement)Elements[index]).NameType = (short)type;
			return(true);
		}

		/// <summary>
		/// 文字判定結果データを設定する
		/// </summary>
		/// <param name="index"></param>
		/// <param name="buf"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		public bool SetName(int index, System.Text.StringBuilder buf, string name)
		{
			if(index<0 || index>=dsh.Elements)
				return(false);
			// The name is appended at the buffer's end and the record points at it. Earlier text
			// for this record stays in the buffer. Example: buffer length 120 and name "abc" give
			// NameOffset 120, NameSize 3, buffer length 123.
			int ofs = buf.Length;
			try
			{
				buf.Append(name);
			}
			catch
			{
				return(false);
			}
			((DSElement)Elements[index]).NameOffset = (uint)ofs;
			((DSElement)Elements[index]).NameSize = name.Length;
			return(true);
		}

		/// <summary>
		/// 文字判定結果の座標を得る設定する
		/// </summary>
		public bool SetNameSeq(int index, int seq)
		{
			if(index<0 || index>=dsh.Elements)
				return(false);
			((DSElement)Elements[index]).NameSeq = (short)seq;
			return(true);
		}

		/// <summary>
		/// 全文検索情報レコード番号（UtaObjのindex）を設定する
		/// </summary>
		/// <param name="index"></param>
		/// <param name="utano"></param>
		/// <returns></returns>
		public bool SetUtaNo(int index, int utano)
		{
			if(index<0 || index>=dsh.Elements)
				return(false);
			((DSElement)Elements[index]).UtaNo = utano;
			return(true);
		}

		public bool SetImageHeight(int index, int height)
		{
			if(index<0 || index>=dsh.Elements)
				return(false);
			((DSElement)Elements[index]).ImageHeight = height;
			return(true);
		}

		/// <summary>
		/// 画像ラスタデータのオフセットを設定する
		/// </summary>
		/// <param name="index"></param>
		/// <param name="offset"></param>
		/// <returns></returns>
		public bool SetImageOffset(int index, uint offset)
		{
			if(index<0 || index>=dsh.Elements)
				return(false);
			((DSElement)Elements[index]).ImageOffset = offset;
			return(true);
		}

		/// <summary>
		/// 画像ラスタデータのサイズを設定する
		/// </summary>
		/// <param name="index"></param>
		/// <param name="size"></param>
		/// <returns></returns>
		public bool SetImageSize(int index, uint size)
		{
			if(index<0 || index>=dsh.Elements)
				return(false);
			((DSElement)Elements[index]).ImageSize = size;
			return(true);
		}

		public bool SetMark(int index, ushort mark)
		{
			if(index<0 || index>=dsh.Elements)
				return(false);
			((DSElement)Elements[index]).Mark = mark;
			return(true);
		}

		public void SetMarkAll(ushort mark)
		{
			// No return value; with zero elements nothing changes.
			for(int i=0; i<dsh.Elements; i++)
			{
				((DSElement)Elements[i]).Mark = mark;
			}
		}

		public bool IncNameOffset(int index, uint offset)
		{
			if(index<0 || index>=dsh.Elements)
				return(false);
			((DSElement)Elements[index]).NameOffset += offset;
			return(true);
		}

		public bool IncImageOffset(int index, uint offset)
		{
			if(index<0 || index>=dsh.Elements)
				return(false);
			((DSElement)Elements[index]).ImageOffset += offset;
			return(true);
		}

		static DSControl()
		{
			// Eleven entries: indexes 0–9 are the direct NameType values, and 10 is the fallback
			// for types above 9.
			mojitype = new string[]{"仮","漢","二","三","四","五","六","七","八","九","多"};
			mojitypelong = new string[]{"仮名一文字","漢字一文字","二文字","三文字","四文字","五文字","六文字","七文字","八文字","九文字","多（不明）"};
		}
	}

	/// <summary>
	/// For Dataset file class
	/// </summary>
	public class DSFile
	{
		/// <summary>
		/// Datasetらしいかのチェックを行う
		/// </summary>
		/// <param name="path">フォルダのパス</param>
		/// <param name="datasetname">拡張子を除いたデータセットのファイル名　 e.g. yahこれzclx.uta_dataset</param>
		/// <returns></returns>
		public static bool Exists(string path, string datasetname)
		{
			// Plain concatenation, so path must already end with a directory separator.
			string p = path + datasetname;
			string fnameIdx = p + ".idx";
			string fnameDat = p + ".dat";
			string fnameNam = p + ".nam";
			string fnameLst = p + ".lst";
			try
			{
				// Any one of the four files counts as existing, so a partial dataset still returns
				// true. CopyMove uses this to refuse overwriting.
				if(File.Exists(fnameIdx) || File.Exists(fnameDat) || File.Exists(fnameNam) || File.Exists(fnameLst))
					return(true);
			}
			catch
			{
				return(false);
			}

			return(false);
		}

		/// <summary>
		/// Datasetのファイルを消去する
		/// </summary>
		/// <param name="path">フォルダのパス</param>
		/// <param name="datasetname">拡張子を除いたデータセットのファイル名　 e.g. yahこれzclx.uta_dataset</param>
		/// <returns>0...成功, 1,2,3,4...失敗</returns>
		public static int Delete(string path, string datasetname)
		{
			string p = path + datasetname;
			string fnameIdx = p + ".idx";
			string fnameDat = p + ".dat";
			string fnameNam = p + ".nam";
			string fnameLst = p + ".lst";
			// Each file is attempted independently, and a failed delete does not stop the later
			// ones. The result is the code of the last failure: if .idx and .nam both fail, 3 is
			// returned. A missing file is skipped, not an error.
			int result = 0;

			if(File.Exists(fnameIdx) == true)
			{
				try
				{
					File.Delete(fnameIdx);
				}
				catch
				{
					result = 1;
				}
			}

			if(File.Exists(fnameDat) == true)
			{
				try
				{
					File.Delete(fnameDat);
				}
				catch
				{
					result = 2;
				}
			}

			if(File.Exists(fnameNam) == true)
			{
				try
				{
					File.Delete(fnameNam);
				}
				catch
				{
					result = 3;
				}
			}

			if(File.Exists(fnameLst) == true)
			{
				try
				{
					File.Delete(fnameLst);
				}
				catch
				{
					result = 4;
				}
			}

			return(result);
		}

		/// <summary>
		/// Datasetのファイルをコピーする
		/// </summary>
		/// <param name="pathFrom">フォルダのパス</param>
		/// <param name="pathTo">フォルダのパス</param>
		/// <param name="datasetname">拡張子を除いたデータセットのファイル名　 e.g. yahこれzclx.uta_dataset</param>
		/// <returns>0...成功, 1,2,3,4..失敗, 10...type, 11..Existsがダメ</returns>
		public static int Copy(string pathFrom, string pathTo, string datasetname)
		{
			return(CopyMove(pathFrom, pathTo, datasetname, 1));
		}

		/// <summary>
		/// Datasetのファイルの移動
		/// </summary>
		/// <param name="pathFrom">フォルダのパス</param>
		/// <param name="pathTo">フォルダのパス</param>
		/// <param name="datasetname">拡張子を除いたデータセットのファイル名　 e.g. yahこれzclx.uta_dataset</param>
		/// <returns>0...成功, 1,2,3,4..失敗, 10...type, 11..Existsがダメ</returns>
		public static int Move(string pathFrom, string pathTo, string datasetname)
		{
			return(CopyMove(pathFrom, pathTo, datasetname, 2));
		}

		/// <summary>
		/// Datasetのファイルのコピー／移動
		/// </summary>
		/// <param name="pathFrom">フォルダのパス</param>
		/// <param name="pathTo">フォルダのパス</param>
		/// <param name="datasetname">拡張子を除いたデータセットのファイル名　 e.g. yahこれzclx.uta_dataset</param>
		/// <param name="type">1...copy, 2...move</param>
		/// <returns>0...成功, 1,2,3,4..失敗, 10...type, 11..Existsがダメ</returns>
		public static int CopyMove(string pathFrom, string pathTo, string datasetname, int type)
		{
			// 10 means an unknown type. 11 means some file of the dataset already exists at the
			// destination.
			if(type != 1 && type != 2)
				return(10);
			if(Exists(pathTo, datasetname) == true)
			{
				// 移動先にすでにあるので失敗
				return(11);
			}

			string p = pathFrom + datasetname;
			string fromIdx = p + ".idx";
			string fromDat = p + ".dat";
			string fromNam = p + ".nam";
			string fromLst = p + ".lst";

			p = pathTo + datasetname;
			string toIdx = p + ".idx";
			string toDat = p + ".dat";
			string toNam = p + ".nam";
			string toLst = p + ".lst";

			try
			{
				// Files are handled in the order idx, dat, nam, lst, and the first failure returns
				// its code, 1 to 4. Files already copied or moved stay at the destination, so a
				// failed move can leave the dataset split across both folders. A missing source
				// file also fails here.
				if(type == 1)
					File.Copy(fromIdx, toIdx);
				else
					File.Move(fromIdx, toIdx);
			}
			catch
			{
				return(1);
			}
			
			try
			{
				if(type == 1)
					File.Copy(fromDat, toDat);
				else
					File.Move(fromDat, toDat);
			}
			catch
			{
				return(2);
			}

			try
			{
				if(type == 1)
					File.Copy(fromNam, toNam);
				else
					File.Move(fromNam, toNam);
			}
			catch
			{
				return(3);
			}

			try
			{
				if(type == 1)
					File.Copy(fromLst, toLst);
				else
					File.Move(fromLst, toLst);
			}
			catch
			{
				return(4);
			}

			return(0);
		}

		/// <summary>
		/// フォルダ内のファイルのリストを作る
		/// </summary>
		/// <param name="path">フォルダのパス</param>
		/// <param name="thisFile">対象ファイル（select済み）　拡張子を除いたデータセットのファイル名　 e.g. yahこれzclx.uta_dataset</param>
		/// <returns></returns>
		public static int CountFiles(string path, string thisFile)
		{
			// Looks at this folder only, without subfolders.
			DirectoryInfo di = new DirectoryInfo(path);
			string temp, temp2;
			int count = 0;

			foreach(FileInfo file in di.GetFiles())
			{
				// The extension match is case-sensitive, unlike the .bmp listing.
				if(file.Extension == ".idx")
				{
					// Strips the four characters of ".idx" to get the base path, so "a.idx" gives
					// "a".
					temp = file.FullName.Substring(0, file.FullName.Length - 4);
					if(File.Exists(temp + ".dat") == true && File.Exists(temp + ".nam") == true && File.Exists(temp + ".lst") == true)
					{
						// 適正なデータセット名なら
						temp2 = file.Name.Substring(0, file.Name.Length - 4);
						// The selected dataset is excluded, so the count covers the other complete
						// datasets only.
						if(temp2 != thisFile)
						{
							count++;
						}
					}
				}
			}
			return(count);
		}

		/// <summary>
		/// フォルダ内のファイルのリストを作る
		/// </summary>
		/// <param name="di"></param>
		/// <param name="bFileOnly"></param>
		/// <param name="fileNameArray"></param>
		public static void mEnumFiles(DirectoryInfo di, bool bFileOnly, ArrayList fileNameArray)
		{
			// When bFileOnly is false, subfolders are walked first, so deeper datasets come before
			// this folder's own in the list.
			if(bFileOnly == false)
			{
				foreach(DirectoryInfo dinew in di.GetDirectories())
				{
					mEnumFiles(dinew, false, fileNameArray);	// recursivly
				}
			}
			string temp;
			foreach(FileInfo file in di.GetFiles())
			{
				if(file.Extension == ".idx")
				{
					temp = file.FullName.Substring(0, file.FullName.Length - 4);
					// Only complete datasets are listed, those with all four files present.
					if(File.Exists(temp + ".dat") == true && File.Exists(temp + ".nam") == true && File.Exists(temp + ".lst") == true)
					{
						// 適正なデータセット名なら
						fileNameArray.Add(file.Name.Substring(0, file.Name.Length - 4));
					}
				}
			}
		}

		/// <summary>
		/// フォルダ内のファイルのリストを作る
		/// </summary>
		/// <param name="di"></param>
		/// <param name="fileNameArray"></param>
		public static void mEnumFilesBMP(DirectoryInfo di, ArrayList fileNameArray)
		{
			// フォルダ内のファイルのリストを作る
			foreach(FileInfo file in di.GetFiles())
			{
				// 拡張子の大文字小文字は問わない（".Bmp" も入る）
				if(String.Compare(file.Extension, ".bmp", true) == 0)
				{
					// Full paths are stored here, unlike mEnumFiles, which stores bare base names.
					// Subfolders are not searched.
					fileNameArray.Add(file.FullName);
				}
			}
		}

		public static readonly char[] InvalidPathChars =
		{
			'\\', '/', ':', ',', ';', '*', '?', '<', '>', '|'
		};
	}

}
