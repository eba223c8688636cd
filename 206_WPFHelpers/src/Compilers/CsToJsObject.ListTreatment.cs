/*
 * Rewrites C# source text into JavaScript text by string edits. It turns "= [n]" array
 * initialisers into "new Array(n)", applies each rule from GetReplacementRules in turn, and
 * rewrites enumerator loops into indexed for loops. Replacements without markers are plain text
 * swaps. The others are formatted with a name read just before the key, then have their [P, [R and
 * [F)] markers expanded against the edited text. Every step edits one shared string and searches
 * it again afterwards, so the order of rules and passes shapes the result.
 */
using System;
using System.CodeDom.Compiler;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Resources;
using System.Xml.Linq;
using System.Linq;
using Microsoft.CSharp;
using System.Reflection.Emit;
using System.Reflection.PortableExecutable;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace WPFHelpers.Compilers
{
	/// <summary>
	/// Convertit du code C# objet en code objet pour JavaScript
	/// </summary>
	public partial class CsToJsObject  : IDisposable
	{


		/// <summary>
		/// Transforme un code C# en code objet JS
		/// </summary>
		/// <param name="codeToTreat">Code C#</param>
		/// <returns>Code objet pour JS</returns>
		public string JSCodeListTreatment(
			string codeToTreat )
		{
			// Null or empty input is returned unchanged.
			if( string.IsNullOrEmpty( codeToTreat ) )
				return codeToTreat;

			var code			= codeToTreat;

			// Transforme les tableaux
			while( code.Contains( "= [" ) )
			{
				// Each pass rewrites the first "= [" up to the next "]", so "var a = [5];" becomes
				// "var a = new Array(5);", and the loop ends when none remains.
				var arrayStart		= "= [";
				var arrayEnd		= "]";
				var posStart		= code.IndexOf( arrayStart );
				var posEnd			= code.IndexOf( arrayEnd, posStart );
				var arraySize		= code.Substring( posStart + arrayStart.Length, posEnd - posStart - arrayStart.Length );
				// Pieces are removed from the right end back to posStart, so earlier offsets stay
				// valid.
				code				= code.Remove( posEnd, arrayEnd.Length );
				code				= code.Remove( posStart + arrayStart.Length, arraySize.Length );
				code				= code.Remove( posStart, arrayStart.Length );
				var newArray		= "= new Array(" + arraySize + ")";
				code				= code.Insert( posStart, newArray );
			}

			// Matches one word character, used to read identifiers backwards and to strip other
			// characters from names.
			var wordRegex		= new Regex( "^\\w+$" );
			// Keeps the state of the last [P marker handled for the current rule, which the range
			// pass reads.
			var markerWithoutParenthesis	= false;

			// Applique les règles de conversion
			foreach( var key in GetReplacementRules().Keys )
			{
				// Rules are applied in key order, each working on the output of the ones before.
				var replacement		= "";
				var pos				= code.IndexOf( key );
				GetReplacementRules().TryGetValue( key, out replacement );

				// A replacement without any of the four markers is a literal swap and needs no
				// name or argument extraction.
				if( !replacement.Contains( "{0}" )
					&& !replacement.Contains( "[P" )
					&& !replacement.Contains( "[R" )
					&& !replacement.Contains( "[F)]" ) )
				{
					if( key == ".Add(" )
					{
						// Ne remplace que les ajouts à un seul paramètre
						var posAdd			= code.IndexOf( key );
						// ".Add(" is swapped only when no comma comes before the next ")", so
						// "x.Add(a)" is rewritten but "x.Add(a, b)" is kept.
						while( posAdd >= 0 && posAdd < code.Length )
						{
							var posEndAdd	= code.IndexOf( ")", posAdd );
							if( posEndAdd <= 0 )
								break;

							if( code.Substring( posAdd, posEndAdd - posAdd ).Split( ",", StringSplitOptions.None ).Length == 1 )
							{
								code		= code.Substring( 0, posAdd ) + replacement + code.Substring( posAdd + key.Length );
								posEndAdd	= code.IndexOf( ")", posAdd );
							}

							// The search resumes after the closing parenthesis, so a skipped call
							// is not found again.
							posAdd			= code.IndexOf( key, posEndAdd + 1 );
						}
					}
					else
						code				= code.Replace( key, replacement );

					continue;
				}

				if( pos < 0 )
					continue;

				var variableName	= "";
				markerWithoutParenthesis	= false;
				var depth			= 0;
				var quoteCount		= 0;
				var parameters		= new List<string>();

				// Récupère le nom qui précède la clé
				var offset			= 1;
				// Reads backwards the identifier that sits right before the key, such as "list" in
				// "list.Count".
				while( pos - offset >= 0 && wordRegex.IsMatch( code[pos - offset].ToString() ) )
				{
					variableName	= variableName.Insert( 0, code[pos - offset].ToString() );
					offset++;
				}

				// If the key directly follows " = ", the name is instead the variable on the left
				// of the assignment.
				if( variableName == "" && pos >= 3 && code.Substring( pos - 3, 3 ) == " = " )
				{
					// Récupère la variable affectée
					pos				-= 3;
					offset			= 1;
					while( pos - offset >= 0 && wordRegex.IsMatch( code[pos - offset].ToString() ) )
					{
						variableName	= variableName.Insert( 0, code[pos - offset].ToString() );
						offset++;
					}
				}
				else if( variableName == "" && pos > 0 && code[pos - 1] == ')' )
				{
					// Récupère l'expression entre parenthèses
					offset			= 1;
					// If the key follows ")", the walk goes back to the matching "(" and counts
					// parentheses only outside string literals, so "(a.b(c))" is captured whole.
					while( pos - offset - 1 >= 0 )
					{
						variableName	= variableName.Insert( 0, code[pos - offset].ToString() );

						if( code[pos - offset] == '"' && code[pos - offset - 1] != '\\' )
							quoteCount++;
						else if( code[pos - offset] == ')' && quoteCount % 2 == 0 )
							depth++;
						else if( code[pos - offset] == '(' && quoteCount % 2 == 0 )
							depth--;

						if( code[pos - offset] == '(' && depth == 0 && quoteCount % 2 == 0 )
							break;

						offset++;
					}
				}

				// Récupère les paramètres des appels
				quoteCount			= 0;
				depth				= 0;
				pos					= code.IndexOf( key );
				pos					= code.IndexOf( "(", pos );
				var currentParameter	= "";

				// Arguments of every occurrence of the key go into one flat list, in text order.
				if( replacement.Contains( "[P" ) )
				{
					var posParam		= 0;
					while( pos + posParam < code.Length )
					{
						currentParameter	+= code[pos + posParam];
						// Drops the "(" that opens the scan, so the first argument does not
						// include it.
						currentParameter	= currentParameter == "(" ? "" : currentParameter;

						if( code[pos + posParam] == '"' && code[pos + posParam - 1] != '\\' )
							quoteCount++;
						else if( code[pos + posParam] == '(' && quoteCount % 2 == 0 )
							depth++;
						else if( code[pos + posParam] == ')' && quoteCount % 2 == 0 )
							depth--;

						// Commas split arguments only at depth 1, outside quotes, and the trailing
						// comma is cut off.
						if( code[pos + posParam] == ',' && depth == 1 && quoteCount % 2 == 0 )
						{
							parameters.Add( currentParameter.Remove( currentParameter.Length - 1 ) );
							currentParameter	= "";
						}

						// The closing ")" ends the argument list. The scan then restarts one
						// character before the next occurrence's "(", because posParam is
						// incremented right after.
						if( code[pos + posParam] == ')' && depth == 0 && quoteCount % 2 == 0 )
						{
							if( currentParameter != "" )
								parameters.Add( currentParameter.Remove( currentParameter.Length - 1 ) );

							// Passe à l'occurrence suivante
							pos				= code.IndexOf( key, pos );
							if( pos <= 0 )
								break;

							currentParameter	= "";
							pos				= code.IndexOf( "(", pos ) - 1;
							posParam		= 0;
						}

						posParam++;
					}
				}

				// Every occurrence gets the same formatted text, built from the name captured at
				// the first occurrence.
				code				= code.Replace( key, string.Format( replacement, variableName ) );

				// Insère les paramètres
				var paramIndex		= 0;
				// Markers are consumed left to right, and each advances paramIndex. The flat list
				// therefore lines up when each call has as many arguments as the replacement has
				// markers. "[P1]" is removed as 4 characters and "[P1)]" as 5. Content starting
				// with "I" drops its argument but still uses up its slot.
				while( code.IndexOf( "[P" ) >= 0 )
				{
					pos				= code.IndexOf( "[P" );
					var markerContent	= "";
					markerWithoutParenthesis	= true;

					for( var posMarker = 2; pos + posMarker < code.Length && code[pos + posMarker] != ']'; posMarker++ )
					{
						if( code[pos + posMarker] == ')' )
							markerWithoutParenthesis	= false;
						else
							markerContent	+= code[pos + posMarker];
					}

					code			= code.Remove( pos, 3 + markerContent.Length + ( !markerWithoutParenthesis ? 1 : 0 ) );

					if( !markerContent.StartsWith( "I" ) && parameters.Count > paramIndex )
						code		= code.Insert( pos, parameters[paramIndex] );

					paramIndex++;
				}

				// Traite les plages
				var blockContent	= "";
				// A range marker is "[R", a stop character, then a flag where "+" adds one more
				// character to the removal. Markers are handled from the last one back, so earlier
				// positions are unaffected.
				while( code.IndexOf( "[R" ) >= 0 )
				{
					var lengthToRemove	= 0;
					blockContent	= "";
					depth			= 0;
					quoteCount		= 0;
					pos				= code.LastIndexOf( "[R" );
					var endChar		= code[pos + 2];
					var includeEndChar	= code[pos + 3] == '+';

					for( var posRange = 4; pos + posRange < code.Length; posRange++ )
					{
						// A "{" at depth 0 outside quotes starts capturing the following text into
						// blockContent, which begins with "[" in place of the brace.
						if( code[pos + posRange] == '{' && depth == 0 && quoteCount % 2 == 0 )
							blockContent	+= "[";

						if( blockContent.StartsWith( "[" ) && code[pos + posRange] != '{' )
							blockContent	+= code[pos + posRange];

						lengthToRemove++;

						if( code[pos + posRange] == '"' && code[pos + posRange - 1] != '\\' )
							quoteCount++;

						if( code[pos + posRange] == '(' && quoteCount % 2 == 0 )
						{
							depth++;
							continue;
						}

						if( code[pos + posRange] == ')' && depth > 0 && quoteCount % 2 == 0 )
						{
							depth--;
							continue;
						}

						// Scanning stops at the stop character or at ";" at depth 0 outside
						// quotes. The stop character is counted for removal, but a closing ";" is
						// not, so the statement keeps it.
						if( ( code[pos + posRange] == endChar || code[pos + posRange] == ';' )
							&& depth == 0
							&& quoteCount % 2 == 0 )
						{
							if( code[pos + posRange] == ';' )
								lengthToRemove--;
							break;
						}
					}

					if( includeEndChar )
						lengthToRemove++;

					// One character fewer is removed when the stop character is ")" and the last
					// [P marker had no parenthesis.
					code			= code.Remove( pos + 4, lengthToRemove - ( endChar == ')' & markerWithoutParenthesis ? 1 : 0 ) );
					// When the captured block is longer than two characters, the two characters
					// before the marker are removed too and the block is inserted there.
					code			= code.Remove( pos - ( blockContent.Length > 2 ? 2 : 0 ), 4 + ( blockContent.Length > 2 ? 2 : 0 ) );

					if( blockContent.Length > 2 )
						code		= code.Insert( pos - 2, blockContent );
				}

				// Ferme les fonctions
				while( code.IndexOf( "[F)]" ) >= 0 )
				{
					// The text after each "[F)]" is scanned to the first ";" or unmatched ")"
					// outside quotes. A closing parenthesis is added there, with an empty string
					// argument when the marker follows "#".
					depth			= 0;
					quoteCount		= 0;
					pos				= code.IndexOf( "[F)]" );

					for( var posFunction = 4; pos + posFunction < code.Length; posFunction++ )
					{
						if( code[pos + posFunction] == '"' && code[pos + posFunction - 1] != '\\' )
							quoteCount++;

						if( code[pos + posFunction] == '(' && quoteCount % 2 == 0 )
						{
							depth++;
							continue;
						}

						if( code[pos + posFunction] == ')' && depth > 0 && quoteCount % 2 == 0 )
						{
							depth--;
							continue;
						}

						if( ( code[pos + posFunction] == ';' || code[pos + posFunction] == ')' )
							&& depth == 0
							&& quoteCount % 2 == 0 )
						{
							code	= code.Insert( pos + posFunction, code[pos - 1] == '#' ? ", \"\")" : ")" );
							break;
						}
					}

					// Removing the marker after inserting is safe, because the insertion point
					// lies past it.
					code			= code.Remove( pos, 4 );
				}
			}

			// Cherches les énumérateurs
			var posTmpEnum1		= -1;
			// Each pass removes the last enumerator declaration, so the loop ends.
			while( ( posTmpEnum1	= code.LastIndexOf( ".GetEnumerator();\r\n" ) ) >= 0 ) 
			{
				// Récupère la liste énumérée
				var listName		= "";
				// Collects the list expression back to the first space, then keeps walking to "
				// var ". For "var e = items.GetEnumerator();" this gives "items".
				var posStart		= posTmpEnum1 - 1;
				while( posStart >= 0 )
				{
					if( !listName.StartsWith( " " ) )
						listName	= listName.Insert( 0, code[posStart].ToString() );

					if( code.Substring( posStart ).StartsWith( " var " ) )
					{
						listName	= listName.Trim();
						posTmpEnum1	= posStart + 1;
						break;
					}

					posStart--;
				}

				// Deletes from "var" through the line break, or only the call itself when no " var
				// " was found.
				code				= code.Remove( posTmpEnum1, code.LastIndexOf( ".GetEnumerator();\r\n" ) - posTmpEnum1 + ".GetEnumerator();\r\n".Length );

				// Récupère l'indentation de la boucle
				var indent			= "";
				if( code.IndexOf( "while ($", posTmpEnum1 ) < 0 )
					continue;
				// Removes the text before "$" and keeps what precedes "while" as the loop
				// indentation.
				while( posTmpEnum1 < code.Length )
				{
					indent			+= code[posTmpEnum1];
					if( indent.EndsWith( "while ($" ) )
						break;
					code			= code.Remove( posTmpEnum1, 1 );
				}
				indent				= indent.Replace( "while ($", "" );

				// A loop laid out differently from this expected header is left as is from here
				// on.
				var loopStart		= ".MoveNext())\r\n" + indent + "{\r\n" + indent + "    var ";
				var posLoop			= code.IndexOf( loopStart, posTmpEnum1 );
				if( posLoop < 0 )
					continue;

				// Récupère le nom de l'élément courant
				posLoop				+= loopStart.Length;
				var itemName		= "";
				for( var posItem = posLoop; posItem < code.Length && !code.Substring( posItem ).StartsWith( " = " ); posItem++ )
					itemName		+= code[posItem];

				posLoop				= code.IndexOf( "\r\n", posLoop );
				// Removes the rest of the while header, its brace and the item declaration, but
				// keeps the final line break.
				code				= code.Remove( posTmpEnum1, posLoop - posTmpEnum1 );

				var indexName		= "";
				// The counter name keeps only word characters, so "this.items" gives
				// "thisitemsChildrenIndex".
				for( var posIndex = 0; posIndex < listName.Length; posIndex++ )
					indexName		+= wordRegex.IsMatch( listName[posIndex].ToString() ) ? listName[posIndex].ToString() : "";

				// Loop bounds use the expression's length. Each item is read with get_Item for a
				// JSList and with indexing otherwise.
				var itemDeclaration	= "var " + itemName + " = " + listName + " instanceof JSList ? " + listName + ".get_Item(" + indexName + "ChildrenIndex) : " + listName + "[" + indexName + "ChildrenIndex];";
				code				= code.Insert( posTmpEnum1, "for (var " + indexName + "ChildrenIndex = 0; " + indexName + "ChildrenIndex < " + listName + ".length; " + indexName + "ChildrenIndex++) {\n\r" + itemDeclaration );
			}

			return code;
		}

	}
}
