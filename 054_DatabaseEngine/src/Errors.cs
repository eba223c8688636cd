/*
 * Maps error codes to short readable messages through one shared static dictionary keyed by the
 * int value of each DatabaseEngineCodesOfError member.
 */
using System.Collections.Generic;

namespace DatabaseEngine
{
    public class Errors
    {
        public Errors()
        {            
            
        }

        /// <summary>
        /// The indexer-style initializer overwrites rather than throws, so enum members sharing a
        /// value keep only the last message.
        /// </summary>
        public static Dictionary<int,string> TableOfErrors=new Dictionary<int, string>(){
            [(int)DatabaseEngineCodesOfError.notOpenConnect]="Connecting not opened",
            [(int)DatabaseEngineCodesOfError.notValidQueryName]="Invalid query name",
            [(int)DatabaseEngineCodesOfError.keyNotFound]="Key not found",
            [(int)DatabaseEngineCodesOfError.errorRead]="Unexpected error on read",
            [(int)DatabaseEngineCodesOfError.errorInsert]="Unexpected error on write",
        };

    }
}
