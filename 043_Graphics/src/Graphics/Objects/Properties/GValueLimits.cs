/*
 * Holds a serializable pair of minimum and maximum limits, each kept as a GExpr whose text can be
 * a number or an expression, plus an Enabled flag. Each property setter reports through the base
 * container's SetChanging/SetChanged, and SetChanging is skipped while InUndoRedo is true. The
 * range checks and the ParsedMin/ParsedMax properties read the expression text as a number with
 * Constants.CurrentFloatFormat and treat any bound that does not parse as absent. Clone and
 * SetValue copy the limits by cloning both expressions, so two instances never share a GExpr.
 */
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;

namespace Graphics.Objects.Properties
{
	//IF WE ADD ANY SUBOBJECT AS MEMBER (NOT BASE) CHECK CLONE METHOD!

	[DataContract(Name = "GValueLimits", Namespace = "Graphics")]
	public class GValueLimits : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, Kernel.Helpers.ICommonProperty
	{	
		/// <summary>
		/// Created in the constructor and replaced only by clones in Clone and SetValue.
		/// </summary>
		[DataMember(Name = "MinExpr")]
		GExpr mMinExpr;
		[DataMember(Name = "MaxExpr")]
		GExpr mMaxExpr;

		#region Members
		public bool IsPropEnabled
		{
			get { return mIsPropEnabled; }
			set {				
				// Notifies only when the value really changes, and never calls SetChanging.
				if (mIsPropEnabled != value)
				{						
					mIsPropEnabled = value;					
					//We can't use SetChangindIfUndoRedo there since recreation are done one by one
					//The parameters panel/group is regenerated and set the new IsPropEnabled value
					SetChanged("IsPropEnabled");					
				}
			}
		}
		/// <summary>
		/// Defaults to true; Clone does not copy this flag, so a copy starts enabled.
		/// </summary>
		bool mIsPropEnabled = true;  
	
		//We expose as non constant
		public GExpr MinExpr { get { return mMinExpr; } }

		public GExpr MaxExpr { get { return mMaxExpr; } }		
		#endregion

		/// <summary>
		/// Gives both expressions the same acceptance flags, with numeric constants off; only
		/// PropertyName differs between the two.
		/// </summary>
		public void InitExpr()
		{
			mMinExpr.AcceptDoubleTagIdentifier = true;
			mMinExpr.AcceptReservedWords = true;
			mMinExpr.AcceptValue = true;
			mMinExpr.AcceptStringConstants = true;
			mMinExpr.AcceptNumericConstants = false;
			mMinExpr.AddressesITag = true;			

			mMinExpr.PropertyName = "MinValue";

			mMaxExpr.AcceptDoubleTagIdentifier = true;
			mMaxExpr.AcceptReservedWords = true;
			mMaxExpr.AcceptValue = true;
			mMaxExpr.AcceptStringConstants = true;
			mMaxExpr.AcceptNumericConstants = false;
			mMaxExpr.AddressesITag = true;
						
			mMaxExpr.PropertyName = "MaxValue";
		}
		
		/// <summary>
		/// Write-only; assigns the same container to both expressions.
		/// </summary>
		public IPropertyContainer Container {
			set {
				mMaxExpr.Container=value;
				mMinExpr.Container=value;
			}
		}

		#region GDynamicExpression		
		[DataMember(Name = "Enabled")]
		bool mEnabled;

		public bool Enabled
		{
			get { return mEnabled; }
			set
			{
				// Unlike IsPropEnabled, this setter calls SetChanged even when the value is
				// unchanged.
				if (!InUndoRedo)
				{
					//Can't be done by AbstractGraphicProperty
					SetChanging("Enabled");					
				}
				mEnabled = value;				
				SetChanged("Enabled");	
			}
		}
		#endregion

		public string Min
		{
			get { return mMinExpr.Expression; }
			set
			{
				if(!InUndoRedo)
				{
					//Can't be done by AbstractGraphicProperty
					SetChanging("Min");					
				}
				// A null value throws here. Surrounding spaces are stripped, so " 5 " is stored as
				// "5".
				value = value.Trim();
				mMinExpr.Expression = value;					
				SetChanged("Min");				
			}
		}

		public string Max
		{
			get { return mMaxExpr.Expression; }
			set
			{
				if(!InUndoRedo)
				{
					//Can't be done by AbstractGraphicProperty
					SetChanging("Max");
				}
				value = value.Trim();
				mMaxExpr.Expression = value;					
				SetChanged("Max");				
			}
		}


