using UnityEngine;

/// <summary>
/// Cyclic coordinate descent: each step turns one joint so the chain's last joint points toward the
/// target.
/// </summary>
public class IKSolverTwo : MonoBehaviour
{
    public Transform target;
    public Transform[] joints;
    public int CharInd;

    /// <summary>
    /// Compared against squared distance, so the reach tolerance is about 0.0003 units.
    /// </summary>
    float IK_POS_THRESH = 0.0000001f;
    /// <summary>
    /// Limits the whole solve to 60 single-joint steps, not 60 full passes over the chain.
    /// </summary>
    int MAX_IK_TRIES = 60;

    void Start()
    {

        if (target == null)
        {
            // With no target set, the chain aims at this object itself.
            target = transform;
        }
    }

    public void Solve()
    {
        // The last joint is the end of the chain; an empty joints array throws here.
        Transform endJoint = joints[joints.Length - 1];

        Vector3 currentPos = Vector3.zero;
        Vector3 targetPosition = Vector3.zero;
        Vector3 endPos = Vector3.zero;
        Vector3 targetVector = Vector3.zero;
        Vector3 endVector = Vector3.zero;
        float dotProduct = 0;
        float rotationRad = 0f;
        float deg = 0f;
        Vector3 rotateAxis = Vector3.zero;
        int jointIndex = joints.Length - 1;
        int tries = 0;

        //get new position for the end bone in IKlist
        endPos = endJoint.position;
        //this loop will break when the distance to our target position is close by a certain amount set by "IK_POS_THRESH" or if the code tries over "MAX_IK_TRIES"
        while (tries < MAX_IK_TRIES && (endPos - target.position).sqrMagnitude > IK_POS_THRESH)
        {
            //make sure we are going from the end bone to the base bone in the IKcomponent list   
            if (jointIndex < 0)
            {
                // Wraps back to the end joint so passes repeat from the tip to the base.
                jointIndex = joints.Length - 1;
            }

            currentPos = joints[jointIndex].position;
            endPos = endJoint.position;

            endVector = endPos - currentPos;
            targetVector = (target.position) - currentPos;

            endVector.Normalize();
            targetVector.Normalize();
            dotProduct = Vector3.Dot(endVector, targetVector);

            // Skips nearly parallel vectors; there the cross product is close to zero and gives no
            // usable axis.
            if (dotProduct < 0.99999f)
            {
                rotateAxis = Vector3.Cross(endVector, targetVector);//calculate the normal

                // the angle in radians between the 2 vectors
                endVector.Normalize();

                // dotProduct is below 0.99999 here; values below -1 from rounding would make Acos
                // return NaN.
                rotationRad = Mathf.Acos(dotProduct);
                deg = rotationRad * Mathf.Rad2Deg;

                joints[jointIndex].rotation = Quaternion.AngleAxis(deg, rotateAxis) * joints[jointIndex].rotation;
            }

            //next round of calculation will be from the next bone in the list
            tries++;
            jointIndex--;
        }

        // Fires once per solve, with the root joint's object.
        GameEventManager.TriggerTransformChanged(CharInd, joints[0].gameObject);
    }
}
