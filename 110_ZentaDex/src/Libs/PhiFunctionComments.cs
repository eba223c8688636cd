using System;
using ZentaDex;
using ConfigSuite.Internationalization;

namespace ZentaDex.Libs
{
    /// <summary>
    /// Attached to a library method to give its displayed signature, its localized help and whether
    /// it needs the numeric library.
    /// </summary>
    public class PhiFunctionComments : System.Attribute
    {

        public string MethodName;
        public string Comments;
        public bool IsDotNumerics;
        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        /// <param name="name">Nombre de la función.</param>
        public PhiFunctionComments(string name)
        {
            MethodName = name;
        }
        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        /// <param name="name">Nombre de la función.</param>
        /// <param name="comments">Comentarios de la función.</param>
        public PhiFunctionComments(string name,string comments):this(name)
        {
            // comments is a resource key, not the text itself. The string is looked up when the
            // attribute is constructed, and a missing key leaves Comments null.
            Comments = (string)StringTable.ResourceManager.GetObject(comments);
        }
        /// <summary>
        /// Constructor de la lcase.
        /// </summary>
        /// <param name="name">Nombre de la función.</param>
        /// <param name="comments">Comentarios de la función.</param>
        public PhiFunctionComments(string name, string comments, bool isDotNumerics)
            : this(name, comments)
        {
            // Defaults to false in the other constructors, so the function is then shown whatever
            // the project setting.
            IsDotNumerics = isDotNumerics;
        }
    }

}
