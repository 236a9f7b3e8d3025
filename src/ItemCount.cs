/*
 * Keeps a UI Text showing an item count, rewriting it whenever the level manager raises its count
 * or reset event.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Logic that controles the update of <see cref="Item"/> counter.
/// </summary>
public class ItemCount : MonoBehaviour {
    private Text myText;

    private void Awake() {
        this.myText = GetComponent<Text>();
        LevelManager.countItems += NumberItemLifes;
        LevelManager.ResetItems += Reset;
    }

    void OnDestroy() {
        LevelManager.countItems -= NumberItemLifes;
        LevelManager.ResetItems -= Reset;
    }
    private void NumberItemLifes(int itemsLifes) {

        // The format pads to at least three digits after a space, so 7 shows as " x 007"; the
        // reset text below uses no padding.
        this.myText.text = " x" + itemsLifes.ToString(" #000");

    }
    private void Reset(byte Item) {
        myText.text = " x " + Item;
    }
}