		public object Clone()
		{
			// Only Enabled and the two expressions are copied. IsPropEnabled and
			// IsCommonPropertyEqual keep their constructor default of true.
			GValueLimits copy = new GValueLimits();			
			copy.mEnabled = mEnabled;			
			copy.mMinExpr = mMinExpr.Clone() as GExpr;
			copy.mMaxExpr = mMaxExpr.Clone() as GExpr;
			return copy;
		}
		
		/// <summary>
		/// Returns -1 for anything that is not a GValueLimits and 1 for any difference. It returns
		/// 0 only when Enabled, Min and Max all match, so it signals equality, not order.
		/// </summary>
		public int CompareTo(object obj)
		{
			GValueLimits val = obj as GValueLimits;
			if (val == null) return -1;
			//HERE WE COMPARE EVERYTHING TO AVOID PUTTING A LOT OF UNDO REDO ACTIONS ...
			if (Enabled != val.Enabled) return 1;
			if (Min != val.Min) return 1;
			if (Max != val.Max) return 1;
			return 0;
		}

		/// <summary>
		/// Both bounds are inclusive. For example, with Min "0" and Max set to a tag expression,
		/// the maximum is skipped: -1 fails and 1e9 passes.
		/// </summary>
		public bool InRange(double value)
		{
			NumberStyles nStyle = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent;
			//We check the range
			double max;
			if (double.TryParse(Max, nStyle, Constants.CurrentFloatFormat, out max))
			{
				if (value > max) return false;
			}

			double min;
			if (double.TryParse(Min, nStyle, Constants.CurrentFloatFormat, out min))
			{
				if (value < min) return false;
			}
			return true;
		}

		public bool InRange(int value)
		{
			NumberStyles nStyle = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent;
			//We check the range
			int max;
			// Integer parsing still allows a decimal point, but only zero fractions parse. "10.0"
			// gives 10, while "10.5" fails, so that bound is ignored.
			if (int.TryParse(Max, nStyle, Constants.CurrentFloatFormat, out max))
			{
				if (value > max) return false;
			}

			int min;
			if (int.TryParse(Min, nStyle, Constants.CurrentFloatFormat, out min))
			{
				if (value < min) return false;
			}
			return true;
		}

		/// <summary>
		/// Null when Max is not a plain number, for example when it is an expression.
		/// </summary>
		public double? ParsedMax
		{
			get
			{
				NumberStyles nStyle = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent;
				double max;
				if (double.TryParse(Max, nStyle, Constants.CurrentFloatFormat, out max))
				{
					return max;
				}
				else return null;

			}
		}

		public double? ParsedMin
		{
			get
			{
				NumberStyles nStyle = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent;
				double min;
				if (double.TryParse(Min, nStyle, Constants.CurrentFloatFormat, out min))
				{
					return min;
				}
				else return null;

			}
		}

		#region IGraphicProperty

		public void SetValue(object values, string propertyName)
		{
			// Anything that is not a GValueLimits is ignored. Enabled goes through its setter,
			// which calls SetChanging outside undo/redo. The two expression fields are replaced
			// directly, bypassing the Trim and SetChanging in the Min and Max setters.
			GValueLimits val = values as GValueLimits;
			if (val == null) return;
			Enabled = val.Enabled;			
			mMinExpr = val.MinExpr.Clone() as GExpr;
			mMaxExpr = val.MaxExpr.Clone() as GExpr;
			SetChanged("Enabled");
			SetChanged("Min");
			SetChanged("Max");
		}				
		#endregion IGraphicProperty

		[Browsable(false)]
		public virtual bool IsCommonPropertyEqual
		{
			get
			{
				return mIsCommonPropertyEqual;
			}
			set
			{				
				// Raises SetChanged only on a real change.
				if (mIsCommonPropertyEqual != value)
				{
					mIsCommonPropertyEqual = value;				
					SetChanged("IsCommonPropertyEqual");
				}
			}
		}
		bool mIsCommonPropertyEqual = true;
		public virtual void CloneValidationEvents(object oTargetObject) { }


		#region IValidable		
		/// <summary>
		/// Limits never report errors: HasError is fixed to false, and Validate returns true
		/// without adding to errors.
		/// </summary>
		[Browsable(false)]
		public bool HasError { get { return false; } }

		public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
		{			
			return true;
		}
        #endregion IValidable

        /// <summary>
        /// Neither expression is configured here; the acceptance flags stay unset until InitExpr is
        /// called.
        /// </summary>
        public GValueLimits()
		{			
			//Min
			mMinExpr = new GExpr();
			//Max
			mMaxExpr = new GExpr();
		}
	}
}
