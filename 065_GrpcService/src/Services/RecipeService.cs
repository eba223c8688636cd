/*
 * Exposes recipe operations over gRPC by passing each request to RecipeUtil and wrapping its
 * result in a reply. The plain Save and Load calls start their work without waiting and reply
 * empty at once. The Sync variants wait and report a success flag, and they refuse to run on
 * Linux. Most handlers log exceptions through RuntimeLogger and reply with false or an empty
 * result instead of failing the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ConfigSuite.ProjectSettings;
using Grpc.Core;
using GrpcProto.Protos;
using Kernel.Helpers;
using Kernel.Messages;
using Microsoft.Extensions.Logging;
using RecipeEditor;
using RecipeEditor.Utils;
using ServiceCommonTypes;
using ZentaDex.Libs;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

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
#pragma warning disable 4014
        RecipeUtil.Save(request.Recipe);
#pragma warning restore 4014
        return Task.FromResult(new SaveReply());
    }

    /// <summary>
    /// Uses the same non-awaited pattern as Save, with the target path taken from the request.
    /// </summary>
    public override Task<SaveExReply> SaveEx(SaveExRequest request, ServerCallContext context)
    {
#pragma warning disable 4014
        RecipeUtil.Save(request.Recipe, request.Path);
#pragma warning restore 4014
        return Task.FromResult(new SaveExReply());
    }

    /// <summary>
    /// Starts the load without awaiting it, so the reply says nothing about whether loading
    /// succeeded.
    /// </summary>
    public override Task<LoadReply> Load(LoadRequest request, ServerCallContext context)
    {
#pragma warning disable 4014
        RecipeUtil.Load(request.Recipe);
#pragma warning restore 4014
        return Task.FromResult(new LoadReply());
    }

    /// <summary>
    /// Works like Load, but reads from the path given in the request.
    /// </summary>
    public override Task<LoadExReply> LoadEx(LoadExRequest request, ServerCallContext context)
    {
#pragma warning disable 4014
        RecipeUtil.Load(request.Recipe, request.Path);
#pragma warning restore 4014
        return Task.FromResult(new LoadExReply());
    }

    /// <summary>
    /// Blocks until RecipeUtil.SaveAndWait finishes and returns its flag. On Linux the method
    /// throws NotImplementedException itself, so the catch passes the call label to LinuxHelper and
    /// replies false. A NotImplementedException from SaveAndWait on other platforms takes the same
    /// path. Any other exception escapes the handler because it has no general catch, unlike
    /// SaveExSync.
    /// </summary>
    public override Task<SaveSyncReply> SaveSync(SaveSyncRequest request, ServerCallContext context)
    {
        var hasSaved = false;

        try
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                throw new NotImplementedException();
            hasSaved = RecipeUtil.SaveAndWait(request.Recipe);
        }
        catch (NotImplementedException)
        {
            hasSaved = false;
            LinuxHelper.HandleLinuxNotImplementedException($"{nameof(SVRecipe)}.{nameof(SaveSync)}()");
        }

        return Task.FromResult(new SaveSyncReply { HasSaved = hasSaved });
    }

    /// <summary>
    /// Works like SaveSync, but also catches every other exception, logs it as a Recipe error and
    /// replies HasSaved false.
    /// </summary>
    public override Task<SaveExSyncReply> SaveExSync(SaveExSyncRequest request, ServerCallContext context)
    {
        var hasSaved = false;

        try
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                throw new NotImplementedException();
            hasSaved = RecipeUtil.SaveAndWait(request.Recipe, request.Path);
        }
        catch (NotImplementedException)
        {
            LinuxHelper.HandleLinuxNotImplementedException($"{nameof(SVRecipe)}.{nameof(SaveExSync)}()");
            hasSaved = false;
        }
        catch (Exception e)
        {
            RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipe, e);
            hasSaved = false;
        }

        return Task.FromResult(new SaveExSyncReply { HasSaved = hasSaved });
    }

    /// <summary>
    /// Uses the same Linux refusal and error logging as SaveExSync; HasLoaded is false on any
    /// failure.
    /// </summary>
    public override Task<LoadSyncReply> LoadSync(LoadSyncRequest request, ServerCallContext context)
    {
        var hasLoaded = false;

        try
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                throw new NotImplementedException();
            hasLoaded = RecipeUtil.LoadSync(request.Recipe);
        }
        catch (NotImplementedException)
        {
            LinuxHelper.HandleLinuxNotImplementedException($"{nameof(SVRecipe)}.{nameof(LoadSync)}()");
            hasLoaded = false;
        }
        catch (Exception e)
        {
            RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipe, e);
            hasLoaded = false;
        }

        return Task.FromResult(new LoadSyncReply { HasLoaded = hasLoaded });
    }

    /// <summary>
    /// Works like LoadSync, but uses the request path through RecipeUtil.LoadExSync.
    /// </summary>
    public override Task<LoadExSyncReply> LoadExSync(LoadExSyncRequest request, ServerCallContext context)
    {
        var hasLoaded = false;

        try
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                throw new NotImplementedException();
            hasLoaded = RecipeUtil.LoadExSync(request.Recipe, request.Path);
        }
        catch (NotImplementedException)
        {
            LinuxHelper.HandleLinuxNotImplementedException($"{nameof(SVRecipe)}.{nameof(LoadExSync)}()");
            hasLoaded = false;
        }
        catch (Exception e)
        {
            RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipe, e);
            hasLoaded = false;
        }

        return Task.FromResult(new LoadExSyncReply { HasLoaded = hasLoaded });
    }

    public override Task<CreateRecipeReply> CreateRecipe(CreateRecipeRequest request, ServerCallContext context)
    {
        bool hasCreated;

        try
        {
            // Maps the proto enum to RecipeSaveMode by member name, not by numeric value. If a
            // proto value has no RecipeSaveMode member of the same name, Enum.Parse throws, and
            // the catch below turns that into HasCreated false.
            var saveMode = (RecipeSaveMode)Enum.Parse(typeof(RecipeSaveMode), request.SaveMode.ToString());
            hasCreated = RecipeUtil.CreateRecipe(request.RecipeName, request.RpfPath, saveMode,
                request.Tags.ToArray(), request.IsRelativePath);
        }
        catch (Exception e)
        {
            RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipe, e);
            hasCreated = false;
        }

        return Task.FromResult(new CreateRecipeReply { HasCreated = hasCreated });
    }

    /// <summary>
    /// Returns RecipeUtil's flag, or false after logging if removal throws.
    /// </summary>
    public override Task<RemoveRecipeReply> RemoveRecipe(RemoveRecipeRequest request, ServerCallContext context)
    {
        bool hasRemoved;

        try
        {
            hasRemoved = RecipeUtil.RemoveRecipe(request.RecipeName);
        }
        catch (Exception e)
        {
            RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipe, e);
            hasRemoved = false;
        }

        return Task.FromResult(new RemoveRecipeReply { HasRemoved = hasRemoved });
    }

    public override Task<GetRecipeTagsReply> GetRecipeTags(GetRecipeTagsRequest request, ServerCallContext context)
    {
        // Starts empty so that a failure in RecipeUtil.GetRecipeTags, which is only logged,
        // returns an empty tag list instead of an error.
        List<string> tags = new List<string>();

        try
        {
            tags = RecipeUtil.GetRecipeTags(request.RecipeName);
        }
        catch (Exception e)
        {
            RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipe, e);
        }

        return Task.FromResult(new GetRecipeTagsReply { Tags = { tags } });
    }

    /// <summary>
    /// Returns an empty reply whether or not appending succeeded. Failures are only logged, so the
    /// caller cannot tell them from success.
    /// </summary>
    public override Task<AppendTagsToRecipeReply> AppendTagsToRecipe(AppendTagsToRecipeRequest request,
        ServerCallContext context)
    {
        try
        {
            RecipeUtil.AppendTagsToRecipe(request.RecipeName, new List<string>(request.Tags));
        }
        catch (Exception e)
        {
            RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipe, e);
        }

        return Task.FromResult(new AppendTagsToRecipeReply());
    }

    /// <summary>
    /// Reports failures the same way as AppendTagsToRecipe: logged only, with an empty reply.
    /// </summary>
    public override Task<RemoveTagsFromRecipeReply> RemoveTagsFromRecipe(RemoveTagsFromRecipeRequest request,
        ServerCallContext context)
    {
        try
        {
            RecipeUtil.RemoveTagsFromRecipe(request.RecipeName, new List<string>(request.Tags));
        }
        catch (Exception e)
        {
            RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipe, e);
        }

        return Task.FromResult(new RemoveTagsFromRecipeReply());
    }

    /// <summary>
    /// Reports failures the same way as AppendTagsToRecipe: logged only, with an empty reply.
    /// </summary>
    public override Task<ReplaceTagsFromRecipeReply> ReplaceTagsFromRecipe(ReplaceTagsFromRecipeRequest request,
        ServerCallContext context)
    {
        try
        {
            RecipeUtil.ReplaceTagsFromRecipe(request.RecipeName, new List<string>(request.Tags));
        }
        catch (Exception e)
        {
            RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipe, e);
        }

        return Task.FromResult(new ReplaceTagsFromRecipeReply());
    }

    public override Task<GetRecipeNamesReply> GetRecipeNames(GetRecipeNamesRequest request, ServerCallContext context)
    {
        // Starts empty, so a logged failure returns no names instead of failing the call.
        List<string> names = new List<string>();

        try
        {
            names = RecipeUtil.GetRecipeNames(request.FolderName);
        }
        catch (Exception e)
        {
            RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Recipe, e);
        }

        return Task.FromResult(new GetRecipeNamesReply { Names = { names } });
    }

    /// <summary>
    /// Unlike the other query handlers, this one has no try/catch. An exception from
    /// RecipeUtil.GetRecipeHeader fails the gRPC call instead of returning an empty header.
    /// </summary>
    public override Task<GetRecipeHeaderReply> GetRecipeHeader(GetRecipeHeaderRequest request,
        ServerCallContext context)
    {
        var names = RecipeUtil.GetRecipeHeader(request.RecipeName);

        return Task.FromResult(new GetRecipeHeaderReply { HeaderRecipe = { names } });
    }
}
