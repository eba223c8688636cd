using ConfigSuite.Internationalization;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using System;
using System.IO;
using System.Linq;

namespace TunnelingEditor.Utils {
	/// <summary>
	/// performs utilities linked with the use of this plugin from anywhere
	/// </summary>
	public class TunUtil {
		/// <summary>
		/// creates a tunneling of documents (create document in tunneling directory with enable condition)
		/// </summary>
		/// <param name="docName">the name of the document to create</param>
		/// <param name="enable">the condition for enabling</param>
		/// <param name="items">tags contained in the creted document</param>
		/// <returns>true if noerror, false otherwise</returns>
		public static bool CreateTunneling( string docName, string enable, TunItem[] items ) {
			try {
				if( string.IsNullOrEmpty( docName ) ) {
					throw new ArgumentException( StringTable.TunUtil_NameArgException, "docName" );
				}
				if( items == null ) {
					throw new ArgumentException( StringTable.TunUtil_TagsArgException, "items" );
				}
				if( items.Length == 0 ) {
					throw new ArgumentException( StringTable.TunUtil_TagsArgException, "items" );
				}

				TunEditor e = new TunEditor();
				TunDocument doc = new TunDocument();
				doc.Editor = e;
				doc.Path = Path.Combine( Paths.TunnelingPath, docName );
				// Appends the editor extension only when the name lacks it, so "a" and "a.ext" map
				// to the same file.
				if( !docName.EndsWith( e.Extention ) ) {
					doc.Path = doc.Path + '.' + e.Extention;
				}

				// An empty or null condition leaves the document's default Enable value in place.
				if( !string.IsNullOrEmpty( enable ) ) {
					doc.Enable = enable;
				}

				TunItem[] items2 = items;
				int idx = 0;
				// Rows are numbered from 0 in array order and error flags are reset before the
				// items are added.
				foreach( TunItem item in items2 ) {
					TunItem tun = item;
					tun.ItemRow = idx;
					tun.HasError = false;

					doc.InternalItems.Add( tun );
					idx++;
				}

				// Any exception, including the argument checks, is logged as critical and reported
				// as false instead of thrown.
				doc.SaveAs( docName );
				doc = null;
				e = null;

				return true;
			}
			catch( Exception ex ) {
				RuntimeLogger.Log( ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.CRITIC, RuntimeSource.PLUGIN_EDITING, ex );
			}
			return false;
		}

		/// <summary>
		/// removes a tunneling document from the application: removes the document file and it is up to the user to remove his tag to the untunneled document
		/// </summary>
		/// <param name="docName">the name of the document to remove</param>
		/// <returns>true if noerror, false otherwise</returns>
		public static bool RemoveTunneling( string docName ) {
			try {
				if( string.IsNullOrEmpty( docName ) ) {
					throw new ArgumentException( "Tunneling document name must be set", "docName" );
				}

				TunEditor e = new TunEditor();
				string docPath = Path.Combine( Paths.TunnelingPath, docName );
				if( !docName.EndsWith( e.Extention ) ) {
					docPath = docPath + '.' + e.Extention;
				}
				// Deleting only existing files lets removal succeed when the document or library
				// is already gone.
				if( File.Exists( docPath ) ) {
					File.Delete( docPath );
				}

				// The compiled library name comes from the compiler given the document name as
				// passed, extension included if present.
				LogicalCompiler j = new LogicalCompiler();
				j.Name = docName;
				// The library is looked up in the tunneling directory, next to the document.
				docPath = Path.Combine( Paths.TunnelingPath, j.DllFilename );
				if( File.Exists( docPath ) ) {
					File.Delete( docPath );
				}
				e = null;

				return true;
			}
			catch( Exception ex ) {
				RuntimeLogger.Log( ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.CRITIC, RuntimeSource.PLUGIN_EDITING, ex );
			}
			return false;
		}
	}
}
