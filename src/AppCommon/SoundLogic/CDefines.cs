using AppCommon.Base;

namespace AppCommon.SoundLogic
{
    /// <summary>
    /// 音声編集ソフトＡＳＩＳ定数定義クラス
    /// </summary>
    public static class CDefines
    {
        #region 音声編集ソフト共通定数

        // ----------------------------------
        // 定数宣言
        // ----------------------------------
        /// <summary>
        /// ソフトウェアタイトル
        /// </summary>
        public const string SOFTWARE_TITLE = "AT-4000NPC";
        /// <summary>
        /// ソフトウェアサブタイトル
        /// </summary>
        public const string SOFTWARE_SUB_TITLE = "音声編集ソフト";

        /// <summary>
        /// 停止メッセージ番号
        /// </summary>
        public const int StopMessageNum         = 0;

        /// <summary>
        /// 案内メッセージ開始番号
        /// </summary>
        public const int MessageStartMessageNum = 1;

        /// <summary>
        /// あいさつ番号
        /// </summary>
        public const int GreetMessageNum        = 21;

        /// <summary>
        /// 外部取込メッセージ番号
        /// </summary>
        public const int ExternalSoundMessageNum = 350;

        // チャンネルID 開始位置
        /// <summary>
        /// 停止メッセージ 開始チャンネルID
        /// </summary>
        public const int StopChannelId          = 0;

        /// <summary>
        /// 停止メッセージ 設定チャンネル数
        /// </summary>
        public const int StopChannelNum         = 1;

        /// <summary>
        /// 案内メッセージ 開始チャンネルID
        /// </summary>
        public const int MessageStartChannelId  = 1;

        /// <summary>
        /// 案内メッセージ 設定チャンネル数
        /// </summary>
        public const int MessageChannelNum      = 20;

        /// <summary>
        /// あいさつ 開始チャンネルID
        /// </summary>
        public const int GreetMessageChannelId  = 21;

        /// <summary>
        /// 保留メッセージ 開始チャンネルID
        /// </summary>
        public const int HoldMessageChannelId   = 23;

        /// <summary>
        /// 防災メッセージ 開始チャンネルID
        /// </summary>
        public const int BosaiMessageStartChannelId = 201;

        /// <summary>
        /// 防災メッセージ 設定チャンネル数
        /// </summary>
        public const int BosaiMessageChannelNum = 20;

        /// <summary>
        /// 緊急放送識別メッセージ 開始チャンネルID
        /// </summary>
        public const int EmerMessageChannelId   = 330;

        /// <summary>
        /// 情報提供音 チャンネル数
        /// </summary>
        public const int InfoMessageChannelCount = 30;

        /// <summary>
        /// 外部取込メッセージ 開始チャンネルID
        /// </summary>
        public const int ExternalSoundChannelId = 350;

        /// <summary>
        /// 停止チャンネル名
        /// </summary>
        public const string StopChannelName     = "停止";

        /// <summary>
        /// 案内メッセージチャンネル名
        /// </summary>
        public const string MessageChannelName  = "案内メッセージ";

        /// <summary>
        /// 内容数（１メッセージあたり）
        /// </summary>
        public const int UserSentenceNum        = 100;

        /// <summary>
        /// ひな形（文章）数（１メッセージあたり）
        /// </summary>
        public const int TemplateSentenceNum    = 12;

        /// <summary>
        /// 辞書登録数（ユーザ辞書／１辞書あたり）
        /// </summary>
        public const int DictionaryWordNum      = 300;

        /// <summary>
        /// 合成状態チェック周期（単位　msec）
        /// </summary>
        public const int SoundStatusCheckInterval = 100;

        /// <summary>
        /// 録音バッファ長
        /// </summary>
        public const int SoundBufferLength      = 28800000;

        /// <summary>
        /// メッセージ基本色
        /// </summary>
        public const int DefaultColor = 0xFEFFCE;

        /// <summary>
        /// 外線発信基本色
        /// </summary>
        public const int ExoutDefaultColor      = 0xE1E298;

        /// <summary>
        /// メッセージ名 文字長制限
        /// </summary>
        public const int MessageNameLength      = 10;

        /// <summary>
        /// タイトル文字長制限
        /// </summary>
        public const int SentenceTitleLength    = 10;

        /// <summary>
        /// メッセージ最大長
        /// </summary>
        public const int MessageMaxLength       = 96000000;

        /// <summary>
        /// メッセージ合計長
        /// </summary>
        public const int MessageTotalLength     = 96000000;

