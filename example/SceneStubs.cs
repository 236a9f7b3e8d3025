public static partial class Scenes
{
    static void Level1() { Parts.Block("Floor", -10, 0, 40, 1); Parts.Player(0, 1); Parts.LevelCamera(-10, 30); }
    static void Level2() { }
}
