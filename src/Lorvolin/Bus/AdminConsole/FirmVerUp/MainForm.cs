/*
 * Runs a firmware update tool for networked devices: the user registers target devices in the list
 * (typed in one at a time or as an IP range, or loaded from a file), then either picks a software
 * folder (batch mode) or individual system, OS and extension files (choice mode). In batch mode a
 * worker thread scans the folder and keeps the newest file for each device kind and model number
 * in three per-kind tables, which the later steps read. The version check thread asks each device
 * for its model and version and checks the list rows whose installed version is older than the
 * candidate. The start action runs another worker thread that pings the targets, drops unreachable
 * ones and calls DeviceCtrl.UpdateFirmware, with per-device callbacks marshalled back to the UI
 * thread through Invoke. The state shared between these paths is m_IPv4ListItemHash (integer IP to
 * list row), the max-version tables, DeviceType and ModelNo from the chosen file, and
 * m_SaveActionLogFlg, which ClosingProgressForm reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.Windows.Forms;

using Lorvolin.Bus.AdminConsole.AcCommon;
using Lorvolin.Bus.AdminConsole.AcDeviceManager;
using Lorvolin.Bus.AdminConsole.AcFileIO;
using Lorvolin.Bus.AdminConsole.AcForms;
using Lorvolin.Bus.AdminConsole.AcRecCamCtrl;

using CommonForm = Lorvolin.Bus.AdminConsole.AcForms.CmnForm;

namespace Lorvolin.Bus.AdminConsole.FirmVerUp

{
    /// <summary>
    /// 端末機器読込 メインフォーム
    /// </summary>
    public partial class MainForm : CmnMainFormWithDeviceList
    {
        /// <summary>
        /// メッセージ差込用２番目タイトルタイトル
        /// </summary>
        private string m_strNumTitle = null;

        /// <summary>
        /// Ping成功機器のIPアドレス別一覧
        /// </summary>
        private Hashtable m_devInfByIPhash;

        /// <summary>
        /// カメラ、録画機、エンコーダーの機種別情報
        /// </summary>
        private ArrayList m_CamTypeModelList;
        /// <summary>
        /// One inner ArrayList per recorder model number (15 slots, built in the constructor); the
        /// clearing loops empty every inner list whenever the max-version tables are reset.
        /// </summary>
        private ArrayList m_RecTypeModelList;
        /// <summary>
        /// Same layout for encoders, with a single slot at index 0.
        /// </summary>
        private ArrayList m_DecTypeModelList;

        /// <summary>
        /// カメラ、録画機、エンコーダーの機種別最新ファーム情報
        /// </summary>
        private ArrayList m_CamTypeMaxVersion;
        /// <summary>
        /// Indexed by recorder model number, each slot holds the FirmVerUpInfo of the newest file
        /// found for that model, or null. ThreadFirmwareFolder fills it, and lstVwDevicesCheckForm,
        /// ThreadVersionChack and the batch update read it; a device's ModelNo is used directly as
        /// the index, so it has to fall within 0..14 here (0..142 for cameras, 0 for encoders).
        /// </summary>
        private ArrayList m_RecTypeMaxVersion;
        /// <summary>
        /// Encoder counterpart with one slot; a device model number other than 0 would be outside
        /// this table.
        /// </summary>
        private ArrayList m_DecTypeMaxVersion;

        /// <summary>
        /// アクションログ保存確認フラグ
        /// </summary>
        private bool m_SaveActionLogFlg;

        /// <summary>
        /// 処理対象機器情報の退避
        /// </summary>
        private TargetDeviceInfo[] m_bakTargetDeviceInfos;

        //-------------------------------------
        // メニューのID
        //-------------------------------------
        /// <summary>
        /// タイトル表示語句ＩＤ。
        /// </summary>
        private enum WordId
        {
            /// <summary>
            /// ダミー
            /// </summary>
            Dummy = 0,

            /// <summary>
            /// タイトル
            /// </summary>
            Title = 10000055,

            /// <summary>
            /// ラベル「説明」
            /// </summary>
            LabelExplain = 118150,

            /// <summary>
            /// ラベル「ファームバージョンアップ対象機器」
            /// </summary>
            LabelDevice = 118153,

            /// <summary>
            /// ラベル「エクステンション」
            /// </summary>
            LabelExpansionUnit = 118154,

            /// <summary>
            /// ラベル「ログファイルの説明」
            /// </summary>
            LabelLogExplain = 118151,

            /// <summary>
            /// ラベル 「型名」。
            /// </summary>
            LabelModel = 30000122,

            /// <summary>
            /// ラベル 「バージョン」。
            /// </summary>
            LabelVersion = 30000125,

            /// <summary>
            /// ラベル 「ファイル名」。
            /// </summary>
            LabelFileName = 10240008,

            /// <summary>
            /// ラベル 「登録端末機器一覧」。
            /// </summary>
            LabelRegistDeviceList = 30000112,

            /// <summary>
            /// 端末リストカラム「No」。
            /// </summary>
            ColDevNo = 30000121,

            /// <summary>
            /// 端末リストカラム「IPv4アドレス」。
            /// </summary>
            ColDevIPAddr = 10230003,

            /// <summary>
            /// 端末リストカラム「HTTPポート」。
            /// </summary>
            ColDevHttpPort = 10230004,

            /// <summary>
            /// 端末リストカラム「ユーザー名」。
            /// </summary>
            ColDevUserName = 10230005,

            /// <summary>
            /// 端末リストカラム「型名」。
            /// </summary>
            ColDevModelName = 30000122,

            /// <summary>
            /// 端末リストカラム「MACアドレス」。
            /// </summary>
            ColDevMacAddr = 30000124,

            /// <summary>
            /// 端末リストカラム「バージョン」。
            /// </summary>
            ColDevVersion = 116000,

            /// <summary>
            /// 端末リストカラム「シリアルNo」。
            /// </summary>
            ColDevSerialNo = 30000116,

            /// <summary>
            /// 端末リストカラム「結果」。
            /// </summary>
            ColDevResult = 30000128,

            /// <summary>
            /// 端末リストカラム「ファイルパス」。
            /// </summary>
            ColDevFilePath = 116001,

            /// <summary>
            /// カウント表示「登録台数」。
            /// </summary>
            RegNumOfDev = 30000120,

            /// <summary>
            /// 参照ボタン
            /// </summary>
            ButtonBrowseFile = 30000113,

            /// <summary>
            /// クリアボタン
            /// </summary>
            ButtonClear = 118152,

            /// <summary>
            /// 削除ポップアップのタイトル表示語句ＩＤ。
            /// </summary>
            PopupTitleConfirmDel = 10211010,

            /// <summary>
            /// 削除ポップアップのメッセージ。
            /// </summary>
            PopupMsgConfirmDel = 40000014,

            /// <summary>
            /// ポップアップのタイトル表示語句ＩＤ。
            /// </summary>
            TitleConfirm = 10211010,

            /// <summary>
            /// ポップアップのメッセージ。{アクションログファイルを保存しますか?}
            /// </summary>
            MsgConfirmSaveActionLog = 40000021,

            /// <summary>
            /// 開く選択のポップアップメッセージ。
            /// </summary>
            PopupMsgConfirmOpenDevFile = 40000015,

            /// <summary>
            /// 保存選択のポップアップメッセージ。
            /// </summary>
            PopupMsgConfirmSaveDevFile = 40000016,

            /// <summary>
            /// プログレスフォームのタイトル表示語句ＩＤ。
            /// </summary>
            PrgrssTitleUpdating = 116015,

            /// <summary>
            /// プログレスフォームのメッセージ。
            /// </summary>
            PrgrssMsgUpdating = 116014,

            /// <summary>
            /// プログレスフォームのタイトル表示語句ＩＤ。
            /// </summary>
            PrgressTitleCheck = 116020,

            /// <summary>
            /// プログレスフォームのメッセージ。
            /// </summary>
            PrgressMsgCheck = 116019,

            /// <summary>
            /// プログレスフォームのタイトル表示語句ＩＤ。
            /// </summary>
            PrgressTitleFileRead = 116024,

            /// <summary>
            /// プログレスフォームのメッセージ。
            /// </summary>
            PrgressMsgFileRead = 116023,

            /// <summary>
            /// メッセージ「通信中」のメッセージ。
            /// </summary>
            PrgrssMsgPing = 40000401,

            /// <summary>
            /// バージョンアップ完了のポップアップメッセージ。
            /// </summary>
            PopupMsgFinish = 30000114,

            /// <summary>
            /// バージョンアップ完了のポップアップタイトル。
            /// </summary>
            PopupTitleFinish = 30000115,

            /// <summary>
            /// 棒棒
            /// </summary>
            BarBar = 10000002,

            /// <summary>
            /// 端末機器情報ファイルフィルター。
            /// </summary>
            FileTypeTxt = 70100301,

            /// <summary>
            /// 録画機ファームファイルフィルター。
            /// </summary>
            FileTypeRec = 70100307,

            /// <summary>
            /// カメラファームファイルフィルター。
            /// </summary>
            FileTypeCam = 70100306,

            /// <summary>
            /// すべてのファイルフィルター。
            /// </summary>
            FileTypeAll = 70100306,

            /// <summary>
            /// 「アクションログファイル保存」の保存先選択のフィルター文言id。
            /// </summary>
            FileFilterSaveActionLog = 70100308,

            /// <summary>
            /// デフォルト拡張子
            /// </summary>
            FileDefaultExt = 70200000,

            /// <summary>
            /// OK
            /// </summary>
            OK = 10200040,

            /// <summary>
            /// NG
            /// </summary>
            NG = 10200047,

            /// <summary>
            /// バージョンアップ開始時刻と終了時刻
            /// </summary>
            DateTimeStart = 30000200,

            /// <summary>
            /// バージョンアップ開始時刻と終了時刻
            /// </summary>
            DateTimeFinish = 30000201,

            /// <summary>
            /// バージョンアップ完了のポップアップタイトル。
            /// </summary>
            CompletedUpdateFirmwareTitle = 116016,

            /// <summary>
            /// バージョンアップ完了のポップアップメッセージ。
            /// </summary>
            CompletedUpdateFirmwareMessage = 116017,

            /// <summary>
            /// バージョンチェック完了のポップアップタイトル。
            /// </summary>
            CompletedCheckFirmwareTitle = 116021,

            /// <summary>
            /// バージョンチェック完了のポップアップメッセージ。
            /// </summary>
            CompletedCheckFirmwareMessage = 116022,

            /// <summary>
            /// ファイル解析結果のList表示。
            /// </summary>
            DeviceListResult = 30000128,

            /// <summary>
            /// ファイル解析結果のList表示。
            /// </summary>
            DeviceListModelName = 30000122,
            /// <summary>
            /// ファイル解析結果のList表示。
            /// </summary>
            DeviceListIPv4Addr = 10230003,
            /// <summary>
            /// ファイル解析結果のList表示。
            /// </summary>
            DeviceListMac4Addr = 30000124,
            /// <summary>
            /// ファイル解析結果のList表示。
            /// </summary>
            DeviceListVersion = 30000139,
            /// <summary>
            /// ファイル解析結果のList表示。
            /// </summary>
            DeviceListSerialNo = 30000116,
            /// <summary>
            /// ファイル解析結果のList表示。
            /// </summary>
            DeviceListErrDetail = 10215002,

            /// <summary>
            /// アクションログファイルの名称に用いるキーワード。
            /// </summary>
            AppLogFileNameKeyword = 116013,

            /// <summary>
            /// ラベル「一括」。
            /// </summary>
            LabelBatch = 118155,

            /// <summary>
            /// ラベル「指定」。
            /// </summary>
            LabelChoice = 118156,

            /// <summary>
            ///ラベル「SWフォルダ」。
            /// </summary>
            LabelSWFolder = 118157,

            /// <summary>
            ///ボタン「ﾊﾞｰｼﾞｮﾝﾁｪｯｸ」。
            /// </summary>
            ButtonVersionCheck = 118158,

            /// <summary>
            ///TipHelp「追加」。
            /// </summary>
            TipHelpBtnAdd = 305200,
            /// <summary>
            ///TipHelp「編集」。
            /// </summary>
            TipHelpBtnEdt = 305201,
            /// <summary>
            ///TipHelp「削除」。
            /// </summary>
            TipHelpBtnDel = 305202,
            /// <summary>
            ///TipHelp「端末機器の登録情報 読み込み」。
            /// </summary>
            TipHelpBtnOpenDeviceInfoFile = 305203,
            /// <summary>
            ///TipHelp「端末機器の登録情報 保存」。
            /// </summary>
            TipHelpBtnSaveDeviceInfoFile = 305204,
            /// <summary>
            ///TipHelp「参照」。
            /// </summary>
            TipHelpBtnBrowse = 305205,
            /// <summary>
            ///TipHelp「開始」。
            /// </summary>
            TipHelpBtnStart = 305206,
            /// <summary>
            ///TipHelp「閉じる」。
            /// </summary>
            TipHelpBtnClose = 305207,

            /// <summary>
            ///TipHelpBtnBrowseSWFolder
            /// </summary>
            TipHelpBtnBrowseSWFolder = 305211,

            /// <summary>
            ///TipHelpBtnVersionCheck
            /// </summary>
            TipHelpBtnVersionCheck = 305212,

            /// <summary>
            ///confirm
            /// </summary>
            TextConfirm = 118159,


        }

        /// <summary>
        /// フォーム上で表示するエラーを表す語句ＩＤ。
        /// </summary>
        private enum eErrMsg
        {
            /// <summary>
            /// ダミー
            /// </summary>
            Dummy = 0,

            /// <summary>
            /// エラーのタイトル表示「重複」。
            /// </summary>
            ErrRepeatTitle = 40000000,

            /// <summary>
            /// エラーのメッセージ「重複」。
            /// </summary>
            ErrRepeatText = 40000001,

            /// <summary>
            /// 正しくないファイルを選択された場合のメッセージ。
            /// </summary>
            ErrPopupMsgInvalidFileExt = 40000005,

            /// <summary>
            /// 正しくないファイルを選択された場合のメッセージ。
            /// </summary>
            ErrPopupMsgInvalidFileFormat = 40000006,

            /// <summary>
            /// サポートしないファイルを選択された場合のメッセージ。
            /// </summary>
            ErrNotSupportModel = 40000008,

            /// <summary>
            /// 漢字入りファイル
            /// </summary>
            ErrFirmFileContainKanji = 40000305,

            /// <summary>
            /// アクションログファイルの保存に失敗。
            /// </summary>
            ErrSaveActionLogFile = 40000020,

            /// <summary>
            /// ファイルオープンに失敗時。
            /// </summary>
            ErrFileCouldNotOpen = 40000201,

            /// <summary>
            /// 読み込みの失敗時。
            /// </summary>
            ErrMsgLoadDevInfoFile = 40000009,

            /// <summary>
            /// 書き込みの失敗時。
            /// </summary>
            ErrMsgSaveDevInfoFile = 40000010,

            /// <summary>
            /// システムダウンロード後も端末機器のバージョンが更新されなかった場合のエラー
            /// </summary>
            ErrSameVerAfterUpdateFirm = 40000108,

            /// <summary>
            /// パスワード認証エラー。
            /// </summary>
            ErrUnauthorized = 40000109,

            /// <summary>
            /// バージョンアップ失敗。
            /// </summary>
            ErrUpdateFirm = 40000106,

            /// <summary>
            /// エラーのタイトル表示。
            /// </summary>
            ErrPopupTitle = 10223041,

            /// <summary>
            /// バージョンアップ失敗
            /// </summary>
            ErrPopupMsgUpdateFirmware = 305208,

            /// <summary>
            /// ＩＰアドレスが設定されていません
            /// </summary>
            ErrMsgAddIpNothing = 40000400,

            /// <summary>
            /// クリアポップアップ
            /// </summary>
            ErrConfirmClearAll = 305209,

            /// <summary>
            /// SWがエクステンションのバージョンを持たない場合のエラー
            /// </summary>
            ErrNotSupportVersionUpExtendUnitNotEnoughSystemVersion = 305210,

            /// <summary>
            /// バージョンフォルダの確認失敗
            /// </summary>
            ErrFolderFirmFileNon = 305213,

            /// <summary>
            /// 機器情報の取得失敗
            /// </summary>
            ErrGetInfoNG = 305214,

            /// <summary>
            /// 本ハードでは使用できないSW
            /// </summary>
            UnsupportHardware = 305215,


        }

        /// <summary>
        /// 処理結果
        /// </summary>
        private enum eRets
        {
            /// <summary>
            /// Returned by SaveDeviceList only after the CSV was written and SettingModifyFlag was
            /// cleared; MainForm_FormClosing lets the form close after a Yes answer only when this
            /// value comes back.
            /// </summary>
            OK = 0,
            /// <summary>
            /// The user dismissed the save dialog; the close request is then cancelled too, so the
            /// list stays on screen.
            /// </summary>
            Canceled = 1,
            /// <summary>
            /// The CSV writer reported failure and the error popup has already been shown; the
            /// caller only needs to stop.
            /// </summary>
            ErrSaveFile = 2,
        }

        /// <summary>
        /// デバイスの種類
        /// </summary>
        private enum eCategory
        {
            Recorder,
            Camera,
            Encorder
        };

        /// <summary>
        /// Device kind of the firmware file last chosen, -1 until a file is picked. The system-file
        /// browse handler sets it from the parsed file; the OS and extension handlers force it to
        /// 0, the value the folder scan treats as recorder. Every device added through the Add
        /// dialog copies it, and the choice-mode update passes it to DeviceCtrl.UpdateFirmware.
        /// </summary>
        private int m_nDeviceType = -1;
        /// <summary>
        /// Model number of the chosen file, -1 until one is picked. The OS handler forces 4 and the
        /// extension handler may force EX104. Devices added by hand carry this value; a -1/-1 pair
        /// is the signal for the batch update to fetch the device's own info first.
        /// </summary>
        private int m_nModelNo = -1;

        /// <summary>
        /// 選択ファイルのデバイスタイプ
        /// </summary>
        public int DeviceType
        {
            get { return m_nDeviceType; }
            // Outside code can override the kind through this setter; the browse handlers write
            // the backing field directly.
            set { m_nDeviceType = value; }
        }

        /// <summary>
        /// 選択ファイルの機種番号
        /// </summary>
        public int ModelNo
        {
            // Read-only from outside; only the browse handlers change it, through m_nModelNo.
            get { return m_nModelNo; }
        }

        //-------------------------------------
        // 画面の文言
        //-------------------------------------
        private string m_barbar = string.Empty;

        /// <summary>
        /// 対象外機器の背景色
        /// </summary>
        private Color m_TargetDeviceColor = Color.LightSteelBlue;

        /// <summary>
        /// 端末リストのカラム。
        /// </summary>
        private enum ColumnWidth
        {
            Version = 150,
        }
        #region __エラー情報構造定義__
        #endregion

        #region __汎用メソッド__

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public MainForm()
        {
           
            // Starts true so the first close of the progress form after an update asks whether to
            // save the action log; the version check and folder scan threads clear it to skip that
            // prompt once.
            m_SaveActionLogFlg = true;

            //---------------------------------------------------------------------------
            // フォーム作成
            // タイトルフォント　　： MSPゴシック10px Bold
            // ラベルフォント　　　： MSPゴシック 8px Regular,Arial 11px Regular
            // ボタンフォント　　　： MSPゴシック 8px Regular,Arial 11px Regular
            // テキストフォント　　： MSP明朝　　 8px Regular,Arial 11px Regular
            //---------------------------------------------------------------------------
            InitializeComponent();

            //-------------
            // MainForm
            //-------------
            // アイコン
            this.Icon = global::FirmVerUp.Properties.Resources.Main;

            // タイトル
            Text = CommonForm.GetWord((int)WordId.Title);
            // 説明用
            lblExplain.Text = CommonForm.GetWord((int)WordId.LabelExplain);
            // デバイス用
            lblDevice.Text = CommonForm.GetWord((int)WordId.LabelDevice);
            // 説明用
            lblExpansionUnit.Text = CommonForm.GetWord((int)WordId.LabelExpansionUnit);

            // The caption on the left of the model row; lblModel beside it shows the model of the
            // chosen file or the placeholder.
            slblModel.Text = CommonForm.GetWord((int)WordId.LabelModel);

            // デバイスリストのテキスト
            slblDeviceList.Text = CommonForm.GetWord((int)WordId.LabelRegistDeviceList);

            // Captions for the two mode radios come from the word table, replacing the designer
            // placeholders.
            rbBatch.Text = CommonForm.GetWord((int)WordId.LabelBatch);
            rbChoice.Text = CommonForm.GetWord((int)WordId.LabelChoice);

            // Caption of the folder row used in batch mode.
            slblSWFolder.Text = CommonForm.GetWord((int)WordId.LabelSWFolder);

            // The radios are placed with coordinates relative to panelUpdateChoice, into which
            // they move next.
            rbBatch.Location = new Point(10, 4);
            rbChoice.Location = new Point(10, 80);
            // Adding a control to the panel takes it off the form, since a control has one parent;
            // with both radios in the same container WinForms treats them as one group, so
            // checking one unchecks the other.
            panelUpdateChoice.Controls.Add(rbBatch);
            panelUpdateChoice.Controls.Add(rbChoice);
            // Setting Checked raises rbBatch_CheckedChanged, so the form starts in batch mode with
            // the folder browse button enabled and the three file browse buttons disabled.
            // m_barbar is still empty at this point, which is why the labels are set again to the
            // placeholder below.
            rbBatch.Checked = true;

            //-------------
            // 端末　リスト
            //-------------

            lstVwDevices.Columns.Add(CommonForm.GetWord((int)WordId.ColDevNo), 90);
            // The order of these Add calls fixes the SubItems indexes used all over the class: 0
            // No, 1 IP address, 2 model name, 3 MAC, 4 version, 5 serial number, 6 user name, 7
            // HTTP port, 8 hidden, 9 file path, 10 result. CreateListViewByDevInfo must add its
            // sub-items in this same order.
            lstVwDevices.Columns.Add(CommonForm.GetWord((int)WordId.ColDevIPAddr), 130);
            lstVwDevices.Columns.Add(CommonForm.GetWord((int)WordId.ColDevModelName), 100);
            lstVwDevices.Columns.Add(CommonForm.GetWord((int)WordId.ColDevMacAddr), 120);
            lstVwDevices.Columns.Add(CommonForm.GetWord((int)WordId.ColDevVersion), 150);
            lstVwDevices.Columns.Add(CommonForm.GetWord((int)WordId.ColDevSerialNo), 120);
            lstVwDevices.Columns.Add(CommonForm.GetWord((int)WordId.ColDevUserName), 100);
            lstVwDevices.Columns.Add(CommonForm.GetWord((int)WordId.ColDevHttpPort), 80);
            // Zero width hides this column; CreateListViewByDevInfo stores the FTP port in it
            // (index 8), so it has to stay in place for the file path and result columns to keep
            // indexes 9 and 10.
            lstVwDevices.Columns.Add(CommonForm.GetWord((int)WordId.ColDevHttpPort), 0);

            // Index 9, filled by lstVwDevicesCheckForm with the path of the candidate file, or
            // "-".
            lstVwDevices.Columns.Add(CommonForm.GetWord((int)WordId.ColDevFilePath),300);

            // Index 10 holds the per-device result or error text, written by
            // ApplyResultToDeviceList and lstVwFileErrForm.
            lstVwDevices.Columns.Add(CommonForm.GetWord((int)WordId.ColDevResult), 560);

            // 登録カウント件数
            m_strNumTitle = CommonForm.GetWord((int)WordId.RegNumOfDev);
            // m_strNumTitle has to be set before this call because it heads the count label. With
            // an empty list the call turns off the start, save and version check buttons along
            // with Edit and Delete, and shows the count as 0 of 256.
            ChangedDeviceInfoCount(lstVwDevices.Items.Count);

            // 参照ボタン
            btnBrowseFileNameSystem.Text = CommonForm.GetWord((int)WordId.ButtonBrowseFile);
            // The other browse buttons reuse the same localised caption, so one word lookup covers
            // them all.
            btnBrowseFileNameOS.Text = btnBrowseFileNameExtend.Text = btnBrowseFileNameSystem.Text;

            // クリアボタン
            btnClear.Text = CommonForm.GetWord((int)WordId.ButtonClear);

            // The folder browse button reuses the same caption as the file browse buttons.
            btnBrowseSWFolder.Text = btnBrowseFileNameSystem.Text;

            // Caption for the version check button, which stays disabled until the list has rows.
            btnVersionCheck.Text = CommonForm.GetWord((int)WordId.ButtonVersionCheck);

            // Explanatory text under the controls about the log file.
            lblLogExplain.Text = CommonForm.GetWord((int)WordId.LabelLogExplain);

            // m_barbar is the "nothing chosen" marker: the folder and file labels hold it while
            // empty, and every later test of those labels compares their text against it, so it
            // must be read before any label is set to it.
            m_barbar = CommonForm.GetWord((int)WordId.BarBar);
            // All three file labels and the model label start as the placeholder, so
            // ChangedDeviceInfoCount sees no file chosen and keeps Start disabled.
            lblFileNameSystem.Text = lblFileNameOS.Text = lblFileNameExtend.Text = lblModel.Text = m_barbar;
            // The folder label also starts as the placeholder, which keeps batch-mode Start
            // disabled until a folder is chosen.
            lblSWFolder.Text = m_barbar;

            // ツールチップ
            base.SetToolTip(btnBrowseFileNameSystem, CommonForm.GetWord((int)WordId.TipHelpBtnBrowse));
            // The three file browse buttons share one tooltip text; the list and bottom-row
            // buttons below each get their own.
            base.SetToolTip(btnBrowseFileNameOS, CommonForm.GetWord((int)WordId.TipHelpBtnBrowse));
            base.SetToolTip(btnBrowseFileNameExtend, CommonForm.GetWord((int)WordId.TipHelpBtnBrowse));

            base.SetToolTip(btnAdd, CommonForm.GetWord((int)WordId.TipHelpBtnAdd));
            base.SetToolTip(btnEdt, CommonForm.GetWord((int)WordId.TipHelpBtnEdt));
            base.SetToolTip(btnDel, CommonForm.GetWord((int)WordId.TipHelpBtnDel));
            base.SetToolTip(btnOpenDeviceInfoFile, CommonForm.GetWord((int)WordId.TipHelpBtnOpenDeviceInfoFile));
            base.SetToolTip(btnSaveDeviceInfoFile, CommonForm.GetWord((int)WordId.TipHelpBtnSaveDeviceInfoFile));

            base.SetToolTip(btnStart, CommonForm.GetWord((int)WordId.TipHelpBtnStart));
            base.SetToolTip(btnClose, CommonForm.GetWord((int)WordId.TipHelpBtnClose));

            base.SetToolTip(btnBrowseSWFolder, CommonForm.GetWord((int)WordId.TipHelpBtnBrowseSWFolder));
            // The remaining tooltips cover the folder browse and version check buttons that only
            // this form adds.
            base.SetToolTip(btnVersionCheck, CommonForm.GetWord((int)WordId.TipHelpBtnVersionCheck));

            // ヘルプの表示
            TipHelp.Active = true;

            //---------------
            // ファイル読 込
            //---------------
            lblFileVerSystem.Text = m_barbar;
            // The version labels show the placeholder until a file is parsed.
            lblFileVerOS.Text = m_barbar;
            lblFileVerExtend.Text = m_barbar;

            // Edit and Delete stay off until lstVwDevices_SelectedIndexChanged sees a selection;
            // Save is turned on by ChangedDeviceInfoCount once rows exist.
            btnEdt.Enabled = false;
            btnDel.Enabled = false;
            btnSaveDeviceInfoFile.Enabled = false;

            // Start stays off until rows exist and a folder or file is chosen, as
            // ChangedDeviceInfoCount decides.
            btnStart.Enabled = false;

            // Version check stays off until at least one row exists.
            btnVersionCheck.Enabled = false;


            // 共通イメージリストの取得
            lstVwDevices.SmallImageList = CreateCommonImageList();
            // The default text colour is kept so EditDeviceInfo can reset a row's colour after its
            // settings change.
            m_OkTextColor = lstVwDevices.ForeColor;
            // Maps the integer form of each row's IPv4 address to its ListViewItem, one entry per
            // row. Add, Edit, Delete, Clear and file loading keep it in step with the list, and it
            // is used both to refuse duplicate addresses and to find a row from a device result.
            m_IPv4ListItemHash = new Dictionary<int, ListViewItem>();
            // The base class's popup menu start action calls OnStartUpdateFirmwareVersion through
            // this delegate.
            callBackPopupMenuOnStartDeviceApproach = new CallbackPopupMenuOnStart( OnStartUpdateFirmwareVersion );

            // エラーのメッセージのIDの設定
            m_errorWordIdTable = new Dictionary<eErrDetails, eErrMsg>();
            // Only these detail codes have their own message; ShowFileErrorMessage falls back to
            // the generic invalid-format message for any other code.
            m_errorWordIdTable.Add(eErrDetails.ErrFirmFileContainKanji, eErrMsg.ErrFirmFileContainKanji);
            m_errorWordIdTable.Add(eErrDetails.ErrPopupMsgInvalidFileExt, eErrMsg.ErrPopupMsgInvalidFileExt);
            m_errorWordIdTable.Add(eErrDetails.ErrFileCouldNotOpen, eErrMsg.ErrFileCouldNotOpen);
            m_errorWordIdTable.Add(eErrDetails.ErrNotSupportModel, eErrMsg.ErrNotSupportModel);
            m_errorWordIdTable.Add(eErrDetails.ErrNotSupportVersionUpExtendUnitNotEnoughSystemVersion, eErrMsg.ErrNotSupportVersionUpExtendUnitNotEnoughSystemVersion);

            ////カメラ情報の初期化
            m_CamTypeModelList = new ArrayList();
            m_CamTypeMaxVersion = new ArrayList();
            // 143 camera slots, each with an empty model bucket and a null newest-file entry;
            // ClearAll, rbBatch_CheckedChanged and btnBrowseSWFolder_Click loop over the same
            // count, so the sizes must match.
            for (int i = 0; i < 143; i++)
            {
                ArrayList camtype = new ArrayList();
                m_CamTypeModelList.Add(camtype);
                m_CamTypeMaxVersion.Add(null);
            }


            ////エンコーダー情報の初期化
            m_DecTypeModelList = new ArrayList();
            m_DecTypeMaxVersion = new ArrayList();
            // One encoder slot, matching the single-iteration clearing loops and the encoder
            // search in ThreadFirmwareFolder.
            for (int i = 0; i < 1; i++)
            {
                ArrayList dectype = new ArrayList();
                m_DecTypeModelList.Add(dectype);
                m_DecTypeMaxVersion.Add(null);
            }

            ////録画機情報の初期化
            m_RecTypeModelList = new ArrayList();
            m_RecTypeMaxVersion = new ArrayList();
            // 15 recorder slots, matching the recorder search loop in ThreadFirmwareFolder and the
            // clearing loops.
            for (int i = 0; i < 15; i++)
            {
                ArrayList rectype = new ArrayList();
                m_RecTypeModelList.Add(rectype);
                m_RecTypeMaxVersion.Add(null);
            }

            //8がデフォルト、バージョンチェックは負荷がかかるので調整
            DeviceCtrl.ExecutiveParallelCount = ProcessNum2;

        }

        /// <summary>
        /// フォームのロード処理。
        /// </summary>
        /// <param name="sender">イベント発生源。</param>
        /// <param name="e">イベント。</param>
        protected override void Form_Load(object sender, EventArgs e)
        {
            // 基底クラスの処理を呼び出す
            base.Form_Load(sender, e);

            // Start and version check are enabled only when the list already holds rows after the
            // base class has loaded.
            bool b = true;

            if (0 >= lstVwDevices.Items.Count)
            {
                b = false;
            }

            btnStart.Enabled = b;

            btnVersionCheck.Enabled = b;

            ////FWアップデートの対象判定
            m_isSucceededDeviceResult = DeviceCtrl.IsSuccess;

            // Brings the form to the front once loading is done.
            Activate();


        }

        /// <summary>
        /// [追加]ボタン押下時のイベント。
        /// </summary>
        /// <param name="sender">イベント発生源。</param>
        /// <param name="e">イベント。</param>
        protected override void btnAdd_Click(object sender, EventArgs e)
        {
            // i is declared outside the loop because its final value is read afterwards to tell
            // whether a gap was found.
            int i;
            // Row numbers are looked for in the first gap. The loop assumes the rows are sorted by
            // number: for rows "1", "2", "4" the third row (i = 2) holds 4 instead of 3, so nNo
            // becomes 3. Convert.ToInt32 accepts the space-padded text written by "{0,3:D}".
            int nNo = 1;
            int nBefCount = lstVwDevices.Items.Count;

            for (i = 0; i < nBefCount; i++)
            {
                if ((i + 1) != Convert.ToInt32(lstVwDevices.Items[i].Text))
                {
                    nNo = i + 1;    // 同じでない連番を抽出
                    break;
                }
            }

            // No gap found: i equals the old count, so the next number is count + 1; with rows
            // 1..5 that gives 6.
            if (i >= nBefCount) nNo = i + 1;    // 同じでない連番なし

            // The dialog is created once and shown again on each retry, so the values the user
            // entered stay in it; it is disposed on both exits.
            DeviceInfoForm devForm = new DeviceInfoForm(CmnDeviceInfoForm.DeviceTypes.SYSTEM_ADMIN, CmnDeviceInfoForm.ShowStyle.Add);

            // Repeats until the user cancels or at least one row has actually been added.
            while (true)
            {
                // ダイアログの表示
                if (DialogResult.Cancel == devForm.ShowDialog())
                {
                    devForm.Dispose();
                    return;
                }
                
                // IPアドレスの取得
                int from = System.Net.IPAddress.HostToNetworkOrder(devForm.IPv4AddrFrom);
                int to = System.Net.IPAddress.HostToNetworkOrder(devForm.IPv4AddrTo);

                // A single address already in the list is refused with a message and the dialog is
                // shown again; inside a range, addresses already present are skipped without a
                // message instead.
                if (to == 0 && m_IPv4ListItemHash.ContainsKey(devForm.IPv4AddrFrom))
                {
                    ShowErrMsg((int)eErrMsg.ErrRepeatText, (int)eErrMsg.ErrRepeatTitle);
                    devForm.FocusCtrl = 2;
                    continue;
                }

                // IPアドレスを範囲ではなくIPただ一つの場合
                if (to == 0) to = from;

                // IPアドレスのレンジ数取得
                int rangeOfIP = to - from;

                // すでにリストに端末が登録されている場合の回避対策と登録台数を確認するために現在の台数を記憶しておく
                int nCount = lstVwDevices.Items.Count;

                //ListViewItemの一時格納用リスト
                List<ListViewItem> tempList = new List<ListViewItem>();

                // Each new device record is created inside the loop; this variable only holds the
                // latest one.
                DeviceInfoBasic devInf = null;

                // Inclusive loop from the start of the range to its end. Example: .10 to .12 gives
                // rangeOfIP = 2 and three passes. If the end lies before the start, rangeOfIP is
                // negative, nothing is added, and the "no IP address" error follows.
                for (i = 0; i <= rangeOfIP; i++)
                {
                    // 追加するIPアドレス
                    int addrToAdd = System.Net.IPAddress.HostToNetworkOrder(from + i);

                    // 2台以上の端末が登録できないようにチェック。
                    if (m_IPv4ListItemHash.ContainsKey(addrToAdd))
                    {
                        // Skips an address already registered, so a range that overlaps existing
                        // rows adds only the new addresses.
                        continue;   // 念のためあるか再チェック。
                    }

                    //不正チェック
                    if( CheckParam.IpValid( addrToAdd, 0, 0, 1 ) != 0 )
                    {
                        // Addresses for which CheckParam.IpValid returns nonzero are dropped from
                        // the range without a message.
                        continue; //不正はスキップ
                    }

                    // The kind and model number come from the firmware file chosen at the moment,
                    // -1/-1 if none; the batch update later fetches info for such entries.
                    // CreateListViewByDevInfo puts a new TargetDeviceInfo built from this record
                    // into the row's Tag.
                    devInf = new TargetDeviceInfoVersionUp();
                    devInf.DevType = DeviceType;
                    devInf.ModelNo = ModelNo;
                    devInf.IpAddress = new IPAddress(ConvertIp.ToByteArray(addrToAdd));
                    devInf.HttpPort = devForm.HttpPortNo;
                    devInf.FtpPort = devForm.FtpPortNo;
                    devInf.UserName = devForm.UserName;
                    devInf.Password = devForm.Password;

                    //リストビューアイテムの作成
                    ListViewItem lvItem = CreateListViewByDevInfo(nNo++, devInf);

                    //リストビューアイテムをリストに格納
                    tempList.Add(lvItem);

                    // The key is registered at once, so later passes of this loop and later Add
                    // dialogs see the address as taken even before the rows reach the list.
                    m_IPv4ListItemHash.Add(addrToAdd, lvItem);
                        
                    // リストが256台以上ならスキップ。
                    if (256 <= (nCount + tempList.Count))
                    {
                        // Caps the list at 256 rows: with 250 existing rows and a 10-address range
                        // the loop stops after 6 additions, since 250 + 6 reaches 256.
                        break;
                    }
                }

                //リストビューアイテムの一時格納用リストの件数によって処理判定
                if (0 < tempList.Count)
                {
                    // リストに一時格納したデータを追加
                    lstVwDevices.ItemChecked -= eventListViewItemChecked;
                    // ItemChecked is detached around the bulk add because the new rows are created
                    // checked, which would otherwise run the checked-item handler once per row.
                    lstVwDevices.Items.AddRange(tempList.ToArray());
                    lstVwDevices.ItemChecked += eventListViewItemChecked;
                }

                // Leaves the retry loop only when the row count grew; otherwise the error is shown
                // and the dialog comes back.
                if (nCount != lstVwDevices.Items.Count)
                {
                    break;
                }
                //while 開始時にコントロールの数が変わらなかったのでダメーだったので再度処理。
                ShowErrMsg((int)eErrMsg.ErrMsgAddIpNothing, (int)eErrMsg.ErrPopupTitle);
                devForm.FocusCtrl = 2;
            }

            //リストビューのソート
            lstVwDevices.Sorting = SortOrder.Ascending;
            // Sorting by the first column's text matches numeric order because numbers are padded
            // to width 3: "  9" sorts before " 10" since a space sorts before a digit.
            lstVwDevices.Sort();

            //カーソル移動
            for (int j = 0; j < lstVwDevices.Items.Count; j++)
            {
                lstVwDevices.Items[j].Selected = false;
            }
            // Selects and focuses the row at the old item count; when the new numbers follow the
            // existing ones this is the first row just added.
            lstVwDevices.Items[nBefCount].Selected = true;
            lstVwDevices.Items[nBefCount].Focused = true;

            ChangedDeviceInfoCount(lstVwDevices.Items.Count);
            devForm.Dispose();

            // The base handler runs after the list has been updated.
            base.btnAdd_Click(sender, e);


        }

        /// <summary>
        /// [編集]ボタン押下時のイベント。
        /// </summary>
        /// <param name="sender">イベント発生源。</param>
        /// <param name="e">イベント。</param>
        protected override void btnEdt_Click(object sender, EventArgs e)
        {
            // 編集画面の作成と表示
            EditDeviceInfo();
            // The base handler runs after the edit dialog has closed, whether it was confirmed or
            // cancelled.
            base.btnEdt_Click(sender, e);

        }

        /// <summary>
        /// [削除]ボタン押下時のイベント。
        /// </summary>
        /// <param name="sender">イベント発生源。</param>
        /// <param name="e">イベント。</param>
        protected override void btnDel_Click(object sender, EventArgs e)
        {
            // 選択アイテムが無い場合
            if (0 >= lstVwDevices.SelectedItems.Count)
            {
                // Nothing selected: no prompt is shown.
                return;
            }

            // 選択端末削除問合せ
            if (DialogResult.No == ShowConfirmMsg((int)WordId.PopupMsgConfirmDel,
                                                  (int)WordId.PopupTitleConfirmDel,
                                                MessageBoxButtons.YesNo,
                                                MessageBoxDefaultButton.Button1))
            {
                // A No answer leaves the list unchanged; Yes is the default button.
                return;
            }

            int nCount = lstVwDevices.SelectedItems.Count;

            DeviceInfoBasic devInf = null;

            // Walks the selection from the end so that removing a row does not shift the entries
            // of SelectedItems still to be read.
            for (int i = nCount; i > 0; i--)
            {
                ListViewItem item = lstVwDevices.SelectedItems[i - 1];
                devInf = (DeviceInfoBasic)item.Tag;

                // The hash key is rebuilt from the address stored in the row's Tag, so the Tag's
                // address and the key must stay in step; EditDeviceInfo keeps them together.
                if (m_IPv4ListItemHash.ContainsKey(ConvertIp.ToInt(devInf.IpAddress.GetAddressBytes())))
                {
                    m_IPv4ListItemHash.Remove(ConvertIp.ToInt(devInf.IpAddress.GetAddressBytes()));
                }
                lstVwDevices.Items.Remove(item);
            }

            // 端末の削除によりズレを修正
            for (int i = 0; i < lstVwDevices.Items.Count; i++)
            {
                ListViewItem item = lstVwDevices.Items[i];
                // Renumbers every row from 1 after deletion, so no gaps remain: deleting row 2 of
                // rows 1, 2, 3 leaves 1, 2.
                item.Text = String.Format("{0,3:D}", i + 1);
            }

            // A deletion leaves the list below 256 rows, so Add is allowed again.
            btnAdd.Enabled = true;

            btnEdt.Enabled = false;
            btnDel.Enabled = false;

            // Refreshes the count label and button states; with an empty list this also clears the
            // modified flag.
            ChangedDeviceInfoCount(lstVwDevices.Items.Count);

            base.btnDel_Click(sender, e);
        }

        /// <summary>
        /// リストビューで項目が選択されたときのイベント。
        /// </summary>
        /// <param name="sender">イベント発生源。</param>
        /// <param name="e">イベント。</param>
        protected override void lstVwDevices_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only a sender whose exact type is ListView is handled; any other sender is ignored.
            if (typeof(ListView) != sender.GetType())
            {
                return;
            }

            bool enable = true;
            bool disable = false;

            // フォームの表示更新
            if (0 >= ((ListView)sender).SelectedItems.Count)
            {
                // No selection: neither Edit nor Delete makes sense.
                btnEdt.Enabled = disable;
                btnDel.Enabled = disable;
                return;
            }

            if (1 == ((ListView)sender).SelectedItems.Count)
            {
                // Exactly one row selected: both Edit and Delete are allowed.
                btnEdt.Enabled = enable;
                btnDel.Enabled = enable;
                return;
            }

            // Several rows selected: Delete still works on all of them, but Edit needs exactly one
            // row.
            btnEdt.Enabled = disable;
            btnDel.Enabled = enable;

        }

        /// <summary>
        /// Entered from the base class's popup menu start action; typ tells
        /// GetTargetDeviceInfoCollection which rows to collect.
        /// </summary>
        private void OnStartUpdateFirmwareVersion( TargetDevice typ )
        {
            //8がデフォルト やりすぎると負荷かかるので調整
            DeviceCtrl.ExecutiveParallelCount = ProcessNum2;


            // The collected array is stored in the base property TargetDeviceInfos and then handed
            // to the worker thread.
            TargetDeviceInfos = GetTargetDeviceInfoCollection( typ );

            // Nothing to update, so no thread is started.
            if( 1 > TargetDeviceInfos.Length )
            {
                return;
            }

            btnStart.Enabled = false;
            btnVersionCheck.Enabled = false;

            // The update runs on its own thread so the form keeps repainting; every UI change it
            // makes goes through the Invoke-based methods of this class or of MainApp.MainForm.
            Thread thread = new Thread(new ParameterizedThreadStart(ThreadUpdateFirmware));
            thread.Start(TargetDeviceInfos);

            btnStart.Enabled = true;
            btnVersionCheck.Enabled = true;

        }

        /// <summary>
        /// ファーム更新処理。
        /// </summary>
        /// <param name="threadParameter">スレッドのパラメータ。</param>
        protected void ThreadUpdateFirmware(object threadParameter)
        {
            int nRet = 0;

            // The thread parameter must be a TargetDeviceInfo array; any other type throws
            // InvalidCastException here.
            TargetDeviceInfo[] targetArray = (TargetDeviceInfo[])threadParameter;

            if (null == targetArray)
            {
                return;
            }

            int nSelectedCount = targetArray.Length;

            if (1 > nSelectedCount)
            {
                return;
            }

            // ステータスをクリア
            MainApp.ErrorInfo.Clear();

            // プログレスフォーム用（終了ボタンが使えないので終了は制御する）
            MainApp.MainForm.DisposeProgressForm();
            // Any earlier progress form is disposed before a new one is shown with a device grid;
            // grid columns 0 to 5 are titled below.
            MainApp.MainForm.ShowProgressForm(CmnDefine.ProgressFormStyle.SeparateActionNum, (int)WordId.PrgrssTitleUpdating, (int)WordId.PrgrssMsgUpdating);
            // The bar runs from 0 to 10000; each finished device adds the step computed below and
            // the bar is set to 10000 at the end.
            MainApp.MainForm.SetProgressBarRange(0, 10000);
            MainApp.MainForm.SetProgressControlText(CmnDefine.eControls.Grid, 0, CommonForm.GetWord((int)WordId.ColDevIPAddr));
            MainApp.MainForm.SetProgressControlText(CmnDefine.eControls.Grid, 1, CommonForm.GetWord((int)WordId.ColDevModelName));
            MainApp.MainForm.SetProgressControlText(CmnDefine.eControls.Grid, 2, CommonForm.GetWord((int)WordId.ColDevMacAddr));
            // The version column of the progress grid gets width 150, the same width as the list's
            // version column.
            MainApp.MainForm.SetProgressControlText(CmnDefine.eControls.Grid, 3, CommonForm.GetWord((int)WordId.DeviceListVersion),150);
            MainApp.MainForm.SetProgressControlText(CmnDefine.eControls.Grid, 4, CommonForm.GetWord((int)WordId.ColDevSerialNo));
            MainApp.MainForm.SetProgressControlText(CmnDefine.eControls.Grid, 5, CommonForm.GetWord((int)WordId.DeviceListErrDetail));

            // プログレスフォームに端末機器を追加
            foreach (TargetDeviceInfo t in targetArray)
            {
                // Each device is registered on the progress form by kind, model and integer IP;
                // later state changes must use the same three values to find its row.
                AddDeviceOnProgressForm((SystemAdmin.eSaDeviceKinds)t.DevType, t.ModelNo, ConvertIp.ToInt(t.IpAddress));
            }

            // The progress form is told how many devices to expect before any result arrives.
            MainApp.MainForm.SetProgressMaxDeviceCount(nSelectedCount);

            //========================================
            // 開始要求のシリアルコールバック
            //========================================

            m_dtTranStart = DateTime.Now;

            // バージョンアップ日時
            string newMsg = string.Format(CmnForm.GetWord((int)WordId.DateTimeStart), m_dtTranStart.ToString());
            // The start time shown here is also used later in the action log file name.
            MainApp.MainForm.SetProgressControlText(CmnDefine.eControls.Message,
                                                    newMsg);

            // 終了日時の初期表示
            newMsg = string.Format(CmnForm.GetWord((int)WordId.DateTimeFinish), CmnForm.GetWord((int)WordId.BarBar));
            // The finish line shows the placeholder until the run ends.
            MainApp.MainForm.SetProgressControlText(CmnDefine.eControls.Log,
                                                    newMsg);

            // ProgressBarMSGの初期化
            MainApp.MainForm.SetProgressBarRange(0, 10000);
            // While the ping runs, the message line shows the communicating text.
            MainApp.MainForm.SetProgressMsgText(CmnApp.WordCtrl.GetWord((int)WordId.PrgrssMsgPing));

            // The device control object is created on first use.
            if (null == MainApp.DevCtrl)
            {
                MainApp.DevCtrl = new DeviceControl();
            }
            // Keeps the array as it was before the ping filter; the filtered array built below
            // shares the same entry objects, so a change made through one is seen through the
            // other.
            TargetDeviceInfo[] snapshotArray = targetArray;

            // 機器にPingを行い、通信できないと判断した機器を対象から除外する。               
            SharedInstance.AppLog.Write("before PING.");
            // The ping stores a result in each entry's Result, which the loop below reads.
            MainApp.DevCtrl.PingDevices(targetArray);
            SharedInstance.AppLog.Write("after PING.");

            //Pingで問題があった時に警告メッセージ
            bool blnError = false;

            List<TargetDeviceInfo> lstTargetArray = new List<TargetDeviceInfo>();
            // Stored as a delegate so it can be passed to ApplyResultToDeviceList along with the
            // entry.
            SystemAdmin.DelegateIsSuccess isSuccess = DeviceCtrl.IsSuccess;


            // Rebuilt on every run; only the first reachable entry for an IP address is kept.
            m_devInfByIPhash = new Hashtable();


            foreach (TargetDeviceInfo devInf in targetArray)
            {
                // Reachable devices go on to the update; the others are marked as errors in the
                // list and on the progress form.
                if (DeviceControl.IsSuccess(devInf.Result))
                {
                    lstTargetArray.Add(devInf);


                    if (!m_devInfByIPhash.ContainsKey(ConvertIp.ToInt(devInf.IpAddress)))
                    {
                        m_devInfByIPhash.Add(ConvertIp.ToInt(devInf.IpAddress), devInf);
                    }
                }
                else
                {
                    // The 10 passed here matches the result column index used elsewhere in this
                    // class.
                    base.ApplyResultToDeviceList(devInf, 10, isSuccess);
                    MainApp.MainForm.SetDeviceStateOnProgressForm((SystemAdmin.eSaDeviceKinds)devInf.DevType, devInf.ModelNo, ConvertIp.ToInt(devInf.IpAddress), ProgressForm.DeviceStates.Error, ChangeErrorText(devInf.Result));
                    // Remembers that some device was dropped, so the run is reported as failed and
                    // the result log is saved even if the update call itself succeeds.
                    blnError = true;
                }
            }

            // Only reachable devices remain; nSelectedCount is recounted to match.
            targetArray = lstTargetArray.ToArray();
            nSelectedCount = targetArray.Length;

            // ProgressBarMSGの終了
            MainApp.MainForm.SetProgressMsgText(CmnApp.WordCtrl.GetWord((int)WordId.PrgrssMsgUpdating));

            string strFileListTitle = string.Empty;

            // Batch mode: the target firmware for each device comes from the tables filled by the
            // folder scan.
            if (rbBatch.Checked)
            {
                //一括選択時
                if (!string.IsNullOrEmpty(lblSWFolder.Text) && m_barbar == lblSWFolder.Text)
                {
                    return;
                }

                // Holds the info fetched for one device; reset before each fetch.
                DeviceCtrl.StGetInfo stInfo = null;

                for (int index = 0; index < nSelectedCount; index++)
                {
                    // A -1/-1 pair marks a row added by hand while no firmware file was chosen;
                    // its kind, model, version, serial and MAC are fetched from the device before
                    // the update.
                    if (targetArray[index].DevType == -1
                        && targetArray[index].ModelNo == -1)
                    {
                        //再取得処理
                        stInfo = null;
                        int nIpAddr = ConvertIp.ToInt(targetArray[index].IpAddress);
                        // Asks the device for its info with the row's HTTP port and credentials.
                        int nGetInfoRet = DeviceCtrl.GetInfo(nIpAddr, targetArray[index].HttpPort, targetArray[index].UserName, targetArray[index].Password, ref stInfo);
                        // Waits one second after each fetch, so fetching for n such devices adds
                        // at least n seconds.
                        System.Threading.Thread.Sleep(1000);
                        if (DeviceCtrl.IsSuccess(nGetInfoRet))
                        {
                            int devTypeTemp = 0;
                            int modelNoTemp = 0;

                            // 型名からデバイスタイプ、機種番号の取得
                            DeviceInfoBasic.ChangeModelNo(stInfo.name, ref devTypeTemp, ref modelNoTemp);

                            // The kind and model number come from the model name the device
                            // reported; the rest of the fetched info is copied as well.
                            targetArray[index].DevType = devTypeTemp;
                            targetArray[index].ModelNo = modelNoTemp;
                            targetArray[index].ModelName = stInfo.name;
                            targetArray[index].Version = stInfo.ver;
                            targetArray[index].SerialNo = stInfo.serialNo;
                            // The MAC text is converted to bytes for the entry.
                            targetArray[index].MacAddr = ConvertMAC.ToByteArry(stInfo.mac);

                            //リストビューの表示更新
                            for (int j = 0; j < snapshotArray.Length; j++)
                            {
                                // IPAddress does not overload ==, so this compares references; it
                                // matches because snapshotArray and targetArray hold the same
                                // entry objects.
                                if (snapshotArray[j].IpAddress == targetArray[index].IpAddress)
                                {
                                    // Index j is used directly as a list row index, so this relies
                                    // on the collected array being in the same order as the list
                                    // rows.
                                    lstVwDevicesCheckForm(snapshotArray, j, true);
                                }
                            }
                        }
                    }
                }

                // Stays -1 when no reachable device is left.
                nRet = -1;

                // プログレスバー関連の宣言
                if (0 < nSelectedCount)
                {
                    // Step per finished device: with 3 devices floor(10000 / 3) = 3333, so three
                    // steps reach 9999 and the final SetProgressBarPos(10000) fills the bar.
                    ProgressBarEachIncrementPercent = (int)Math.Floor(10000f / (float)nSelectedCount);
                    // m_bakTargetDeviceInfos receives a new TargetDeviceInfo built from each entry
                    // before the update changes the entries.
                    m_bakTargetDeviceInfos = new TargetDeviceInfo[targetArray.Length];
                    for (int ix = 0; ix < targetArray.Length; ix++)
                    {
                        TargetDeviceInfo devInf = new TargetDeviceInfo(targetArray[ix]);
                        m_bakTargetDeviceInfos[ix] = devInf;
                    }
                    // The batch overload receives the three newest-file tables filled by
                    // ThreadFirmwareFolder along with the targets; CallbackChangedExecuteState is
                    // called for each state change.
                    nRet = DeviceCtrl.UpdateFirmware(m_CamTypeMaxVersion, m_RecTypeMaxVersion, m_DecTypeMaxVersion, targetArray, new DeviceCtrl.DelegateCallbackChangedExecuteState(CallbackChangedExecuteState));

                }

                // The same "no firmware file in folder" text is written into the result column of
                // every device that failed, whatever the failure was.
                strFileListTitle = CmnApp.WordCtrl.GetWord((int)eErrMsg.ErrFolderFirmFileNon);

                foreach (TargetDeviceInfo devInf in targetArray)
                {
                    // Each failed device is matched to its original row by address reference and
                    // marked as an error both in the list and on the progress form.
                    if (!IsSucceededDeviceResult(devInf.Result))
                    {
                        for (int j = 0; j < snapshotArray.Length; j++)
                        {
                            if (snapshotArray[j].IpAddress == devInf.IpAddress)
                            {
                                SystemAdmin.DelegateIsSuccess isSucceededDeviceResult = DeviceCtrl.IsSuccess;
                                MainApp.MainForm.ApplyResultToDeviceList(snapshotArray[j], 10, isSucceededDeviceResult);
                                MainApp.MainForm.SetDeviceStateOnProgressForm((SystemAdmin.eSaDeviceKinds)snapshotArray[j].DevType, snapshotArray[j].ModelNo, ConvertIp.ToInt(snapshotArray[j].IpAddress), ProgressForm.DeviceStates.Error, ChangeErrorText(snapshotArray[j].Result));
                                //ファイルの正当性チェック結果の表示
                                lstVwFileErrForm(j, 10, strFileListTitle);
                            }
                        }
                    }
                }
            }
            else if (rbChoice.Checked)
            {
                //指定選択時
                //システムファイルチェック
                string strFilePathSystem = string.Empty;
                // Choice mode: a file path is passed only when its label holds something other
                // than the placeholder; otherwise an empty string goes to the update call.
                if (!string.IsNullOrEmpty(lblFileNameSystem.Text) && m_barbar != lblFileNameSystem.Text)
                {
                    strFilePathSystem = lblFileNameSystem.Text;
                }

                //OSファイルチェック
                string strFilePathOS = string.Empty;
                if (!string.IsNullOrEmpty(lblFileNameOS.Text) && m_barbar != lblFileNameOS.Text)
                {
                    strFilePathOS = lblFileNameOS.Text;
                }
                //拡張ボードファイルチェック事前処理用
                string strFilePathExtend = string.Empty;
                if (!string.IsNullOrEmpty(lblFileNameExtend.Text) && m_barbar != lblFileNameExtend.Text)
                {
                    strFilePathExtend = lblFileNameExtend.Text;
                }

                // Stays -1 when no reachable device is left.
                nRet = -1;

                // プログレスバー関連の宣言
                if (0 < nSelectedCount)
                {
                    ProgressBarEachIncrementPercent = (int)Math.Floor(10000f / (float)nSelectedCount);
                    m_bakTargetDeviceInfos = new TargetDeviceInfo[targetArray.Length];
                    for (int ix = 0; ix < targetArray.Length; ix++)
                    {
                        TargetDeviceInfo devInf = new TargetDeviceInfo(targetArray[ix]);
                        m_bakTargetDeviceInfos[ix] = devInf;
                    }
                    // The choice overload takes the kind and model of the chosen file together
                    // with the system, OS and extension paths, any of which may be empty.
                    nRet = DeviceCtrl.UpdateFirmware((SystemAdmin.eSaDeviceKinds)DeviceType, ModelNo, strFilePathSystem, strFilePathOS, strFilePathExtend, targetArray, new DeviceCtrl.DelegateCallbackChangedExecuteState( CallbackChangedExecuteState ));
                }
            }

            //========================================
            // 終了要求のシリアルコールバック
            //========================================

            //プログレスフォームの終了
            MainApp.MainForm.EnableProgressFromClose(true);

            // The finish time appears on the progress form.
            m_dtTranFinish = DateTime.Now;

            // バージョンアップ日時
            newMsg = string.Format(CmnForm.GetWord((int)WordId.DateTimeFinish), m_dtTranFinish.ToString());
            MainApp.MainForm.SetProgressControlText(CmnDefine.eControls.Log,
                                                    newMsg);
            // 終了ステイタス更新
            MainApp.MainForm.PlayProgressAnimation(false);
            // The progress form's title and message switch to the completion texts.
            MainApp.MainForm.SetProgressTitle(CmnForm.GetWord((int)WordId.CompletedUpdateFirmwareTitle));
            MainApp.MainForm.SetProgressMsgText(CmnForm.GetWord((int)WordId.CompletedUpdateFirmwareMessage));

            // On any failure, including a dropped device, the result log is written into DataPath,
            // its name made from the keyword and the start time.
            if (!DeviceCtrl.IsSuccess(nRet) || blnError)
            {
                // エラー時は結果ログを保存
                if (!SaveResultLogFile(Path.Combine(SharedInstance.DataPath, AppLogFileCtrl.CreateLogFileName(CommonForm.GetWord((int)WordId.AppLogFileNameKeyword), m_dtTranStart))))
                {
                    MainApp.MainForm.ShowErrMsg((int)eErrMsg.ErrSaveActionLogFile, (int)eErrMsg.ErrPopupTitle);
                }
            }

            // Fills the bar regardless of how many steps were added.
            MainApp.MainForm.SetProgressBarPos(10000);

            // アクティブ化
            MainApp.MainForm.EnableControl(CmnDefine.eControls.LocSetupDevGrid, true);

            // The success popup appears only when the update call succeeded and no device was
            // dropped; otherwise the detail form is shown if ErrorInfo holds entries, else a
            // generic failure message.
            if (DeviceCtrl.IsSuccess(nRet) && !blnError)
            {
                // 更新完了
                MainApp.MainForm.ShowMsg(CommonForm.GetWord((int)WordId.PopupMsgFinish),
                                         CommonForm.GetWord((int)WordId.PopupTitleFinish));
            }
            else if (0 < MainApp.ErrorInfo.GetCount())
            {
                // Marshals to the UI thread itself and shows ErrorInfo modally.
                ShowModalErrorInfoForm();
            }
            else 
            {
                ShowErrMsg((int)eErrMsg.ErrPopupMsgUpdateFirmware, (int)eErrMsg.ErrPopupTitle);
            }

            // Records whether any row ended in error.
            ExistErrorTerminatedDevices = base.CheckErrorTerminatedDevices();

            
        }

        /// <summary>
        /// 機器情報の状態変更のコールバック。
        /// </summary>
        /// <remarks>
        /// プログレスフォームにイメージを設定する。
        /// </remarks>
        /// <param name="devInf">機器情報。</param>
        protected override void CallbackChangedDeviceState(TargetDeviceInfo devInf)
        {
            // Progress shows the busy state; Done shows Normal or Error and advances the bar by
            // one device step.
            if (SystemAdmin.eProgressDeviceStates.Progress == devInf.DeviceState)
            {
                SetDeviceStateOnProgressForm(ProgressForm.DeviceStates.Progress, devInf);
            }
            else if (SystemAdmin.eProgressDeviceStates.Done == devInf.DeviceState)
            {
                ProgressForm.DeviceStates devSts = ProgressForm.DeviceStates.Normal;

                // For a success this text is empty, or the same-version text when the detail is
                // 5020.
                string errString = this.ChangeErrorText(devInf.Result);
                if (!IsSucceededDeviceResult(devInf.Result))
                {
                    devSts = ProgressForm.DeviceStates.Error;
                }

                SetDeviceStateOnProgressForm(devSts, devInf, errString);
                // One device step per finished device; with the steps set in ThreadUpdateFirmware
                // the bar stays just below 10000 until it is filled at the end.
                ProgressIncrementPercent(ProgressBarEachIncrementPercent);
            }
        }

        /// <summary>
        /// [端末機器の登録情報]開くボタン押下時のイベント。
        /// </summary>
        /// <param name="sender">イベント発生源。</param>
        /// <param name="e">イベント。</param>
        protected override void btnOpenDeviceInfoFile_Click(object sender, EventArgs e)
        {
            // 保存されてない変更要求
            if ((SettingModifyFlag) &&
                (DialogResult.No == ShowConfirmMsg((int)WordId.PopupMsgConfirmOpenDevFile,
                                                   (int)WordId.PopupTitleConfirmDel,
                                                   MessageBoxButtons.YesNo,
                                                   MessageBoxDefaultButton.Button2)))
            {
                // With unsaved changes the user is asked first; No is the default and keeps the
                // list.
                return;
            }
            // The dialog returns both the file type and the selected folder or file name.
            SelectTargetDeviceInformationFileForm dlg = new SelectTargetDeviceInformationFileForm();

            if (DialogResult.Cancel == dlg.ShowDialog())
            {
                dlg.Dispose();
                return;
            }

            //スレッドに渡すパラメータを作成
            object[] parameters = { dlg.SelectedFileType, dlg.SelectedFolderOrFileName };
            // Element 0 is the file type and element 1 the path; ThreadOpenNetworkInformation
            // unpacks them in this order.
            dlg.Dispose();

            //プログレスフォーム指定のファイル展開ワーカスレッドを開始
            Thread workThr = new Thread(new ParameterizedThreadStart(ThreadOpenNetworkInformation));
            // Loading runs on a worker thread; AddDeviceInfomations marshals the list update back
            // to the UI thread.
            workThr.Start(parameters);
        }

        /// <summary>
        /// [端末機器の登録情報]保存ボタン押下時のイベント。
        /// </summary>
        /// <param name="sender">イベント発生源。</param>
        /// <param name="e">イベント。</param>
        protected override void btnSaveDeviceInfoFile_Click(object sender, EventArgs e)
        {
            // 基底メソッドの実行
            base.btnSaveDeviceInfoFile_Click(sender, e);

            // 端末機器の登録情報 保存処理
            SaveDeviceList();
        }

        /// <summary>
        /// DeviceFile情報の保存処理
        /// </summary>
        /// <returns></returns>
        private eRets SaveDeviceList()
        {
            string pathFileName = string.Empty;

            // 保存先ファイル選択
            DialogResult dlgRes = ShowFileSelectDialog(true, (int)WordId.FileTypeTxt, ref pathFileName);

            // 取消のみの場合
            if (DialogResult.Cancel == dlgRes)
            {
                // Nothing written and the modified flag left as it was.
                return eRets.Canceled;
            }

            int cnt = lstVwDevices.Items.Count;
            // Writes each row's Tag in list order; every Tag must be a DeviceInfoBasic, otherwise
            // the cast throws.
            DeviceInfoBasic[] devInfoArray = new DeviceInfoBasic[cnt];

            for (int i = 0; i < cnt; i++)
            {
                devInfoArray[i] = (DeviceInfoBasic)lstVwDevices.Items[i].Tag;
            }

            DeviceInfoBasicCsv devInfCsv = new DeviceInfoBasicCsv();

            // DeviceInfoBasicCsv writes the records to the chosen path; its return code decides
            // success.
            int nRet = devInfCsv.Save(pathFileName, devInfoArray);

            if (!devInfCsv.IsSuccess(nRet))
            {
                ShowErrMsg((int)eErrMsg.ErrMsgSaveDevInfoFile,
                           (int)eErrMsg.ErrPopupTitle);

                // The flag is left set so the close prompt still offers to save.
                return eRets.ErrSaveFile;
            }

            // 保存フラグ要求
            SettingModifyFlag = false;

            // Reached only after a successful write, with the modified flag cleared.
            return eRets.OK;
        }

        /// <summary>
        /// ファイル選択ダイアログの表示。
        /// </summary>
        /// <param name="saveFlag">開くor保存ＦＬＧをＴＲＵＥ：保存ＦＡＬＳＥ：開く。</param>
        /// <param name="filterWordId">フィルターの表記語句ID。</param>
        /// <param name="pathFileName">ファイル名(フルパス)。</param>
        /// <returns>選択ボタン。</returns>
        /// <remarks>
        /// 拡張子はデフォルト拡張子で対応。
        /// </remarks>
        public DialogResult ShowFileSelectDialog(bool saveFlag, int filterWordId, ref string pathFileName)
        {
            // The bare file name is not needed by this overload, so it goes into a discarded
            // variable; the default extension comes from the word table.
            string tmp = null;
            return ShowFileSelectDialog(saveFlag, filterWordId, (int)WordId.FileDefaultExt, ref pathFileName, ref tmp);
        }

        /// <summary>
        /// ファイル選択ダイアログの表示。
        /// </summary>
        /// <param name="saveFlag">開くor保存ＦＬＧをＴＲＵＥ：保存ＦＡＬＳＥ：開く。</param>
        /// <param name="filterWordId">フィルターの表記語句ID。</param>
        /// <param name="fileDefaultExt">デフォルト拡張子。</param>
        /// <param name="pathFileName">ファイル名(フルパス)。</param>
        /// <param name="fileName">ファイル名。</param>
        /// <returns>選択ボタン。</returns>
        public DialogResult ShowFileSelectDialog(bool saveFlag, int filterWordId, int fileDefaultExt, ref string pathFileName, ref string fileName)
        {
            // The base dialog writes the chosen path back through pathFileName.
            if (DialogResult.Cancel == base.ShowFileSelectDialog(saveFlag, filterWordId, fileDefaultExt, ref pathFileName))
            {
                return DialogResult.Cancel;
            }

            // The file name is taken after the last backslash: "C:\fw\a.img" gives "a.img". When
            // no backslash follows the first character, fileName keeps its incoming value.
            int last = pathFileName.LastIndexOf('\\');

            if (0 < last)
            {
                fileName = pathFileName.Substring(last + 1);
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// リスト登録カウント件数display
        /// </summary>
        /// <param name="currentDeviceCount">現在のカウント数</param>
        public void ChangedDeviceInfoCount(int currentDeviceCount)
        {
            // The folder scan thread also calls this method, so a call from a worker thread is
            // re-sent through Invoke and the UI work happens only on the form's thread.
            if( InvokeRequired)
            {
                DelegateChangedDeviceInfoCount del = new DelegateChangedDeviceInfoCount(ChangedDeviceInfoCount);
                object[] parameters = { currentDeviceCount};
                this.Invoke(del, parameters);
                return;
            }


            // b1 enables Save and version check whenever rows exist; b2 enables Start only when
            // there are rows and a source was chosen for the current mode.
            bool b1 = false;
            bool b2 = false;

            if (0 < currentDeviceCount)
            {
                // Batch needs a folder; choice needs at least one of the three files. Example:
                // choice mode with only an OS file chosen still enables Start.
                if ( rbBatch.Checked && lblSWFolder.Text != m_barbar)
                {
                    b2 = true;
                }
                else if ( rbChoice.Checked && (lblFileNameSystem.Text != m_barbar || lblFileNameOS.Text != m_barbar || lblFileNameExtend.Text != m_barbar))
                {
                    b2 = true;
                }
                b1 = true;
                // Any count refresh with rows marks the list as modified, including the one made
                // while loading a file; AddDeviceInfomations clears the flag again afterwards.
                SettingModifyFlag = true;
            }
            else
            {
                // An empty list has nothing to save or edit.
                SettingModifyFlag = false;
                btnDel.Enabled = false;
                btnEdt.Enabled = false;
            }
            // [一覧情報を保存]ボタンと[バージョンアップ開始]ボタンと[バージョンチェック]ボタン
            btnStart.Enabled = b2;
            btnSaveDeviceInfoFile.Enabled = b1;
            // The count label then reads, for example with 5 rows, the title followed by "5/ 256".
            btnVersionCheck.Enabled = b1;

            // カウント件数
            lblDeviceCnt.Text = String.Format("{0:s}  {1:d}/ {2:d}",
                                              m_strNumTitle,
                                              lstVwDevices.Items.Count,
                                              256);

            // フルで追加ボタンをふさぎます
            if (256 <= lstVwDevices.Items.Count)
            {
                // At 256 rows Add is refused; with 0 rows Add is left as it was, since neither
                // branch runs.
                btnAdd.Enabled = false;
            }
            else if (0 < currentDeviceCount)
            {
                btnAdd.Enabled = true;
            }
        }

        /// <summary>
        /// デリゲート。
        /// </summary>
        public delegate void DelegateChangedDeviceInfoCount(int currentDeviceCount);

        /// <summary>
        /// 詳細エラー情報のモーダル表示処理を呼出。
        /// </summary>
        public void ShowModalErrorInfoForm()
        {
            // Called from the update thread, so a call off the UI thread is re-sent through
            // Invoke.
            if (InvokeRequired)
            {
                Invoke(new ShowModalErrorInfoFormDelegate(ShowModalErrorInfoForm));
            }
            else
            {
                // The form itself is the owner, so the dialog stays in front of it.
                ErrInfoForm errInfoForm = new ErrInfoForm(MainApp.ErrorInfo, CmnDefine.ErrorInformationFormStyle.NetworkInformationTransfer, this/*Owner*/);
                errInfoForm.ShowDialog();
                errInfoForm.Dispose();
                // Focus returns to the form after the modal dialog closes.
                Focus();
            }
        }

        /// <summary>
        /// ファイル読込のスレッド内でモーダルで詳細エラー情報を表示するためのデリゲート。
        /// </summary>
        private delegate void ShowModalErrorInfoFormDelegate();

        /// <summary>
        /// 端末機器登録情報追加用のデリゲート。
        /// </summary>
        private delegate void DelegateAddDeviceInfomations(DeviceInfoBasic[] devInfos);

        /// <summary>
        /// リストビュー更新用のデリゲート。
        /// </summary>
        private delegate void lstVwDevicesCheckFormDelegate(TargetDeviceInfo[] devInfs, int i, bool check);
        /// <summary>
        /// Signature matches lstVwDevicesOpForm, which re-invokes itself through it.
        /// </summary>
        private delegate void lstVwDevicesOpFormDelegate(int i, bool check);
        /// <summary>
        /// Signature matches lstVwFileAllErrForm.
        /// </summary>
        private delegate void lstVwFileAllErrFormDelegate();
        /// <summary>
        /// Signature matches lstVwFileErrForm.
        /// </summary>
        private delegate void lstVwFileErrFormDelegate(int i, int Column, string View);

        #endregion //#__汎用メソッド__

        #region __イベント処理__
        /// <summary>
        /// FormClosingイベント。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_FormClosing(Object sender, FormClosingEventArgs e)
        {
            // Without unsaved changes the form closes without asking.
            if (SettingModifyFlag)
            {
                // Yes saves, No closes without saving, and Cancel (the default) keeps the form
                // open.
                DialogResult res = ShowConfirmMsg((int)WordId.PopupMsgConfirmSaveDevFile,
                                                  (int)WordId.TitleConfirm,
                                                  MessageBoxButtons.YesNoCancel,
                                                  MessageBoxDefaultButton.Button3);

                if (DialogResult.Cancel == res)
                {
                    e.Cancel = true;
                    return;
                }

                // Yes with a failed or cancelled save also keeps the form open, so the list is not
                // lost.
                if ((DialogResult.Yes == res) &&
                    (eRets.OK != SaveDeviceList()))
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// 機器情報の状態変更のコールバック。
        /// </summary>
        /// <remarks>
        /// プログレスフォームにイメージを設定する。
        /// フォーム側からはスレッドセーフで処理
        /// </remarks>
        /// <param name="devInf">機器情報。</param>
        protected void CallbackChangedExecuteState(TargetDeviceInfo devInf)
        {
            // A null entry is treated as a caller error and thrown.
            if (null == devInf)
            {
                throw new ArgumentNullException("devInf");
            }

            InfoIpAddr addrState = new InfoIpAddr();
            addrState.IpAddr = ConvertIp.ToInt(devInf.IpAddress);
            addrState.HttpPortNo = devInf.HttpPort;
            addrState.MacAddr = devInf.MacAddr;

            // The progress form is updated for every state change.
            CallbackChangedDeviceState(devInf);

            // 終了通知の場合のみ端末リストの表示更新を行う
            if (SystemAdmin.eProgressDeviceStates.Done == devInf.DeviceState)
            {
                // The list row is updated only when the device has finished, using the
                // string-serial overload defined below.
                ApplyResultToDeviceList(devInf, devInf.SerialNo, new SystemAdmin.DelegateIsSuccess(DeviceCtrl.IsSuccess));
            }

        }

        /// <summary>
        /// （スレッドから出力するためスレッドセーフで処理）
        /// DeviceInfoから端末リストの表示状態（色等）を更新します。
        /// </summary>
        /// <param name="deviceInfo">機器情報</param>
        /// <param name="serialNo">シリアルNo。</param>
        /// <param name="isSuccess">結果を判定するデリゲート</param>
        protected override void ApplyResultToDeviceList(DeviceInfoBasic deviceInfo, string serialNo, SystemAdmin.DelegateIsSuccess isSuccess)
        {
            // Re-sent through Invoke when called from a worker thread, so every list change
            // happens on the UI thread.
            if (InvokeRequired)
            {
                DelegateApplyResultToDeviceList3 del = new DelegateApplyResultToDeviceList3(ApplyResultToDeviceList);
                Object[] parameters = { deviceInfo, serialNo, isSuccess };
                Invoke(del, parameters);
                return;
            }
            // 機器リストの表示を変更
            base.ApplyResultToDeviceList(deviceInfo, serialNo, isSuccess);

            //------------------------------------
            // 基礎機器リストの表示（都度）を変更
            //------------------------------------
            int ip = ConvertIp.ToInt(deviceInfo.IpAddress);
            // Rows already removed from the list, or addresses never registered, are ignored.
            if (!m_IPv4ListItemHash.ContainsKey(ip))
            {
                return;
            }

            //IPv4リストViewItem
            ListViewItem item = m_IPv4ListItemHash[ip];

            // 機器の詳細情報の変更
            item.SubItems[10].Text = this.ChangeErrorText(deviceInfo.Result);
            // This overload requires a TargetDeviceInfoVersionUp entry; any other type throws
            // InvalidCastException. The version column shows its PreVersion.
            TargetDeviceInfoVersionUp temInf = (TargetDeviceInfoVersionUp)deviceInfo;
            item.SubItems[4].Text = temInf.PreVersion;

            if (null != item.Tag)
            {
                // The exact type is checked: rows loaded from a file carry a
                // TargetDeviceInfoVersionUp tag, while rows from the Add dialog carry the plain
                // TargetDeviceInfo set by CreateListViewByDevInfo, so only loaded rows get these
                // values copied into their tag.
                if (item.Tag.GetType() == typeof(TargetDeviceInfoVersionUp))
                {
                    TargetDeviceInfoVersionUp devTemp = (TargetDeviceInfoVersionUp)deviceInfo;
                    TargetDeviceInfoVersionUp devInf = (TargetDeviceInfoVersionUp)item.Tag;

                    devInf.ModelName = devTemp.ModelName;
                    devInf.MacAddr = devTemp.MacAddr;
                    devInf.PreVersion = devTemp.PreVersion;
                    devInf.SerialNo = devTemp.SerialNo;
                }
            }

        }

        /// <summary>
        /// 受けとった結果番号をメッセージに変換
        /// </summary>
        /// <param name="nErrorCode">結果番号</param>
        /// <returns>メッセージ文言</returns>
        public override string ChangeErrorText(int nErrorCode)
        {
            // Codes from the device control module are decoded by their detail part; codes from
            // the file module count as success only when their own success test passes; every
            // other code gets the generic message.
            if (ReturnValue.IsErrorClass(ModuleTypes.AcRecCamCtrl, DeviceCtrl.GetDllErrClass(nErrorCode)))
            {
                int iTmpErrCode = DeviceCtrl.GetDllErrDetail(nErrorCode);

                // A success is shown as empty text, except detail 5020, which maps to the
                // same-version message.
                if (DeviceCtrl.IsSuccess(nErrorCode))
                {
                    if (5020 == iTmpErrCode)
                    {
                        return CommonForm.GetWord((int)eErrMsg.ErrSameVerAfterUpdateFirm);
                    }
                    return String.Empty;
                }

                // レスポンスコード 401 は認証エラー
                if (401 == iTmpErrCode)
                {
                    // Detail 401 is the HTTP unauthorized status, shown as the password error.
                    return CommonForm.GetWord((int)eErrMsg.ErrUnauthorized);
                }

                //本ハードでは使用できないSWの場合
                if (5064 == iTmpErrCode)
                {
                    // Detail 5064 maps to the "software cannot be used on this hardware" message.
                    return CommonForm.GetWord((int)eErrMsg.UnsupportHardware);
                }

                // Other failures insert the full code into the generic update-failure message.
                return string.Format(CommonForm.GetWord((int)eErrMsg.ErrUpdateFirm), nErrorCode);
            }
            else if (ReturnValue.IsErrorClass(ModuleTypes.AcFileIO, FileCtrl.GetDllErrClass(nErrorCode)))
            {
                if (FileCtrl.IsSuccess(nErrorCode))
                {
                    return String.Empty;
                }
            }
            // Reached by non-success codes of other modules, and by failed file-module codes.
            return string.Format(CommonForm.GetWord((int)eErrMsg.ErrUpdateFirm), nErrorCode);
        }


        /// <summary>
        /// 端末機器登録情報編集
        /// </summary>
        private void EditDeviceInfo()
        {
            // Editing needs exactly one selected row.
            if (1 != lstVwDevices.SelectedItems.Count)
            {
                return;
            }

            // Edit style of the same device dialog used by Add.
            DeviceInfoForm devForm = new DeviceInfoForm(CmnDeviceInfoForm.DeviceTypes.SYSTEM_ADMIN, CmnDeviceInfoForm.ShowStyle.Edit);

            // 選択されてるアイテムを取得(１項目のみのハズ)
            ListViewItem item = lstVwDevices.SelectedItems[0];
            TargetDeviceInfo devInf = (TargetDeviceInfo)item.Tag;

            // ダイアログの表示
            devForm.Text = CommonForm.GetWord((int)WordId.ColDevNo) + item.Text;
            // The row number text is padded, and Convert.ToInt32 accepts the leading spaces.
            devForm.SeqNo = Convert.ToInt32(item.Text);
            devForm.DeviceType = devInf.DevType;
            devForm.ModelNo = devInf.ModelNo;
            // The dialog starts with the stored address in the same integer form as the hash keys.
            devForm.IPv4AddrFrom = ConvertIp.ToInt(devInf.IpAddress.GetAddressBytes());
            devForm.HttpPortNo = devInf.HttpPort;
            devForm.FtpPortNo = devInf.FtpPort;
            devForm.UserName = devInf.UserName;
            devForm.Password = devInf.Password;

            while (true)
            {
                if (DialogResult.Cancel == devForm.ShowDialog())
                {
                    devForm.Dispose();
                    return;
                }

                // A duplicate is reported only when the address actually changed and the new one
                // is already in the list; keeping the old address is allowed.
                if ((ConvertIp.ToInt(devInf.IpAddress.GetAddressBytes()) != devForm.IPv4AddrFrom)
                    && m_IPv4ListItemHash.ContainsKey(devForm.IPv4AddrFrom))
                {
                    ShowErrMsg((int)eErrMsg.ErrRepeatText, (int)eErrMsg.ErrRepeatTitle);
                    devForm.FocusCtrl = 2;
                    continue;
                }
                // Leaves the loop once the address is acceptable.
                break;
            }

            // IPアドレスのキーを再登録する
            m_IPv4ListItemHash.Remove(ConvertIp.ToInt(devInf.IpAddress.GetAddressBytes()));
            // The hash key is moved to the new address; when the address did not change, the same
            // key is removed and added back.
            m_IPv4ListItemHash.Add(devForm.IPv4AddrFrom, item);

            // Any change to the settings clears the row's result icon, text and colour, so an old
            // result is not shown for new settings.
            if ((devForm.DeviceType != devInf.DevType)
                || (devForm.ModelNo != devInf.ModelNo)
                || (devForm.IPv4AddrFrom != ConvertIp.ToInt(devInf.IpAddress.GetAddressBytes()))
                || (devForm.HttpPortNo != devInf.HttpPort)
                || (devForm.FtpPortNo != devInf.FtpPort)
                || (devForm.UserName != devInf.UserName)
                || (devForm.Password != devInf.Password)
                )
            {
                // ImageIndex -1 removes the result icon from the row.
                item.ImageIndex = -1;
                item.SubItems[10].Text = String.Empty;
                item.ForeColor = m_OkTextColor;
            }

            // The Tag is updated in place, so SaveDeviceList and later runs use the new values.
            devInf.DevType = devForm.DeviceType;
            devInf.ModelNo = devForm.ModelNo;
            devInf.IpAddress = new IPAddress(ConvertIp.ToByteArray(devForm.IPv4AddrFrom));
            devInf.HttpPort = devForm.HttpPortNo;
            devInf.FtpPort = devForm.FtpPortNo;
            devInf.UserName = devForm.UserName;
            devInf.Password = devForm.Password;

            // Columns 1, 7 and 6 hold the IP address, HTTP port and user name.
            item.SubItems[1].Text = ConvertIp.ToString(devForm.IPv4AddrFrom);
            item.SubItems[7].Text = Convert.ToString(devForm.HttpPortNo);
            item.SubItems[6].Text = devForm.UserName;

            // The dialog is disposed on the confirm path as well as on cancel.
            devForm.Dispose();
        }

        /// <summary>
        /// リストビューがダブルクリックされたときのイベント。
        /// </summary>
        /// <param name="sender">イベント発生源。</param>
        /// <param name="e">イベント。</param>
        protected override void lstVwDevices_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The base handler runs first, then the edit dialog opens for the clicked row.
            base.lstVwDevices_MouseDoubleClick(sender, e);

            // 編集画面を呼び出します
            EditDeviceInfo();

            // Runs the base Edit handler afterwards, the same follow-up btnEdt_Click makes.
            base.btnEdt_Click(lstVwDevices, null);
        }

        /// <summary>
        /// ProgressFormからのメッセージフォームクローズイベント
        /// </summary>
        /// <param name="res">メッセージフォームクローズ時の表示結果</param>
        /// <returns></returns>
        public override bool ClosingProgressForm(DialogResult res)
        {
            // After a version check or folder scan the flag is false: the prompt is skipped once
            // and the flag is set back for the next update. Returning false keeps the progress
            // form open, true lets it close.
            if (!m_SaveActionLogFlg)
            {
                m_SaveActionLogFlg = true;
                return true;
            }
            // A Cancel result from the progress form closes it without any prompt.
            if (DialogResult.Cancel != res)
            {
                // Yes saves, No closes without saving, and Cancel (the default) keeps the progress
                // form open.
                DialogResult confirm = MessageBox.Show(MainApp.MainForm, CommonForm.GetWord((int)WordId.MsgConfirmSaveActionLog), CommonForm.GetWord((int)WordId.TitleConfirm),
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3, 0);

                if (System.Windows.Forms.DialogResult.Cancel == confirm)
                {
                    return false;
                }
                else if (System.Windows.Forms.DialogResult.No == confirm)
                {
                    return true;
                }

                // The suggested name comes from the log keyword and the start time of the last
                // run.
                string fileName = AppLogFileCtrl.CreateLogFileName(CommonForm.GetWord((int)WordId.AppLogFileNameKeyword), m_dtTranStart);
                // Cancelling the save dialog keeps the progress form open.
                if (System.Windows.Forms.DialogResult.Cancel == base.SelectSaveActionLogFilename(CommonForm.GetWord((int)WordId.FileFilterSaveActionLog), ref fileName))
                {
                    return false;
                }

                // A failed write shows an error and keeps the progress form open.
                if (!SaveResultLogFile(fileName))
                {
                    MainApp.MainForm.ShowErrMsg((int)eErrMsg.ErrSaveActionLogFile, (int)eErrMsg.ErrPopupTitle);
                    return false;
                }

                // The application log is copied next to the saved result as VersionUpAction.log,
                // overwriting any file of that name.
                string resultPath = Path.GetDirectoryName(fileName);
                string firmUpLogPath = Path.Combine(resultPath,"VersionUpAction.log");

                if (null != firmUpLogPath)
                {
                    File.Copy(SharedInstance.AppLog.LogFileName, firmUpLogPath, true);
                }

            }

            return true;
        }
        #endregion //#__イベント処理__

        /// <summary>
        /// Checks the chosen system file, takes its version and model, sets DeviceType and ModelNo,
        /// then checks exactly those list rows of the same model whose installed version is older.
        /// </summary>
        private void btnBrowseFileNameSystem_Click(object sender, EventArgs e)
        {
            // ファイル選択ダイアログ
            string pathFileName = lblFileNameSystem.Text;

            // The dialog starts from the current label text, which may be the placeholder.
            if (DialogResult.Cancel == ShowFileSelectDialog(false,
                                                            (int)WordId.FileTypeCam,
                                                            ref pathFileName))
            {
                return;
            }


            VersionUpFile verFile = new VersionUpFile(pathFileName);

            ResultCheckFirmwareFileName rslt = null;
            // The file is first validated as a system firmware file; a failure shows the message
            // matching its detail code.
            int nRet = verFile.CheckValidFormatVersionUpFile(VersionUpFile.VersionUpFileType.System, ref rslt);

            if (!verFile.IsSuccess(nRet))
            {
                eErrDetails eRet = (eErrDetails)verFile.GetDllErrDetail(nRet);
                ShowFileErrorMessage(eRet);
                return;
            }

            string fileVersion = string.Empty;

            // .tgzの場合にはバージョン取得ロジックの場合分けが必要
            string ext = Path.GetExtension(pathFileName);
            // A .tgz (any letter case) must belong to a recorder, and its version is read from the
            // file with the model number; for other files the version comes from the validation
            // result.
            if (String.Compare(".tgz", ext, true) == 0)
            {
                // デバイス種類が録画機以外はエラー
                if (rslt.DeviceType != SystemAdmin.eSaDeviceKinds.Recorder)
                {
                    ShowErrMsg((int)eErrMsg.ErrPopupMsgInvalidFileFormat, (int)eErrMsg.ErrPopupTitle);
                    return;
                }
                nRet = verFile.GetVersion(VersionUpFile.VersionUpFileType.System, (SystemAdmin.ModelRecorder)rslt.ModelNo, ref fileVersion);

                if (!verFile.IsSuccess(nRet))
                {
                    eErrDetails eRet = (eErrDetails)verFile.GetDllErrDetail(nRet);
                    ShowFileErrorMessage(eRet);
                    return;
                }
            }
            else
            {
                fileVersion = rslt.Version;
            }

            //エクステンション選択済みの場合はバージョンアップ可否を確認
            if (!string.IsNullOrEmpty(lblFileNameExtend.Text) && m_barbar != lblFileNameExtend.Text)
            {
                // With an extension file already chosen, the new system version must support it;
                // if it does not, the user is asked to clear everything, and declining keeps the
                // previous selection. Accepting clears the list and all labels, after which the
                // new system file is still set.
                nRet = verFile.CanVersionUpExtendUnit(rslt.DeviceType, rslt.ModelNo, fileVersion);

                if (!verFile.IsSuccess(nRet))
                {
                    eErrDetails eRet = (eErrDetails)verFile.GetDllErrDetail(nRet);

                    if (eErrDetails.ErrNotSupportVersionUpExtendUnit == eRet)
                    {
                        if (!(ClearAll()))
                        {
                            return;
                        }
                    }
                    else
                    {
                        ShowFileErrorMessage(eRet);
                        return;
                    }
                }
            }

            // The version is shown upper-cased and trimmed, so " v1.02 " becomes "V1.02"; empty
            // text falls back to the placeholder.
            lblFileVerSystem.Text = fileVersion.ToUpper();
            lblFileVerSystem.Text = lblFileVerSystem.Text.Trim();
            if (string.IsNullOrEmpty(lblFileVerSystem.Text))
            {
                lblFileVerSystem.Text = m_barbar;
            }

            ////EX950TAはファイル上の機種番号が異なるため表示用に補正する
            if (rslt.DeviceType == SystemAdmin.eSaDeviceKinds.Recorder)
            {
                // A recorder file reporting the MAX400M model number is shown under the EX950TA
                // name, while m_nModelNo keeps the number from the file.
                if ((int)SystemAdmin.ModelRecorder.MAX400M == rslt.ModelNo)
                {
                    lblModel.Text = SharedInstance.GetModelName(SystemAdmin.eSaDeviceKinds.Recorder, (int)SystemAdmin.ModelRecorder.EX950TA);
                }
                else
                {
                    lblModel.Text = SharedInstance.GetModelName(SystemAdmin.eSaDeviceKinds.Recorder, rslt.ModelNo);
                }
            }
            else if (SystemAdmin.eSaDeviceKinds.Camera == rslt.DeviceType)
            {
                lblModel.Text = SharedInstance.GetModelName(SystemAdmin.eSaDeviceKinds.Camera, rslt.ModelNo);
            }
            else if (SystemAdmin.eSaDeviceKinds.Encoder == rslt.DeviceType)
            {
                lblModel.Text = SharedInstance.GetModelName(SystemAdmin.eSaDeviceKinds.Encoder, rslt.ModelNo);
            }


            // These two values drive the row checks below, the Add dialog defaults and the
            // choice-mode update.
            m_nDeviceType = (int)rslt.DeviceType;    //システムチェック
            m_nModelNo = rslt.ModelNo;               //システムチェック


            lblFileNameSystem.Text = pathFileName;

            // Refreshes the buttons now that the file label is no longer the placeholder, which
            // can enable Start.
            ChangedDeviceInfoCount(lstVwDevices.Items.Count);

            //リストビューのサブイベント外しておいて設定した後戻す
            lstVwDevices.ItemChecked -= eventListViewItemChecked;

            // Every row is compared with the new file; ItemChecked is detached so these check
            // changes do not run the handler.
            int lstViewCount = lstVwDevices.Items.Count;

            //リストビューに登録されているモデルをチェック
            for (int index = 0; index < lstViewCount; ++index)
            {
                //文字列変換用
                int nDevType = -1;
                // Rows whose model name cannot be converted keep their check state.
                int nModelNo = -1;

                //リストビューのテキスト取得用
                string strTempText = string.Empty;

                //現在の端末のバージョン
                int Befmajor = 0;
                int Befminor = 0;

                //バージョンアップしたいファイルのバージョン
                int Aftmajor = 0;
                int Aftminor = 0;

                // The row's model name is converted to kind and model number; only the model
                // number is compared with the file's.
                if (DeviceInfoBasic.ChangeModelNo(lstVwDevices.Items[index].SubItems[2].Text, ref nDevType, ref nModelNo))
                {
                    if (m_nModelNo == nModelNo)
                    {
                        //リストビューのバージョンをメジャーマイナーに変換
                        strTempText = lstVwDevices.Items[index].SubItems[4].Text;
                        // Version text is split into major and minor numbers; empty text leaves
                        // 0/0.
                        if (0 < strTempText.Length)
                        {
                            DeviceCtrl.SplitVersion(strTempText, ref Befmajor, ref Befminor);
                        }

                        //バージョンアップするバージョンをメジャーマイナーに変換
                        strTempText = lblFileVerSystem.Text;
                        if (0 < strTempText.Length)
                        {
                            DeviceCtrl.SplitVersion(strTempText, ref Aftmajor, ref Aftminor);
                        }

                        // A file whose version splits to 0/0 is treated as unknown, and the row is
                        // checked.
                        if (0 == Aftmajor && 0 == Aftminor)
                        {
                            //初期化
                            lstVwDevices.Items[index].Checked = true;
                        }
                        else if (Befmajor < Aftmajor)
                        {
                            // For a split of (1, x) on the device and (2, y) for the file, the
                            // major number decides and the row is checked.
                            lstVwDevices.Items[index].Checked = true;
                        }
                        else if (Befmajor == Aftmajor)
                        {
                            // Equal major numbers: (2, 5) on the device against (2, 10) in the
                            // file checks the row, while equal or lower minor numbers uncheck it.
                            if (Befminor < Aftminor)
                            {
                                lstVwDevices.Items[index].Checked = true;
                            }
                            else
                            {
                                lstVwDevices.Items[index].Checked = false;
                            }
                        }
                        else
                        {
                            // Device major number higher than the file's: the row is unchecked.
                            lstVwDevices.Items[index].Checked = false;
                        }
                    }
                    else
                    {
                        //違う端末のものはチェックを外しておく
                        lstVwDevices.Items[index].Checked = false;
                    }
                }

            }
            // The handler is attached again before the selected count is refreshed.
            lstVwDevices.ItemChecked += eventListViewItemChecked;
            ShowSelectedDeviceCount(lstVwDevices.Items.Count);

            //新規のものを追加できるように
            btnAdd.Enabled = true;              // [追加]ボタン
            btnOpenDeviceInfoFile.Enabled = true;//[端末機器の登録情報]開くボタン

            // OS and extension files may be chosen only for recorder models outside the four
            // excluded ones.
            bool b = CanSelectVersionUpFileOSorExtend((SystemAdmin.eSaDeviceKinds)DeviceType, ModelNo);
            btnBrowseFileNameOS.Enabled = b;
            btnBrowseFileNameExtend.Enabled = b;

        }

        /// <summary>
        /// Checks the chosen OS file, takes only its version, and then forces the recorder kind and
        /// model number 4 for the whole form.
        /// </summary>
        private void btnBrowseFileNameOS_Click(object sender, EventArgs e)
        {
            // ファイル選択ダイアログ
            string pathFileName = lblFileNameOS.Text;

            if (DialogResult.Cancel == ShowFileSelectDialog(false,
                                                            (int)WordId.FileTypeCam,
                                                            ref pathFileName))
            {
                return;
            }

            VersionUpFile verFile = new VersionUpFile(pathFileName);

            ResultCheckFirmwareFileName rslt = null;
            // An unsupported-model result is accepted for OS files, since only their version is
            // used; any other validation failure stops here.
            int nRet = verFile.CheckValidFormatVersionUpFile(VersionUpFile.VersionUpFileType.OS, ref rslt);

            if (!verFile.IsSuccess(nRet))
            {
                eErrDetails eRet = (eErrDetails)verFile.GetDllErrDetail(nRet);
                // OSファイルはバージョン情報のみチェックするのでファイルタイプが異なる場合はOS側だけエラーを出す。
                if (eErrDetails.ErrNotSupportModel != eRet)
                {
                    ShowFileErrorMessage(eRet);
                    return;
                }
            }

            //選択不可の機種の場合はクリアする
            if (!(CanSelectVersionUpFileOSorExtend((SystemAdmin.eSaDeviceKinds)DeviceType, ModelNo)))
            {
                // When the current kind and model do not allow an OS file, the user is asked to
                // clear everything; this includes the initial -1 kind, which is not a recorder.
                // Declining keeps the previous selection.
                if (!(ClearAll()))
                {
                    return;
                }
            }

            // OSファイルはバージョンのみ取り出す
            string fileVersion = string.Empty;
            // The version is read with the fixed QT317 model, whatever model the file itself
            // names.
            nRet = verFile.GetVersion(VersionUpFile.VersionUpFileType.OS, SystemAdmin.ModelRecorder.QT317, ref fileVersion);

            if (!verFile.IsSuccess(nRet))
            {
                ShowErrMsg((int)eErrMsg.ErrPopupMsgInvalidFileFormat, (int)eErrMsg.ErrPopupTitle);
                return;
            }

            // Shown upper-cased, unlike the system version it is not trimmed.
            lblFileVerOS.Text = fileVersion.ToUpper();
            lblFileNameOS.Text = pathFileName;

            ChangedDeviceInfoCount(lstVwDevices.Items.Count);

            // Kind and model number are forced to 0 and 4, and the model label shows the recorder
            // name for model 4.
            m_nDeviceType = 0;
            m_nModelNo = 4;
            lblModel.Text = SharedInstance.GetModelName(SystemAdmin.eSaDeviceKinds.Recorder, m_nModelNo);

            // Add and the open button become usable once a file is chosen.
            btnAdd.Enabled = true;              // [追加]ボタン
            btnOpenDeviceInfoFile.Enabled = true;//[端末機器の登録情報]開くボタン
        }

        /// <summary>
        /// Checks the chosen extension file, compares it against the chosen system version if there
        /// is one, and sets the form's kind to 0.
        /// </summary>
        private void btnBrowseFileNameExtend_Click(object sender, EventArgs e)
        {
            // ファイル選択ダイアログ
            string pathFileName = lblFileNameExtend.Text;

            if (DialogResult.Cancel == ShowFileSelectDialog(false,
                                                            (int)WordId.FileTypeCam,
                                                            ref pathFileName))
            {
                return;
            }

            int nRet;
            string fileVersion = string.Empty;

            VersionUpFile verFile = new VersionUpFile(pathFileName);

            ResultCheckFirmwareFileName rslt = null;
            // An unsupported-model result is accepted for extension files; any other validation
            // failure stops here.
            nRet = verFile.CheckValidFormatVersionUpFile(VersionUpFile.VersionUpFileType.EX, ref rslt);

            if (!verFile.IsSuccess(nRet))
            {
                eErrDetails eRet = (eErrDetails)verFile.GetDllErrDetail(nRet);

                // 対象外機種のエラー以外はエラーを出す。
                if (eErrDetails.ErrNotSupportModel != eRet)
                {
                    ShowFileErrorMessage(eRet);
                    return;
                }
            }

            // The version comes from the validation result.
            fileVersion = rslt.Version;

            //バージョンチェック
            if (!string.IsNullOrEmpty(lblFileNameSystem.Text) && (m_barbar != lblFileNameSystem.Text)
                 && (DeviceType == (int)SystemAdmin.eSaDeviceKinds.Recorder))
            {
                // Only when a system file is chosen and the kind is recorder must the system
                // version support the extension unit.
                nRet = verFile.CanVersionUpExtendUnit((SystemAdmin.eSaDeviceKinds)DeviceType, ModelNo, lblFileVerSystem.Text);

                if (!verFile.IsSuccess(nRet))
                {
                    eErrDetails eRet = (eErrDetails)verFile.GetDllErrDetail(nRet);
                    ShowFileErrorMessage(eRet);
                    return;
                }
            }
            else
            {
                // Otherwise the model number is forced to EX104, which the model label then shows.
                m_nModelNo = (int)SystemAdmin.ModelRecorder.EX104;
            }

            lblFileNameExtend.Text = pathFileName;
            lblFileVerExtend.Text = fileVersion.ToUpper();

            // Refreshes the buttons now that an extension file is chosen.
            ChangedDeviceInfoCount(lstVwDevices.Items.Count);

            // The kind is always forced to recorder (0); the model number is either kept from the
            // system file or set to EX104 just above.
            m_nDeviceType = 0;
            lblModel.Text = SharedInstance.GetModelName(SystemAdmin.eSaDeviceKinds.Recorder, m_nModelNo);
            btnAdd.Enabled = true;              // [追加]ボタン
            btnOpenDeviceInfoFile.Enabled = true;//[端末機器の登録情報]開くボタン
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            // The Boolean result is not needed here.
            ClearAll();
        }

        /// <summary>
        /// クリアボタンで消えるもの
        /// </summary>
        private bool ClearAll()
        {
            //クリアするか確認
            if (DialogResult.No == ShowConfirmMsg(
                (int)eErrMsg.ErrConfirmClearAll,
                (int)WordId.PopupTitleConfirmDel,
                MessageBoxButtons.YesNo,                            //ボタン変更
                MessageBoxDefaultButton.Button2))                   //初期ボタン
            {
                // No is the default; declining leaves everything as it was and returns false,
                // which the browse handlers use to abort.
                return false;
            }


            //------------------------------------
            //表示されているもの
            //------------------------------------
            //ファイル
            lblFileNameSystem.Text = m_barbar;
            // All file, version and folder labels go back to the placeholder, so Start is disabled
            // by the count refresh below.
            lblFileNameOS.Text = m_barbar;
            lblFileNameExtend.Text = m_barbar;

            //バージョン
            lblFileVerSystem.Text = m_barbar;
            lblFileVerOS.Text = m_barbar;
            lblFileVerExtend.Text = m_barbar;

            //一括用
            lblSWFolder.Text = m_barbar;

            ////以下表示されてないもの
            //カメラ情報の初期化
            for (int i = 0; i < 143; i++)
            {
                // The same sizes as in the constructor (143, 1, 15) are used: model buckets are
                // emptied and every newest-file entry is set to null, so a later folder scan
                // starts empty.
                if (m_CamTypeModelList != null)
                {
                    if (m_CamTypeModelList[i] != null)
                    {
                        ArrayList camlist = (ArrayList)m_CamTypeModelList[i];
                        camlist.Clear();
                    }
                }
                if (m_CamTypeMaxVersion != null)
                {
                    if (m_CamTypeMaxVersion[i] != null)
                    {
                        m_CamTypeMaxVersion[i] = null;
                    }
                }
            }
            //エンコーダー情報の初期化
            for (int i = 0; i < 1; i++)
            {
                if (m_DecTypeModelList != null)
                {
                    if (m_DecTypeModelList[i] != null)
                    {
                        ArrayList camlist = (ArrayList)m_DecTypeModelList[i];
                        camlist.Clear();
                    }
                }
                if (m_DecTypeMaxVersion != null)
                {
                    if (m_DecTypeMaxVersion[i] != null)
                    {
                        m_DecTypeMaxVersion[i] = null;
                    }
                }
            }
            //録画機情報の初期化
            for (int i = 0; i < 15; i++)
            {
                if (m_RecTypeModelList != null)
                {
                    if (m_RecTypeModelList[i] != null)
                    {
                        ArrayList recslist = (ArrayList)m_RecTypeModelList[i];
                        recslist.Clear();
                    }
                }
                if (m_RecTypeMaxVersion != null)
                {
                    if (m_RecTypeMaxVersion[i] != null)
                    {
                        m_RecTypeMaxVersion[i] = null;
                    }
                }
            }

            // The list and the address hash are cleared together so they stay in step.
            lstVwDevices.Items.Clear();
            // No rows remain, so no error-terminated device remains either.
            ExistErrorTerminatedDevices = false;    // [RETRY]ボタン
            m_IPv4ListItemHash.Clear();
            lblModel.Text = m_barbar;
            // All three file browse buttons are enabled again, whichever mode is selected.
            btnBrowseFileNameSystem.Enabled = true;
            btnBrowseFileNameOS.Enabled = true;
            btnBrowseFileNameExtend.Enabled = true;

            // With 0 rows this disables Start, Save, version check, Edit and Delete and clears the
            // modified flag.
            ChangedDeviceInfoCount(lstVwDevices.Items.Count);
            ShowSelectedDeviceCount(lstVwDevices.Items.Count);

            // Select-all is unchecked and disabled because there are no rows.
            chkBxSelAll.Checked = false;
            chkBxSelAll.CheckState = CheckState.Unchecked;
            chkBxSelAll.Enabled = false;

            // True tells a calling browse handler that the clear went ahead, so it continues.
            return true;
        }

        /// <summary>
        /// errorメッセージの内容
        /// </summary>
        private Dictionary<eErrDetails, eErrMsg> m_errorWordIdTable;

        /// <summary>
        /// Shows the message mapped to a file error detail, or the generic invalid-format message
        /// when the code has no entry in m_errorWordIdTable.
        /// </summary>
        private void ShowFileErrorMessage(eErrDetails errorDetailCode)
        {
            int errorWordId = (int)eErrMsg.ErrPopupMsgInvalidFileFormat;

            // エラーを特定できるもの以外は共通エラーメッセージを使用
            if (m_errorWordIdTable.ContainsKey(errorDetailCode))
            {
                errorWordId = (int)m_errorWordIdTable[errorDetailCode];
            }

            ShowErrMsg(errorWordId, (int)eErrMsg.ErrPopupTitle);
        }

        /// <summary>
        /// エクステンションを選択可能なデバイスタイプ、モデルNOかを返します
        /// </summary>
        private bool CanSelectVersionUpFileOSorExtend(SystemAdmin.eSaDeviceKinds deviceType, int modelNo)
        {
            // True only for recorders other than MAX400, MAX400M, EX904M and EX950TA; every other
            // kind, including the initial -1, returns false.
            bool bRet = false;
            if (deviceType == SystemAdmin.eSaDeviceKinds.Recorder)
            {
                if ((int)SystemAdmin.ModelRecorder.MAX400 != modelNo
                    && (int)SystemAdmin.ModelRecorder.MAX400M != modelNo
                    && (int)SystemAdmin.ModelRecorder.EX904M != modelNo
                    && (int)SystemAdmin.ModelRecorder.EX950TA != modelNo)
                {
                    bRet = true;
                }
            }
            ////録画機以外はfalseを返す
            return bRet;
        }

        /// <summary>
        /// 端末機器登録情報ファイルの読み込み
        /// </summary>
        private void ThreadOpenNetworkInformation(object param)
        {
            // Stays null if loading fails before any records are returned.
            DeviceInfoBasic[] targetDeviceInfos = null;

            try
            {
                //プログレスフォーム作成中で破棄されていなかったら処理
                if (null != m_ProgressForm)
                {
                    // A progress form left over from an earlier run is disposed before a new one
                    // is shown.
                    m_ProgressForm.Dispose();
                    m_ProgressForm = null;
                }

                //プログレスフォームのモーダル表示
                MainApp.MainForm.ShowProgressForm(CmnDefine.ProgressFormStyle.ProgressBar, 30001005, 30001006);

                //プログレスフォームの進捗バーの範囲を指定
                MainApp.MainForm.SetProgressBarRange(0, 10000);

                //プログレスフォームのCancelボタンを無効化
                MainApp.MainForm.EnableNoticeClosingForm(false);

                // 詳細エラーもってるやつをクリア
                MainApp.ErrorInfo.Clear();

                int nRet;
                // Element 0 is the file type and element 1 the path, the order
                // btnOpenDeviceInfoFile_Click builds.
                object[] parameters = (object[])param;

                //ファイル形式の取得とファイル名取得
                SelectTargetDeviceInformationFileForm.FileTypes fileType = (SelectTargetDeviceInformationFileForm.FileTypes)parameters[0];
                string filePath = (string)parameters[1];

                //端末機器登録情報ファイルから端末機器登録情報の読み込みを行う　　
                if (fileType == SelectTargetDeviceInformationFileForm.FileTypes.Csv)
                {
                    // CSV device lists are read directly; any failure throws, which the catch
                    // turns into the load error message.
                    DeviceInfoBasicCsv devInfBasicCsv = new DeviceInfoBasicCsv();

                    nRet = devInfBasicCsv.Load(filePath, ref targetDeviceInfos);

                    if (!devInfBasicCsv.IsSuccess(nRet))
                    {
                        throw new AdminConsoleException(nRet);
                    }
                }
                else
                {
                    // Other files are parsed by FileDeviceProperty, which reports its progress
                    // through CallbackAnalyzeFile.
                    FileDeviceProperty fileDevPro = new FileDeviceProperty();

                    //ファイル解析の進捗状態を受け取るのデリゲートを登録
                    fileDevPro.SetProgressCallback(CallbackAnalyzeFile);

                    FileErrorInformation[] errorInformations = null;

                    // バージョン情報ファイルから端末機器情報の読み込みを行う
                    nRet = fileDevPro.Load(FileDeviceProperty.FileFormat.Csv, filePath, ref targetDeviceInfos, ref errorInformations, 1);

                    // A failed parse is still accepted when it returned records. With no records
                    // it is accepted only when every reported error is an unsupported model, or
                    // when no error list came back.
                    if (!fileDevPro.IsSuccess(nRet))
                    {
                        //0件の場合
                        if ((targetDeviceInfos == null)
                            || (targetDeviceInfos != null
                            && targetDeviceInfos.Length == 0))
                        {
                            //対象外機種のエラーのみの場合は続行する
                            if (errorInformations != null)
                            {
                                foreach (FileErrorInformation vefDevPpt in errorInformations)
                                {
                                    if ((int)eErrDetails.ErrNotSupportModel != (int)vefDevPpt.ErrorCode)
                                    {
                                        // Any other error throws, which is turned into the load
                                        // error popup.
                                        throw new AdminConsoleException(nRet);
                                    }
                                }
                            }
                        }
                    }
                }

                // A non-null empty array still reaches AddDeviceInfomations and clears the list; a
                // null array leaves the list as it was.
                if (null != targetDeviceInfos)
                {
                    AddDeviceInfomations(targetDeviceInfos);
                }
            }
            catch (AdminConsoleException)
            {
                // エラーのフォーム表示
                ShowErrMsg((int)eErrMsg.ErrMsgLoadDevInfoFile, (int)eErrMsg.ErrPopupTitle);
            }
            catch (Exception)
            {
                // エラーのフォーム表示
                ShowErrMsg((int)eErrMsg.ErrMsgLoadDevInfoFile, (int)eErrMsg.ErrPopupTitle);
            }
            finally
            {
                //プログレスバーの終了
                MainApp.MainForm.SetProgressBarPos(10000);

                //プログレスフォームを終了
                MainApp.MainForm.HideProgressForm();
            }
        }

        /// <summary>
        /// 端末機器登録情報の一覧を追加する。
        /// </summary>
        private void AddDeviceInfomations(DeviceInfoBasic[] devInfos)
        {
            // Called from the loading thread, so the call is re-sent through Invoke.
            if (InvokeRequired)
            {
                DelegateAddDeviceInfomations del = new DelegateAddDeviceInfomations(AddDeviceInfomations);
                Object[] parameters = new object[] { devInfos };
                Invoke(del, parameters);
                return;
            }

            //リストクリア
            lstVwDevices.Items.Clear();
            // The old rows and their address keys are removed before loading, so the file replaces
            // the list.
            m_IPv4ListItemHash.Clear();
            // Refreshes the buttons for the now empty list.
            ChangedDeviceInfoCount(lstVwDevices.Items.Count);

            //リストビューのサブイベント外しておいて設定した後戻す
            lstVwDevices.ItemChecked -= eventListViewItemChecked;

            //リストビューアイテム宣言用
            ListViewItem lvItem = null;

            ////csvから読み込んだ台数
            int loadDevInfCount = devInfos.Length;

            //[No] - [0]にindex番号を付加する
            int nNo = 1;

            //リストビューに追加
            for (int i = 0; i < loadDevInfCount && i < 256; i++)
            {
                //IPv4のみ
                if (System.Net.Sockets.AddressFamily.InterNetwork == devInfos[i].IpAddress.AddressFamily)
                {
                    //リストビューインデックス(キー)用IPアドレス
                    int id = ConvertIp.ToInt(devInfos[i].IpAddress.GetAddressBytes());

                    //------------------------
                    //リストビューに映すやつ
                    //------------------------
                    if (!m_IPv4ListItemHash.ContainsKey(id))
                    {
                        // Only the first 256 entries of the file are examined, and IPv6 entries or
                        // repeated addresses among them are skipped, so fewer than 256 rows may
                        // result. The Tag is then replaced with a TargetDeviceInfoVersionUp, the
                        // type ApplyResultToDeviceList casts to.
                        lvItem = CreateListViewByDevInfo(nNo, devInfos[i]);

                        //リストビューアイテムのTagにバージョンアップ用の機器情報を設定
                        lvItem.Tag = new TargetDeviceInfoVersionUp(devInfos[i]);

                        //リストビューアイテムをリストに追加
                        lstVwDevices.Items.Add(lvItem);

                        //BBカメラは対象外表示
                        if (DeviceInfoBasic.IsModelCameraBB((Lorvolin.Bus.AdminConsole.AcCommon.SystemAdmin.ModelCamera)devInfos[i].ModelNo))
                        {
                            // BB model cameras are shown unchecked with the out-of-scope
                            // background.
                            lvItem.Checked = false;
                            lvItem.BackColor = m_TargetDeviceColor;
                        }
                        m_IPv4ListItemHash.Add(id, lvItem);
                        // The number advances only for added rows, so skipped entries leave no
                        // gaps.
                        nNo++;
                    }
                }
            }
            //リストビューのサブイベント付け直して
            lstVwDevices.ItemChecked += eventListViewItemChecked;

            //端末登録件数の表示
            ChangedDeviceInfoCount(lstVwDevices.Items.Count);         
            // After the refresh, which sets the modified flag, loading clears it again because the
            // list matches a file.
            ShowSelectedDeviceCount(lstVwDevices.Items.Count);

            // 保存フラグ
            SettingModifyFlag = false;
            //基底クラスの処理を呼び出す
            base.btnOpenDeviceInfoFile_Click(btnOpenDeviceInfoFile, null);
        }

        #region 機器の取得
        /// <summary>
        /// ファイル解析の進捗状態の変更コールバック
        /// </summary>
        /// <param name="stat"></param>
        /// <param name="progressPercent"></param>
        /// <returns></returns>
        private void CallbackAnalyzeFile(FileDeviceProperty.Status stat, int progressPercent)
        {
            // プログレスバー
            int delta = (int)(10000f * ((float)progressPercent / 100.0f));
            // Maps percent to the 0..10000 bar: 45 percent gives 4500.
            MainApp.MainForm.SetProgressBarPos(delta);
        }
        #endregion //機器の取得

        /// <summary>
        /// バージョンチェック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnVersionCheck_Click(object sender, EventArgs e)
        {
            // Only checked rows are collected.
            TargetDeviceInfos = GetTargetDeviceInfoCollection(TargetDevice.ChkList);

            // Nothing checked: no thread is started.
            if (1 > TargetDeviceInfos.Length)
            {
                return;
            }

            btnStart.Enabled = false;
            btnStart.Enabled = false;

            // The check runs on a worker thread with the collected array.
            Thread thread = new Thread(new ParameterizedThreadStart(ThreadVersionChack));
            thread.Start(TargetDeviceInfos);

            //開始ボタンの有効化
            if (rbBatch.Checked && lblSWFolder.Text != m_barbar)
            {
                // Batch mode with a folder chosen enables Start.
                btnStart.Enabled = true;

            }
            else if (rbChoice.Checked)
            {
                //指定選択時
                //システムファイルチェック
                if ( lblFileNameSystem.Text != m_barbar
                    || lblFileNameOS.Text != m_barbar
                    || lblFileNameExtend.Text != m_barbar)
                {
                    // Choice mode with any of the three files chosen enables Start.
                    btnStart.Enabled = true;
                }
            }
        }

        /// <summary>
        ///       lstビュー　比較文表示
        /// </summary>
        /// <param name="devInfs"></param>
        /// <param name="i"></param>
        /// <param name="check"></param>
        public void lstVwDevicesCheckForm(TargetDeviceInfo[] devInfs, int i, bool check)
        {
            // Called from worker threads, so the call is re-sent through Invoke.
            if (InvokeRequired)
            {
                lstVwDevicesCheckFormDelegate del = new lstVwDevicesCheckFormDelegate(lstVwDevicesCheckForm);
                Object[] parameters = { devInfs, i, check };
                Invoke(del, parameters);
                return;
            }

            // i indexes both devInfs and the list rows, so the array must be in list order.
            lstVwDevices.Items[i].Checked = check;
            lstVwDevices.Items[i].SubItems[2].Text = devInfs[i].ModelName;
            // The MAC is shown with "-" between bytes.
            lstVwDevices.Items[i].SubItems[3].Text = ConvertMAC.ToString(devInfs[i].MacAddr, "-");
            lstVwDevices.Items[i].SubItems[4].Text = devInfs[i].Version;
            lstVwDevices.Items[i].SubItems[5].Text = devInfs[i].SerialNo;

            //ファイルパスの表示
            string filePath = string.Empty;
            // Batch mode shows the path of the newest folder file for the device's kind and model,
            // or "-" when there is none; choice mode always shows "-".
            if (rbBatch.Checked)
            {
                FirmVerUpInfo verUpInf = null;
                if (devInfs[i].DevType == (int)SystemAdmin.eSaDeviceKinds.Camera)
                {
                    // The model number indexes the per-kind table directly; back cameras use the
                    // camera table.
                    verUpInf = (FirmVerUpInfo)m_CamTypeMaxVersion[devInfs[i].ModelNo];
                }
                else if (devInfs[i].DevType == (int)SystemAdmin.eSaDeviceKinds.Encoder)
                {
                    verUpInf = (FirmVerUpInfo)m_DecTypeMaxVersion[devInfs[i].ModelNo];
                }
                else if (devInfs[i].DevType == (int)SystemAdmin.eSaDeviceKinds.BackCamera)
                {
                    verUpInf = (FirmVerUpInfo)m_CamTypeMaxVersion[devInfs[i].ModelNo];
                }
                else if (devInfs[i].DevType == (int)SystemAdmin.eSaDeviceKinds.Recorder)
                {
                    verUpInf = (FirmVerUpInfo)m_RecTypeMaxVersion[devInfs[i].ModelNo];
                }

                if (null != verUpInf)
                {
                    filePath = verUpInf.m_fullPath;
                }
                else
                {
                    filePath = "-";
                }
            }
            else if (rbChoice.Checked)
            {
                filePath = "-";
            }
            // Column 9 is the file path column.
            lstVwDevices.Items[i].SubItems[9].Text = filePath;
        }

        /// <summary>
        /// 対象外機器の表示切り替え
        /// </summary>
        /// <param name="i"></param>
        /// <param name="check"></param>
        public void lstVwDevicesOpForm(int i, bool check)
        {
            // Called from worker threads, so the call is re-sent through Invoke.
            if (InvokeRequired)
            {
                lstVwDevicesOpFormDelegate del = new lstVwDevicesOpFormDelegate(lstVwDevicesOpForm);
                Object[] parameters = { i, check };
                Invoke(del, parameters);
                return;
            }
            // True restores the normal white background; false unchecks the row and gives it the
            // out-of-scope background.
            if (check)
            {
                lstVwDevices.Items[i].BackColor = System.Drawing.Color.White;
            }
            else
            {
                lstVwDevices.Items[i].Checked = false;
                lstVwDevices.Items[i].BackColor = m_TargetDeviceColor;
                lstVwDevices.Items[i].Selected = true;
                lstVwDevices.Items[i].Selected = false;
            }
        }

        /// <summary>
        /// チェック処理用
        /// </summary>
        /// <param name="threadParameter"></param>
        protected void ThreadVersionChack(object threadParameter)
        {
            // Holds the GetInfo result of the device handled last.
            int nRet = 0;

            string strFileListTitle = string.Empty;

            try
            {

                //バージョンチェック開始要求
                m_SaveActionLogFlg = false;

                // With m_SaveActionLogFlg cleared above, the next ClosingProgressForm call skips
                // the save prompt once.
                TargetDeviceInfo[] targetArray = (TargetDeviceInfo[])threadParameter;

                if (null == targetArray)
                {
                    return;
                }

                int nSelectedCount = targetArray.Length;

                if (1 > nSelectedCount)
                {
                    return;
                }

                // ステータスをクリア
                MainApp.ErrorInfo.Clear();

                // プログレスフォーム用（終了ボタンが使えないので終了は制御する）
                MainApp.MainForm.DisposeProgressForm();
                // Any earlier progress form is disposed, then a new one is shown with a device
                // grid like the one in the update thread.
                MainApp.MainForm.ShowProgressForm(CmnDefine.ProgressFormStyle.SeparateActionNum, (int)WordId.PrgressTitleCheck, (int)WordId.PrgressMsgCheck);
                MainApp.MainForm.SetProgressBarRange(0, 10000);
                MainApp.MainForm.SetProgressControlText(CmnDefine.eControls.Grid, 0, CommonForm.GetWord((int)WordId.ColDevIPAddr));
                MainApp.MainForm.SetProgressControlText(CmnDefine.eControls.Grid, 1, CommonForm.GetWord((int)WordId.ColDevModelName));
                MainApp.MainForm.SetProgressControlText(CmnDefine.eControls.Grid, 2, CommonForm.GetWord((int)WordId.ColDevMacAddr));
                MainApp.MainForm.SetProgressControlText(CmnDefine.eControls.Grid, 3, CommonForm.GetWord((int)WordId.DeviceListVersion),150);
                MainApp.MainForm.SetProgressControlText(CmnDefine.eControls.Grid, 4, CommonForm.GetWord((int)WordId.ColDevSerialNo));
                MainApp.MainForm.SetProgressControlText(CmnDefine.eControls.Grid, 5, CommonForm.GetWord((int)WordId.DeviceListErrDetail));

                // プログレスフォームに端末機器を追加
                foreach (TargetDeviceInfo t in targetArray)
                {
                    // Each device is registered on the progress form by kind, model and integer
                    // IP.
                    AddDeviceOnProgressForm((SystemAdmin.eSaDeviceKinds)t.DevType, t.ModelNo, ConvertIp.ToInt(t.IpAddress));
                }

                MainApp.MainForm.SetProgressMaxDeviceCount(nSelectedCount);

                //========================================
                // 開始要求のシリアルコールバック
                //========================================

                m_dtTranStart = DateTime.Now;

                // 開始日時の表示
                string newMsg = string.Format(CmnForm.GetWord((int)WordId.DateTimeStart), m_dtTranStart.ToString());
                MainApp.MainForm.SetProgressControlText(CmnDefine.eControls.Message, newMsg);

                // 終了日時の初期表示
                newMsg = string.Format(CmnForm.GetWord((int)WordId.DateTimeFinish), CmnForm.GetWord((int)WordId.BarBar));
                MainApp.MainForm.SetProgressControlText(CmnDefine.eControls.Log, newMsg);

                // ProgressBarMSGの初期化
                MainApp.MainForm.SetProgressBarRange(0, 10000);
                MainApp.MainForm.SetProgressMsgText(CmnApp.WordCtrl.GetWord((int)WordId.PrgrssMsgPing));

                // The device control object is created on first use.
                if (null == MainApp.DevCtrl)
                {
                    MainApp.DevCtrl = new DeviceControl();
                }

                MainApp.MainForm.SetProgressMsgText(CmnApp.WordCtrl.GetWord((int)WordId.PrgressMsgCheck));

                nRet = -1;

                // プログレスバー関連の宣言
                if (0 < nSelectedCount)
                {
                    //リストビューのサブイベント外しておいて設定した後戻す
                    lstVwDevices.ItemChecked -= eventListViewItemChecked;

                    // Same per-device step as the update: floor(10000 / n).
                    ProgressBarEachIncrementPercent = (int)Math.Floor(10000f / (float)nSelectedCount);

                    //初期化
                    DeviceCtrl.StGetInfo stGetInfo = null;

                    // Devices are handled one after another, each row first reset to the normal
                    // look.
                    for (int index = 0; index < nSelectedCount; index++)
                    {
                        //リストビューを通常表示
                        lstVwDevicesOpForm(index, true);

                        // Each device starts with an empty result text.
                        strFileListTitle = string.Empty;

                        //煩雑化したので再度初期化
                        stGetInfo = null;

                        //対象の取得
                        int nIpAddr = ConvertIp.ToInt(targetArray[index].IpAddress);
                        // Asks the device for its name, version, serial number and MAC with the
                        // row's port and credentials.
                        nRet = DeviceCtrl.GetInfo(nIpAddr, targetArray[index].HttpPort, targetArray[index].UserName, targetArray[index].Password, ref stGetInfo);

                        // Waits two seconds after each query, so 10 devices take at least 20
                        // seconds.
                        System.Threading.Thread.Sleep(2000);

                        ////照合を始める前にバージョン取得結果期待値を比較
                        if (DeviceCtrl.IsSuccess(nRet))
                        {
                            //文字列変換用
                            int nDevType = 0;
                            int nModelNo = 0;


                            // 型名からデバイスタイプ、機種番号の取得
                            DeviceInfoBasic.ChangeModelNo(stGetInfo.name, ref nDevType, ref nModelNo);

                            // The entry takes the kind and model parsed from the reported name,
                            // plus the reported version, serial number and MAC.
                            targetArray[index].DevType = nDevType;
                            targetArray[index].ModelNo = nModelNo;
                            targetArray[index].ModelName = stGetInfo.name;
                            targetArray[index].Version = stGetInfo.ver;
                            targetArray[index].SerialNo = stGetInfo.serialNo;
                            targetArray[index].MacAddr = ConvertMAC.ToByteArry(stGetInfo.mac);

                            //取得成功の結果を設定
                            targetArray[index].Result = 327685000;

                            //プログレスフォームの結果の表示を行う
                            SystemAdmin.DelegateIsSuccess IsSuccess = DeviceCtrl.IsSuccess;
                            // The fixed result code the code stores for a successful fetch is
                            // applied to the list and shown on the progress form as Normal.
                            MainApp.MainForm.ApplyResultToDeviceList(targetArray[index], 10, IsSuccess);
                            MainApp.MainForm.SetDeviceStateOnProgressForm((SystemAdmin.eSaDeviceKinds)targetArray[index].DevType, targetArray[index].ModelNo, ConvertIp.ToInt(targetArray[index].IpAddress), ProgressForm.DeviceStates.Normal, ChangeErrorText(targetArray[index].Result));

                            //この処理ではバージョンのUPはしていないので、バージョンがあがるかどうかfalseで比較
                            bool am1 = false;
                            // am1 records that a folder or system file was chosen in the current
                            // mode; am2 records that a candidate version was found for this
                            // device.
                            bool am2 = false;

                            //一括選択時
                            if (rbBatch.Checked)
                            {
                                //フォルダ選択チェック
                                if ("--" != lblSWFolder.Text)
                                {
                                    am1 = true;
                                }

                            }
                            else if (rbChoice.Checked)
                            {
                                //指定選択時
                                //システムファイルチェック
                                if ("--" != lblFileNameSystem.Text)
                                {
                                    am1 = true;
                                }
                            }
                            else
                            {
                                // With neither mode selected, the row is refreshed and checked.
                                lstVwDevicesCheckForm(targetArray, index, true);
                            }

                            //比較文のどれかだけでもあったら処理継続
                            if (am1)
                            {
                                string strMaxVersion = string.Empty;
                                if (rbBatch.Checked)
                                {
                                    // Batch mode looks up the newest folder file for the device's
                                    // kind and model.
                                    FirmVerUpInfo verupinf = null;

                                    //カメラを対象
                                    if (targetArray[index].DevType == (int)SystemAdmin.eSaDeviceKinds.Camera)
                                    {
                                        //配列から対象のモデルとバージョンを取り出す
                                        verupinf = (FirmVerUpInfo)m_CamTypeMaxVersion[targetArray[index].ModelNo];
                                    }
                                    else if (targetArray[index].DevType == (int)SystemAdmin.eSaDeviceKinds.Encoder)
                                    {
                                        //配列から対象のモデルとバージョンを取り出す
                                        verupinf = (FirmVerUpInfo)m_DecTypeMaxVersion[targetArray[index].ModelNo];
                                    }
                                    else if (targetArray[index].DevType == (int)SystemAdmin.eSaDeviceKinds.BackCamera)
                                    {
                                        //配列から対象のモデルとバージョンを取り出す
                                        verupinf = (FirmVerUpInfo)m_CamTypeMaxVersion[targetArray[index].ModelNo];
                                    }
                                    //録画機の場合
                                    else if (targetArray[index].DevType == (int)SystemAdmin.eSaDeviceKinds.Recorder)
                                    {
                                        //配列から対象のモデルとバージョンを取り出す
                                        verupinf = (FirmVerUpInfo)m_RecTypeMaxVersion[targetArray[index].ModelNo];
                                    }
                                    else
                                    {
                                        // Other kinds have no table; the row is refreshed,
                                        // unchecked and treated as having no file.
                                        lstVwDevicesCheckForm(targetArray, index, false);
                                    }

                                    //対象のファイルが無い場合、処理を継続しない
                                    if (verupinf == null)
                                    {
                                        // No file for this model: the row gets the no-file text
                                        // and is unchecked further down.
                                        strFileListTitle = CmnApp.WordCtrl.GetWord((int)eErrMsg.ErrFolderFirmFileNon);
                                        am2 = false;
                                    }
                                    else
                                    {
                                        strMaxVersion = verupinf.m_Version;
                                        am2 = true;
                                    }
                                }
                                else if (rbChoice.Checked)
                                {
                                    // Despite their names, major receives the kind and minor the
                                    // model number parsed from the model label.
                                    int major = 0;
                                    int minor = 0;

                                    int temp1 = 0;

                                    //選択ファイルの型名からデバイスタイプ、機種番号を取得
                                    DeviceInfoBasic.ChangeModelNo(lblModel.Text, ref major, ref minor);

                                    //対象の機器とDeviceTypeとModelNoが一致したら
                                    string FileExtEnsion = Path.GetExtension(lblFileNameSystem.Text);
                                    // Only devices of the same kind are compared; the system file
                                    // extension must be exactly ".img" or ".tgz" here.
                                    if (targetArray[index].DevType == major)
                                    {
                                        if (FileExtEnsion == ".img" || FileExtEnsion == ".tgz")
                                        {
                                            temp1 = minor;
                                            bool isFriendFirmware = false;

                                            //端末の同時バージョンアップのバージョンチェック部分と同じ
                                            isFriendFirmware = DeviceCtrl.IsFriendFirmwareType((SystemAdmin.eSaDeviceKinds)major, targetArray[index].ModelNo, temp1);

                                            // The device's own model number must equal the file's,
                                            // or the file must be friend firmware for it.
                                            if (nModelNo == temp1
                                                || isFriendFirmware)
                                            {
                                                strMaxVersion = lblFileVerSystem.Text;
                                                am2 = true;
                                            }
                                            else
                                            {
                                                am2 = false;
                                            }
                                        }
                                    }
                                }


                                //先程取得した比較文あったら
                                if (am2)
                                {
                                    //比較文の内容を数値に変換
                                    int Befmajor = 0;
                                    // The candidate version splits into the Aft numbers and the
                                    // device's version into the Bef numbers; empty text leaves
                                    // 0/0.
                                    int Befminor = 0;

                                    int Aftmajor = 0;
                                    int Aftminor = 0;

                                    //比較文
                                    if (0 < strMaxVersion.Length)
                                    {
                                        DeviceCtrl.SplitVersion(strMaxVersion, ref Aftmajor, ref Aftminor);
                                    }

                                    //機器に実装されているもの
                                    strMaxVersion = targetArray[index].Version;
                                    if (0 < strMaxVersion.Length)
                                    {
                                        DeviceCtrl.SplitVersion(strMaxVersion, ref Befmajor, ref Befminor);
                                    }

                                    //対象バージョンが不明の場合はチェックを入れる
                                    if (0 == Aftmajor && 0 == Aftminor)
                                    {
                                        //初期化
                                        lstVwDevicesCheckForm(targetArray, index, true);
                                    }
                                    //対象バージョンより機器のバージョンが小さい場合は機器のバージョンを更新
                                    else if (Befmajor < Aftmajor)
                                    {
                                        // A higher candidate major version checks the row.
                                        lstVwDevicesCheckForm(targetArray, index, true);
                                    }
                                    //メジャーバージョンが一致した場合はマイナーナンバーを確認
                                    else if (Befmajor == Aftmajor)
                                    {
                                        //機器バージョンより対象のバージョンが大きい場合
                                        if (Befminor < Aftminor)
                                        {
                                            // Equal major numbers: (2, 5) installed against (2,
                                            // 10) candidate checks the row.
                                            lstVwDevicesCheckForm(targetArray, index, true);
                                        }
                                        else
                                        {
                                            //リビジョンはチェックいれない
                                            lstVwDevicesCheckForm(targetArray, index, false);
                                        }
                                    }
                                    //それ以外はチェック入れない
                                    else
                                    {
                                        lstVwDevicesCheckForm(targetArray, index, false);
                                    }
                                }
                                else
                                {
                                    // No candidate version was found: the row is refreshed and
                                    // unchecked.
                                    lstVwDevicesCheckForm(targetArray, index, false);
                                }
                            }
                            else
                            {
                                // Without a chosen source the row is simply refreshed and checked.
                                lstVwDevicesCheckForm(targetArray, index, true);
                            }

                            //BBカメラは対象外表示
                            if (DeviceInfoBasic.IsModelCameraBB((Lorvolin.Bus.AdminConsole.AcCommon.SystemAdmin.ModelCamera)targetArray[index].ModelNo))
                            {
                                // BB model cameras are shown unchecked with the out-of-scope
                                // background.
                                lstVwDevicesOpForm(index, false);
                            }
                        }
                        else
                        {
                            //機器情報の取得に失敗
                            lstVwDevicesCheckForm(targetArray, index, false);

                            // The row is refreshed and unchecked first, then a fixed literal
                            // result code is stored and applied to the list.
                            targetArray[index].Result = 328930186;
                            SystemAdmin.DelegateIsSuccess IsSuccess = DeviceCtrl.IsSuccess;
                            MainApp.MainForm.ApplyResultToDeviceList(targetArray[index], 10, IsSuccess);
                            // The progress state is set to Normal here; the Error state follows
                            // below from IsSucceededDeviceResult.
                            MainApp.MainForm.SetDeviceStateOnProgressForm((SystemAdmin.eSaDeviceKinds)targetArray[index].DevType, targetArray[index].ModelNo, ConvertIp.ToInt(targetArray[index].IpAddress), ProgressForm.DeviceStates.Normal, ChangeErrorText(targetArray[index].Result));
                        }

                        // ProgressBarのステータス送信                
                        if (SystemAdmin.eProgressDeviceStates.Progress == targetArray[index].DeviceState)
                        {
                            SetDeviceStateOnProgressForm(ProgressForm.DeviceStates.Progress, targetArray[index]);
                        }

                        ProgressForm.DeviceStates devSts = ProgressForm.DeviceStates.Normal;

                        // An unsuccessful result replaces any no-file text with the info failure
                        // text and shows Error on the progress form.
                        if (!IsSucceededDeviceResult(targetArray[index].Result))
                        {
                            strFileListTitle = CmnApp.WordCtrl.GetWord((int)eErrMsg.ErrGetInfoNG);

                            devSts = ProgressForm.DeviceStates.Error;
                        }
                        SetDeviceStateOnProgressForm(devSts, targetArray[index], strFileListTitle);
                        // Advances the bar by one device step.
                        ProgressIncrementPercent(ProgressBarEachIncrementPercent);

                        //ファイルの正当性チェック結果の表示
                        lstVwFileErrForm(index, 10, strFileListTitle);
                    }  //for

                    //リストビューのサブイベント付け直して
                    lstVwDevices.ItemChecked += eventListViewItemChecked;

                }

                //プログレスフォーム操作要求
                MainApp.MainForm.EnableProgressFromClose(true);

                //========================================
                // 終了要求のシリアルコールバック
                //========================================

                m_dtTranFinish = DateTime.Now;

                // 終了日時の表示
                newMsg = string.Format(CmnForm.GetWord((int)WordId.DateTimeFinish), m_dtTranFinish.ToString());
                // The finish time appears on the progress form.
                MainApp.MainForm.SetProgressControlText(CmnDefine.eControls.Log, newMsg);

                // アクティブ化
                MainApp.MainForm.PlayProgressAnimation(false);
                MainApp.MainForm.SetProgressTitle(CmnForm.GetWord((int)WordId.CompletedCheckFirmwareTitle));
                MainApp.MainForm.SetProgressMsgText(CmnForm.GetWord((int)WordId.CompletedCheckFirmwareMessage));

                //エラーが存在しているとき
                if (!DeviceCtrl.IsSuccess(nRet))
                {
                    // On failure a new TargetDeviceInfo built from each entry is kept in
                    // m_bakTargetDeviceInfos, and the result log is written into DataPath.
                    m_bakTargetDeviceInfos = new TargetDeviceInfo[targetArray.Length];
                    for (int ix = 0; ix < targetArray.Length; ix++)
                    {
                        TargetDeviceInfo devInf = new TargetDeviceInfo(targetArray[ix]);
                        m_bakTargetDeviceInfos[ix] = devInf;
                    }
                    if (!SaveResultLogFile(Path.Combine(SharedInstance.DataPath, AppLogFileCtrl.CreateLogFileName(CommonForm.GetWord((int)WordId.AppLogFileNameKeyword), m_dtTranStart))))
                    {
                        MainApp.MainForm.ShowErrMsg((int)eErrMsg.ErrSaveActionLogFile, (int)eErrMsg.ErrPopupTitle);
                    }
                }

                // Fills the bar regardless of how many steps were added.
                MainApp.MainForm.SetProgressBarPos(10000);

                // アクティブ化
                MainApp.MainForm.EnableControl(CmnDefine.eControls.LocSetupDevGrid, true);

                if (DeviceCtrl.IsSuccess(nRet))
                {
                    // 更新完了
                    MainApp.MainForm.ShowMsg(CommonForm.GetWord((int)WordId.PopupMsgFinish),
                                             CommonForm.GetWord((int)WordId.PopupTitleFinish));
                }
                else
                {
                    // The last result text is used as the popup message.
                    ShowErrMsg(strFileListTitle, CmnApp.WordCtrl.GetWord((int)eErrMsg.ErrPopupTitle));
                }

                // Records whether any row ended in error.
                ExistErrorTerminatedDevices = CheckErrorTerminatedDevices();

                
            }
            catch
            {
                // エラーのフォーム表示
                ShowErrMsg((int)eErrMsg.ErrPopupTitle, (int)eErrMsg.ErrPopupTitle);

                //フォルダ表示の初期化
                lstVwFileAllErrForm();

                //プログレスフォーム操作要求
                MainApp.MainForm.EnableProgressFromClose(true);

                //========================================
                // 終了要求のシリアルコールバック
                //========================================

                m_dtTranFinish = DateTime.Now;

                // 終了日時の表示
                string newMsg = string.Format(CmnForm.GetWord((int)WordId.DateTimeFinish), m_dtTranFinish.ToString());
                // On an exception the progress form is still completed and the folder label reset,
                // so the form leaves its busy state.
                MainApp.MainForm.SetProgressControlText(CmnDefine.eControls.Log, newMsg);

                // アクティブ化
                MainApp.MainForm.PlayProgressAnimation(false);
                MainApp.MainForm.SetProgressTitle(CmnForm.GetWord((int)WordId.CompletedCheckFirmwareTitle));
                MainApp.MainForm.SetProgressMsgText(CmnForm.GetWord((int)WordId.CompletedCheckFirmwareMessage));
                MainApp.MainForm.SetProgressBarPos(10000);

                // アクティブ化
                MainApp.MainForm.EnableControl(CmnDefine.eControls.LocSetupDevGrid, true);

                ExistErrorTerminatedDevices = CheckErrorTerminatedDevices();
            }
        }

        //---------
        //参照選択
        //---------

        /// <summary>
        /// 端末リストの指定カラムの表示
        /// </summary>
        /// <param name="i"></param>
        /// <param name="Column"></param>
        /// <param name="View"></param>
        public void lstVwFileErrForm(int i, int Column, string View)
        {
            // Called from worker threads, so the call is re-sent through Invoke.
            if (InvokeRequired)
            {
                lstVwFileErrFormDelegate del = new lstVwFileErrFormDelegate(lstVwFileErrForm);
                Object[] parameters = { i, Column, View };
                Invoke(del, parameters);
                return;
            }

            // Writes the text into the given column of row i; column 10 is the result column.
            lstVwDevices.Items[i].SubItems[Column].Text = View;
        }

        /// <summary>
        /// CheckedChanged also fires when the radio is unchecked, so these resets run on every mode
        /// switch: file labels go back to the placeholder and the newest-file tables are emptied.
        /// </summary>
        private void rbBatch_CheckedChanged(object sender, EventArgs e)
        {
            //チェック操作時初期化してフォルダを参照で選べるように
            lblFileNameSystem.Text = lblFileNameOS.Text = lblFileNameExtend.Text = lblModel.Text = m_barbar;
            btnBrowseSWFolder.Enabled = true;
            btnBrowseFileNameSystem.Enabled = false;
            btnBrowseFileNameOS.Enabled = false;
            btnBrowseFileNameExtend.Enabled = false;
            btnStart.Enabled = false;
            //カメラ情報の初期化
            for (int i = 0; i < 143; i++)
            {
                // Same clearing as ClearAll, with the same sizes.
                if (m_CamTypeModelList != null)
                {
                    if (m_CamTypeModelList[i] != null)
                    {
                        ArrayList camlist = (ArrayList)m_CamTypeModelList[i];
                        camlist.Clear();
                    }
                }
                if (m_CamTypeMaxVersion != null)
                {
                    if (m_CamTypeMaxVersion[i] != null)
                    {
                        m_CamTypeMaxVersion[i] = null;
                    }
                }
            }
            //エンコーダー情報の初期化
            for (int i = 0; i < 1; i++)
            {
                if (m_DecTypeModelList != null)
                {
                    if (m_DecTypeModelList[i] != null)
                    {
                        ArrayList camlist = (ArrayList)m_DecTypeModelList[i];
                        camlist.Clear();
                    }
                }
                if (m_DecTypeMaxVersion != null)
                {
                    if (m_DecTypeMaxVersion[i] != null)
                    {
                        m_DecTypeMaxVersion[i] = null;
                    }
                }
            }
            //録画機情報の初期化
            for (int i = 0; i < 15; i++)
            {
                if (m_RecTypeModelList != null)
                {
                    if (m_RecTypeModelList[i] != null)
                    {
                        ArrayList recslist = (ArrayList)m_RecTypeModelList[i];
                        recslist.Clear();
                    }
                }
                if (m_RecTypeMaxVersion != null)
                {
                    if (m_RecTypeMaxVersion[i] != null)
                    {
                        m_RecTypeMaxVersion[i] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Switching to choice mode resets the folder and enables the three file browse buttons.
        /// </summary>
        private void rbChoice_CheckedChanged(object sender, EventArgs e)
        {
            //チェック操作時初期化してファイルを参照で選べるように
            lblSWFolder.Text = m_barbar;

            btnBrowseSWFolder.Enabled = false;
            btnBrowseFileNameSystem.Enabled = true;
            btnBrowseFileNameOS.Enabled = true;
            btnBrowseFileNameExtend.Enabled = true;
        }


        /// <summary>
        /// フォルダ表示の初期化
        /// </summary>
        public void lstVwFileAllErrForm()
        {
            // Called from worker threads, so the call is re-sent through Invoke.
            if (InvokeRequired)
            {
                Invoke(new lstVwFileAllErrFormDelegate(lstVwFileAllErrForm));
                return;
            }
            lblSWFolder.Text = m_barbar;
        }

        /// <summary>
        /// 機器情報からリストビューアイテムを作成する
        /// </summary>
        /// <param name="nIdx">No</param>
        /// <param name="devInfo">機器情報</param>
        /// <returns>リストビューアイテム</returns>
        protected ListViewItem CreateListViewByDevInfo(int nIdx, DeviceInfoBasic devInfo)
        {
            // The number is padded to width 3 so text sorting matches numeric order.
            ListViewItem lvItem = new ListViewItem(String.Format("{0,3:D}", nIdx));
            // New rows start checked, which is why callers detach ItemChecked around bulk adds.
            lvItem.Checked = true;
            lvItem.SubItems.Add(ConvertIp.ToString(devInfo.IpAddress.GetAddressBytes()));
            lvItem.SubItems.Add(devInfo.ModelName);
            lvItem.SubItems.Add(ConvertMAC.ToString(devInfo.MacAddr, "-"));
            lvItem.SubItems.Add(devInfo.Version);
            lvItem.SubItems.Add(devInfo.SerialNo);
            lvItem.SubItems.Add(devInfo.UserName);
            lvItem.SubItems.Add(Convert.ToString(devInfo.HttpPort));
            // Index 8, the hidden FTP port column.
            lvItem.SubItems.Add(Convert.ToString(devInfo.FtpPort));
            // Index 9 file path starts as "-"; index 10 result starts empty.
            lvItem.SubItems.Add("-");
            lvItem.SubItems.Add(string.Empty);
            // The Tag is a new TargetDeviceInfo built from the record, not the record itself.
            lvItem.Tag = new TargetDeviceInfo(devInfo);
            return lvItem;
        }

        /// <summary>
        /// Scans the chosen folder for firmware files, keeps the newest file for each kind and
        /// model in the three tables, then checks or unchecks the given rows against them; called
        /// on a worker thread from btnBrowseSWFolder_Click.
        /// </summary>
        protected void ThreadFirmwareFolder(object threadParameter)
        {
            string strFileListTitle = string.Empty;


            ////中にいるスレッドなので、スレッドセーフ必須です

            try
            {
                //バージョンチェック開始要求
                m_SaveActionLogFlg = false;

                // ステータスをクリア
                MainApp.ErrorInfo.Clear();

                // プログレスフォーム用（終了ボタンが使えないので終了は制御する）
                MainApp.MainForm.DisposeProgressForm();
                // An animated progress form is shown while files are read.
                MainApp.MainForm.ShowProgressForm(CmnDefine.ProgressFormStyle.Animation, (int)WordId.PrgressTitleFileRead, (int)WordId.PrgressMsgFileRead);

                //対象のファイルを選択

                int nFileTgzNum;
                // .img files are searched in all subfolders, and .tgz files likewise on the next
                // line.
                string[] SWRecorders = System.IO.Directory.GetFiles(lblSWFolder.Text, "*.img", System.IO.SearchOption.AllDirectories);
                string[] SWCameras = System.IO.Directory.GetFiles(lblSWFolder.Text, "*.tgz", System.IO.SearchOption.AllDirectories);

                nFileTgzNum = SWRecorders.Length + SWCameras.Length;

                int recLength = SWRecorders.Length;

                // The .tgz paths are appended after the .img paths: 2 .img and 3 .tgz files give 5
                // entries, .img first.
                System.Array.Resize(ref SWRecorders, recLength + SWCameras.Length);

                //.imgと.tgzを連結
                System.Array.Copy(SWCameras, 0, SWRecorders, recLength, SWCameras.Length);


                ////指定フォルダ内のファイルの総数
                if (0 == nFileTgzNum)
                {
                    // An empty folder shows an error and resets the folder label; the row pass
                    // below still runs, with no file for any model.
                    ShowErrMsg((int)eErrMsg.ErrFolderFirmFileNon, (int)eErrMsg.ErrPopupTitle);
                    ////フォルダ表示の初期化
                    lstVwFileAllErrForm();
                }

                // Counts table slots filled for the first time, not files read; the scan stops
                // once it exceeds 200.
                int nFileIndex = 0;
                for (int index = 0; index < nFileTgzNum; index++)
                {
                    if (200 < nFileIndex)
                    {
                        break;
                    }

                    FirmVerUpInfo FirmVercheck = new FirmVerUpInfo();

                    FirmVercheck.m_fullPath = SWRecorders[index];

                    FirmVercheck.m_fileName = Path.GetFileName(SWRecorders[index]);

                    VersionUpFile verFile = new VersionUpFile(FirmVercheck.m_fullPath);

                    ResultCheckFirmwareFileName rslt = null;
                    // Every file is validated as a system file; invalid files are skipped without
                    // a message.
                    int nRet = verFile.CheckValidFormatVersionUpFile(VersionUpFile.VersionUpFileType.System, ref rslt);

                    if (!verFile.IsSuccess(nRet))
                    {
                        //不正なファイルはスルーする
                        verFile.GetDllErrDetail(nRet);
                    }
                    else
                    {
                        string fileVersion = string.Empty;

                        // .tgzの場合にはバージョン取得ロジックの場合分けが必要
                        string ext = Path.GetExtension(FirmVercheck.m_fileName);

                        // A .tgz must belong to a recorder, otherwise an error is shown for that
                        // file and it is skipped; its version is read from the file and replaces
                        // rslt.Version.
                        if (String.Compare(".tgz", ext, true) == 0)
                        {
                            // デバイス種類が録画機以外はエラー
                            if (rslt.DeviceType != SystemAdmin.eSaDeviceKinds.Recorder)
                            {
                                ShowErrMsg((int)eErrMsg.ErrPopupMsgInvalidFileFormat, (int)eErrMsg.ErrPopupTitle);
                                continue;
                            }
                            nRet = verFile.GetVersion(VersionUpFile.VersionUpFileType.System, (SystemAdmin.ModelRecorder)rslt.ModelNo, ref fileVersion);

                            if (!verFile.IsSuccess(nRet))
                            {
                                verFile.GetDllErrDetail(nRet);
                                continue;
                            }
                            rslt.Version = fileVersion;
                        }

                        //バージョン情報の取得
                        if (rslt.Version != string.Empty)
                        {
                            // A version from the file is used first; otherwise it is taken from
                            // the parent folder name.
                            FirmVercheck.m_Version = rslt.Version;
                        }
                        else
                        {
                            //親フォルダから取得
                            string[] fullname = FirmVercheck.m_fullPath.Split('\\', '/');
                            // The parent folder is the second-to-last path part:
                            // "D:\fw\pkg\cam_a.tgz" gives "pkg".
                            string foldername = fullname[fullname.Length - 2];

                            //ファイルからバージョンを読み込めない場合、フォルダー名に書かれているVersionを取得する
                            VersionUpFile vuFile = new VersionUpFile(foldername);

                            //機器種別のチェック
                            ResultCheckFirmwareFolderName FirmFoldercheck = null;
                            // The folder name is parsed; if that fails or yields no version, the
                            // multi-model format is tried.
                            nRet = vuFile.CheckValidFormatVersionUpFolder(ref FirmFoldercheck);

                            if (!verFile.IsSuccess(nRet) || FirmFoldercheck.Version == string.Empty)
                            {
                                FirmFoldercheck = null;
                                nRet = vuFile.CheckValidFormatVersionUpFolder_Multi(ref FirmFoldercheck);

                                if (!verFile.IsSuccess(nRet))
                                {
                                    verFile.GetDllErrDetail(nRet);
                                }
                            }

                            //フォルダー名にあるバージョン情報
                            if (FirmFoldercheck != null)
                            {
                                // With no parse result the file gets an empty version, which
                                // splits to 0/0.
                                FirmVercheck.m_Version = FirmFoldercheck.Version;
                            }
                            else
                            {
                                FirmVercheck.m_Version = string.Empty;
                            }
                        }

                        //ファイル名をアンダーバーで切り分けて、モデル情報を追加する
                        string filename = FirmVercheck.m_fileName;
                        // The model name is the text before the first underscore: "ABC_1.00.img"
                        // gives "ABC".
                        string[] filenamerapping = filename.Split('_');

                        //アンダーバーで切って結果が一件以上のものをピックアップ
                        if (1 <= filenamerapping.Length)
                        {
                            //数値変換用
                            int devType = -1;
                            int modelNo = -1;

                            // Files whose name prefix does not convert to a kind and model are
                            // skipped.
                            if (DeviceInfoBasic.ChangeModelNo(filenamerapping[0], ref devType, ref modelNo))
                            {
                                // 録画機の場合
                                if (0 == devType)
                                {
                                    //互換ファームかを調べます
                                    bool ver = false;

                                    //以下録画機を検索
                                    for (int i = 0; i < 15; i++)
                                    {
                                        // One recorder file can fill several slots: each of the 15
                                        // models it equals or is friend firmware for.
                                        ver = DeviceCtrl.IsFriendFirmwareType((SystemAdmin.eSaDeviceKinds)devType, modelNo, i);

                                        //同じ機種か互換ファームならば
                                        if (modelNo == i
                                            || ver)
                                        {
                                            //格納されているファイルが無い場合
                                            if (null == m_RecTypeMaxVersion[i])
                                            {
                                                // A slot filled for the first time counts toward the
                                                // 200 limit.
                                                nFileIndex++;

                                                //こっちをメモリに記憶して、次回以降の比較に
                                                m_RecTypeMaxVersion[i] = FirmVercheck;
                                            }
                                            else
                                            {
                                                FirmVerUpInfo devmax = (FirmVerUpInfo)m_RecTypeMaxVersion[i];
                                                string strMaxVersion = string.Empty;
                                                int Aftmajor = 0;
                                                int Aftminor = 0;
                                                int Befmajor = 0;
                                                int Befminor = 0;

                                                // The stored file's version splits into Bef and the
                                                // new file's into Aft; the higher pair wins, so (1,
                                                // 20) is replaced by (1, 30) or (2, 0).
                                                strMaxVersion = devmax.m_Version;

                                                //以前のものをスプリット
                                                if (0 < strMaxVersion.Length)
                                                {
                                                    DeviceCtrl.SplitVersion(strMaxVersion, ref Befmajor, ref Befminor);
                                                }

                                                strMaxVersion = FirmVercheck.m_Version;

                                                //今回のものをスプリット
                                                if (0 < strMaxVersion.Length)
                                                {
                                                    DeviceCtrl.SplitVersion(strMaxVersion, ref Aftmajor, ref Aftminor);
                                                }

                                                //比較して大きい物をメモリに格納する
                                                if (Befmajor < Aftmajor)
                                                {
                                                    m_RecTypeMaxVersion[i] = FirmVercheck;
                                                }
                                                else if (Befmajor == Aftmajor && Befminor < Aftminor)
                                                {
                                                    m_RecTypeMaxVersion[i] = FirmVercheck;
                                                }
                                                //バージョンもファイル名も同じだった場合は最終更新時刻が
                                                //新しいものに直す
                                                else if (Befmajor == Aftmajor && Befminor == Aftminor && devmax.m_fileName == FirmVercheck.m_fileName)
                                                {
                                                    // Same version and same file name: the file with the
                                                    // later write time wins and records that time in
                                                    // m_update.
                                                    DateTime beftime = System.IO.File.GetLastWriteTime(devmax.m_fullPath);
                                                    DateTime afttimje = System.IO.File.GetLastWriteTime(FirmVercheck.m_fullPath);
                                                    if (afttimje > beftime)
                                                    {
                                                        FirmVercheck.m_update = afttimje.ToString();
                                                        m_RecTypeMaxVersion[i] = FirmVercheck;
                                                    }
                                                }

                                            }

                                        }
                                    }
                                }
                                //カメラを検索
                                else if (1 == devType)
                                {
                                    //互換ファームかを調べます
                                    bool ver = false;

                                    //以下カメラを検索
                                    for (int i = 0; i < 143; i++)
                                    {
                                        // Same selection for the 143 camera models; the
                                        // same-version test here is a separate if, which acts like
                                        // the recorder's else-if because equal versions rule out
                                        // both earlier branches.
                                        ver = DeviceCtrl.IsFriendFirmwareType((SystemAdmin.eSaDeviceKinds)devType, modelNo, i);


                                        //同じ機種か互換ファームならば
                                        if (modelNo == i
                                            || ver)
                                        {
                                            //格納されているファイルが無い場合
                                            if (null == m_CamTypeMaxVersion[i])
                                            {
                                                nFileIndex++;

                                                //こっちをメモリに記憶して、次回以降の比較に
                                                m_CamTypeMaxVersion[i] = FirmVercheck;
                                            }
                                            else
                                            {
                                                FirmVerUpInfo devmax = (FirmVerUpInfo)m_CamTypeMaxVersion[i];
                                                string strMaxVersion = string.Empty;
                                                int Aftmajor = 0;
                                                int Aftminor = 0;
                                                int Befmajor = 0;
                                                int Befminor = 0;

                                                strMaxVersion = devmax.m_Version;

                                                //以前のものをスプリット
                                                if (0 < strMaxVersion.Length)
                                                {
                                                    DeviceCtrl.SplitVersion(strMaxVersion, ref Befmajor, ref Befminor);
                                                }

                                                strMaxVersion = FirmVercheck.m_Version;

                                                //今回のものをスプリット
                                                if (0 < strMaxVersion.Length)
                                                {
                                                    DeviceCtrl.SplitVersion(strMaxVersion, ref Aftmajor, ref Aftminor);
                                                }

                                                //比較して大きい物をメモリに格納する
                                                if (Befmajor < Aftmajor)
                                                {
                                                    m_CamTypeMaxVersion[i] = FirmVercheck;
                                                }
                                                else if ((Befmajor == Aftmajor) && (Befminor < Aftminor))
                                                {
                                                    m_CamTypeMaxVersion[i] = FirmVercheck;
                                                }

                                                //バージョンもファイル名も同じだった場合は最終更新時刻が
                                                //新しいものに直す
                                                if (Befmajor == Aftmajor && Befminor == Aftminor && devmax.m_fileName == FirmVercheck.m_fileName)
                                                {
                                                    DateTime beftime = System.IO.File.GetLastWriteTime(devmax.m_fullPath);
                                                    DateTime afttimje = System.IO.File.GetLastWriteTime(FirmVercheck.m_fullPath);
                                                    if (afttimje > beftime)
                                                    {
                                                        FirmVercheck.m_update = afttimje.ToString();
                                                        m_CamTypeMaxVersion[i] = FirmVercheck;
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }
                                else if (3 == devType)
                                {
                                    //互換ファームかを調べます
                                    bool ver = false;

                                    //以下エンコーダーを検索
                                    for (int i = 0; i < 1; i++)
                                    {
                                        // Same selection for the single encoder slot.
                                        ver = DeviceCtrl.IsFriendFirmwareType((SystemAdmin.eSaDeviceKinds)devType, modelNo, i);


                                        //同じ機種か互換ファームならば
                                        if (modelNo == i || ver)
                                        {
                                            //格納されているファイルが無い場合
                                            if (null == m_DecTypeMaxVersion[i])
                                            {
                                                nFileIndex++;

                                                //こっちをメモリに記憶して、次回以降の比較に
                                                m_DecTypeMaxVersion[i] = FirmVercheck;
                                            }
                                            else
                                            {
                                                FirmVerUpInfo devmax = (FirmVerUpInfo)m_DecTypeMaxVersion[i];
                                                string strMaxVersion = string.Empty;
                                                int Aftmajor = 0;
                                                int Aftminor = 0;
                                                int Befmajor = 0;
                                                int Befminor = 0;

                                                strMaxVersion = devmax.m_Version;

                                                //以前のものをスプリット
                                                if (0 < strMaxVersion.Length)
                                                {
                                                    DeviceCtrl.SplitVersion(strMaxVersion, ref Befmajor, ref Befminor);
                                                }

                                                strMaxVersion = FirmVercheck.m_Version;

                                                //今回のものをスプリット
                                                if (0 < strMaxVersion.Length)
                                                {
                                                    DeviceCtrl.SplitVersion(strMaxVersion, ref Aftmajor, ref Aftminor);
                                                }

                                                //比較して大きい物をメモリに格納する
                                                if (Befmajor < Aftmajor)
                                                {
                                                    m_DecTypeMaxVersion[i] = FirmVercheck;
                                                }
                                                else if (Befmajor == Aftmajor && Befminor < Aftminor)
                                                {
                                                    m_DecTypeMaxVersion[i] = FirmVercheck;
                                                }

                                                //バージョンもファイル名も同じだった場合は最終更新時刻が
                                                //新しいものに直す
                                                if (Befmajor == Aftmajor && Befminor == Aftminor && devmax.m_fileName == FirmVercheck.m_fileName)
                                                {
                                                    DateTime beftime = System.IO.File.GetLastWriteTime(devmax.m_fullPath);
                                                    DateTime afttimje = System.IO.File.GetLastWriteTime(FirmVercheck.m_fullPath);
                                                    if (afttimje > beftime)
                                                    {
                                                        FirmVercheck.m_update = afttimje.ToString();
                                                        m_DecTypeMaxVersion[i] = FirmVercheck;
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                //中にある機器のリストビューの更新を行う
                TargetDeviceInfo[] targetArray = null;

                // A null parameter skips the row pass, and the progress form is hidden at the end.
                if ((TargetDeviceInfo[])threadParameter != null)
                {
                    targetArray = (TargetDeviceInfo[])threadParameter;
                }



                //リストビューにファイル登録用のチェックの送出を行う
                if (targetArray != null)
                {
                    //リストビューのサブイベント外しておいて設定した後戻す
                    lstVwDevices.ItemChecked -= eventListViewItemChecked;

                    ////選択されたリストの台数
                    int listcount = targetArray.Length;

                    //数がなければ処理終わりにするだけ
                    if (0 >= listcount)
                    {
                        // No rows: the handler is attached again and the progress form hidden
                        // before returning.
                        lstVwDevices.ItemChecked += eventListViewItemChecked;
                        MainApp.MainForm.HideProgressForm();
                        return;
                    }

                    //以下リストビューのチェック
                    for (int index = 0; index < listcount; index++)
                    {
                        // Each row starts with empty result text; rows whose ModelName is empty
                        // skip the comparison and keep that text.
                        strFileListTitle = string.Empty;

                        ////機器情報を取得済みのものについて比較します。
                        if (targetArray[index].ModelName != string.Empty)
                        {
                            FirmVerUpInfo devinf = null;

                            //比較対象がある場合
                            string compverlabel = string.Empty;

                            //カメラを対象
                            if (targetArray[index].DevType == (int)SystemAdmin.eSaDeviceKinds.Camera)
                            {
                                //配列から対象のモデルとバージョンを取り出す
                                devinf = (FirmVerUpInfo)m_CamTypeMaxVersion[targetArray[index].ModelNo];
                            }
                            else if (targetArray[index].DevType == (int)SystemAdmin.eSaDeviceKinds.Encoder)
                            {
                                //配列から対象のモデルとバージョンを取り出す
                                devinf = (FirmVerUpInfo)m_DecTypeMaxVersion[targetArray[index].ModelNo];
                            }
                            else if (targetArray[index].DevType == (int)SystemAdmin.eSaDeviceKinds.BackCamera)
                            {
                                //配列から対象のモデルとバージョンを取り出す
                                devinf = (FirmVerUpInfo)m_CamTypeMaxVersion[targetArray[index].ModelNo];
                            }
                            //録画機の場合
                            else if (targetArray[index].DevType == (int)SystemAdmin.eSaDeviceKinds.Recorder)
                            {
                                //配列から対象のモデルとバージョンを取り出す
                                devinf = (FirmVerUpInfo)m_RecTypeMaxVersion[targetArray[index].ModelNo];
                            }

                            //対象のファイルが無い場合
                            if (devinf == null)
                            {
                                // No file for this model: the row is unchecked and shows the
                                // no-file text.
                                strFileListTitle = CmnApp.WordCtrl.GetWord((int)eErrMsg.ErrFolderFirmFileNon);
                                lstVwDevicesCheckForm(targetArray, index, false);
                            }
                            else
                            {
                                ////比較文の内容を数値に変換
                                int Befmajor = 0;
                                // The folder file's version splits into Aft and the device's into
                                // Bef; empty text leaves 0/0.
                                int Befminor = 0;

                                int Aftmajor = 0;
                                int Aftminor = 0;

                                ////比較文
                                compverlabel = devinf.m_Version;
                                if (0 < compverlabel.Length)
                                {
                                    DeviceCtrl.SplitVersion(compverlabel, ref Aftmajor, ref Aftminor);
                                }

                                //機器に実装されているもの
                                compverlabel = targetArray[index].Version;
                                if (0 < compverlabel.Length)
                                {
                                    DeviceCtrl.SplitVersion(compverlabel, ref Befmajor, ref Befminor);
                                }

                                //対象バージョンが不明の場合はチェックを入れる
                                if (0 == Aftmajor && 0 == Aftminor)
                                {
                                    //初期化
                                    lstVwDevicesCheckForm(targetArray, index, true);
                                }
                                else if (Befmajor < Aftmajor)
                                {
                                    // A higher folder major version checks the row.
                                    lstVwDevicesCheckForm(targetArray, index, true);
                                }
                                //メジャーバージョンが一致した場合はマイナーナンバーを確認
                                else if (Befmajor == Aftmajor)
                                {
                                    //現在のマイナーより対象のマイナーが大きい場合はチェックを入れる
                                    if (Befminor < Aftminor)
                                    {
                                        // Equal major numbers: a higher folder minor number checks
                                        // the row; otherwise it is unchecked.
                                        lstVwDevicesCheckForm(targetArray, index, true);
                                    }
                                    else
                                    {
                                        //リビジョンはチェックいれない
                                        lstVwDevicesCheckForm(targetArray, index, false);
                                    }
                                }
                                //それ以外はチェック入れない
                                else
                                {
                                    // Device major number higher than the folder's: the row is
                                    // unchecked.
                                    lstVwDevicesCheckForm(targetArray, index, false);
                                }
                            }
                        }

                        //ファイルの正当性チェック結果の表示
                        lstVwFileErrForm(index, 10, strFileListTitle);
                    }
                    //リストビューのサブイベント付け直して
                    lstVwDevices.ItemChecked += eventListViewItemChecked;
                }

                //プログレスフォーム終了
                MainApp.MainForm.HideProgressForm();
            }

            //スレッド内の例外チェック部分
            catch
            {
                // エラーのフォーム表示
                ShowErrMsg((int)eErrMsg.ErrPopupTitle, (int)eErrMsg.ErrPopupTitle);

                //フォルダ表示の初期化
                lstVwFileAllErrForm();

                //プログレスフォーム終了
                MainApp.MainForm.HideProgressForm();
            }
        }

        private void btnBrowseSWFolder_Click(object sender, EventArgs e)
        {
            //いつもの案内文
            string confirmText = SharedInstance.WordingCtrl.GetWord((int)WordId.TextConfirm);
            // An information message is shown before the folder dialog.
            base.ShowMsg(confirmText, SharedInstance.WordingCtrl.GetWord((int)WordId.PopupTitleConfirmDel), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

            FolderBrowserDialog folderBrowserDialog1 = new FolderBrowserDialog();

            // The dialog starts from the current folder label, which may be the placeholder.
            folderBrowserDialog1.Description = lblSWFolder.Text;
            folderBrowserDialog1.SelectedPath = lblSWFolder.Text;


            // Cancel leaves the tables and the folder label unchanged.
            if (DialogResult.Cancel == folderBrowserDialog1.ShowDialog())
            {
                return;
            }

            //カメラ情報の初期化
            for (int i = 0; i < 143; i++)
            {
                // The tables are emptied only after a folder was chosen, so the scan fills them
                // from nothing.
                if (m_CamTypeModelList != null)
                {
                    if (m_CamTypeModelList[i] != null)
                    {
                        ArrayList camlist = (ArrayList)m_CamTypeModelList[i];
                        camlist.Clear();
                    }
                }
                if (m_CamTypeMaxVersion != null)
                {
                    if (m_CamTypeMaxVersion[i] != null)
                    {
                        m_CamTypeMaxVersion[i] = null;
                    }
                }
            }
            //エンコーダー情報の初期化
            for (int i = 0; i < 1; i++)
            {
                if (m_DecTypeModelList != null)
                {
                    if (m_DecTypeModelList[i] != null)
                    {
                        ArrayList camlist = (ArrayList)m_DecTypeModelList[i];
                        camlist.Clear();
                    }
                }
                if (m_DecTypeMaxVersion != null)
                {
                    if (m_DecTypeMaxVersion[i] != null)
                    {
                        m_DecTypeMaxVersion[i] = null;
                    }
                }
            }
            //録画機情報の初期化
            for (int i = 0; i < 15; i++)
            {
                if (m_RecTypeModelList != null)
                {
                    if (m_RecTypeModelList[i] != null)
                    {
                        ArrayList recslist = (ArrayList)m_RecTypeModelList[i];
                        recslist.Clear();
                    }
                }
                if (m_RecTypeMaxVersion != null)
                {
                    if (m_RecTypeMaxVersion[i] != null)
                    {
                        m_RecTypeMaxVersion[i] = null;
                    }
                }
            }

            // The label is set before the thread starts, because ThreadFirmwareFolder reads the
            // folder path from it.
            lblSWFolder.Text = folderBrowserDialog1.SelectedPath;


            ////指定フォルダ内のファイルを検索し、機種ごとに最新のものを記憶して
            ////端末リストのチェック状態を更新する

            TargetDeviceInfos = GetTargetDeviceInfoCollection(TargetDevice.ChkFolder);

            // Rows are collected with the folder selector, and the thread compares each of them
            // with the newest files once the scan ends.
            Thread thread = new Thread(new ParameterizedThreadStart(ThreadFirmwareFolder));
            thread.Start(TargetDeviceInfos);


            // Runs right after the thread starts, before the scan finishes; Start depends only on
            // the folder label being set.
            ChangedDeviceInfoCount(lstVwDevices.Items.Count);

        }
    }


}
