/*
 * Optionally adds a SaveTrsBtn instance as a child, then removes this component immediately.
 */
using UnityEngine;

public class TrsSetupMaker : MonoBehaviour
{
    public bool DoSetupBtn;
    public GameObject SaveTrsBtn;

    void Start()
    {
        if (DoSetupBtn)
            NGUITools.AddChild(gameObject, SaveTrsBtn);

        DestroyImmediate(this);
    }
}
