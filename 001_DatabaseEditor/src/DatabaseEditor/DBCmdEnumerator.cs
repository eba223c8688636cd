/*
 * Splits a command string at each "$$" marker and hands the pieces out one by one as ICmdItem
 * values. Each piece may begin with a parameter tag, read up to its first delimiter character. If
 * the tag is in the static table, the item gets the matching DBParamType and the text after the
 * tag. Otherwise it gets the whole piece with DBParamType.None. Callers use the usual
 * MoveNext-then-Current order, and Current is null until the first successful MoveNext.
 */
using System;
using System.Collections.Generic;

namespace DatabaseEditor
{
    public class DBCmdEnumerator : IEnumerator<ICmdItem>
    {
		string[] m_cmdList;
        ICmdItem m_Current;

        class CmdItem : ICmdItem
        {
			public CmdItem(String command, DBParamType cmdType) {
				CmdFraction = command;
				Type        = cmdType;
			}
			
			public string CmdFraction { get; private set; }
			public DBParamType Type { get; private set; }
        }

		/// <summary>
		/// -1 means "before the first piece", since MoveNext increments before reading.
		/// </summary>
		int m_cmdPos = -1;

		/// <summary>
		/// Maps exact, case-sensitive tag text to its parameter type and is filled once by the
		/// static constructor.
		/// </summary>
		static Dictionary<string,DBParamType> s_allPossibleParams;

		static DBCmdEnumerator() {
			s_allPossibleParams = new Dictionary<string,DBParamType>();
			s_allPossibleParams.Add( "tb", DBParamType.Table );
			s_allPossibleParams.Add( "key", DBParamType.Key );
			s_allPossibleParams.Add( "val", DBParamType.Value );
			s_allPossibleParams.Add( "qual", DBParamType.Quality );
			s_allPossibleParams.Add( "ts", DBParamType.TimeStamp );
			s_allPossibleParams.Add( "valkey", DBParamType.KeyValue );
			s_allPossibleParams.Add( "valval", DBParamType.ValueValue );
			s_allPossibleParams.Add( "valqual", DBParamType.QualityValue );
			s_allPossibleParams.Add( "valts", DBParamType.TimeStampValue );
		}

        public DBCmdEnumerator(string cmd)
        {
            Reset();
			// StringSplitOptions.None keeps empty pieces, so "a$$$$b" gives "a", "", "b", and each
			// one becomes an item.
			m_cmdList = cmd.Split(new String[] {"$$"}, StringSplitOptions.None);
        }

        #region IEnumerator<ICmdItem> Members

        public ICmdItem Current {
            get {
                return m_Current;
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose() {
        }

        #endregion

        #region IEnumerator Members

        object System.Collections.IEnumerator.Current {
            get {
                return m_Current;
            }
        }

        public bool MoveNext() {
			int indexOfParam;
			string paramString;
			m_cmdPos++;
			// Once past the end, m_cmdPos only grows, so later calls keep returning false until
			// Reset.
			if (m_cmdPos >= m_cmdList.Length) return false;
			indexOfParam = m_cmdList[m_cmdPos].IndexOfAny(new char[] {' ', ',', '\n', '\r', '<', '>', '=', '-', '+', '@', ')', '(', '*', '%', ']', '[', '`'});
			// 0 means the piece starts with a delimiter and -1 means it has none; both cases take
			// the whole piece as the candidate tag.
			if (indexOfParam <= 0) {
				// other special characters are not allowed to start, but within the command
				indexOfParam = m_cmdList[m_cmdPos].Length;
			}
			paramString = m_cmdList[m_cmdPos].Substring(0, indexOfParam);
			if (s_allPossibleParams.ContainsKey(paramString)) {
				// For "val>5" the tag "val" ends at '>', giving Type Value and CmdFraction ">5".
				// For "valx" there is no delimiter, so the whole piece is tested, is not found,
				// and gets None.
				m_Current = new CmdItem(m_cmdList[m_cmdPos].Substring(paramString.Length), s_allPossibleParams[paramString]);
			} else {
				m_Current = new CmdItem(m_cmdList[m_cmdPos], DBParamType.None);
			}
			return true;
		}


		public void Reset() {
			// m_Current is not cleared, so Current keeps the last item until the next MoveNext.
			m_cmdPos = -1;
		}

        #endregion
    }
}
