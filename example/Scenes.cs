// The scenes that the game loads, with the build indexes that the doors use. Each builder makes
// the objects and field values that the jobs need; Awake runs after the builder returns.
using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("MainMenu", 0, MainMenu);
        Engine.RegisterScene("Level1", 1, Level1);
        Engine.RegisterScene("Level2", 2, Level2);
        Engine.RegisterScene("levelselection", 4, LevelSelection);
        Engine.RegisterScene("Loading", 5, Loading);
    }
}
