// Level1 (build index 1): the common level parts, then a floor, walls, a ceiling and a ledge, the
// items (each a CollectableItem child under a bobbing, spinning parent), a fire, the props and
// hazards (Level1Props) and the goal.
// The map with x positions is in the README.
using UnityEngine;

public static partial class Scenes
{
    static void Level1()
    {
        LevelParts.Build(0, 1, -6, 56);
        Parts.Block("Floor", -7, 0, 64, 1);
        Parts.Block("WallLeft", -7, 6, 1, 6);
        Parts.Block("WallRight", 56, 6, 1, 6);
        Parts.Block("Ceiling", 1.5f, 3.8f, 3, 1);
        Parts.Block("Ledge", 7, 2.5f, 3, 0.3f);

        Item("Shield", -3, 1, "Shield");
        for (int i = 0; i < 3; i++) Item("Coin", 2 + i, 1, "ItemLife");
        Item("Coin", 8.5f, 3.5f, "ItemLife");
        Item("DragonKey", 16, 1, "DragonKey").AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "dragon key" };
        Item("Life", 18, 1, "Life");
        Item("Activator", 20, 1, "Activator");

        var fire = Host.Obj("Fire", null, 13, 0.5f);
        fire.Box(1, 1, true);
        fire.AddComponent<FireKillCollider>();
        Level1Props();
        var goal = Host.Obj("Goal", null, 53, 1.5f);
        goal.Box(1, 3, true);
        goal.AddComponent<ColliderTimer>();
    }

    /// <summary>An item at (x, y): the parent bobs and spins, its child carries the tag and the CollectableItem trigger.</summary>
    static GameObject Item(string name, float x, float y, string tag)
    {
        var item = Host.Obj(name, null, x, y);
        item.AddComponent<ItemRotation>().Set("rotateSpeed", 90f).Set("bouncing", 0.5f).Set("acc", 0.0625f);
        var pickup = Host.Obj("Pickup", item.transform, tag: tag);
        pickup.Box(0.6f, 0.6f, true);
        pickup.AddComponent<CollectableItem>();
        return pickup;
    }
}
