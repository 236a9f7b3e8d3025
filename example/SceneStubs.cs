public static partial class Scenes
{
    static void MainMenu() { }
    static void Level2() { }
    static void LevelSelection() { }
    static void Loading() { }
}
