/*
 * Exposes recipe operations over gRPC by forwarding each request to the static RecipeUtil helpers
 * and wrapping the result in the matching reply. Save, Load and their Ex variants pass the
 * request's Recipe value, plus Path for the Ex variants, straight through with no error handling,
 * so a failure reaches the client as a gRPC error. Most other calls catch exceptions, log them
 * through RuntimeLogger as client-script errors and return a default reply, such as false or an
 * empty list. The four Sync variants only check the platform: on Linux they hand off to
 * LinuxHelper, and on every path they report false.
 */
using System.Runtime.InteropServices;
using ConfigSuite.ProjectSettings;
using Grpc.Core;
using GrpcProto.Protos;
using Kernel.Helpers;
using Kernel.Messages;
using RecipeEditor;
using RecipeEditor.Utils;

namespace GrpcService.Services;

public class RecipeService : Recipes.RecipesBase
{
    private readonly ILogger<RecipeService> _logger;

    public RecipeService(ILogger<RecipeService> logger)
    {
        _logger = logger;
    }
    
    public override Task<SaveReply> Save(SaveRequest request, ServerCallContext context)
    {
        // There is no try/catch here, so an exception from RecipeUtil.Save propagates and the
        // client gets a failed call instead of an empty SaveReply.
        RecipeUtil.Save(request.Recipe);
        return Task.FromResult(new SaveReply());
    }
    
    public override Task<SaveExReply> SaveEx(SaveExRequest request, ServerCallContext context)
    {
        // Same as Save, except that request.Path is passed as a second argument to
        // RecipeUtil.Save.
        RecipeUtil.Save(request.Recipe, request.Path);
        return Task.FromResult(new SaveExReply());
    }
    
    public override Task<LoadReply> Load(LoadRequest request, ServerCallContext context)
    {
        RecipeUtil.Load(request.Recipe);
        return Task.FromResult(new LoadReply());
    }
    
    public override Task<LoadExReply> LoadEx(LoadExRequest request, ServerCallContext context)
    {
        RecipeUtil.Load(request.Recipe, request.Path);
        return Task.FromResult(new LoadExReply());
    }

    public override Task<SaveSyncReply> SaveSync(SaveSyncRequest request, ServerCallContext context)
    {
        // hasSaved is never set to true in this method, so the reply's HasSaved is false on every
        // platform.
        var hasSaved = false;
        try
        {
            // Throwing and catching at once sends the Linux case into the handler below, which
            // receives a label naming the unsupported call.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                throw new NotImplementedException();
        }
        catch (NotImplementedException)
        {
            hasSaved = false;
            LinuxHelper.HandleLinuxNotImplementedException("SVRecipe.SaveSync()");
        }
        
        return Task.FromResult(new SaveSyncReply
        {
            HasSaved = hasSaved,
        });
    }
    
