/*
 * Keeps the text of a function library document and turns it into a list of FunctionLibraryElement
 * entries. It does this by passing a normalized copy of the source through a
 * LogicalLibraryCompiler and cutting each returned signature down to a function name.
 * LoadFunctionLibraryElements and getLogicalObjects clear and rebuild that shared list, while
 * UpdateDocumentsCompiledInfo, reached through LoadCompilerObjects on activation and before
 * serialization, appends to it. The list then feeds tag searches, the reserved-word check in the
 * Save As dialog and the logical-object views. Validation and DLL builds are handed to
 * FunctionLibraryManager, and the save dialog rejects clashing names and paths outside the editor
 * folder.
 */
using ConfigSuite.Internationalization;


#region Imported Namespaces

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using System.Runtime.Serialization;
using System.IO;

using Editors;
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;

using WPFHelpers;
using WPFHelpers.Dialogs;
using WPFHelpers.Utils;
using Kernel.Exceptions;


#endregion

namespace FunctionLibrary
{
	/// <summary>
	/// Only sourceCode, logicalUnit and hasError are data members, so the element list, compiler
	/// and disposal flag are not persisted; data contract deserialization does not run the
	/// constructor, so functionLibElements can be null afterwards, which the null checks below
	/// cover.
	/// </summary>
	[DataContract( Name="FunctionLibraryDocument", Namespace="FunctionLibrary" )]
	[KnownType( typeof( LogicalLibraryUnit ) )]
	public class FunctionLibraryDocument : AbstractDocument
	{
		#region Fields

		/// <summary>
		/// Shared by every document and used by the three list-building methods; the SourceCode
		/// setter and Validate create their own factories instead.
		/// </summary>
		private static LogicalLibraryFactory logicalFactory = new LogicalLibraryFactory();


		/// <summary>
		/// Replaced with a new compiler on each UpdateDocumentsCompiledInfo or getLogicalObjects
		/// call and disposed in Dispose.
		/// </summary>
		private ILogicalCompiler logicalCompiler;

		[DataMember( Name="SourceCode" )]
		private string sourceCode;

		[DataMember(Name="LogicalUnit")]
		private LogicalLibraryUnit logicalUnit;

	    [DataMember( Name = "HasError" )]
	    private bool hasError;

		/// <summary>
		/// Parsed functions of the current source, filled by the loader methods and read by
		/// searches, reserved-word checks and GetUserFunctionName.
		/// </summary>
		private List<FunctionLibraryElement> functionLibElements;

		/// <summary>
		/// Static, so it is shared by all documents; BuildDll sets it only while
		/// LogicalCompiler.ValidatingApplication is true, and nothing here resets it.
		/// </summary>
		public static Boolean DocumentsCompiled;

		private Boolean isDisposed;

#endregion



		#region Constructors and Initialization

		public FunctionLibraryDocument( )
		{
			// Starts from empty text so the first real assignment to SourceCode counts as a
			// change.
			this.sourceCode = "";
			this.functionLibElements = new List<FunctionLibraryElement>();
		}


		#endregion



		#region Properties
		/// <summary>
		/// Tal y como contiene el fichero .flb
		/// </summary>
		public string SourceCode
		{
			get
			{
				return this.sourceCode;
			}
			set
			{
				// Assigning the same text does nothing, not even a change notification.
				if( this.sourceCode != value )
				{

					this.sourceCode = value;
					// Empty or null text disposes and drops the logical unit, and non-empty text
					// creates one only when none exists, so through this setter a unit exists
					// exactly while there is source.
					if( string.IsNullOrEmpty( this.sourceCode ) )
					{
						if( this.logicalUnit != null )
						{
							this.logicalUnit.Dispose();
							this.logicalUnit = null;
						}
					}
					else if( this.logicalUnit == null )
					{
						LogicalLibraryFactory factory = new LogicalLibraryFactory();
						// The "as" cast leaves logicalUnit null if the factory returns a unit of
						// another type.
						logicalUnit = factory.CreateUnit(Name, true) as LogicalLibraryUnit;
					}

					SetChanged( "SourceCode" );
				}
			}
		}

