using UnityEngine;

public class TempPropCtrlr : MonoBehaviour {
    public MeshFilter MeshFilt;
    public Texture PngMap;
    public Vector2 offset;

    /// <summary>
    /// Clicking only logs; nothing else here changes on click.
    /// </summary>
    void OnClick()
    {
        print("OnClick :)");//IMPORTANT: do not omit... it actually needed for being clickable
    }
}
