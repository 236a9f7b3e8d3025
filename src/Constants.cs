/*
 * Holds the selectable screen resolutions as width and height strings separated by a space.
 */
using UnityEngine;

public class Constants : MonoBehaviour
{
    public static string[] RESOLUTIONS = { "1920 1080", "1280 720", "720 480" };
}