		public LogicalLibraryUnit LogicalUnit
		{
			get
			{
				return this.logicalUnit;
			}
			set
			{
				// Assigns directly, with no change notification and no disposal of the unit being
				// replaced.
				this.logicalUnit = value;

			}
		}

		public bool HasError
		{
			get
			{
				return hasError;
			}
			set
			{
				if ( hasError != value )
				{
					this.hasError = value;
					SetChanged( "HasError" );
				}
			}
		}

		/// <summary>
		/// Reads the list as it stands without reparsing, so it is empty until one of the loaders
		/// has run.
		/// </summary>
		public override List<string> GetUserFunctionName()
		{
			List<string> functionNames = new List<string>();
			foreach (FunctionLibraryElement element in this.FunctionLibraryElements)
				functionNames.Add(element.FunctionName);
			return functionNames;
		}

		#endregion

		#region Utilidades
		public List<FunctionLibraryElement> FunctionLibraryElements
		{
			get
			{
				if ( this.functionLibElements == null )
				{
					this.functionLibElements = new List<FunctionLibraryElement>();
				}

				return this.functionLibElements;
			}
		}


		/// <summary>
		/// Rebuilds the list from the current source with comments stripped; a
		/// UserFunctionParseException leaves whatever was added before it and is otherwise ignored.
		/// </summary>
		public void LoadFunctionLibraryElements ( )
		{
			List<string> docs = null;
			List<string> functionSignatures = null;

			try
			{
				if ( this.functionLibElements != null )
				{
					this.functionLibElements.Clear();
				}
				else
				{
					this.functionLibElements = new List<FunctionLibraryElement>();
				}

				LogicalLibraryCompiler compiler = new LogicalLibraryCompiler();
				ILogicalUnit unit = logicalFactory.CreateUnit(Name, true);
				docs = new List<string>();
				// Comments are removed before FixToPublicStatic, and the docs it collects are only
				// cleared in the finally block, never used.
				string source = this.sourceCode == null ? "" : Editors.Controls.Validation.SourceComments.TakeCommentsOut(this.sourceCode);
				source = LogicalLibraryCompiler.FixToPublicStatic(source, ref docs);
				unit.SourceCode = source;
				compiler.Units.Add( unit );
				functionSignatures = compiler.ParseMethodsText();

				if ( functionSignatures != null )
				{
					foreach ( string item in functionSignatures )
					{
						FunctionLibraryElement func = new FunctionLibraryElement();
						/* quitar modificadores extra*/
						string sign = item.Replace( "public", "" ).Replace( "static", "" ).Trim();

						func.Signature = sign;

						// DllImport declarations get a signature but are not added to the list.
						if( !sign.Contains( "DllImport" ) )
						{
							func.FunctionName = sign;

							if( sign.Contains( "(" ) )
							{
								if( sign.Contains( " " ) )
								{
									// Works only when the first space comes before the "(": in
									// "int Add(int a)" the space is at 3 and "(" at 7, so
									// Substring(3, 4) gives " Add", trimmed to "Add"; for "Add(int
									// a)" the difference is negative and the name stays the whole
									// signature.
									if( sign.IndexOf( "(" ) - sign.IndexOf( " " ) >= 0 )
									{
										func.FunctionName = sign.Substring( sign.IndexOf( " " ), sign.IndexOf( "(" ) - sign.IndexOf( " " ) ).Trim();
									}
								}
								else
								{
									// With no space at all, "Add()" yields the text before "(",
									// here "Add".
									func.FunctionName = sign.Substring( 0, sign.IndexOf( "(" ) ).Trim();
								}
							}

							this.functionLibElements.Add( func );

						}
					}
				}
			}
			catch (Kernel.Exceptions.UserFunctionParseException)
            {
            }
			finally
			{
				if ( docs != null )
				{
					docs.Clear();
					docs = null;
				}

				if ( functionSignatures != null )
				{
					functionSignatures.Clear();
					functionSignatures = null;
				}
			}

		}


