/*
 * Splits a command string at each "$$" marker and yields the pieces one by one as ICmdItem values.
 * Each piece's leading word, up to the first delimiter character, is looked up in a static prefix
 * table. A known prefix is stripped and gives the item its DBParamType. An unknown one leaves the
 * whole piece with DBParamType.None. Reset must put the index before the first piece so that
 * MoveNext can start there.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DatabaseEditor
{
    public class DBCmdEnumerator : IEnumerator<ICmdItem>
    {
        #region Inner Class
        /// <summary>
        /// Pairs one command fragment with its parameter type; the fragment is kept as an object
        /// and cast back to string on read.
        /// </summary>
        private class CmdItem : ICmdItem
        {
            #region Constructor
            public CmdItem(string cmdFrac, DBParamType type)
            {
                this.cmdFrac = cmdFrac;
                this.type = type;
            }
            #endregion

            #region Properties

            public string CmdFraction
            {
                get 
                {
                    return (string)cmdFrac;
                }
            }

            public DBParamType Type
            {
                get 
                {
                    return type;
                }
            }

            #endregion

            #region Fields

            private object cmdFrac;
            private DBParamType type;

            #endregion   
        }
        #endregion

        #region Static Constructor, Ctor

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each prefix may appear only once here.
        /// </summary>
        static DBCmdEnumerator()
        {
            parseTypes = new System.Collections.Generic.Dictionary<string, DBParamType>();

            parseTypes.Add("val", DBParamType.Value);
            parseTypes.Add("valval", DBParamType.ValueValue);
            parseTypes.Add("valqual", DBParamType.QualityValue);
            parseTypes.Add("valts", DBParamType.TimeStampValue);
            parseTypes.Add("qual", DBParamType.Quality);
            parseTypes.Add("ts", DBParamType.TimeStamp);


            parseTypes.Add("key", DBParamType.Key);
            parseTypes.Add("valkey", DBParamType.KeyValue);
            parseTypes.Add("tb", DBParamType.Table);
        }

        public DBCmdEnumerator(string cmd)
        {
            // StringSplitOptions.None keeps empty pieces, so "a$$$$b" gives three pieces, the
            // middle one empty.
            this.cmds = cmd.Split(new string[] { "$$"}, StringSplitOptions.None);
            this.Reset();
        }

        #endregion

        #region Fields

        string[] cmds;
        ICmdItem currentCmd;
        static System.Collections.Generic.Dictionary<string, DBParamType> parseTypes;
        int index = 0;


        #endregion

        #region IEnumerator Members


        public ICmdItem Current
        {
            get 
            {
                // Null before the first MoveNext; after MoveNext returns false it still holds the
                // last item.
                return currentCmd;
            }
        }
        public void Dispose()
        {
        }

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return currentCmd;
            }
        }


        public bool MoveNext()
        {
            this.index++;
           
            if (index >= this.cmds.Length)
                return false;

            string tmp;
            // For "tb mytable where x=" the space at 2 gives prefix "tb"; for "val" no delimiter
            // is found (-1).
            int len = cmds[index].IndexOfAny("+-\r\n =[,()<>*%]`@".ToCharArray());

            // A match at 0 or no match makes the whole fragment the candidate prefix.
            if(len <= 0)
                len = cmds[index].Length;

            tmp = cmds[index].Substring(0, len);
            // "tb mytable" yields Table with " mytable"; unknown prefixes keep the whole fragment
            // with None.
            if(parseTypes.ContainsKey(tmp))
                currentCmd = new CmdItem(cmds[index].Substring(tmp.Length), parseTypes[tmp]);
            else
                currentCmd = new CmdItem(cmds[index], DBParamType.None);
            
            return true;
           
        }

        public void Reset()
        {
            this.index = -1;
           
        }

        #endregion
    }
}
