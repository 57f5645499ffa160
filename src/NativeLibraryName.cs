namespace LansaNix
{
  /// <summary>
  /// Name of the native library for use in DllImport declarations
  /// </summary>
  internal class NativeLibraryName
  {
    /// <summary>
    /// "__Internal" makes Mono resolve DllImport against the main executable, as needed when native
    /// code is linked statically.
    /// </summary>
    internal const string Name = "__Internal";
  }
}
