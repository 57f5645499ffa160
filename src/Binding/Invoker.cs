namespace LansaNix.Binding
{
  using LansaNix.Mobile;
  using System;
  using System.Linq;

  /// <summary>
  /// Adapts an ordinary delegate: each wire argument is read as the type of its parameter.
  /// </summary>
  internal class Invoker
  {
    Binder Binder;
    Delegate Callback;
    Type[] ParameterTypes;

    internal Invoker(Binder binder, Delegate callback)
    {
      Binder = binder;
      Callback = callback;
      ParameterTypes = callback.Method.GetParameters().Select(parameter => parameter.ParameterType).ToArray();
    }

    internal void Invoke(IntPtr data, double id)
    {
      Importer importer = Binder.GetImporter(data);
      int length = importer.BeginArgumentList();
      var arguments = new object[ParameterTypes.Length];
      bool valid = true;

      for (int i = 0; i < ParameterTypes.Length; i++)
      {
        if (i >= length)
        {
          Binder.InvalidArgument(ScriptCallErrorType.SCE_ArgumentType, string.Format("Argument {0} is missing", i + 1));
          valid = false;
          break;
        }
        try
        {
          arguments[i] = importer.Read(ParameterTypes[i]);
        }
        catch (BindingException exception)
        {
          Binder.InvalidArgument(exception.Error, string.Format(exception.Message, i + 1));
          valid = false;
        }
      }

      ExecuteAndSendResult(Binder, Callback, arguments, id, valid, Callback.Method.ReturnType != typeof(void));
    }

    /// <summary>
    /// Runs each handler of the delegate when the arguments were valid and, where the page asked
    /// for a result (id other than 0), sends the last handler's return value, or null when
    /// hasResult is false.
    /// </summary>
    internal static void ExecuteAndSendResult(Binder binder, Delegate callback, object[] arguments, double id, bool valid, bool hasResult)
    {
      if (!valid)
      {
        return;
      }
      object result = null;
      foreach (Delegate handler in callback.GetInvocationList())
      {
        result = handler.DynamicInvoke(arguments);
      }
      if (id != 0)
      {
        Exporter exporter = binder.GetExporter();
        exporter.Export(hasResult ? result : null);
        binder.RawBinder.RawResult(exporter.GetBytesCount(), exporter.GetBytes());
      }
    }
  }
}
