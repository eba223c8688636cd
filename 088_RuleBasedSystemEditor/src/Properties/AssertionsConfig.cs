/*
 * Serializable container holding the observable list of Assertion facts.
 */
using Kernel.Collections;
using System.Runtime.Serialization;

namespace RuleBasedSystemEditor.Properties
{
    [DataContract(Namespace="RuleBasedSystemEditor.Properties", Name="AssertionsConfig")]
	public class AssertionsConfig
	{
        [DataMember(Name="Assertions")]
        private PHIObservableCollection<Assertion> assertions;

        #region Properties
        public PHIObservableCollection<Assertion> Assertions
        {
            get{ return assertions; }
            set{ assertions = value; }
        }
        #endregion

		#region Constructors
		public AssertionsConfig ()
		{
            // Only direct construction creates the empty list. Deserialization skips constructors,
            // so the collection comes only from the stored data.
            assertions = new PHIObservableCollection<Assertion>();
		}
		#endregion
	}
}
