/*
 * Opens a fixed Steam store page through Application.OpenURL.
 */
using UnityEngine;

public class WishlistBtn : MonoBehaviour
{
    public void OpenWishlist()
    {
        Application.OpenURL("https://store.steampowered.com/app/4486870/FEED_THE_AI/");
    }
}
