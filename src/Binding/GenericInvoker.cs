/*
 * Adapts a callback of shape (string, Value[]) to calls that arrive as a serialized argument list.
 * The constructor rejects any other signature. Invoke decodes the first argument as a string and
 * every remaining one as a Value, then hands both to Invoker.ExecuteAndSendResult together with
 * the call id.
 */
namespace LansaNix.Binding
{
  using LansaNix.Mobile.Binding;
  using System;
  using System.Linq;

  internal class GenericInvoker
  {
    Delegate Callback;
    Binder Binder;
    object[] Arguments;
    /// <summary>
    /// Static and filled by the first construction, so every instance compares against the same
    /// array.
    /// </summary>
    static Type[] GenericSignature;

    internal GenericInvoker(Binder binder, Delegate callback)
    {
      this.Binder = binder;
      Callback = callback;
      Arguments = new object[2];

      if (GenericSignature == null)
      {
        GenericSignature = new Type[]
        {
          typeof(string),
          typeof(Value[])
        };
      }
      var ParameterTypes = Callback.Method.GetParameters().Select(parameter => parameter.ParameterType);

      // SequenceEqual checks both order and exact types, so (Value[], string) or an extra
      // parameter is rejected.
      if (!ParameterTypes.SequenceEqual(GenericSignature))
      {
        throw new UnsupportedCallbackException("Generic callback must have signature (string, LansaNix.Binding.Value[])");
      }
    }

    internal void Invoke(IntPtr data, double id)
    {
      Importer importer = this.Binder.GetImporter(data);

      bool Valid = true;

      int length = importer.BeginArgumentList();

      try
      {
        Arguments[0] = importer.Read<string>();
      }
      catch (BindingException exception)
      {
        this.Binder.InvalidArgument(exception.Error, string.Format(exception.Message, 1));
        Valid = false;
      }

      // One slot per argument after the string; for example, length 4 gives three Values at
      // indexes 0 to 2.
      var Callbackargs = new Value[length - 1];

      for(int i = 1; i < length; i++) 
      {
        try
        {
          Callbackargs[i-1] = importer.Read<Value>();
        }
        catch (BindingException exception)
        {
          this.Binder.InvalidArgument(exception.Error, string.Format(exception.Message, i));
          Valid = false;
        }
      }

      Arguments[1] = Callbackargs;

      Invoker.ExecuteAndSendResult(this.Binder, Callback, Arguments, id, Valid, false);
    }
  }
}
