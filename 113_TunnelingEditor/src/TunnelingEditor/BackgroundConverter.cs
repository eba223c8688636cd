namespace TunnelingEditor
{
    using System.Windows.Data;

    public sealed partial class BackgroundConverter : IValueConverter
    {
    }
}