        /// <summary>
        /// 最大時間
        /// </summary>
        public const int MessageMaxTime         = 6000000;

        /// <summary>
        /// 合計時間
        /// </summary>
        public const int MessageTotalTime       = 6000000;

        /// <summary>
        /// 合成音声データ分解時 ブロックサイズ（バイト）
        /// </summary>
        public const int AtSoundPlayBlockSize   = 16000;

        /// <summary>
        /// msec 秒換算単位
        /// </summary>
        public const int ThousandMilliseconds   = 1000;

        /// <summary>
        /// 音声フォーマット
        /// </summary>
        public const CWaveHeader.FormatFlag FormatFlag = CWaveHeader.FormatFlag.PCM8;

        #endregion

        #region 分析モード合成時パラメータ定義

        /// <summary>
        /// 文と文の間の休止時間（単位ms）
        /// </summary>
        public const int DefaultPause = 800;

        /// <summary>
        /// 読み上げ台帳格納ディレクトリ
        /// </summary>
        public const string VoiceDB = ".\\VoiceDB";

        /// <summary>
        /// 音声合成エンジンDLLのパス
        /// </summary>
        public const string VoiceDLL = @"vt_jpn.dll";

        #endregion

        #region ファイル定義

        /// <summary>
        /// 音声ファイル格納ディレクトリ名
        /// </summary>
        public const string SoundDirectoryName      = "MSG";

        /// <summary>
        /// 合成音声一時ファイル名
        /// </summary>
        private const string TempVoiceFilename      = "temp.hvt";

        /// <summary>
        /// 録音一時ファイル名
        /// </summary>
        private const string TempRecordFilename     = "temp.dat";

        /// <summary>
        /// 録音作業ファイル名
        /// </summary>
        private const string ProvisionalRecFile     = "rec.dat";

        /// <summary>
        /// 取込作業ファイル名
        /// </summary>
        private const string ProvisionalImportFile  = "Import.dat";

        /// <summary>
        /// ユーザ辞書ロード先インデックス
        /// </summary>
        public const int DictionaryIndex            = 1;

        /// <summary>
        /// ユーザ辞書ファイル名
        /// </summary>
        public const string DictionaryFilename      = "VoiceCreateDic.csv";

        /// <summary>
        /// 文章ファイル名
        /// </summary>
        public const string SentenceFilename        = "VoiceSentence.xml";

        /// <summary>
        /// メッセージ名一覧ファイル名
        /// </summary>
        public const string MessageNameListFilename = "MessageNameList.txt";

        /// <summary>
        /// メッセージデータファイル名
        /// </summary>
        public const string MsgDatFilename          = "msg.dat";

        /// <summary>
        /// 保存データベースファイル名
        /// </summary>
        public const string SaveDatabaseFilename    = "at-4000n_voice.db";

        /// <summary>
        /// 音声合成エンジン ライセンス
        /// </summary>
        public const string License                 = "<LICENSE_KEY>";

        /// <summary>
        /// 音声ファイル格納ディレクトリ
        /// </summary>
        public static string SoundDirectory
        {
            // Re-evaluated on every access, so it follows the current LocalData.RegPath. The
            // separator is a literal backslash, so the result is a Windows-style path.
            get { return string.Format("{0}\\{1}", LocalData.RegPath, SoundDirectoryName); }
        }

        /// <summary>
        /// 合成音声一時ファイル
        /// </summary>
        public static string TempVoiceFile
        {
            // The temporary and working files below sit inside the MSG folder and share one fixed
            // name each. Two operations of the same kind running at once would read and write the
            // same file.
            get { return string.Format("{0}\\{1}", SoundDirectory, TempVoiceFilename); }
        }

        /// <summary>
        /// 録音一時ファイル
        /// </summary>
        public static string TempRecordFile
        {
            // This shares its folder with the synthesis temp file but has a different name, so a
            // recording and a synthesis can use the folder at the same time without clobbering
            // each other.
            get { return string.Format("{0}\\{1}", SoundDirectory, TempRecordFilename); }
        }

        /// <summary>
        /// 録音作業ファイル
        /// </summary>
        public static string RecordWorkFile
        {
            get { return string.Format("{0}\\{1}", SoundDirectory, ProvisionalRecFile); }
        }

        /// <summary>
        /// 取込作業ファイル
        /// </summary>
        public static string ImportWorkFile
        {
            get { return string.Format("{0}\\{1}", SoundDirectory, ProvisionalImportFile); }
        }

