using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using ConfigSuite.Security;
using Kernel.Logic;

namespace Graphics.Objects.Properties
{
	/// <summary>
	/// Defines the security configuration property that controls clearance levels,
	/// so that access can be restricted by criteria.
	/// </summary>
	public class GLocalSecurityConfig : LocalSecurityConfig, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, Kernel.Helpers.ICommonProperty
	{
		// implement the INotifyPropertyChanging interface
		private PropertyChangingEventHandler propertyChanging;
		private bool isCommonPropertyEqual;
		private bool inUndoRedo;
		private bool isDisposed;
		
		#region Construction/Destruction
		/// <summary>
		/// Constructor
		/// </summary>
		public GLocalSecurityConfig() : base(EPermissionType.CanEditDoAction)
		{
			// Both flags start true in every constructor.
			isCommonPropertyEqual = true;
			inUndoRedo = true;
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="type">Desired permission type, access or clearance</param>
		public GLocalSecurityConfig(EPermissionType type) : base(type)
		{
			isCommonPropertyEqual = true;
			inUndoRedo = true;
		}
		#endregion Construction/Destruction
		
		public override void UpdateItemsSource()
		{
			if(!canUpdateSource)
				return;
			base.UpdateItemsSource();
			
			// Runs after base.UpdateItemsSource so each permission is hooked up; re-registering
			// replaces a previous handler with the same method instead of stacking duplicates.
			foreach( PermissionConfig p in m_lPermissionSource )
				p.RegisterOnPropertyChanging(OnPermissionPropertyChanging);
		}

		/// <summary>
		/// Changes to UseDefault or Permission on any single permission are reported as a change of
		/// the whole PermissionSource.
		/// </summary>
		private void OnPermissionPropertyChanging(object s, PropertyChangingEventArgs e)
		{
			if( e.PropertyName == "UseDefault" )
				SetChanging("PermissionSource");
			if( e.PropertyName == "Permission" )
				SetChanging("PermissionSource");
		}
		
		/// <summary>
		/// Order-sensitive: lists with the same permissions in a different order are unequal.
		/// </summary>
		protected bool IsPermissionSourceEqual(List<PermissionConfig> list)
		{
			if( PermissionSource.Count != list.Count )
				return false;
				
			for( int i = 0; i < PermissionSource.Count; ++i )
			{
				if( PermissionSource[i].CompareTo(list[i]) != 0 )
					return false;
			}
			return true;
		}
		
		#region INotifyPropertyChanging implementation
		/// <summary>
		/// Implementation of the INotifyPropertyChanging.PropertyChanging event.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging
		{
			// Lock-free add: retry Combine until no other thread swapped the delegate between the
			// read and the CompareExchange, so concurrent subscribers are never lost.
			add
			{
				PropertyChangingEventHandler temp, compare;
				do
				{
					compare = propertyChanging;
					temp = (PropertyChangingEventHandler)System.Delegate.Combine(compare, value);
				} while( System.Threading.Interlocked.CompareExchange(ref
					propertyChanging, temp, compare) != compare );
			}
			// Same retry loop as add, so a concurrent add or remove is not overwritten.
			remove
			{
				PropertyChangingEventHandler temp, compare;
				do
				{
					compare = propertyChanging;
					temp = (PropertyChangingEventHandler)System.Delegate.Remove(compare, value);
				} while( System.Threading.Interlocked.CompareExchange(ref
					propertyChanging, temp, compare) != compare );
			}
		}
		
		/// <summary>
		/// Used to signal that a property has changed.
		/// </summary>
		/// <param name="propertyName">The name of the property to signal a change</param>
		public void SetChanging(string propertyName)
		{
			// Reads the field once per call; with no subscribers nothing is raised.
			if(null != propertyChanging)
			{
				propertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Registers a PropertyChanging event handler on a configuration property instance.
		/// </summary>
		public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
		{
			// While LogicalCompiler.ValidatingApplication is set, no handler is attached at all.
			if(LogicalCompiler.ValidatingApplication)
				return;
			if(null == propertyChanging)
			{
				PropertyChanging += handler;
				return;
			}
			// Any existing handler whose target method matches is removed first, so repeated
			// registration of the same method leaves only the newest delegate subscribed, from
			// whichever instance it came.
			System.Delegate[] del = propertyChanging.GetInvocationList();
			for(int i = 0; i < del.Length; i++)
			{
				System.Delegate d = del[i];
				if(d.Method == handler.Method)
				{
					PropertyChanging -= (PropertyChangingEventHandler)d;
				}
			}
			PropertyChanging += handler;
		}

		/// <summary>
		/// Unregisters a PropertyChanging event handler on a configuration property instance.
		/// </summary>
		public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
		{
			if(null == propertyChanging)
				return;
			// Removal matches by method, not by delegate instance, so a handler from another
			// object with the same method is also removed.
			System.Delegate[] del = propertyChanging.GetInvocationList();
			for(int i = 0; i < del.Length; i++)
			{
				System.Delegate d = del[i];
				if(d.Method == handler.Method)
				{
					PropertyChanging -= (PropertyChangingEventHandler)d;
				}
			}
		}
		#endregion

		#region ICloneable implementation
		// implement the ICloneable interface
		public new object Clone()
		{
			// construct a new empty type of the correct type
			GLocalSecurityConfig newCP = new GLocalSecurityConfig(base.Type);

			// Each permission is cloned so the copy never shares PermissionConfig instances with
			// this object. Event subscriptions and the flags are not copied.
			foreach( PermissionConfig it in PermissionSource )
				newCP.PermissionSource.Add( it.Clone() as PermissionConfig );
			
			return newCP;
		}
		#endregion

		#region IComparable implementation
		// the implementation of IComparable
		public int CompareTo(object obj)
		{
			// Any non-matching type or null compares as greater; the result is only 0 or 1, so it
			// expresses equality, not ordering.
			GLocalSecurityConfig prop = obj as GLocalSecurityConfig;
			if(null == prop)
				return 1;
				
			if( !IsPermissionSourceEqual(prop.PermissionSource) )
				return 1;
			
			return 0;
		}
		#endregion

		public new void SetValue(object newValue, string propertyName)
		{
			GLocalSecurityConfig gPS = newValue as GLocalSecurityConfig;
			if( null == gPS)
				return;

			// Lists of different length are left untouched; updates only apply element by element
			// to matching positions.
			if( gPS.PermissionSource.Count != PermissionSource.Count )
				return;
			
			for( int j = 0; j < PermissionSource.Count; ++j )
			{
				// Only differing permissions are updated, so unchanged ones raise no change
				// notifications.
				if( gPS.PermissionSource[j].CompareTo(PermissionSource[j]) != 0 )
				{
					PermissionSource[j].SetValue(gPS.PermissionSource[j]);
				}
			}
		}

		#region IGraphicProperty implementation
		/// <summary>
		/// Allows conditional non-browsability during deserialization to indicate if the property value equals a node's common property value.
		/// </summary>
		[Browsable(false)]
		public bool IsCommonPropertyEqual
		{
			get { return isCommonPropertyEqual; }
			set
			{
				// Skipping equal values avoids a redundant SetChanged notification.
				if(isCommonPropertyEqual == value)
					return;
				
				isCommonPropertyEqual = value;
				SetChanged("IsCommonPropertyEqual");
			}
		}

		/// <summary>
		/// Allows conditional non-browsability during deserialization to allow this property to be serialized.
		/// </summary>
		[Browsable(false)]
		public bool InUndoRedo
		{
			// Unlike IsCommonPropertyEqual, changing this raises no notification.
			get	{ return inUndoRedo; }
			set
			{
				if(inUndoRedo == value)
					return;
				
				inUndoRedo = value;
			}
		}
		
		public virtual void CloneValidationEvents(object oTargetObject)
		{
		}
		
		/// <summary>
		/// Never invoked since both Warning and Error messages are tied to a model.
		/// </summary>
		[Browsable(false)]
		public bool HasError
		{
			get	{ return false; }
		}

		/// <summary>
		/// Is never invoked since the validation cannot occur off a specific input string value.
		/// </summary>
		public bool Validate(string text, ref List<Kernel.Messages.MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
		{
			const bool valid = true;
			return valid;
		}
		
		/// <summary>
		/// Indicates whether the event handler passed in is registered in this common property.
		/// </summary>
		public bool IsPropertyChangingEventHandlerRegistered(PropertyChangingEventHandler prospectiveHandler)
		{
			if (null != propertyChanging)
			{
				Delegate[] delegates = propertyChanging.GetInvocationList();

				for (int i = 0; i < delegates.Length; i++)
				{
					// Matches by method name only, so any handler whose method has the same name
					// counts as registered.
					if (((PropertyChangingEventHandler)delegates[i]).Method.Name == prospectiveHandler.Method.Name)
						return true;
				}
			}

			return false;
		}

		protected override void Dispose(bool disposing)
		{
			// Guards against releasing base resources twice.
			if(isDisposed)
				return;
			
			base.Dispose(disposing);
			
			isDisposed = true;
		}
		#endregion
		
		#region ICommonProperty implementation
		void Kernel.Helpers.ICommonProperty.RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
		{
			base.RegisterOnPropertyChanged(handler);
		}
		
		void Kernel.Helpers.ICommonProperty.UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
		{
			base.UnregisterOnPropertyChanged(handler);
		}
		#endregion
	}
}
