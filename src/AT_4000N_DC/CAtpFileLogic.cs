/*
 * Checks and unpacks a data file that starts with a 64-byte header. ReadHeader reads the header
 * bytes and passes them to the nested HeaderInfo.CheckHeader, which compares the first two code
 * fields with fixed byte tables. MakeMDBFile copies everything after the header into a new file.
 * The two public methods do not call each other, so a caller that wants the header checked runs
 * ReadHeader before MakeMDBFile. Failures come back as false, with the reason left in ErrMessage;
 * neither method clears ErrMessage on success.
 */
using Common.Base;
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace AT_4000N_DC
{
	/// <summary>
	/// AtpFileの処理クラス
	/// </summary>
	class CAtpFileLogic : IDisposable
	{
		#region <<<列挙体>>>

		/// <summary>
		/// ヘッダー情報類
		/// </summary>
		private static class HeaderInfo
		{
			#region <<<定数>>>

			/// <summary>
			/// Bytes 0 to 7 of a valid header must equal this table exactly, and bytes 8 to 11 must
			/// equal TYPE_CODE.
			/// </summary>
			private static readonly byte[] PRODUCT_CODE = { 0x41, 0x54, 0x44, 0x33, 0x39, 0x53, 0x50, 0x43 };
			private static readonly byte[] TYPE_CODE = { 0x44, 0x41, 0x54, 0x41 };
			/// <summary>
			/// These offsets and sizes describe the header layout, but CheckHeader reads only
			/// through FREE_OFFSET.
			/// </summary>
			private const int PRODUCT_CODE_OFFSET = 0x00;
			private const int TYPE_CODE_OFFSET = 0x08;
			private const int VERSION_OFFSET = 0x0C;
			private const int FREE_OFFSET = 0x0F;
			private const int UPDATE_YEAR_OFFSET = 0x10;
			private const int UPDATE_MONTH_OFFSET = 0x14;
			private const int UPDATE_DAY_OFFSET = 0x15;
			private const int UPDATE_TIME_OFFSET = 0x16;
			private const int UPDATE_MINUTES_OFFSET = 0x17;
			private const int UPDATE_SECOND_OFFSET = 0x18;
			private const int RESERVE_OFFSET = 0x18;
			/// <summary>
			/// ヘッダーサイズ
			/// </summary>
			public const int HEADER_SIZE = 0x40;
			private const int PRODUCT_CODE_SIZE = 0x08;
			private const int TYPE_CODE_SIZE = 0x04;
			private const int VERSION_SIZE = 0x03;
			private const int FREE_SIZE = 0x01;
			private const int UPDATE_YEAR_SIZE = 0x04;
			private const int UPDATE_MONTH_SIZE = 0x01;
			private const int UPDATE_DAY_SIZE = 0x01;
			private const int UPDATE_TIME_SIZE = 0x01;
			private const int UPDATE_MINUTES_SIZE = 0x01;
			private const int UPDATE_SECOND_SIZE = 0x01;
			private const int RESERVE_SIZE = 0x27;
			#endregion <<<定数>>>

			#region <<<メソッド>>>

			/// <summary>
			/// ヘッダーのチェック.
			/// </summary>
			/// <param name="errMessage">エラーメッセージ</param>
			/// <returns></returns>
			public static bool CheckHeader(byte[] header, ref string errMessage) 
			{
				// The checks run in order and stop at the first mismatch, so errMessage names only
				// the first field that is wrong.
				bool ret = true;
				errMessage = string.Empty;

				try
				{
					// Each slice filters by index. For a 64-byte header this gives indices 0 to 7
					// (8 bytes), 8 to 11 (4 bytes) and 12 to 14 (3 bytes). A shorter array gives a
					// shorter slice, and SequenceEqual then fails on length alone.
					byte[] product_cd = header.Where((elm, index) => (index >= 0 && index < PRODUCT_CODE_SIZE)).ToArray();
					byte[] type_cd = header.Where((elm, index) => (index >= TYPE_CODE_OFFSET && index < VERSION_OFFSET)).ToArray();
					byte[] version = header.Where((elm, index) => (index >= VERSION_OFFSET && index < FREE_OFFSET)).ToArray();
					
					// プロダクトコードチェック
					ret = product_cd.SequenceEqual(PRODUCT_CODE);
					if (!ret)
					{
						errMessage = MethodBase.GetCurrentMethod().Name + "(): ProductCodeError";
						return ret;
					}

					// タイプコードチェック
					ret = type_cd.SequenceEqual(TYPE_CODE);
					if (!ret)
					{
						errMessage = MethodBase.GetCurrentMethod().Name + "(): TypeCodeError";
						return ret;
					}
				}
				catch (Exception ex)
				{
					// A null header throws inside Where and ends up here, so the result is false
					// with the exception text, not a crash.
					errMessage = MethodBase.GetCurrentMethod().Name + "():" + ex.Message;
					ret = false;
					CLogFile.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
				}

				return ret;
			}

			#endregion <<<メソッド>>>
		}

		#endregion <<<列挙体>>>

		/// <summary>
		/// Holds the text of the most recent failure from either public method. It is not reset
		/// between calls, so read it only after a false return.
		/// </summary>
		public string ErrMessage = string.Empty;

		#region <<<メソッド>>>
		
		/// <summary>
		/// ヘッダー情報の取得.
		/// </summary>
		/// <returns></returns>
		public bool ReadHeader(string filePath)
		{
			bool ret = true;
			string errMessage = string.Empty;

			// The buffer starts zero-filled, so any header bytes that were not read are checked as
			// zeros.
			byte[] header = new byte[HeaderInfo.HEADER_SIZE];
			try
			{
				using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
				{
					// 先頭０～６３byte 取得
					if (fs.Read(header, 0, HeaderInfo.HEADER_SIZE) != HeaderInfo.HEADER_SIZE)
					{
						// A file shorter than 64 bytes is only logged here. The check still runs
						// on the partly filled buffer, so the result depends on the byte
						// comparison.
						CLogFile.Warning(MethodBase.GetCurrentMethod().Name + "(): " + "FileSeekFailed");
					}

					// ヘッダー解析
					ret = HeaderInfo.CheckHeader(header, ref errMessage);
					if (!ret)
					{
						// Copies CheckHeader's message up to the instance field so the caller can
						// report why the header was rejected.
						this.ErrMessage = errMessage;
						return ret;
					}
				}
			}
			catch (Exception ex)
			{
				this.ErrMessage = MethodBase.GetCurrentMethod().Name + "():" + ex.Message;
				ret = false;
				CLogFile.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
			}

			return ret;
		}

		/// <summary>
		/// MDBファイル作成.
		/// </summary>
		/// <param name="filePath"></param>
		/// <param name="mdbFilePath"></param>
		/// <returns></returns>
		public bool MakeMDBFile(string filePath, string mdbFilePath)
		{
			try
			{
				using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
				{
					// The output file is created or truncated before the seek, so a failure after
					// this point can leave an empty or partial output file.
					using (FileStream mdb_fs = new FileStream(mdbFilePath , FileMode.Create, FileAccess.Write))
					{
						// ヘッダーをスキップ
						fs.Position = HeaderInfo.HEADER_SIZE;

						// Seeking past the end of a short input still returns 64. In that case
						// CopyTo copies nothing and the output is an empty file with a true
						// result.
						if (fs.Seek(HeaderInfo.HEADER_SIZE, SeekOrigin.Begin) != HeaderInfo.HEADER_SIZE)
						{
							ErrMessage = MethodBase.GetCurrentMethod().Name + "(): SeekFailed";
							return false;
						}

						// MDBファイルにコピー
						fs.CopyTo(mdb_fs);
					}
				}
			}
			catch (Exception ex)
			{
				ErrMessage = MethodBase.GetCurrentMethod().Name + "(): " +  ex.Message;
				CLogFile.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
				return false;
			}

			return true;
		}

		#endregion <<<メソッド>>>

		#region <<<IDisposable>>>

		/// <summary>
		/// Only records that Dispose ran. A second Dispose call does nothing.
		/// </summary>
		private bool disposedValue;

		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				disposedValue = true;
			}
		}

		void IDisposable.Dispose()
		{
			// このコードを変更しないでください。クリーンアップ コードを 'Dispose(disposing As Boolean)' メソッドに記述します
			Dispose(true);
		}

		#endregion <<<IDisposable>>>
	}
}
