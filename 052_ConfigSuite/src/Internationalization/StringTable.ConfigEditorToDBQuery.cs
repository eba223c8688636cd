namespace ConfigSuite.Internationalization {
    using System;

    public partial class StringTable {

        /// <summary>
        ///   Looks up a localized string similar to The language and/or skin change will take effect after restarting the application..
        /// </summary>
        public static string ConfigEditor_NeedRestart_Alert_Text {
            // Every getter below asks the ResourceManager again on each read and caches nothing
            // here, so a culture change takes effect on the next read. The second argument selects
            // the culture, and when it is null the ResourceManager uses the current UI culture. If
            // the chosen culture has no entry for the key, the lookup falls back through parent
            // cultures to the neutral resources. It returns null only when no level holds the key.
            get {
                // This text says the change waits for a restart, so the skin and language chosen
                // in the editor are not applied while the application is running.
                return ResourceManager.GetString("ConfigEditor_NeedRestart_Alert_Text", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Properties.
        /// </summary>
        public static string ConfigEditor_PropertyPanel {
            get {
                // The key string must match the resource name character for character. Lookups are
                // case-sensitive unless IgnoreCase is set on the ResourceManager, so renaming
                // either side alone makes this getter return null.
                return ResourceManager.GetString("ConfigEditor_PropertyPanel", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Skin.
        /// </summary>
        public static string ConfigEditor_Skin {
            get {
                // Like every getter here, this returns a new lookup result on each call, so
                // callers that keep the string will not see a later culture change.
                return ResourceManager.GetString("ConfigEditor_Skin", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Doc Editor.
        /// </summary>
        public static string ConfigEditor_Title {
            get {
                // This key and the property name are kept identical throughout the file. Renaming
                // only the property is harmless, but renaming only the key breaks the lookup.
                return ResourceManager.GetString("ConfigEditor_Title", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [ConfigureTag] Los Tags de la solución no se han podido convertir a ConfigTags..
        /// </summary>
        public static string ConfigureTag_OnDocSaved {
            get {
                // The neutral text starts with a bracketed tag, and callers may rely on that
                // prefix to tell where a log line came from. Translations should keep the tag
                // unchanged.
                return ResourceManager.GetString("ConfigureTag_OnDocSaved", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sure you would like to restore the layout as it was the first time?.
        /// </summary>
        public static string Confirm_ResetLayout {
            get {
                // This text is a yes/no question, so any translation must still read as one for
                // the confirmation dialog that shows it.
                return ResourceManager.GetString("Confirm_ResetLayout", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reset Layout.
        /// </summary>
        public static string Confirm_ResetLayout_Title {
            get {
                // This is the caption paired with Confirm_ResetLayout. The two keys are looked up
                // separately, so a culture can have one without the other and fall back only for
                // the missing one.
                return ResourceManager.GetString("Confirm_ResetLayout_Title", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Confirm Password :.
        /// </summary>
        public static string ConfirmPasswordLabel {
            get {
                // The label ends with a space and a colon, and the same shape is used by
                // CurrentPasswordLabel. Translations should keep both alike so the labels line up.
                return ResourceManager.GetString("ConfirmPasswordLabel", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connected Viewers.
        /// </summary>
        public static string ConnectedViewers {
            get {
                // ConnectedViewers and ConnectedViewersDlg_Title hold the same neutral text but
                // are separate keys, so changing one does not change the other.
                return ResourceManager.GetString("ConnectedViewers", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connection Time.
        /// </summary>
        public static string ConnectedViewersDlg_ConnectionTime {
            get {
                // The ConnectedViewersDlg_ keys name the columns of one dialog. Each column header
                // is looked up on its own.
                return ResourceManager.GetString("ConnectedViewersDlg_ConnectionTime", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Client Id.
        /// </summary>
        public static string ConnectedViewersDlg_Id {
            get {
                // This column header is looked up independently of the other ConnectedViewersDlg_
                // headers.
                return ResourceManager.GetString("ConnectedViewersDlg_Id", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to IP Address.
        /// </summary>
        public static string ConnectedViewersDlg_Ip {
            get {
                // This column header is looked up independently of the other ConnectedViewersDlg_
                // headers.
                return ResourceManager.GetString("ConnectedViewersDlg_Ip", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Is Web Client.
        /// </summary>
        public static string ConnectedViewersDlg_IsWeb {
            get {
                // This column header is looked up independently of the other ConnectedViewersDlg_
                // headers.
                return ResourceManager.GetString("ConnectedViewersDlg_IsWeb", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Last Ping Time.
        /// </summary>
        public static string ConnectedViewersDlg_LastPingTime {
            get {
                // This column header is looked up independently of the other ConnectedViewersDlg_
                // headers.
                return ResourceManager.GetString("ConnectedViewersDlg_LastPingTime", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connected Viewers.
        /// </summary>
        public static string ConnectedViewersDlg_Title {
            get {
                // This is the dialog caption. Its neutral text matches ConnectedViewers, but the
                // two keys are separate.
                return ResourceManager.GetString("ConnectedViewersDlg_Title", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connection test.
        /// </summary>
        public static string Connection_test {
            get {
                // The key contains an underscore where other keys use a group prefix. It must
                // still match the resource name exactly.
                return ResourceManager.GetString("Connection_test", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Document Editor.
        /// </summary>
        public static string Constants_PIEditorName {
            get {
                // The neutral text differs from ConfigEditor_Title even though both name the
                // editor. They are separate keys and are not kept in step.
                return ResourceManager.GetString("Constants_PIEditorName", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Contact.
        /// </summary>
        public static string Contact {
            get {
                return ResourceManager.GetString("Contact", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up the localized main contact e-mail address.
        /// </summary>
        public static string Contact_MainEmail {
            get {
                // The value comes from the resources like any other text, so each culture can
                // carry its own address, and a culture without one falls back to the neutral
                // entry.
                return ResourceManager.GetString("Contact_MainEmail", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Click to Copy.
        /// </summary>
        public static string Contact_Tooltip_ClickToCopy {
            get {
                // This tooltip pairs with Contact_Tooltip_Copied, one shown before the click and
                // one after. Both must exist in a culture for the swap to stay in one language.
                return ResourceManager.GetString("Contact_Tooltip_ClickToCopy", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Copied.
        /// </summary>
        public static string Contact_Tooltip_Copied {
            get {
                // This is the text shown after the copy. It falls back on its own if a culture
                // lacks it.
                return ResourceManager.GetString("Contact_Tooltip_Copied", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Icon and text horizontal.
        /// </summary>
        public static string ContentStyleImageAndTextHoriziontal {
            get {
                // The misspelling "Horiziontal" is part of both the key and the property name.
                // Correcting it in only one place, or only in the resources, breaks the lookup.
                return ResourceManager.GetString("ContentStyleImageAndTextHoriziontal", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Icon and text vertical.
        /// </summary>
        public static string ContentStyleImageAndTextVertical {
            get {
                // The ContentStyle keys come in pairs: image-first and text-first, each horizontal
                // and vertical, plus the two single-content styles. Keep the six texts distinct so
                // a list built from them stays unambiguous.
                return ResourceManager.GetString("ContentStyleImageAndTextVertical", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Only icon.
        /// </summary>
        public static string ContentStyleOnlyImage {
            get {
                // This is one of the two single-content styles alongside ContentStyleOnlyText.
                return ResourceManager.GetString("ContentStyleOnlyImage", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Only text.
        /// </summary>
        public static string ContentStyleOnlyText {
            get {
                // This is the counterpart of ContentStyleOnlyImage.
                return ResourceManager.GetString("ContentStyleOnlyText", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Text and icon horizontal.
        /// </summary>
        public static string ContentStyleTextAndImageHorizontal {
            get {
                // Unlike the image-first key above it, this key is spelled "Horizontal". The two
                // spellings must each stay as they are.
                return ResourceManager.GetString("ContentStyleTextAndImageHorizontal", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Text and icon vertical.
        /// </summary>
        public static string ContentStyleTextAndImageVertical {
            get {
                // This is the vertical counterpart of ContentStyleTextAndImageHorizontal.
                return ResourceManager.GetString("ContentStyleTextAndImageVertical", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Can&apos;t save image with name {0} and id {1}.
        /// </summary>
        public static string CopyAllImages_CantSaveImage {
            get {
                // This text holds composite-format placeholders {0} for the name and {1} for the
                // id. It must be passed through string.Format with at least two arguments. For
                // example, format(text, "logo", 7) gives "Can't save image with name logo and id
                // 7". A translation that adds {2} throws FormatException when only two arguments
                // are given.
                return ResourceManager.GetString("CopyAllImages_CantSaveImage", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Can&apos;t update image with name {0} and id {1}.
        /// </summary>
        public static string CopyAllImages_CantUpdateImage {
            get {
                // This uses the same {0} name and {1} id placeholders as
                // CopyAllImages_CantSaveImage. Translations may reorder them but must not drop the
                // braces.
                return ResourceManager.GetString("CopyAllImages_CantUpdateImage", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Couldn&apos;t create folder.
        /// </summary>
        public static string CouldNotCreateFolder {
            get {
                // The doc comment shows &apos;, which is only the XML escape. The stored text
                // contains a plain apostrophe.
                return ResourceManager.GetString("CouldNotCreateFolder", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Name, is empty.
        /// </summary>
        public static string CreateRecipe_Error_EmptyDocName {
            get {
                // This is shown when the name is empty, as distinct from
                // CreateRecipe_Error_InvalidDocName for a non-empty name that is not accepted.
                return ResourceManager.GetString("CreateRecipe_Error_EmptyDocName", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Name isn&apos;t valid.
        /// </summary>
        public static string CreateRecipe_Error_InvalidDocName {
            get {
                // This is the counterpart of the empty-name message. Both must exist so the two
                // cases stay distinguishable.
                return ResourceManager.GetString("CreateRecipe_Error_InvalidDocName", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A file with this name already exists. Are you sure you want to save this file and overwrite the other?.
        /// </summary>
        public static string CreateRecipe_Warning_OverwritingFile {
            get {
                // The text asks for confirmation before overwriting, so it must stay a question in
                // translations.
                return ResourceManager.GetString("CreateRecipe_Warning_OverwritingFile", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error generating tag.
        /// </summary>
        public static string CreateTag_Error_Exception {
            get {
                // This is the general message for a tag-creation exception, separate from the
                // duplicate-name message below.
                return ResourceManager.GetString("CreateTag_Error_Exception", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error, cannot be able to create two tags with the same name, try a different name..
        /// </summary>
        public static string CreateTag_Error_SameTagName {
            get {
                // This is shown when a second tag with an existing name is requested. Tag names
                // are therefore expected to be unique.
                return ResourceManager.GetString("CreateTag_Error_SameTagName", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to There not exists a tag with id {0}.
        /// </summary>
        public static string CreateTagsGroup_Debug {
            get {
                // The {0} placeholder receives the tag id. For example, id 42 yields "There not
                // exists a tag with id 42".
                return ResourceManager.GetString("CreateTagsGroup_Debug", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Incorrect current password..
        /// </summary>
        public static string CurrentPasswordErrorMismatch {
            get {
                // This is the message for a current-password mismatch, paired with
                // CurrentPasswordLabel for the field it refers to.
                return ResourceManager.GetString("CurrentPasswordErrorMismatch", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Current Password :.
        /// </summary>
        public static string CurrentPasswordLabel {
            get {
                // This label uses the same " :" ending as ConfirmPasswordLabel.
                return ResourceManager.GetString("CurrentPasswordLabel", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &amp;Add To Custom Colors.
        /// </summary>
        public static string CustomColorDialog_AddToCustomColorsButton {
            get {
                // The doc comment shows &amp;, which is the XML escape. The stored text holds a
                // single ampersand before the letter meant as an access key.
                return ResourceManager.GetString("CustomColorDialog_AddToCustomColorsButton", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to B&amp;asic colors:.
        /// </summary>
        public static string CustomColorDialog_BasicColors {
            get {
                // The single ampersand sits inside the word, before "a", so the marked letter is
                // not always the first. Translations choose their own marked letter.
                return ResourceManager.GetString("CustomColorDialog_BasicColors", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &amp;Blue:.
        /// </summary>
        public static string CustomColorDialog_Blue {
            get {
                // This is one of the RGB channel labels. Each CustomColorDialog_ label marks a
                // different letter, so within one culture the marked letters should not collide.
                return ResourceManager.GetString("CustomColorDialog_Blue", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Color.
        /// </summary>
        public static string CustomColorDialog_Color {
            get {
                // This entry has no ampersand, so it carries no access-key marker, unlike most
                // CustomColorDialog_ labels.
                return ResourceManager.GetString("CustomColorDialog_Color", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Color Picker.
        /// </summary>
        public static string CustomColorDialog_ColorPicker {
            get {
                // This is the caption text and has no access-key marker.
                return ResourceManager.GetString("CustomColorDialog_ColorPicker", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Custom &amp;Colors:.
        /// </summary>
        public static string CustomColorDialog_CustomColors {
            get {
                // The marker sits before "C" in the second word, so the first word keeps no marked
                // letter.
                return ResourceManager.GetString("CustomColorDialog_CustomColors", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &amp;Define Custom Colors &gt;&gt;.
        /// </summary>
        public static string CustomColorDialog_DefineCustomColorsButton {
            get {
                // The doc comment shows &gt;&gt;, which is the XML escape. The stored text ends
                // with two literal greater-than signs.
                return ResourceManager.GetString("CustomColorDialog_DefineCustomColorsButton", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gr&amp;een:.
        /// </summary>
        public static string CustomColorDialog_Green {
            get {
                // The marker is placed before "e". This must stay distinct from the "G" or other
                // letters used by sibling labels in the same culture.
                return ResourceManager.GetString("CustomColorDialog_Green", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to H&amp;ue:.
        /// </summary>
        public static string CustomColorDialog_Hue {
            get {
                // This is one of the HSL labels (hue, lum, sat) that sit beside the RGB ones. Each
                // label gets its own marked letter.
                return ResourceManager.GetString("CustomColorDialog_Hue", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lu&amp;m:.
        /// </summary>
        public static string CustomColorDialog_Lum {
            get {
                // The abbreviation is kept short like "Sat" and "Hue", so these labels fit the
                // same field width.
                return ResourceManager.GetString("CustomColorDialog_Lum", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &amp;Red:.
        /// </summary>
        public static string CustomColorDialog_Red {
            get {
                // This is the red channel label, with its marker on the first letter.
                return ResourceManager.GetString("CustomColorDialog_Red", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &amp;Sat:.
        /// </summary>
        public static string CustomColorDialog_Sat {
            get {
                // This is the saturation label, with its marker on the first letter.
                return ResourceManager.GetString("CustomColorDialog_Sat", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &amp;Solid.
        /// </summary>
        public static string CustomColorDialog_Solid {
            get {
                // This label marks "S", the same letter as CustomColorDialog_Sat. Both labels need
                // distinct letters if they appear in the same dialog.
                return ResourceManager.GetString("CustomColorDialog_Solid", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Apply.
        /// </summary>
        public static string Dashboard_Button_Tooltip_Insert {
            get {
                // The key says Insert but the neutral text is "Apply". The text shown is decided
                // only by the resource value, never by the key name.
                return ResourceManager.GetString("Dashboard_Button_Tooltip_Insert", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Move.
        /// </summary>
        public static string Dashboard_Button_Tooltip_Move {
            get {
                // This is one of three dashboard button tooltips looked up independently.
                return ResourceManager.GetString("Dashboard_Button_Tooltip_Move", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        public static string Dashboard_Button_Tooltip_Save {
            get {
                // This is the save tooltip, separate from the error texts for saving.
                return ResourceManager.GetString("Dashboard_Button_Tooltip_Save", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Couldn&apos;t create data folder..
        /// </summary>
        public static string Dashboard_CantCreateSaveFolder {
            get {
                // Each Cant* text has an Unauthorized* counterpart, so the failure can be reported
                // as either a plain failure or a permission refusal for the same step.
                return ResourceManager.GetString("Dashboard_CantCreateSaveFolder", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Couldn&apos;t delete existing save file..
        /// </summary>
        public static string Dashboard_CantDeleteExistingSaveFile {
            get {
                // This is the plain failure for deleting the save file, paired with
                // Dashboard_UnauthorizedDeleteExistingSaveFile.
                return ResourceManager.GetString("Dashboard_CantDeleteExistingSaveFile", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Couldn&apos;t update existing save file..
        /// </summary>
        public static string Dashboard_CantUpdateExistingSaveFile {
            get {
                // This is the plain failure for updating the save file, paired with
                // Dashboard_UnauthorizedUpdateExistingSaveFile.
                return ResourceManager.GetString("Dashboard_CantUpdateExistingSaveFile", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edit.
        /// </summary>
        public static string Dashboard_Edit {
            get {
                return ResourceManager.GetString("Dashboard_Edit", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The provided save file is empty, skipping load..
        /// </summary>
        public static string Dashboard_EmptySaveFile {
            get {
                // The text says loading is skipped, so an empty file is reported and passed over
                // rather than treated as an error.
                return ResourceManager.GetString("Dashboard_EmptySaveFile", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error loading file : .
        /// </summary>
        public static string Dashboard_ErrorLoading {
            get {
                // The text ends with " : " and a trailing space, and has no placeholder. Callers
                // add the detail after it by concatenation.
                return ResourceManager.GetString("Dashboard_ErrorLoading", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error saving file : .
        /// </summary>
        public static string Dashboard_ErrorSaving {
            get {
                // Like Dashboard_ErrorLoading, this ends with " : " so a file name or reason can
                // be appended directly.
                return ResourceManager.GetString("Dashboard_ErrorSaving", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to has exceeded max size limit..
        /// </summary>
        public static string Dashboard_ExceededSize {
            get {
                // The text starts in lower case with no subject, so it is meant to follow a name
                // supplied by the caller. For example, "layout.json " + text gives "layout.json
                // has exceeded max size limit.".
                return ResourceManager.GetString("Dashboard_ExceededSize", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The provided save file is invalid, skipping load..
        /// </summary>
        public static string Dashboard_InvalidSaveFile {
            get {
                // This is the invalid-content case, distinct from the empty-file case. Both skip
                // the load.
                return ResourceManager.GetString("Dashboard_InvalidSaveFile", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        public static string Dashboard_Remove {
            get {
                return ResourceManager.GetString("Dashboard_Remove", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tag.
        /// </summary>
        public static string Dashboard_TagsTemplate {
            get {
                return ResourceManager.GetString("Dashboard_TagsTemplate", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unauthorized action: Create data folder..
        /// </summary>
        public static string Dashboard_UnauthorizedCreateSaveFolder {
            get {
                // This is the permission-refusal counterpart of Dashboard_CantCreateSaveFolder.
                return ResourceManager.GetString("Dashboard_UnauthorizedCreateSaveFolder", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unauthorized action: Delete existing save file..
        /// </summary>
        public static string Dashboard_UnauthorizedDeleteExistingSaveFile {
            get {
                return ResourceManager.GetString("Dashboard_UnauthorizedDeleteExistingSaveFile", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error loading file, unauthorized action ..
        /// </summary>
        public static string Dashboard_UnauthorizedLoad {
            get {
                // Unlike Dashboard_UnauthorizedSave, this text does not end with " : ", so
                // appended detail runs straight after the final punctuation.
                return ResourceManager.GetString("Dashboard_UnauthorizedLoad", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error saving file, unauthorized action : .
        /// </summary>
        public static string Dashboard_UnauthorizedSave {
            get {
                // This ends with " : " like the other prefix texts, so the caller appends the
                // detail.
                return ResourceManager.GetString("Dashboard_UnauthorizedSave", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unauthorized action: Update existing save file..
        /// </summary>
        public static string Dashboard_UnauthorizedUpdateExistingSaveFile {
            get {
                return ResourceManager.GetString("Dashboard_UnauthorizedUpdateExistingSaveFile", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to connect with database, Please check parameters and reload database..
        /// </summary>
        public static string Database_Connection_Error {
            get {
                return ResourceManager.GetString("Database_Connection_Error", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to connect with database. %1  Attempt so done in: %2 milliseconds\tTimeout is: %3 parameters and reload database..
        /// </summary>
        public static string Database_Connection_Error_Timeout {
            get {
                // The placeholders here are %1, %2 and %3, not {0}-style, so string.Format leaves
                // them untouched. They must be filled by plain text replacement. The text also
                // holds a literal backslash-t sequence as shown, which does not become a tab when
                // the string is read.
                return ResourceManager.GetString("Database_Connection_Error_Timeout", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connections Properties.
        /// </summary>
        public static string DataBaseConnDlg_ConnectionProperties {
            get {
                return ResourceManager.GetString("DataBaseConnDlg_ConnectionProperties", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to _default.
        /// </summary>
        public static string DataBaseConnDlg_DefaultSuffix {
            get {
                // This is a suffix text that starts with an underscore and is meant to be appended
                // to a connection name. For example, "Main" + suffix gives "Main_default".
                return ResourceManager.GetString("DataBaseConnDlg_DefaultSuffix", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edit.
        /// </summary>
        public static string DataBaseConnDlg_EditTooltip {
            get {
                return ResourceManager.GetString("DataBaseConnDlg_EditTooltip", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Export.
        /// </summary>
        public static string DataBaseConnDlg_ExportTooltip {
            get {
                return ResourceManager.GetString("DataBaseConnDlg_ExportTooltip", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import.
        /// </summary>
        public static string DataBaseConnDlg_ImportTooltip {
            get {
                return ResourceManager.GetString("DataBaseConnDlg_ImportTooltip", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add.
        /// </summary>
        public static string DataBaseConnDlg_InsertTooltip {
            get {
                return ResourceManager.GetString("DataBaseConnDlg_InsertTooltip", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The selected connection may be in use by other tags (%COMPLIANCE_CONNECTION, etc). Are you sure want to delete it?.
        /// </summary>
        public static string DataBaseConnDlg_InUsedRemoveConfirmMsg {
            get {
                // The %COMPLIANCE_CONNECTION marker here is literal text, not a placeholder.
                // Replacing % placeholders in this string must not touch it.
                return ResourceManager.GetString("DataBaseConnDlg_InUsedRemoveConfirmMsg", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Is Relative Path.
        /// </summary>
        public static string DataBaseConnDlg_IsRelativePath {
            get {
                return ResourceManager.GetString("DataBaseConnDlg_IsRelativePath", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to remove the selected connection?.
        /// </summary>
        public static string DataBaseConnDlg_RemoveConfirmMsg {
            get {
                // This is the confirmation used when the connection is not known to be in use.
                // DataBaseConnDlg_InUsedRemoveConfirmMsg covers the in-use case.
                return ResourceManager.GetString("DataBaseConnDlg_RemoveConfirmMsg", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string DataBaseConnDlg_RemoveTooltip {
            get {
                return ResourceManager.GetString("DataBaseConnDlg_RemoveTooltip", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rename Connection.
        /// </summary>
        public static string DataBaseConnDlg_RenameConnection {
            get {
                return ResourceManager.GetString("DataBaseConnDlg_RenameConnection", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rename Selected.
        /// </summary>
        public static string DataBaseConnDlg_RenameTooltip {
            get {
                return ResourceManager.GetString("DataBaseConnDlg_RenameTooltip", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Suffix.
        /// </summary>
        public static string DataBaseConnDlg_Suffix {
            get {
                return ResourceManager.GetString("DataBaseConnDlg_Suffix", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Database Type.
        /// </summary>
        public static string DataBaseConnDlg_Type {
            get {
                return ResourceManager.GetString("DataBaseConnDlg_Type", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The imported database connection names are already in use by one or more existing connections. Please enter a different suffix or rename the imported connection names in the current project..
        /// </summary>
        public static string DatabaseConnection_Import_ConnectionAlreadyExists {
            get {
                // This is shown when imported connection names collide with existing ones. It
                // points the user to the suffix entry labelled by DataBaseConnDlg_Suffix.
                return ResourceManager.GetString("DatabaseConnection_Import_ConnectionAlreadyExists", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to File not found, unable to complete the operation. You can also manually rename the import.ini file for the current file to cd22f54f-4b04-46d6-9e83-a4ff1c8989c9.ini.
        /// </summary>
        public static string DatabaseConnection_ImportFail {
            get {
                // The file name inside this text is literal and is shown to the user as written.
                // It is not filled in at run time.
                return ResourceManager.GetString("DatabaseConnection_ImportFail", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Couldn&apos;t open data base connection [ Type = &apos;{0}&apos;, ConnectionString = &apos;{1}&apos; ].
        /// </summary>
        public static string DatabaseError_Open {
            get {
                // The text uses {0} for the database type and {1} for the connection string, each
                // wrapped in literal quotes. For example, ("Sql", "x") gives "[ Type = 'Sql',
                // ConnectionString = 'x' ]".
                return ResourceManager.GetString("DatabaseError_Open", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cell alignment:.
        /// </summary>
        public static string DataGrid_CellAlign {
            get {
                return ResourceManager.GetString("DataGrid_CellAlign", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to More than 5 columns , Skip..
        /// </summary>
        public static string DataGrid_ClipboardMoreThanFiveColumns {
            get {
                // The "5" in this text is written into the message. Changing the column limit
                // elsewhere does not update this text.
                return ResourceManager.GetString("DataGrid_ClipboardMoreThanFiveColumns", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Config.
        /// </summary>
        public static string DataGrid_Config {
            get {
                // DataGrid_Config and the DataGrid_Config_ group are separate keys, so the group
                // name and its item labels fall back independently.
                return ResourceManager.GetString("DataGrid_Config", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add Column.
        /// </summary>
        public static string DataGrid_Config_Add {
            get {
                return ResourceManager.GetString("DataGrid_Config_Add", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cell background:.
        /// </summary>
        public static string DataGrid_Config_CellBackground {
            get {
                return ResourceManager.GetString("DataGrid_Config_CellBackground", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cell foreground:.
        /// </summary>
        public static string DataGrid_Config_CellForeground {
            get {
                return ResourceManager.GetString("DataGrid_Config_CellForeground", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Column name.
        /// </summary>
        public static string DataGrid_Config_ColumnName {
            get {
                return ResourceManager.GetString("DataGrid_Config_ColumnName", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add Tag.
        /// </summary>
        public static string DataGrid_Config_ColumnTag {
            get {
                // The key says ColumnTag but the text reads "Add Tag". As everywhere in this file,
                // the value decides what is shown.
                return ResourceManager.GetString("DataGrid_Config_ColumnTag", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connection:.
        /// </summary>
        public static string DataGrid_Config_ConnectionItem {
            get {
                return ResourceManager.GetString("DataGrid_Config_ConnectionItem", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edit grid filter.
        /// </summary>
        public static string DataGrid_Config_Filter {
            get {
                // This holds the same words as Datagrid_Filter_Title apart from letter case. They
                // are separate keys and can diverge.
                return ResourceManager.GetString("DataGrid_Config_Filter", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edit Free Query.
        /// </summary>
        public static string DataGrid_Config_FreeQuery {
            get {
                // This matches Datagrid_Query_Title word for word but is a separate key.
                return ResourceManager.GetString("DataGrid_Config_FreeQuery", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Grid lines visibility:.
        /// </summary>
        public static string DataGrid_Config_GridLinesVisibility {
            get {
                return ResourceManager.GetString("DataGrid_Config_GridLinesVisibility", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Header.
        /// </summary>
        public static string DataGrid_Config_Header {
            get {
                return ResourceManager.GetString("DataGrid_Config_Header", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Header background:.
        /// </summary>
        public static string DataGrid_Config_HeaderBackground {
            get {
                return ResourceManager.GetString("DataGrid_Config_HeaderBackground", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Header foreground:.
        /// </summary>
        public static string DataGrid_Config_HeaderForeground {
            get {
                return ResourceManager.GetString("DataGrid_Config_HeaderForeground", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Is date time.
        /// </summary>
        public static string DataGrid_Config_IsDateTime {
            get {
                return ResourceManager.GetString("DataGrid_Config_IsDateTime", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Multiselection.
        /// </summary>
        public static string DataGrid_Config_Multiselection {
            get {
                return ResourceManager.GetString("DataGrid_Config_Multiselection", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edit Grid OrderBy.
        /// </summary>
        public static string DataGrid_Config_OrderBy {
            get {
                // This matches DataGrid_OrderBy_Title but is a separate key.
                return ResourceManager.GetString("DataGrid_Config_OrderBy", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Query, no date time support.
        /// </summary>
        public static string DataGrid_Config_Query {
            get {
                // The text says this query mode has no date-time support, in contrast to
                // Datagrid_Query.
                return ResourceManager.GetString("DataGrid_Config_Query", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove Column.
        /// </summary>
        public static string DataGrid_Config_Remove {
            get {
                return ResourceManager.GetString("DataGrid_Config_Remove", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Selected cell background:.
        /// </summary>
        public static string DataGrid_Config_SelectedCellBackground {
            get {
                return ResourceManager.GetString("DataGrid_Config_SelectedCellBackground", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Selected cell foreground:.
        /// </summary>
        public static string DataGrid_Config_SelectedCellForeground {
            get {
                return ResourceManager.GetString("DataGrid_Config_SelectedCellForeground", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Table name.
        /// </summary>
        public static string DataGrid_Config_TableName {
            get {
                return ResourceManager.GetString("DataGrid_Config_TableName", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add column to selected data grid..
        /// </summary>
        public static string DataGrid_Config_ToolTip_AddColumn {
            get {
                return ResourceManager.GetString("DataGrid_Config_ToolTip_AddColumn", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Move column down.
        /// </summary>
        public static string DataGrid_Config_ToolTip_MoveColumnDown {
            get {
                return ResourceManager.GetString("DataGrid_Config_ToolTip_MoveColumnDown", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Move column up.
        /// </summary>
        public static string DataGrid_Config_ToolTip_MoveColumnUp {
            get {
                return ResourceManager.GetString("DataGrid_Config_ToolTip_MoveColumnUp", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove of the selected column.
        /// </summary>
        public static string DataGrid_Config_ToolTip_RemoveColumn {
            get {
                return ResourceManager.GetString("DataGrid_Config_ToolTip_RemoveColumn", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Width.
        /// </summary>
        public static string DataGrid_Config_Width {
            get {
                return ResourceManager.GetString("DataGrid_Config_Width", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Automatic reload each second.
        /// </summary>
        public static string DataGrid_CSV_AutomaticReload {
            get {
                // The "each second" interval is written into the text, so it does not follow any
                // change to the actual reload period.
                return ResourceManager.GetString("DataGrid_CSV_AutomaticReload", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The data grid config has no .csv file path..
        /// </summary>
        public static string DataGrid_CSV_Error_NoPath {
            get {
                // This is the case of no path at all, as opposed to DataGrid_CSV_Error_NotExist
                // for a path that is given but bad.
                return ResourceManager.GetString("DataGrid_CSV_Error_NoPath", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The data grid config has a bad .csv file path..
        /// </summary>
        public static string DataGrid_CSV_Error_NotExist {
            get {
                return ResourceManager.GetString("DataGrid_CSV_Error_NotExist", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to File .csv:.
        /// </summary>
        public static string DataGrid_CSV_FileSelection {
            get {
                return ResourceManager.GetString("DataGrid_CSV_FileSelection", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Read only.
        /// </summary>
        public static string DataGrid_CSV_ReadOnly {
            get {
                return ResourceManager.GetString("DataGrid_CSV_ReadOnly", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reload, the data grid config has to be selected..
        /// </summary>
        public static string DataGrid_CSV_Refresh {
            get {
                return ResourceManager.GetString("DataGrid_CSV_Refresh", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Separator:.
        /// </summary>
        public static string DataGrid_CSV_Separator {
            get {
                return ResourceManager.GetString("DataGrid_CSV_Separator", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Format.
        /// </summary>
        public static string DataGrid_DateTIme_Format {
            get {
                // The key is spelled "DateTIme" with a capital I. Lookups are case-sensitive, so
                // this exact casing must match the resource name.
                return ResourceManager.GetString("DataGrid_DateTIme_Format", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to End Date.
        /// </summary>
        public static string Datagrid_EndDate {
            get {
                // Keys in this group use both "Datagrid" and "DataGrid". Each casing belongs to
                // its own key and must not be normalized on one side only.
                return ResourceManager.GetString("Datagrid_EndDate", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edit Grid Filter.
        /// </summary>
        public static string Datagrid_Filter_Title {
            get {
                return ResourceManager.GetString("Datagrid_Filter_Title", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Header alignment:.
        /// </summary>
        public static string DataGrid_HeaderAlign {
            get {
                return ResourceManager.GetString("DataGrid_HeaderAlign", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hide.
        /// </summary>
        public static string DataGrid_Hide {
            get {
                return ResourceManager.GetString("DataGrid_Hide", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Offset.
        /// </summary>
        public static string Datagrid_Offset {
            get {
                return ResourceManager.GetString("Datagrid_Offset", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edit Grid OrderBy.
        /// </summary>
        public static string DataGrid_OrderBy_Title {
            get {
                return ResourceManager.GetString("DataGrid_OrderBy_Title", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Query.
        /// </summary>
        public static string Datagrid_Query {
            get {
                return ResourceManager.GetString("Datagrid_Query", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edit Free Query.
        /// </summary>
        public static string Datagrid_Query_Title {
            get {
                return ResourceManager.GetString("Datagrid_Query_Title", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start Date.
        /// </summary>
        public static string Datagrid_StartDate {
            get {
                return ResourceManager.GetString("Datagrid_StartDate", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tag Error.
        /// </summary>
        public static string DataGrid_TagError {
            get {
                return ResourceManager.GetString("DataGrid_TagError", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string DataGrid_Type {
            get {
                return ResourceManager.GetString("DataGrid_Type", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Date Format:.
        /// </summary>
        public static string DatagridCSV_DateFormat {
            get {
                // The "DatagridCSV" and "DataGridCSV" prefixes both appear. Each key must keep its
                // own casing.
                return ResourceManager.GetString("DatagridCSV_DateFormat", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Is Relative Path.
        /// </summary>
        public static string DataGridCSV_IsRelativePath {
            get {
                return ResourceManager.GetString("DataGridCSV_IsRelativePath", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type:.
        /// </summary>
        public static string DatagridCSV_Type {
            get {
                return ResourceManager.GetString("DatagridCSV_Type", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data rectangle size cannot be negative..
        /// </summary>
        public static string DataRectSizeCannotBeNegative {
            get {
                // This message states the rule that a data rectangle's size is never below zero.
                return ResourceManager.GetString("DataRectSizeCannotBeNegative", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Move Data Type.
        /// </summary>
        public static string DataTypes_MoveDTCaption {
            get {
                return ResourceManager.GetString("DataTypes_MoveDTCaption", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string DataTypes_Name {
            get {
                return ResourceManager.GetString("DataTypes_Name", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rename Data Type.
        /// </summary>
        public static string DataTypes_RenameDTCaption {
            get {
                return ResourceManager.GetString("DataTypes_RenameDTCaption", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Keep on top.
        /// </summary>
        public static string DataWatcher_AlwaysOnTop {
            get {
                return ResourceManager.GetString("DataWatcher_AlwaysOnTop", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Clean.
        /// </summary>
        public static string DataWatcher_CleanButton {
            get {
                return ResourceManager.GetString("DataWatcher_CleanButton", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connect.
        /// </summary>
        public static string DataWatcher_Connect {
            get {
                return ResourceManager.GetString("DataWatcher_Connect", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data Watcher.
        /// </summary>
        public static string DataWatcher_DataWatcher {
            get {
                return ResourceManager.GetString("DataWatcher_DataWatcher", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Disconnect.
        /// </summary>
        public static string DataWatcher_Disconnect {
            get {
                return ResourceManager.GetString("DataWatcher_Disconnect", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid index.
        /// </summary>
        public static string DataWatcher_InvalidIndex {
            get {
                return ResourceManager.GetString("DataWatcher_InvalidIndex", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid tag.
        /// </summary>
        public static string DataWatcher_InvalidTag {
            get {
                return ResourceManager.GetString("DataWatcher_InvalidTag", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to IP.
        /// </summary>
        public static string DataWatcher_IP {
            get {
                return ResourceManager.GetString("DataWatcher_IP", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All tags.
        /// </summary>
        public static string DataWatcher_LoadAll {
            get {
                return ResourceManager.GetString("DataWatcher_LoadAll", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Load Snapshot   Shift for all tags..
        /// </summary>
        public static string DataWatcher_LoadFile {
            get {
                // The text contains a run of spaces before "Shift" that is kept as written, and
                // DataWatcher_ToolTip_LoadFile repeats it without the final period.
                return ResourceManager.GetString("DataWatcher_LoadFile", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Snapshot By Data Watcher (*.sbw)|*.sbw|All Files|*.*.
        /// </summary>
        public static string DataWatcher_LoadFileFilter {
            get {
                // This is a file-dialog filter made of description|pattern pairs, so it must hold
                // an odd number of '|' characters (here 3, giving 2 pairs). A translation may
                // change only the descriptions, not the pattern parts or the bar count.
                return ResourceManager.GetString("DataWatcher_LoadFileFilter", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Port.
        /// </summary>
        public static string DataWatcher_Port {
            get {
                return ResourceManager.GetString("DataWatcher_Port", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Quality.
        /// </summary>
        public static string DataWatcher_Quality {
            get {
                return ResourceManager.GetString("DataWatcher_Quality", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save Snapshot.
        /// </summary>
        public static string DataWatcher_SaveFile {
            get {
                return ResourceManager.GetString("DataWatcher_SaveFile", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Snapshot By Data Watcher (*.sbw)|*.sbw|All Files|*.*.
        /// </summary>
        public static string DataWatcher_SaveFileFilter {
            get {
                // This has the same pair format as DataWatcher_LoadFileFilter. Both must keep
                // matching patterns so saved snapshots show up when loading.
                return ResourceManager.GetString("DataWatcher_SaveFileFilter", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Connected.
        /// </summary>
        public static string DataWatcher_Status_Connected {
            get {
                return ResourceManager.GetString("DataWatcher_Status_Connected", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Disconnected.
        /// </summary>
        public static string DataWatcher_Status_Disconnected {
            get {
                return ResourceManager.GetString("DataWatcher_Status_Disconnected", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Trying to reconnect ....
        /// </summary>
        public static string DataWatcher_Status_TryConnect {
            get {
                // This is the in-progress state shown between DataWatcher_Status_Disconnected and
                // DataWatcher_Status_Connected.
                return ResourceManager.GetString("DataWatcher_Status_TryConnect", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Try connect button to reconnect..
        /// </summary>
        public static string DataWatcher_Status_TryConnectToolTip {
            get {
                return ResourceManager.GetString("DataWatcher_Status_TryConnectToolTip", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Current tags.
        /// </summary>
        public static string DataWatcher_SystemTags {
            get {
                return ResourceManager.GetString("DataWatcher_SystemTags", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tag.
        /// </summary>
        public static string DataWatcher_Tag {
            get {
                return ResourceManager.GetString("DataWatcher_Tag", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string DataWatcher_TagErrorMessage {
            get {
                return ResourceManager.GetString("DataWatcher_TagErrorMessage", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tag + log level 2 = Error message.
        /// </summary>
        public static string DataWatcher_TagTooltip {
            get {
                // The text encodes a usage rule: the tag together with log level 2 yields the
                // error message. The "2" is written into the text.
                return ResourceManager.GetString("DataWatcher_TagTooltip", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Time stamp.
        /// </summary>
        public static string DataWatcher_TimeStamp {
            get {
                return ResourceManager.GetString("DataWatcher_TimeStamp", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Load Snapshot   Shift for all tags.
        /// </summary>
        public static string DataWatcher_ToolTip_LoadFile {
            get {
                // This matches DataWatcher_LoadFile except for the trailing period. The two keys
                // are separate.
                return ResourceManager.GetString("DataWatcher_ToolTip_LoadFile", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save Snapshot.
        /// </summary>
        public static string DataWatcher_ToolTip_SaveFile {
            get {
                return ResourceManager.GetString("DataWatcher_ToolTip_SaveFile", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        public static string DataWatcher_Value {
            get {
                return ResourceManager.GetString("DataWatcher_Value", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Click to select...
        /// </summary>
        public static string DateTimeConfig_ClickToSelect {
            get {
                return ResourceManager.GetString("DateTimeConfig_ClickToSelect", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Date Format.
        /// </summary>
        public static string DateTimeSettings_DateFormat {
            get {
                return ResourceManager.GetString("DateTimeSettings_DateFormat", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Date Separator.
        /// </summary>
        public static string DateTimeSettings_DateSeparator {
            get {
                return ResourceManager.GetString("DateTimeSettings_DateSeparator", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Time Format.
        /// </summary>
        public static string DateTimeSettings_TimeFormat {
            get {
                return ResourceManager.GetString("DateTimeSettings_TimeFormat", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Date and Time.
        /// </summary>
        public static string DateTimeSettings_TitleWindow {
            get {
                return ResourceManager.GetString("DateTimeSettings_TitleWindow", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Column prefix.
        /// </summary>
        public static string DBAdvanced_ColumnPrefix {
            get {
                return ResourceManager.GetString("DBAdvanced_ColumnPrefix", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Column suffix.
        /// </summary>
        public static string DBAdvanced_ColumnSuffix {
            get {
                return ResourceManager.GetString("DBAdvanced_ColumnSuffix", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Support miliseconds query.
        /// </summary>
        public static string DBAdvanced_SupportMiliseconds {
            get {
                // The misspelling "Miliseconds" is part of the key and must stay as written to
                // match the resource.
                return ResourceManager.GetString("DBAdvanced_SupportMiliseconds", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Database advanced properties.
        /// </summary>
        public static string DBAdvanced_Title {
            get {
                return ResourceManager.GetString("DBAdvanced_Title", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Variable increment.
        /// </summary>
        public static string DBAdvanced_VariableIncrement {
            get {
                return ResourceManager.GetString("DBAdvanced_VariableIncrement", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Variable name:.
        /// </summary>
        public static string DBAdvanced_VariableName {
            get {
                return ResourceManager.GetString("DBAdvanced_VariableName", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Browse values.
        /// </summary>
        public static string DBItemBrowser_Key {
            get {
                return ResourceManager.GetString("DBItemBrowser_Key", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Query:.
        /// </summary>
        public static string DBItemBrowser_Query {
            get {
                return ResourceManager.GetString("DBItemBrowser_Query", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select Item.
        /// </summary>
        public static string DBItemBrowser_Title {
            get {
                return ResourceManager.GetString("DBItemBrowser_Title", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [DBQuery] [Read] error: Can&apos;t read [{0}]..
        /// </summary>
        public static string DBQuery_Read_Exception {
            get {
                // The doc comment shows &apos;, which is only the XML escape. The {0} placeholder
                // receives the item that could not be read. For example, "T1" gives "[DBQuery]
                // [Read] error: Can't read [T1]."
                return ResourceManager.GetString("DBQuery_Read_Exception", StringTable.resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to [DBQuery] [Read] error: Err = {0} to read [{1}]..
        /// </summary>
        public static string DBQuery_Read_Quality {
            get {
                // The {0} placeholder receives the error value and {1} receives the item. Both
                // arguments are needed, or string.Format throws FormatException. For example, (3,
                // "T1") gives "Err = 3 to read [T1]".
                return ResourceManager.GetString("DBQuery_Read_Quality", StringTable.resourceCulture);
            }
        }
    }
}
