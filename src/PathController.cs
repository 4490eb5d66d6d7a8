/*
 * Builds an editable spline path for one character, using three draggable nodes and PathResolution
 * × 3 point objects created in Start. A GoSpline is rebuilt from the node positions whenever they
 * change. Visibility is toggled through the ShowPaths event, and the character index is taken from
 * this object's name. User edits flow from PathNode release to UpdatePath to UpdatePathVisPoints,
 * which also records the node positions in SM.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathController : MonoBehaviour {

    public bool IsActive;

    public GameObject NodePrefab;
    public GameObject PointPrefab;

    public int PathResolution;
    
    private int inbPoints;

    private Transform[] points;
    private Vector3[] nodesOfSpline;

    private List<PathNode> PathNodes = new List<PathNode>();

    private GoSpline spline;

    private void Awake()
    {
        // Unsubscribed in OnDestroy.
        GameEventManager.ShowPaths += ShowPaths;
    }

    private void OnDestroy()
    {
        GameEventManager.ShowPaths -= ShowPaths;
    }

    private void ShowPaths(int intShow)
    {
        // Shows the controllers only when the flag is 1, this controller is active, the timeline
        // isn't playing and the edit mode is PathsEdit; any other case hides them.
        ShowControllers(intShow == 1 && IsActive && !TimelineClass.Play && SM.EditMode == EditModes.PathsEdit);
    }

    // Use this for initialization
    void Start()
    {
        // For example, a PathResolution of 10 gives 30 point objects.
        inbPoints = PathResolution * 3;

        points = new Transform[inbPoints];

        for (int i = 0; i < inbPoints; i++)
        {          
            GameObject point = (GameObject)GameObject.Instantiate(PointPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);

            points[i] = point.transform;
            points[i].parent = transform;

            points[i].name = "p_" + i.ToString();
        }

        for (int i = 0; i < 3; i++)
        {
            // The nodes start at (0,3,0), (0,3,2) and (0,3,4), turned 180 degrees about Y.
            GameObject nodeObj = (GameObject)GameObject.Instantiate(NodePrefab, new Vector3(0f, 3f, 2f * i), Quaternion.Euler(new Vector3(0f, 180f, 0f)));
            PathNode node = nodeObj.GetComponent<PathNode>();    

            node.PController = this;

            node.name = "Node_" + i.ToString();
            node.transform.parent = transform;

            PathNodes.Add(node);
        }

        // The spline exists only after this call, so MoveObjOnSpline needs Start to have run
        // first.
        UpdatePathVisPoints(false);
        ShowControllers(false);
    }

    public void UpdatePath(bool byUser)
    {
        // The name with PathCtrlrName removed must be an integer, so the prefix followed by "2"
        // gives index 2; anything else makes int.Parse throw.
        int charInd = int.Parse(gameObject.name.Replace(Constansts.PathCtrlrName, string.Empty));

        UpdatePathVisPoints(byUser);
        SM.AnimsControllers[charInd].SelectAnimation(SM.AnimsControllers[charInd].currentAnim);

        SM.BtnsCtrlr.SaveSceneBtn.SetActive(true);
    }

    public void SetNodesPos(Vector3[] nodesPoses)
    {
        // nodesPoses needs at least as many entries as there are nodes (three). These positions
        // are not recorded in SM, because byUser is false.
        for (int i = 0; i < PathNodes.Count; i++)
        {
            PathNodes[i].transform.position = nodesPoses[i];
        }

        UpdatePathVisPoints(false);
    }

    private void UpdatePathVisPoints(bool byUser)
    {
        int charInd = int.Parse(gameObject.name.Replace(Constansts.PathCtrlrName, string.Empty));

        nodesOfSpline = new Vector3[PathNodes.Count];

        for (int i = 0; i < PathNodes.Count; i++)
        {
            nodesOfSpline[i] = PathNodes[i].transform.position;

            // Only user edits are written back to SM; positions set in Start or by SetNodesPos are
            // not.
            if (byUser)
            {
                SM.FillPathNode(charInd, i, nodesOfSpline[i]);
            }
        }

        // A fresh spline is built on each call from the current node positions, in list order.
        spline = new GoSpline(nodesOfSpline, false);
        spline.drawGizmos(4f, points);
    }

    public void ShowControllers(bool show)
    {
        // Iterating the transform visits every direct child, points and nodes alike, so each one
        // needs a Renderer.
        foreach (Transform point in transform)
        {
            point.GetComponent<Renderer>().enabled = show;
        }

        foreach (PathNode node in PathNodes)
        {
            // Turning off the node colliders also stops hidden nodes from receiving mouse presses
            // and drags.
            node.GetComponent<Collider>().enabled = show;
        }
    }

    public void MoveObjOnSpline(float wholeResolution, Transform obj, int point)
    {
        spline.MoveObjOnSpline(wholeResolution, obj, point);
    }
}
