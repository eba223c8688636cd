namespace ConfigSuite.Security;

using System;
using System.Runtime.Serialization;

/// <summary>
/// Class SecuritySettings.
/// Implements the <see cref="IDisposable" />
/// </summary>
/// <seealso cref="IDisposable" />
[DataContract(Name = "SecuritySettings", Namespace = "ConfigSuite.Security")]
public class SecuritySettings : IDisposable
{
    /// <summary>
    /// The has loggoff idle
    /// </summary>
    [DataMember(Name = "HasLoggoffIdle")]
    private bool hasLoggoffIdle;

    /// <summary>
    /// The loggoff idle time
    /// </summary>
    [DataMember(Name = "LoggoffIdleTime")]
    private int loggoffIdleTime = 1;

    /// <summary>
    /// The has login blocked
    /// </summary>
    [DataMember(Name = "HasLoginBlocked")]
    private bool hasLoginBlocked;

    /// <summary>
    /// The login blocked time
    /// </summary>
    [DataMember(Name = "LoginBlockedTime")]
    private int loginBlockedTime = 1;

    /// <summary>
    /// The login blocked tries
    /// </summary>
    [DataMember(Name = "LoginBlockedTries")]
    private int loginBlockedTries = 3;

    /// <summary>
    /// The has loggoff wrong esign
    /// </summary>
    [DataMember(Name = "HasLoggoffWrongEsign")]
    private bool hasLoggoffWrongEsign;

    /// <summary>
    /// The loggof wrong esign tries
    /// </summary>
    [DataMember(Name = "LoggofWrongEsignTries")]
    private int loggofWrongEsignTries = 3;

    /// <summary>
    /// The has password upper case
    /// </summary>
    [DataMember(Name = "HasPasswordUpperCase")]
    private bool hasPasswordUpperCase;

    /// <summary>
    /// The has password lower case
    /// </summary>
    [DataMember(Name = "HasPasswordLowerCase")]
    private bool hasPasswordLowerCase;

    /// <summary>
    /// The has password numbers
    /// </summary>
    [DataMember(Name = "HasPasswordNumbers")]
    private bool hasPasswordNumbers;

    /// <summary>
    /// The has password special characters
    /// </summary>
    [DataMember(Name = "HasPasswordSpecialCharacters")]
    private bool hasPasswordSpecialCharacters;

    /// <summary>
    /// The has password minimum length
    /// </summary>
    [DataMember(Name = "HasPasswordMinLength")]
    private bool hasPasswordMinLength;

    /// <summary>
    /// The password minimum length
    /// </summary>
    [DataMember(Name = "PasswordMinLength")]
    private int passwordMinLength = 8;

    /// <summary>
    /// The has expiration period
    /// </summary>
    [DataMember(Name = "HasExpirationPeriod")]
    private bool hasExpirationPeriod;

    /// <summary>
    /// The expiration period days
    /// </summary>
    [DataMember(Name = "ExpirationPeriodDays")]
    private int expirationPeriodDays = 1;

    /// <summary>
    /// The has first login changed
    /// </summary>
    [DataMember(Name = "HasFirstLoginChanged")]
    private bool hasFirstLoginChanged;

    /// <summary>
    /// The has repeat password last
    /// </summary>
    [DataMember(Name = "HasRepeatPasswordLast")]
    private bool hasRepeatPasswordLast;

    /// <summary>
    /// The repeat password last
    /// </summary>
    [DataMember(Name = "RepeatPasswordLast")]
    private int repeatPasswordLast = 5;

    /// <summary>
    /// The disposed
    /// </summary>
    private bool disposed = false;

    /// <summary>
    /// Gets or sets a value indicating whether this instance has loggoff idle.
    /// </summary>
    /// <value><c>true</c> if this instance has loggoff idle; otherwise, <c>false</c>.</value>
    public bool HasLoggoffIdle
    {
        // The DataContract serializer creates the object without running field initializers. When
        // a payload lacks a member, the field is left at the type default (false or 0) rather than
        // the defaults declared above.
        get
        {
            // Each Has* flag enables a rule whose numeric setting lives in a separate property.
            // The flag and the number are stored independently, and the number keeps its value
            // while the flag is off.
            return this.hasLoggoffIdle;
        }

        set
        {
            this.hasLoggoffIdle = value;
        }
    }

