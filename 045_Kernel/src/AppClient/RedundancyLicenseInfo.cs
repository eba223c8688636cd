/*
 * Holds redundancy license data as two counts and two strings, each read and written through a
 * plain property that stores the value without checking it.
 */
namespace Kernel.AppClient;

public class RedundancyLicenseInfo
{
    private long numberOfTags;
    private long numberOfClients;
    private string licenseType;
    private string licenseVersion;

    #region Constructors and Destructor

    /// <summary>
    /// Sets nothing, so both counts read 0 and both strings read null until a caller assigns them.
    /// </summary>
    public RedundancyLicenseInfo()
    {
    }

    #endregion

    #region Public Properties

    public long NumberOfTags
    {
        get => numberOfTags;
        set => numberOfTags = value;
    }

    public long NumberOfClients
    {
        get => numberOfClients;
        set => numberOfClients = value;
    }

    public string LicenseType
    {
        get => licenseType;
        set => licenseType = value;
    }

    public string LicenseVersion
    {
        get => licenseVersion;
        set => licenseVersion = value;
    }

    #endregion
}
