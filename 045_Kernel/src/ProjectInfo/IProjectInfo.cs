/*
 * Declares a read-only project identity: name, GUID and integer version.
 */
using System;

namespace Kernel.ProjectInfo
{
    public interface IProjectInfo
    {
        String ProjectName { get; }
        Guid ProjectID { get; }
        int ProjectVersion { get; }
    }
}
