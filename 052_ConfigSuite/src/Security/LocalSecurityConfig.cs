namespace ConfigSuite.Security
{
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	#region Using Directives

	using System;
	using System.Linq;

	#endregion

	[DataContract( Name = "LocalSecurityConfig", Namespace = "ConfigSuite.Security" )]
    public class LocalSecurityConfig: INotifyPropertyChanged, IDisposable
    {
        [DataMember( Name = "Permissions" )]
        protected Dictionary<long, bool> m_mPermissions;

        [DataMember( Name = "Type" )]
        protected EPermissionType m_type;

	    public bool canUpdateSource;

	    protected List<PermissionConfig> m_lPermissionSource;

	    public Dictionary<long, bool> Permissions
	    {
		    get
		    {
                return m_mPermissions;
            }
		    set
		    {
                m_mPermissions = value;
		    }
	    }
        /// <summary>
        /// Access right level: Group or User 
        /// </summary>
        public EPermissionType Type
        {
            get
            {
                return m_type;
            }
            set
            {
                m_type = value;
            }
        }

        #region Отслеживание изменения PermissionSource

        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetChanged(string sProp)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(sProp));
        }

        /// <summary>
        /// True when the current profile may not edit or act on the object this config guards
        /// (set at run time, not saved).
        /// </summary>
        public bool IsEditActionRestricted { get; set; }

        /// <summary>
        /// Tells the listeners that the named property has a new value.
        /// </summary>
        public void InvalidateProperty(string sProp)
        {
            SetChanged(sProp);
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged == null)
                PropertyChanged += handler;
            else
            {
                // Removing before adding keeps one subscription per handler method and target, so
                // repeated registration does not raise the event more than once.
                UnregisterOnPropertyChanged(handler);
                PropertyChanged += handler;
            }
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged != null)
            {
                Delegate[] delegates = PropertyChanged.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    var currentDelegate = delegates[i];
                    // Matches by method and target, so the same method on another instance stays
                    // subscribed.
                    if (currentDelegate.Method == handler.Method && currentDelegate.Target == handler.Target)
                        PropertyChanged -= currentDelegate as PropertyChangedEventHandler;
                }
            }
        }

        public bool IsPropertyChangedEventHandlerRegistered(PropertyChangedEventHandler prospectiveHandler)
        {
            if (PropertyChanged != null)
            {
                var delegates = PropertyChanged.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    var currentDelegate = delegates[i] as PropertyChangedEventHandler;
                    // Compares only method names, so a different method with the same name on
                    // another type also counts as registered.
                    if (currentDelegate.Method.Name == prospectiveHandler.Method.Name)
                        return true;
                }
            }
            return false;
        }

        #endregion

        #region Обработка события создания прав

        /// <summary>
        /// Parameters of events for forming permissions.
        /// </summary>
        public event ConfigurePermissionsHandler ConfigurePermissionsEvent;

	    /// <summary>
	    /// Registers the permissions configuration method.
	    /// </summary>
	    /// <param name="handler">The handler.</param>
	    public void RegisterOnConfigurePermissions( ConfigurePermissionsHandler handler )
        {
            if ( ConfigurePermissionsEvent == null )
                ConfigurePermissionsEvent += handler;
            else
            {
                // Same one-per-method-and-target rule as RegisterOnPropertyChanged.
                UnregisterOnConfigurePermissions( handler );
                ConfigurePermissionsEvent += handler;
            }
        }

	    /// <summary>
	    /// Disables the permissions configuration method.
	    /// </summary>
	    /// <param name="handler">The handler.</param>
	    public void UnregisterOnConfigurePermissions( ConfigurePermissionsHandler handler )
        {
            if ( ConfigurePermissionsEvent != null )
            {
                Delegate[] delegates = ConfigurePermissionsEvent.GetInvocationList();
                for ( int i = 0; i < delegates.Length; i++ )
                {
                    Delegate currentDelegate = delegates[ i ];
                    // Removes every subscription whose method and bound object equal the
                    // handler's.
                    if ( ( (ConfigurePermissionsHandler)currentDelegate ).Method == handler.Method && currentDelegate.Target == handler.Target )
                        ConfigurePermissionsEvent -= (ConfigurePermissionsHandler)currentDelegate;
                }
            }
        }

	    /// <summary>
	    /// Checks whether the given method of adding permissions is registered.
	    /// </summary>
	    /// <param name="prospectiveHandler">The prospective handler.</param>
	    /// <returns>
	    /// 	<c>true</c> if [is configure permissions event handler registered] [the specified prospective handler]; otherwise, <c>false</c>.
	    /// </returns>
	    public bool IsConfigurePermissionsEventHandlerRegistered( ConfigurePermissionsHandler prospectiveHandler )
        {
            if ( ConfigurePermissionsEvent != null )
            {
                var delegates = ConfigurePermissionsEvent.GetInvocationList();
                for ( int i = 0; i < delegates.Length; i++ )
                {
                    var currentDelegate = delegates[ i ] as ConfigurePermissionsHandler;
                    // Name-only match, as in IsPropertyChangedEventHandlerRegistered.
                    if ( currentDelegate.Method.Name == prospectiveHandler.Method.Name )
                        return true;
                }
            }
            return false;
        }

        #endregion

        #region Работа с правами
        /// <summary>
        /// КОНСТРУКТОР Строка прав с значениями по умолчанию
        /// </summary>
        public LocalSecurityConfig()
        {
            // Starts with empty collections, not null, so lookups and PermissionSource work before
            // any data arrives.
            m_mPermissions = new Dictionary<long, bool>();
            // A new instance lets the first UpdateItemsSource call run.
            canUpdateSource = true;
	        m_lPermissionSource = new List<PermissionConfig>();
        }

        /// <summary>
        /// КОНСТРУКТОР Строка прав с параметром
        /// </summary>
        /// <param name="type"></param> 
        public LocalSecurityConfig( EPermissionType type ): this()
        {
            Type = type;
        }

        /// <summary>
        /// Checks role by id.
        /// </summary>
        /// <param name="nProfileId">id of a role to check</param>
        /// <returns></returns>
        /// <see langword="true"/> if has access;
        /// <see langword="false"/> if has not access;
        /// <see langword="null"/> if reference to current profile does not exist.
        public bool? getLocalPermission( long nProfileId )
        {
            bool bPermission;
            bool? retVal = null;
            // A missing profile gives null rather than false, so callers can tell "no entry" apart
            // from "denied".
            if ( m_mPermissions.TryGetValue( nProfileId, out bPermission ) )
                retVal = bPermission;
            return retVal;
        }

        /// <summary>
        /// Получить разрешения для трех случаев
        /// </summary>
	    ///<param name="permissions"></param>
        /// <param name="useDefault"></param>
        /// <param name="location"></param>
        public void getPermissions( ref List<PermissionConfig> permissions, bool useDefault,
                                   EPermissionLocation location )
        {
            // Only items whose profile has an entry in the map get updated; the rest keep their
            // current values.
            foreach (var item in permissions)
            {
                bool bPermission;
                if (m_mPermissions.TryGetValue(item.ProfileId, out bPermission))
                {
                    item.Permission = bPermission;
                    item.UseDefault = useDefault;
                    item.Location = location;
                }
            }
        }

        /// <summary>
        /// Запускает событие перед формированием списка разрешений.
        /// </summary>
        public void Configure()
        {
            if ( this.ConfigurePermissionsEvent != null )
                this.ConfigurePermissionsEvent( this );
        }

	    /// <summary>
	    /// Gets or sets the permission source.
	    /// </summary>
	    /// <value>The permission source.</value>
	    public virtual List<PermissionConfig> PermissionSource
		{
			get
			{
                return m_lPermissionSource;
			}
			set
			{
				// Change notification fires only when the new list differs by count or by the
				// element-wise CompareTo result, so giving an equal list keeps the old instance.
				if(!IsPermissionSourceEquals(value))
				{
                    m_lPermissionSource = value;
                    SetChanged("PermissionSource");
                }
			}
		}

        public  List<PermissionConfig> NotDefaultPermissions{
            get {
                // Throws if PermissionSource is null, for example after Dispose. A null UseDefault
                // counts as not default.
                return PermissionSource
                    .Cast<PermissionConfig>()
                    .Where(
                        config =>
                        config.UseDefault != true)
                    .ToList<PermissionConfig>();
            }
        }

	    /// <summary>
	    /// Determines whether the specified <see cref="List&lt;PermissionConfig&gt;"/> is equals.
	    /// </summary>
	    /// <param name="comparable">The comparable.</param>
	    /// <returns>
	    /// 	<c>true</c> if the specified List&lt;PermissionConfig&gt; is equals; otherwise, <c>false</c>.
	    /// </returns>
	    public bool IsPermissionSourceEquals(List<PermissionConfig> comparable)
		{
			if (m_lPermissionSource == null && comparable == null)
			{
				return true;
			}
			// The count check is reached only when both lists are non-null, because the earlier
			// null checks decide first.
			if (m_lPermissionSource == null && comparable != null ||
				m_lPermissionSource != null && comparable == null ||
				m_lPermissionSource.Count != comparable.Count)
			{
				return false;
			}
			for(int i = 0; i < m_lPermissionSource.Count; i++)
			{
				// Order matters: the same items in a different order count as not equal.
				if (m_lPermissionSource[i].CompareTo(comparable[i]) != 0)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Runs at most once until canUpdateSource is set again; the ConfigurePermissionsEvent
		/// handlers are expected to fill the source before item events are hooked up.
		/// </summary>
		public virtual void UpdateItemsSource()
        {
	        if(!canUpdateSource)
	        {
	            return;
            }
	        if( ConfigurePermissionsEvent != null )
            this.ConfigurePermissionsEvent( this );
			foreach (PermissionConfig item in m_lPermissionSource)
			{
                // RegisterOnPropertyChanged on the item replaces any earlier handler with the same
                // method, so calling this again does not stack subscriptions.
                item.RegisterOnPropertyChanged(new PropertyChangedEventHandler(item_OnPropertyChanged));
			}
			// Blocks later calls until UpdateMementoItemsSource or a direct set of canUpdateSource
			// reopens it.
			canUpdateSource = false;
		}

		/// <summary>
		/// Forces a rebuild even when the source was already filled.
		/// </summary>
		public void UpdateMementoItemsSource()
		{
			this.canUpdateSource = true;
			this.UpdateItemsSource();
		}

	    private void item_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a PermissionSource change on an item is passed on, under the same property
            // name.
            if (e.PropertyName == "PermissionSource")
                SetChanged(e.PropertyName);
	    }

        /// <summary>
        /// Writes the edited list back into the profile map and returns true if anything differs.
        /// When canSetPermition is false the map is left untouched, so the call only reports
        /// whether a write would change anything. Example: map {1:true, 2:false}, list [1:false,
        /// 3:true] gives true; with writing on, the map becomes {1:false, 3:true}.
        /// </summary>
        public bool setPermissions( List<PermissionConfig> lPermission, bool canSetPermition )
        {
            bool isChanged = false;
            // Every profile already in the map starts as unseen; any id still false after the list
            // is read is absent from the list and counts as removed.
            Dictionary<long, bool> permitionChecker = new Dictionary<long, bool>();
            foreach (long nProfileId in m_mPermissions.Keys)
            {
                permitionChecker.Add(nProfileId, false);
            }

            // A profile id that occurs twice in the list is compared against the stored value each
            // time, so its later entries decide the result.
            foreach (PermissionConfig item in lPermission)
            {
                bool bPermission;

                if (m_mPermissions.TryGetValue(item.ProfileId, out bPermission))
                {
                    permitionChecker[item.ProfileId] = true;
                    if (bPermission != item.Permission)
                    {
                        if( canSetPermition )
                        m_mPermissions[item.ProfileId] = item.Permission;
                        isChanged = true;
                    }
                }
                else
                {
                    if( canSetPermition )
                        m_mPermissions.Add(item.ProfileId, item.Permission);
                    isChanged = true;

                }
            }

            // The loop walks permitionChecker rather than m_mPermissions, so removing from the map
            // here does not change the collection being enumerated.
            foreach (long nProfileId in permitionChecker.Keys)
            {
                if (!permitionChecker[nProfileId])
                {
                    if( canSetPermition )
                        m_mPermissions.Remove(nProfileId);
                    isChanged = true;
                }
            }

            return isChanged;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Освобождает занятые объектом ресурсы
        /// </summary>
        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        private bool m_bDisposed;

        protected virtual void Dispose( bool disposing )
        {
            // Repeated Dispose calls do nothing after the first.
            if ( !m_bDisposed )
            {
                if ( disposing )
                {
                    if ( m_lPermissionSource != null )
                    {
                        for( int i = 0; i < m_lPermissionSource.Count; i++ )
                        {
                            // The handler matches the one added in UpdateItemsSource by method, so
                            // a new delegate instance is enough to unsubscribe.
                            m_lPermissionSource[i].UnregisterOnPropertyChanged( new PropertyChangedEventHandler( item_OnPropertyChanged ) );
                            m_lPermissionSource[i].Dispose();
                            // The slot is set to null before Clear, so the list never holds a
                            // disposed item as a live entry.
                            m_lPermissionSource[ i ] = null;
                        }
                        m_lPermissionSource.Clear();
                        m_lPermissionSource = null;
                    }
                    if( m_mPermissions != null )
                    {
                        m_mPermissions.Clear();
                        m_mPermissions = null;
                    }
                }
                m_bDisposed = true;
            }
        }

        #endregion
    }
}
