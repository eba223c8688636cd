/*
 * Holds a two-sided date condition as six strings: an operator, a type and a value on each side of
 * a property. It gives a status, an equality test, a copy and label text from them. The fields
 * carry DataContract names so they serialize with their values. The constructor seeds both types
 * with "DateTime", but a DataContractSerializer does not run constructors when it rebuilds an
 * instance.
 */
using Kernel.Helpers;
using System;
using System.Runtime.Serialization;

namespace RuleBasedSystemEditor.Properties.ConditionExpression
{
    [DataContract(Name = "DateTwoConditionExpression", Namespace = "RuleBasedSystemEditor.Properties.ConditionExpression")]
	public class DateTwoConditionExpression : IConditionExpression, IConditionBetween
	{
		[DataMember(Name = "OperatorBefore")]
		private string _operatorBefore;
		
		public string OperatorBefore
		{
			get { return (this._operatorBefore); }
			// The setter only skips the write when the new string equals the current one; it
			// raises nothing else, so both branches leave the same state.
			set
			{
				if (this._operatorBefore != value)
				{
					this._operatorBefore = value;
				}
			}
		}
		
		[DataMember(Name = "TypeBefore")]
		private string _typeBefore;
		
		public string TypeBefore
		{
			get { return (this._typeBefore); }
			set
			{
				if (this._typeBefore != value)
				{
					this._typeBefore = value;
				}
			}
		}
		
		[DataMember(Name = "ValueBefore")]
		private string _valueBefore;
		
		public string ValueBefore
		{
			get { return (this._valueBefore); }
			set
			{
				if (this._valueBefore != value)
				{
					this._valueBefore = value;
				}
			}
		}
		
		[DataMember(Name = "OperatorAfter")]
		private string _operatorAfter;
		
		public string OperatorAfter
		{
			get { return (this._operatorAfter); }
			set
			{
				if (this._operatorAfter != value)
				{
					this._operatorAfter = value;
				}
			}
		}
		
		[DataMember(Name = "TypeAfter")]
		private string _typeAfter;
		
		public string TypeAfter
		{
			get { return (this._typeAfter); }
			set
			{
				if (this._typeAfter != value)
				{
					this._typeAfter = value;
				}
			}
		}
		
		[DataMember(Name = "ValueAfter")]
		private string _valueAfter;
		
		public string ValueAfter
		{
			get { return (this._valueAfter); }
			set
			{
				if (this._valueAfter != value)
				{
					this._valueAfter = value;
				}
			}
		}
		
		#region Constructors
		public DateTwoConditionExpression()
		{
            // Both types default to "DateTime". Object initializers, as in Clone, run after this
            // and overwrite them.
            this.TypeBefore = "DateTime";
            this.TypeAfter = "DateTime";
        }
		#endregion
		
		/// <summary>
		/// Returns 5 only when both values are non-empty and both operators are non-null; otherwise
		/// it returns 4. An empty-string operator still passes here but blanks the label in
		/// GetBlockLabel, and the types are never checked.
		/// </summary>
		public int GetStatus()
		{
			if (!string.IsNullOrEmpty(this.ValueAfter) && this.OperatorAfter != null && this.OperatorBefore != null &&
			   !string.IsNullOrEmpty(this.ValueBefore)) return 5;
			
			return 4;
		}
		
		public bool Validate()
		{
			return (true);
		}
		
		public bool Equals(IConditionExpression obj)
		{
			// An instance of a subclass passes this cast, while null or another expression type
			// gives false. The string == comparisons are ordinal, and two nulls count as equal.
			var typedObj = obj as DateTwoConditionExpression;
			if (typedObj == null)
				return false;
			if (OperatorAfter != typedObj.OperatorAfter) return false;
			if (OperatorBefore != typedObj.OperatorBefore) return false;
			if (TypeAfter != typedObj.TypeAfter) return false;
			if (ValueAfter != typedObj.ValueAfter) return false;
			if (ValueBefore != typedObj.ValueBefore) return false;
			if (TypeBefore != typedObj.TypeBefore) return false;
			return true;
		}

		public IConditionExpression Clone()
		{
			var resValue = new DateTwoConditionExpression
			{
				OperatorBefore = this.OperatorBefore,
				TypeBefore = this.TypeBefore,
				ValueBefore = this.ValueBefore,
				OperatorAfter = this.OperatorAfter,
				TypeAfter = this.TypeAfter,
				ValueAfter = this.ValueAfter
			};
			return resValue;
		}

		public string GetBlockLabel(string property)
		{
			if (string.IsNullOrEmpty(this.OperatorBefore) ||
				string.IsNullOrEmpty(this.ValueBefore) ||
				string.IsNullOrEmpty(property) ||

                string.IsNullOrEmpty(this.OperatorAfter) ||
				string.IsNullOrEmpty(this.ValueAfter) 
				)
				return "";

			// Example: ValueBefore "a", OperatorBefore "<", property "d", OperatorAfter "<=",
			// ValueAfter "b" gives "a < d <= b". The types never appear in the label.
			return $"{this.ValueBefore} {this.OperatorBefore} {property} {this.OperatorAfter} {this.ValueAfter}";
		}
	}
}
