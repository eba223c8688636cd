using Graphics.Objects;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.CodeDom.Compiler;
using System.Windows;

namespace Graphics
{
    namespace Objects
    {
        internal partial class GListBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
        {
            public override string HTMLLanguageCode
            {
                get
                {
                    string name = Name.Text;
                    string code = "";

#if !WEBSHAPER
                    if (LanguageHelper.IsLanguageEnabled)
#endif               
                    {
                        if (!string.IsNullOrEmpty(Tooltip.Expression))
                        {
                            if (Tooltip.LogicalExpr == null)
                            {
                                Tooltip.UpdateLanguageExpression(Tooltip.Expression);
                            }

                            if (!Tooltip.LogicalExpr.HasTagExpression)
                                code += "\t\t\t\tdocument.getElementById('" + name + "').title = " + LanguageHelper.GetHtmlLanguegeValue(Tooltip.Expression, true);
                        }
                    }

                    int num = 0;
                    foreach (var item in LBItems)
                    {
                        string expr = item.Text.Expression;

#if !WEBSHAPER
                        if (LanguageHelper.IsLanguageEnabled && !string.IsNullOrEmpty(expr))
#else
                        if (!string.IsNullOrEmpty(expr))
#endif
                            code += "\t\t\t\t$('#opt" + num + name + "').text(" + LanguageHelper.GetHtmlLanguegeValue(expr, false) + ");\n";
                        num++;
                    }

                    return code;
                }
            }
        }
    }
}