    public override Task<SaveExSyncReply> SaveExSync(SaveExSyncRequest request, ServerCallContext context)
    {
        var hasSaved = false;
        try
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                throw new NotImplementedException();
        }
        catch (NotImplementedException)
        {
            LinuxHelper.HandleLinuxNotImplementedException("SVRecipe.SaveExSync()");
            hasSaved = false;
        }
        catch (Exception ex)
        {
            // Any other exception is logged with the client-script source, and the result stays
            // false.
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.ClientScript, ex);
            hasSaved = false;
        }

        return Task.FromResult(new SaveExSyncReply
        {
            HasSaved = hasSaved,
        });
    }
    
    public override Task<LoadSyncReply> LoadSync(LoadSyncRequest request, ServerCallContext context)
    {
        // Mirrors SaveExSync for loading: Linux goes to LinuxHelper with its own label, other
        // exceptions are logged, and HasLoaded comes back false.
        var hasLoaded = false;
        try
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                throw new NotImplementedException();
        }
        catch (NotImplementedException)
        {
            LinuxHelper.HandleLinuxNotImplementedException("SVRecipe.LoadSync()");
            hasLoaded = false;
        }
        catch (Exception ex)
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.ClientScript, ex);
            hasLoaded = false;
        }
        
        return Task.FromResult(new LoadSyncReply
        {
            HasLoaded = hasLoaded,
        });
    }
    
    public override Task<LoadExSyncReply> LoadExSync(LoadExSyncRequest request, ServerCallContext context)
    {
        var hasLoaded = false;
        try
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                throw new NotImplementedException();
        }
        catch (NotImplementedException)
        {
            LinuxHelper.HandleLinuxNotImplementedException("SVRecipe.LoadExSync()");
            hasLoaded = false;
        }
        catch (Exception ex)
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.ClientScript, ex);
            hasLoaded = false;
        }
        
        return Task.FromResult(new LoadExSyncReply
        {
            HasLoaded = hasLoaded,
        });
    }
    
    public override Task<CreateRecipeReply> CreateRecipe(CreateRecipeRequest request, ServerCallContext context)
    {
        var hasCreated = false;
        try
        {
            // Converts the protobuf enum to RecipeSaveMode by member name via ToString. If
            // RecipeSaveMode has no member with that name, Enum.Parse throws ArgumentException,
            // which the catch logs, and HasCreated is false.
            var saveMode = (RecipeSaveMode)Enum.Parse(typeof(RecipeSaveMode), request.SaveMode.ToString());
            // The repeated Tags field is copied into an array before the call, and IsRelativePath
            // is passed through unchanged with RpfPath.
            hasCreated = RecipeUtil.CreateRecipe(request.RecipeName, request.RpfPath, saveMode, request.Tags.ToArray(), request.IsRelativePath);
        }
        catch (Exception ex)
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.ClientScript, ex);
            hasCreated = false;
        }

        return Task.FromResult(new CreateRecipeReply
        {
            HasCreated = hasCreated,
        });
    }
    
    public override Task<RemoveRecipeReply> RemoveRecipe(RemoveRecipeRequest request, ServerCallContext context)
    {
        var hasRemoved = false;
        try
        {
            // The reply carries RecipeUtil's own boolean result; if an exception is thrown, it is
            // logged and the reply reports false.
            hasRemoved = RecipeUtil.RemoveRecipe(request.RecipeName);
        }
        catch (Exception ex)
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.ClientScript, ex);
            hasRemoved = false;
        }

        return Task.FromResult(new RemoveRecipeReply
        {
            HasRemoved = hasRemoved,
        });
    }
    
    public override Task<GetRecipeTagsReply> GetRecipeTags(GetRecipeTagsRequest request, ServerCallContext context)
    {
        // Starts as an empty list, so a failed lookup still returns a valid reply with no tags.
        var tags = new List<string>();
        try
        {
            tags = RecipeUtil.GetRecipeTags(request.RecipeName);
        }
        catch (Exception ex)
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.ClientScript, ex);
        }

        // The collection initializer adds every tag to the repeated Tags field, which in generated
        // protobuf code is read-only and cannot be assigned.
        return Task.FromResult(new GetRecipeTagsReply
        {
            Tags = { tags },
        });
    }
    
    public override Task<AppendTagsToRecipeReply> AppendTagsToRecipe(AppendTagsToRecipeRequest request, ServerCallContext context)
    {
        try
        {
            // request.Tags is copied into a new List<string> for RecipeUtil. Errors are logged,
            // and the empty reply is sent either way.
            RecipeUtil.AppendTagsToRecipe(request.RecipeName, new List<string>(request.Tags));
        }
        catch (Exception ex)
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.ClientScript, ex);
        }

        return Task.FromResult(new AppendTagsToRecipeReply());
    }
    
    public override Task<RemoveTagsFromRecipeReply> RemoveTagsFromRecipe(RemoveTagsFromRecipeRequest request, ServerCallContext context)
    {
        try
        {
            RecipeUtil.RemoveTagsFromRecipe(request.RecipeName, new List<string>(request.Tags));
        }
        catch (Exception ex)
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.ClientScript, ex);
        }

        return Task.FromResult(new RemoveTagsFromRecipeReply());
    }
    
    public override Task<ReplaceTagsFromRecipeReply> ReplaceTagsFromRecipe(ReplaceTagsFromRecipeRequest request, ServerCallContext context)
    {
        try
        {
            RecipeUtil.ReplaceTagsFromRecipe(request.RecipeName, new List<string>(request.Tags));
        }
        catch (Exception ex)
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.ClientScript, ex);
        }

        return Task.FromResult(new ReplaceTagsFromRecipeReply());
    }
    
    public override Task<GetRecipeNamesReply> GetRecipeNames(GetRecipeNamesRequest request, ServerCallContext context)
    {
        var names = new List<string>();
        try
        {
            // Names are looked up for the folder given in the request; on error, the initial empty
            // list is returned.
            names = RecipeUtil.GetRecipeNames(request.FolderName);
        }
        catch (Exception ex)
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.ClientScript, ex);
        }

        return Task.FromResult(new GetRecipeNamesReply
        {
            Names = { names },
        });
    }
    
    public override Task<GetRecipeHeaderReply> GetRecipeHeader(GetRecipeHeaderRequest request, ServerCallContext context)
    {
        // Unlike the other lookups, this call is not wrapped in try/catch, so an exception from
        // GetRecipeHeader surfaces as a failed gRPC call. Every entry of the returned collection
        // is added to the repeated HeaderRecipe field.
        var header = RecipeUtil.GetRecipeHeader(request.RecipeName);

        return Task.FromResult(new GetRecipeHeaderReply
        {
            HeaderRecipe = { header },
        });
    }
}