		public void LoadCompilerObjects()
		{
			// Unit tests run the update inline; otherwise it is marshalled to the auxiliary
			// dispatcher, and when that dispatcher is null (always so off Windows, where the
			// dispatcher's WPF type cannot load) nothing is loaded at all.
			if (ProjectSettingsHandler.IsUnitTest)
			{
				UpdateDocumentsCompiledInfo();
			}
			else if (OperatingSystem.IsWindows())
			{
				LoadCompilerObjectsOnAuxDispatcher();
			}
		}

		private void LoadCompilerObjectsOnAuxDispatcher()
		{
			if (UIHelper.AuxDispatcher != null)
			{
				UIHelper.AuxDispatcher.Invoke(new Action(UpdateDocumentsCompiledInfo));
			}
		}

        /// <summary>
        /// Unlike the other loaders it does not clear the list first, does not strip comments, and
        /// uses ParseMethods rather than ParseMethodsText.
        /// </summary>
        private void UpdateDocumentsCompiledInfo()
        {
			List<string> docs = null;
			List<string> rDocs = null;

            try
            {

                if (this.functionLibElements == null)
                {
                    this.functionLibElements = new List<FunctionLibraryElement>();
                }
				logicalCompiler = logicalFactory.CreateLogicalLibraryCompiler();

				ILogicalUnit unit = logicalFactory.CreateUnit(Name, true);

                docs = new List<string>();

				string actDocSourceCode = LogicalLibraryCompiler.FixToPublicStatic(this.sourceCode != null ? this.sourceCode : "", ref docs);

				// Walks docs backwards so prepending keeps their order: with docs [A, B] the text
				// becomes B then A in front of it, reading A, B, source.
				for (int i = docs.Count - 1; i >= 0; i--)
				{
					actDocSourceCode = docs[i] + "\r\n" + actDocSourceCode;
				}

				unit.SourceCode = actDocSourceCode;

                logicalCompiler.Units.Add(unit);

				// Name and Path give the compiler this document's identity and folder.
				logicalCompiler.Name = this.Name;
				logicalCompiler.Path = this.Folder;

				rDocs = (logicalCompiler as LogicalLibraryCompiler).ParseMethods();


                if (rDocs != null)
                {
                    foreach (string item in rDocs)
                    {
                        FunctionLibraryElement func = new FunctionLibraryElement();

                        func.Signature = item;

                        // Takes the text between the first space and the first "(", so "int
                        // Add(int a)" gives "Add".
                        func.FunctionName = item.Substring(item.IndexOf(" "), item.IndexOf("(") - item.IndexOf(" ")).Trim();

                        functionLibElements.Add(func);
                    }
                }
            }
            catch ( Kernel.Exceptions.UserFunctionParseException parseError )
            {
                // Logs the parse error with a reference to the offending word and line -1 instead
                // of throwing.
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, new Kernel.Messages.MessageData(parseError.Message, Name, parseError, new FunctionLibraryEditorReference(parseError.wrongWord, FullNameDocument, -1, parseError.isLast)));
            }
			finally
			{
				if (rDocs != null)
				{
					rDocs.Clear();
					rDocs = null;
				}

				if (docs != null)
				{
					docs.Clear();
					docs = null;
				}
			}
        }


		/// <summary>
		/// Runs just before the document is written, replacing the element list with a new one and
		/// reloading it.
		/// </summary>
		[OnSerializing]
		void DeserializarForm( StreamingContext context )
		{
			this.functionLibElements = new List<FunctionLibraryElement>();
			LoadCompilerObjects();
		}

