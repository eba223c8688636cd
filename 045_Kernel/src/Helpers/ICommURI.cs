using System;

using System.ComponentModel;
using ConfigSuite;
using System.Text.RegularExpressions;

namespace Kernel.Helpers
{
	 #region Enums

	 /// <summary>
	 /// Same as ServerType without PI, so the numeric values after None differ between the two
	 /// enums.
	 /// </summary>
	 [Browsable(false)]	
	 public enum ServerTypeWithoutPI
	 { 				
		 None,
		 OpcHDA,
		 OpcDA,
		 OpcUA,
		 Database,        
		 Driver,
		 Simulation
	 }

	 /// <summary>
	 /// PI is 1 here, so values cannot be cast directly to ServerTypeWithoutPI.
	 /// </summary>
	 [Browsable(false)]	
	 public enum ServerType
	 {
		 None,
		 PI,
		 OpcHDA,
		 OpcDA,
		 OpcUA,
		 Database,        
		 Driver,
		 Simulation,
		 Csv,
		 DriverClient,
		 // The VXL engine's links ("VXL\t<document>\t<item>").
		 VXL
	 }	
	 #endregion

	 #region Interface
	 /// <summary>
	 /// Interface para todas as classes utilizadas como URI Comm.
	 /// </summary>
   public interface ICommURI : IDisposable, ICloneable, INotifyPropertyChanged
	 {
		 /// <summary>
		 /// Retorna a string da URI.
		 /// </summary>
		 string Uri
		 {
			 get;
			 set;
		 }

		 /// <summary>
		 /// Servidor da URI.
		 /// </summary>
		 string Server
		 {
			 get;
			 set;
		 }

		 // Erro de atribuição de valor faz com que a propriedade Server caia no Default(caso for custom)
		 // virar editor de string, quebrando o Uri, nesse método conseguimos resolver esse problema no ssp editor.
		 void SetServerFromEditorName(string name);

		 /// <summary>
		 /// Grupo da URI.
		 /// </summary>
		 string Group
		 {
			 get;
			 set;
		 }

		 /// <summary>
		 /// Item da URI.
		 /// </summary>
		 string Item
		 {
			 get;
			 set;
		 }

		 /// <summary>
		 /// Explicit register and unregister for PropertyChanged handlers.
		 /// </summary>
		 void RegisterOnPropertyChanged(PropertyChangedEventHandler handler);
		 void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler);
	 }
	#endregion
}
