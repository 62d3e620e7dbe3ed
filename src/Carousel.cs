/*
 * Each of three button handlers opens a fixed app ID's store page through the shared app store
 * handler singleton.
 */
using UnityEngine;

public class Carousel : MonoBehaviour
{

    public void _leftApp()
    {
        Singleton<AppstoreHandler>.Instance.openAppInStore("com.sylavik.freecell");
    }

    public void _midApp()
    {
        Singleton<AppstoreHandler>.Instance.openAppInStore("com.janedoe.guessit");
    }

    public void _rightApp()
    {
        Singleton<AppstoreHandler>.Instance.openAppInStore("com.sylavik.drinkie");
    }
}
