/*
 * Sets up a recipe document, validates the tags it refers to, and releases the objects it owns.
 * Validate first runs the base checks, then the save and load trigger tags, then the item tags of
 * whichever recipe type _TypeIndex selects. Each failure adds a message with an editor reference
 * and clears the result, but checking goes on, so one call reports every error it finds. Dispose
 * releases the smart configuration, both item lists and the engine info, then calls the base
 * class, and it runs only once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

using Memento;
using WPFHelpers.Collections;
using System.ComponentModel.DataAnnotations;
using ConfigSuite.Internationalization;
using ConfigSuite.Configuration;
using Kernel.Messages;
using System.Security.Cryptography;
using System.Windows.Documents;
using ConfigSuite;
using RecipeEditor.Objects.Properties;
using Kernel.Tag;
using Kernel.Helpers;
using Kernel.Engine;
using Editors;

namespace RecipeEditor
{
    public partial class RecipeDocument : AbstractDocument, Kernel.Tag.IReferencedObject
    {
        /// <summary>
        /// Set at the end of Dispose so that a second call returns at once.
        /// </summary>
        private bool _IsDisposed;

        /// <summary>
        /// Runs once for the type, before the first instance is built, so every document shares the
        /// same split and trim token sets from ConfigHelper.
        /// </summary>
        static RecipeDocument()
        {
            _SplitChars = ConfigHelper.GetSmartRecipeSepTokens();
            _TrimChars = ConfigHelper.SmartRecipeTokens;
        }

        /// <summary>
        /// A new document starts with an empty item list, empty path and trigger strings, relative
        /// paths switched on and a new SmartConfig built with true.
        /// </summary>
        public RecipeDocument()
        {
            _RecipeItems = new List<RcpItem>();
            _RecipePath = "";
            _TriggerSave = "";
            _TriggerLoad = "";
            _RelativePath = true;
            _SmartConfig = new SmartConfig(true);
        }

        public override bool Validate(ref List<MessageData> errors, bool detailedValition)
        {
            bool isValid = true;

            // The &= keeps a failure from the base class: later checks can only clear isValid,
            // never set it back to true.
            isValid &= base.Validate(ref errors, detailedValition);

            Paths.ReturnCompiledGroupName(this.FullName, Editor.DocDirectory);

            if (!string.IsNullOrEmpty(TriggerSave))
            {
                // Every '@' is stripped before one is put in front, so "@@Save" and "Save" both
                // become "@Save" for the enumerator.
                using (TagEnumerator tagEnum = new TagEnumerator("@" + TriggerSave.Replace("@", "")))
                {
                    while (tagEnum.MoveNext())
                    {
                        // A null current entry is skipped, and an entry counts as a failure only
                        // when its error key is not NoError.
                        if (tagEnum.Current != null && tagEnum.Current.ErrorCode.Key != EnumTagStringErrors.NoError)
                        {
                            errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error,
                                                                    string.Format("{0} - {1}", tagEnum.Current.ErrorCode.Key, tagEnum.Current.ErrorCode.Value), "Trigger Save", "Trigger Save"),
                                                        FullNameDocument,
                                                        GetEditorReference("TriggerSave")));

                            isValid = false;
                        }
                    }
                }
            }

            // Same check as for the save trigger, with the load trigger's text and editor
            // reference.
            if (!string.IsNullOrEmpty(TriggerLoad))
            {
                using (TagEnumerator tagEnum = new TagEnumerator("@" + TriggerLoad.Replace("@", "")))
                {
                    while (tagEnum.MoveNext())
                    {
                        if (tagEnum.Current != null && tagEnum.Current.ErrorCode.Key != EnumTagStringErrors.NoError)
                        {
                            errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error,
                                                                    string.Format("{0} - {1}", tagEnum.Current.ErrorCode.Key, tagEnum.Current.ErrorCode.Value), "Trigger Load", "Trigger Load"),
                                                       FullNameDocument,
                                                       GetEditorReference("TriggerLoad")));

                            isValid = false;
                        }
                    }
                }
            }

            // A type index of 0 checks recipe item tags and 1 checks smart item tags; any other
            // value adds no item checks.
            if (_TypeIndex == 0)
            {
                foreach (RcpItem item in _RecipeItems)
                {
                    // Items with an empty tag name are not checked.
                    if (!string.IsNullOrEmpty(item.TagName))
                    {
                        using (GeneralTagEnumerator tagEnum = new GeneralTagEnumerator("@" + item.TagName.Replace("@", "")))
                        {
                            while (tagEnum.MoveNext())
                            {
                                // Unlike the trigger checks, an item tag fails when FindTag
                                // returns null for it, not when its error code is set.
                                if (tagEnum.FindTag(tagEnum.Current) == null)
                                {
                                    RecipeEditorReference recipeEditorReference = (RecipeEditorReference)GetEditorReference();
                                    recipeEditorReference.Line = RecipeItems.IndexOf(item);
                                    errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error,
                                                        string.Format("{0} - {1}", tagEnum.Current.ErrorCode.Key, tagEnum.Current.ErrorCode.Value), string.Format("Item {0}", _RecipeItems.IndexOf(item) + 1), "Tag Name"),
                                                        FullNameDocument,
                                                        recipeEditorReference));

                                    isValid = false;
                                }
                            }
                        }
                    }
                }
            }
            else if (_TypeIndex == 1)
            {
                // Smart items build their own editor reference, so no line index is set here.
                foreach (SmartItem smartItem in SmartConfig.SmartItems)
                {
                    if (!string.IsNullOrEmpty(smartItem.Tag))
                    {
                        using (GeneralTagEnumerator tagEnum = new GeneralTagEnumerator("@" + smartItem.Tag.Replace("@", "")))
                        {
                            while (tagEnum.MoveNext())
                            {
                                if (tagEnum.FindTag(tagEnum.Current) == null)
                                {
                                    errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error,
                                                        string.Format("{0} - {1}", tagEnum.Current.ErrorCode.Key, tagEnum.Current.ErrorCode.Value), string.Format("Item {0}", SmartConfig.SmartItems.IndexOf(smartItem) + 1), "Tag"),
                                                        FullNameDocument,
                                                        smartItem.GetEditorReference()));

                                    isValid = false;
                                }
                            }
                        }
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Saves first and only then raises FillViewEvent, so subscribers see the saved state; with
        /// no subscribers only the save runs.
        /// </summary>
        private void DoSave()
        {
            Save();

            if (FillViewEvent != null)
                FillViewEvent.Invoke(this);
        }

        /// <summary>
        /// When disposing is false, only base.Dispose runs and the flag is set; owned objects are
        /// released only on the disposing path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_IsDisposed)
                return;

            if (disposing)
            {
                if (_SmartConfig != null)
                {
                    _SmartConfig.Dispose();
                    _SmartConfig = null;
                }

                if (_RecipeItems != null)
                {
                    // Each item is disposed and its slot set to null before the list is cleared,
                    // so the list keeps no reference to a disposed item.
                    for (int i = 0; i < _RecipeItems.Count; i++)
                    {
                        _RecipeItems[i].Dispose();
                        _RecipeItems[i] = null;
                    }

                    _RecipeItems.Clear();
                    _RecipeItems = null;
                }

                if (_RecipeViewItems != null)
                {
                    for (int i = 0; i < _RecipeViewItems.Count; i++)
                    {
                        _RecipeViewItems[i].Dispose();
                        _RecipeViewItems[i] = null;
                    }

                    _RecipeViewItems.Clear();
                    _RecipeViewItems = null;
                }

                if (_EngineInfo != null)
                {
                    _EngineInfo.Dispose();
                    _EngineInfo = null;
                }

                // The path and trigger strings are set to null, not emptied, so code that runs
                // after disposal sees null here rather than the empty strings the constructor set.
                _RecipePath = null;
                _TriggerLoad = null;
                _TriggerSave = null;

                _SaveOk = null;
            }

            // The base class is disposed after this class's own objects, and the flag is set only
            // once the base call returns.
            base.Dispose(disposing);

            _IsDisposed = true;
        }
    }
}
