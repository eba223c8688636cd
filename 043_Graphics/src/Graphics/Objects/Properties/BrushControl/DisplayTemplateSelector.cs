/*
 * Picks one of three data templates for an item by finding the BasicColorPicker that holds its
 * ContentPresenter and reading that picker's DisplayType. The templates are set through the three
 * properties, and OnlyText is the fallback in every other case.
 */
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Objects.Properties.BrushControl
{
    // 定义一个 DataTemplateSelector 的子类
    public class DisplayTemplateSelector : DataTemplateSelector
    {
        // 聚合三个 DataTemplate 对象
        DataTemplate onlyText;

        /// <summary>
        /// An unset template stays null, and SelectTemplate returns that null unchanged.
        /// </summary>
        public DataTemplate OnlyText
        {
            get { return onlyText; }
            set { onlyText = value; }
        }

        DataTemplate colorAndText;

        public DataTemplate ColorAndText
        {
            get { return colorAndText; }
            set { colorAndText = value; }
        }

        DataTemplate onlyColor;

        public DataTemplate OnlyColor
        {
            get { return onlyColor; }
            set { onlyColor = value; }
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var contentPresenter = container as ContentPresenter;
            if (contentPresenter != null)
            {
                // Walks up the visual tree from the presenter and yields null when no
                // BasicColorPicker encloses it.
                var root = WPFHelpers.WPFHelper.GetVisualParent<BasicColorPicker>(contentPresenter);
                if (root != null)
                {
                    if (root.DisplayType == BasicColorPicker.DisplayTypes.ColorAndText)
                    {
                        return ColorAndText;
                    }
                    else if (root.DisplayType == BasicColorPicker.DisplayTypes.OnlyColor)
                    {
                        return OnlyColor;
                    }

                    // Any DisplayType other than ColorAndText or OnlyColor ends here.
                    return OnlyText;
                }

            }

            // Reached when the container is not a ContentPresenter or no picker ancestor exists.
            return OnlyText;
        }
    }

}
