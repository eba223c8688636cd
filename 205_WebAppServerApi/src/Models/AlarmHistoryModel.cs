/*
 * Plain data-holder classes that only store and return values through public properties, each
 * backed by a private field. No property checks, parses or converts its input: dates, ranges and
 * limits are kept as strings exactly as given. No class calls another, instances share no state,
 * and properties can be set in any order. Unset strings and lists stay null, Booleans false and
 * integers zero. Collection-typed properties hold the caller's own instance, so later changes to
 * that list or array show through the getter.
 */
using System;
using System.Collections.Generic;
 
namespace WebAppServerApi.Models
{
    /// <summary>
    /// Holds the parameters and result message of an alarm-history request. The singular and plural
    /// forms (tagName/tagNames, description/descriptions, fields/fieldsList) are independent
    /// fields, so setting one never fills or clears the other.
    /// </summary>
    public class AlarmHistoryModel
    {
        private String tagName_value;
 
        private List<String> tagNames_value;
        
        private String fields_value;
        
        private String description_value;
        
        private List<String> descriptions_value;
        
        /// <summary>
        /// Nested list with no shape enforced: inner lists may differ in length or be null, and
        /// nothing ties their count to tagNames or descriptions.
        /// </summary>
        private List<List<String>> fieldsList_value;
        
        private String start_value;
        
        private String end_value;
        
        /// <summary>
        /// isAbsolut, isForward and isBackward are separate flags with no check between them. All
        /// three can be true at once, or all false, and each starts false.
        /// </summary>
        private Boolean isAbsolut_value;
        
        private Boolean isForward_value;
        
        private Boolean isBackward_value;
        
        private String relative_value;
        
        private String dateFormat_value;
        
        private Boolean groupHistItems_value;
        
        private String message_value;
        
        public String tagName
        {
            get { return this.tagName_value; }
            // The inequality test compares strings by value, so assigning an equal string keeps
            // the existing reference. With no notification or other side effect, the result
            // matches a plain assignment.
            set { if ((this.tagName_value != value)) { this.tagName_value = value; } }
        }
        
        public List<String> tagNames
        {
            get { return this.tagNames_value; }
            // Stores the reference without copying it. Unlike the scalar setters, there is no
            // equality guard, so null and the same list are both simply stored.
            set { this.tagNames_value = value; }
        }
        
        public String fields
        {
            get { return this.fields_value; }
            set { if ((this.fields_value != value)) { this.fields_value = value; } }
        }
        
        public String description
        {
            get { return this.description_value; }
            set { if ((this.description_value != value)) { this.description_value = value; } }
        }
        
        public List<String> descriptions
        {
            get { return this.descriptions_value; }
            set { this.descriptions_value = value; }
        }
        
        public List<List<String>> fieldsList
        {
            get { return this.fieldsList_value; }
            set { this.fieldsList_value = value; }
        }
        
        public String start
        {
            get { return this.start_value; }
            set { if ((this.start_value != value)) { this.start_value = value; } }
        }
        
        public String end
        {
            get { return this.end_value; }
            set { if ((this.end_value != value)) { this.end_value = value; } }
        }
        
        public Boolean isAbsolut
        {
            get { return this.isAbsolut_value; }
            set { if ((this.isAbsolut_value != value)) { this.isAbsolut_value = value; } }
        }
        
        public Boolean isForward
        {
            get { return this.isForward_value; }
            set { if ((this.isForward_value != value)) { this.isForward_value = value; } }
        }
        
        public Boolean isBackward
        {
            get { return this.isBackward_value; }
            set { if ((this.isBackward_value != value)) { this.isBackward_value = value; } }
        }
        
        public String relative
        {
            get { return this.relative_value; }
            set { if ((this.relative_value != value)) { this.relative_value = value; } }
        }
        
        public String dateFormat
        {
            get { return this.dateFormat_value; }
            set { if ((this.dateFormat_value != value)) { this.dateFormat_value = value; } }
        }
        
        public Boolean GroupHistItems
        {
            get { return this.groupHistItems_value; }
            set { if ((this.groupHistItems_value != value)) { this.groupHistItems_value = value; } }
        }
        
        public String Message
        {
            get { return this.message_value; }
            set { if ((this.message_value != value)) { this.message_value = value; } }
        }
    }

    /// <summary>
    /// Gestione delle animazioni.
    /// </summary>
    public class DynamicFillGradientModel
    {
        private String tagName_value;
        
        /// <summary>
        /// Any Int32 is accepted with no range check, and an unset orientation reads as 0.
        /// </summary>
        private Int32 orientation_value;
        