    /// <summary>
    /// Gets or sets the loggoff idle time.
    /// </summary>
    /// <value>The loggoff idle time.</value>
    public int LoggoffIdleTime
    {
        get
        {
            // A value loaded from a payload missing this member reads as 0, not the declared
            // default of 1.
            return this.loggoffIdleTime;
        }

        set
        {
            // The serialized contract is on the fields, not on these properties. Deserialization
            // writes the fields directly and bypasses every setter in this class, so logic added
            // to a setter will not run for loaded settings.
            this.loggoffIdleTime = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance has login blocked.
    /// </summary>
    /// <value><c>true</c> if this instance has login blocked; otherwise, <c>false</c>.</value>
    public bool HasLoginBlocked
    {
        get
        {
            return this.hasLoginBlocked;
        }

        set
        {
            this.hasLoginBlocked = value;
        }
    }

    /// <summary>
    /// Gets or sets the number of login blocked tries.
    /// </summary>
    /// <value>The login blocked tries.</value>
    public int LoginBlockedTries
    {
        get
        {
            // Declared default is 3. Any int, including zero or a negative value, is stored
            // unchanged.
            return this.loginBlockedTries;
        }

        set
        {
            // Nothing ties this count to HasLoginBlocked. It is kept even while the flag is false,
            // so turning the flag on later uses whatever value was last stored.
            this.loginBlockedTries = value;
        }
    }

    /// <summary>
    /// Gets or sets the login blocked time.
    /// </summary>
    /// <value>The login blocked time.</value>
    public int LoginBlockedTime
    {
        get
        {
            // Declared default is 1. A payload without this member yields 0 instead.
            return this.loginBlockedTime;
        }

        set
        {
            this.loginBlockedTime = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance has log-off after wrong esign.
    /// </summary>
    /// <value><c>true</c> if this instance has log-off after wrong esign; otherwise, <c>false</c>.</value>
    public bool HasLoggoffWrongEsign
    {
        get
        {
            return this.hasLoggoffWrongEsign;
        }

        set
        {
            this.hasLoggoffWrongEsign = value;
        }
    }

    /// <summary>
    /// Gets or sets the number of login log-off tries after wrong e-sign.
    /// </summary>
    /// <value>The log-off wrong esign tries.</value>
    public int LoggofWrongEsignTries
    {
        get
        {
            // Declared default is 3. The setter accepts any int unchecked.
            return this.loggofWrongEsignTries;
        }

        set
        {
            // The serialized name keeps the spelling "LoggofWrongEsignTries". Renaming the field
            // or the DataMember name breaks reading settings that were saved earlier.
            this.loggofWrongEsignTries = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance has password upper case.
    /// </summary>
    /// <value><c>true</c> if this instance has password upper case; otherwise, <c>false</c>.</value>
    public bool HasPasswordUpperCase
    {
        get
        {
            return this.hasPasswordUpperCase;
        }

        set
        {
            this.hasPasswordUpperCase = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance has password lower case.
    /// </summary>
    /// <value><c>true</c> if this instance has password lower case; otherwise, <c>false</c>.</value>
    public bool HasPasswordLowerCase
    {
        get
        {
            return this.hasPasswordLowerCase;
        }

        set
        {
            this.hasPasswordLowerCase = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance has password with numbers.
    /// </summary>
    /// <value><c>true</c> if this instance has password numbers; otherwise, <c>false</c>.</value>
    public bool HasPasswordNumbers
    {
        get
        {
            return this.hasPasswordNumbers;
        }

        set
        {
            this.hasPasswordNumbers = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance has password special characters.
    /// </summary>
    /// <value><c>true</c> if this instance has password special characters; otherwise, <c>false</c>.</value>
    public bool HasPasswordSpecialCharacters
    {
        get
        {
            return this.hasPasswordSpecialCharacters;
        }

        set
        {
            this.hasPasswordSpecialCharacters = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance has password of minimum length.
    /// </summary>
    /// <value><c>true</c> if this instance has password minimum length; otherwise, <c>false</c>.</value>
    public bool HasPasswordMinLength
    {
        get
        {
            return this.hasPasswordMinLength;
        }

        set
        {
            this.hasPasswordMinLength = value;
        }
    }

    /// <summary>
    /// Gets or sets the minimum length of the password.
    /// </summary>
    /// <value>The minimum length of the password.</value>
    public int PasswordMinLength
    {
        get
        {
            // Declared default is 8. The value is honoured only when HasPasswordMinLength is true,
            // and zero or negative values are accepted as is.
            return this.passwordMinLength;
        }

        set
        {
            // No lower or upper bound is applied here, so callers must validate the value.
            this.passwordMinLength = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance has expiration period.
    /// </summary>
    /// <value><c>true</c> if this instance has expiration period; otherwise, <c>false</c>.</value>
    public bool HasExpirationPeriod
    {
        get
        {
            return this.hasExpirationPeriod;
        }

        set
        {
            this.hasExpirationPeriod = value;
        }
    }

    /// <summary>
    /// Gets or sets the expiration period days.
    /// </summary>
    /// <value>The expiration period days.</value>
    public int ExpirationPeriodDays
    {
        get
        {
            // Declared default is 1. A deserialized instance missing this member yields 0.
            return this.expirationPeriodDays;
        }

        set
        {
            this.expirationPeriodDays = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance has first login changed.
    /// </summary>
    /// <value><c>true</c> if this instance has first login changed; otherwise, <c>false</c>.</value>
    public bool HasFirstLoginChanged
    {
        get
        {
            // This flag has no numeric companion. On its own it enables the rule.
            return this.hasFirstLoginChanged;
        }

        set
        {
            this.hasFirstLoginChanged = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance has repeat password last.
    /// </summary>
    /// <value><c>true</c> if this instance has repeat password last; otherwise, <c>false</c>.</value>
    public bool HasRepeatPasswordLast
    {
        get
        {
            return this.hasRepeatPasswordLast;
        }

        set
        {
            this.hasRepeatPasswordLast = value;
        }
    }

    /// <summary>
    /// Gets or sets the repeat password last.
    /// </summary>
    /// <value>The repeat password last.</value>
    public int RepeatPasswordLast
    {
        get
        {
            // Declared default is 5. This is read alongside HasRepeatPasswordLast, and a value of
            // 0 passes through unchecked.
            return this.repeatPasswordLast;
        }

        set
        {
            // Any int is stored as given. Validation, if needed, belongs to the caller.
            this.repeatPasswordLast = value;
        }
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
        // Passing true marks this as an explicit call rather than a finalizer call. This class
        // holds no resources itself, so the call only records that the instance has been disposed.
        this.Dispose(true);
        // Having already run the disposal path, this tells the runtime not to finalize the object
        // again. That matters for a derived type that adds a finalizer.
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected virtual void Dispose(bool disposing)
    {
        // The flag makes repeated calls harmless: only the first call changes state, and later
        // calls do nothing. Derived classes that override this should check the same flag and call
        // the base method so their cleanup also runs only once.
        if (!this.disposed)
        {
            // Nothing here blocks use after disposal. The properties still read and write normally
            // once this flag is set.
            this.disposed = true;
        }
    }
}
