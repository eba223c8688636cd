using System;

namespace Kernel.Helpers
{
	#region Enums
    
  #endregion

  #region Interface
	/// <summary>
	/// PI item; Type selects snapshot, expression, archive or point access.
	/// </summary>
	public interface IPIURI : ICommURI
	{
    /// <summary>
    /// TAG
    /// </summary>
    string ItemPI { get; set; }

    /// <summary>
    /// Tipo do item.
    /// Snapshot, Expression, Archive, PIPoint
    /// </summary>
    int Type { get; set; }

    /// <summary>
    /// Tag relacionada ao item inicial do tipo avg(xx)
    /// </summary>
    string InitialTag { get; set; }

    /// <summary>
    /// Data inicial para os registros do history
    /// </summary>
    DateTime StartTime { get; set; }

    /// <summary>
    /// Data final dos registros do history
    /// </summary>
    DateTime EndTime { get; set; }

    /// <summary>
    /// Indice do elemento de data inicio dos tipos
    /// snapshot, Expression, Archive, PIPotin
    /// </summary>
    int IndexStartDate { get; set; }

    /// <summary>
    /// Indice do elemento de data final dos tipos
    /// snapshot, Expression, Archive, PIPotin
    /// </summary>
    int IndexEndDate { get; set; }

    /// <summary>
    /// Nome da TAG relacionada a data inicio
    /// </summary>
    string StartDateTagName { get; set; }

    /// <summary>
    /// Nome da TAG relacionada a data final
    /// </summary>
    string EndDateTagName { get; set; }

	  // PI SDK: IsSyncronous.
    /// <summary>
    /// Determinar se todas as datas relacionadas
    /// em um AF são equivalente a data inicial e final
    /// Indica se um item deve ter a mesma data que o pi
    /// </summary>
    bool IsSync { get; set; }

    /// <summary>
    /// Intervalo para os tipos interpolated, plottedvalues é timespec
    /// e compressed é a solicitação para o PIPoint composed
    /// </summary>
    string Interval { get; set; }

    /// <summary>
    /// Indica se o intervalo especificado é ou não relacionado
    /// a um outro item sou ao tempo.
    /// </summary>
    bool IsTimeInterval { get; set; }
				
    //PI
	  // 0 = ExactTimeInterval
		// 1 = PreviousTime
		// 2 = PreviousEvent
    /// <summary>
    /// Modo a ser utilizado para obter o resultado do tipo interpolated.
    /// </summary>
    int Mode { get; set; }

    /// <summary>
    /// List index matching Mode.
    /// </summary>
    int ModeIndex { get; set; }

    // //ArchiveSummariesType
		// 0 = All
		// 1 = Total
		// 2 = Average
		// 3 = TimeAverage
		// 4 = Count
		// 5 = StandardDeviation
		// 6 = MinimumActualTime
		// 7 = Minimum
		// 8 = MaximumActualTime
		// 9 = Maximum
		// 10 = Start
		// 11 = End
		// 12 = Delta
		// 13 = RegressionRSquared
		// 14 = RegressionSlope
		// 15 = Regression
		// 18 = RegressionConstant
    // 19 = Variance
    // 20 = Range
/// <summary>
/// Sumários/resultados a serem retornados.
/// </summary>
    int SummaryType { get; set; }

  
    /// <summary>
    /// Basis used for summary calculations.
    /// </summary>
    int CalculationBasis { get; set; }
	}
	#endregion	
}
