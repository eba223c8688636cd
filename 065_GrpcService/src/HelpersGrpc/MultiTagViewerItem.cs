using Kernel;
using Kernel.Logic;
using ProtoBuf;
using ServiceCommonTypes.Tags;

namespace GrpcService.HelpersGrpc
{
    /// <summary>
    /// Represents a column path item of the multi tag viewer.
    /// </summary>
    public class MultiTagViewerItem
    {
        private string _path;

        /// <summary>
        /// Gets or sets the <see cref="Path"/>.
        /// </summary>
        public string Path
        {
            get => _path;

            // The path is stored exactly as given. It is later appended to the data source after a
            // '.'.
            set
            {
                _path = value;
            }
        }

        private EnumLogicalExprItemReferenceType itemReferenceType { get; set; }
    }
}
