/*
 * Cleans up bracketed tag lists in autocomplete text and lets callers trigger population directly.
 * ChopFinalTag scans left to right, rewrites each balanced [ ... ] group to keep only its integer
 * entries, and cuts the text just after an unclosed '['.
 */
#nullable enable
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Controls;


namespace WPFHelpers.Controls
{
    
    public partial class TagAutoCompleteBox : UserControl, INotifyPropertyChanged
    {
        private string ChopFinalTag(string _text){

            string searchingString = _text;
            int indexToStart = 0;
            int TokenStartIndex;
            int TokenEndIndex;
            // Each pass handles one group, then resumes after its rewritten form.
            while (indexToStart < searchingString.Length) {

                if (!searchingString.Substring(indexToStart).Contains('[')) break;
                TokenStartIndex = indexToStart + searchingString.Substring(indexToStart).IndexOf('[');
                int tokenOffset = 0;
                TokenEndIndex = -1;
                // Tracks nesting depth, so the group ends at the ']' that brings it back to zero;
                // match indexes are relative to the substring, hence adding indexToStart.
                foreach (System.Text.RegularExpressions.Match m in new Regex("[\\[\\]]").Matches(searchingString.Substring(indexToStart))) {
                    if (m.Value =="[" ) {
                        tokenOffset++;
                        continue; 
                    }
                    else if (m.Value != "]") {
                        continue;
                    }
                    tokenOffset--;
                    if (tokenOffset != 0) continue;
                    TokenEndIndex = indexToStart + m.Index;
                    break;
                }
                // An unclosed '[' ends the scan and the text is cut just after it, e.g. "x [4"
                // becomes "x [".
                if (TokenEndIndex==-1) {
                    searchingString = searchingString.Substring(0, TokenStartIndex+1);
                    break;
                }
                // For "[1, x,3]" the parts are "[1", " x", "3]"; after brackets are stripped, " x"
                // fails to parse and is dropped, giving "[1,3]".
                string[] tokenParts = searchingString.Substring(TokenStartIndex, TokenEndIndex - TokenStartIndex + 1).Split(',');
                string newToken = "[";
                for (int partIndex = 0; partIndex < tokenParts.Length; partIndex++) {
                    if (tokenParts[partIndex].Contains("[")) tokenParts[partIndex] = tokenParts[partIndex].Replace("[", "");
                    if (tokenParts[partIndex].Contains("]")) tokenParts[partIndex] = tokenParts[partIndex].Replace("]", "");
                    if (!int.TryParse(tokenParts[partIndex], out int number)) continue;
                    newToken = newToken + (newToken == "[" ? "" : ",") + number.ToString();
                }
                newToken += "]";
                // Replaces only the first occurrence; escaping keeps the brackets literal.
                searchingString = new Regex(Regex.Escape(searchingString.Substring(TokenStartIndex, TokenEndIndex - TokenStartIndex + 1))).Replace(searchingString, newToken,1);
                indexToStart = TokenStartIndex + newToken.Length;



            }
            return searchingString;
        }
        public void Populate() {
            // The flag is raised only while the handler runs; null is passed as its event
            // arguments.
            _isPopulating= true;

            acTextBox_Populating(this, null );

            _isPopulating = false;
        }
    }

}
