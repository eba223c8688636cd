using System;
using System.ComponentModel;

namespace ConfigSuite.Security
{
  /// <summary>
  /// Configuration class for permission items
  /// </summary>
  public class PermissionConfig : INotifyPropertyChanged, INotifyPropertyChanging, IDisposable, IComparable
  {
    public static Crypt _crypt;

    static PermissionConfig()
    {
      _crypt = new Crypt();
    }

    public PermissionConfig()
    {
      _ResetUseDefault = true;
    }

    /// <summary>
    /// ProfileId for this permission configuration
    /// </summary>
    public long ProfileId
    {
      get { return _ProfileId; }
      set
      {
        if (_ProfileId != value)
        {
          _ProfileId = value;
          OnPropertyChanged("ProfileId");
        }
      }
    }
    long _ProfileId;

    /// <summary>
    /// ProfileName for this permission configuration
    /// </summary>
    public string ProfileName
    {
      get { return _ProfileName; }
      set
      {
        if (_ProfileName == value) return;
        _ProfileName = value;
        OnPropertyChanged("ProfileName");
      }
    }
    string _ProfileName;

    /// <summary>
    /// GroupName for this permission configuration
    /// </summary>
    public string GroupName
    {
      get { return this._GroupName; }
      set
      {
        if (value != this._GroupName)
        {
          this._GroupName = value;
          this.OnPropertyChanged("GroupName");
        }
      }
    }
    string _GroupName;

    /// <summary>
    /// Permission for this permission item
    /// </summary>
    public bool Permission
    {
      get { return _Permission; }
      set
      {
        if (_Permission == value)
        {
          // Value already equals the confirmed value, so only a pending value that differs is
          // pulled back to it. PermissionSource is the only notice raised, because Permission
          // itself does not change.
          if (_IsPermissionTrue == value) return;
          _IsPermissionTrue = value;
          OnPropertyChanged("PermissionSource");
          return;
        }
        // Changing is raised before the field is written, so listeners still read the old
        // confirmed value. Confirmed and pending values are then set together, leaving no pending
        // change.
        OnPropertyChanging("Permission");
        _Permission = value;
        _IsPermissionTrue = value;
        OnPropertyChanged("Permission");
        OnPropertyChanged("IsPermissionFalse");
        OnPropertyChanged("IsPermissionTrue");
        OnPropertyChanged("PermissionSource");
      }
    }

    private bool _Permission;

    /// <summary>
    /// UseDefault for this permission configuration
    /// </summary>
    public bool UseDefault
    {
      get { return _UseDefault; }
      set
      {
        OnPropertyChanging("UseDefault");
        _UseDefault = value;
        OnPropertyChanged("UseDefault");
        // Cleared so that a pending value set here is not counted as a user edit that would switch
        // UseDefault back off.
        _ResetUseDefault = false;
        if (value == true)
        {
          // When UseDefault turns on, the pending value takes the default. Turning it off keeps
          // the current pending value.
          NewPermission = DefaultPermission;
        }
        _ResetUseDefault = true;
        // Every assignment confirms, even false, so any pending value becomes the confirmed
        // Permission.
        ConfirmChanges();
      }
    }
    private bool _UseDefault;

    private bool _ResetUseDefault;

    /// <summary>
    /// Location for this permission item
    /// </summary>
    public EPermissionLocation Location
    {
      get { return _Location; }
      set
      {
        if (_Location == value) return;
        _Location = value;
        OnPropertyChanged("Location");
      }
    }

    private EPermissionLocation _Location;

    /// <summary>
    /// NewPermission for this permission configuration
    /// </summary>
    public bool NewPermission
    {
      get { return _IsPermissionTrue; }
      set
      {
        if (_IsPermissionTrue == value) return;

        _IsPermissionTrue = value;
        OnPropertyChanged("Permission");
        OnPropertyChanged("IsPermissionFalse");
        OnPropertyChanged("IsPermissionTrue");
      }
    }

