/*
 * Deletes a driver or client configuration document and detaches the tags bound to it. Delete
 * checks the name, maps the type string to a server type and a parent tag group, and loads the
 * document. It then removes the config file and its logic library from disk and clears the
 * communication binding of each matching tag under that group. Each affected root tag is saved
 * once, FinishDriverEvent is raised with the document's file name and type, and any exception is
 * logged and makes the result false.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;

namespace DriverEditor.Util
{
	public abstract partial class DriverUtil
	{
		/// <summary>
		/// Returns true only when every step finishes without an early logged error or an
		/// exception.
		/// </summary>
		public static bool Delete( string docName, string type )
		{
			bool successfulResult = false;

			string logInfo;

			try
			{
				if ( string.IsNullOrEmpty( docName ) )
				{
					logInfo = string.Format( StringTable.TordaLin_InvalidParameter, "DorvaRex.Delete" );
					RuntimeLogger.Log( LogLevel.MessageSeverity.Error, RuntimeSource.ConfigSuite, logInfo );
					return successfulResult;
				}

				// docName is passed by ref, so every later path and document lookup uses the
				// adjusted name.
				NormalizeSeparators( ref docName );

				var parentTagName = string.Empty;
				AbstractDocument doc;
				var driverTypeString = string.Empty;
				var driverType = GetDriverServerType( type );

				switch ( driverType )
				{
					case ServerType.OPCClient:
						parentTagName = "OPC Client";
						break;

					case ServerType.OPCUAClient:
						parentTagName = "OPC UA Client";
						break;

					// Deleting an HDA client is refused with an error log, and nothing on disk or
					// in the tags is touched.
					case ServerType.OPCHDAClient:
						logInfo = string.Format( StringTable.TordaLin_Delete_InvalidFunctionality, "OPC HDA Client" );
						RuntimeLogger.Log( LogLevel.MessageSeverity.Error, RuntimeSource.ConfigSuite, logInfo );
						return successfulResult;

					case ServerType.Database:
						parentTagName = "Database";
						break;

					case ServerType.Driver:
						JObject jobject;
						driverTypeString = GetDriverDisplayName( type, out jobject );

						if ( string.IsNullOrEmpty( driverTypeString ) )
						{
							logInfo = string.Format( StringTable.TordaLin_No_Type, "DorvaRex.Delete", type );
							RuntimeLogger.Log( LogLevel.MessageSeverity.Error, RuntimeSource.ConfigSuite, logInfo );
							return successfulResult;
						}

						// For drivers the caller's type is replaced by its display name, so the
						// file path, document lookup and finish event all use that name.
						type = driverTypeString;
						parentTagName = "Driver";
						break;

					default:
						logInfo = string.Format( StringTable.TordaLin_InvalidParameter, "DorvaRex.Delete" );
						RuntimeLogger.Log( LogLevel.MessageSeverity.Error, RuntimeSource.ConfigSuite, logInfo );
						return successfulResult;
				}

				// The path is built before the document lookup so that the not-found message can
				// name the file.
				var driverFile = DriverUtil.GetDriverFilePath( docName, type );

				doc = GetAbstractDriverDocument( docName, type );

				if ( doc == null )
				{
					logInfo = string.Format( StringTable.TordaLin_DocumentNotFound, "DorvaRex.Delete", driverFile);
					RuntimeLogger.Log( LogLevel.MessageSeverity.Error, RuntimeSource.ConfigSuite, logInfo );
					return successfulResult;
				}

				// This is read before any file is deleted, and it is the name the finish event
				// receives.
				var documentFileName = GetDocumentFileName( doc );

				// If the config file is already gone, the disk step is skipped but tags are still
				// unbound.
				if ( File.Exists( driverFile ) )
				{
					var driverBaseLogicFile = doc.Name;
					const string systemTag = "ValroVo.CustomLogic.";
					var driverTagsNameSpace = systemTag + driverBaseLogicFile + ".dll";

					var extention = doc.Editor.Extention;
					// The logic library sits beside the config file. For example, doc Name "Pump"
					// with extension "drv" turns ".../Pump.drv" into
					// ".../ValroVo.CustomLogic.Pump.dll". Replace rewrites every occurrence in
					// the path.
					var driverRealNameLogic = driverFile.Replace( driverBaseLogicFile + "." + extention, driverTagsNameSpace );

					if ( File.Exists( driverRealNameLogic ) )
					{
						File.Delete( driverRealNameLogic );
					}

					File.Delete( driverFile );
				}

				// Dynamic vectors are checked only for the Driver type; the other types unbind
				// only ITag nodes.
				var isDriver = driverType == ServerType.Driver;
				List<TagManager> list = new List<TagManager>();
				var tagInfo = TagManager.RetrieveEngineTags( parentTagName );
				var fileFormat = GetRelativeDocumentPath( doc );

				foreach ( var node in tagInfo )
				{
					TagManager parentTag = null;

					var tag = node as ITag;
					if ( tag != null )
					{
						var sameGroup = IsGroupMatch( tag, fileFormat );

						// The server names are compared in upper case, so a CommUri server of
						// "database" matches ServerType.Database. The tag must also belong to this
						// document's group.
						if ( driverType.ToString().ToUpper() == tag.CommUri.Server.ToUpper() && sameGroup )
						{
							// Assigns the URI of an empty CommURI, which removes the tag's
							// binding.
							tag.Comm.Value = ( new CommURI( "" ) ).Uri;
							parentTag = ((ITypeString)tag).GetParent();
						}
					}
					else if ( isDriver )
					{
						var dynamicVector = node as DynamicVector;

						if ( dynamicVector != null )
						{
							var sameGroup = IsSameGroup( dynamicVector, fileFormat );

							if ( driverType.ToString().ToUpper() == dynamicVector.CommUri.Server.ToUpper() && sameGroup )
							{
								dynamicVector.Comm = string.Empty;
								parentTag = ((AbstractTypeString)dynamicVector).GetParent();
							}
						}
					}

					// Climbs to the top ancestor so that the whole tree is saved as one unit.
					while ( parentTag != null && ((AbstractTypeString)parentTag).GetParent() != null )
					{
						parentTag = ((AbstractTypeString)parentTag).GetParent();
					}

					if ( parentTag == null )
					{
						continue;
					}

					// Are the same input and output?
					if ( list.Contains( parentTag ) )
					{
						// Several tags under one root give the same root, and skipping them means
						// each root is saved once.
						continue;
					}
					list.Add( parentTag );
				}

				foreach ( var parentTag in list )
				{
					parentTag.Save();
				}

				// The event is copied to a local, so a handler that unsubscribes between the check
				// and the call cannot cause a null invocation.
				var finishDriver = FinishDriverEvent;
				if ( finishDriver != null )
				{
					finishDriver( documentFileName, type );
				}

				logInfo = string.Format( StringTable.TordaLin_Delete_Debug, driverFile);
				RuntimeLogger.Log( LogLevel.MessageSeverity.Debug, RuntimeSource.ConfigSuite, logInfo );

				successfulResult = true;
			}
			catch ( Exception ex )
			{
				// Steps finished before the exception, such as file deletions, stay in effect.
				successfulResult = false;
				logInfo = string.Format( StringTable.TordaLin_Exception, "DorvaRex.Delete", ex.Message );

				RuntimeLogger.Log( LogLevel.MessageSeverity.Error, RuntimeSource.ConfigSuite, logInfo );
			}

			return successfulResult;
		}

	}
} // End namespace
