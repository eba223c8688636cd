/*
 * Exposes a slider's current, minimum and maximum values to scripts through a GSlider object held
 * in one field. Each getter finds the WPF Slider that is the first child of the UniformGrid used
 * as the object's Component, and returns 0 if it is missing or if anything fails. Each setter
 * first writes the number as text into the matching GSlider property when that property is
 * non-null. Otherwise it writes straight to that Slider.
 */
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using RotatableScripts;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace SliderAdapters
{
    /// <summary>
    /// Rotation members come from ScriptRotatableObject, which is built on the same GSlider passed
    /// to the constructor.
    /// </summary>
    internal class SliderGObjectAdapter : ScriptRotatableObject, ISlider
    {
        //Объект скриптового контрола ползунка.
        private object _scriptSlider;

        public SliderGObjectAdapter(GSlider slider) : base(slider)
        {
            _scriptSlider = slider;
        }
        /// <summary>
        /// Текущее значение ползунка
        /// </summary>
        public double Value
        {          
            get
            {
                // The try swallows every exception, so a failed read and a real value of 0 look
                // the same to the caller.
                try
                {
                    UniformGrid myUniformGrid = ((AbstractGObject)_scriptSlider).Component as UniformGrid;
                    if (myUniformGrid == null)
                        return 0;
                    // Guards Children[0] against an empty grid; only the first child is ever
                    // checked for a Slider.
                    if (myUniformGrid.Children.Count <= 0)
                        return 0;
                    Slider slider = myUniformGrid.Children[0] as Slider;
                    if (slider == null)
                        return 0;
                    return slider.Value;
                }
                catch (System.Exception) { }
                return 0;
            }
            set
            {
                // The number is stored with value.ToString(), which follows the current culture,
                // so 2.5 may become "2,5". The Slider itself is not written on this path.
                if (((GSlider)_scriptSlider).Value != null)
                {
                    ((GSlider)_scriptSlider).Value.Expression = value.ToString();
                    return;
                }
                // Unlike the getter, this fallback has no try, so exceptions from it reach the
                // script.
                UniformGrid uniformGrid = ((AbstractGObject)_scriptSlider).Component as UniformGrid;
                if (uniformGrid == null)
                    return;
                if (uniformGrid.Children.Count <= 0)
                    return;
                Slider sliderScript = uniformGrid.Children[0] as Slider;
                if (sliderScript == null)
                    return;
                // WPF's Slider coerces Value into the range from Minimum to Maximum. With Min 0
                // and Max 10, setting 15 reads back as 10.
                sliderScript.Value = value;
            }
        }
        /// <summary>
        /// Минимальное значение ползунка
        /// </summary>
        public double Min
        {
            get
            {
                try
                {
                    UniformGrid myUniformGrid = ((AbstractGObject)_scriptSlider).Component as UniformGrid;
                    if (myUniformGrid == null)
                        return 0;
                    if (myUniformGrid.Children.Count <= 0)
                        return 0;
                    Slider slider = myUniformGrid.Children[0] as Slider;
                    if (slider == null)
                        return 0;
                    return slider.Minimum;
                }
                catch (System.Exception) { }
                return 0;
            }
            set
            {
                // Same order as the Value setter: the Minimum expression is preferred when
                // present, and the Slider is the fallback.
                if (((GSlider)_scriptSlider).Minimum != null)
                {
                    ((GSlider)_scriptSlider).Minimum.Expression = value.ToString();
                    return;
                }
                UniformGrid uniformGrid = ((AbstractGObject)_scriptSlider).Component as UniformGrid;
                if (uniformGrid == null)
                    return;
                if (uniformGrid.Children.Count <= 0)
                    return;
                Slider slider = uniformGrid.Children[0] as Slider;
                if (slider == null)
                    return;
                // WPF coerces Value up to the new Minimum. If Value is 5 and Minimum becomes 8,
                // Value reads back as 8.
                slider.Minimum = value;
            }
        }
        /// <summary>
        /// Максимальное значение ползунка
        /// </summary>
        public double Max
        {
            get
            {
                try
                {
                    UniformGrid myUniformGrid = ((AbstractGObject)_scriptSlider).Component as UniformGrid;
                    if (myUniformGrid == null)
                        return 0;
                    if (myUniformGrid.Children.Count <= 0)
                        return 0;
                    Slider slider = myUniformGrid.Children[0] as Slider;
                    if (slider == null)
                        return 0;
                    return slider.Maximum;
                }
                catch (System.Exception) { }
                return 0;
            }
            set
            {
                // Same order as the Value setter, applied to the Maximum expression.
                if (((GSlider)_scriptSlider).Maximum != null)
                {
                    ((GSlider)_scriptSlider).Maximum.Expression = value.ToString();
                    return;
                }
                UniformGrid uniformGrid = ((AbstractGObject)_scriptSlider).Component as UniformGrid;
                if (uniformGrid == null)
                    return;
                if (uniformGrid.Children.Count <= 0)
                    return;
                Slider slider = uniformGrid.Children[0] as Slider;
                if (slider == null)
                    return;
                // WPF keeps Maximum at or above Minimum. With Minimum 5, setting Maximum to 3
                // reads back as 5.
                slider.Maximum = value;
            }
        }
    }
}
