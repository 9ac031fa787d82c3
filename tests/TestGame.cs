using System.IO;
using System.Reflection;
using UnityEngine;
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

    public static GameManager Game => Singleton<GameManager>.Instance;
    public static PlayerDataManager Data => Singleton<PlayerDataManager>.Instance;
    public static PowerManager Power => MonoSingleton<PowerManager>.Instance;
    public static GameCoreLogic Core => MonoSingleton<GameCoreLogic>.Instance;

    public static void Click(this GameHost host, string button, float waitSeconds = 0)
    {
        Assert.StartsWith("clicked", host.Click(button));
        host.Wait(waitSeconds);
    }

    /// <summary>Records Base levels 1..count as passed, through the game's own save call.</summary>
    public static void PassBaseLevels(int count)
    {
        for (int level = 1; level <= count; level++)
            Data.SaveLevelData(level, GameDifficulty.Base, ResultState.Win);
    }

    /// <summary>Drags the piece on a cell three cells' width in a direction.</summary>
    public static void DragCell(this GameHost host, int row, int col, GameDir dir, float waitSeconds = 1)
    {
        float x = 120 + 120 * col, y = 1260 - 120 * row;
        float dx = dir == GameDir.Right ? 360 : dir == GameDir.Left ? -360 : 0;
        float dy = dir == GameDir.Up ? 360 : dir == GameDir.Down ? -360 : 0;
        host.Drag(x, y, x + dx, y + dy);
        host.Wait(waitSeconds);
    }

    public static BaseNode Cell(int row, int col) => Core.NodeDataMap[row][col];

    /// <summary>A fresh game on Base level 3: hero at (4,1), a wolf at (3,4), the box at (4,6).</summary>
    public static GameHost StartLevel3()
    {
        var host = Start();
        PassBaseLevels(2);
        host.Click("Btn_Start", 2);
        return host;
    }

    /// <summary>Starts a fresh game, then opens the lobby for a player past the first five levels.</summary>
    public static GameHost StartInLobby()
    {
        var host = Start();
        PassBaseLevels(6);
        host.Click("Btn_Start", 2);
        return host;
    }
}
