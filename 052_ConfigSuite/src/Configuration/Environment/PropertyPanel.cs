/*
 * Holds a single shared panel instance through Default and a static timestamp that
 * updateTargetEvent resets to the current time; a one-second span is kept alongside it.
 */
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;


#pragma warning disable 1591

namespace ConfigSuite.Configuration.Environment;
 
public class PropertyPanel
{
    private static DateTime targetUpdate        = DateTime.Now;
    private static TimeSpan respTime            = new TimeSpan(0, 0, 1);
    private static readonly PropertyPanel? m_instance = new PropertyPanel();

    public static PropertyPanel? Default
    {
        get { return m_instance; }
    }
    public void OnConfirmButtonsChange()
    {}

    public static void updateTargetEvent()
    {
        targetUpdate = DateTime.Now;
    }
}
