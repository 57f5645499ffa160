/*
 * Exercises how values cross between managed handlers and the page. The page side calls or
 * triggers names through Engine.PageCall, bound calls and event handlers receive typed arguments,
 * and results or triggered events come back as bytes that are decoded with Engine.Reader or read
 * word by word. Each test gets a fresh Engine and a view on index.html from the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LansaNix.Mobile.Binding;
using Xunit;
using ValueType = LansaNix.Mobile.Binding.ValueType;

namespace LansaNix.Mobile.Tests
{
  /// <summary>
  /// Only members marked SolrovioProperty are sent: Name under the given key "name" and Score under
  /// its member name, while Secret is left out, so the sent object has two entries.
  /// </summary>
  [SolrovioType]
  public class Player
  {
    [SolrovioProperty("name")]
    public string Name;
    [SolrovioProperty]
    public int Score { get; set; }
    public int Secret = 7;
  }

  /// <summary>
  /// PropertyBindingFlags.All sends the unmarked field X and the unmarked property Y alike.
  /// </summary>
  [SolrovioType(PropertyBindingFlags.All)]
  public struct Point
  {
    public int X;
    public int Y { get; set; }
  }

  public class BindingTests
  {
    readonly Engine engine = new Engine();
    readonly View view;

    public BindingTests()
    {
      view = engine.CreateView();
    }

    [Fact]
    public void BoundCall_ReadsEachArgument_AndSendsItsResultToThePage()
    {
      view.BindCall("play", (Func<int, string, List<int>, Player, string>)((level, title, moves, player) =>
        title + " " + player.Name + " " + (level + moves.Sum() + player.Score)));

      // requestId 1 makes this a call. level is 3, moves sum to 3 and Score is 10, so the total is
      // 16 and the result is "Run Ann 16". It encodes as a type word, a length word and 10
      // characters padded to 16 bytes: 32 bytes.
      engine.PageCall("play", 1, 3, "Run", new[] { 1, 2 }, new Player { Name = "Ann", Score = 10 });

      Assert.Equal("Run Ann 16", Engine.Reader(engine.Received()).Read<string>());
      Assert.Contains("Info Result (32 bytes)", engine.Record);
    }

    [Fact]
    public void BoundCall_WithAWrongOrMissingArgument_GivesAScriptError_AndDoesNotRun()
    {
      int runs = 0;
      view.BindCall("add", (Func<int, int, int>)((a, b) => ++runs));

      // Arguments are numbered from 1. "three" is argument 2 with the wrong type, and the second
      // call passes one argument, so argument 2 is missing; neither call runs the handler or sends
      // a result.
      engine.PageCall("add", 1, 2, "three");
      engine.PageCall("add", 2, 2);

      Assert.Equal(0, runs);
      Assert.Contains("Info ScriptError 1: Argument 2 is not a Int32 but a String", engine.Record);
      Assert.Contains("Info ScriptError 1: Argument 2 is missing", engine.Record);
      Assert.DoesNotContain(engine.Record, line => line.StartsWith("Info Result"));
    }

    [Fact]
    public void Event_RunsEveryRegisteredHandler_AndUnhandledOnesReachTheListener()
    {
      var runs = new List<string>();
      view.RegisterForEvent("jump", (Action<int>)(height => runs.Add("first " + height)));
      view.RegisterForEvent("jump", (Action<int>)(height => runs.Add("second " + height)));

      // requestId 0 triggers an event. Both jump handlers run in registration order, and land has
      // no handler, so it goes to the listener's Callback with its values unchanged, 1.5 still a
      // double.
      engine.PageCall("jump", 0, 5);
      engine.PageCall("land", 0, 1.5, "soft");

      Assert.Equal(new[] { "first 5", "second 5" }, runs);
      Assert.Contains("Callback land", engine.Record);
      Assert.Equal(new object[] { 1.5, "soft" }, engine.Arguments.Arguments.Select(value => value.Content));
    }

    [Fact]
    public void GenericHandler_GetsTheNameAndValues_AndMustTakeThem()
    {
      string name = null;
      Value[] values = null;
      view.RegisterForEvent("*", (Action<string, Value[]>)((n, v) => { name = n; values = v; }));

      // A "*" handler gets every unhandled name; with no typed parameter to convert to, the
      // integer 4 arrives as a long.
      engine.PageCall("anything", 0, 4, "y");

      Assert.Equal("anything", name);
      Assert.Equal(new object[] { 4L, "y" }, values.Select(value => value.Content));
      Assert.Throws<UnsupportedCallbackException>(() => view.RegisterForEvent("*", (Action<string>)(n => { })));
    }

    [Fact]
    public void TriggerEvent_SendsItsArgumentsInOrder()
    {
      view.TriggerEvent("score", 10, "ok", true);

      Assert.Contains("Info Event score (3 arguments)", engine.Record);
      byte[] bytes = engine.Received();
      var words = Enumerable.Range(0, bytes.Length / 8).Select(i => BitConverter.ToUInt64(bytes, i * 8));
      // Every value is 8-byte words: a type word, then its payload. The string takes a length
      // word, 2, then its bytes packed little-endian into one padded word.
      Assert.Equal(new ulong[] { (ulong)ValueType.Integer, 10, (ulong)ValueType.String, 2, 'o' | 'k' << 8, (ulong)ValueType.Boolean, 1 }, words);
      Assert.Throws<UnsupportedPrimitiveTypeException>(() => view.TriggerEvent("when", DateTime.Now));
    }

    [Fact]
    public void SolrovioTypes_SendExplicitOrAllMembers()
    {
      view.TriggerEvent("state", new Player { Name = "Ann", Score = 3 }, new Point { X = 1, Y = 2 });

      var reader = Engine.Reader(engine.Received());
      var player = (Dictionary<string, Value>)reader.Read<Value>().Content;
      var point = (Dictionary<string, Value>)reader.Read<Value>().Content;
      Assert.Equal(new object[] { "Ann", 3L }, new[] { player["name"].Content, player["Score"].Content });
      Assert.Equal(2, player.Count);
      Assert.Equal(new object[] { 1L, 2L }, new[] { point["X"].Content, point["Y"].Content });
    }

    [Fact]
    public void LoadingAnotherPage_DropsTheOldPagesHandlers()
    {
      view.BindCall("ping", (Func<int>)(() => 1));
      view.Load("next.html");

      // ping was bound while index.html was loaded; after next.html loads it is no longer bound,
      // so the call falls through to the listener.
      engine.PageCall("ping", 1);

      Assert.Contains("Callback ping", engine.Record);
    }
  }
}
