namespace Kernel.Helpers
{
  /// <summary>
  /// Item access rights; None is last, so it is not the default value.
  /// </summary>
  public enum EnumOpcAccess
  {
    Read,
    Write,
    ReadWrite,
    None,        
  }
}
