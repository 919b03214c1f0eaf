/*
 * Holds the tunable parameters a tree is generated from, as an asset created from the Create menu
 * and edited in the Unity inspector. OnValidate, which Unity calls in the editor when values
 * change, pulls dependent fields back into order so TreeGenerator sees consistent minimums,
 * maximums and ranges.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Tree", menuName = "Tree")]
[System.Serializable]
public class TreeProperties : ScriptableObject
{
    [Space(10)]
    [Header ("General")]
    [Range(3, 20)]
    public int branchPolygon = 5;
    public float scaleHeight = 1f;
    public float scaleWidth = 1f;
    public GameObject treeObjectAsParent;
    [Header("Random tree rotation")]
    [Space(10)]
    [Range(0, 360)]
    public int rotateTreeStart = 0;
    [Range(0, 360)]
    public int rotateTreeStep = 1;
    [Range(0, 360)]
    public int rotateTreeNumbOfSteps = 360;
 
    [Header("Trunk")]
    [Space(10)]
    [Range(0, 10)]
    public float widthBegin = 0.4f;
    [Range(0, 10)]
    public float widthEnd = 0.1f;
    [Range(0, 20)]
    public int trunkParts = 4;
    [Range(0, 50)]
    public float trunkPartLength = 1;
    [Range(0, 50)]
    public float angleMaxFromVertical = 15;
    [Range(0, 50)]
    public float randomAngleMax = 10;

    [Header("Branches")]
    [Space(10)]
    [Range(0, 10)]
    public int beginBranchesAtPart = 4;
    [Range(0, 10)]
    public int endBranchesAtPart = 5;
    [Range(0, 10)]
    public float branchWidthEnd = 0.1f;

    [Range(0, 20)]
    public int branchParts = 2;

    public LerpCurve branchPartLength = new LerpCurve(0, 10)
    {
        min = 1,
        max = 1
    };

    [Range(0, 20)]
    public int numbOfBranchesMin = 1;

    [Range(0, 20)]
    public int numbOfBranchesMax = 1;
    /// <summary>
    /// Independent chance for each branch between the minimum and maximum.
    /// </summary>
    [Range(0.1f, 1f)]
    public float chanceToCreateBranchPastMin = 0.1f;

    [Header("Branches details")]
    [Space(10)]
    [Range(15, 135)]
    public float branchAngle = 75;
    [Range(0, 360)]
    public int randSpaceBetweenBranches = 30;

    /// <summary>
    /// Rings' branch fans are turned at least this far apart. Values above 180 leave Random.Next
    /// with a lower bound above its upper bound.
    /// </summary>
    [Range(0, 360)]
    public int minAngleBetweenFirstBranches = 60;

    [Range(0.05f, 1f)]
    public float branchWidthBeginMult = 0.8f;

    [Range(0, 360)]
    public float branchPartRandomRotationY = 10;

    public LerpCurve branchPartRandAngleVertical = new LerpCurve(-90, 90)
    {
        min = 30,
        max = 30
    };

    [Header("Leaves")]
    [Space(10)]
    public TreeLeavesShape treeLeavesShape;

    [Range(0, 10)]
    public float shapeValue = 3;
    [Range(0.1f, 5)]
    public float leavesRadiusMax = 1.2f;
    [Range(0.1f, 5)]
    public float leavesRadiusMin = 1.2f;
    [Range(0, 10)]
    public float leavesNoiseMaxHeight = 0.9f;

    [Space(5)]
    public bool trunkMakeLeaves = true;
    public bool branchMakeLeaves = true;

    [Header("Colors")]
    public Color32 colorLeaves;
    public Color32 colorBranch;

    public void OnValidate()
    {
        if (numbOfBranchesMax < numbOfBranchesMin) numbOfBranchesMax = numbOfBranchesMin;
        // Limits per-branch jitter to a third of the even spacing. For example, a maximum of 4
        // branches allows up to 30 degrees.
        if (360f / numbOfBranchesMax / 3f < randSpaceBetweenBranches) randSpaceBetweenBranches = (int)(360f / numbOfBranchesMax / 3f);

        if (beginBranchesAtPart > endBranchesAtPart)
        {
            endBranchesAtPart = beginBranchesAtPart;
        }

        // Keeps the first branching ring within the trunk's ring count.
        if (trunkParts < beginBranchesAtPart)
        {
            beginBranchesAtPart = trunkParts;
        }

        // Keeps each trunk step's random tilt within the allowed tilt from vertical.
        if (angleMaxFromVertical < randomAngleMax)
        {
            randomAngleMax = angleMaxFromVertical;
        }

        if (widthBegin < widthEnd) widthEnd = widthBegin;

        
        if (leavesRadiusMax < leavesRadiusMin)
        {
            leavesRadiusMin = leavesRadiusMax;
        }

        // Keeps all rotation choices within one turn. For example, step 45 with 10 steps becomes 8
        // steps.
        if (rotateTreeStep * rotateTreeNumbOfSteps > 360)
        {
            rotateTreeNumbOfSteps = 360/rotateTreeStep;
        }

        if (branchWidthEnd > widthEnd)
        {
            branchWidthEnd = widthEnd;
        }

        branchPartLength.OnValidate();
        branchPartRandAngleVertical.OnValidate();

    }

}
