namespace LansaNix.Mobile.Binding
{
  using LansaNix.Binding;

  /// <summary>
  /// Provides generic extensions for listeners to call back to the web views.
  /// </summary>
  public static class ViewExtensions
  {
    /// <summary>
    /// Triggers an event in JavaScript with the specified argument.
    /// </summary>
    /// <param name="view">The view.</param>
    /// <param name="name">The name of the event to publish.</param>
    /// <param name="argument1">The callback argument.</param>
    public static void TriggerEvent<T1>(this View view, string name,
      T1 argument1) 
    {
      // One exporter collects every argument before anything is sent.
      Exporter exporter = view.Binder.GetExporter();

      // Export order is argument order on the script side.
      exporter.Export(argument1);

      // The count must equal the number of Export calls made on this exporter.
      view.Binder.RawBinder.RawEvent(name, 1, 
        exporter.GetBytesCount(), exporter.GetBytes());
    }

    /// <summary>
    /// Triggers an event in JavaScript with the specified argument.
    /// </summary>
    /// <param name="view">The view.</param>
    /// <param name="name">The name of the event to publish.</param>
    /// <param name="argument1">The callback argument.</param>
    public static void TriggerEvent<T1, T2>(this View view, string name, 
      T1 argument1, T2 argument2) 
    {
      Exporter exporter = view.Binder.GetExporter();

      exporter.Export(argument1);
      // TriggerEvent(view, "score", 10, "ok") exports 10 then "ok" and sends count 2.
      exporter.Export(argument2);

      // Count 2 matches the two Export calls above.
      view.Binder.RawBinder.RawEvent(name, 2,  
        exporter.GetBytesCount(), exporter.GetBytes());
    }

    /// <summary>
    /// Triggers an event in JavaScript with the specified argument.
    /// </summary>
    /// <param name="view">The view.</param>
    /// <param name="name">The name of the event to publish.</param>
    /// <param name="argument1">The callback argument.</param>
    public static void TriggerEvent<T1, T2, T3>(this View view, string name, 
      T1 argument1, T2 argument2, T3 argument3) 
    {
      Exporter exporter = view.Binder.GetExporter();

      exporter.Export(argument1);
      exporter.Export(argument2);
      exporter.Export(argument3);

      // Count 3 matches the three Export calls.
      view.Binder.RawBinder.RawEvent(name, 3,  
        exporter.GetBytesCount(), exporter.GetBytes());
    }

    /// <summary>
    /// Triggers an event in JavaScript with the specified argument.
    /// </summary>
    /// <param name="view">The view.</param>
    /// <param name="name">The name of the event to publish.</param>
    /// <param name="argument1">The callback argument.</param>
    public static void TriggerEvent<T1, T2, T3, T4>(this View view, string name, 
      T1 argument1, T2 argument2, T3 argument3, T4 argument4)
    {
      Exporter exporter = view.Binder.GetExporter();

      exporter.Export(argument1);
      exporter.Export(argument2);
      exporter.Export(argument3);
      exporter.Export(argument4);

      // Count 4 matches the four Export calls.
      view.Binder.RawBinder.RawEvent(name, 4,  
        exporter.GetBytesCount(), exporter.GetBytes());
    }

    /// <summary>
    /// Triggers an event in JavaScript with the specified argument.
    /// </summary>
    /// <param name="view">The view.</param>
    /// <param name="name">The name of the event to publish.</param>
    /// <param name="argument1">The callback argument.</param>
    public static void TriggerEvent<T1, T2, T3, T4, T5>(this View view, string name, 
      T1 argument1, T2 argument2, T3 argument3, T4 argument4, T5 argument5) 
    {
      Exporter exporter = view.Binder.GetExporter();

      exporter.Export(argument1);
      exporter.Export(argument2);
      exporter.Export(argument3);
      exporter.Export(argument4);
      exporter.Export(argument5);

      // Count 5 matches the five Export calls.
      view.Binder.RawBinder.RawEvent(name, 5,  
        exporter.GetBytesCount(), exporter.GetBytes());
    }

    /// <summary>
    /// Triggers an event in JavaScript with the specified argument.
    /// </summary>
    /// <param name="view">The view.</param>
    /// <param name="name">The name of the event to publish.</param>
    /// <param name="argument1">The callback argument.</param>
    public static void TriggerEvent<T1, T2, T3, T4, T5, T6>(this View view, string name, 
      T1 argument1, T2 argument2, T3 argument3, T4 argument4, T5 argument5, 
      T6 argument6) 
    {
      Exporter exporter = view.Binder.GetExporter();

      exporter.Export(argument1);
      exporter.Export(argument2);
      exporter.Export(argument3);
      exporter.Export(argument4);
      exporter.Export(argument5);
      exporter.Export(argument6);

      // Count 6 matches the six Export calls.
      view.Binder.RawBinder.RawEvent(name, 6,  
        exporter.GetBytesCount(), exporter.GetBytes());
    }

    /// <summary>
    /// Triggers an event in JavaScript with the specified argument.
    /// </summary>
    /// <param name="view">The view.</param>
    /// <param name="name">The name of the event to publish.</param>
    /// <param name="argument1">The callback argument.</param>
    public static void TriggerEvent<T1, T2, T3, T4, T5, T6, T7>(this View view, string name, 
      T1 argument1, T2 argument2, T3 argument3, T4 argument4, T5 argument5, T6 argument6, 
      T7 argument7) 
    {
      Exporter exporter = view.Binder.GetExporter();

      exporter.Export(argument1);
      exporter.Export(argument2);
      exporter.Export(argument3);
      exporter.Export(argument4);
      exporter.Export(argument5);
      exporter.Export(argument6);
      exporter.Export(argument7);

      // Count 7 matches the seven Export calls.
      view.Binder.RawBinder.RawEvent(name, 7,  
        exporter.GetBytesCount(), exporter.GetBytes());
    }

    /// <summary>
    /// Triggers an event in JavaScript with the specified argument.
    /// </summary>
    /// <param name="view">The view.</param>
    /// <param name="name">The name of the event to publish.</param>
    /// <param name="argument1">The callback argument.</param>
    public static void TriggerEvent<T1, T2, T3, T4, T5, T6, T7, T8>(this View view, string name, 
      T1 argument1, T2 argument2, T3 argument3, T4 argument4, T5 argument5, T6 argument6, 
      T7 argument7, T8 argument8) 
    {
      Exporter exporter = view.Binder.GetExporter();

      exporter.Export(argument1);
      exporter.Export(argument2);
      exporter.Export(argument3);
      exporter.Export(argument4);
      exporter.Export(argument5);
      exporter.Export(argument6);
      exporter.Export(argument7);
      exporter.Export(argument8);

      // Eight is the largest overload. More arguments need a new overload whose count matches its
      // Export calls.
      view.Binder.RawBinder.RawEvent(name, 8,  
        exporter.GetBytesCount(), exporter.GetBytes());
    }
  }
}