		/// <summary>
		/// Reloads compiler objects only when the document is being activated.
		/// </summary>
		public override void Subscribe( IEngine eng, bool activate )
		{
			base.Subscribe( eng, activate );

			if( !activate )
			{
				return;
			}

			LoadCompilerObjects();
		}



		public override void SaveAs( )
		{
			try
			{
				SaveFileDialog dlg = new SaveFileDialog( );

				// The dialog opens in the document's folder with its current name and the editor's
				// extension as filter.
				dlg.InitialDirectory = Paths.GetFolderFromPath( this.Path );
				dlg.DefaultExt = ( "." + this.Editor.Extention );
				dlg.Filter = this.Editor.Name + " document (*." + this.Editor.Extention + ") | *." + this.Editor.Extention;
				dlg.FilterIndex = 0;
				dlg.FileName = this.Name;

				// dlg_FileOk runs before the dialog closes and can cancel the OK, keeping the
				// dialog open.
				dlg.FileOk += dlg_FileOk;

				try
				{
					if( dlg.ShowDialog( ) == DialogResult.OK )
					{
						// WinForms stores DefaultExt without its leading dot, so this matches when
						// the editor extension is flb.
						if( dlg.DefaultExt == "flb" && ExistDocument( dlg ) )
						{
							WPFHelpers.MockHelper.Mock.notification.Show(ProjectSettingsHandler.IsUnitTest ? null : System.Windows.Application.Current.MainWindow, string.Format(StringTable.Invalid_DocumentName_Text, Paths.GetNameFromPath(dlg.FileName)),
								StringTable.Invalid_DocumentName, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error );

							// Sets the field directly, so no HasError change notification is
							// raised.
							this.hasError = true;
							return;
						}

						this.Path = dlg.FileName;

						if( CannotSave( ) )
						{
							return;
						}

						this.HasFile = true;

						this.Save( );

						OnRenameDocument( this.Path, null );
					}
					else
					{
						// A cancelled dialog is recorded in saveCancel and nothing is written.
						this.saveCancel = true;
					}
				}
				catch( PathTooLongException )
				{
					// Rethrown so the outer handler shows the path-too-long message; any other
					// exception is swallowed and the save quietly ends.
					throw;
				}
				catch { }

			}
			catch( PathTooLongException )
			{
				WPFHelpers.MockHelper.Mock.notification.Show(ProjectSettingsHandler.IsUnitTest ? null : System.Windows.Application.Current.MainWindow, StringTable.SaveFile_PathTooLong,
					StringTable.SaveFile_InvalidDirectory_Caption);
			}
		}
		/// <summary>
		/// Compares, case-insensitively, the chosen name with the part before the first dot of each
		/// file in the service folder; for example "Calc.flb" matches "calc". Other extensions
		/// always get false.
		/// </summary>
		public Boolean ExistDocument( object dlg )
		{
			Boolean exist = false;

			string doc = Paths.GetNameFromPath( ( (SaveFileDialog)dlg ).FileName );

			if( this.Editor.Extention == "flb" )
			{
				for( int i = 0; i < Paths.GetFiles( Paths.ServicePath, "*" ).Length; i++ )
				{
					FileInfo currentDoc = new FileInfo( Paths.GetFiles( Paths.ServicePath, "*" )[i] );
					if( currentDoc.Name.Substring( 0, currentDoc.Name.IndexOf( "." ) ).ToUpper( ) == doc.ToUpper( ) )
					{
						exist = true;
						break;
					}
				}
			}

			return exist;

		}
		/// <summary>
		/// Checks the chosen name in order: reserved words, length, path syntax, graphics names,
		/// editor folder and duplicate documents. Only the first two checks return at once; the
		/// later ones set e.Cancel and go on, so one name can raise several messages.
		/// </summary>
		private void dlg_FileOk( object sender, CancelEventArgs e )
		{
			SaveFileDialog dlg = sender as SaveFileDialog;
			if( dlg == null )
			{
				return;
			}

			List<string> docs = null;
			Dictionary<ReservedWordsErrors, List<string>> fileNames = null;

			docs = new List<string>();

			string solutionPath = Paths.ProjectPath;

			string name = Paths.GetNameFromPath( dlg.FileName );

			ReservedWords reserved = new ReservedWords( );
			// Function names of this document count as reserved object names, so a library cannot
			// be saved under one of its own function names.
			fileNames = UpdateReservedWords();
			if( fileNames != null )
			{
				reserved.UpdateReservedWords( fileNames );
			}

			try
			{
				//comprobar que no es una palabra reservada
				bool isValid = reserved.IsValid( name, false );
				bool validNumber = reserved.ValidNumber( name );

				if( isValid == false || validNumber == false )
				{
					if( reserved.Error == ReservedWordsErrors.KeyWords )
					{
						WPFHelpers.MockHelper.Mock.notification.Show(ProjectSettingsHandler.IsUnitTest ? null : System.Windows.Application.Current.MainWindow, string.Format(StringTable.SaveFile_InvalidKeyWord, name),
							StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error );
					}
					else if( reserved.Error == ReservedWordsErrors.ObjectsName )
					{
						WPFHelpers.MockHelper.Mock.notification.Show(ProjectSettingsHandler.IsUnitTest ? null : System.Windows.Application.Current.MainWindow, string.Format(StringTable.SaveFile_InvalidKeyWord_Object, name),
							StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error);
					}

					e.Cancel = true;
					return;
				}

				// Names longer than 128 characters are refused, so 129 characters fails and 128
				// passes.
				if( name.Length > 128 )
				{
					CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, string.Format(StringTable.ExpressionSizeInvalid, "128"),
						StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error);
					e.Cancel = true;
					return;
				}

				if( Kernel.Helpers.RegularExpressions.ValidPathSintax.IsMatch( name ) == false )
				{
					WPFHelpers.MockHelper.Mock.notification.Show(ProjectSettingsHandler.IsUnitTest ? null : System.Windows.Application.Current.MainWindow, string.Format(StringTable.Invalid_DocumentName_Text, name),
						StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error );
					e.Cancel = true;
				}

				// The graphics, folder and duplicate checks apply only to flb documents.
				if( this.Editor.Extention != "flb" )
				{
					return;
				}

				// Graphics file names are compared exactly, so this check is case-sensitive,
				// unlike the duplicate check below.
				string[] systemNames = Paths.GetFiles( Paths.GraphicsPath, "*gra" );
				for( int i = 0 ; i < systemNames.Length ; i++ )
				{
					if( Paths.GetNameFromPath( systemNames[i] ) == name )
					{
						WPFHelpers.MockHelper.Mock.notification.Show(ProjectSettingsHandler.IsUnitTest ? null : System.Windows.Application.Current.MainWindow, string.Format(StringTable.Invalid_DocumentName_Text, name),
							StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error );
						e.Cancel = true;
					}
				}

				// check path is inside the editor folder
				if( dlg.FileName.Contains( base.Editor.Path + "\\" ) == false )
				{
					WPFHelpers.MockHelper.Mock.notification.Show(ProjectSettingsHandler.IsUnitTest ? null : System.Windows.Application.Current.MainWindow, string.Format(StringTable.SaveFile_InvalidDirectory, base.Editor.Path),
						StringTable.SaveFile_InvalidDirectory_Caption, MessageBoxButton.OK, MessageBoxImage.Error );
					e.Cancel = true;
				}

				// check not duplicated name
				Paths.GetDocuments( solutionPath, docs, "*." + this.Extension );
				foreach (string docName in docs)
				{
					if ((docName.Length == name.Length) && (docName.ToUpper().CompareTo(name.ToUpper()) == 0))
					{
						// Shown through the auxiliary dispatcher when one exists, otherwise
						// directly.
						if (UIHelper.AuxDispatcher != null)
						{
							UIHelper.AuxDispatcher.Invoke(new Action(() => WPFHelpers.MockHelper.Mock.notification.Show(ProjectSettingsHandler.IsUnitTest ? null : System.Windows.Application.Current.MainWindow, string.Format(StringTable.Duplicate_Name, docName),
								StringTable.Warning, MessageBoxButton.OK)));
						}
						else
						{
							WPFHelpers.MockHelper.Mock.notification.Show(ProjectSettingsHandler.IsUnitTest ? null : System.Windows.Application.Current.MainWindow, string.Format(StringTable.Duplicate_Name, docName),
								StringTable.Warning, MessageBoxButton.OK);
						}


						e.Cancel = true;
					}

				}
			}
			finally
			{
				if( fileNames != null )
				{
					fileNames.Clear();
					fileNames = null;
				}

				if( docs != null )
				{
					docs.Clear();
					docs = null;
				}
			}
		}


		/// <summary>
		/// Returns one entry, ObjectsName, holding each function name once; duplicates are dropped
		/// by a case-sensitive Contains.
		/// </summary>
		public override Dictionary<ReservedWordsErrors, List<string>> UpdateReservedWords( )
		{
			Dictionary<ReservedWordsErrors, List<string>> l = new Dictionary<ReservedWordsErrors, List<string>>( );
			l.Add( ReservedWordsErrors.ObjectsName, new List<string>( ) );
			foreach( FunctionLibraryElement s in functionLibElements )
			{
				if( !l[ReservedWordsErrors.ObjectsName].Contains( s.FunctionName ) )
				{
					l[ReservedWordsErrors.ObjectsName].Add( s.FunctionName );
				}
			}
			return l;
		}

		/// <summary>
		/// Rebuilds the list as LoadFunctionLibraryElements does, but without stripping comments,
		/// and it needs a "(" whenever the signature has no space.
		/// </summary>
		public override IList<object> getLogicalObjects()
		{
			List<string> rDocs = null;
			List<string> docs = null;
			List<object> logicalObj = new List<object>();

			try
			{
				if (functionLibElements == null)
				{
					functionLibElements = new List<FunctionLibraryElement>();
				}
				functionLibElements.Clear();

				logicalCompiler = logicalFactory.CreateLogicalLibraryCompiler();

				ILogicalUnit unit = logicalFactory.CreateUnit(Name, true);

				docs = new List<string>();

				// With null source the unit keeps whatever SourceCode the factory gave it.
				if (SourceCode != null)
				{
					unit.SourceCode = LogicalLibraryCompiler.FixToPublicStatic(SourceCode, ref docs);
				}

				logicalCompiler.Units.Add(unit);

				logicalCompiler.Name = this.Name;
				logicalCompiler.Path = this.Folder;

				rDocs = (logicalCompiler as LogicalLibraryCompiler).ParseMethodsText();


				if (rDocs != null)
				{
					foreach (string item in rDocs)
					{
						FunctionLibraryElement func = new FunctionLibraryElement();

						string sign = item.Replace("public", "").Replace("static", "").Trim();

						func.Signature = sign;

						if (!sign.Contains("DllImport"))
						{
							if (sign.Contains(" "))
							{
								func.FunctionName = sign.Substring(sign.IndexOf(" "), sign.IndexOf("(") - sign.IndexOf(" ")).Trim();
							}
							else
							{
								func.FunctionName = sign.Substring(0, sign.IndexOf("(")).Trim();
							}

							functionLibElements.Add(func);
						}
					}
				}

				// The list is cleared beforehand, so each call returns only the functions parsed
				// from the current source.
				if (functionLibElements != null)
				{
					foreach (FunctionLibraryElement item in functionLibElements)
					{
						logicalObj.Add(item);
					}
				}

				return logicalObj;
			}
			catch (Kernel.Exceptions.UserFunctionParseException )
            {
				// Objects are copied only after parsing succeeds, so a parse error returns an
				// empty list and leaves functionLibElements cleared or partly filled.
				return logicalObj;
            }
			finally
			{
                if (rDocs != null)
                {
                    rDocs.Clear();
                    rDocs = null;
                }

                if (docs != null)
                {
                    docs.Clear();
                    docs = null;
                }
            }
		}

		/// <summary>
		/// Elements are described by their signature, and anything else by ToString.
		/// </summary>
		public override string getLogicalObjectDescription( object logicalObject )
		{
			FunctionLibraryElement tag = logicalObject as FunctionLibraryElement;
			if( tag != null )
				return tag.Signature;
			else
				return logicalObject.ToString( );
		}

		/// <summary>
		/// Every logical object gets the same packed library icon.
		/// </summary>
		public override object getLogicalObjectIcon( object logicalObject )
		{
			return Res.LoadBmpPackedImage("/FLib.ico", "FunctionLibrary");
		}

		public override Uri getLogicalObjectIconUri( object logicalObject )
		{
            return Res.GetBmpPackedImageUri("/FLib.ico", "FunctionLibrary");
        }

		#endregion


		#region IDocument methods

		/// <summary>
		/// Validates only this document by compiling it without writing a DLL, then passing that
		/// compile result to FunctionLibraryManager.Validate along with all the editor's documents
		/// grouped by name.
		/// </summary>
		public override Boolean Validate( ref List<Kernel.Messages.MessageData> errors, Boolean detailedValition )
		{
			Boolean result = true;

			var unit = new LogicalLibraryFactory();
			LogicalLibraryCompiler compiler = (LogicalLibraryCompiler)unit.CreateLogicalLibraryCompiler();

			FunctionLibraryDocument thisDoc = this;

			compiler.GenerateDll = false;

			//Cargar paquetes a comprobar
			var docList = new List<IDocument>();
			docList.Add( this );
			// Grouping a one-item list by name gives exactly one group, so packageList[0] is this
			// document.
			var packageList = docList.GroupBy(oItem => oItem.Name, oItem => oItem).ToList();

			var originalPackageList = base.Editor.LoadAllDocuments();

			var packageListOriginalDocs = originalPackageList.GroupBy(oItem => oItem.Name, oItem => oItem).ToList();

			// LogMessages is static and shared, so it is cleared before validating and then copied
			// into errors.
			FunctionLibraryManager.LogMessages.Clear();

			if ((packageList != null) && (packageList.Count > 0))
			{ 
				result = FunctionLibraryManager.Validate( ref thisDoc, packageList[0].ElementAt(0).Name, compiler, FunctionLibraryManager.Compile( ref thisDoc, packageList[0], false, compiler ), false, packageList[0].ElementAt(0).Name, packageListOriginalDocs );
			}

			errors.AddRange(FunctionLibraryManager.LogMessages);

			return result;
		}

		public override Boolean BuildDll( bool isRuntime = false)
		{
			FunctionLibraryDocument thisDoc = this;

			// docHashCode identifies this document to CompileAll for the length of the call and is
			// reset to 0 afterwards; the method always returns true.
			FunctionLibraryManager.docHashCode = thisDoc.GetHashCode();
			FunctionLibraryManager.CompileAll(ref thisDoc, (FunctionLibraryEditor)base.Editor);
			FunctionLibraryManager.docHashCode = 0;


			if (LogicalCompiler.ValidatingApplication)
            {
				DocumentsCompiled = true;
            }

			return true;
		}

		public override EditorReference GetEditorReference( )
		{
			return new FunctionLibraryEditorReference( "", FullNameDocument, 1, false );
		}

		public override List<MessageData> GetTagReferences(string searchEntry, Boolean isCaseSensitive, Boolean isMatchWholeWord, Boolean replace, string newName)
		{
			List<MessageData> list = new List<MessageData>();

			// Rejects empty entries, entries containing "@" and dotted entries that do not contain
			// this document's full name; for example "Other.Add" against document "Lib" returns an
			// empty list.
			if ((string.IsNullOrEmpty(searchEntry)) || (searchEntry.Contains('@') == true) ||
				((searchEntry.Contains('.')) && (searchEntry.Contains( this.FullNameDocument) == false )))
			{
				return list;
			}

			this.SearchTags(searchEntry, "", list, this.GetEditorReference(), isCaseSensitive, isMatchWholeWord); 

			return list; 
		}


		/// <summary>
		/// Loads the elements on demand, then matches an undotted entry against the library name or
		/// the start of a function name, and a dotted entry against function names only.
		/// </summary>
		public override void SearchTags(string searchEntry, string property, List<MessageData> list, EditorReference ed,
			bool isCaseSensitive, bool isMatchWholeWord, int line = -1, int column = -1, int rowGroup = -1,
			int tableLine = -1, int tableColumn = -1, int Inline = -1, int TableCellInline = -1)
		{
			//carga de elementos de la biblioteca a buscar
			if ((functionLibElements == null) || (functionLibElements.Count == 0))
			{
				this.LoadFunctionLibraryElements();

				// LoadFunctionLibraryElements always leaves a non-null list, so checking only
				// Count is enough here.
				if (functionLibElements.Count == 0)
				{
					return;
				}
			}

			{
				foreach (FunctionLibraryElement fle in functionLibElements)
				{
					bool notFunction = true;

					string editing = searchEntry;

					if (editing.Contains("."))
					{
						notFunction = false;

					}

					//caso de solo busqueda por nombre de la función
					if (notFunction == true)
					{
						//caso de busqueda por el nombre de la biblioteca
					    bool searchByLibraryName = searchEntry.Trim().ToLower() == Name.ToLower();
						// The second space-separated word of the signature is used, so "int
						// Add(int a)" gives "add(int" and the entry "ad" matches it.
						bool searchByFunctionName = fle.Signature.ToLower().Split(' ')[1].StartsWith( searchEntry.ToLower() );

						if ( searchByLibraryName == false && searchByFunctionName == false )
						{
							continue;
						}
						else 
						{
							list.Add(base.CreateTagReference( Name, new FunctionLibraryEditorReference(fle.Signature) ));
							// Returns after the first match, so an undotted search adds at most
							// one reference, pointing at the library.
							return;
						}
					}

					//caso de solo busqueda por el nombre del entry de la función
					if (notFunction == false)
					{ 
						editing = editing.Trim();

						//eliminar los parámetros
						if( editing.Contains("(") )
						{
							// Parameters are cut off and then the library prefix, so "Lib.Add(1)"
							// becomes "Lib.Add" and then "Add"; every element that matches is
							// added.
							editing = editing.Remove(editing.IndexOf("("));
						}

						if (editing.Contains("."))
						{
							editing = editing.Substring(editing.IndexOf(".") + 1);
						}

						if (fle.Signature.ToLower().Split(' ')[1].StartsWith(editing.ToLower()))
						{
							   list.Add(base.CreateTagReference(fle.Signature, fle.GetEditorReference()));
						}
					}

				}
			}

			return;
		}



		#endregion



        /// <summary>
        /// The isDisposed guard makes repeated calls do nothing. Managed parts are released only
        /// when disposing, while base.Dispose and the flag run in both cases.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( this.isDisposed )
            {
                return;
            }

            if( disposing )
            {
                sourceCode = null;

                if( logicalCompiler != null )
                {
                    logicalCompiler.Dispose();
                    logicalCompiler = null;
                }

                if( this.functionLibElements != null )
                {
                    // Each element is disposed and its slot set to null before the list is cleared
                    // and dropped.
                    for( int i = 0; i < functionLibElements.Count; i++ )
                    {
                        functionLibElements[i].Dispose();
                        functionLibElements[i] = null;
                    }

                    this.functionLibElements.Clear();
                    this.functionLibElements = null;
                }
            }

			base.Dispose( disposing );

			isDisposed = true;
		}
    }
}
