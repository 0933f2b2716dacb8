/*
 * Gives every setting a fixed starting value, group by group, and hands the folder and colour
 * groups to mSetFolderDefault and mSetColorDefault. ExportForm and LinkInfoForm read these fields
 * directly, so these values are what those dialogs show before anything is saved.
 */
using System.Drawing;

namespace MyConfig
{
    public partial class ConfigSetting
    {
        /// <summary>
        /// 設定ファイルが無い／読めない時の初期値をセットする
        /// </summary>
        private void mSetDefault()
        {
            // ウィンドウ配置情報（メイン）
            WindowLocation = new Point(10, 10);
            // Main window spans x 10–650 and y 10–530, leaving a 10-pixel gap before the image and
            // text windows at x 660 and before the jump list at y 540.
            WindowSize = new Size(640, 520);
            WindowState = 0;

            // 一般設定
            LastDatasetName = string.Empty;
            MouseInfo = true;
            DClickMode1 = 1;
            DClickMode2 = 0;
            // Only one slot: LinkInfoForm.mValueCheck reads DataFolders[0] and its last character,
            // so that entry must end up a non-empty string.
            DataFolders = new string[1];
            mSetFolderDefault();
            NoSplash = false;
            NoReOpen = false;
            NoReAct = false;
            AutoSave = false;
            StartUpLimit = 100;
            SearchPanelDisp = true;

            // 表示品質
            Quality = 0;
            ZoomInQuality = 0;
            UI_DoubleClick = 0;

            // 番号順設定（直前動作なし）
            Seq_Direct = 1;
            Seq_Flag = 0;
            Seq_Current = 1;
            Seq_Last = 1;
            Seq_LastAction = -1;

            // 選択条件
            Select_Name = null;
            Select_BeginWith = true;
            Select_Type = 0;
            // Select_Name above starts as null, while these text conditions start as empty
            // strings.
            Select_Seq = string.Empty;
            Select_UtaNo = string.Empty;
            Select_NameFlag = false;
            Select_TypeFlag = false;
            Select_SeqFlag = false;
            Select_Seq_VisibleFlag = false;
            Select_UtaNoFlag = false;
            Select_TgtFlag = 0;
            Select_NoLimitFlag = false;
            Select_LimitCount = 500;

            // 表示色設定
            mSetColorDefault();

            // 画像ウィンドウ
            UI_WindowLocation = new Point(660, 10);
            UI_WindowSize = new Size(480, 520);
            UI_WindowState = 0;
            UI_ZoomMode = 0;
            UI_AltMode = 0;

            // テキストウィンドウ
            UT_WindowLocation = new Point(660, 540);
            UT_WindowSize = new Size(480, 320);
            UT_WindowState = 0;
            UT_CommentHeight = 80;
            UT_EditMode = false;
            UT_LargeFont = false;

            // エクスポート情報
            ExportFolder = string.Empty;
            Export_AllFlag = false;
            Export_TypeFlag = 0;
            // True makes ExportForm_Load check the PNG button. With Export_TypeFlag 0, the combo
            // shows its first item.
            Export_PNGFlag = true;

            // サブセット情報
            Subset_AllFlag = false;
            Subset_ReLoad = true;
            Subset_LinkReCalc = false;

            // ジャンプリスト
            JL_WindowLocation = new Point(10, 540);
            JL_bDispOnStart = false;
            JL_Col1Width = 38;
            JL_Col2Width = 126;
            JL_lastFileName = string.Empty;

            // 検索情報
            SR_Strings = new string[1];
            // SR_Strings holds one empty string rather than being an empty array, so index 0
            // exists after the defaults are set.
            SR_Strings[0] = string.Empty;
            SR_Regexp = false;
            SR_Target = 0;
            SR_Proc = 0;
            SR_Col1Width = 38;
            SR_Col2Width = 149;
        }
    }
}
