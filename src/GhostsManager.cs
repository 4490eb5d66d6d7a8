/*
 * Builds two ghost copies of the character from GhostPrefab: ghost 0 pairs with the Prev materials
 * and GhostPrevActive, and ghost 1 with the Next ones. Awake registers this instance with SM and
 * appends each ghost's object, transform and MeshController to static lists. It also resolves each
 * ghost's bones and skinned meshes by name into per-ghost arrays that share the same index. The
 * static visibility properties show or hide a ghost and, when showing, ask SM.CurrAnimController
 * to pose the ghosts. When TransformationStarted fires, the selected bone's name picks a body
 * part, and each active ghost turns on the matching skinned mesh; SetMtlsToGhosts paints the
 * ghosts with one of two material sets chosen by Settings.NewShaderOfGhost.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class GhostsManager : MonoBehaviour
{

    public GameObject GhostPrefab;
    public Material PrevGhostMtl;
    public Material PrevGhostTxMtl;

    public Material NextGhostTxMtl;
    public Material NextGhostMtl;
    /// <summary>
    /// Being static, these lists are reachable from the static properties below. Indexes 0 and 1
    /// are the ghosts built in Awake, and GhostPos and MeshControllers hold the same ghosts in the
    /// same order.
    /// </summary>
    public static List<GameObject> GhostGO = new List<GameObject>();
    public static List<Transform> GhostPos = new List<Transform>();
    public static List<MeshController> MeshControllers = new List<MeshController>();
    static bool _ghostPrevActive;
    static bool _ghostNextActive;
    public Transform InitSelBone;
    /// <summary>
    /// One array per ghost, indexed like Constansts.ByteBoneNames and filled by FindGhostObjects.
    /// Code here reads the fixed entries 13 to 16.
    /// </summary>
    public List<Transform[]> bonesOfGhost = new List<Transform[]>();
    /// <summary>
    /// One array per ghost, indexed like Constansts.SkinnedGeoNames. ShowGhostPart and
    /// ShowOrHideSkinnedParts switch entries 2 to 5 on and off.
    /// </summary>
    List<Transform[]> ghostGeos = new List<Transform[]>();
    /// <summary>
    /// Keeps its value between TransformationStarted events, so a bone whose name matches none of
    /// the four limb enums leaves the previous body part in place.
    /// </summary>
    BodyPart selectedBodyPart = BodyPart.torso;
    public static bool GhostPrevOn = false;
    public static bool GhostNextOn = false;
    
    public static BodyPart lastSelectedBodyPart = BodyPart.torso;

    public static bool GhostPrevActive {

        get
        {
            return _ghostPrevActive;
        }
        set
        {
            _ghostPrevActive = value;
            // GhostGO must already hold the ghost at this index. With the list empty, as before
            // Awake or after OnDestroy, the indexer throws ArgumentOutOfRangeException.
            if (GhostGO[0] != null)
            {
                GhostGO[0].SetActive(_ghostPrevActive);
                // Posing happens only when a ghost is shown; hiding leaves its bones as they were.
                if (_ghostPrevActive)
                {
                    SM.CurrAnimController.SetGhostsToIntFrame();
                }
            }
        }
    }

    
    public static bool GhostNextActive
    {

        get
        {
            return _ghostNextActive;
        }
        set
        {
            _ghostNextActive = value;
            if (GhostGO[1] != null)
            {
                GhostGO[1].SetActive(_ghostNextActive);
                if (_ghostNextActive)
                {
                    SM.CurrAnimController.SetGhostsToIntFrame();
                }
            }
        }
    }
    
    void Awake()
    {
        SM.ghostsManagerScript = this;
        // The lists are static; OnDestroy empties them and drops the subscription, so the next
        // instance's ghosts are again at indexes 0 and 1.
        GameEventManager.TransformationStarted += ShowGhostPart;
        // Runs twice, with i = 0 and 1, giving Ghost_0 and Ghost_1. The empty arrays are added
        // before FindGhostObjects(i) because that method fills them by the same index i.
        for (int i = 0; i < 2; i++)
        {
            GameObject ghost = Instantiate<GameObject>(GhostPrefab);
            ghost.name = "Ghost_" + i.ToString("0");
            ghost.transform.position = new Vector3(0,3,0);
            GhostGO.Add(ghost);
            GhostPos.Add(ghost.transform);
            MeshController meshControllerScript = ghost.GetComponent<MeshController>();
            MeshControllers.Add(meshControllerScript);
            Transform[] bones = new Transform[Constansts.ByteBoneNames.Length];
            bonesOfGhost.Add(bones);
            Transform[] geos = new Transform[Constansts.SkinnedGeoNames.Length];
            ghostGeos.Add(geos);
            FindGhostObjects(i);
            // Runs after FindGhostObjects so that the bone array it receives is already filled.
            SM.TrsRestore.RestoreTrs(0, bonesOfGhost[i], 14);
            

        }
    }

    void OnDestroy()
    {
        GameEventManager.TransformationStarted -= ShowGhostPart;
        GhostGO.Clear();
        GhostPos.Clear();
        MeshControllers.Clear();
    }

    /// <summary>
    /// Each bone is looked up under RigName followed by its ByteBoneNames entry, and each mesh
    /// under its SkinnedGeoNames entry. Every one of these names must exist in the prefab, since
    /// the result of Find is used directly.
    /// </summary>
    void FindGhostObjects(int gInd)
    {
        for (int i = 0; i < bonesOfGhost[gInd].Length; i++)
        {

            bonesOfGhost[gInd][i] = GhostGO[gInd].transform.Find(Constansts.RigName + Constansts.ByteBoneNames[i]).transform;

        }
        for (int i = 0; i < ghostGeos[gInd].Length; i++)
        {
            ghostGeos[gInd][i] = GhostGO[gInd].transform.Find(Constansts.SkinnedGeoNames[i]).transform;
        }
        // A new ghost takes whatever visibility its static flag already has. Both flags start
        // false, so ghosts stay hidden until GhostPrevActive or GhostNextActive is set to true.
        if (gInd == 0)
        {
            GhostGO[gInd].SetActive(GhostPrevActive);
        }
        else
        {
            GhostGO[gInd].SetActive(GhostNextActive);
        }
    }

    /// <summary>
    /// Records the bone that started the transform in InitSelBone and SM.InitSelBoneStat even when
    /// no ghost is showing. It does the rest only while at least one ghost is active.
    /// </summary>
    void ShowGhostPart(int charInd, GameObject sender)
    {
        InitSelBone = sender.transform;
        SM.InitSelBoneStat = sender.transform;
        if (GhostPrevActive || GhostNextActive)
        {
            for (int i = 0; i < GhostGO.Count; i++)
            {
                // For a skinned character, every ghost first hides mesh entries 2 to 5, and the
                // entry matching the body part is turned back on below for each active ghost. For
                // other characters nothing is hidden here.
                if (SM.CurrCharIsSkinnedMesh)
                {
                    for (int d = 2; d < 6; d++)
                    {
                        ghostGeos[i][d].gameObject.SetActive(false);
                    }
                }
            }
            // Enum.IsDefined with a string compares it case-sensitively to the enum's member
            // names, so the bone's object name must equal a member name exactly. The first enum
            // that matches decides the body part.
            if (Enum.IsDefined(typeof(LeftHandGeoNames), InitSelBone.name))
            {
                selectedBodyPart = BodyPart.leftArm;
            }
            else if (Enum.IsDefined(typeof(RightHandGeoNames), InitSelBone.name))
            {
                selectedBodyPart = BodyPart.rightArm;
            }
            else if (Enum.IsDefined(typeof(LeftLegGeoNames), InitSelBone.name))
            {
                selectedBodyPart = BodyPart.leftLeg;
            }
            else if (Enum.IsDefined(typeof(RightLegGeoNames), InitSelBone.name))
            {
                selectedBodyPart = BodyPart.rightLeg;
            }
            if (GhostPrevActive)
            {
                ShowOrHideSkinnedParts(0);
            }
            if (GhostNextActive)
            {
                ShowOrHideSkinnedParts(1);
            }
            
            if (lastSelectedBodyPart != BodyPart.torso)
            {
                lastSelectedBodyPart = selectedBodyPart;
            }
        }
    }

    /// <summary>
    /// Example: a left-arm bone turns mesh entry 3 on and switches off the renderer on bone entry
    /// 13. It shows entry 14 only when SM.lHandPropTypes for the active controller is not 0. A
    /// torso selection falls to default and changes nothing.
    /// </summary>
    void ShowOrHideSkinnedParts(int ghostInd)
    {
        switch (selectedBodyPart)
        {
            case BodyPart.leftArm:
                ghostGeos[ghostInd][3].gameObject.SetActive(true);
                bonesOfGhost[ghostInd][13].GetComponent<Renderer>().enabled = false;
                bonesOfGhost[ghostInd][14].GetComponent<Renderer>().enabled = SM.lHandPropTypes[SM.ActiveAnimController] != 0;
                break;
            case BodyPart.rightArm:
                ghostGeos[ghostInd][2].gameObject.SetActive(true);
                bonesOfGhost[ghostInd][14].GetComponent<Renderer>().enabled = false;
                bonesOfGhost[ghostInd][13].GetComponent<Renderer>().enabled = SM.propTypes[SM.ActiveAnimController] != 0;
                break;
            case BodyPart.leftLeg:
                ghostGeos[ghostInd][5].gameObject.SetActive(true);
                bonesOfGhost[ghostInd][13].GetComponent<Renderer>().enabled = false;
                bonesOfGhost[ghostInd][14].GetComponent<Renderer>().enabled = false;
                break;
            case BodyPart.rightLeg:
                ghostGeos[ghostInd][4].gameObject.SetActive(true);
                bonesOfGhost[ghostInd][13].GetComponent<Renderer>().enabled = false;
                bonesOfGhost[ghostInd][14].GetComponent<Renderer>().enabled = false;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Paints ghost 0 and then ghost 1; both must have been built by Awake first.
    /// </summary>
    public void SetMtlsToGhosts()
    {
        SetMtlsToGhosts(0);
        SetMtlsToGhosts(1);
    }

    public void SetMtlsToGhosts(int ghostInd)
    {
        // The flag only picks between the Tx and the plain material pair; the per-ghost layout is
        // the same either way.
        if (Settings.NewShaderOfGhost)
        {
            // Ghost 0 assigns .material, which replaces only the first material slot of each mesh.
            // Ghost 1 builds an array the length of the mesh's current materials and fills every
            // slot.
            if (ghostInd == 0)
            {
                for (int i = 0; i < ghostGeos[ghostInd].Length; i++)
                {
                    ghostGeos[ghostInd][i].GetComponent<SkinnedMeshRenderer>().material = PrevGhostTxMtl;
                }
            }
            else
            {
                for (int i = 0; i < ghostGeos[ghostInd].Length; i++)
                {
                    SkinnedMeshRenderer skinnedMesh = ghostGeos[ghostInd][i].GetComponent<SkinnedMeshRenderer>();
                    Material[] mtlsArr = new Material[skinnedMesh.materials.Length];
                    for (int n = 0; n < mtlsArr.Length; n++)
                    {
                        mtlsArr[n] = NextGhostTxMtl;
                    }
                    skinnedMesh.materials = mtlsArr;
                }
            }
        }
        else
        {
            if (ghostInd == 0)
            {
                for (int i = 0; i < ghostGeos[ghostInd].Length; i++)
                {
                    ghostGeos[ghostInd][i].GetComponent<SkinnedMeshRenderer>().material = PrevGhostMtl;
                }
            }
            else
            {
                for (int i = 0; i < ghostGeos[ghostInd].Length; i++)
                {
                    SkinnedMeshRenderer skinnedMesh = ghostGeos[ghostInd][i].GetComponent<SkinnedMeshRenderer>();
                    Material[] mtlsArr = new Material[skinnedMesh.materials.Length];
                    for (int n = 0; n < mtlsArr.Length; n++)
                    {
                        mtlsArr[n] = NextGhostMtl;
                    }
                    skinnedMesh.materials = mtlsArr;
                }
            }
        }
        // Ghost 1's bone renderers get NextGhostMtl whatever value Settings.NewShaderOfGhost has.
        // Entries 15 and 16 get one shared material, and entries 13 and 14 get a full array sized
        // to their current material count.
        if (ghostInd == 1)
        {
            bonesOfGhost[1][15].GetComponent<Renderer>().sharedMaterial = NextGhostMtl;
            bonesOfGhost[1][16].GetComponent<Renderer>().sharedMaterial = NextGhostMtl;
            for (int nShape = 13; nShape < 15; nShape++)
            {
                Material[] mtls = new Material[bonesOfGhost[1][nShape].GetComponent<Renderer>().materials.Length];
                for (int n = 0; n < mtls.Length; n++)
                {
                    mtls[n] = NextGhostMtl;
                }
                bonesOfGhost[1][nShape].GetComponent<Renderer>().sharedMaterials = mtls;
            }
        }
    }
}
