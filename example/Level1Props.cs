// Level1's props and hazards, right of the activator: a statue that breaks, the key door,
// the lever with its door, the vanishing and the moving platforms, and the spear.
// The map with x positions is in the README.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Level1Props()
    {
        // The statue stands on the default layer, so the player walks through it; the hitbox breaks it.
        var pieces = Host.Obj("StatuePieces");
        var pool = Host.Obj("Pieces", pieces.transform);
        for (int i = 0; i < 3; i++)
        {
            var piece = Host.Obj("Piece", pool.transform, i * 0.4f - 0.4f, 0.3f);
            piece.Box(0.3f, 0.3f);
            piece.AddComponent<MeshRenderer>();
        }
        pieces.AddComponent<PiecesPool>();
        var statue = Host.Obj("Statue", null, 22, 1, "Destroyable");
        statue.Box(1, 2);
        Host.Obj("StatueMesh", statue.transform).AddComponent<MeshRenderer>();
        statue.AddComponent<Statue>();
        statue.AddComponent<StatueTeleport>().Set("statueBroken", pieces);

        // The key door: the trigger child opens (deactivates) its parent, the solid door.
        var prompts = Host.Obj("Prompts");
        prompts.SetActive(false);
        var door = Parts.Block("KeyDoor", 25, 6, 1, 6);
        var doorTrigger = Host.Obj("DoorTrigger", door.transform, 0, -2);
        doorTrigger.Box(3, 2, true);
        var colliderDoor = doorTrigger.AddComponent<ColliderDoor>();
        colliderDoor.TextPrefab1 = Prompt("KeyPrompt", "Action: open the door", prompts);
        colliderDoor.TextPrefab2 = Prompt("NoKeyPrompt", "The door needs the dragon key", prompts);

        // The lever: Action in its trigger sets its animator's Activate and lifts its door.
        var leverDoor = Parts.Block("LeverDoor", 31, 6, 1, 6);
        var lever = Host.Obj("Lever", null, 29, 1);
        lever.AddComponent<Animator>();
        var leverTrigger = Host.Obj("LeverTrigger", lever.transform);
        leverTrigger.Box(1, 2, true);
        leverTrigger.AddComponent<ColliderLever>().Set("Door", leverDoor);
        lever.AddComponent<LeverAnimator>();

        // A solid platform with a trigger on top that feels the player standing on it.
        var vanish = Parts.Block("VanishPlatform", 35, 2.5f, 3, 0.3f);
        var topTrigger = vanish.Box(3, 0.5f, true);
        topTrigger.center = new Vector3(0, 0.1f, 0);
        Host.Obj("PlatformMesh", vanish.transform).AddComponent<MeshRenderer>();
        vanish.AddComponent<VanishPlatform>().Set("timeToReappear", 2f).Set("colliderVanishPercentage", 0.5f)
            .Set("platformCollider", vanish.GetComponent<BoxCollider>());

        Parts.Block("MovingPlatform", 41, 2.5f, 3, 0.3f).AddComponent<LoopMove>()
            .Set("speed", 1.5f).Set("delay", 0.5f).Set("move", new Vector3(3, 0, 0));

        // The spear thrusts up through the floor for the first second of each two.
        var spear = Host.Obj("Spear", null, 50, 0);
        spear.AddComponent<KillingSpearAudio>().Set("audioClip", Host.Clip("spear", 2));
        var tip = Host.Obj("SpearTip", spear.transform, 0, -1.5f);
        tip.Box(0.4f, 2, true);
        tip.AddComponent<FireKillCollider>();
        var curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.25f, 1), new Keyframe(0.5f, 0), new Keyframe(1, 0));
        spear.AddComponent<KillingSpear>().Set("spear", tip).Set("spearYMinPosition", -1.5f).Set("spearYMaxPosition", 1f)
            .Set("animationTime", 2f).Set("animationCurve", curve);
    }

    /// <summary>A prompt prefab parked under the inactive root, placed above the key door.</summary>
    static GameObject Prompt(string name, string text, GameObject prefabs)
    {
        var prompt = Host.Obj(name, prefabs.transform, 25.5f, 3);
        prompt.AddComponent<Text>().text = text;
        return prompt;
    }
}
