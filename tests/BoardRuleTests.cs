/*
 * Tests the board rules on a started level. EmptyBoard starts the game through the host, stops the
 * guide, empties all 6 by 8 cells, clears the record and records the empty map. Place takes a
 * piece of a given type from the pool and writes it straight into Core.NodeDataMap. Move calls
 * Core.MoveByDir and lets the host run one Wait step. Each fact then reads cells through Cell and
 * checks the game's counters, kills and screens.
 */
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>The board rules, on pieces laid out by the test on the board of a started level.</summary>
public class BoardRuleTests
{
    private static GameHost EmptyBoard()
    {
        var host = Start();
        host.Click("Btn_Start", 2);
        MonoSingleton<GameGuideManager>.Instance.StopGuide();
        // The ?. skips cells that hold nothing; both the piece and its map entry go, so later
        // Place calls start from a blank board.
        for (int row = 0; row < 6; row++)
            for (int col = 0; col < 8; col++)
            {
                Cell(row, col)?.Recycle();
                Core.NodeDataMap[row][col] = null;
            }
        // Recording after the clear puts the empty map in the record; Place writes nothing to it.
        Game.ClearRecordMap();
        Game.RecordGameMap(Core.NodeDataMap);
        return host;
    }

    private static BaseNode Place(NodeType type, int row, int col)
    {
        // The pool is keyed by the type's name, and every piece starts facing Down until a move
        // turns it.
        var node = (BaseNode)MonoSingleton<PoolManager>.Instance.Get(type.ToString());
        node.gameObject.SetActive(true);
        node.SetNodeInfo(new NodeBaseInfo(type, row, col, GameDir.Down, false, false));
        Core.NodeDataMap[row][col] = node;
        return node;
    }

    private static void Move(GameHost host, BaseNode node, GameDir dir)
    {
        Core.MoveByDir(node, dir);
        // The host runs before the asserts read cells, positions and counters.
        host.Wait(1);
    }

    [Fact]
    public void PiecesSlideToTheLastFreeCellAndABlockedMoveCountsNothing()
    {
        var host = EmptyBoard();
        var wolf = Place(NodeType.Wolf, 0, 0);
        Place(NodeType.Grass, 0, 5);

        // The grass at column 5 stops the slide at column 4, the last free cell.
        Move(host, wolf, GameDir.Right);
        Assert.Same(wolf, Cell(0, 4));
        Assert.Null(Cell(0, 0));
        Move(host, wolf, GameDir.Down);
        // Down runs to row 5, the last of the 6 rows; cell (5, 4) gives local position (1, 0, -5).
        Assert.Same(wolf, Cell(5, 4));
        Assert.Equal(new Vector3(1, 0, -5), wolf.transform.localPosition);
        Assert.Equal(2, Game.CurMoveNum);

        Place(NodeType.Ice, 5, 5);
        // The ice next to the wolf blocks the move, so the wolf stays put and turns to face Right,
        // but the move count stays 2.
        Move(host, wolf, GameDir.Right);
        Assert.Same(wolf, Cell(5, 4));
        Assert.Equal(GameDir.Right, wolf.Dir);
        Assert.Equal(2, Game.CurMoveNum);
    }

    [Fact]
    public void KillListsDecideWhoBeatsWhomAndASwordChangesThem()
    {
        var host = EmptyBoard();
        var hero = Place(NodeType.Player, 0, 0);
        var wolf = Place(NodeType.Wolf, 0, 2);
        var bear = Place(NodeType.Bear, 0, 4);
        var rabbit = Place(NodeType.Rabbit, 0, 6);
        var spider = Place(NodeType.Spider, 2, 0);
        var box = Place(NodeType.Finish, 2, 2);
        // TryKillTarget reports through a ref flag that starts false here, so Kills is true only
        // when the call sets it.
        bool Kills(BaseNode killer, BaseNode target)
        {
            bool kills = false;
            killer.TryKillTarget(target, ref kills);
            return kills;
        }

        Assert.True(Kills(wolf, hero));
        Assert.True(Kills(wolf, rabbit));
        Assert.False(Kills(wolf, bear));
        Assert.True(Kills(bear, wolf));
        Assert.True(Kills(spider, bear));
        Assert.False(Kills(rabbit, hero));
        Assert.True(Kills(hero, box));
        Assert.False(Kills(hero, wolf));
        Assert.False(Kills(wolf, box));

        // The sword adds the wolf and the spider to the hero's targets but not the rabbit, and it
        // keeps the unarmed wolf from killing the hero.
        hero.SetSword(true);
        Assert.True(Kills(hero, wolf));
        Assert.True(Kills(hero, spider));
        Assert.False(Kills(hero, rabbit));
        Assert.False(Kills(wolf, hero));
        // Only once armed does the wolf take the box.
        wolf.SetSword(true);
        Assert.True(Kills(wolf, box));
    }

