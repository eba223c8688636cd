/*
 * Declares two mutable value types, each pairing string fields with a uint id.
 */
namespace DorvaRex;

public struct DatablockInfo
{
    public string name;
    public uint id;
}

public struct TagInfo
{
    public string symbolicAdd;
    public string absoluteAdd;
    public uint id;
}
