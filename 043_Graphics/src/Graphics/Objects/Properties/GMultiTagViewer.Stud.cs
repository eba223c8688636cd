/*
 * Keeps only the viewer's column entries whose member paths resolve against the current
 * DataSource, and logs a warning for each one that does not. The data source is first cut down to
 * a root name, which picks the check. Screen tags found in ScreenTagDic are checked with a
 * ScreenTagEnumerator, or at runtime against the object bound through the compiled document. Any
 * other source is checked with a VectorGeneralTagEnumerator using an '@' path. The surviving
 * entries replace _columnsFields.
 */
using System;
using Newtonsoft.Json;
using WPFHelpers.Collections;
using System.ComponentModel;
using Kernel;
using System.Windows;
using System.Windows.Controls;
using Kernel.Helpers;
using WPFHelpers;
using System.Text;
using System.Web;
using System.Linq;
using Kernel.Tag;
using System.Dynamic;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings.LogLevel;

namespace Graphics.Objects.Properties
{
    public partial class GMultiTagViewer : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty, IDragDropProperty, IDisposable, ITooltip
    {
        /// <summary>
        /// Rebuilds _columnsFields from the entries that pass. Each entry is tested by building a
        /// full tag path from DataSource and its InternalPath, then reading the first result of an
        /// enumerator. _compiledObject only matters at runtime, where it lets a screen tag be
        /// resolved to its bound object.
        /// </summary>
        public void ValidateColumnsFields(IDocumentLogic _compiledObject)
        {
            // With no column list there is nothing to filter, and no warnings are logged.
            if (_columnsFields == null)
                return;

            PHIObservableCollectionWpf<MultiTagViewerItem> final = new PHIObservableCollectionWpf<MultiTagViewerItem>();

            foreach (MultiTagViewerItem v in _columnsFields)
            {
                // The root name is the part before any '.' or '[', with every '#' removed. For
                // example, "#Motor[2].Speed" becomes "#Motor[2]", then "#Motor", then "Motor".
                string sourceName = DataSource;
                if (sourceName.Contains('.'))
                {
                    sourceName = sourceName.Split('.')[0];
                }

                if (sourceName.Contains('['))
                {
                    sourceName = sourceName.Split('[')[0];
                }

                if (sourceName.Contains('#'))
                {
                    sourceName = sourceName.Replace("#", "");
                }

                // A root name found in ScreenTagDic takes the screen-tag path below. Any other
                // name, or a null dictionary, goes to the vector branch.
                bool isScreenTag = ScreenTagDic != null && ScreenTagDic.ContainsKey(sourceName);
                StringBuilder sourceStringBuilder = new StringBuilder();

                if (isScreenTag)
                {
                    bool isContext2Add = false;

                    if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime && _compiledObject != null)
                    {
                        sourceStringBuilder.Append(DataSource);

                        object outTag = null;
                        // GetScreenTag fills outTag with the object the screen tag is bound to. A
                        // null outTag means the fallback check below runs instead.
                        ITypeString atomicObjectProperty = GetScreenTag(sourceStringBuilder.ToString(), ref outTag, _compiledObject);

                        if (outTag != null)
                        {
                            isContext2Add = true;
                            string context = (outTag as ITypeString).AtomicName;

                            // The path is rebuilt from the bound context's AtomicName, so the
                            // member is checked against the real object rather than the screen-tag
                            // placeholder.
                            var enumerator = new VectorGeneralTagEnumerator($"@{context}.{atomicObjectProperty.AtomicName}.{v.InternalPath}", ScreenTagDic);
                            try
                            {
                                // A MissingMember error still keeps the entry, so only other
                                // errors, or an empty enumerator, drop it.
                                if (enumerator.MoveNext() && (enumerator.Current.IsValid || enumerator.Current.ErrorCode.Key == EnumTagStringErrors.MissingMember))
                                {
                                    final.Add(v);
                                }
                                else
                                {
                                    ToLog.Add(new object[] { MessageSeverity.Warning, string.Format(StringTable.MTV_TagException_InvalidMember, sourceName, v.InternalPath) });
                                }
                            }
                            finally
                            {
                                if (enumerator != null)
                                    ((IDisposable)enumerator).Dispose();
                            }
                        }

                        // The builder is cleared so the fallback path below does not carry the
                        // runtime prefix.
                        sourceStringBuilder = new StringBuilder();
                    }

                    // This runs at design time, without a compiled object, or when the tag did not
                    // resolve. It builds a '#'-prefixed path such as "#Motor.Speed" and checks it
                    // against the tag's dictionary entry.
                    if (!isContext2Add)
                    {
                        if (!DataSource.StartsWith("#"))
                        {
                            sourceStringBuilder.Append('#');
                        }
                        sourceStringBuilder.Append($"{DataSource}.{v.InternalPath}");

                        var mtve = new ScreenTagEnumerator(sourceStringBuilder.ToString(), ScreenTagDic[sourceName], false);
                        try
                        {
                            if (mtve.MoveNext() && (mtve.Current.IsMemberValid || mtve.Current.ErrorCode.Key == EnumTagStringErrors.MissingMember))
                            {
                                final.Add(v);
                            }
                            else
                            {
                                ToLog.Add(new object[] { MessageSeverity.Warning, string.Format(StringTable.MTV_TagException_InvalidMember, sourceName, v.InternalPath) });
                            }
                        }
                        finally
                        {
                            if (mtve != null)
                                ((IDisposable)mtve).Dispose();
                        }
                    }
                }
                else
                {
                    // Non-screen sources get an '@' prefix. This check is stricter: only NoError
                    // keeps the entry, and MissingMember is not accepted.
                    if (!DataSource.StartsWith("@"))
                    {
                        sourceStringBuilder.Append('@');
                    }
                    sourceStringBuilder.Append($"{DataSource}.{v.InternalPath}");

                    var vec = new VectorGeneralTagEnumerator(sourceStringBuilder.ToString(), ScreenTagDic);
                    try
                    {
                        if (vec.MoveNext() && vec.Current.ErrorCode.Key == EnumTagStringErrors.NoError)
                        {
                            final.Add(v);
                        }
                        else
                        {
                            ToLog.Add(new object[] { MessageSeverity.Warning, string.Format(StringTable.MTV_TagException_InvalidMember, DataSource, v.InternalPath) });
                        }
                    }
                    finally
                    {
                        if (vec != null)
                            ((IDisposable)vec).Dispose();
                    }
                }
            }

            // The filtered list replaces the original and keeps the original order of the entries
            // that passed.
            _columnsFields = final;
        }
    }
}
