namespace LansaNix.Binding
{
  using System.IO;

  /// <summary>
  /// Provides a scope for method look ahead.
  /// The class provides disposed into the using context.
  /// </summary>
  internal class StreamLookAhead : System.IDisposable
  {
    /// <summary>
    /// Captured once at construction. Reads inside the using scope move Stream.Position, and
    /// Dispose puts it back here.
    /// </summary>
    private long InitialPosition;
    private Stream Stream;
    private bool Disposed;

    /// <summary>
    /// Initializes a new instance of the <see cref="StreamLookAhead"/> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    internal StreamLookAhead(Stream stream)
    {
      this.Stream = stream;
      // Reading Position requires a seekable stream; a non-seekable one throws here.
      this.InitialPosition = stream.Position;
      this.Disposed = false;
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true /* Disposing */);
      System.GC.SuppressFinalize(this); // No need to finalize this class
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources. If the object is being disposed,
    /// the stream position is reset to the initial position.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected virtual void Dispose(bool disposing)
    {
      // Only the first explicit Dispose restores the position. Later calls do nothing, so reads
      // made after it are not rewound.
      if (disposing && !this.Disposed)
      {
        this.Stream.Position = this.InitialPosition;
        this.Disposed = true;
      }
    }
  }
}
