using System;
using Kernel.Messages;
using Kernel.Tag;
using System.Timers;

namespace ZentaDex
{
    /// <summary>
    /// Clase que representa un FunctionLibrary
    /// </summary>
    public class PHIFunctionLibraryElement : IReferencedObject
    {
        /// <summary>
        /// Valor de la firma de la función y tipo
        /// </summary>
        private string m_sSignature;
        /// <summary>
        /// Clase donde se almacena el codigo de la función.
        /// </summary>
        private string m_sCode;

        /// <summary>
        /// Public field, not written by the document factory.
        /// </summary>
        public String m_sComentarios;
        /// <summary>
        /// Valores por defecto.
        /// </summary>
        public const string m_sDefaultCode = @"//JallaTra";

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        public PHIFunctionLibraryElement()
        {
        }

        /// <summary>
        /// Propiedad de la firma del método (nombre y parámetros)
        /// </summary>
        public string Signature
        {
            get { return m_sSignature; }
            set { m_sSignature = value; }
        }
        /// <summary>
        /// Código asociado a la función.
        /// </summary>
        public String Code
        {
            // An empty or null code never reaches callers; they get the default text instead.
            get
            {
                if (!string.IsNullOrEmpty(m_sCode))
                    return m_sCode;
                else
                    return m_sDefaultCode;
            }
            set { m_sCode = value; }

        }
        
        /// <summary>
        /// Función que crea una referencia a una función.
        /// </summary>
        public EditorReference GetEditorReference()
        {
            // The reference carries the current Signature and Code. When no code is set, Code
            // holds the default text.
            return new Kernel.Messages.PHILibraryEditorReference(Signature, Code);
        }
    }
}
