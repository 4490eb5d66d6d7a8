/*
 * Adds an instance of GetBtnPrefab as an NGUI child each call.
 */
using UnityEngine;

public class LinkToAppAdd : MonoBehaviour
{
    public GameObject GetBtnPrefab;

    public void AddLinkButton()
    {
        NGUITools.AddChild(gameObject, GetBtnPrefab);
    }
}