    /// <summary>
    /// DefaultPermission for this permission configuration
    /// </summary>
    public bool DefaultPermission
    {
      get { return _DefaultPermission; }
      set
      {
        if (_DefaultPermission == value) return;
        _DefaultPermission = value;
        // Setting the default also overwrites the pending value, even when UseDefault is off.
        _IsPermissionTrue = value;
        OnPropertyChanged("Permission");
        OnPropertyChanged("IsPermissionFalse");
        OnPropertyChanged("IsPermissionTrue");
      }
    }
    private bool _DefaultPermission;

    /// <summary>
    /// IsPermissionTrue for this permission configuration
    /// </summary>
    public bool IsPermissionTrue
    {
      get { return _IsPermissionTrue; }
      set
      {
        // A direct edit from a bound grid sets the pending value and then clears UseDefault. While
        // UseDefault is applying the default, _ResetUseDefault is false and the flag is left
        // alone.
        NewPermission = value;
        if (_ResetUseDefault)
        {
          UseDefault = false;
        }
      }
    }
    private bool _IsPermissionTrue;

    /// <summary>
    /// IsPermissionFalse for this permission configuration
    /// </summary>
    public bool IsPermissionFalse
    {
      get { return !_IsPermissionTrue; }
      set
      {
        // Mirror of IsPermissionTrue: false here means a pending value of true.
        NewPermission = !value;
        if (!_ResetUseDefault) return;
        UseDefault = false;
      }
    }

    /// <summary>
    /// Confirm all the changes to the permission item act as new source
    /// </summary>
    public void ConfirmChanges()
    {
      // The pending value becomes the new source. No Permission notice is raised, so bindings to
      // Permission keep the value they last read.
      _Permission = _IsPermissionTrue;
      OnPropertyChanged("PermissionSource");
    }

    /// <event cref="PropertyChanged">
    /// This event occurs when an object property changed
    /// </event>
    public event PropertyChangedEventHandler PropertyChanged;

