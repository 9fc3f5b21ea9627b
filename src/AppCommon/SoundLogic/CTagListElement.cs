/*
 * Holds one VTML tag entry: which tag it is, whether it opens, closes or is inserted at a single
 * point, its value, and the word positions it covers. Each field-setting constructor accepts only
 * certain tags and picks the tag type from that set. Open tags span InsertIndex to EndIndex.
 * Insert and close tags put both indices at one point, and only a pause tag carries a PauseType
 * other than NON. The nested enums and the AccentLevel constants supply the values these fields
 * take.
 */
using Common.Base;

namespace AppCommon.SoundLogic
{
    public class CTagListElement
    {
        #region 定数定義
        /// <summary>
        /// 未設定値
        /// </summary>
        public const int NON_VALUE = -1;
        #endregion
        /// <summary>
        /// タグの種類
        /// </summary>
        /// <remarks></remarks>
        public VTML_TagSet Tag;

        /// <summary>
        /// タグタイプ
        /// </summary>
        /// <remarks></remarks>
        public VTML_TagType Type;

        /// <summary>
        /// タグに対する、要素値
        /// </summary>
        /// <remarks></remarks>
        public int Value;

        /// <summary>
        /// 挿入位置(語、読み単語開始位置)
        /// </summary>
        /// <remarks></remarks>
        public int InsertIndex;

        /// <summary>
        /// 開始・終了時は終了位置(語、読み単語終了位置)
        /// </summary>
        /// <remarks></remarks>
        public int EndIndex;

        /// <summary>
        /// 句読点の情報
        /// </summary>
        /// <remarks></remarks>
        public PauseTypeList PauseType;

        /// <summary>
        /// 長音タイプ
        /// </summary>
        /// <remarks></remarks>
        public enum PauseTypeList
        {
            LONG,
            MIDDLE,
            SHORT,
            NON
        }

        #region コンストラクタ定義

        /// <summary>
        /// 初期化します
        /// </summary>
        /// <param name="tag">コピー元タグ</param>
        public CTagListElement(CTagListElement tag)
        {
            // A field-by-field copy; because every field is an int or an enum, the new element
            // shares no state with the source.
            this.Tag = tag.Tag;
            this.Type = tag.Type;
            this.Value = tag.Value;
            this.InsertIndex = tag.InsertIndex;
            this.EndIndex = tag.EndIndex;
            this.PauseType = tag.PauseType;
        }

        /// <summary>
        /// タグを開始タグに設定します
        /// </summary>
        /// <param name="tag">タグ</param>
        /// <param name="value">要素</param>
        /// <param name="insert_index">挿入位置(語、読み単語開始位置)</param>
        /// <param name="end_index">終了位置(語、読み単語終了位置)</param>
        /// <remarks></remarks>
        public CTagListElement(VTML_TagSet tag, int value, int insert_index, int end_index)
        {
            // Only range tags become OPEN tags here. For any other tag no field is set, so the
            // element keeps the zero defaults: VTML_ACCENT, INSERT, 0, 0 and LONG.
            switch (tag)
            {
                case VTML_TagSet.VTML_ACCENT:
                case VTML_TagSet.VTML_PHONEME:
                case VTML_TagSet.VTML_PITCH:
                case VTML_TagSet.VTML_SAYAS:
                case VTML_TagSet.VTML_SPEED:
                case VTML_TagSet.VTML_SUB:
                case VTML_TagSet.VTML_VOLUME:
                    {
                        this.Tag = tag;
                        this.Type = VTML_TagType.OPEN;
                        this.Value = value;
                        this.InsertIndex = insert_index;
                        this.EndIndex = end_index;
                        this.PauseType = PauseTypeList.NON;
                        break;
                    }
            }
        }

