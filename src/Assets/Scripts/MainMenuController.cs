using UnityEngine;

/// <summary>
/// Static, so the value outlives scene loads until something overwrites it.
/// </summary>
public class MainMenuController : MonoBehaviour
{
    // Set By The Main Menu
    public static string opponentName;
}
