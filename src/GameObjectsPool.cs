using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class that implements a pool of GameObjects
/// </summary>
public class GameObjectsPool : MonoBehaviour {

    /// <summary>
    /// The prefab that we are going to spawn.
    /// </summary>
    [SerializeField]
    private GameObject arrowPrefab;
    /// <summary>
    /// The list of GameObjects of the pool.
    /// </summary>
    private List<GameObject> goList;

    // Use this for initialization
    void Awake () {
        goList = new List<GameObject>();
        // Static event, so the handler is removed in OnDestroy to avoid calls on a destroyed pool.
        ArcherController.OnShootArrow += SpawnArrow;
    }

    void OnDestroy() {
        ArcherController.OnShootArrow -= SpawnArrow;
    }

    /// <summary>
    /// Spawn an element in the pool
    /// </summary>
    /// <param name="position">Gameobject position in the scene.</param>
    /// <param name="right">If set to <c>true</c> the arrow will spawn in the right of the scene.</param>
    void SpawnArrow(Vector3 position, bool right){
        GameObject go = null;
        // Reuses the first inactive arrow; an arrow counts as free only once it has deactivated
        // itself.
        foreach (GameObject tmpGo in goList) {
            if (!tmpGo.activeSelf) {
                go = tmpGo;
                break;
            }
        }
        if (go == null) {
            // The pool only grows; arrows are never destroyed, so its size equals the most arrows
            // active at once.
            go = Instantiate(arrowPrefab);
            goList.Add(go);
        }
        go.transform.position = position;
        go.transform.rotation = Quaternion.identity;
        // Setup runs before SetActive, so the arrow's own OnEnable sees the new direction.
        go.GetComponent<ArrowMove>().Setup(right);
        go.SetActive(true);
    }
    void OnDisable() {
        StopAllCoroutines();
    }
}