        /// <summary>
        /// タグを挿入タグに設定します
        /// </summary>
        /// <param name="tag">タグ</param>
        /// <param name="value">要素</param>
        /// <param name="insert_index">挿入位置(語、読み単語開始位置)</param>
        /// <remarks></remarks>
        public CTagListElement(VTML_TagSet tag, int value, int insert_index)
        {
            switch (tag)
            {
                // Point tags become INSERT tags with EndIndex equal to InsertIndex; for example, a
                // break at word 5 gives InsertIndex 5 and EndIndex 5. Other tags leave the zero
                // defaults.
                case VTML_TagSet.VTML_BREAK:
                case VTML_TagSet.VTML_SENTEND:
                case VTML_TagSet.VTML_NUMBER:
                case VTML_TagSet.ACCENT_MARK:
                case VTML_TagSet.BREAK_MARK:
                    {
                        this.Tag = tag;
                        this.Type = VTML_TagType.INSERT;
                        this.Value = value;
                        this.InsertIndex = insert_index;
                        this.EndIndex = insert_index;
                        this.PauseType = PauseTypeList.NON;
                        break;
                    }

            }
        }

        public CTagListElement(VTML_TagSet tag, int value, int insert_index, PauseTypeList pause_type)
        {
            // Only VTML_PAUSE is accepted, and it is the only path that stores a caller's
            // PauseType; any other tag leaves every field at its default.
            if (tag == VTML_TagSet.VTML_PAUSE)
            {
                this.Tag = tag;
                this.Type = VTML_TagType.INSERT;
                this.Value = value;
                this.InsertIndex = insert_index;
                this.EndIndex = insert_index;
                this.PauseType = pause_type;
            }
        }

        /// <summary>
        /// タグを終了タグに設定します
        /// </summary>
        /// <param name="tag">タグ</param>
        /// <param name="insert_index">挿入位置(語、読み単語開始位置)</param>
        /// <remarks></remarks>
        public CTagListElement(VTML_TagSet tag, int insert_index)
        {
            switch (tag)
            {
                // The same range tags as the open constructor are accepted, so an open tag and its
                // matching close tag can be built for each of them. A close tag has no value, so
                // Value is set to NON_VALUE (-1).
                case VTML_TagSet.VTML_ACCENT:
                case VTML_TagSet.VTML_PHONEME:
                case VTML_TagSet.VTML_PITCH:
                case VTML_TagSet.VTML_SAYAS:
                case VTML_TagSet.VTML_SPEED:
                case VTML_TagSet.VTML_SUB:
                case VTML_TagSet.VTML_VOLUME:
                    {
                        this.Tag = tag;
                        this.Type = VTML_TagType.CLOSE;
                        this.Value = NON_VALUE;
                        this.InsertIndex = insert_index;
                        this.EndIndex = insert_index;
                        this.PauseType = PauseTypeList.NON;
                        break;
                    }

            }
        }
        #endregion


        /// <summary>
        /// サポートしているVTMLタグ
        /// </summary>
        public enum VTML_TagSet
        {
            VTML_ACCENT = 0,
            VTML_BREAK,
            VTML_PAUSE,
            VTML_PHONEME,
            VTML_PITCH,
            VTML_SAYAS,
            VTML_SENTEND,
            VTML_SPEED,
            VTML_SUB,
            VTML_VOLUME,
            VTML_NUMBER,
            ACCENT_MARK,
            BREAK_MARK
        }

        /// <summary>
        /// VTMLタグタイプ
        /// </summary>
        public enum VTML_TagType
        {
            /// <summary>
            /// INSERT is the zero member, so an element whose constructor skipped its tag reports
            /// INSERT as its type.
            /// </summary>
            INSERT = 0,
            OPEN,
            CLOSE,
            DELETE
        }


        /// <summary>
        /// 強さ?
        /// </summary>
        public class AccentLevel
        {
            /// <summary>
            /// もっとも強い
            /// </summary>
            public const int Strongest = 8;

            /// <summary>
            /// より強い
            /// </summary>
            /// <remarks></remarks>
            public const int Stronger = 7;

            /// <summary>
            /// 標準
            /// </summary>
            public const int Standard = 5;

            /// <summary>
            /// より弱い
            /// </summary>
            public const int Weaker = 4;

            /// <summary>
            /// もっとも弱い
            /// </summary>
            public const int Weakest = 3;
        }
    }
}
