/*
 * Holds one Thickness value that is cloned, compared and assigned as a unit, plus the
 * IsCommonPropertyEqual flag used when editing several selected objects at once. Setters raise
 * SetChanged (and Thickness also SetChanging) only on real changes, except SetValue, which
 * notifies unconditionally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;

using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;

using Memento;

namespace Graphics.Objects.Properties
{
    /// <summary>
    /// Граница
    /// </summary>
    public partial class GThickness : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty
    {
        public GThickness()
        {
            // A new instance starts out assuming the selection shares equal values; only an
            // explicit false marks it as mixed.
            fIsCommonPropertyEqual = true;
        }

        #region Обобщить списки с общими значениями всех объектов
        #region Методы из GProperty
        private double fThickness;
        #endregion

        #region Методы из GProperty
        private bool fIsCommonPropertyEqual;

        /// <summary>
        /// Признак, что все графические объекты в выделенном списке имеют одинаковые значения параметров.
        /// NOTE: Данный параметр имеет смысл только при массовом задании параметров для нескольких объектов
        /// </summary>
        [Browsable(false)]
        public bool IsCommonPropertyEqual
        {
            get { return fIsCommonPropertyEqual; }

            set
            {
                // Сравнение на реальное изменение
                if (fIsCommonPropertyEqual == value)
                    return;

                string paramName = "IsCommonPropertyEqual";
                fIsCommonPropertyEqual = value;
                SetChanged(paramName);
            }
        }
        #endregion
        #endregion // Обобщить списки с общими значениями всех объектов


        #region Работа с редактируемыми параметрами
        public virtual void CloneValidationEvents(object oTargetObject)
        {}

        #region Методы из GProperty
        [Browsable(false)]
        public bool HasError => false;

        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        { 
            return true; 
        }
        #endregion
        #endregion // Работа с редактируемыми параметрами

        #region IClonable Members
        public object Clone()
        {
            // Builds a plain GThickness, so the result is never a derived type; assigning through
            // the property raises change notifications on the copy unless Thickness is 0, the
            // field default.
            GThickness tickness = new GThickness();
            tickness.Thickness = Thickness;
            return tickness;
        }
        #endregion

        #region IComparable Members
        /// <summary>
        /// Gives 1 for null, a non-GThickness or any differing Thickness (both 2.0 vs 1.5 and 1.5
        /// vs 2.0 yield 1) and 0 only on equality, so it acts as an equality test, not an ordering.
        /// </summary>
        public int CompareTo(object obj)
        {
            GThickness prop = obj as GThickness;
            if (prop == null)
                return 1;
            
            if (prop.Thickness != Thickness)
                return 1;

            return 0;
        }
        #endregion

        #region Presentation
        /// <summary>
        /// propertyName is ignored; input that is not a GThickness leaves the value untouched.
        /// </summary>
        public void SetValue(object newValue, string propertyName)
        {
            GThickness thickness = newValue as GThickness;
            if (thickness == null)
                return;

            Thickness = thickness.Thickness;

            // Fires even when the assigned Thickness was equal and the setter returned early, so
            // callers always get a notification.
            SetChanged(nameof(Thickness));
        }
        #endregion // Presentation
    }
}
