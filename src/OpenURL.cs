/*
 * Opens websiteAddress through Application.OpenURL when a button calls OpenURLOnClick.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour
{
    public string websiteAddress;

    public void OpenURLOnClick()
    {
        Application.OpenURL(websiteAddress);
    }
}
