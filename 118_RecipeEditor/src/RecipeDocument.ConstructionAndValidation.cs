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
        // Other names the partial files use for the fields declared in RecipeDocument.cs and
        // RecipeDocumentMTV.cs.
        private static char[] OOs0QceRGab { get => _SplitChars; set => _SplitChars = value; }
        private static char[] odR0Q4lqldO { get => _TrimChars; set => _TrimChars = value; }
        private List<RcpItem> q360QEmIatF { get => _RecipeItems; set => _RecipeItems = value; }
        private string FNJ0QqfRWLx { get => _RecipePath; set => _RecipePath = value; }
        private string sBY0QivtI61 { get => _TriggerSave; set => _TriggerSave = value; }
        private string bsS0Q5q9KRq { get => _TriggerLoad; set => _TriggerLoad = value; }
        private bool T8B0QHHSTiQ { get => _RelativePath; set => _RelativePath = value; }
        private int yeU0QUBHHuF { get => _TypeIndex; set => _TypeIndex = value; }
        private SmartConfig a0M0QulGVZ6 { get => _SmartConfig; set => _SmartConfig = value; }
        private PHIObservableCollectionWpf<RcpItem> xwQ0QeUHyJk { get => _RecipeViewItems; set => _RecipeViewItems = value; }
        private bool? XTT0Q38duV1 { get => _SaveOk; set => _SaveOk = value; }
        private bool? jCB0QZs18ZA { get => _LoadOk; set => _LoadOk = value; }
        private EngineInfo fQI0QNuxpRS { get => _EngineInfo; set => _EngineInfo = value; }
        private FillView xBI0QRKBVRo => FillViewEvent;
        private static char[] separators => _TrimChars;
        private static char[] separatorsN => _SplitChars;

        private bool _IsDisposed;

        static RecipeDocument()
        {
            OOs0QceRGab = ConfigHelper.GetSmartRecipeSepTokens();
            odR0Q4lqldO = ConfigHelper.SmartRecipeTokens;
        }

        public RecipeDocument()
        {
            // Fields start empty rather than null so that validation and saving can run on a new
            // document without null checks.
            q360QEmIatF = new List<RcpItem>();
            FNJ0QqfRWLx = "";
            sBY0QivtI61 = "";
            bsS0Q5q9KRq = "";
            T8B0QHHSTiQ = true;
            a0M0QulGVZ6 = new SmartConfig(true);
        }

        public override bool Validate(ref List<MessageData> errors, bool detailedValition)
        {
            bool isValid = true;

            // Base validation runs first and its result is combined with AND, so any failure
            // anywhere leaves the document invalid; every check still runs so that all errors are
            // collected.
            isValid &= base.Validate(ref errors, detailedValition);

            Paths.ReturnCompiledGroupName(this.FullName, Editor.DocDirectory);

            if (!string.IsNullOrEmpty(TriggerSave))
            {
                // Every "@" is stripped and a single one is prepended, so "@Tag" and "Tag" are
                // both checked as "@Tag".
                using (TagEnumerator tagEnum = new TagEnumerator("@" + TriggerSave.Replace("@", "")))
                {
                    while (tagEnum.MoveNext())
                    {
                        // Each error found by the enumerator adds its own message; the loop keeps
                        // going, so one trigger string can report several problems.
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

            // Validation of item tags depends on this field: 0 checks the RcpItem list, 1 checks
            // the smart items of SmartConfig, and any other value checks neither.
            if (yeU0QUBHHuF == 0)
            {
                foreach (RcpItem item in q360QEmIatF)
                {
                    if (!string.IsNullOrEmpty(item.TagName))
                    {
                        using (GeneralTagEnumerator tagEnum = new GeneralTagEnumerator("@" + item.TagName.Replace("@", "")))
                        {
                            while (tagEnum.MoveNext())
                            {
                                // Here a tag is flagged when FindTag returns null, so an item that
                                // resolves but carries a non-NoError code is not reported, unlike
                                // the trigger checks above.
                                if (tagEnum.FindTag(tagEnum.Current) == null)
                                {
                                    // The editor reference is fetched per error and given the
                                    // item's line, so each message points at its own row.
                                    RecipeEditorReference recipeEditorReference = (RecipeEditorReference)GetEditorReference();
                                    // The line is the index in RecipeItems, while the message text
                                    // uses the index in the field list plus one, so for the third
                                    // item Line is 2 and the text says "Item 3".
                                    recipeEditorReference.Line = RecipeItems.IndexOf(item);
                                    errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error,
                                                        string.Format("{0} - {1}", tagEnum.Current.ErrorCode.Key, tagEnum.Current.ErrorCode.Value), string.Format("Item {0}", q360QEmIatF.IndexOf(item) + 1), "Tag Name"),
                                                        FullNameDocument,
                                                        recipeEditorReference));

                                    isValid = false;
                                }
                            }
                        }
                    }
                }
            }
            else if (yeU0QUBHHuF == 1)
            {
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
                                    // Smart item errors use the item's own editor reference, so no
                                    // line number is set here.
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

        private void DoSave()
        {
            Save();

            // Listeners are notified only after Save has returned; if Save throws, they are not
            // called.
            if (xBI0QRKBVRo != null)
                xBI0QRKBVRo.Invoke(this);
        }

        protected override void Dispose(bool disposing)
        {
            // This guard makes repeated Dispose calls do nothing; the flag is set only after
            // base.Dispose has completed.
            if (_IsDisposed)
                return;

            // Managed members are released only on an explicit dispose; the finalizer path goes
            // straight to the base class.
            if (disposing)
            {
                if (a0M0QulGVZ6 != null)
                {
                    a0M0QulGVZ6.Dispose();
                    a0M0QulGVZ6 = null;
                }

                if (q360QEmIatF != null)
                {
                    // Each item is disposed and its slot nulled before the list is cleared, so the
                    // list never holds an item that has already been disposed.
                    for (int i = 0; i < q360QEmIatF.Count; i++)
                    {
                        q360QEmIatF[i].Dispose();
                        q360QEmIatF[i] = null;
                    }

                    q360QEmIatF.Clear();
                    q360QEmIatF = null;
                }

                if (xwQ0QeUHyJk != null)
                {
                    for (int i = 0; i < xwQ0QeUHyJk.Count; i++)
                    {
                        xwQ0QeUHyJk[i].Dispose();
                        xwQ0QeUHyJk[i] = null;
                    }

                    xwQ0QeUHyJk.Clear();
                    xwQ0QeUHyJk = null;
                }

                if (fQI0QNuxpRS != null)
                {
                    fQI0QNuxpRS.Dispose();
                    fQI0QNuxpRS = null;
                }

                FNJ0QqfRWLx = null;
                bsS0Q5q9KRq = null;
                sBY0QivtI61 = null;

                XTT0Q38duV1 = null;
            }

            base.Dispose(disposing);

            _IsDisposed = true;
        }
    }
}