        private Boolean flip_value;
        
        /// <summary>
        /// minValue and maxValue are strings, so no numeric order between them is enforced.
        /// minValue may exceed maxValue, or either may not be a number at all.
        /// </summary>
        private String minValue_value;
        
        private String maxValue_value;
        
        public String tagName
        {
            get { return this.tagName_value; }
            set { if ((this.tagName_value != value)) { this.tagName_value = value; } }
        }
        
        public Int32 orientation
        {
            get { return this.orientation_value; }
            set { if ((this.orientation_value != value)) { this.orientation_value = value; } }
        }
        
        public Boolean flip
        {
            get { return this.flip_value; }
            set { if ((this.flip_value != value)) { this.flip_value = value; } }
        }
        
        public String minValue
        {
            get { return this.minValue_value; }
            set { if ((this.minValue_value != value)) { this.minValue_value = value; } }
        }
        
        public String maxValue
        {
            get { return this.maxValue_value; }
            set { if ((this.maxValue_value != value)) { this.maxValue_value = value; } }
        }
    }

    /// <summary>
    /// Gestione dei file.
    /// </summary>
    public class FileModel
    {
        /// <summary>
        /// path and text are plain strings. Nothing here reads or writes a file or checks that path
        /// exists.
        /// </summary>
        private String path_value;
        
        private String text_value;
        
        public String path
        {
            get { return this.path_value; }
            set { if ((this.path_value != value)) { this.path_value = value; } }
        }
        
        public String text
        {
            get { return this.text_value; }
            set { if ((this.text_value != value)) { this.text_value = value; } }
        }
    }

    /// <summary>
    /// Gestione della grafica.
    /// </summary>
    public class GraphicsModel
    {
        private String graphicName_value;
        
        private String pageGuid_value;
        
        /// <summary>
        /// newTime is kept as a string, with no date or time format check.
        /// </summary>
        private String newTime_value;
        
        private String newUser_value;

        private String screenPath_value;

        public String graphicName
        {
            get { return this.graphicName_value; }
            // Unlike the earlier models, these setters assign without an equality check, which has
            // the same effect.
            set { this.graphicName_value = value; }
        }

        public String pageGuid
        {
            get { return this.pageGuid_value; }
            set { this.pageGuid_value = value;  }
        }

        public String newTime
        {
            get { return this.newTime_value; }
            set { this.newTime_value = value; }
        }

        public String newUser
        {
            get { return this.newUser_value; }
            set { this.newUser_value = value; }
        }

        public String screenPath
        {
            get { return this.screenPath_value; }
            set { this.screenPath_value = value; }
        }
    }

    /// <summary>
    /// Inserimento log generico.
    /// </summary>
    public class GenericLogModel
    {
        /// <summary>
        /// Severity and Source are raw integers with no range check, and both read 0 when unset.
        /// </summary>
        private System.Int32 severity_value;
        private System.Int32 source_value;
        private String message_value;

        public System.Int32 Severity
        {
            get { return this.severity_value; }
            set { this.severity_value = value; }
        }
        public System.Int32 Source
        {
            get { return this.source_value; }
            set { this.source_value = value; }
        }
        public String Message
        {
            get { return this.message_value; }
            set { this.message_value = value; }
        }
    }

    /// <summary>
    /// Inserimento log predefinito.
    /// </summary>
    public class PredefineLogModel
    {
        private System.Int32 code_value;
        
        /// <summary>
        /// The setter keeps the caller's array reference. A null array, an empty array and an array
        /// with null elements are all stored as given, and later changes to the array show through
        /// Params.
        /// </summary>
        private String[] params_value;
        
        public System.Int32 Code
        {
            get { return this.code_value; }
            set { this.code_value = value; }
        }
        
        public String[] Params
        {
            get { return this.params_value; }
            set { this.params_value = value; }
        }
    }

    /// <summary>
    /// Inserimento log.
    /// </summary>
    public class LogModel
    {
        private String title_value;
        /// <summary>
        /// Single-property model, and an unset title reads as null.
        /// </summary>
        public String title
        {
            get { return this.title_value; }
            set { this.title_value = value; }
        }
    }

    public class MatrixGridModel
    {
        private string _Base64MatrixGrid;
        /// <summary>
        /// The public name dataSource differs from the backing field's name. The string passes
        /// through unchanged, with no decoding, length check or validation.
        /// </summary>
        public string dataSource
        {
            get 
            { 
                return this._Base64MatrixGrid; 
            }
            set 
            { 
                this._Base64MatrixGrid = value; 
            }
        }
    }
}
