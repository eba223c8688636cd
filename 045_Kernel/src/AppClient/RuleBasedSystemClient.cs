/*
 * Wraps a rule-based-system gRPC service in static, blocking calls that return plain integers or
 * lists. Every method goes through the lazily built Client property, sends one request and unwraps
 * the response's Result field. All methods share the cached stub. Any exception clears it, so the
 * next call builds a fresh channel; the error is then logged under the RuleBasedSystemAdvanced
 * source and the method returns -1, or null for GetAssertions. A -1 from a failed call cannot be
 * told apart from a -1 that the service itself returns.
 */
namespace Kernel.AppClient;

public class RuleBasedSystemClient
{
    /// <summary>
    /// Holds the cached stub. It is null until first use and is set back to null by every catch
    /// block below.
    /// </summary>
    private static GrpcProto.Protos.RuleBasedSystem.RuleBasedSystemClient? _client;

    public static GrpcProto.Protos.RuleBasedSystem.RuleBasedSystemClient Client
    {
        get
        {
            // Rebuilding the stub here after a catch has reset the field is what gives each method
            // a new channel on its next call: if call 1 fails and nulls the field, call 2 builds a
            // new channel.
            if (_client == null)
                _client = new GrpcProto.Protos.RuleBasedSystem.RuleBasedSystemClient(Kernel.Helpers.GrpcCertificateHelper.CreateGrpcChannel(false));
            return _client;
        }
    }

    public static int RunFlowchart(string ruleSetName)
    {
        int iRetCode = 0;
        try
        {
            // This synchronous stub call blocks until the reply arrives, with no deadline passed.
            // The service's integer Result is returned as it is.
            iRetCode = Client.RunFlowchart(new GrpcProto.Protos.RunFlowchartRequest
            {
                FlowchartName = ruleSetName
            }).Result;
        }
        catch (Exception ex)
        {
            // Dropping the stub makes the next Client access create a new channel instead of
            // reusing the one that just failed.
            _client = null;
            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Messages.RuntimeSource.RuleBasedSystemAdvanced, "RuleBasedSystemClient.RunFlowchart exception:" + ex.Message);
            iRetCode = -1;
        }

        return iRetCode;
    }

    public static int RunAllFlowcharts(string ruleSetName)
    {
        int iRetCode = 0;
        try
        {
            // A null name is replaced by an empty string because generated protobuf string setters
            // reject null. RunFlowchart and StopFlowchart pass the name unchecked, so a null there
            // throws inside the try and comes back as -1.
            iRetCode = Client.RunAllFlowcharts(new GrpcProto.Protos.RunAllFlowchartsRequest
            {
                RuleSetName = ruleSetName ?? ""
            }).Result;
        }
        catch (Exception ex)
        {
            _client = null;
            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Messages.RuntimeSource.RuleBasedSystemAdvanced, "RuleBasedSystemClient.RunAllFlowcharts exception:" + ex.Message);
            iRetCode = -1;
        }

        return iRetCode;
    }

    public static int StopFlowchart(string ruleSetName)
    {
        int iRetCode = 0;
        try
        {
            iRetCode = Client.StopFlowchart(new GrpcProto.Protos.StopFlowchartRequest
            {
                FlowchartName = ruleSetName
            }).Result;
        }
        catch (Exception ex)
        {
            _client = null;
            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Messages.RuntimeSource.RuleBasedSystemAdvanced, "RuleBasedSystemClient.StopFlowchart exception:" + ex.Message);
            iRetCode = -1;
        }

        return iRetCode;
    }

    public static int StopAllFlowcharts(string ruleSetName)
    {
        int iRetCode = 0;
        try
        {
            iRetCode = Client.StopAllFlowcharts(new GrpcProto.Protos.StopAllFlowchartsRequest
            {
                RuleSetName = ruleSetName ?? ""
            }).Result;
        }
        catch (Exception ex)
        {
            _client = null;
            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Messages.RuntimeSource.RuleBasedSystemAdvanced, "RuleBasedSystemClient.StopAllFlowcharts exception:" + ex.Message);
            iRetCode = -1;
        }

        return iRetCode;
    }

    public static int ResetAssertions(string ruleSetName)
    {
        int iRetCode = 0;
        try
        {
            iRetCode = Client.ResetAssertions(new GrpcProto.Protos.ResetAssertionsRequest
            {
                RuleSetName = ruleSetName
            }).Result;
        }
        catch (Exception ex)
        {
            _client = null;
            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Messages.RuntimeSource.RuleBasedSystemAdvanced, "RuleBasedSystemClient.ResetAssertions exception:" + ex.Message);
            iRetCode = -1;
        }

        return iRetCode;
    }

    public static int InsertAssertions(string ruleSetName, List<string> assertions)
    {
        try
        {
            // A null list becomes empty so the repeated-field Add below does not throw. An empty
            // list sends a request that has no assertions.
            assertions ??= new List<string>();

            // The collection initializer calls Add on the request's repeated field, appending
            // every string from the list in order.
            return Client.InsertAssertions(new GrpcProto.Protos.InsertAssertionsRequest
                {
                    RuleSetName = ruleSetName,
                    Assertions = { assertions }
                })
                .Result;
        }
        catch (Exception ex)
        {
            _client = null;
            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Messages.RuntimeSource.RuleBasedSystemAdvanced, "RuleBasedSystemClient.InsertAssertions exception:" + ex.Message);
            return -1;
        }
    }

    public static int DeleteAssertions(string ruleSetName, List<string> assertions)
    {
        try
        {
            // This is the same null guard as in InsertAssertions, for the same reason.
            assertions ??= new List<string>();

            return Client.DeleteAssertions(new GrpcProto.Protos.DeleteAssertionsRequest
                {
                    RuleSetName = ruleSetName,
                    Assertions = { assertions }
                })
                .Result;
        }
        catch (Exception ex)
        {
            _client = null;
            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Messages.RuntimeSource.RuleBasedSystemAdvanced, "RuleBasedSystemClient.DeleteAssertions exception:" + ex.Message);
            return -1;
        }
    }

    public static int DeleteAssertionsContaining(string ruleSetName, string filter)
    {
        int iRetCode = 0;
        try
        {
            // The filter is sent as given, including null, which the setter rejects and the catch
            // turns into -1; any matching is done by the service.
            iRetCode = Client.DeleteAssertionsContaining(new GrpcProto.Protos.DeleteAssertionsContainingRequest
            {
                RuleSetName = ruleSetName,
                Filter = filter
            }).Result;
        }
        catch (Exception ex)
        {
            _client = null;
            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Messages.RuntimeSource.RuleBasedSystemAdvanced, "RuleBasedSystemClient.DeleteAssertionsContaining exception:" + ex.Message);
            iRetCode = -1;
        }

        return iRetCode;
    }

    public static List<string>? GetAssertions(string ruleSetName)
    {
        try
        {
            // ToList turns the response's repeated field into a new List. An empty result
            // therefore gives an empty list, and only a failed call returns null.
            return Client.GetAssertions(new GrpcProto.Protos.GetAssertionsRequest
                {
                    RuleSetName = ruleSetName
                })
                .Result.ToList();
        }
        catch (Exception ex)
        {
            _client = null;
            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Messages.RuntimeSource.RuleBasedSystemAdvanced, "RuleBasedSystemClient.GetAssertions exception:" + ex.Message);
            return null;
        }
    }
}
