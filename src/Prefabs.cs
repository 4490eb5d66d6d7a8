/*
 * Holds prefab references for characters, path controllers and character positions.
 */
using UnityEngine;

public class Prefabs : MonoBehaviour
{
    public GameObject CharacterPrefab;
    public GameObject PathCtrlrPrefab;
    public GameObject CharPosPrefab;
}
