/*
 * Splits a path into root, directory, file name and extension using System.IO.Path, returning each
 * through a ref parameter.
 */
using System.IO;

namespace NetToolKit;

public class NetFile
{
    public static void SplitPath(string sPath, ref string refDrive, ref string refDir, ref string refFname, ref string refExt)
    {
        refDrive = Path.GetPathRoot(sPath);
        refDir = Path.GetDirectoryName(sPath);
        refFname = Path.GetFileName(sPath);
        refExt = Path.GetExtension(sPath);
    }
}
