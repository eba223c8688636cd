using ConfigSuite.Internationalization;
using Kernel.Exceptions;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Editors.Controls.Validation
{
    public class TagsValidationRules
    {
        /// <summary>
        /// Regex de sintaxis
        /// </summary>
        private Regex m_sintaxRule;

        /// <summary>
        /// Mensaje de error personalizado
        /// </summary>
        private string m_strCustomMessage;

        /// <summary>
        /// Indica si el mensaje personalizado es un nombre de campo
        /// </summary>
        private bool m_boolCustomMessageIsFieldName;

        /// <summary>
        /// Indica si se está validando el script
        /// </summary>
        public static bool isValidating = false;

        /// <summary>
        /// Indica si se debe validar que el campo sea uno de la ITag (off por default)
        /// </summary>
        public static bool ValidateScriptTag = false;

        /// <summary>
        /// Último nombre de tag procesado
        /// </summary>
        public string oldTagName;

        public TagsValidationRules()
        {
            m_strCustomMessage = StringTable.Validations_FieldName;
            m_boolCustomMessageIsFieldName = true;
        }

        public Regex SintaxRule
        {
            set { m_sintaxRule = value; }
            get { return m_sintaxRule; }
        }

        public string CustomMessage
        {
            set { m_strCustomMessage = value; }
            get { return m_strCustomMessage; }
        }

        public bool CustomMessageIsFieldName
        {
            set { m_boolCustomMessageIsFieldName = value; }
            get { return m_boolCustomMessageIsFieldName; }
        }

        #region validación de scripts

        public static bool ValScript(string script)
        {
            return ValScript(script, false, true, true);
        }

        public static bool ValScript(string script, bool validateSyntax, bool showMessageBox = true, bool acceptsOnlyITag = true)
        {
            var val = new TagsValidationRules();

            return val.ValidateScript(script, validateSyntax, showMessageBox, acceptsOnlyITag);
        }

        public bool ValidateScript(string sText)
        {
            return ValidateScript(sText, false, true, true);
        }

        /// <summary>
        /// Valida un script.
        /// </summary>
        /// <param name="sText"></param>
        /// <param name="validateSyntax"></param>
        /// <param name="showMessageBox"></param>
        /// <param name="acceptsOnlyITag"></param>
        /// <returns>True si el script es valido. False si algún campo se desconoce o el formato del campo no se entiende</returns>
        public bool ValidateScript(string sText, bool validateSyntax, bool showMessageBox = true, bool acceptsOnlyITag = true)
        {
            bool isValid = true;
            string str = "";
            List<TextToEscape> removedString = new List<TextToEscape>();

            if (sText.Contains("\""))
            {
                str = LogicalHelper.CleanQuotes(TakeCommentsOut(sText), ref removedString);
            }
            else
            {
                str = TakeCommentsOut(sText);
            }

            try
            {
                List<Capture> doubleAtCaptures = new List<Capture>();

                if (str.Contains("@@"))
                {
                    foreach (Match doubleAtMatch in TagManager.ValidSintaxWithATAT.Matches(str))
                        doubleAtCaptures.Add(doubleAtMatch);
                }

                MatchCollection coincidencias = TagManager.ValidSintaxWithAT.Matches(str);

                // Mensaje de error si se empieza a forzar la directiva de sintaxis
                if (coincidencias.Count == 0 && validateSyntax && str.Contains('@'))
                {
                    throw new InvalidTagSyntaxException(StringTable.TagScriptSyntaxError);
                }

                isValidating = true;

                string fieldName = "";
                oldTagName = "";
                var addedTags = new List<string>();

                foreach (Match match in coincidencias)
                {
                    // Los tags que vienen después de un @@ no se validan
                    bool afterDoubleAt = false;

                    foreach (Capture capture in doubleAtCaptures)
                    {
                        // A tag that starts one character after a "@@" match is the second half of
                        // that "@@" token and is skipped.
                        if (match.Index == capture.Index + 1)
                            afterDoubleAt = true;
                    }

                    if (afterDoubleAt)
                        continue;

                    // Si el @ viene pegado a una palabra, no es un tag
                    if (match.Index > 0 && str[match.Index].Equals('@'))
                    {
                        Regex regex = new Regex("^\\w+$");
                        char prevChar = str[match.Index - 1];

                        if (regex.IsMatch(prevChar.ToString()))
                            continue;
                    }

                    // Repeated occurrences of the same tag text are checked only once per script.
                    if (addedTags.Contains(match.Value))
                        continue;

                    addedTags.Add(match.Value);

                    // Takes the text between the first and second "@" of the match, which is the
                    // tag name without its leading "@".
                    fieldName = match.Value.Split('@')[1];

                    // Only skips when the name equals the one left from the previous call, since
                    // oldTagName is reset to "" before this loop.
                    if (ValidateScriptTag && fieldName == oldTagName)
                        continue;

                    if (!TagManager.IsValidTagName(fieldName, true))
                    {
                        isValid = false;
                        continue;
                    }

                    // TagsMap is looked up by the upper-cased name, so tag names are matched
                    // case-insensitively.
                    if (!TagManager.TagsMap.ContainsKey(fieldName.ToUpper()))
                    {
                        isValid = false;
                        continue;
                    }

                    object result = TagManager.TagsMap[fieldName.ToUpper()];

                    // Solo se controlan los vectores que no son dinámicos
                    if (!(result is AbstractVector) || result is DynamicVector)
                        continue;

                    // Última posición despues del nombre del tag + 1 por el @
                    var currentTagEnd = match.Index + fieldName.Length + 1;

                    if (str.Length <= currentTagEnd)
                        continue;

                    // The tag does not end the text here, so str[currentTagEnd] is in range.
                    if (str[currentTagEnd] != '[' || str.IndexOf("]", match.Index) <= 0)
                        continue;

                    // Reaching here means a fixed-size vector is followed by "[" with a "]"
                    // somewhere after the tag, so the script is rejected.
                    isValid = false;
                }

                // Stores the last name handled so the next call can compare against it when
                // ValidateScriptTag is set.
                oldTagName = fieldName;
                isValidating = false;
            }
            catch (Exception)
            {
                return false;
            }

            return isValid;
        }

        /// <summary>
        /// Valida un tag.
        /// El valido si es alguno de la I-Tag, o algun custom de Filter.
        /// </summary>
        /// <param name="sText">Tag</param>
        /// <param name="addressITag">Indica si se debe validar si el tag es uno de la I-Tag o custom</param>
        /// <returns>True si esta ok. False si hubo algún error</returns>
        public static bool ValidateTag(string sText, bool addressITag = true)
        {
            bool retornar = true;

            // Every "@" is removed and the name upper-cased, so "@abc" and "ABC" look up the same
            // tag.
            string campo = sText.Replace("@", "").ToUpper();

            isValidating = true;

            ITypeString campoIni = null;

            // Busco las custom
            if (addressITag)
                campoIni = TagManager.GetRuntimeTagFromTagName(campo) as ITag;
            else
                campoIni = TagManager.GetRuntimeTagFromTagName(campo);

            // A dummy tag counts as unknown even though the lookup found it.
            if (campoIni == null || TagManager.IsDummyTag(campoIni))
            {
                retornar = false;
            }

            isValidating = false;

            return retornar;
        }
        #endregion

        #region procesamiento de sintaxis
        /// <summary>
        /// Procesa los tags que aparecen en una expresión
        /// </summary>
        /// <param name="expression"></param>
        public static void ProcessValidSyntaxTagsFromExpression(string expression)
        {
            if (string.IsNullOrWhiteSpace(expression))
                return;

            // Matches "@Name", optional indexes of one to three integers in brackets, and further
            // ".Member" parts, each with optional indexes, ending at whitespace, the end of the
            // text, or a character that cannot continue a name. Example: "@A[1, 2].B".
            MatchCollection matches = Regex.Matches(expression, @"@[_A-Za-z][_A-Za-z0-9]*(\[[0-9]+(,\s?[0-9]+){0,2}\])?(?:\.[_A-Za-z][_A-Za-z0-9]*(\[[0-9]+(,\s?[0-9]+){0,2}\])?)*(?=\s|$|[^A-Za-z0-9_\[.])");

            if (matches == null || matches.Count == 0) return;

            foreach (Match match in matches)
            {
                string s = match.Value;

                if (HasInvalidWord(s))
                    continue;

                ProcessTagParameters(s);
            }
        }

        public static void ProcessTagIfValidSyntax(string fullTagName)
        {
            if (string.IsNullOrWhiteSpace(fullTagName))
                return;

            // Extern syntax @10.LetterContainer[0,0].OuterInformator
            if (!Kernel.Helpers.RegularExpressions.TagListExternSintax.IsMatch(fullTagName))
                return;

            if (HasInvalidWord(fullTagName))
                return;

            // Nombre+parametros (Entre corchetes)
            ProcessTagParameters(fullTagName);
        }

        private static bool HasInvalidWord(object e)
        {
            if (string.IsNullOrWhiteSpace((string)e))
                return false;

            string s = (string)e;

            // Le saco el @ del principio
            if (s.StartsWith('@'))
            {
                s = s.Substring(1, s.Length - 1);
            }

            string[] codesInObjectHierarchy = s.Split('.');
            ReservedWords wrs = new ReservedWords();

            // Me fijo el primer campo y despues cada campo que se va indexando
            for (int i = 0; i < codesInObjectHierarchy.Length; i++)
            {
                string c = codesInObjectHierarchy[i];

                // Extraigo el campo
                if (c.Contains('['))
                    c = c.Substring(0, c.IndexOf('['));

                // A single disallowed segment anywhere in the dotted path rejects the whole tag.
                if (!wrs.IsValid(c, false))
                    return true;
            }

            return false;
        }

        private static void ProcessTagParameters(object e)
        {
        }

        /// <summary>
        /// Toma las líneas de un texto y le remueve todos los comentarios
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string TakeCommentsOut(string text)
        {
            string[] lines = text.Split('\n');

            List<string> temp = new List<string>();
            string output = "";
            bool insideBlockComment = false;

            foreach (string line in lines)
            {
                output = RemoveComments(line, ref insideBlockComment);

                // Lines left empty after removing comments are dropped, so the joined result can
                // have fewer lines than the input.
                if (!string.IsNullOrEmpty(output))
                    temp.Add(output);
            }

            return string.Join("\n", temp.ToArray());
        }

        private static string RemoveComments(object line, ref bool insideBlockComment)
        {
            if (insideBlockComment)
            {
                int endIdx = ((string)line).IndexOf("*/");

                // si todavía no cierra el block, todo el trozo es comentario
                if (endIdx < 0)
                    return "";

                // salimos del block
                insideBlockComment = false;

                // cortamos hasta el fin del "*/"
                return ((string)line).Substring(endIdx + 2);
            }

            // buscamos los comienzos de ambos tipos de comentarios
            int lineIdx = ((string)line).IndexOf("//");
            int blockIdx = ((string)line).IndexOf("/*");

            if (blockIdx < 0 && lineIdx < 0)
                return (string)line;

            if (blockIdx >= 0 && (lineIdx < 0 || blockIdx < lineIdx))
            {
                return RemoveBlockComment(line, blockIdx, ref insideBlockComment);
            }
            else
            {
                return CutLineComment(line, lineIdx);
            }
        }


        private static string CutLineComment(object line, int index)
        {
            return ((string)line).Substring(0, index);
        }

        private static string RemoveBlockComment(object line, int index, ref bool insideBlockComment)
        {
            int endIdx = ((string)line).IndexOf("*/", index + 2);

            // Ej: texto /* comentario */ texto
            if (endIdx >= 0)
            {
                insideBlockComment = false;

                return ((string)line).Remove(index, endIdx - index + 2);
            }

            insideBlockComment = true;
            return ((string)line).Substring(0, index);
        }
        #endregion

    }
}