    [Fact]
    public void AMoverStopsAtItsFirstFightAndTheHeroArmedBySwordKillsTheWolf()
    {
        var host = EmptyBoard();
        var hero = Place(NodeType.Player, 3, 0);
        var sword = Place(NodeType.Sword, 2, 3);
        var wolf = Place(NodeType.Wolf, 4, 6);

        // The sword in the row above column 3 halts the slide there and is taken: it leaves the
        // map and its object goes inactive.
        Move(host, hero, GameDir.Right);
        Assert.Same(hero, Cell(3, 3));
        Assert.True(hero.HasSword);
        Assert.Null(Cell(2, 3));
        Assert.False(sword.gameObject.activeSelf);

        // The wolf in the row below column 6 stops the armed hero beside it and dies, and the game
        // is still running.
        Move(host, hero, GameDir.Right);
        Assert.Same(hero, Cell(3, 6));
        Assert.Null(Cell(4, 6));
        Assert.False(wolf.gameObject.activeSelf);
        Assert.Equal(GameState.Gameing, Game.CurGameState);
    }

    [Fact]
    public void ASpidersVictimTurnsToStoneAndStaysAsAWallThatNeverFights()
    {
        var host = EmptyBoard();
        var wolf = Place(NodeType.Wolf, 0, 0);
        Place(NodeType.Spider, 1, 4);

        // Passing beside the spider at (1, 4) stops the wolf and turns it to stone with its
        // collider off, and the next move leaves it where it is.
        Move(host, wolf, GameDir.Right);
        Assert.Same(wolf, Cell(0, 4));
        Assert.True(wolf.IsStone);
        Assert.False(wolf.Collider.enabled);
        Move(host, wolf, GameDir.Left);
        Assert.Same(wolf, Cell(0, 4));

        var hero = Place(NodeType.Player, 0, 7);
        // The stone halts the hero at column 5 like a wall, with no fight, and the game goes on.
        Move(host, hero, GameDir.Left);
        Assert.Same(hero, Cell(0, 5));
        Assert.Equal(GameState.Gameing, Game.CurGameState);
    }

    [Fact]
    public void TheBoxTakenByAnArmedWolfIsALoss()
    {
        var host = EmptyBoard();
        var wolf = Place(NodeType.Wolf, 0, 0);
        wolf.SetSword(true);
        Place(NodeType.Finish, 1, 5);

        // The armed wolf stops above the box at (1, 5); three more Wait steps later the loss
        // screen shows and level 1 on Base counts one loss.
        Move(host, wolf, GameDir.Right);
        Assert.Same(wolf, Cell(0, 5));
        host.Wait(3);
        Assert.Contains("LostTitle", host.Show());
        Assert.Equal(1, Data.GetLevelData(1, GameDifficulty.Base).LoseNum);
    }

    [Fact]
    public void UndoRebuildsTheBoardOfBeforeTheMoveWithItsKilledPieces()
    {
        var host = EmptyBoard();
        var bear = Place(NodeType.Bear, 0, 0);
        Place(NodeType.Wolf, 1, 4);

        Move(host, bear, GameDir.Right);
        Assert.Same(bear, Cell(0, 4));
        Assert.Null(Cell(1, 4));
        // The WithdrawMovement event undoes the move. Cells are checked by Type, not Same, and the
        // killed wolf is active again.
        Singleton<EventManager>.Instance.Send(EventID.WithdrawMovement);
        Assert.Equal(NodeType.Bear, Cell(0, 0).Type);
        Assert.Equal(NodeType.Wolf, Cell(1, 4).Type);
        Assert.True(Cell(1, 4).gameObject.activeSelf);
        Assert.Null(Cell(0, 4));
        Assert.Equal(0, Game.CurMoveNum);
    }

    [Fact]
    public void StarsFollowTheTwoStepThresholds()
    {
        EmptyBoard();
        // With thresholds 2 and 4, stars stay 3 up to 2 recordings with target 2, drop to 2 for 3
        // and 4 with target 4, and fall to 1 at 5 with target 0.
        Game.StarNeedStepArr = new[] { 2, 4 };
        int[] stars = new int[6], targets = new int[6];
        // Each pass reads stars and target and then records one map, so entry k is taken after k
        // recordings beyond the one EmptyBoard made.
        for (int moves = 0; moves < 6; moves++)
        {
            stars[moves] = Game.CurStarNum;
            targets[moves] = Game.CurStarNeedStepNum;
            Game.RecordGameMap(Core.NodeDataMap);
        }
        Assert.Equal(new[] { 3, 3, 3, 2, 2, 1 }, stars);
        Assert.Equal(new[] { 2, 2, 2, 4, 4, 0 }, targets);
    }
}