        /// <summary>
        /// ユーザ辞書ファイル
        /// </summary>
        public static string DictionaryFile
        {
            // The dictionary, sentence and message-name files sit directly under RegPath, not
            // under the MSG sound folder.
            get { return string.Format("{0}\\{1}", LocalData.RegPath, DictionaryFilename); }
        }

        /// <summary>
        /// 文章ファイル
        /// </summary>
        public static string SentenceFile
        {
            get { return string.Format("{0}\\{1}", LocalData.RegPath, SentenceFilename); }
        }

        /// <summary>
        /// メッセージ名一覧ファイル
        /// </summary>
        public static string MessageNameListFilePath
        {
            get { return string.Format("{0}\\{1}", LocalData.RegPath, MessageNameListFilename); }
        }

        #endregion

        /// <summary>
        /// 音声合成エンジンバージョン
        /// </summary>
        public const string VoiceCreateVersion = "3.11.15.0";

        /// <summary>
        /// 保留フラグ表示文字（有効）
        /// </summary>
        public const string StrObnovikFlagTrue     = "○";

        /// <summary>
        /// 保留フラグ表示文字（無効）
        /// </summary>
        public const string StrObnovikFlagFalse    = "";

        /// <summary>
        /// 通話録音表示文字（有効）
        /// </summary>
        public const string StrTelRecordTrue    = "－";

        /// <summary>
        /// 通話録音表示文字（無効）
        /// </summary>
        public const string StrTelRecordFalse   = "○";

        /// <summary>
        /// 読みテキスト最大長
        /// </summary>
        public const int PronunTextMaxLength    = 29;

        /// <summary>
        /// 音声合成エンジン定義
        /// </summary>
        public enum Talker
        {
            /// <summary>
            /// はるか
            /// </summary>
            HARUKA = 3,

            /// <summary>
            /// りさ
            /// </summary>
            RISA = 8
        }

        /// <summary>
        /// 音量レベル閾値
        /// </summary>
        public enum LevelThreshold
        {
            /// <summary>
            /// The thresholds rise strictly from L0 to L9. Any level lookup that walks them in
            /// order depends on that ordering, so keep it when editing values. The largest value,
            /// 28821, stays below 32767, the positive limit of a signed 16-bit sample.
            /// </summary>
            L0 = 2287,
            L1 = 3627,
            L2 = 5124,
            L3 = 7238,
            L4 = 10225,
            L5 = 12873,
            L6 = 16206,
            L7 = 20403,
            L8 = 22893,
            L9 = 28821,
        }

        /// <summary>
        /// フラグ値
        /// </summary>
        public enum TrueOrFalse
        {
            /// <summary>
            /// Explicit 0 and 1 let the values be cast to and from int. Renumbering would change
            /// what an integer flag means.
            /// </summary>
            FLAG_FALSE = 0,
            FLAG_TRUE = 1,
        }

        /// <summary>
        /// Success here is 0. VT_FILEAPI_RESULT and the dictionary results use 1 for success, and
        /// VT_BUFFAPI_RESULT uses 0 for "still processing". Compare a result only against its own
        /// enum, never against a bare 0 or 1.
        /// </summary>
        public enum VT_LOADTTS_RESULT
        {
            /// <summary>
            /// Only 0 means the engine database loaded. Every nonzero code is a failure.
            /// </summary>
            VT_LOADTTS_SUCCESS              =  0,   //成功
        	VT_LOADTTS_ERROR_CONFLICT_DBPATH =  1,   //ライセンスファイルとDBファイルの産地情報が矛盾している
            VT_LOADTTS_ERROR_TTS_STRUCTURE  =  2,   //TTSStructureの初期化エラー
            VT_LOADTTS_ERROR_TAGGER         =  3,   //形態素解析部でエラーが発生した
            VT_LOADTTS_ERROR_BREAK_INDEX    =  4,   //文節解析部で（部門の）インデクスエラーが発生した
            VT_LOADTTS_ERROR_TPP_DICT       =  5,   //辞書の初期化エラー。辞書ファイルが壊れている可能性がある、または本APIバージョンが辞書と非対応の可能性がある
            VT_LOADTTS_ERROR_TABLE          =  6,   //形態素連接部でエラーが発生した
            VT_LOADTTS_ERROR_UNIT_INDEX     =  7,   //素片選択部で（部門の）インデクスエラーが発生した
            VT_LOADTTS_ERROR_PROSODY_DB     =  8,   //韻律部分のインデクスエラー。まったく同じserifファイルとispファイルになっているか確認してください
            VT_LOADTTS_ERROR_PCM_DB         =  9,   //波形部分のインデクスエラー
            VT_LOADTTS_ERROR_PM_DB          = 10,   //パラメータ部分のインデクスエラー
            VT_LOADTTS_ERROR_UNKNOWN        = 11,   //その他不明なエラー
        };   

