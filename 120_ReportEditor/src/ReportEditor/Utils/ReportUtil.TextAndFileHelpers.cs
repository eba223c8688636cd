/*
 * Helpers for report text and export files: they strip certain highlighted RTF blocks, rewrite
 * tab- and CRLF-separated text with semicolon separators, and check paths, file locks and export
 * formats. ApplyRtfHighlight runs RemoveDelimitedBlocks once for each marker. WriteSplitLines
 * breaks text into lines with SplitLines, rewrites each line, then hands the result to
 * TryWriteFile. TryWriteFile writes only after IsValidDirectoryPath confirms that the target's
 * directory exists.
 */
using Kernel;
using RtfPipe.Tokens;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using MessageBox = System.Windows.MessageBox;

namespace ReportEditor.Utils
{
    public abstract partial class ReportUtil
    {
        #region Methods

        /// <summary>
        /// 去除报表RTF字符串中的高亮片段
        /// </summary>
        /// <param name="rtf"></param>
        /// <returns></returns>
        private static string ApplyRtfHighlight(object rtf)
        {
            // Each pass runs on the output of the previous one. A block starting with any of the
            // three markers is removed if its braces balance up to the next newline.
            rtf = RemoveDelimitedBlocks((string)rtf, "\n{\\f0 {\\highlight1\\ltrch\\fs32\\cf0\\f0");
            rtf = RemoveDelimitedBlocks((string)rtf, "\n{\\f0 {\\lang1045\\highlight1\\ltrch\\fs32\\cf0\\f0");
            rtf = RemoveDelimitedBlocks((string)rtf, "\n{\\f0 {\\lang1045\\highlight1\\ltrch\\b\\fs32\\cf0\\f0");
            return (string)rtf;
        }


        /// <summary>
        /// 删除从标记开始到行尾且括号成对的内容
        /// </summary>
        /// <param name="text"></param>
        /// <param name="relativeStart"></param>
        /// <returns></returns>
        private static string RemoveDelimitedBlocks(object text, object relativeStart)
        {

            int start, end;

            string strRep = null;

            if (string.IsNullOrEmpty((string)text))
                return (string)text;
            if (string.IsNullOrEmpty((string)relativeStart))
                return (string)text;

            // Every marker begins with a newline, so a match covers the line break before the
            // block and the block itself.
            start = ((string)text).IndexOf((string)relativeStart);
            while (start != -1)
            {
                // The block ends at the next newline, which is not removed. This keeps one line
                // break where the block was. If no newline follows, the loop stops and any later
                // matches stay in place.
                end = ((string)text).IndexOf("\n", start + 1);
                if (end < 0)
                    break;
                strRep = ((string)text).Substring(start, end - start);
                // Only a block whose '{' and '}' counts match is removed. For example, "\n{\f0
                // {x}}" has 2 of each and is cut, while "\n{\f0 {x}" (2 vs 1) is skipped.
                if (strRep.Count(r => r == '{') != strRep.Count(r => r == '}'))
                {
                    // Searching on from one character past the unbalanced match stops the loop
                    // from finding the same match again.
                    start++;
                    start = ((string)text).IndexOf((string)relativeStart, start);
                }
                else
                {
                    // After a cut the search starts again from index 0, because the text after the
                    // cut has moved.
                    text = ((string)text).Substring(0, start) + ((string)text).Substring(end);
                    start = ((string)text).IndexOf((string)relativeStart);
                }
            }

            return (string)text;

        }

        /// <summary>
        /// rtf文件改造 去除其中表格的影响
        /// </summary>
        /// <param name="source"></param>
        static void WriteSplitLines(object source, object rtf)
        {
            string strBuilder = "";

            char changcharacter = ';';

            List<string> listInfo = SplitLines(source);

            foreach (var line in listInfo)
            {
                // Tabs become ';', so "a\tb\r\nc" turns into "a;b;;\r\nc".
                string changedLine = line.Replace('\t', changcharacter);
                // Only entries that end in CRLF get the extra ";;". The last piece after the final
                // CRLF is copied with only its tabs replaced.
                changedLine = changedLine.Replace("\r\n", changcharacter.ToString() + changcharacter.ToString() + "\r\n");
                strBuilder += changedLine;
            }
            // The rtf argument is the output path. The rebuilt text is written with the default
            // encoding.
            TryWriteFile(rtf, strBuilder);
        }

        private static List<string> SplitLines(Object content)
        {
            List<string> strList = new List<string>();
            int iPos = ((string)content).IndexOf("\r\n");
            while (iPos != -1)
            {
                // Each entry keeps its trailing CRLF, which the caller relies on to insert the
                // extra separators. Text after the last CRLF, or text with no CRLF at all, is
                // returned as a final entry without one.
                strList.Add(((string)content).Substring(0, iPos + 2));
                content = ((string)content).Substring(iPos + 2);
                iPos = ((string)content).IndexOf("\r\n");
            }
            // Empty input gives an empty list. Input that ends in CRLF adds no trailing empty
            // entry.
            if (((string)content).Length > 0)
                strList.Add((string)content);
            return strList;
        }

        /// <summary>
        /// 写文件
        /// </summary>
        /// <param name="file"></param>
        /// <param name="content"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        private static bool TryWriteFile(object file, object content, Encoding encoding = null)
        {
            bool sucess = false;
            try
            {
                // A path whose directory does not exist returns false before any write. Any
                // exception thrown while writing is also caught and gives false.
                if (!IsValidDirectoryPath((string)file))
                {
                    return false;
                }

                File.WriteAllText((string)file, (string)content, encoding == null ? Encoding.Default : encoding);
                sucess = true;
            }
            catch (Exception)
            {
            }

            return sucess;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// 检查文件所在目录是否存在
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private static bool IsValidDirectoryPath(object file)
        {
            string path = Path.GetDirectoryName((string)file);
            // The loop body returns at once, so the loop works as a single check. A bare file name
            // such as "report.rtf" has an empty directory part, which Directory.Exists treats as
            // missing, so the result is false.
            while (!string.IsNullOrEmpty((string)file) && Directory.Exists(path))
            {
                return true;

            }
            return false;
        }
        /// <summary>
        /// Detect whether a file is in use.
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static bool IsFileInUse(string file)
        {
            FileStream fileStream = null;

            try
            {
                // File.OpenWrite creates the file if it does not exist. The finally block closes
                // the stream again.
                fileStream = File.OpenWrite(file);
                return false;
            }
            catch (IOException)
            {
                // Only an IOException counts as "in use". Other exceptions, such as an access
                // denial, reach the caller.
                return true;
            }
            finally
            {
                if (fileStream != null)
                    fileStream.Close();
            }
        }
        /// <summary>
        /// 检测导出报告类型
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public static bool IsValidFormat(String format)
        {
            bool isValid = true;
            // The check ignores case and expects no leading dot: "pdf" is accepted, ".pdf" is
            // rejected, and a null format throws.
            String ext = format.ToUpper();
            switch (ext)
            {
                case "PDF":
                case "HTML":
                case "TXT":
                case "CSV":
                case "XPS":
                case "RTF":
                    break;
                default:
                    isValid = false;
                    break;
            }
            return isValid;
        }

        #endregion
    }
}
