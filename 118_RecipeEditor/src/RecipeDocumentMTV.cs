using System.Windows.Controls;
using System.Windows.Documents;
using Kernel;
using System.Windows;
using System.Collections.Generic;
using Kernel.Engine;
using Kernel.Logic;
using Kernel.Helpers;
using RecipeEditor.Objects.Properties;


namespace RecipeEditor {
    public partial class RecipeDocument {
        /// <summary>
        /// Backfield for rich text box.
        /// </summary>
        private RichTextBox _RichTextBox;

        /// <summary>
        /// Backfield for use dynamic handler.
        /// </summary>
        private bool _UseDynamicHandler;

        /// <summary>
        /// The Blocks List
        /// </summary>
        private List<Block> _Blocks;

        /// <summary>
        /// The dynamic Handler for Update MTV
        /// </summary>
        private static UpdateMTVDynamicHandler _UpdateMTVDynamicHandler;
    }
}
