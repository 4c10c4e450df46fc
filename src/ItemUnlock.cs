using UnityEngine;

/// <summary>
/// A ship of the unlock menu: its cost, whether it is unlocked and selected, and its lock icon.
/// </summary>
public class ItemUnlock : MonoBehaviour
{
    public bool statusUnlocked;
    public bool statusSelected;
    public int costCoins;
    public GameObject lockIcon;

    public void HideLock()
    {
        lockIcon.SetActive(false);
    }
}
