using System.Windows.Controls;
using System.Windows.Documents;
using Kernel;
using RecipeEditor.Objects.Editor;
using Styles = RecipeEditor.Objects.Editor.Styles;
using System.Windows;
using System.Collections.Generic;
using Kernel.Compile;
using Kernel.Engine;
using Kernel.Logic;
using RecipeEditor.FastFunctionBlock;
using Kernel.Actions;
using Kernel.Helpers;
using RecipeEditor.Objects.Properties;


namespace RecipeEditor {
    public partial class RecipeDocument {
        /// <summary>
        /// Backfield for rich text box.
        /// </summary>
        private RichTextBox _RTBRecipe;

        /// <summary>
        /// Backfield for use dynamic handler.
        /// </summary>
        private bool _UseDynamicHandler;

        /// <summary>
        /// The Blocks List
        /// </summary>
        private List<Block> _Blocks = new List<Block>();

        /// <summary>
        /// The dynamic Handler for Update MTV
        /// </summary>
        private static UpdateMTVDynamicHandler _UpdateMTVDynamicHandler;
    }
}
