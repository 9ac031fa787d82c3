using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example host does, on a fresh engine and a fresh save folder unless one is
/// given; the game's plain singletons are dropped first, as a new process would have them.
/// </summary>
public static class TestGame
{
    public static GameHost Start(string saveFolder = null)
    {
        foreach (var type in typeof(GameLaunch).Assembly.GetTypes())
        {
            var baseType = type.BaseType;
            if (baseType != null && baseType.IsGenericType && baseType.GetGenericTypeDefinition() == typeof(Singleton<>))
                baseType.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        var host = new GameHost(saveFolder ?? NewSaveFolder());
        host.Wait(1);
        return host;
    }

    public static string NewSaveFolder() => Directory.CreateTempSubdirectory("board-puzzle-test").FullName;
}
