/*
 * Reads and writes rows of the SQLite settings table (Section, KeyName, KeyValue, DefaultValue)
 * through a LINQ to SQL DataContext built over a CSqLite connection. The parameterless constructor
 * makes each method open its own CSqLite, work, and close it again. The constructor that takes a
 * CSqLite makes every method reuse that connection and leave opening, closing and transactions to
 * its owner. Failures come back as a false or null result, with the text in ErrorMessage and a
 * line written through CLogFile.Error. GetFixedPatternName shows the two modes working together by
 * running a second instance on the first one's connection. The string constants name the sections
 * and keys that callers pass in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Database.Entities;
using System.Data.Linq;
using System.Data;
using Common.Base;
using System.Reflection;

// 20240717
namespace Common.Database
{
	/// <summary>
	/// Each public method checks ConnectMode first, to decide whether it opens and closes Db itself
	/// or relies on a connection supplied at construction.
	/// </summary>
	public class CDbTable_Setting : IDisposable  // sqliteの「TABLE_SETTING」テーブルを参照するクラス
    {
		/// <summary>
		/// Holds the three text columns of a settings row as a plain value triple, with no database
		/// tracking attached.
		/// </summary>
		public struct StSetting
		{
			public string Section;
			public string KeyName;
			public string KeyValue;
		}

		public const string SECTION_BASE = "Base";
		public const string SECTION_NOTICE = "Notice";
		public const string SECTION_MAIL_DATA = "MailData";
		public const string SECTION_OBNOVIK = "Obnovik";
		public const string SECTION_PATTERN_NAME_TEMPLATE = "PatternNameTemplate";
		public const string SECTION_NETWORK = "Network";
		public const string SECTION_ACCOUNT = "Account";
		public const string SECTION_TIME_CORRECTION = "TimeCorrection";
		public const string SECTION_SNMP = "Snmp";
		public const string SECTION_SECURITY = "Security";
		public const string SECTION_USER1 = "User1";
		public const string SECTION_USER2 = "User2";

		public const string KEYNAME_MACHINE_NAME = "MachineName";
		public const string KEYNAME_DATA_NAME = "DataName";
		public const string KEYNAME_MODE = "Mode";
		public const string KEYNAME_GROUP = "Group";

		// 20230131↓
		public const string KEYNAME_PRI_MESSAGE_TIME = "PriMessageTime";
		public const string KEYNAME_PRI_MESSAGE_INTERVAL = "PriMessageInterval";
		public const string KEYNAME_MESSAGE_TIME = "MessageTime";
		public const string KEYNAME_MESSAGE_INTERVAL = "MessageInterval";
		public const string KEYNAME_END_MESSAGE_TIME = "EndMessageTime";
		public const string KEYNAME_END_MESSAGE_INTERVAL = "EndMessageInterval";
		public const string KEYNAME_HOLD_MESSAGE_TIME = "HoldMessageTime";
		// 20230131↑

		public const string KEYNAME_HOLD_MSG_INTERVAL = "HoldMsgInterval";
		public const string KEYNAME_HOLD_MSG_TIME = "HoldMsgTime";
		public const string KEYNAME_DEF_RESP_TIME = "DefRespTime";
		public const string KEYNAME_NTP_FLAG = "NtpFlag";
		public const string KEYNAME_HOLIDAY_IN_LIEU = "HolidayInLieu";
		public const string KEYNAME_DATABASE_VERSION = "DatabaseVer";
		public const string KEYNAME_AUTO_CALL_TIME = "AutoCallTime";
		public const string KEYNAME_AUTO_CALL_INTERVAL = "AutoCallInterval";
		public const string KEYNAME_PASS_NUMBER = "PassNumber";
		public const string KEYNAME_MAIL_DATA_FIX = "MailDataFix";
		public const string KEYNAME_VOLUME = "Volume";
		public const string KEYNAME_SPEED = "Speed";
		public const string KEYNAME_PITCH = "Pitch";
		/// <summary>
		/// These key strings are compared as written, so stored rows must use exactly these
		/// spellings.
		/// </summary>
		public const string KEYNAME_PAUSE_SHORT = "PouseShort";
		public const string KEYNAME_PAUSE_MIDDLE = "PouseMiddle";
		public const string KEYNAME_PAUSE_LONG = "PouseLong";


		public const string KEYNAME_IDCHECK_MSGUSE = "IdCheckMsgUse";
        public const string KEYNAME_IDCHECK_MSGCOUNT = "IdCheckMsgCount";
        public const string KEYNAME_IDCHECK_MSGPAUSETIME = "IdCheckMsgPauseTime";
        public const string KEYNAME_IDTYPE_COMMON = "IdTypeCommon";
        public const string KEYNAME_IDTYPE_NUM = "IdTypeNum";
        public const string KEYNAME_INFOMSG_COUNT = "InfoMsgCount";
        public const string KEYNAME_INFOMSG_PAUSETIME = "InfoMsgPauseTime";

        public const string KEYNAME_RETRY_BUSY = "RetryBusy";
        public const string KEYNAME_RETRY_ADSENCE = "RetryAdsence";
        public const string KEYNAME_RETRY_UNKNOWN = "RetryUnknown";
        public const string KEYNAME_RETRY_TALKIE = "RetryTk";
        public const string KEYNAME_RETRY_COUNT = "RetryCount";
        public const string KEYNAME_RETRY_INTERVAL = "RetryInterval";
        public const string KEYNAME_INDIVIDUAL_NOTICESTOP = "IndividualNoticeStop";

        public const string KEYNAME_MEMBERLIMIT = "MemberLimit";
        public const string KEYNAME_MEMBERLIMIT_UNIT = "MemberLimitUnit";

        public const string KEYNAME_TIMESTAMP = "TimeStamp";
        public const string KEYNAME_CALLNEXT = "CallNext";

        public const string KEYNAME_ONETOUCH_IDCHECKMSG = "OneTouchIdCheckMsg";
        public const string KEYNAME_ONETOUCH_INFOMSG = "OneTouchInfoMsg";
        public const string KEYNAME_ONETOUCH_MAILDATA = "OneTouchMailData";

        // 20230131↓
        public const string KEYNAME_IP_ADDRESS = "IpAddress";
        public const string KEYNAME_SUBNETMASK = "SubnetMask";
        public const string KEYNAME_DEFAULT_GATEWAY = "DefaultGateway";
        public const string KEYNAME_TCP_PORT = "TcpPort";
        public const string KEYNAME_DATA_PORT = "DataPort";
        public const string KEYNAME_NTP_ADDRESS = "NtpIpAddress";
        public const string KEYNAME_NTP_HOUR = "NtpHour";
        public const string KEYNAME_NTP_MINUTE = "NtpMinute";
        public const string KEYNAME_FTP_MODE = "FtpMode";
        public const string KEYNAME_PASSWORD_USE = "PasswordUse";
        /// <summary>
        /// Has the same text as KEYNAME_PASS_NUMBER, so in one section both names address the same
        /// row.
        /// </summary>
        public const string KEYNAME_PASSWORD = "PassNumber";
        public const string KEYNAME_PASSWORD_CHECK = "PasswordCheck";
        public const string KEYNAME_START_TIME = "StartTime";
        public const string KEYNAME_END_TIME = "EndTime";
        public const string KEYNAME_LOGOFF_TIME = "LogoffTime";
        public const string KEYNAME_PASSWORD_LIMIT = "PasswordLimit";
        public const string KEYNAME_PASSWORD_PERIOD = "PasswordPeriod";
        public const string KEYNAME_USER_USE = "UserUse";
        public const string KEYNAME_AUTH1 = "Auth1";
        public const string KEYNAME_AUTH2 = "Auth2";
        public const string KEYNAME_AUTH3 = "Auth3";
        public const string KEYNAME_AUTH4 = "Auth4";
        public const string KEYNAME_AUTH5 = "Auth5";
        public const string KEYNAME_AUTH6 = "Auth6";
        public const string KEYNAME_AUTH7 = "Auth7";
        public const string KEYNAME_AUTH8 = "Auth8";
        public const string KEYNAME_AUTH9 = "Auth9";
        public const string KEYNAME_AUTH10 = "Auth10";
        public const string KEYNAME_AUTH11 = "Auth11";
        public const string KEYNAME_AUTH12 = "Auth12";
        public const string KEYNAME_AUTH13 = "Auth13";
        public const string KEYNAME_AUTH14 = "Auth14";
        public const string KEYNAME_AUTH15 = "Auth15";
        // 20230131↑

        private CSqLite Db;
		public string ErrorMessage { get; set; }

		/// <summary>
		/// True means each call opens and closes its own connection and transaction; false means Db
		/// belongs to the caller.
		/// </summary>
		private bool ConnectMode = true;

		#region テーブル項目
		#endregion

		#region 初期化処理
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDbTable_Setting()
		{
			ConnectMode = true;
		}

		/// <summary>
		/// コンストラクタ②
		/// 通常クラス接続状態で使用
		/// </summary>
		/// <param name="Db"></param>
		public CDbTable_Setting(CSqLite Db)
		{
			this.Db = Db;
			// In shared mode no method opens, closes, begins a transaction on, or disposes Db.
			ConnectMode = false;
		}
		#endregion

		#region テーブルの操作
		#region System.setテーブルの操作
		/// <summary>
		/// システム設定のマスターデータを全て読み込む
		/// 全レコードを取得する
		/// tabSetは必ずデータ作成の初期値を設定する
		/// </summary>
		/// <param name="tabSet"></param>
		/// <param name="tempConnect"></param>
		public bool ReadSystemSetting(ref List<TAB_SETTING> tabSet, bool tempConnect = false)
		{
			bool flg = true;

			if (ConnectMode != false)
			{
				Db = new CSqLite();
				if (Db.Open(tempConnect, true) == false)
				{
					ErrorMessage = Db.ErrorMessage;
					// An open failure returns before the try block, so there is no connection to
					// close.
					return false;
				}
			}

			try
			{
				using (DataContext context = new DataContext(Db.Conn))
				{
					for (var index = 0; index < tabSet.Count; index++)
					{
						// The key is copied into locals before the element is overwritten, so the
						// query's parameters do not depend on the slot being replaced.
						string section = tabSet[index].Section;
						string keyName = tabSet[index].KeyName;

						// If duplicate rows exist, ToList loads them all and FirstOrDefault keeps
						// the first one.
						tabSet[index] = context.GetTable<TAB_SETTING>()
                            .Where(x => x.Section.Equals(section) && x.KeyName.Equals(keyName)).ToList().FirstOrDefault();
					}
				}
			}
			catch (Exception e)
			{
				// Unlike the other methods, this one joins Db's message with the full exception
				// text.
				ErrorMessage = Db.ErrorMessage + e.ToString();
				flg = false;
				CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodInfo.GetCurrentMethod().Name + "():" + e.Message);
			}

			if (ConnectMode != false)
			{
				Db.Close(true);
			}

			return flg;
		}


		/// <summary>
		/// システム設定のマスターデータを全て読み込む
		/// 
		/// </summary>
		/// <param name="section"></param>
		/// <param name="keyName"></param>
		/// <param name="tabSet"></param>
		public bool ReadSystemSetting(ref List<TAB_SETTING> tabSet, string section, string keyName, bool tempConnect = false, bool srcConnect = false, string srcPath = "")
		{
			bool flg = true;

			if (ConnectMode != false)
			{
				Db = new CSqLite();
				if (srcConnect)
				{
					if (Db.OpenSrc(srcPath, true) == false)
					{
						ErrorMessage = Db.ErrorMessage;
						return false;
					}
				}
				else
				{
					if (Db.Open(tempConnect, true) == false)
					{
						ErrorMessage = Db.ErrorMessage;
						return false;
					}
				}
			}

			try
			{
				using (DataContext context = new DataContext(Db.Conn))
				{
					// Assigned before any query runs, so a query that throws leaves the caller
					// with this empty list rather than their old one.
					tabSet = new List<TAB_SETTING>();
					if (!string.IsNullOrEmpty(section) && !string.IsNullOrEmpty(keyName))
					{
						tabSet = context.GetTable<TAB_SETTING>()
                            .Where(x => x.Section.Contains(section))
                            .Where(x => x.KeyName.Contains(keyName)).ToList();
					}
					else if (!string.IsNullOrEmpty(section) && string.IsNullOrEmpty(keyName))
					{
						tabSet = context.GetTable<TAB_SETTING>()
                             .Where(x => x.Section.Contains(section)).ToList();
					}
					else if (string.IsNullOrEmpty(section) && !string.IsNullOrEmpty(keyName))
					{
						tabSet = context.GetTable<TAB_SETTING>()
                             .Where(x => x.KeyName.Contains(keyName)).ToList();
					}
					else
					{
						tabSet = context.GetTable<TAB_SETTING>().ToList();
					}
				}
			}
			catch (Exception e)
			{
				ErrorMessage = e.Message;
				flg = false;
				CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodInfo.GetCurrentMethod().Name + "():" + e.Message);
			}

			if (ConnectMode != false)
			{
				Db.Close(true);
			}

			return flg;
		}

		/// <summary>
		/// Uses exact equality on Section. Returns null when opening fails or the query throws, and
		/// an empty list when the section has no rows.
		/// </summary>
		public List<TAB_SETTING> GetDataBySection(string section)
		{
			List<TAB_SETTING> result = new List<TAB_SETTING>();

			if (ConnectMode != false)
			{
				Db = new CSqLite();
				if (Db.Open(false, true) == false)
				{
					ErrorMessage = Db.ErrorMessage;
					return null;
				}
			}

			try
			{
				using (DataContext context = new DataContext(Db.Conn))
				{
					result = context.GetTable<TAB_SETTING>().Where(o => o.Section == section).ToList();
				}
			}
			catch (Exception e)
			{
				ErrorMessage = e.Message;
				result = null;
				CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodInfo.GetCurrentMethod().Name + "():" + e.Message);
			}


			if (ConnectMode != false)
			{
				Db.Close(true);
			}

			return result;
		}

		/// <summary>
		/// Returns the rows whose Section contains the pattern-name-template section name, with any
		/// key. Returns null if opening fails.
		/// </summary>
		public List<TAB_SETTING> GetFixedPatternName()
		{
			List<TAB_SETTING> tabSet = null;

			// Only a connection of its own is opened and closed here; a shared one is left to its
			// owner.
			if (ConnectMode != false)
			{
				Db = new CSqLite();
				if (Db.Open(false, true) == false)
				{
					ErrorMessage = Db.ErrorMessage;
					return tabSet;
				}
			}

			try
			{
				// eToneの固定の登録名リストを作成
				using (CDbTable_Setting dbSetting = new CDbTable_Setting(Db))
				{
					// The bool result is not checked; the list is returned as the nested call left
					// it, which may be empty after a failed query.
					dbSetting.ReadSystemSetting(ref tabSet, SECTION_PATTERN_NAME_TEMPLATE, "");
				}
			}
			catch (Exception ex)
			{
				CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodInfo.GetCurrentMethod().Name + "():" + ex.Message);
			}
			finally
			{
				if (ConnectMode != false)
				{
					Db.Close(true);
				}
			}
			return tabSet;
		}

		/// <summary>
		/// システム設定を書き込む
		/// </summary>
		/// <returns></returns>
		public bool WriteSystemSetting(List<TAB_SETTING> tabSet)
		{
			bool flg = true;

			if (ConnectMode != false)
			{
				Db = new CSqLite();
				if (Db.Open(false, true) == false)
				{
					ErrorMessage = Db.ErrorMessage;
					return false;
				}
			}


			try
			{
				using (DataContext context = new DataContext(Db.Conn))
				{
					if (ConnectMode != false)
					{
						// The transaction is attached to the context so that SubmitChanges runs
						// inside it. In shared mode no transaction is begun here, so atomicity
						// depends on the caller.
						context.Transaction = Db.Conn.BeginTransaction();
					}

					try
					{
						foreach (TAB_SETTING li in tabSet)
						{
							if ((context.GetTable<TAB_SETTING>().Where(x => x.Section == li.Section && x.KeyName == li.KeyName).Any()))
							{
								// 同一データがあったらキータイプのみ入力する
								li.DefaultValue = context.GetTable<TAB_SETTING>()
                                    .Where(x => x.Section == li.Section && x.KeyName == li.KeyName).Select(x => x.DefaultValue).ToList().FirstOrDefault();

								// Deleting and re-inserting, instead of editing the stored row,
								// makes the caller's object the one that is saved. Nothing reaches
								// the database until SubmitChanges.
								var deleteTarget = context.GetTable<TAB_SETTING>().Where(x => x.Section == li.Section && x.KeyName == li.KeyName);
								context.GetTable<TAB_SETTING>().DeleteAllOnSubmit(deleteTarget.ToList());
							}

							// データの挿入
							context.GetTable<TAB_SETTING>().InsertOnSubmit(li);
						}

						// コミット
						context.SubmitChanges();

						if (ConnectMode != false)
						{
							// Committed only after SubmitChanges succeeds; any exception in the
							// loop or the submit takes the rollback path and returns false.
							context.Transaction.Commit();
						}
					}
					catch (Exception e)
					{
						if (ConnectMode != false)
						{
							context.Transaction.Rollback();
						}

						ErrorMessage = e.Message;
						flg = false;
						CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodInfo.GetCurrentMethod().Name + "():" + e.Message);
					}
				}
			}
			catch (Exception e)
			{
				ErrorMessage = e.Message;
				flg = false;
				CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodInfo.GetCurrentMethod().Name + "():" + e.Message);
			}

			if (ConnectMode != false)
			{
				Db.Close(true);
			}

			return flg;
		}


		/// <summary>
		/// Section、KeyNameで指定した設定のKeyValueを書き込む
		/// </summary>
		/// <param name="Section"></param>
		/// <param name="KeyName"></param>
		/// <param name="KeyValue"></param>
		/// <param name="TempConnect"></param>
		/// <returns></returns>
		public bool WriteSystemSetting(string Section, string KeyName, string KeyValue, bool TempConnect = false)
		{
			bool flg = true;

			if (ConnectMode != false)
			{
				Db = new CSqLite();
				if (Db.Open(TempConnect, true) == false)
				{
					ErrorMessage = Db.ErrorMessage;
					return false;
				}
			}

			try
			{
				using (DataContext context = new DataContext(Db.Conn))
				{
					if (ConnectMode != false)
					{
						context.Transaction = Db.Conn.BeginTransaction();
					}


					try
					{
						List<TAB_SETTING> tabSet = context.GetTable<TAB_SETTING>()
                            .Where(w => w.Section == Section && w.KeyName == KeyName).ToList();

                        if (tabSet.Count > 0) {
							tabSet[0].KeyValue = KeyValue;
                        }

						// コミット
						context.SubmitChanges();

						if (ConnectMode != false)
						{
							context.Transaction.Commit();
						}
					}
					catch (Exception e)
					{
						if (ConnectMode != false)
						{
							context.Transaction.Rollback();
						}

						ErrorMessage = e.Message;
						flg = false;
						CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodInfo.GetCurrentMethod().Name + "():" + e.Message);
					}
				}
			}
			catch (Exception e)
			{
				ErrorMessage = e.Message;
				flg = false;
				CLogFile.Error(GetType().Namespace + "->" + GetType().Name + "->" + MethodInfo.GetCurrentMethod().Name + "():" + e.Message);
			}


			if (ConnectMode != false)
			{
				Db.Close(true);
			}

			return flg;
		}
		#endregion
		#endregion

		// クラス内の普遍データ
		#region クラス内の普遍データ
		#region SetLineDataメソッド
		/// <summary>
		/// 内容はキータイプも含め全て文字列で返す
		/// </summary>
		/// <param name="section"></param>
		/// <param name="key"></param>
		/// <returns></returns>
		public static TAB_SETTING MakeSettingItem(string section, string key)
		{
			return MakeSettingItem(section, key, string.Empty);
		}

		/// <summary>
		/// DefaultValue and any other columns keep their type defaults; WriteSystemSetting fills
		/// DefaultValue from an existing row.
		/// </summary>
		public static TAB_SETTING MakeSettingItem(string section, string key, string value)
		{
			TAB_SETTING cTAB_SETTING = new TAB_SETTING();

			cTAB_SETTING.Section = section;
			cTAB_SETTING.KeyName = key;
			cTAB_SETTING.KeyValue = value;

			return cTAB_SETTING;
		}
		#endregion
		#endregion
		#region
		#endregion
		#region IDisposable Support
		/// <summary>
		/// Makes a second Dispose call do nothing.
		/// </summary>
		private bool disposedValue = false;        // 重複する呼び出しを検出するには

		/// <summary>
		/// Disposes Db only when this instance opened it; a shared connection is just dereferenced
		/// and stays open for its owner.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					if (ConnectMode != false)
					{
						Db?.Dispose();
					}

					Db = null;
				}
				disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}
		#endregion
	}
}
