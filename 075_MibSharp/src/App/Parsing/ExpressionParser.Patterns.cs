using System.Linq;
using Grammatica.Runtime;
using static App.Parsing.ExpressionConstants;

namespace App.Parsing
{
    /// <summary>
    /// The MIB grammar: ASN.1 modules as SMIv1/SMIv2 write them (imports, type and value
    /// assignments, the SNMP macros; macro definitions are read over). The clauses of an SNMP
    /// macro are read in any order.
    /// </summary>
    internal partial class ExpressionParser
    {
        private void CreatePatterns()
        {
            Add(START, Alt(Some(MODULE_DEFINITION)));
            Add(MODULE_DEFINITION, Alt(MODULE_IDENTIFIER, DEFINITIONS, Opt(TAG_DEFAULT), DEFINITION, BEGIN, MODULE_BODY, END));
            Add(MODULE_IDENTIFIER, Alt(IDENTIFIER_STRING, Opt(BIT_OR_OBJECT_IDENTIFIER_VALUE)));
            Add(TAG_DEFAULT, Alt(EXPLICIT, TAGS), Alt(IMPLICIT, TAGS));
            Add(MODULE_BODY, Alt(Opt(EXPORT_LIST), Opt(IMPORT_LIST), Many(ASSIGNMENT)));
            Add(EXPORT_LIST, Alt(EXPORTS, Opt(SYMBOL_LIST), SEMI_COLON));
            Add(IMPORT_LIST, Alt(IMPORTS, Many(SYMBOLS_FROM_MODULE), SEMI_COLON));
            Add(SYMBOLS_FROM_MODULE, Alt(SYMBOL_LIST, FROM, IDENTIFIER_STRING));
            Add(SYMBOL_LIST, Alt(SYMBOL, Many(SUBPRODUCTION_1)));
            Add(SUBPRODUCTION_1, Alt(COMMA, SYMBOL));
            Add(SYMBOL, Alt(IDENTIFIER_STRING), Alt(DEFINED_MACRO_NAME));
            Add(DEFINED_MACRO_NAME, Range(MODULE_IDENTITY, AGENT_CAPABILITIES));
            Add(ASSIGNMENT, Alt(MACRO_DEFINITION), Alt(TYPE_ASSIGNMENT), Alt(VALUE_ASSIGNMENT));
            Add(MACRO_DEFINITION, Alt(MACRO_REFERENCE, MACRO, DEFINITION, BEGIN, Many(SUBPRODUCTION_2), END));
            Add(MACRO_REFERENCE, Alt(IDENTIFIER_STRING), Alt(DEFINED_MACRO_NAME));
            // A macro body is read over: any token up to END.
            Add(SUBPRODUCTION_2, Range(DOT, BEGIN).Concat(Range(EXPORTS, NUMBER_STRING)).ToArray());
            Add(TYPE_ASSIGNMENT, Alt(IDENTIFIER_STRING, DEFINITION, TYPE));

            Add(TYPE, Alt(NULL_TYPE), Alt(BOOLEAN_TYPE), Alt(REAL_TYPE), Alt(INTEGER_TYPE), Alt(OBJECT_IDENTIFIER_TYPE),
                Alt(STRING_TYPE), Alt(BIT_STRING_TYPE), Alt(BITS_TYPE), Alt(SEQUENCE_TYPE), Alt(SEQUENCE_OF_TYPE),
                Alt(SET_TYPE), Alt(SET_OF_TYPE), Alt(CHOICE_TYPE), Alt(TAGGED_TYPE), Alt(ANY_TYPE), Alt(DEFINED_TYPE),
                Alt(SNMP_MODULE_IDENTITY_MACRO_TYPE), Alt(SNMP_OBJECT_IDENTITY_MACRO_TYPE), Alt(SNMP_NOTIFICATION_TYPE_MACRO_TYPE),
                Alt(SNMP_TRAP_TYPE_MACRO_TYPE), Alt(SNMP_TEXTUAL_CONVENTION_MACRO_TYPE), Alt(SNMP_OBJECT_GROUP_MACRO_TYPE),
                Alt(SNMP_NOTIFICATION_GROUP_MACRO_TYPE), Alt(SNMP_OBJECT_TYPE_MACRO_TYPE), Alt(SNMP_MODULE_COMPLIANCE_MACRO_TYPE),
                Alt(SNMP_AGENT_CAPABILITIES_MACRO_TYPE));
            Add(DEFINED_TYPE, Alt(IDENTIFIER_STRING, Opt(VALUE_OR_CONSTRAINT_LIST)));
            Add(NULL_TYPE, Alt(NULL));
            Add(BOOLEAN_TYPE, Alt(BOOLEAN));
            Add(REAL_TYPE, Alt(REAL));
            Add(INTEGER_TYPE, Alt(INTEGER, Opt(VALUE_OR_CONSTRAINT_LIST)));
            Add(OBJECT_IDENTIFIER_TYPE, Alt(OBJECT, IDENTIFIER));
            Add(STRING_TYPE, Alt(OCTET, STRING, Opt(CONSTRAINT_LIST)));
            Add(BIT_STRING_TYPE, Alt(BIT, STRING, Opt(VALUE_OR_CONSTRAINT_LIST)));
            Add(BITS_TYPE, Alt(BITS, Opt(VALUE_OR_CONSTRAINT_LIST)));
            Add(SEQUENCE_TYPE, Alt(SEQUENCE, LEFT_BRACE, Opt(ELEMENT_TYPE_LIST), RIGHT_BRACE));
            Add(SEQUENCE_OF_TYPE, Alt(SEQUENCE, Opt(SIZE_CONSTRAINT), OF, TYPE));
            Add(SET_TYPE, Alt(SET, LEFT_BRACE, Opt(ELEMENT_TYPE_LIST), RIGHT_BRACE));
            Add(SET_OF_TYPE, Alt(SET, Opt(SIZE_CONSTRAINT), OF, TYPE));
            Add(CHOICE_TYPE, Alt(CHOICE, LEFT_BRACE, ELEMENT_TYPE_LIST, RIGHT_BRACE));
            Add(TAGGED_TYPE, Alt(TAG, Opt(EXPLICIT_OR_IMPLICIT_TAG), TYPE));
            Add(TAG, Alt(LEFT_BRACKET, Opt(CLASS), NUMBER_STRING, RIGHT_BRACKET));
            Add(CLASS, Alt(UNIVERSAL), Alt(APPLICATION), Alt(PRIVATE));
            Add(EXPLICIT_OR_IMPLICIT_TAG, Alt(EXPLICIT), Alt(IMPLICIT));
            Add(ANY_TYPE, Alt(ANY), Alt(ANY, DEFINED, BY, IDENTIFIER_STRING));
            Add(ELEMENT_TYPE_LIST, Alt(ELEMENT_TYPE, Many(SUBPRODUCTION_3)));
            Add(SUBPRODUCTION_3, Alt(COMMA, ELEMENT_TYPE));
            Add(ELEMENT_TYPE, Alt(Opt(IDENTIFIER_STRING), TYPE, Opt(OPTIONAL_OR_DEFAULT_ELEMENT)), Alt(COMPONENTS, OF, TYPE));
            Add(OPTIONAL_OR_DEFAULT_ELEMENT, Alt(OPTIONAL), Alt(DEFAULT, VALUE));
            Add(VALUE_OR_CONSTRAINT_LIST, Alt(NAMED_NUMBER_LIST), Alt(CONSTRAINT_LIST));
            Add(NAMED_NUMBER_LIST, Alt(LEFT_BRACE, NAMED_NUMBER, Many(SUBPRODUCTION_4), RIGHT_BRACE));
            Add(SUBPRODUCTION_4, Alt(COMMA, NAMED_NUMBER));
            Add(NAMED_NUMBER, Alt(IDENTIFIER_STRING, LEFT_PAREN, NUMBER, RIGHT_PAREN));
            Add(NUMBER, Alt(NUMBER_VALUE), Alt(BINARY_VALUE), Alt(HEXADECIMAL_VALUE), Alt(DEFINED_VALUE));
            Add(CONSTRAINT_LIST, Alt(LEFT_PAREN, CONSTRAINT, Many(SUBPRODUCTION_5), RIGHT_PAREN));
            Add(SUBPRODUCTION_5, Alt(VERTICAL_BAR, CONSTRAINT));
            Add(CONSTRAINT, Alt(VALUE_CONSTRAINT), Alt(SIZE_CONSTRAINT));
            Add(VALUE_CONSTRAINT, Alt(LOWER_END_POINT, Opt(VALUE_RANGE)));
            Add(VALUE_RANGE, Alt(DOUBLE_DOT, UPPER_END_POINT));
            Add(LOWER_END_POINT, Alt(VALUE), Alt(MIN));
            Add(UPPER_END_POINT, Alt(VALUE), Alt(MAX));
            Add(SIZE_CONSTRAINT, Alt(SIZE, CONSTRAINT_LIST));

            Add(VALUE_ASSIGNMENT, Alt(IDENTIFIER_STRING, TYPE, DEFINITION, VALUE));
            Add(VALUE, Alt(NULL_VALUE), Alt(BOOLEAN_VALUE), Alt(NUMBER_VALUE), Alt(BINARY_VALUE), Alt(HEXADECIMAL_VALUE),
                Alt(STRING_VALUE), Alt(BIT_OR_OBJECT_IDENTIFIER_VALUE), Alt(DEFINED_VALUE));
            Add(DEFINED_VALUE, Alt(IDENTIFIER_STRING));
            Add(NULL_VALUE, Alt(NULL));
            Add(BOOLEAN_VALUE, Alt(TRUE), Alt(FALSE));
            Add(NUMBER_VALUE, Alt(Opt(MINUS), NUMBER_STRING));
            Add(BINARY_VALUE, Alt(BINARY_STRING));
            Add(HEXADECIMAL_VALUE, Alt(HEXADECIMAL_STRING));
            Add(STRING_VALUE, Alt(QUOTED_STRING));
            Add(BIT_OR_OBJECT_IDENTIFIER_VALUE, Alt(LEFT_BRACE, Many(NAME_VALUE_COMPONENT), RIGHT_BRACE));
            Add(NAME_VALUE_COMPONENT, Alt(Opt(COMMA), NAME_OR_NUMBER));
            Add(NAME_OR_NUMBER, Alt(NUMBER_STRING), Alt(NAME_AND_NUMBER), Alt(IDENTIFIER_STRING));
            Add(NAME_AND_NUMBER, Alt(IDENTIFIER_STRING, LEFT_PAREN, NUMBER_STRING, RIGHT_PAREN));
            Add(VALUE_LIST, Alt(VALUE, Many(SUBPRODUCTION_6)));
            Add(SUBPRODUCTION_6, Alt(COMMA, VALUE));

            // Each SNMP macro type is its keyword and its clauses.
            for (int i = 0; i <= AGENT_CAPABILITIES - MODULE_IDENTITY; i++)
                Add(SNMP_MODULE_IDENTITY_MACRO_TYPE + i, Alt(MODULE_IDENTITY + i, Many(SUBPRODUCTION_7)));
            Add(SUBPRODUCTION_7, Alt(SNMP_UPDATE_PART), Alt(SNMP_ORGANIZATION_PART), Alt(SNMP_CONTACT_PART), Alt(SNMP_DESCR_PART),
                Alt(SNMP_REVISION_PART), Alt(SNMP_STATUS_PART), Alt(SNMP_REFER_PART), Alt(SNMP_SYNTAX_PART), Alt(SNMP_UNITS_PART),
                Alt(SNMP_ACCESS_PART), Alt(SNMP_INDEX_PART), Alt(SNMP_DEF_VAL_PART), Alt(SNMP_OBJECTS_PART), Alt(SNMP_ENTERPRISE_PART),
                Alt(SNMP_VAR_PART), Alt(SNMP_DISPLAY_PART), Alt(SNMP_NOTIFICATIONS_PART), Alt(SNMP_MODULE_PART),
                Alt(SNMP_PRODUCT_RELEASE_PART), Alt(SNMP_MODULE_SUPPORT_PART));
            Add(SNMP_UPDATE_PART, Alt(LAST_UPDATED, QUOTED_STRING));
            Add(SNMP_ORGANIZATION_PART, Alt(ORGANIZATION, QUOTED_STRING));
            Add(SNMP_CONTACT_PART, Alt(CONTACT_INFO, QUOTED_STRING));
            Add(SNMP_DESCR_PART, Alt(DESCRIPTION, QUOTED_STRING));
            Add(SNMP_REVISION_PART, Alt(REVISION, QUOTED_STRING, SNMP_DESCR_PART));
            Add(SNMP_STATUS_PART, Alt(STATUS, IDENTIFIER_STRING));
            Add(SNMP_REFER_PART, Alt(REFERENCE, QUOTED_STRING));
            Add(SNMP_SYNTAX_PART, Alt(SYNTAX, TYPE));
            Add(SNMP_UNITS_PART, Alt(UNITS, QUOTED_STRING));
            Add(SNMP_ACCESS_PART, Alt(ACCESS, IDENTIFIER_STRING), Alt(MAX_ACCESS, IDENTIFIER_STRING), Alt(MIN_ACCESS, IDENTIFIER_STRING));
            Add(SNMP_INDEX_PART, Alt(INDEX, LEFT_BRACE, INDEX_VALUE, Many(SUBPRODUCTION_8), RIGHT_BRACE), Alt(AUGMENTS, LEFT_BRACE, VALUE, RIGHT_BRACE));
            Add(SUBPRODUCTION_8, Alt(COMMA, INDEX_VALUE));
            Add(INDEX_VALUE, Alt(VALUE), Alt(IMPLIED, VALUE), Alt(TYPE));
            Add(SNMP_DEF_VAL_PART, Alt(DEFVAL, LEFT_BRACE, VALUE, RIGHT_BRACE));
            Add(SNMP_OBJECTS_PART, Alt(OBJECTS, LEFT_BRACE, Opt(VALUE_LIST), RIGHT_BRACE));
            Add(SNMP_ENTERPRISE_PART, Alt(ENTERPRISE, VALUE));
            Add(SNMP_VAR_PART, Alt(VARIABLES, LEFT_BRACE, Opt(VALUE_LIST), RIGHT_BRACE));
            Add(SNMP_DISPLAY_PART, Alt(DISPLAY_HINT, QUOTED_STRING));
            Add(SNMP_NOTIFICATIONS_PART, Alt(NOTIFICATIONS, LEFT_BRACE, Opt(VALUE_LIST), RIGHT_BRACE));
            Add(SNMP_MODULE_PART, Alt(MODULE, Opt(SNMP_MODULE_IMPORT), Opt(SNMP_MANDATORY_PART), Many(SNMP_COMPLIANCE_PART)));
            Add(SNMP_MODULE_IMPORT, Alt(IDENTIFIER_STRING));
            Add(SNMP_MANDATORY_PART, Alt(MANDATORY_GROUPS, LEFT_BRACE, Opt(VALUE_LIST), RIGHT_BRACE));
            Add(SNMP_COMPLIANCE_PART, Alt(COMPLIANCE_GROUP), Alt(COMPLIANCE_OBJECT));
            Add(COMPLIANCE_GROUP, Alt(GROUP, VALUE, SNMP_DESCR_PART));
            Add(COMPLIANCE_OBJECT, Alt(OBJECT, VALUE, Opt(SNMP_SYNTAX_PART), Opt(SNMP_WRITE_SYNTAX_PART), Opt(SNMP_ACCESS_PART), SNMP_DESCR_PART));
            Add(SNMP_WRITE_SYNTAX_PART, Alt(WRITE_SYNTAX, TYPE));
            Add(SNMP_PRODUCT_RELEASE_PART, Alt(PRODUCT_RELEASE, QUOTED_STRING));
            Add(SNMP_MODULE_SUPPORT_PART, Alt(SUPPORTS, SNMP_MODULE_IMPORT, INCLUDES, LEFT_BRACE, Opt(VALUE_LIST), RIGHT_BRACE, Many(SNMP_VARIATION_PART)));
            Add(SNMP_VARIATION_PART, Alt(VARIATION, VALUE, Opt(SNMP_SYNTAX_PART), Opt(SNMP_WRITE_SYNTAX_PART), Opt(SNMP_ACCESS_PART),
                Opt(SNMP_CREATION_PART), Opt(SNMP_DEF_VAL_PART), SNMP_DESCR_PART));
            Add(SNMP_CREATION_PART, Alt(CREATION_REQUIRES, LEFT_BRACE, Opt(VALUE_LIST), RIGHT_BRACE));
        }

