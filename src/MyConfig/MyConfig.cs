/*
 * Holds three XML-backed settings objects: application settings, a data list description and a
 * colour set. Each keeps the path of its own file. Save writes every public field to that file
 * with XmlSerializer. Load reads the file into a separate instance and copies its fields across.
 * If the file is missing or unreadable, Load applies defaults instead. Load always ends with
 * mMustValueCheck, which fills nulls and zeros with usable values, so callers can rely on those
 * fields after any Load.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;

namespace MyConfig
{
    /// <summary>
    /// コンフィギュレーション情報
    /// </summary>
    public partial class ConfigSetting
    {
        /// <summary>
        /// Path of the settings file, used by Save, Load, mSetFolderDefault and GetDefaultFolder.
        /// It is private, so XmlSerializer neither writes nor reads it, and a deserialized copy
        /// never carries it. Only the filename constructor sets it.
        /// </summary>
        private string sFileName;

        // ウィンドウ配置情報
        public Point WindowLocation;    // ウィンドウ左上座標
        public Size WindowSize;         // ウィンドウサイズ
        public int WindowState;         // ウィンドウ状態

        // 一般設定
        public string LastDatasetName;      // 前回UTAUリストファイル
        public bool MouseInfo;              // Mouse位置座標をStatus Barへ表示するか
        public int DClickMode1;             // 左ダブルクリック動作モード
        public int DClickMode2;             // 右ダブルクリック動作モード
        /// <summary>
        /// Always holds at least one element. Both constructors create a one-slot array, and
        /// mSetValue replaces it only with a non-empty array. mSetFolderDefault and mMustValueCheck
        /// index element 0 without a length check.
        /// </summary>
        public string[] DataFolders;        // データファイル格納場所
        public string ColorFolder;          // 表示色セットファイル配置場所
        public bool NoSplash;               // 起動時スプラッシュページ表示を抑止するか
        public bool NoReOpen;               // 起動時前回使用したUTAUリストを開かない
        public bool NoReAct;                // 二重起動チエックを行うかどうか
        public bool AutoSave;               // 終了前未保存の場合自動で保存を行う
        public int  StartUpLimit;           // AutoLoad時のUtaNo.上限値
        public bool SearchPanelDisp;        // 検索Panel表示有無

        // 表示品質
        public int Quality;                 // 通常表示品質(0=HighSpeed, 1=Low, 2=High)
        public int ZoomInQuality;           // 拡大表示時品質
        public int UI_DoubleClick;          // UI:ダブルクリック動作((0)None, 1)カーソル移動, 2)拡大, 3)縮小, 4)編集"

        // 歌い方順設定
        public int Seq_Direct;              // 歌い方順:方向
        public int Seq_Flag;                // 歌い方順:順序
        public int Seq_Current;             // Data繰り返し回数
        public int Seq_Last;                // Data繰り返し残り回数
        public int Seq_LastAction;          // 直前動作

        // 選択条件
        public string[] Select_Name;        // 歌手名
        public bool Select_BeginWith;       // 部分一致／先頭一致指定
        public int Select_Type;             // トーン方
        public string Select_Seq;           // 歌い方順序
        public string Select_UtaNo;         // Utano.範囲
        public bool Select_NameFlag;        // 歌手指定フラグ
        public bool Select_TypeFlag;        // トーン指定フラグ
        public bool Select_SeqFlag;         // 歌い方順指定フラグ
        public bool Select_Seq_VisibleFlag; // 歌い方順非表示フラグ
        public bool Select_UtaNoFlag;       // Uta.No.範囲指定フラグ
        public int Select_TgtFlag;          // 条件対象選択フラグ
        public bool Select_NoLimitFlag;     // 表示上限数無効フラグ
        public int Select_LimitCount;       // 上限数

        // 表示色設定
        public int Color_TypeBack1;         // Upper 背景色
        /// <summary>
        /// The colour fields hold 32-bit ARGB values from Color.ToArgb rather than Color objects.
        /// Use Color.FromArgb(int) to turn them back into colours.
        /// </summary>
        public int Color_TypeFore1;         // Upper 文字色
        public int Color_TypeBack2;         // Lower 背景色
        public int Color_TypeFore2;         // Lower 文字色
        public int Color_MojiBack1;         // Left 背景色
        public int Color_MojiFore1;         // Left 文字色
        public int Color_MojiBack2;         // Right 背景色
        public int Color_MojiFore2;         // Right 文字色

        // ウィンドウ配置情報UI
        public Point UI_WindowLocation;    // Gui ウィンドウ左上座標
        public Size UI_WindowSize;         // Gui ウィンドウサイズ
        public int UI_WindowState;         // Gui ウィンドウ状態
        public int UI_ZoomMode;            // Gui 拡大/縮小モード
        public int UI_AltMode;             // Gui 別画像表示モード

        // ウィンドウ配置情報UT
        public Point UT_WindowLocation;    // ウィンドウ左上座標
        public Size UT_WindowSize;         // ウィンドウサイズ
        public int UT_WindowState;         // ウィンドウ状態
        public int UT_CommentHeight;       // コメント行領域表示
        public bool UT_EditMode;           // 編集モードかどうか
        public bool UT_LargeFont;          // 文字入力フォント

        // Export情報
        public string ExportFolder;        // Export先フォルダ
        public bool Export_AllFlag;        // 全Data出力フラグ
        public int Export_TypeFlag;        // Toneの種別
        public bool Export_PNGFlag;        // PNG出力フラグ

        // Subset, Link共通情報
        public bool Subset_AllFlag;        // 全Data出力フラグ
        public bool Subset_ReLoad;         // まだ画像再生成品質未調整
        public bool Subset_LinkReCalc;     // Link再計算フラグ

        // JapaneseList情報
        public Point JL_WindowLocation;     // Japaneseウィンドウ左上座標
        public bool JL_bDispOnStart = false;// 起動時表示有効／無効
        public int JL_Col1Width;            // カラム１幅
        public int JL_Col2Width;            // カラム２幅
        public string JL_Folder;            // ファイル操作先ディレクトリ
        public string JL_lastFileName;      // 直近のファイル名

        // Search＆Replace情報
        public string[] SR_Strings;         // ①と②と履歴
        public bool SR_Regexp;              // 正規表現有無
        public int SR_Target;               // 対象
        public int SR_Proc;                 // 処理
        public int SR_Col1Width;            // カラム１幅
        public int SR_Col2Width;            // カラム２幅

        // 初期化
        public ConfigSetting()
        {
            // One-slot arrays keep DataFolders[0] and SR_Strings[0] valid even before anything is
            // loaded. XmlSerializer also calls this constructor when it builds the instance it
            // deserializes into.
            DataFolders = new string[1];
            SR_Strings = new string[1];
        }

        // ファイル指定引数付き
        public ConfigSetting(string filename) 
        {
            // Use this constructor before Save, Load or GetDefaultFolder, because those build a
            // FileInfo or StreamWriter from sFileName.
            sFileName = filename;
            DataFolders = new string[1];
            SR_Strings = new string[1];
        }


        /// <summary>
        /// 表示色制御用の色情報をDefault値に戻す
        /// </summary>
        private void mSetColorDefault()
        {
            // Sets the same values as ColorConfig.SetDefault. Upper is white on black, the Lower
            // background follows the current system Control colour, and both Left and Right use an
            // opaque tan (222, 211, 173) background, with black text on the Left and white on the
            // Right.
            Color_TypeBack1 = Color.White.ToArgb();
            Color_TypeFore1 = Color.Black.ToArgb();
            Color_TypeBack2 = SystemColors.Control.ToArgb();
            Color_TypeFore2 = Color.Black.ToArgb();
            Color_MojiBack1 = Color.FromArgb(222, 211, 173).ToArgb();
            Color_MojiFore1 = Color.Black.ToArgb();
            Color_MojiBack2 = Color.FromArgb(222, 211, 173).ToArgb();
            Color_MojiFore2 = Color.White.ToArgb();

        }


        ///<summary>
        /// Data格納フォルダをDefault値に戻す
        ///</summary>
        private void mSetFolderDefault()
        {
            // Points the data, colour-set and list folders at the folder that holds the settings
            // file. For example, "C:\App\config.xml" gives "C:\App". FileInfo needs a non-null
            // sFileName here.
            FileInfo fi = new FileInfo(sFileName);
            DataFolders[0] = fi.DirectoryName;
            ColorFolder = fi.DirectoryName;
            JL_Folder = fi.DirectoryName;
        }


        /// <summary>
        /// 設定ファイルのフォルダ名を返却する
        /// </summary>
        /// <returns></returns>
        public string GetDefaultFolder()
        {
            // Uses the same derivation as mSetFolderDefault, so for "C:\App\config.xml" it returns
            // "C:\App".
            FileInfo fi = new FileInfo(sFileName);
            return fi.DirectoryName;
        }


        /// <summary>
        /// 引数の値をコピーする
        /// </summary>
        private void mSetValue(ConfigSetting xml)
        {
            // ウィンドウ配置情報
            //
            WindowLocation = xml.WindowLocation;
            // Copies fields one at a time from the deserialized instance. Point and Size are
            // structs, so this instance gets its own values.
            WindowSize = xml.WindowSize;
            WindowState = xml.WindowState;

            // 一般設定
            //
            mSetFolderDefault();
            // mSetFolderDefault has just put the settings-file folder into DataFolders[0],
            // ColorFolder and JL_Folder. Each of these is replaced below only when the file
            // supplied a value, so an absent element keeps that folder.
            if (xml.DataFolders != null && xml.DataFolders.Length > 0)
            {
                // The array is rebuilt and filled with CopyTo, so this instance and the
                // deserialized one never share an array.
                DataFolders = new string[xml.DataFolders.Length];
                xml.DataFolders.CopyTo(DataFolders, 0);
            }
            // 要素の無い設定ファイルでは null になるので、既定のフォルダのままにする
            if (xml.ColorFolder != null)
            {
                // A null ColorFolder means the element was absent, so the folder set by
                // mSetFolderDefault is kept.
                ColorFolder = xml.ColorFolder;
            }
            LastDatasetName = xml.LastDatasetName;
            MouseInfo = xml.MouseInfo;
            DClickMode1 = xml.DClickMode1;
            DClickMode2 = xml.DClickMode2;
            NoSplash = xml.NoSplash;
            NoReOpen = xml.NoReOpen;
            NoReAct = xml.NoReAct;
            AutoSave = xml.AutoSave;
            StartUpLimit = xml.StartUpLimit;
            SearchPanelDisp = xml.SearchPanelDisp;
            Quality = xml.Quality;
            ZoomInQuality = xml.ZoomInQuality;
            UI_DoubleClick = xml.UI_DoubleClick;

            // 歌い方順設定
            //
            Seq_Direct = xml.Seq_Direct;
            Seq_Flag = xml.Seq_Flag;
            Seq_Current = xml.Seq_Current;
            Seq_Last = xml.Seq_Last;
            Seq_LastAction = xml.Seq_LastAction;

            // 選択条件
            //
            Select_NameFlag = xml.Select_NameFlag;
            Select_TypeFlag = xml.Select_TypeFlag;
            Select_SeqFlag = xml.Select_SeqFlag;
            Select_Seq_VisibleFlag = xml.Select_Seq_VisibleFlag;
            Select_UtaNoFlag = xml.Select_UtaNoFlag;
            // When the file has no names, Select_Name keeps its previous value, which may be null.
            // mMustValueCheck does not fill it in.
            if (xml.Select_Name != null && xml.Select_Name.Length > 0)
            {
                Select_Name = new string[xml.Select_Name.Length];
                xml.Select_Name.CopyTo(Select_Name, 0);
            }
            Select_BeginWith = xml.Select_BeginWith;
            Select_Type = xml.Select_Type;
            Select_Seq = xml.Select_Seq;
            Select_UtaNo = xml.Select_UtaNo;
            Select_TgtFlag = xml.Select_TgtFlag;
            Select_NoLimitFlag = xml.Select_NoLimitFlag;
            Select_LimitCount = xml.Select_LimitCount;

            // 表示色設定
            //
            Color_TypeBack1 = xml.Color_TypeBack1;
            Color_TypeFore1 = xml.Color_TypeFore1;
            Color_TypeBack2 = xml.Color_TypeBack2;
            Color_TypeFore2 = xml.Color_TypeFore2;
            Color_MojiBack1 = xml.Color_MojiBack1;
            Color_MojiFore1 = xml.Color_MojiFore1;
            Color_MojiBack2 = xml.Color_MojiBack2;
            Color_MojiFore2 = xml.Color_MojiFore2;

            // ウィンドウ配置情報UI
            //
            UI_WindowLocation = xml.UI_WindowLocation;
            UI_WindowSize = xml.UI_WindowSize;
            UI_WindowState = xml.UI_WindowState;
            UI_ZoomMode = xml.UI_ZoomMode;
            UI_AltMode = xml.UI_AltMode;

            // ウィンドウ配置情報UT
            //
            UT_WindowLocation = xml.UT_WindowLocation;
            UT_WindowSize = xml.UT_WindowSize;
            UT_WindowState = xml.UT_WindowState;
            UT_CommentHeight = xml.UT_CommentHeight;
            UT_EditMode = xml.UT_EditMode;
            UT_LargeFont = xml.UT_LargeFont;

            // 書き出し情報
            //
            ExportFolder = xml.ExportFolder;
            Export_AllFlag = xml.Export_AllFlag;
            Export_TypeFlag = xml.Export_TypeFlag;
            Export_PNGFlag = xml.Export_PNGFlag;

            // Subset、Link共通情報
            //
            Subset_AllFlag = xml.Subset_AllFlag;
            Subset_ReLoad = xml.Subset_ReLoad;
            Subset_LinkReCalc = xml.Subset_LinkReCalc;

            // JapaneseList情報
            //
            JL_WindowLocation = xml.JL_WindowLocation;
            JL_Col1Width = xml.JL_Col1Width;
            JL_Col2Width = xml.JL_Col2Width;
            JL_bDispOnStart = xml.JL_bDispOnStart;
            if (xml.JL_Folder != null)
            {
                // A null JL_Folder means the element was absent, and the settings-file folder from
                // mSetFolderDefault is kept.
                JL_Folder = xml.JL_Folder;
            }
            JL_lastFileName = xml.JL_lastFileName;

            // Search＆Replace情報
            //
            if (xml.SR_Strings != null && xml.SR_Strings.Length > 0)
            {
                // The copy is taken only for a non-empty array, which keeps the one-slot-or-more
                // rule that mMustValueCheck relies on when it reads SR_Strings[0].
                SR_Strings = new string[xml.SR_Strings.Length];
                xml.SR_Strings.CopyTo(SR_Strings, 0);
            }
            SR_Regexp = xml.SR_Regexp;
            SR_Target = xml.SR_Target;
            SR_Proc = xml.SR_Proc;
            SR_Col1Width = xml.SR_Col1Width;
            SR_Col2Width = xml.SR_Col2Width;

        }


        /// <summary>
        /// Save処理
        /// </summary>
        /// <returns></returns>
        /// 
        public bool Save()
        {
            // 処理正常:true
            bool ret = true;
            // Any failure, including a null sFileName, is caught and reported only through the
            // false return value. No message is shown here, unlike Load.
            StreamWriter sw = null;
            XmlSerializer xs = null;

            try
            {
                xs = new XmlSerializer(typeof(ConfigSetting));
                // The false argument overwrites the whole file instead of appending to it.
                sw = new StreamWriter(sFileName, false);
                xs.Serialize(sw, this);
            }
            catch
            {
                ret = false;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }

            return ret;

        }


        /// <summary>
        /// Load処理(Deserializer) デシリアライズ
        /// Load/Openメニュー処理(1)
        /// Note:内部データをDefault値で置換え後、ファイルデータをセット。読み込めなかったUDはDefaultとなる。
        /// </summary>
        /// <returns></returns>
        /// 
        public bool Load()
        {
            // 処理正常:true
            bool ret = true;
            FileStream fs = null;
            XmlSerializer xs = null;

            try
            {
                // The file is deserialized into a separate instance and then copied across, rather
                // than replacing this object. That keeps sFileName, which is not serialized, and
                // lets mSetValue choose fallbacks for each field.
                xs = new XmlSerializer(typeof(ConfigSetting));

                // ファイル存在確認
                FileInfo fi = new FileInfo(sFileName);
                // 存在した場合
                if (fi.Exists)
                {
                    // The stream is closed in the finally block whether deserialization succeeds
                    // or throws.
                    fs = fi.OpenRead();
                    ConfigSetting xml = (ConfigSetting)xs.Deserialize(fs);

                    // Data copy
                    mSetValue(xml);

                }
                else
                {
                    // ファイル無時はDefault値をセット
                    mSetDefault();
                }

            }
            catch (Exception e)
            {
                // On a read or parse error the user sees the exception text, defaults are applied
                // and Load returns false. A missing file is not an error: it gets defaults and
                // Load returns true.
                MessageBox.Show(e.Message);
                mSetDefault();
                ret = false;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }

            // 最低限値チェック
            mMustValueCheck();

            // mMustValueCheck runs after every path, including the failure path, so the normalised
            // values below always hold when Load returns.
            return ret;

        }


        /// <summary>
        /// 絶対に正しく無いと困る値について正しくないときは口を聞かないぜ・・
        /// </summary>
        private void mMustValueCheck()
        {
            // string系を空文字で補充
            if (LastDatasetName == null)
            {
                // Null strings become empty, so callers can compare or test Length without a null
                // check.
                LastDatasetName = string.Empty;
            }

            // データストッカーoの保存場所が無ければ厳禁する
            if (!Directory.Exists(DataFolders[0]))
            {
                // If the data folder does not exist, the previous list name is dropped.
                // Directory.Exists returns false for a null or invalid path as well, so those
                // cases also clear it.
                LastDatasetName = string.Empty;
            }

            // StartUpLimitは0はおかしい
            if (StartUpLimit <= 0)
            {
                // Zero or negative limits become 100. For example, a file with StartUpLimit -5
                // loads as 100.
                StartUpLimit = 100;
            }

            // Select方向の文言は・・
            if (Select_Seq == null)
            {
                Select_Seq = string.Empty;
            }
            if (Select_UtaNo == null)
            {
                Select_UtaNo = string.Empty;
            }
            if (!Select_NoLimitFlag)
            {
                if (Select_LimitCount == 0)
                {
                    // A zero count is replaced by 500 only while the limit is in effect. With
                    // Select_NoLimitFlag set, a zero count is left alone.
                    Select_LimitCount = 500;
                }
            }

            // Export系の文言は・・
            if (ExportFolder == null)
            {
                ExportFolder = string.Empty;
            }

            // JapaneseListのカラム幅
            if (JL_Col1Width == 0)
            {
                // Zero widths, which usually mean the value was absent, become fixed pixel
                // defaults: 38 and 126 here, and 38 and 149 for the search and replace list.
                JL_Col1Width = 38;
            }
            if (JL_Col2Width == 0)
            {
                JL_Col2Width = 126;
            }

            // SearchReplaceの値
            if (SR_Strings[0] == null)
            {
                // SR_Strings always has at least one slot, as the constructors and mSetValue keep
                // it, so index 0 is safe to read.
                SR_Strings[0] = string.Empty;
            }
            if (SR_Col1Width == 0)
            {
                SR_Col1Width = 38;
            }
            if (SR_Col2Width == 0)
            {
                SR_Col2Width = 149;
            }
        }


        /// <summary>
        /// リレーティブパスをフルパスに変更する
        /// </summary>
        /// <param name="basePath"></param>
        /// <param name="relativePath"></param>
        /// <returns></returns>
        public string GetFullPath(string basePath, string relativePath)
        {
            String absolutePath = string.Empty;
            try
            {
                // new Uri throws for a basePath that is not absolute. The catch below turns that
                // into an empty result.
                Uri uri = new Uri(basePath);
                // relativePathが空の場合、Urlクラスで例外となってしまうので、分岐
                if (relativePath.Length != 0)
                {
                    // 絶対パス(\で始まる)指定のときはエラー
                    if (relativePath[0] == '\\') { return string.Empty; }
                    // Resolution follows URI rules, so basePath should end with a backslash.
                    // "C:\data\" plus "img\a.png" gives "C:\data\img\a.png", but "C:\data" plus
                    // "img\a.png" gives "C:\img\a.png". A relativePath that starts with a
                    // backslash is rejected above and returns empty.
                    absolutePath = (new Uri(uri, relativePath)).LocalPath;
                }
                else
                {
                    // An empty relativePath returns basePath unchanged, because new Uri would
                    // throw on an empty relative part.
                    absolutePath = basePath;
                }
            }
            catch
            {
                return string.Empty;
            }

            // パスとして有効か確認する
            try
            {
                // Path.GetFullPath is called only to validate the path, and its result is
                // discarded. If it throws, for example on characters that are invalid in a path,
                // the method returns an empty string.
                Path.GetFullPath(absolutePath);
            }
            catch
            {
                return string.Empty;
            }
            return absolutePath;
        }

    }

    /// <summary>
    /// エントリーListファイル情報.
    /// DataFolder\data.listに格納
    /// </summary>
    public class ListConfig
    {
        /// <summary>
        /// Public, but excluded from the XML so the file does not record its own location. Set it
        /// through the filename constructor or directly before calling Save or Load.
        /// </summary>
        [XmlIgnoreAttribute]
        public string sFileName;

        public string ImageSubFolder;	// 画像フォルダ名
        public string TextSubFolder;	// テキストフォルダ名
        public string ImageExt;                       // 画像ファイル拡張子
        public string TextExt;                       // テキストファイル拡張子
        public string ImagePrefix;                   // 画像ファイルプリフィックス
        public string TextPrefix;                   // テキストファイルプリフィックス
        public int  UtaNoMin;               // UtaNo.範囲(1-中間-99999)
        public int  UtaNoMax;               // UtaNo.範囲(1-中間-99999)
        public int  UtaNoCol;               // UtaNo.桁数
        public string AltSubFolder1;        // 別画像フォルダ名
        public string AltPrefix1;           // 別画像ファイルプリフィックス
        public string AltExt1;              // 別画像ファイル拡張子
        public string AltSubFolder2;        // 別画像フォルダ名
        public string AltPrefix2;           // 別画像ファイルプリフィックス
        public string AltExt2;              // 別画像ファイル拡張子


        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the instance it
        /// deserializes into.
        /// </summary>
        public ListConfig()
        {
        }

        public ListConfig(string filename) 
        {
            sFileName = filename;
        }

        /// <summary>
        /// Copies every field, including sFileName. All fields are strings or ints, so the new
        /// object shares nothing that can change under it.
        /// </summary>
        public ListConfig(ListConfig src)
        {
            sFileName = src.sFileName;

            ImageSubFolder = src.ImageSubFolder;
            TextSubFolder =  src.TextSubFolder;
            ImageExt       = src.ImageExt;
            TextExt        = src.TextExt;
            ImagePrefix    = src.ImagePrefix;
            TextPrefix     = src.TextPrefix;
            UtaNoMin     = src.UtaNoMin;
           UtaNoMax      = src.UtaNoMax;
            UtaNoCol      = src.UtaNoCol;
            AltSubFolder1  = src.AltSubFolder1;
            AltPrefix1     = src.AltPrefix1; 
            AltExt1        = src.AltExt1;    
            AltSubFolder2  = src.AltSubFolder2;
            AltPrefix2     = src.AltPrefix2; 
            AltExt2        = src.AltExt2;
        }


        /// <summary>
        /// Default値をセットする
        /// </summary>
        private void mSetDefault()
        {
            // Defaults describe files named like "u" + number + "." + "png" in folder "Image", and
            // the same with "txt" in folder "Text". Numbers run from 1 to 1100 with 4 digits. The
            // alternate folders and prefixes are not set here, and mMustValueCheck turns them from
            // null into empty strings.
            ImageSubFolder = "Image";
            TextSubFolder = "Text";
            ImageExt = "png";
            TextExt = "txt";
            ImagePrefix = "u";
            TextPrefix = "u";
            UtaNoMin = 1;
            UtaNoMax = 1100;
            UtaNoCol = 4;
            AltExt1 = "png";
            AltExt2 = "png";
        }


        ///<summary>
        /// 引数に指定されたListConfigの値をコピーする
        ///</summary>
        private void mSetValue(ListConfig xml)
        {
            // Unlike ConfigSetting.mSetValue, there are no per-field fallbacks, so absent elements
            // arrive as null and are fixed afterwards by mMustValueCheck.
            ImageSubFolder = xml.ImageSubFolder;
            TextSubFolder = xml.TextSubFolder;
            ImageExt = xml.ImageExt;
            TextExt = xml.TextExt;
            ImagePrefix = xml.ImagePrefix;
            TextPrefix = xml.TextPrefix;
            UtaNoMin = xml.UtaNoMin;
            UtaNoMax = xml.UtaNoMax;
            UtaNoCol = xml.UtaNoCol;
            AltSubFolder1 = xml.AltSubFolder1;
            AltPrefix1 = xml.AltPrefix1;
            AltExt1 = xml.AltExt1;
            AltSubFolder2 = xml.AltSubFolder2;
            AltPrefix2 = xml.AltPrefix2;
            AltExt2 = xml.AltExt2;
        }

        /// <summary>
        /// Save処理
        /// </summary>
        /// <returns></returns>
        /// 
        public bool Save()
        {
            // 処理正常:true
            bool ret = true;
            StreamWriter sw = null;
            XmlSerializer xs = null;

            try
            {
                xs = new XmlSerializer(typeof(ListConfig));
                // Like ConfigSetting.Save, this overwrites the file, closes the writer in finally
                // and reports failure only by returning false.
                sw = new StreamWriter(sFileName, false);
                xs.Serialize(sw, this);
            }
            catch
            {
                ret = false;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }

            return ret;

        }


        /// <summary>
        /// Load処理(Deserializer) デシリアライズ
        /// Load/Openメニュー処理(1)
        /// Note:内部データをDefault値で置換え後、ファイルデータをセット。読み込めなかったUDはDefaultとなる。
        /// </summary>
        /// <returns></returns>
        /// 
        public bool Load()
        {
            // 処理正常:true
            bool ret = true;
            FileStream fs = null;
            XmlSerializer xs = null;

            try
            {
                // Follows the same pattern as ConfigSetting.Load. A missing file gets defaults and
                // returns true. A read error shows the message, gets defaults and returns false.
                // mMustValueCheck then runs on every path.
                xs = new XmlSerializer(typeof(ListConfig));

                // ファイル存在確認
                FileInfo fi = new FileInfo(sFileName);
                // 存在した場合
                if (fi.Exists)
                {
                    fs = fi.OpenRead();
                    ListConfig xml = (ListConfig)xs.Deserialize(fs);

                    // Data copy
                    mSetValue(xml);

                }
                else
                {
                    // ファイル無時はDefault値をセット
                    mSetDefault();
                }

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                mSetDefault();
                ret = false;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }

            // 最低限値チェック
            mMustValueCheck();

            return ret;

        }

        /// <summary>
        /// 絶対に正しく無いと困る値について正しくないときは口を聞かないぜ・・
        /// </summary>
        private void mMustValueCheck()
        {
            // 歌手フォルダ
            if (ImageSubFolder == null)
            {
                // Missing folder and prefix names become empty strings, while missing extensions
                // go back to "png" or "txt". That way path building always has a non-null
                // extension.
                ImageSubFolder = string.Empty;
            }
            if (TextSubFolder == null)
            {
                TextSubFolder = string.Empty;
            }

            //　拡張子
            if (ImageExt == null)
            {
                ImageExt = "png";
            }
            if (TextExt == null)
            {
                TextExt = "txt";
            }

            // プレフィクス
            if (ImagePrefix == null)
            {
                ImagePrefix = string.Empty;
            }
            if (TextPrefix == null)
            {
                TextPrefix = string.Empty;
            }

            // UtaNo
            if (UtaNoMin > UtaNoMax)
            {
                // The range is kept in order by lowering the minimum. For example, Min 2000 with
                // Max 1100 becomes Min 1100 with Max 1100.
                UtaNoMin = UtaNoMax;
            }
            if (UtaNoCol < UtaNoMax.ToString().Length)
            {
                // The digit count must fit the largest number. For example, Max 1100 has 4 digits,
                // so a UtaNoCol of 3 is raised to 4, while a UtaNoCol of 6 is left as it is.
                UtaNoCol = UtaNoMax.ToString().Length;
            }

            // 別画像
            if (AltSubFolder1 == null)
            {
                AltSubFolder1 = string.Empty;
            }
            if (AltPrefix1 == null)
            {
                AltPrefix1 = string.Empty;
            }
            if (AltExt1 == null)
            {
                AltExt1 = "png";
            }
            if (AltSubFolder2 == null)
            {
                AltSubFolder2 = string.Empty;
            }
            if (AltPrefix2 == null)
            {
                AltPrefix2 = string.Empty;
            }
            if (AltExt2 == null)
            {
                AltExt2 = "png";
            }
        }
     }


    /// <summary>
    /// ColorInfo用コンフィギュレーション情報
    /// </summary>
    public class ColorConfig
    {
        /// <summary>
        /// Excluded from the XML, like ListConfig.sFileName. It must be set before Save or Load.
        /// </summary>
        [XmlIgnoreAttribute]
        public string sFileName;

        // 表示色設定
        public int TypeBack1;   // Upper Back
        public int TypeFore1;   // Upper Fore
        public int TypeBack2;   // Lower Bace
        public int TypeFore2;   // Lower Fore
        public int MojiBack1;   // Left Back
        public int MojiFore1;   // Left Fore
        public int MojiBack2;   // Right Back
        public int MojiFore2;   // Right Fore

        // 透明度調整
        public int Quality;                 // 通常表示品質(0=HighSpeed, 1=Low, 2=High)


        /// <summary>
        /// Required by XmlSerializer to build the instance it deserializes into.
        /// </summary>
        public ColorConfig()
        {
        }

        public ColorConfig(string filename)
        {
            sFileName = filename;
        }

        /// <summary>
        /// 色関連値をSystem Defaultにセットする
        /// </summary>
        public void SetDefault()
        {
            // Quality is not touched here, so after a missing or unreadable file it keeps its
            // current value, which is 0 on a fresh instance.
            TypeBack1 = Color.White.ToArgb();
            TypeFore1 = Color.Black.ToArgb();
            TypeBack2 = SystemColors.Control.ToArgb();
            TypeFore2 = Color.Black.ToArgb();
            MojiBack1 = Color.FromArgb(222, 211, 173).ToArgb();
            MojiFore1 = Color.Black.ToArgb();
            MojiBack2 = Color.FromArgb(222, 211, 173).ToArgb();
            MojiFore2 = Color.White.ToArgb();
        }

        /// <summary>
        /// 引数の値をコピーする
        /// </summary>
        private void mSetValue(ColorConfig xml)
        {
            // Copies all nine values, Quality included, from the deserialized instance. These are
            // plain ints, so there are no null cases to handle.
            TypeBack1 = xml.TypeBack1;
            TypeFore1 = xml.TypeFore1;
            TypeBack2 = xml.TypeBack2;
            TypeFore2 = xml.TypeFore2;
            MojiBack1 = xml.MojiBack1;
            MojiFore1 = xml.MojiFore1;
            MojiBack2 = xml.MojiBack2;
            MojiFore2 = xml.MojiFore2;
            Quality = xml.Quality;
        }

        /// <summary>
        /// Save処理
        /// </summary>
        /// <returns></returns>
        /// 
        public bool Save()
        {
            // 処理正常:true
            bool ret = true;
            StreamWriter sw = null;
            XmlSerializer xs = null;

            try
            {
                // Save and Load follow the same pattern as the other two classes: overwrite on
                // save, with false on any error, and defaults on a missing or unreadable file.
                xs = new XmlSerializer(typeof(ColorConfig));
                sw = new StreamWriter(sFileName, false);
                xs.Serialize(sw, this);
            }
            catch
            {
                ret = false;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }

            return ret;

        }


        /// <summary>
        /// Load処理(Deserializer) デシリアライズ
        /// Load/Openメニュー処理(1)
        /// Note:内部データをDefault値で置換え後、ファイルデータをセット。読み込めなかったUDはDefaultとなる。
        /// </summary>
        /// <returns></returns>
        /// 
        public bool Load()
        {
            // 処理正常:true
            bool ret = true;
            FileStream fs = null;
            XmlSerializer xs = null;

            try
            {
                xs = new XmlSerializer(typeof(ColorConfig));

                // ファイル存在確認
                FileInfo fi = new FileInfo(sFileName);
                // 存在した場合
                if (fi.Exists)
                {
                    fs = fi.OpenRead();
                    // The stream is closed in finally even when Deserialize throws on a malformed
                    // file.
                    ColorConfig xml = (ColorConfig)xs.Deserialize(fs);

                    // Data copy
                    mSetValue(xml);

                }
                else
                {
                    // ファイル無時はDefault値をセット
                    SetDefault();
                }

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                // After a failed read the colours go back to defaults, mMustValueCheck still runs,
                // and Load returns false.
                SetDefault();
                ret = false;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }

            // 最低限値チェック
            mMustValueCheck();

            return ret;

        }


        /// <summary>
        /// 絶対に正しく無いと困る値について正しくないときは口を聞かないぜ・・
        /// </summary>
        private void mMustValueCheck()
        {

        }



    }
}
