/*
 * Resets the twelve built-in template entries of a voice-sentence XML file to fixed titles and
 * message texts. It loads the file into Xdoc and finds each Sentence child of a Template element
 * by its number attribute, 1 to 12. It sets the title attribute and the Message text, then deletes
 * every VTMLTag child of that sentence. Sentences 3 to 10 then get one new short-pause tag. The
 * document is saved back to the same path. Any exception is caught, written to ErrMsg and the
 * error log, and reported as a false return instead of being thrown.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

using Common.Logic;

namespace AppCommon.SoundLogic
{
    /// <summary>
    /// Holds the loaded document in Xdoc and the last failure text in ErrMsg. Both are instance
    /// state, so results from one call stay visible until the next call replaces them.
    /// </summary>
    class CSentenceFileLogic : IDisposable
    {
        #region メンバ定義
        /// <summary>
        /// Pairs a title with its text. The members shown here never create or read it.
        /// </summary>
        public struct VoiceSentence
        {
            /// <summary>タイトル</summary>
            public string Title;
            /// <summary>テキスト</summary>
            public string Text;

            /// <summary>
            /// Both fields are assigned so the struct is fully initialised before the constructor
            /// returns.
            /// </summary>
            public VoiceSentence(string title, string text)
            {
                Title = title;
                Text = text;
            }
        }
        #endregion

        #region フィールド定義
        /// <summary>要素名 ルート</summary>
        private const string elmRoot = "VoiceCreateSentence";
        /// <summary>要素名 テンプレート</summary>
        private const string elmTemplate = "Template";
        /// <summary>要素名 ユーザ文章</summary>
        private const string elmUserSentence = "UserSentence";
        /// <summary>要素名 ファイル文章</summary>
        private const string elmFileSentence = "FileSentence";
        /// <summary>要素名 文章</summary>
        private const string elmSentence = "Sentence";
        /// <summary>要素名 メッセージ</summary>
        private const string elmMessage = "Message";
        /// <summary>要素名 VTMLタグ設定</summary>
        private const string elmVtmlTag = "VTMLTag";

        /// <summary>タグ名 概算</summary>
        private const string atrMax = "max";
        /// <summary>タグ名 登録種別</summary>
        private const string atrType = "type";
        /// <summary>タグ名 連番</summary>
        private const string atrNumber = "number";
        /// <summary>タグ名 タイトル</summary>
        private const string atrTitle = "title";
        /// <summary>タグ名 タグ</summary>
        private const string atrTag = "tag";
        /// <summary>タグ名 タグ値</summary>
        private const string atrValue = "value";
        /// <summary>タグ名 挿入インデックス</summary>
        private const string atrInsertIndex = "insertIndex";
        /// <summary>タグ名 終了インデックス</summary>
        private const string atrEndIndex = "endIndex";
        /// <summary>タグ名 ポーズタイプ</summary>
        private const string atrPauseType = "pauseType";

        /// <summary>テンプレート(1)</summary>
        private const string Template1 = "はい、○○会社でございます。\n"
                                       + "折角お電話いただきましたが、本日の業務は終了いたしました。\n"
                                       + "当社の業務時間は、平日の午前○時○分から午後○時○分までとなっております。\n"
                                       + "誠に恐れ入りますが、業務時間内に、改めてお電話をいただきますようお願いいたします。\n"
                                       + "お電話ありがとうございました。";
        /// <summary>テンプレート(2)</summary>
        private const string Template2 = "はい、○○会社でございます。\n"
                                       + "折角お電話いただきましたが、本日の業務は終了いたしました。\n"
                                       + "恐れ入りますが、業務時間内に、改めてお電話をいただきますようお願いいたします。\n"
                                       + "お電話ありがとうございました。";
        /// <summary>テンプレート(3)</summary>
        private const string Template3 = "はい、○○会社でございます。\n"
                                       + "折角お電話いただきましたが、土曜、日曜、祝祭日はお休みをいただいております。\n"
                                       + "なお、当社の業務時間は、平日の午前○時○分から午後○時○分までとなっております。\n"
                                       + "誠に恐れ入りますが、業務時間内に、改めてお電話をいただきますようお願いいたします。\n"
                                       + "お電話ありがとうございました。";
        /// <summary>テンプレート(4)</summary>
        private const string Template4 = "はい、○○会社でございます。\n"
                                       + "折角お電話いただきましたが、土曜、日曜、祝祭日はお休みをいただいております。\n"
                                       + "誠に恐れ入りますが、当社の業務時間内に、改めてお電話をいただきますようお願いいたします。\n"
                                       + "お電話ありがとうございました。";
        /// <summary>テンプレート(5)</summary>
        private const string Template5 = "はい、○○会社でございます。\n"
                                       + "折角お電話いただきましたが、○月○日から○月○日まで夏期休暇の為、お休みをいただいております。\n"
                                       + "○月○日より平常業務となりますので、誠に恐れ入りますが、改めてお電話をいただきますようお願いいたします。\n"
                                       + "お電話ありがとうございました。";
        /// <summary>テンプレート(6)</summary>
        private const string Template6 = "はい、○○会社でございます。\n"
                                       + "折角お電話いただきましたが、○月○日から○月○日まで夏期休暇の為、お休みをいただいております。\n"
                                       + "誠に恐れ入りますが、当社の業務時間内に、改めてお電話をいただきますようお願いいたします。\n"
                                       + "お電話ありがとうございました。";
        /// <summary>テンプレート(7)</summary>
        private const string Template7 = "はい、○○会社でございます。\n"
                                       + "折角お電話いただきましたが、○月○日から○月○日まで年末年始のお休みをいただいております。\n"
                                       + "○月○日より平常業務となりますので、誠に恐れ入りますが、改めてお電話をいただきますようお願いいたします。\n"
                                       + "お電話ありがとうございました。";
        /// <summary>テンプレート(8)</summary>
        private const string Template8 = "はい、○○会社でございます。\n"
                                       + "折角お電話いただきましたが、○月○日から○月○日まで年末年始のお休みをいただいております。\n"
                                       + "誠に恐れ入りますが、当社の業務時間内に、改めてお電話をいただきますようお願いいたします。\n"
                                       + "お電話ありがとうございました。";
        /// <summary>テンプレート(9)</summary>
        private const string Template9 = "はい、○○会社でございます。\n"
                                       + "折角お電話いただきましたが、○月○日から○月○日まで社員研修のためお休みをいただいております。\n"
                                       + "○月○日より平常業務となりますので、誠に恐れ入りますが、改めてお電話をいただきますようお願いいたします。\n"
                                       + "お電話ありがとうございました。";
        /// <summary>テンプレート(10)</summary>
        private const string Template10 = "はい、○○会社でございます。\n"
                                        + "折角お電話いただきましたが、○月○日から○月○日まで臨時休業とさせていただいております。\n"
                                        + "○月○日より平常業務となりますので、誠に恐れ入りますが、改めてお電話をいただきますようお願いいたします。\n"
                                        + "お電話ありがとうございました。";
        /// <summary>テンプレート(11)</summary>
        private const string Template11 = "はい、○○会社でございます。";
        /// <summary>テンプレート(12)</summary>
        private const string Template12 = "お電話ありがとうございました。";

        /// <summary>タイトル(1)</summary>
        private const string Title1 = "業務終了　A";
        /// <summary>タイトル(2)</summary>
        private const string Title2 = "業務終了　B";
        /// <summary>タイトル(3)</summary>
        private const string Title3 = "土日祝日　A";
        /// <summary>タイトル(4)</summary>
        private const string Title4 = "土日祝日　B";
        /// <summary>タイトル(5)</summary>
        private const string Title5 = "夏期休暇　A";
        /// <summary>タイトル(6)</summary>
        private const string Title6 = "夏期休暇　B";
        /// <summary>タイトル(7)</summary>
        private const string Title7 = "年末年始　A";
        /// <summary>タイトル(8)</summary>
        private const string Title8 = "年末年始　B";
        /// <summary>タイトル(9)</summary>
        private const string Title9 = "社員研修";
        /// <summary>タイトル(10)</summary>
        private const string Title10 = "臨時休業";
        /// <summary>タイトル(11)</summary>
        private const string Title11 = "挨拶メッセージ";
        /// <summary>タイトル(12)</summary>
        private const string Title12 = "終了メッセージ";

        /// <summary>テンプレート置き換え時のポーズ時間[msec]</summary>
        private const int TemplatePauseTime = 300;

        /// <summary>XDocument変数</summary>
        private XDocument Xdoc;

        /// <summary>エラーメッセージ</summary>
        public string ErrMsg;

        /// <summary>
        /// Becomes true on the first Dispose call and is never reset, so later calls do nothing.
        /// </summary>
        private bool disposedValue;
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CSentenceFileLogic()
        {
            // Starts empty, so a non-empty ErrMsg means a call has failed at some point. It is not
            // cleared when a later call succeeds.
            ErrMsg = string.Empty;
            // Gives Xdoc a valid empty document until HeaderReplaceSentenceFile replaces it with
            // the loaded file.
            Xdoc = new XDocument();
        }

        /// <summary>
        /// ヘッダ文章ファイルの置き換え
        /// </summary>
        /// <param name="filePath">文章ファイルのパス</param>
        /// <returns>判定</returns>
        public bool HeaderReplaceSentenceFile(string filePath)
        {
            // Stays true unless the catch block runs. The method has one exit, at the end, for
            // both outcomes.
            bool retval = true;

            // The file must already contain Template Sentence entries numbered 1 to 12. This
            // method only overwrites titles and messages and replaces their pause tags; it never
            // creates the entries.
            try
            {
                // Replaces whatever document Xdoc held before. A missing file or malformed XML
                // throws here and goes straight to the catch block.
                Xdoc = XDocument.Load(filePath);

                // Searches the Sentence children of every Template element in document order.
                // First returns the earliest match, so a duplicate number leaves later copies
                // untouched. If no sentence has number 1, First throws InvalidOperationException.
                // A Sentence without a number attribute that comes before the match makes
                // Attribute return null and throws NullReferenceException. Both are caught below.
                var TemplateXml = Xdoc.Descendants(elmTemplate).Elements(elmSentence).Where(x => x.Attribute(atrNumber).Value.ToInt() == 1).First();
                // The title attribute and the Message child must already exist; if either is
                // missing, the null result throws on the Value assignment.
                TemplateXml.Attribute(atrTitle).Value = Title1;
                // Setting Value replaces the element's whole content with the new text, including
                // the newline separators inside the template string.
                TemplateXml.Element(elmMessage).Value = Template1;
                // Removes all VTMLTag children at once, so a sentence with several old tags ends
                // up with none.
                TemplateXml.Elements(elmVtmlTag).Remove();

                // Each sentence is looked up again from the document root, not from the previous
                // match. The order of the number attributes in the file therefore does not matter.
                TemplateXml = Xdoc.Descendants(elmTemplate).Elements(elmSentence).Where(x => x.Attribute(atrNumber).Value.ToInt() == 2).First();
                TemplateXml.Attribute(atrTitle).Value = Title2;
                TemplateXml.Element(elmMessage).Value = Template2;
                TemplateXml.Elements(elmVtmlTag).Remove();

                // Sentence 3 is the first of eight, 3 to 10, that get a pause tag after their tags
                // are cleared.
                TemplateXml = Xdoc.Descendants(elmTemplate).Elements(elmSentence).Where(x => x.Attribute(atrNumber).Value.ToInt() == 3).First();
                TemplateXml.Attribute(atrTitle).Value = Title3;
                TemplateXml.Element(elmMessage).Value = Template3;
                TemplateXml.Elements(elmVtmlTag).Remove();

                // insertIndex and endIndex are both 40, so the tag marks a single position in the
                // text, not a range. The value 300 is TemplatePauseTime in milliseconds. The enum
                // values are written into the attributes as their names.
                var pause = new XElement(elmVtmlTag, new XAttribute(atrTag, CTagListElement.VTML_TagSet.VTML_PAUSE),
                                                     new XAttribute(atrType, CTagListElement.VTML_TagType.INSERT),
                                                     new XAttribute(atrInsertIndex, 40),
                                                     new XAttribute(atrValue, TemplatePauseTime),
                                                     new XAttribute(atrEndIndex, 40),
                                                     new XAttribute(atrPauseType, CTagListElement.PauseTypeList.SHORT));
                // The old VTMLTag children index into the replaced text and were removed above, so
                // this pause is the sentence's only marker, however often the file is reset.
                TemplateXml.Add(pause);

                // Sentence 4 gets the same pause at index 40 as sentence 3.
                TemplateXml = Xdoc.Descendants(elmTemplate).Elements(elmSentence).Where(x => x.Attribute(atrNumber).Value.ToInt() == 4).First();
                TemplateXml.Attribute(atrTitle).Value = Title4;
                TemplateXml.Element(elmMessage).Value = Template4;
                TemplateXml.Elements(elmVtmlTag).Remove();

                // A new element is built for each sentence, so every sentence owns its own VTMLTag
                // node.
                pause = new XElement(elmVtmlTag, new XAttribute(atrTag, CTagListElement.VTML_TagSet.VTML_PAUSE),
                                                 new XAttribute(atrType, CTagListElement.VTML_TagType.INSERT),
                                                 new XAttribute(atrInsertIndex, 40),
                                                 new XAttribute(atrValue, TemplatePauseTime),
                                                 new XAttribute(atrEndIndex, 40),
                                                 new XAttribute(atrPauseType, CTagListElement.PauseTypeList.SHORT));
                // Added after the Remove above, so this is the only VTMLTag in sentence 4.
                TemplateXml.Add(pause);

                // Sentences 5 to 10 use index 42 for their pause instead of 40.
                TemplateXml = Xdoc.Descendants(elmTemplate).Elements(elmSentence).Where(x => x.Attribute(atrNumber).Value.ToInt() == 5).First();
                TemplateXml.Attribute(atrTitle).Value = Title5;
                TemplateXml.Element(elmMessage).Value = Template5;
                TemplateXml.Elements(elmVtmlTag).Remove();

                // insertIndex and endIndex are both 42, with the same 300 ms short pause as
                // before.
                pause = new XElement(elmVtmlTag, new XAttribute(atrTag, CTagListElement.VTML_TagSet.VTML_PAUSE),
                                                 new XAttribute(atrType, CTagListElement.VTML_TagType.INSERT),
                                                 new XAttribute(atrInsertIndex, 42),
                                                 new XAttribute(atrValue, TemplatePauseTime),
                                                 new XAttribute(atrEndIndex, 42),
                                                 new XAttribute(atrPauseType, CTagListElement.PauseTypeList.SHORT));
                // Added after the old tags of sentence 5 have been removed.
                TemplateXml.Add(pause);

                // Sentence 6 has the same steps as sentence 5: new title, new text, tags cleared,
                // one pause at 42.
                TemplateXml = Xdoc.Descendants(elmTemplate).Elements(elmSentence).Where(x => x.Attribute(atrNumber).Value.ToInt() == 6).First();
                TemplateXml.Attribute(atrTitle).Value = Title6;
                TemplateXml.Element(elmMessage).Value = Template6;
                TemplateXml.Elements(elmVtmlTag).Remove();

                // A new pause at index 42 for sentence 6.
                pause = new XElement(elmVtmlTag, new XAttribute(atrTag, CTagListElement.VTML_TagSet.VTML_PAUSE),
                                                 new XAttribute(atrType, CTagListElement.VTML_TagType.INSERT),
                                                 new XAttribute(atrInsertIndex, 42),
                                                 new XAttribute(atrValue, TemplatePauseTime),
                                                 new XAttribute(atrEndIndex, 42),
                                                 new XAttribute(atrPauseType, CTagListElement.PauseTypeList.SHORT));
                TemplateXml.Add(pause);

                // Sentence 7 follows the same pattern, with its pause at index 42.
                TemplateXml = Xdoc.Descendants(elmTemplate).Elements(elmSentence).Where(x => x.Attribute(atrNumber).Value.ToInt() == 7).First();
                TemplateXml.Attribute(atrTitle).Value = Title7;
                TemplateXml.Element(elmMessage).Value = Template7;
                TemplateXml.Elements(elmVtmlTag).Remove();

                // A new pause element at index 42 for sentence 7.
                pause = new XElement(elmVtmlTag, new XAttribute(atrTag, CTagListElement.VTML_TagSet.VTML_PAUSE),
                                                 new XAttribute(atrType, CTagListElement.VTML_TagType.INSERT),
                                                 new XAttribute(atrInsertIndex, 42),
                                                 new XAttribute(atrValue, TemplatePauseTime),
                                                 new XAttribute(atrEndIndex, 42),
                                                 new XAttribute(atrPauseType, CTagListElement.PauseTypeList.SHORT));
                // Attached as the only VTMLTag of sentence 7.
                TemplateXml.Add(pause);

                // Sentence 8 follows the same pattern, with its pause at index 42.
                TemplateXml = Xdoc.Descendants(elmTemplate).Elements(elmSentence).Where(x => x.Attribute(atrNumber).Value.ToInt() == 8).First();
                TemplateXml.Attribute(atrTitle).Value = Title8;
                TemplateXml.Element(elmMessage).Value = Template8;
                TemplateXml.Elements(elmVtmlTag).Remove();

                // A new pause element at index 42 for sentence 8.
                pause = new XElement(elmVtmlTag, new XAttribute(atrTag, CTagListElement.VTML_TagSet.VTML_PAUSE),
                                                 new XAttribute(atrType, CTagListElement.VTML_TagType.INSERT),
                                                 new XAttribute(atrInsertIndex, 42),
                                                 new XAttribute(atrValue, TemplatePauseTime),
                                                 new XAttribute(atrEndIndex, 42),
                                                 new XAttribute(atrPauseType, CTagListElement.PauseTypeList.SHORT));
                // Attached as the only VTMLTag of sentence 8.
                TemplateXml.Add(pause);

                // Sentence 9 follows the same pattern, with its pause at index 42.
                TemplateXml = Xdoc.Descendants(elmTemplate).Elements(elmSentence).Where(x => x.Attribute(atrNumber).Value.ToInt() == 9).First();
                TemplateXml.Attribute(atrTitle).Value = Title9;
                TemplateXml.Element(elmMessage).Value = Template9;
                TemplateXml.Elements(elmVtmlTag).Remove();

                // A new pause element at index 42 for sentence 9.
                pause = new XElement(elmVtmlTag, new XAttribute(atrTag, CTagListElement.VTML_TagSet.VTML_PAUSE),
                                                 new XAttribute(atrType, CTagListElement.VTML_TagType.INSERT),
                                                 new XAttribute(atrInsertIndex, 42),
                                                 new XAttribute(atrValue, TemplatePauseTime),
                                                 new XAttribute(atrEndIndex, 42),
                                                 new XAttribute(atrPauseType, CTagListElement.PauseTypeList.SHORT));
                // Attached as the only VTMLTag of sentence 9.
                TemplateXml.Add(pause);

                // Sentence 10 is the last one that receives a pause tag.
                TemplateXml = Xdoc.Descendants(elmTemplate).Elements(elmSentence).Where(x => x.Attribute(atrNumber).Value.ToInt() == 10).First();
                TemplateXml.Attribute(atrTitle).Value = Title10;
                TemplateXml.Element(elmMessage).Value = Template10;
                TemplateXml.Elements(elmVtmlTag).Remove();

                // A new pause element at index 42 for sentence 10.
                pause = new XElement(elmVtmlTag, new XAttribute(atrTag, CTagListElement.VTML_TagSet.VTML_PAUSE),
                                                 new XAttribute(atrType, CTagListElement.VTML_TagType.INSERT),
                                                 new XAttribute(atrInsertIndex, 42),
                                                 new XAttribute(atrValue, TemplatePauseTime),
                                                 new XAttribute(atrEndIndex, 42),
                                                 new XAttribute(atrPauseType, CTagListElement.PauseTypeList.SHORT));
                // Attached as the only VTMLTag of sentence 10.
                TemplateXml.Add(pause);

                // Sentences 11 and 12 hold single-line texts. After the Remove they are left with
                // no VTMLTag at all.
                TemplateXml = Xdoc.Descendants(elmTemplate).Elements(elmSentence).Where(x => x.Attribute(atrNumber).Value.ToInt() == 11).First();
                TemplateXml.Attribute(atrTitle).Value = Title11;
                TemplateXml.Element(elmMessage).Value = Template11;
                TemplateXml.Elements(elmVtmlTag).Remove();

                // Sentence 12 is the last number looked up. Template sentences with other numbers
                // are not touched.
                TemplateXml = Xdoc.Descendants(elmTemplate).Elements(elmSentence).Where(x => x.Attribute(atrNumber).Value.ToInt() == 12).First();
                TemplateXml.Attribute(atrTitle).Value = Title12;
                TemplateXml.Element(elmMessage).Value = Template12;
                TemplateXml.Elements(elmVtmlTag).Remove();

                // All changes so far were made only in memory. An exception from any lookup above
                // skips this line, so the file is not rewritten. Other elements, such as
                // UserSentence or FileSentence content, are saved back as they were loaded.
                Xdoc.Save(filePath);
            }
            catch (Exception ex)
            {
                // A failure at any step makes the whole call report false, even if some sentences
                // were already changed in Xdoc.
                retval = false;
                // Puts the method name before the exception message so that ErrMsg shows where the
                // failure happened.
                ErrMsg = $"{System.Reflection.MethodBase.GetCurrentMethod().Name}(): " + ex.Message;
                // Writes the same text to the log, so callers that ignore ErrMsg still leave a
                // trace of the failure.
                Common.Base.CLogFile.Error($"{System.Reflection.MethodBase.GetCurrentMethod().Name}(): " + ex.Message);
            }

            // The caller should read ErrMsg only when this is false.
            return (retval);
        }

        /// <summary>
        /// The class holds no file handle, because Load and Save open and close the file
        /// themselves. So this method only records that disposal happened, whatever the value of
        /// disposing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Guards against repeated calls, so disposing twice has the same effect as disposing
            // once.
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        /// <summary>
        /// This is an explicit interface implementation. It can be reached only through an
        /// IDisposable reference or a using statement, not as a public member of the class.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose(true);
        }
    }
}
