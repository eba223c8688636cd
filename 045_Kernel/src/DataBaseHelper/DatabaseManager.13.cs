namespace Kernel.DataBaseHelper
{
    public partial class DatabaseManager
    {
    }
}
