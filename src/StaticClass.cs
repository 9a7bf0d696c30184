/*
 * Static values shared between the menu and game scenes, kept for the whole run.
 */
using UnityEngine;

public class StaticClass : MonoBehaviour {

    public static int levelIndex = 0;
    public static int characterIndex;
    public static int targetEnemies;
    public static float remSec;
    public static int remMin;
    public static float sensitivity;
    public static float volume;
    public static bool aim;

}