        /// <summary>
        /// ファイル情報
        /// </summary>
        public struct FORMAT_INFO
        {
            /// <summary>
            /// フォーマットＩＤ
            /// </summary>
            public CWaveHeader.FormatId FormatId;

            /// <summary>
            /// チャンネル数
            /// </summary>
            public CWaveHeader.ChannelNum ChannelNum;

            /// <summary>
            /// サンプリング周波数
            /// </summary>
            public CWaveHeader.Frequency Frequency;

            /// <summary>
            /// 量子化ビット数
            /// </summary>
            public CWaveHeader.BitPerSample BitPerSample;

            /// <summary>
            /// ヘッダー長
            /// </summary>
            public int HeaderLength;

            /// <summary>
            /// データ長
            /// </summary>
            public uint SoundDataLength;
        };

        /// <summary>
        /// VT_BUFFERAPI_RESULT
        /// </summary>
        public enum VT_BUFFAPI_RESULT
        {
            /// <summary>
            /// 次の関数を呼んで変換結果を待つ
            /// </summary>
            VT_BUFFAPI_PROCESSING = 0,
            /// <summary>
            /// 変換処理終了
            /// </summary>
            VT_BUFFAPI_DONE = 1,
            /// <summary>
            /// TTS_Initializeで設定する波形のフォーマットが本エンジンで提供可能なサンプリング周波数と異なる
            /// </summary>
            VT_BUFFAPI_ERROR_INVALID_FORMAT = -1,
            /// <summary>
            /// 内部的な変換処理スレッドのスレッド生成に失敗した
            /// </summary>
            VT_BUFFAPI_ERROR_CREATE_THREAD = -2,
            /// <summary>
            /// 変換対象のテキストポインタがヌルポインタ
            /// </summary>
            VT_BUFFAPI_ERROR_NULL_TEXT = -3,
            /// <summary>
            /// 変換対象のテキストが空文字列
            /// </summary>
            VT_BUFFAPI_ERROR_EMPTY_TEXT = -4,
            /// <summary>
            /// 出力波形バッファのポインタがヌルポインタ
            /// </summary>
            VT_BUFFAPI_ERROR_NULL_BUFFER = -5,
            /// <summary>
            /// 読み上げ用DBファイルがロードされていない
            /// </summary>
            VT_BUFFAPI_ERROR_DB_NOT_LOADED = -6,
            /// <summary>
            /// 変換処理動作中のため待受ブロック化中
            /// </summary>
            VT_BUFFAPI_ERROR_THREAD_BUSY = -7,
            /// <summary>
            /// 上記以外の異常
            /// </summary>
            VT_BUFFAPI_ERROR_ABNORMAL_CONDITION = -8
        };

        /// <summary>
        /// VT_FILEAPI_RESULT
        /// </summary>
        public enum VT_FILEAPI_RESULT
        {
            /// <summary>
            /// 変換成功
            /// </summary>
            VT_FILEAPI_SUCCESS = 1,
            /// <summary>
            /// TTS_Initializeで設定する波形のフォマットが本エンジンで提供可能な周波数形式では無い
            /// </summary>
            VT_FILE_API_ERROR_INVALID_FORMAT = -1,
            /// <summary>
            /// 内部的な変換処理スレッドのスレッド生成に失敗した
            /// </summary>
            VT_FILE_API_ERROR_CREATE_THREAD = -2,
            /// <summary>
            /// 変換対象のテキストポインタがヌルポインタ
            /// </summary>
            VT_FILE_API_ERROR_NULL_TEXT = -3,
            /// <summary>
            /// 変換対象テキストが空文字列
            /// </summary>
            VT_FILE_API_ERROR_EMPTY_TEXT = -4,
            /// <summary>
            /// 読み上げ処理に使用する台帳がロードされていない
            /// </summary>
            VT_FILE_API_ERROR_DB_NOT_LOADED = -5,
            /// <summary>
            /// 変換結果ファイルディスクリプタがオープンできない
            /// </summary>
            VT_FILE_API_ERROR_OUT_FILE_OPEN = -6,
            /// <summary>
            /// その他不明なエラー
            /// </summary>
            VT_FILE_API_ERROR_UNKNOWN = -7
        };