        /// <summary>Adds a production; ids from 3001 are synthetic (hidden in the tree).</summary>
        private void Add(ExpressionConstants id, params ProductionPatternAlternative[] alternatives)
        {
            var pattern = new ProductionPattern((int)id, id.ToString());
            pattern.Synthetic = id >= SUBPRODUCTION_1;
            foreach (ProductionPatternAlternative alternative in alternatives)
                pattern.AddAlternative(alternative);
            AddPattern(pattern);
        }

        /// <summary>An alternative of tokens (ids below 2001) and productions; each once unless given as (id, min, max).</summary>
        private static ProductionPatternAlternative Alt(params object[] elements)
        {
            var alternative = new ProductionPatternAlternative();
            foreach (object element in elements)
            {
                var (id, min, max) = element is ExpressionConstants single ? (single, 1, 1) : ((ExpressionConstants, int, int))element;
                if (id < START)
                    alternative.AddToken((int)id, min, max);
                else
                    alternative.AddProduction((int)id, min, max);
            }
            return alternative;
        }

        /// <summary>One single-token alternative per token from first to last.</summary>
        private static ProductionPatternAlternative[] Range(ExpressionConstants first, ExpressionConstants last)
        {
            var alternatives = new ProductionPatternAlternative[last - first + 1];
            for (int i = 0; i < alternatives.Length; i++)
                alternatives[i] = Alt(first + i);
            return alternatives;
        }

        private static (ExpressionConstants, int, int) Opt(ExpressionConstants id) => (id, 0, 1);

        private static (ExpressionConstants, int, int) Many(ExpressionConstants id) => (id, 0, -1);

        private static (ExpressionConstants, int, int) Some(ExpressionConstants id) => (id, 1, -1);
    }
}
