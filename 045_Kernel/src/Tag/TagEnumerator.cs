using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Kernel.Tag
{
    public class TagEnumerator : IEnumerator<ITagItem>
    {
        private string _code;
        private int _currentPosition;
        private int _codeLength;
        private ITagItem current;

        protected TagManager _tm;
        private Dictionary<string, string> _screenTagsDic;
        public Dictionary<string, string> ScreenTagsDic { get => _screenTagsDic; set => _screenTagsDic = value; }

        /// <param name="screenTagsDic">ERP标签定义的映射字典</param>
        public TagEnumerator(string code, Dictionary<string, string> screenTagsDic = null)
        {
            _screenTagsDic = new Dictionary<string, string>();

            if (code == null)
            {
                code = "";
            }
            _code = code + " ";
            _codeLength = _code.Length;
            if (screenTagsDic != null)
            {
                _screenTagsDic = new Dictionary<string, string>(screenTagsDic);
            }
        }
        /// <param name="code"></param>
        /// <param name="tm"></param>
        /// <param name="screenTagsDic">ERP标签定义的映射字典</param>
        public TagEnumerator(string code, TagManager tm, Dictionary<string, string> screenTagsDic) : this(code, screenTagsDic)
        {
            _tm = tm;
        }
        public ITagItem Current
        {
            get { return current; }
        }

        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected bool _disposed = false;
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _code = null;
                    if (current != null)
                    {
                        current.Dispose();
                        current = null;
                    }
                    _tm = null;
                    if (_screenTagsDic != null)
                    {
                        _screenTagsDic.Clear();
                        _screenTagsDic = null;
                    }
                    _disposed = true;
                }
            }
        }

        object IEnumerator.Current
        {
            get { return current; }
        }
        public bool MoveNext()
        {
            if (_currentPosition >= 0)
            {
                _currentPosition = _code.IndexOf('@', _currentPosition);
            }
            if (_currentPosition < 0)
            {
                return false;
            }
            var regEx = new Regex("\"(?<InQuote>[^\"]*)\"");
            var match = regEx.Match(_code);
            while (match.Success)
            {
                string inQuote = match.Groups["InQuote"].Value;
                int quotePos = _code.IndexOf(inQuote);
                if (quotePos <= _currentPosition && quotePos + inQuote.Length > _currentPosition)
                {
                    return false;
                }
                match = match.NextMatch();
            }

            int pos = _currentPosition;
            while (pos < _codeLength)
            {
                char ch = _code[pos];
                if (ch == '[')
                {
                    pos++;
                    int depth = 0;
                    while (pos < _codeLength)
                    {
                        if (_code[pos] == ']')
                        {
                            if (depth == 0)
                            {
                                break;
                            }
                            depth--;
                        }
                        if (_code[pos] == '[')
                        {
                            depth++;
                        }
                        pos++;
                    }
                    pos++;
                    continue;
                }

                int tagEnd = FindInvalidTagChar(_code, pos);
                if (ch == '/' && (_code.LastIndexOf('/') == pos || _code.LastIndexOf('/') > tagEnd))
                {
                    if (TagManager.GetManager(_code.Substring(_currentPosition + 1, pos - _currentPosition - 1), showMessage: false) == null)
                    {
                        break;
                    }
                }

                string part = _code.Substring(_currentPosition, pos - _currentPosition + 1);
                bool inBrackets = part.Contains("[") && part.Contains("]") && ch < part.IndexOf(']');

                if (TagManager.IsValidTagChar(ch) || ch == '.' || ch == '/' || (ch == ',' && inBrackets))
                {
                    pos++;
                    continue;
                }
                break;
            }

            pos--;
            if (pos + 1 > _code.Length)
            {
                return false;
            }
            current = CreateTagItem(_code.Substring(_currentPosition, pos - _currentPosition + 1), _currentPosition, _tm, _screenTagsDic);
            _currentPosition = current.TagFull.Length + current.Position + 1;
            return true;
        }

        /// <summary>
        /// Returns the position of the first character from <paramref name="start"/> on that is not a valid tag character, or -1.
        /// </summary>
        private int FindInvalidTagChar(string s, int start)
        {
            int result = -1;
            for (int i = start; i < s.Length; i++)
            {
                if (!TagManager.IsValidTagChar(s[i]))
                {
                    result = i;
                    break;
                }
            }
            return result;
        }

        public void Reset()
        {
            _currentPosition = 0;
            current = null;
            _codeLength = 0;
        }
        protected virtual ITagItem CreateTagItem(string tag, int pos, TagManager tm,Dictionary<string,string> screenTagsDic)
        {
            return new TagItem(tag, pos, tm, screenTagsDic);
        }
    }
}