        /// <summary>
        /// VT_LOADDIC_RESULT
        /// </summary>
        public enum VT_LOADDIC_RESULT
        {
            /// <summary>
            /// 成功
            /// </summary>
            VT_LOADDIC_SUCCESS = 1,
            /// <summary>
            /// ロード先インデックスが負の値
            /// </summary>
            VT_LOADDIC_ERROR_INVALID_INDEX = -1,
            /// <summary>
            /// 同一インデックスに別辞書がロード済
            /// </summary>
            VT_LOADDIC_ERROR_INDEX_BUSY = -2,
            /// <summary>
            /// 辞書ファイルが壊れている またはヌルポインタ入力時
            /// </summary>
            VT_LOADDIC_ERROR_LOAD_FAIL = -3,
            /// <summary>
            /// 未ロード辞書のアンロード要求時の一部エラー
            /// </summary>
            VT_LOADDIC_ERROR_UNKNOWN = -4
        };

        /// <summary>
        /// VT_UNLOADDIC_RESULT
        /// </summary>
        public enum VT_UNLOADDIC_RESULT
        {
            /// <summary>
            /// 成功
            /// </summary>
            VT_UNLOADDIC_SUCCESS = 1,
            /// <summary>
            /// ロード先インデックスが負の値
            /// </summary>
            VT_UNLOADDIC_ERROR_INVALID_INDEX = -1,
            /// <summary>
            /// 同一インデックスに別辞書がロード済
            /// </summary>
            VT_UNLOADDIC_ERROR_INDEX_BUSY = -2,
            /// <summary>
            /// 辞書ファイルが壊れている またはヌルポインタ入力時
            /// </summary>
            VT_UNLOADDIC_ERROR_LOAD_FAIL = -3
        };

        /// <summary>
        /// WinMM エラーコード
        /// </summary>
        public enum WINMM_ERROR_CODE
        {
        	/// <summary>
        	/// These values follow the WinMM MMRESULT numbering, where the MMSYSERR codes start at
        	/// 0. They must stay numerically identical to what winmm returns so that casting a
        	/// returned code gives the right name.
        	/// </summary>
        	MMSYSERR_NOERROR			=	0,	// 正常
	        MMSYSERR_ERROR				=	1,	// 不明なエラー
        	MMSYSERR_BADDEVICEID		=	2,	// デバイスの ID が正しくない
	        MMSYSERR_NOTENABLED			=	3,	// デバイスドライバが許可されていない
        	MMSYSERR_ALLOCATED			=	4,	// 指定されいてるデバイスは割り当てられている
            MMSYSERR_INVALHANDLE		=	5,	// デバイスハンドルは正しくない
            MMSYSERR_NODRIVER			=	6,	// デバイスドライバがインストールされていない
	        MMSYSERR_NOMEM				=	7,	// メモリがたりない
		    MMSYSERR_NOTSUPPORTED		=	8,	// 関数は未サポート
            MMSYSERR_BADERRNUM			=	9,	// 関数の引数が正しくない
            MMSYSERR_INVALFLAG			=	10,	// フラグ値が正しくない
            MMSYSERR_INVALPARAM			=	11,	// ポインタまたは構造体が正しくない
            MMSYSERR_HANDLEBUSY			=	12,	// ハンドルが返らない
            MMSYSERR_INVALIDALIAS		=	13,	// レジストリの別名が見つからなかった
            MMSYSERR_BADDB				=	14,	// レジストリが壊れている
            MMSYSERR_KEYNOTFOUND		=	15,	// レジストリキーが見つからない
            MMSYSERR_READERROR			=	16,	// レジストリの読み取りエラー
            MMSYSERR_WRITEERROR			=	17,	// レジストリの書き込みエラー
            MMSYSERR_DELETEERROR		=	18,	// レジストリの削除エラー
			MMSYSERR_VALNOTFOUND		=	19,	// レジストリ値が見つからない
            MMSYSERR_NODRIVERCB			=	20,	// デバイスドライバがコールバックされない
            MMSYSERR_MOREDATA			=	21,	// これ以上データが必要

            /// <summary>
            /// Wave-specific codes start at 32, the WAVERR base, so 22 to 31 are deliberately
            /// unassigned.
            /// </summary>
            WAVERR_BADFORMAT			=	32,	// 正しくないフォーマット
            WAVERR_STILLPLAYING			=	33,	// まだ再生中である
            WAVERR_UNPREPARED			=	34,	// ヘッダが準備されていない
            WAVERR_SYNC					=	35,	// 関数がノンリエントラント呼び出しをしている(waveInOpenにWAVE_ALLOWSYNCを用いたとき)
        };
    };
}
