namespace LansaNix.Binding
{
  using LansaNix.Mobile;
  using System;

  /// <summary>
  /// A value from the page that cannot be read as the type asked for. The message holds {0} where
  /// the argument's index goes.
  /// </summary>
  internal class BindingException : Exception
  {
    internal ScriptCallErrorType Error;

    internal BindingException(ScriptCallErrorType error, string message)
      : base(message)
    {
      Error = error;
    }
  }
}
