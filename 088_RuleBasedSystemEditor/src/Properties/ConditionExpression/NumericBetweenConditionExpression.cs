/*
 * Holds a between-condition as five strings: an operator and a value before a property, and an
 * operator, a type and a value after it. It gives a status, an equality test, a copy and label
 * text from them. Only the after side has a type, which the constructor sets to "DateTime".
 * DataContractSerializer skips that constructor, so a deserialized object holds only its stored
 * values.
 */
using Kernel.Helpers;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace RuleBasedSystemEditor.Properties.ConditionExpression
{
	/// <summary>
	/// The serialized contract name is "NumericBetweenExpression", not the class name, so stored
	/// data depends on this string.
	/// </summary>
	[DataContract(Name = "NumericBetweenExpression", Namespace = "RuleBasedSystemEditor.Properties.ConditionExpression")]
	public class NumericBetweenConditionExpression : IConditionExpression, IConditionBetween
	{
		[DataMember(Name = "OperatorBefore")]
		private string _operatorBefore;
		
		public string OperatorBefore
		{
			get { return (this._operatorBefore); }
			set
			{
				if (this._operatorBefore != value)
				{
					this._operatorBefore = value;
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
		public NumericBetweenConditionExpression()
		{
            this.TypeAfter = "DateTime";
        }
		#endregion
		
		/// <summary>
		/// Returns 5 when both values are non-empty and both operators are non-null, else 4.
		/// TypeAfter plays no part in the result.
		/// </summary>
		public int GetStatus()
		{
			if (!string.IsNullOrEmpty(this.ValueAfter) && this.OperatorAfter != null && this.OperatorBefore != null &&
			    !string.IsNullOrEmpty(this.ValueBefore)) return 5;
			
			return 4;
		}

		public bool Validate()
		{
			return true;
		}
		
		public bool Equals(IConditionExpression obj)
		{
			// Null or any other expression type is unequal. The five fields are compared with
			// ordinal string ==, and there is no TypeBefore to compare.
			var typedObj = obj as NumericBetweenConditionExpression;
			if (typedObj == null)
				return false;
			var equals =
				(this.OperatorBefore == typedObj.OperatorBefore) &&
				(this.ValueBefore == typedObj.ValueBefore) &&

				(this.OperatorAfter == typedObj.OperatorAfter) &&
				(this.TypeAfter == typedObj.TypeAfter) &&
				(this.ValueAfter == typedObj.ValueAfter);
			return equals;
		}

		public IConditionExpression Clone()
		{
			// The initializer runs after the constructor, so the copy takes the source's TypeAfter
			// rather than the default.
			var resValue = new NumericBetweenConditionExpression
			{ 
				OperatorBefore = this.OperatorBefore,
				ValueBefore = this.ValueBefore,

				OperatorAfter = OperatorAfter,
				TypeAfter = TypeAfter,
				ValueAfter = ValueAfter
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

			// Example: ValueBefore "1", OperatorBefore "<", property "n", OperatorAfter "<",
			// ValueAfter "9" gives "1 < n < 9". TypeAfter never appears, and any empty piece
			// returns "" instead.
			return $"{this.ValueBefore} {this.OperatorBefore} {property} {this.OperatorAfter} {this.ValueAfter}";
		}
	}
}