    void OnPropertyChanged(string name)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(name));
    }

    /// <summary>
    /// Register On Property Changed Event for this permission if you implemetn DataGridView
    /// </summary>
    /// <param name="handler"></param>
    public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
    {
      if (PropertyChanged is not null)
      {
        // Only called when handlers exist. It removes every handler with the same method before
        // adding, so one method is never attached twice.
        UnregisterOnPropertyChanged(handler);
      }
      PropertyChanged += handler;
    }

    /// <summary>
    /// Unregister On Property Changed Event for this permission if you implemetn DataGridView
    /// </summary>
    /// <param name="handler"></param>
    public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
    {
      if (PropertyChanged is null) return;
      // Iterates over a snapshot, so removing handlers inside the loop is allowed.
      var invocationList = PropertyChanged.GetInvocationList();
      int i = 0;
      while (true)
      {
        if (i >= invocationList.Length) break;
        var original = (PropertyChangedEventHandler)invocationList[i];
        // Matched by method only, not by target. Handlers for the same method on other instances
        // are removed too.
        if (original.Method == handler.Method)
        {
          PropertyChanged -= original;
        }
        i++;
      }
    }

    /// <event cref="PropertyChanging">
    /// This event occurs when an object property will be changing
    /// </event>
    public event PropertyChangingEventHandler PropertyChanging;
    void OnPropertyChanging(string name)
    {
      if (PropertyChanging != null)
        PropertyChanging(this, new PropertyChangingEventArgs(name));
    }

    /// <summary>
    /// Register On Property Changing Event for this permission if you implemetn DataGridView
    /// </summary>
    /// <param name="handler">Object implementing handler</param>
    public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
    {
      if (PropertyChanging is null)
      {
        PropertyChanging += handler;
        return;
      }
      UnregisterOnPropertyChanging(handler);
      PropertyChanging += handler;
    }

    /// <summary>
    /// UnRegister On Property Changing Event for this permission if you implemetn DataGridView
    /// </summary>
    /// <param name="handler">Object implementing handler</param>
    public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
    {
      if (PropertyChanging is null) return;
      Delegate[] invocationList = this.PropertyChanging.GetInvocationList();
      int i = 0;
      while (true)
      {
        if (i >= invocationList.Length) return;
        Delegate @delegate = invocationList[i];
        if (@delegate.Method == handler.Method)
        {
          this.PropertyChanging -= (PropertyChangingEventHandler)@delegate;
        }
        i++;
      }
    }

    /// <summary>
    /// Clone this permission configuration
    /// </summary>
    /// <returns></returns>
    public object Clone()
    {
      // Created from the runtime type, so a subclass clones as that subclass, which needs a public
      // parameterless constructor.
      var e = Activator.CreateInstance(GetType()) as PermissionConfig;
      e.ProfileId = ProfileId;
      e.ProfileName = ProfileName;
      e.GroupName = GroupName;
      e.Location = Location;
      e.NewPermission = NewPermission;
      e.DefaultPermission = DefaultPermission;
      // The order matters. These setters clear UseDefault and the Permission setter confirms the
      // pending value. Only the last line, UseDefault, brings back the source's flag, and when
      // that flag is true the pending value is reset to the default and confirmed.
      e.IsPermissionFalse = IsPermissionFalse;
      e.IsPermissionTrue = IsPermissionTrue;
      e.Permission = Permission;
      e.UseDefault = UseDefault;
      return e;
    }

    /// <summary>
    /// Compare this object to another permission item
    /// </summary>
    /// <param name="obj">another permission item</param>
    /// <returns></returns>
    public int CompareTo(object obj)
    {
      // Only equality is checked: 0 when every field matches, otherwise 1, including for null or
      // another type. No ordering is implied, so it is not fit for sorting.
      PermissionConfig oConfig = obj as PermissionConfig;

      if (oConfig is null)
      {
        return 1;
      }

      if (oConfig.Permission != this.Permission)
      {
        return 1;
      }

      if (oConfig.UseDefault != this.UseDefault)
      {
        return 1;
      }

      if (oConfig.GroupName != this.GroupName)
      {
        return 1;
      }

      if (oConfig.Location != this.Location)
      {
        return 1;
      }

      if (oConfig.NewPermission != this.NewPermission)
      {
        return 1;
      }

      if (oConfig.DefaultPermission != this.DefaultPermission)
      {
        return 1;
      }

      if (oConfig.IsPermissionFalse != this.IsPermissionFalse)
      {
        return 1;
      }

      if (oConfig.IsPermissionTrue != this.IsPermissionTrue)
      {
        return 1;
      }

      if (oConfig.ProfileId != this.ProfileId)
      {
        return 1;
      }

      if (oConfig.ProfileName != this.ProfileName)
      {
        return 1;
      }

      return 0;
    }

    /// <summary>
    /// Copy and overwrite with the value of another permission item
    /// </summary>
    /// <param name="oConfig">another permission object</param>
    public void SetValue(PermissionConfig oConfig)
    {
      // Only the confirmed value and the flag are copied. The Permission setter also replaces the
      // pending value, and a UseDefault of true then loads the default.
      if (Permission != oConfig.Permission) Permission = oConfig.Permission;
      if (UseDefault != oConfig.UseDefault) UseDefault = oConfig.UseDefault;
    }

    /// <summary>
    /// Dispose each object variable
    /// </summary>
    public void Dispose()
    {
      // Dispose of unmanaged resources.
      Dispose(true);
      // Suppress finalization.
      GC.SuppressFinalize(this);
    }

    bool disposed;

    /// <summary>
    /// Dispose each object variable
    /// </summary>
    /// <param name="disposing"></param>
    protected virtual void Dispose(bool disposing)
    {
      // Check to see if Dispose has already been called.
      if (!disposed)
      {
        // Only the string references are dropped. Handlers stay attached, and the object remains
        // usable afterwards.
        if (disposing)
        {
          _ProfileName = null;
          _GroupName = null;
        }
        disposed = true;
      }
    }
  }
}
