/*
 * Wraps one SQLite connection and one pending set of parameters so callers can open a database,
 * run statements, read rows and convert values. Failures come back as a false return with a stored
 * error text rather than as exceptions. Each Open overload builds a connection string and passes
 * it to Open(string), which also turns on foreign keys. The Exec methods then share Conn, the
 * pending ParamInfo and CommandTimeout. Parameters stored by an ExecNonQuery or ExecScalar
 * overload are bound by CreateSqlCommand, which then clears them, so they reach only the next
 * command that binds them. A reader opened by ExecReader is stepped with FetchNext and
 * GetColumnData and stays open until CloseReader or Dispose.
 */
using System;
using Common.Base;
using Common.Logic;
using System.Data;
using System.Data.SQLite;
using System.Reflection;
using System.Windows.Forms;
using AppCommon.Base;

namespace Common.Database
{
    /// <summary>
    /// ＳＱＬｉｔｅ データベースへ接続するためのクラスです。
    /// </summary>
    ///
    public class CSqLite : IDisposable
    {
        /// <summary>
        /// Created in the constructor and set to null by Dispose or by a failed Open. Open then
        /// creates a new one, so after a false return from Open this property is null.
        /// </summary>
        public SQLiteConnection Conn { get; private set; }

        /// <summary>
        /// エラー時のメッセージ。
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                // Built on each read from the fixed advice text followed by the last stored
                // ErrorMsg. Most methods clear ErrorMsg before working, so after a successful call
                // only the advice text is left, except after ExecFill finds no rows.
                return "サーバがメンテナンス中の可能性があります。\n" +
                       "しばらく経ってから操作するか、管理者に連絡してください。\n" +
                       ErrorMsg;
            }
        }

        /// <summary>
        /// データベース接続に必要となるコネクション文字列。
        /// </summary>
        public static string ConnectionString => $"Data Source={LocalData.DatabaseFilePath};password={SQLITE_PASSWORD}";

        /// <summary>
        /// データベース接続に必要となるコネクション文字列。
        /// </summary>
        public static string ConnectionStringTemp => $"Data Source={LocalData.DatabaseTempFilePath};password={SQLITE_PASSWORD}";

        /// <summary>
        /// Unlike the other two strings, this one names a file in the application's startup folder
        /// and carries no password.
        /// </summary>
        public static string ConnectionStringMaster => $"Data Source={Application.StartupPath}\\{DATABASE_MASTER_FILE}";

        /// <summary>
        /// Together these bound the years 2000 through 2099. The maximum is midnight at the start
        /// of 31 December, not the end of that day.
        /// </summary>
        public static readonly DateTime DATETIME_MINVALUE = new DateTime(2000, 1, 1, 0, 0, 0);
        public static readonly DateTime DATETIME_MAXVALUE = new DateTime(2099, 12, 31, 0, 0, 0);

        /// <summary>
        /// パスワード。
        /// </summary>
        private const string SQLITE_PASSWORD = "<sqlite-password>";

        /// <summary>
        /// データベースファイル名。
        /// </summary>
        private const string DATABASE_MASTER_FILE = "at-4000n.db";

        /// <summary>
        /// Stored by ExecFill when a query succeeds but returns no rows, so an empty result is a
        /// true return with this text in ErrorMsg.
        /// </summary>
        private const string ERROR_MSG_NOT_FOUND = "該当するデータが存在しません。";

        /// <summary>
        /// 実行時のエラーメッセージ。
        /// </summary>
        private string ErrorMsg = "";

        /// <summary>
        /// コマンドタイムアウト秒数。
        /// </summary>
        private const int DEFAULT_TIMEOUT = 30;

        /// <summary>
        /// コマンドタイムアウト秒数。
        /// </summary>
        private int CommandTimeout = DEFAULT_TIMEOUT;

        /// <summary>
        /// SqlDataReader。
        /// </summary>
        private SQLiteDataReader _Reader = null;

        /// <summary>
        /// パラメータ情報。
        /// </summary>
        private StParameter ParamInfo;

        /// <summary>
        /// パラメータ情報構造体。
        /// </summary>
        public struct StParameter
        {
            /// <summary>
            /// パラメータ数。
            /// </summary>
            public int Count;

            /// <summary>
            /// パラメータ型。
            /// </summary>
            public DbType[] Type;

            /// <summary>
            /// バイナリサイズ。
            /// </summary>
            public int[] Size;

            /// <summary>
            /// 入出力方向。
            /// </summary>
            public ParameterDirection[] Direction;

            /// <summary>
            /// 値。
            /// </summary>
            public object[] Value;
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CSqLite()
        {
            // The connection has no connection string until an Open overload sets one.
            Conn = new SQLiteConnection();
        }

        #region "データベース制御"

        /// <summary>
        /// 接続文字列を使用してデータベースへ接続処理を行います。
        /// </summary>
        /// <param name="tempConnect"></param>
        /// <returns>接続時に何らかのエラーが発生した場合はfalseを返します。</returns>
        public bool Open(bool tempConnect = false, bool foreingnKey = true)
        {
            // Both branches use the same password and differ only in the file path read from
            // LocalData.
            if (tempConnect == true)
            {
                return Open(ConnectionStringTemp, foreingnKey: foreingnKey);
            }
            else
            {
                return Open(ConnectionString, foreingnKey: foreingnKey);
            }
        }

        /// <summary>
        /// マスタデーダベースを開きます。
        /// </summary>
        /// <returns></returns>
        public bool OpenMaster()
        {
            // Foreign keys are turned on here as well, since foreingnKey keeps its default of
            // true.
            return Open(ConnectionStringMaster);
        }

        /// <summary>
        /// Srcフォルダを開きます
        /// </summary>
        public bool OpenSrc(string srcPath, bool foreingnKey = true)
        {
            // Uses the same form as ConnectionString but with the caller's path, so the file is
            // opened with the shared password that SqlitePassSet applies.
            return Open($"Data Source={srcPath};password={SQLITE_PASSWORD}", foreingnKey);
        }

        /// <summary>
        /// 接続文字列を使用してデータベースへ接続処理を行います。
        /// </summary>
        /// <returns>接続時に何らかのエラーが発生した場合はfalseを返します。</returns>
        public bool Open(string connectionString, bool foreingnKey = true)
        {
            // result stays false unless the try block reaches its last assignment, so any
            // exception before that leads to the cleanup below.
            bool result = false;
            bool ret = true;
            ErrorMsg = string.Empty;

            try
            {
                // Conn is null after Dispose or after an earlier failed Open, since both set it to
                // null.
                if (Conn == null)
                {
                    Conn = new SQLiteConnection();
                    // A new connection after Dispose is disposed again by the next Dispose.
                    disposedValue = false;
                }
                Conn.ConnectionString = connectionString;
                Conn.Open();

                // SQLite keeps the foreign-key setting per connection and has it off by default,
                // so it must be set after each open. Passing false leaves references between
                // tables unchecked.
                if (foreingnKey)
                {
                    // 外部キー制約を有効にします。
                    ret = ExecNonQuery("PRAGMA foreign_keys = ON;");
                    if (ret == false)
                    {
                        Conn.Close();
                    }
                }
                result = ret;
            }
            catch (Exception ex)
            {
                // The caller sees this generic text in ErrorMsg, while the exception message goes
                // only to the log.
                ErrorMsg = "サーバに接続できません。";
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }

            // On any failure the half-opened connection is closed, disposed and dropped, so the
            // next Open starts with a fresh SQLiteConnection.
            if (result == false)
            {
                if (Conn?.State == ConnectionState.Open)
                {
                    Conn?.Close();
                }
                Conn?.Dispose();
                Conn = null;
            }

            return result;
        }

        /// <summary>
        /// データベースからログオフします。
        /// </summary>
        /// <param name="withDispose">true:リソースの破棄を実行 false:しない</param>
        /// <returns>切断時に何らかのエラーが発生した場合はfalseを返します。</returns>
        public bool Close(bool withDispose = true)
        {
            ErrorMsg = string.Empty;

            try
            {
                // A missing or already closed connection counts as success. In both cases Dispose
                // is not called, even when withDispose is true.
                if (Conn == null)
                {
                    return true;
                }

                if (Conn.State == ConnectionState.Closed)
                {
                    return true;
                }

                Conn.Close();

                // Dispose calls Close(false), so passing false is how Dispose avoids calling
                // itself again. A default Close also releases the reader and sets Conn to null.
                if (withDispose == true)
                {
                    Dispose();
                }

                return true;
            }
            catch (SQLiteException ex)
            {
                ErrorMsg = ex.Message;
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.Message;
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }
            // Reached only through the catch blocks, with ErrorMsg holding the exception message.
            return false;
        }

        #endregion "データベース制御"

        #region "SQLの実行"

        /// <summary>
        /// SQLの実行を行います。
        /// </summary>
        /// <param name="sqlText">実行するＳＱＬ</param>
        /// <returns>実行に完全に成功した場合はtrue、それ以外はfalseを返します。</returns>
        public bool ExecNonQuery(string sqlText)
        {
            bool ret = true;
            ErrorMsg = string.Empty;
            // Declared outside the try so the finally block can dispose it even when parameter
            // binding or execution throws.
            SQLiteCommand cmd = null;

            try
            {
                cmd = new SQLiteCommand(sqlText, Conn);
                cmd.CommandTimeout = CommandTimeout;
                // When Count is zero the SQL runs as given with no parameters. Otherwise the
                // pending parameters are bound and then cleared by CreateSqlCommand.
                if (ParamInfo.Count > 0)
                {
                    CreateSqlCommand(false, ref cmd);
                }

                // SQLの実行
                cmd.ExecuteNonQuery();
            }
            catch (SQLiteException ex)
            {
                ErrorMsg = ex.Message;
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                // Both catch blocks do the same work, so a constraint violation, a syntax error or
                // any other exception all yield false with the message in ErrorMsg.
                ret = false;
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.Message;
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                ret = false;
            }
            finally
            {
                // The command and its prepared statement are released on every path.
                cmd?.Dispose();
            }

            // Returns true whenever ExecuteNonQuery did not throw. The affected-row count is
            // discarded, so an UPDATE that matches no row still returns true.
            return ret;
        }

        /// <summary>
        /// SQLの実行を行います。
        /// </summary>
        /// <param name="sqlText">実行するＳＱＬ</param>
        /// <param name="paramInfo">パラメータ情報</param>
        /// <returns>実行に成功した場合はtrue、それ以外はfalseを返します。</returns>
        public bool ExecNonQuery(string sqlText, StParameter paramInfo)
        {
            try
            {
                // パラメータ情報の格納
                ParamInfo = paramInfo;
                // Count comes from Value.Length, not from the caller, so Type, Size and Direction
                // must each hold at least that many entries. For example, three values with two
                // types make the third parameter throw inside ExecNonQuery, which then returns
                // false.
                ParamInfo.Count = ParamInfo.Value.Length;

                // ErrorMsg is cleared inside the delegated call, so only that call's result and
                // message remain.
                return ExecNonQuery(sqlText);
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.Message;
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                // Reached when paramInfo.Value is null, since the delegated call catches its own
                // failures.
                return false;
            }
        }

        /// <summary>
        /// 最初の行の最初の列を取得します。
        /// </summary>
        /// <param name="sqlText">実行するＳＱＬ</param>
        /// <param name="retValue">戻り値</param>
        /// <returns>実行に成功した場合はtrue、それ以外はfalseを返します。</returns>
        public bool ExecScalar(string sqlText, ref object retValue)
        {
            bool ret = true;
            ErrorMsg = string.Empty;
            SQLiteCommand cmd = null;

            try
            {
                cmd = new SQLiteCommand(sqlText, Conn);
                cmd.CommandTimeout = CommandTimeout;
                // Follows the same pending-parameter rule as ExecNonQuery: parameters are bound
                // only when an overload has stored them.
                if (ParamInfo.Count > 0)
                {
                    CreateSqlCommand(false, ref cmd);
                }

                // SQLの実行
                retValue = cmd.ExecuteScalar();
            }
            catch (SQLiteException ex)
            {
                ErrorMsg = ex.Message;
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                ret = false;
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.Message;
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                ret = false;
            }
            finally
            {
                // The command and its prepared statement are released on every path.
                cmd?.Dispose();
            }

            // On failure retValue keeps whatever the caller passed in, so test the return value
            // before reading it.
            return ret;
        }

        /// <summary>
        /// 最初の行の最初の列を取得します。
        /// </summary>
        /// <param name="sqlText">実行するＳＱＬ</param>
        /// <param name="paramInfo">パラメータ情報</param>
        /// <param name="retValue">戻り値</param>
        /// <returns>実行に成功した場合はtrue、それ以外はfalseを返します。</returns>
        public bool ExecScalar(string sqlText, StParameter paramInfo, ref object retValue)
        {
            try
            {
                // パラメータ情報の格納
                ParamInfo = paramInfo;
                // As in the ExecNonQuery overload, Value.Length decides how many entries of Type,
                // Size and Direction are read.
                ParamInfo.Count = ParamInfo.Value.Length;

                return ExecScalar(sqlText, ref retValue);
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.Message;
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// SqlDataReaderに格納します。
        /// </summary>
        /// <remarks>
        /// 必ず１つのResultSetしか格納できません。<br />
        /// 取得したデータを利用する場合は実行後にどこかのタイミングで結果セットを破棄してください。
        /// </remarks>
        /// <param name="cmdText"></param>
        /// <returns>SqlDataReader格納に成功した場合はtrue、それ以外はfalseを返します。</returns>
        public bool ExecReader(string cmdText)
        {
            bool ret = true;
            ErrorMsg = string.Empty;

            try
            {
                // The command is disposed when this block ends, while _Reader keeps the reader it
                // produced for FetchNext and GetColumnData.
                using (var cmd = new SQLiteCommand(cmdText))
                {
                    cmd.Connection = Conn;
                    cmd.CommandTimeout = CommandTimeout;
                    // Replaces any reader stored before, so an earlier reader should already be
                    // closed with CloseReader. ParamInfo is not consulted here, so pending
                    // parameters stay stored for the next command that binds them.
                    _Reader = cmd.ExecuteReader();
                }
            }
            catch (SQLiteException ex)
            {
                ErrorMsg = ex.Message;
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                ret = false;
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.Message;
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                ret = false;
            }

            // True means the reader was created. It says nothing about whether any row exists;
            // FetchNext reports that.
            return ret;
        }

        /// <summary>
        /// データリーダーの情報を読み込み、次のレコードがあるかを返します。
        /// </summary>
        /// <returns>falseはでレコードが取得すべきレコードが残っていないことを示します。</returns>
        public bool FetchNext()
        {
            ErrorMsg = string.Empty;

            try
            {
                // With no reader stored, the null reference is caught and false comes back, the
                // same as at the end of the rows. ErrorMsg is then the only way to tell the two
                // apart.
                return _Reader.Read();
            }
            catch (SQLiteException ex)
            {
                ErrorMsg = ex.Message;
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.Message;
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 指定された名前のフィールドのデータを返します。
        /// </summary>
        /// <param name="columnName">フィールド名</param>
        /// <returns>オブジェクトの値。</returns>
        public object GetColumnData(string columnName)
        {
            ErrorMsg = string.Empty;

            try
            {
                // SQLite NULL comes back as DBNull.Value, which the Cast overloads leave
                // unconverted. An error, such as having no reader, yields string.Empty rather than
                // null, with the message in ErrorMsg.
                return _Reader[columnName];
            }
            catch (SQLiteException ex)
            {
                ErrorMsg = ex.Message;
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                return string.Empty;
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.Message;
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// 指定された名前のフィールドのデータを返します。
        /// </summary>
        /// <param name="columnIndex">フィールド番目</param>
        /// <returns>オブジェクトの値。</returns>
        public object GetColumnData(int columnIndex)
        {
            ErrorMsg = string.Empty;

            try
            {
                // The index is zero-based in the column order of the SELECT, and errors return
                // string.Empty just as in the name overload.
                return _Reader[columnIndex];
            }
            catch (SQLiteException ex)
            {
                ErrorMsg = ex.Message;
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                return string.Empty;
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.Message;
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// 格納したSqlDataReaderを解放します。
        /// </summary>
        public void CloseReader()
        {
            ErrorMsg = string.Empty;

            try
            {
                // The reader is closed but the reference is kept, so Dispose later sees IsClosed
                // as true and only disposes it.
                if (_Reader != null)
                {
                    _Reader.Close();
                }
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.Message;
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
            }
        }

        /// <summary>
        /// SqlDataAdapterを表示用のデータテーブルに格納します。
        /// </summary>
        /// <param name="sqlText">実行するＳＱＬ</param>
        /// <param name="selectList">格納先</param>
        /// <returns>格納に成功した場合はtrue、それ以外はfalseを返します。</returns>
        public bool ExecFill(string sqlText, ref DataTable selectList)
        {
            bool retCode = true;
            ErrorMsg = string.Empty;

            try
            {
                // The adapter's own select command runs the SQL without parameters. It is swapped
                // below only when parameters are pending.
                using (var da = new SQLiteDataAdapter(sqlText, Conn))
                {
                    da.SelectCommand.CommandTimeout = CommandTimeout;
                    if (ParamInfo.Count > 0)
                    {
                        // SQLのセット
                        var dbCmd = new SQLiteCommand(sqlText, Conn);

                        // SQLの実行
                        CreateSqlCommand(false, ref dbCmd);

                        // SELECT文の再設定
                        da.SelectCommand = dbCmd;
                    }

                    // Fill adds rows to the caller's table rather than replacing them, so
                    // selectList must not be null and should be empty to get a fresh result.
                    da.Fill(selectList);
                    // Zero rows still counts as success: true is returned, with the not-found text
                    // stored.
                    if (selectList.Rows.Count == 0)
                    {
                        ErrorMsg = ERROR_MSG_NOT_FOUND;
                    }
                }
            }
            catch (SQLiteException ex)
            {
                ErrorMsg = ex.Message;
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                retCode = false;
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.Message;
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                retCode = false;
            }

            return retCode;
        }

        #endregion "SQLの実行"

        #region "sqlコマンドの作成（内部メソッド処理）"

        /// <summary>
        /// SQLコマンド文の作成を行います。
        /// </summary>
        /// <remarks>
        /// パラメータ情報に指定されているパラメータをコマンドへ適用します。
        /// </remarks>
        /// <param name="isProcedure">プロシージャか</param>
        /// <param name="cmd">DbCommand</param>
        private void CreateSqlCommand(bool isProcedure, ref SQLiteCommand cmd)
        {
            // プロシージャフラグ設定
            if (isProcedure == true)
            {
                // Every caller in this class passes false, so only the Text branch is reached from
                // here.
                cmd.CommandType = CommandType.StoredProcedure;
            }
            else
            {
                cmd.CommandType = CommandType.Text;
            }

            // パラメータ情報のセット
            if (ParamInfo.Count > 0)
            {
                // Names follow array position: entry 0 becomes p01, entry 9 becomes p10 and entry
                // 99 becomes p100. The SQL must use these names in the same order as the arrays.
                for (int i = 0; i < ParamInfo.Count; i++)
                {
                    // Size is applied only to String parameters; every other type gets 0, so Size
                    // entries for non-string positions are ignored.
                    var p = new SQLiteParameter
                    {
                        ParameterName = $"p{(i + 1):D2}",
                        DbType = ParamInfo.Type[i],
                        Size = (ParamInfo.Type[i] == DbType.String) ? ParamInfo.Size[i] : 0,
                        Direction = ParamInfo.Direction[i],
                        Value = ParamInfo.Value[i],
                    };
                    cmd.Parameters.Add(p);
                }
                // Clearing here makes the parameters single-use: the next command built without an
                // overload sees Count as zero and runs plain SQL.
                ParamInfo = new StParameter();
            }
        }

        #endregion "sqlコマンドの作成（内部メソッド処理）"

        #region "キャスト関数"

        /// <summary>
        /// 指定されたオブジェクトをbyte型にキャストします。
        /// </summary>
        /// <param name="value">設定値</param>
        /// <param name="val">判定対象オブジェクト</param>
        public void Cast(ref byte value, object val)
        {
            try
            {
                // DBNull leaves value untouched, so the caller's initial value serves as the
                // default for NULL columns.
                if (val == DBNull.Value)
                {
                    return;
                }

                // In the default unchecked context the narrowing cast wraps around, so 300 becomes
                // 44 and -1 becomes 255.
                value = (byte)Function.ToInt(val, 0);
            }
            catch (Exception ex)
            {
                // The new exception carries only the message, not the original exception type or
                // stack trace.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 指定されたobject値をshort型にキャストします。
        /// </summary>
        /// <param name="value">設定値</param>
        /// <param name="val">判定対象オブジェクト</param>
        public void Cast(ref short value, object val)
        {
            try
            {
                if (val == DBNull.Value)
                {
                    return;
                }

                // The cast to short wraps in the same way, so 40000 becomes -25536.
                value = (short)Function.ToInt(val, 0);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 指定されたobject値をint型にキャストします。
        /// </summary>
        /// <param name="value">設定値</param>
        /// <param name="val">判定対象オブジェクト</param>
        public void Cast(ref int value, object val)
        {
            try
            {
                if (val == DBNull.Value)
                {
                    return;
                }

                value = Function.ToInt(val, 0);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion "キャスト関数"

        /// <summary>
        /// パスワードのセット
        /// </summary>
        /// <returns></returns>
        public bool SqlitePassSet(bool tempConnect = false)
        {
            try
            {
                string fileName;

                // Picks the same file that Open(bool) uses for the same flag, so after this call
                // the matching Open can connect with the password.
                if (tempConnect == true)
                {
                    fileName = LocalData.DatabaseTempFilePath;
                }
                else
                {
                    fileName = LocalData.DatabaseFilePath;
                }

                // A separate connection opened without a password is used, so Conn is neither
                // needed nor changed. ChangePassword requires the connection to be open.
                using (var conn = new SQLiteConnection($"Data Source={fileName}"))
                {
                    conn.Open();
                    conn.ChangePassword(SQLITE_PASSWORD);
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.Message;
                CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// パスワードのセット
        /// </summary>
        /// <param name="dbPath"></param>
        /// <returns></returns>
        public bool SqlitePassSet(string dbPath)
        {
            bool check = true;
            try
            {
                using (var conn = new SQLiteConnection($"Data Source={dbPath}"))
                {
                    conn.Open();
                    conn.ChangePassword(SQLITE_PASSWORD);
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                // Unlike the other overload, the stored message is prefixed with the method name.
                ErrorMsg = MethodBase.GetCurrentMethod().Name + "():" + ex.Message;
                check = false;
                CLogFile.Error($"{MethodBase.GetCurrentMethod().Name}(): {ex.Message}");
            }

            return check;
        }

        #region IDisposable Support

        /// <summary>
        /// Makes Dispose idempotent. Once this is set, Conn stays null until a later Open creates a
        /// new connection and clears the flag again.
        /// </summary>
        private bool disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The reader is closed before the connection it reads from, then disposed and
                    // dropped.
                    if (_Reader?.IsClosed == false)
                    {
                        _Reader?.Close();
                    }
                    _Reader?.Dispose();
                    _Reader = null;

                    if (Conn?.State == ConnectionState.Open)
                    {
                        // Close(false) closes the connection without calling Dispose again. Any
                        // error it raises is only logged and stored in ErrorMsg.
                        Close(false);
                    }
                    Conn?.Dispose();
                    Conn = null;
                }

                // The flag is set even when disposing is false, in which case nothing has been
                // released.
                disposedValue = true;
            }
        }

        /// <summary>
        /// Always passes true, so every call releases the reader and the connection.
        /// </summary>
        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
            Dispose(true);
        }

        #endregion IDisposable Support
    }
}
