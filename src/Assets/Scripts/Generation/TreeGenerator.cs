/*
 * Builds a procedural low-poly tree as a hierarchy of GameObjects from a TreeProperties asset and
 * one shared System.Random. CreateTree makes a generator for the trunk. CreateBranch walks the
 * trunk ring by ring: at each ring it may spawn child generators for side branches, emits a ring
 * of vertices with triangles back to the previous ring, then steps the position and direction
 * forward. Child generators follow the same path with trunkBranch false, so they never spawn
 * branches of their own. Each finished tube gets either a leaf icosphere or an end sphere at its
 * last ring. Every random draw comes from the shared Random, so the tree a seed produces depends
 * on this exact call order.
 */
using UnityEngine;

public class TreeGenerator
{
    GameObject branch;
    TreeProperties treeProperties;

    /// <summary>
    /// Centre of the current ring. After the last ring it is not advanced, so it marks the tip
    /// where leaves or the end cap go.
    /// </summary>
    Vector3 currBranchPartPoint;
    Vector3 direction;
    /// <summary>
    /// Kept perpendicular to direction and rotated along with it, so each ring starts its vertices
    /// from the same side and the tube does not twist.
    /// </summary>
    Vector3 directionNormal;
    /// <summary>
    /// Trunk ring index this branch grew from, or 0 for the trunk. It scales branch segment length
    /// and leaf radius.
    /// </summary>
    float parentBranchPart;
    System.Random random;
    Material material;

    bool trunkBranch;
    float startRadius;
    int branchParts;
    float endRadius;
    float randomAngleMax;
    float angleMaxFromVertical;

    int branchPolygon;
    float anglePolygon;
    Vector3[] vertices;
    int[] triangles;
    int vertexIndex;
    int triangleIndex;
    /// <summary>
    /// Running angle around the trunk axis that rotates each ring's fan of branches. It is advanced
    /// randomly after every fan.
    /// </summary>
    float prevPartBranchAngleV;
    float radiusBranch;

    public static GameObject CreateTree(TreeProperties treeProperties, System.Random random, Material material)
    {
        TreeGenerator treeGenerator = new TreeGenerator(treeProperties, random, material, Vector3.zero, Vector3.up, Vector3.right, treeProperties.widthBegin, 0, true);

        GameObject tree = treeGenerator.CreateBranch();

        // Present only if the instantiated treeObjectAsParent prefab carries one. Its radius is
        // matched to the trunk's base width.
        var navMeshObstacle = tree.GetComponent<UnityEngine.AI.NavMeshObstacle>();

        if (navMeshObstacle) navMeshObstacle.radius = treeProperties.widthBegin;
        tree.transform.localScale = new Vector3(treeProperties.scaleWidth, treeProperties.scaleHeight, treeProperties.scaleWidth);
        // Next's upper bound is exclusive, so the step count runs from 0 to rotateTreeNumbOfSteps.
        // For example, start 0, step 90 and 3 steps give 0, 90, 180 or 270 degrees.
        int angle = random.Next(0, treeProperties.rotateTreeNumbOfSteps + 1) * treeProperties.rotateTreeStep + treeProperties.rotateTreeStart;
        tree.transform.rotation = Quaternion.Euler(0, angle, 0);
        return tree;
    }

    TreeGenerator(TreeProperties treeProperties, System.Random random, Material material, Vector3 currBranchPartPoint, Vector3 direction, Vector3 directionNormal, float startRadius, float parentBranchPart, bool trunkBranch)
    {
        this.treeProperties = treeProperties;
        this.random = random;
        this.material = material;
        this.currBranchPartPoint = currBranchPartPoint;
        this.direction = direction;
        this.directionNormal = directionNormal;
        this.parentBranchPart = parentBranchPart;
        this.trunkBranch = trunkBranch;
        this.startRadius = startRadius;
    }

    GameObject CreateBranch()
    {
        InitValues();

        // branchParts segments need branchParts + 1 rings.
        for (int part = 0; part < branchParts + 1; part++)
        {
            // Linear taper from startRadius at ring 0 to endRadius at the last ring. For example,
            // 0.4 to 0.1 over 4 parts gives 0.4, 0.325, 0.25, 0.175, 0.1.
            radiusBranch = startRadius - part * (startRadius - endRadius) / branchParts;

            // Branches are spawned before this ring moves on, so they start from this ring's
            // centre and radius. beginBranchesAtPart and endBranchesAtPart are both inclusive.
            if (trunkBranch && part >= treeProperties.beginBranchesAtPart && part <= treeProperties.endBranchesAtPart)
            {
                MakeBranchFromTrunk(part);
            }
            MakeVerticesTriangles(part);
            MoveToNextBranchPart(part);
        }

        // Gives every triangle corner its own vertex copy, so RecalculateNormals computes per-face
        // normals and the mesh shades flat.
        Vector3[] meshVertices = new Vector3[triangles.Length];
        int[] meshTriangles = new int[triangles.Length];

        for (int i = 0; i < meshTriangles.Length; i++)
        {
            meshVertices[i] = vertices[triangles[i]];
            meshTriangles[i] = i;
        }

        Mesh mesh = new Mesh()
        {
            vertices = meshVertices,
            triangles = meshTriangles
        };

        branch.AddComponent<MeshFilter>();
        branch.AddComponent<MeshRenderer>();
        branch.AddComponent<MeshCollider>();
        branch.GetComponent<MeshFilter>().mesh = mesh;

        // Only the trunk gets its mesh assigned as collision geometry. Branch colliders are added
        // here but receive no mesh from this code.
        if (trunkBranch) branch.GetComponent<MeshCollider>().sharedMesh = mesh;
      

        branch.GetComponent<MeshRenderer>().sharedMaterial = material;
        branch.transform.parent = branch.transform;

        Color32[] meshColors = new Color32[triangles.Length];
        for (int i = 0; i < meshVertices.Length; i++)
        {
            meshColors[i] = treeProperties.colorBranch;
        }
        mesh.colors32 = meshColors;

        mesh.RecalculateNormals();

        // The loop has left currBranchPartPoint at the last ring centre and radiusBranch at
        // endRadius, which is where the cap is placed and sized.
        if ((trunkBranch && treeProperties.trunkMakeLeaves) || (!trunkBranch && treeProperties.branchMakeLeaves))
        {
            CreateBranchLeaves(currBranchPartPoint);
        }
        else
        {
            CreateBranchSphereEnd(currBranchPartPoint, radiusBranch, treeProperties.colorBranch);
        }

        return branch;
    }

    void InitValues()
    {
        // treeObjectAsParent is instantiated only for the trunk. Branches are always plain new
        // GameObjects.
        branch = (trunkBranch && treeProperties.treeObjectAsParent) ? Object.Instantiate(treeProperties.treeObjectAsParent) : new GameObject();

        branch.name = trunkBranch ? "Tree" : "Branch";

        branchParts = (trunkBranch) ? treeProperties.trunkParts : treeProperties.branchParts;
        endRadius = (trunkBranch) ? treeProperties.widthEnd : treeProperties.branchWidthEnd;
        // Stops a branch from widening toward its tip when the inherited start radius is already
        // thinner than the configured end width.
        if (startRadius < endRadius) endRadius = startRadius;

        randomAngleMax = treeProperties.randomAngleMax;
        angleMaxFromVertical = treeProperties.angleMaxFromVertical;

        branchPolygon = treeProperties.branchPolygon;
        anglePolygon = 360f / branchPolygon;

        // Six slots per ring vertex per segment. triangles fills this exactly, at two triangles
        // per vertex per segment, but vertices only uses its first (branchParts + 1) *
        // branchPolygon entries.
        vertices = new Vector3[branchParts * branchPolygon * 2 * 3];
        triangles = new int[vertices.Length];

        vertexIndex = 0;
        triangleIndex = 0;
        prevPartBranchAngleV = 0;
        radiusBranch = 0;

    }

    void MakeBranchFromTrunk(int part)
    {
        // ile gałęzi
        int numbOfBranches = treeProperties.numbOfBranchesMin;
        // Each branch above the minimum is rolled separately. For example, a chance of 0.1 means
        // Next(0,100) < 10, which is a 10% chance per extra branch.
        for (int i = 0; i < treeProperties.numbOfBranchesMax - treeProperties.numbOfBranchesMin; i++)
        {
            if ((random.Next(0, 100)) < (100 * treeProperties.chanceToCreateBranchPastMin))
            {
                numbOfBranches += 1;
            }
        }

        // Odstęp między gałezami
        float angleDifference = (numbOfBranches > 0) ? (360f / numbOfBranches) : 0;

        // Kierunek pierwszej gałezi
        Vector3 directionBranch = Vector3.LerpUnclamped(direction, directionNormal, treeProperties.branchAngle / 90);

        // Obrócenie wierzchołków dla każdej gąłęzi tak żeby nie wychodziły w 1 płaszczyźnie.
        directionBranch = Quaternion.AngleAxis(prevPartBranchAngleV, direction) * directionBranch;
        int minRandomAngleV = treeProperties.minAngleBetweenFirstBranches;
        // Next's upper bound is exclusive, so the step is in [min, 360 - min). With min 60,
        // consecutive rings' fans are turned 60 to 299 degrees apart, which keeps them at least 60
        // degrees apart either way.
        prevPartBranchAngleV = (prevPartBranchAngleV + random.Next(minRandomAngleV, minRandomAngleV + 360 - 2 * minRandomAngleV)) % 360;

        for (int i = 0; i < numbOfBranches; i++)
        {
            // Spreads the branches evenly around the trunk axis, and each one gets its own jitter
            // in [-randSpaceBetweenBranches, randSpaceBetweenBranches) degrees.
            Vector3 directionBranchFin = Quaternion.AngleAxis(angleDifference * i + random.Next(-treeProperties.randSpaceBetweenBranches, treeProperties.randSpaceBetweenBranches), direction) * directionBranch;
            // Rotates the trunk's normal by the same rotation that turns the trunk direction into
            // the branch direction, giving the child a consistent ring frame.
            Vector3 directionNormalBranch = Quaternion.FromToRotation(direction, directionBranchFin) * directionNormal;

            // Starts the branch half a radius out from the ring centre, inside the trunk surface,
            // so no gap shows where it joins.
            Vector3 branchPoint = currBranchPartPoint + (directionBranchFin.normalized * (radiusBranch * 0.5f));
            TreeGenerator branchTreeGenerator = new TreeGenerator(treeProperties,
                random,
                material,
                branchPoint,
                directionBranchFin,
                directionNormalBranch,
                radiusBranch * treeProperties.branchWidthBeginMult,
                part,
                false);

            // Recurses with trunkBranch false, so the child tube is built completely and hung
            // under this trunk object before the next branch starts.
            branchTreeGenerator.CreateBranch().transform.parent = branch.transform;
        }
    }

    /// <summary>
    /// Places branchPolygon vertices around the ring centre by rotating the normal anglePolygon
    /// degrees about direction each step. It also adds up to two triangles per vertex, one toward
    /// the next ring and one back to the previous ring.
    /// </summary>
    void MakeVerticesTriangles(int part)
    {
        Quaternion rotateByAnglePolygon = Quaternion.AngleAxis(anglePolygon, direction);
        Vector3 directionNormalPoint = directionNormal;
        for (int j = 0; j < branchPolygon; j++)
        {
            Vector3 currLevelVertex = directionNormalPoint.normalized * radiusBranch + currBranchPartPoint;
            vertices[vertexIndex] = currLevelVertex;

            directionNormalPoint = rotateByAnglePolygon * directionNormalPoint;

            // The last vertex of a ring wraps to the ring's first vertex, closing the tube.
            int nextVertexIndex = (j == branchPolygon - 1) ? vertexIndex - branchPolygon + 1 : vertexIndex + 1;

            if (part != branchParts)
            {
                // Toward the next ring. vertexIndex + branchPolygon is the vertex at the same
                // position in the next ring, which is written on the following call.
                triangles[triangleIndex] = vertexIndex;
                triangles[triangleIndex + 1] = nextVertexIndex;
                triangles[triangleIndex + 2] = vertexIndex + branchPolygon;
                triangleIndex += 3;
            }

            if (part != 0)
            {
                // Back to the previous ring, completing the quad begun there. For example, with 5
                // sides, ring 1, vertex 9 and next 5, this gives (9, 0, 5).
                triangles[triangleIndex] = vertexIndex;
                triangles[triangleIndex + 1] = nextVertexIndex - branchPolygon;
                triangles[triangleIndex + 2] = nextVertexIndex;
                triangleIndex += 3;
            }

            vertexIndex++;
        }
    }

    void MoveToNextBranchPart(int part)
    {
        Vector3 newDirection;
        float randomRotationY = 0;
        float randomRotationZ = 0;


        // Tworzenie nowego kierunku gałęzi.
        if (trunkBranch)
        {
            // Rejection sampling: random Euler tilts of up to randomAngleMax per axis, with 0.0001
            // degree resolution, are redrawn until the new direction lies within
            // angleMaxFromVertical of world up.
            do
            {
                randomRotationY = 0;
                randomRotationZ = 0;
                float randomRotationX = (random.Next((int)(-randomAngleMax * 10000), (int)(randomAngleMax * 10000))) / 10000f;
                randomRotationZ = (random.Next((int)(-randomAngleMax * 10000), (int)(randomAngleMax * 10000))) / 10000f;
                randomRotationY = (random.Next((int)(-randomAngleMax * 10000), (int)(randomAngleMax * 10000))) / 10000f;

                newDirection = Quaternion.Euler(randomRotationX, randomRotationY, randomRotationZ) * direction;
                // Tworzenie nowego kierunki po momencie w którym nowy kierunek nie wyjdzie poza oś.

            } while (Vector3.Angle(Vector3.up, newDirection) > angleMaxFromVertical);
        }
        else
        {
            float currAngle = Vector3.Angle(Vector3.up, direction);
            float randAngle = (float)(random.Next(int.MaxValue)) / int.MaxValue;
            // randAngle is uniform in [0, 1) and is mapped through the branchPartRandAngleVertical
            // curve to an angle of turn toward vertical.
            float randomRotationAngle = treeProperties.branchPartRandAngleVertical.Lerp(randAngle);

            // Capped at the current tilt, so the bend can at most bring the branch to vertical and
            // never past it.
            float squashedRandomRotationAngle = (randomRotationAngle > currAngle) ? currAngle : randomRotationAngle;

            randomRotationY = 0;
            randomRotationZ = 0;

            newDirection = direction;
            // The first segment keeps the exact direction the branch left the trunk with.
            if (part != 0)
            {
                if (currAngle != 0)
                {
                    // Vector3.Lerp clamps its factor to [0, 1], so a negative sampled angle leaves
                    // the direction unchanged. A branch that is already vertical (currAngle 0) is
                    // skipped to avoid dividing by zero.
                    newDirection = Vector3.Lerp(direction, Vector3.up, squashedRandomRotationAngle / currAngle);
                }

                // Adds a random yaw about world Y in [-branchPartRandomRotationY,
                // branchPartRandomRotationY) degrees, at 0.001 degree resolution.
                newDirection = Quaternion.Euler(0, random.Next((int)(treeProperties.branchPartRandomRotationY * -1000), (int)(treeProperties.branchPartRandomRotationY * 1000)) / 1000f, 0) * newDirection;
            }
        }

        // Tworzenie współrzędnych następnego wierzchołka;

        if (part < branchParts)
        {
            // Branch length depends on how far up the branching range the parent ring sits. For
            // example, with begin 4 and end 5, ring 4 gives a factor of 0 and ring 5 gives 0.5.
            float partLength = (trunkBranch) ? treeProperties.trunkPartLength : treeProperties.branchPartLength.Lerp((parentBranchPart - treeProperties.beginBranchesAtPart) / (treeProperties.endBranchesAtPart - treeProperties.beginBranchesAtPart + 1));
            // Rotates the normal by the same rotation as the direction, so the next ring keeps the
            // same frame.
            directionNormal = Quaternion.FromToRotation(direction, newDirection) * directionNormal;
            direction = newDirection;
            currBranchPartPoint = currBranchPartPoint + direction.normalized * partLength;
        }
    }

    GameObject CreateBranchLeaves(Vector3 rootPoint)
    {
        float leafRadius = 0;

        if (trunkBranch || parentBranchPart == treeProperties.branchParts || treeProperties.trunkParts == treeProperties.beginBranchesAtPart)
        {
            leafRadius = treeProperties.leavesRadiusMax;
        }
        else
        {
            // The factor is the same as for branch length, and Mathf.Lerp clamps it to [0, 1].
            leafRadius = Mathf.Lerp(treeProperties.leavesRadiusMin, treeProperties.leavesRadiusMax, (parentBranchPart - treeProperties.beginBranchesAtPart) / (treeProperties.endBranchesAtPart- treeProperties.beginBranchesAtPart + 1));
        }

        // About one subdivision level per half unit of radius, with a minimum of 2. For example,
        // radius 1.2 gives (int)2.4 + 1 = 3.
        int IcoSphereLevel = (int)(leafRadius / 0.5f) + 1;
        if (IcoSphereLevel < 2)
            IcoSphereLevel = 2;

        Mesh branchLeaf = IcoSphere.CreateMesh(IcoSphereLevel, leafRadius);

        GameObject leaf = new GameObject();
        leaf.name = "Leaves";
        // Parenting first makes the later localPosition relative to the branch, whose mesh
        // vertices share that space, so the leaves sit on the tip.
        leaf.transform.parent = branch.transform;


        IcoSphere.AddNoise(branchLeaf, random, treeProperties.leavesNoiseMaxHeight);

        if (treeProperties.treeLeavesShape == TreeLeavesShape.Tear)
        {
            IcoSphere.AddTearShape(branchLeaf, treeProperties.shapeValue);
        }
        else if (treeProperties.treeLeavesShape == TreeLeavesShape.Flat)
        {
            // Scales the sphere's height so its half-height becomes shapeValue.
            leaf.transform.localScale = new Vector3(1, treeProperties.shapeValue/leafRadius, 1);
        }

        leaf.AddComponent<MeshFilter>();
        leaf.AddComponent<MeshRenderer>();

        leaf.GetComponent<MeshFilter>().mesh = branchLeaf;
        leaf.GetComponent<MeshRenderer>().sharedMaterial = material;

        leaf.transform.localPosition = rootPoint;

        int leafVertexCount = branchLeaf.vertices.Length;
        Color32[] meshColors = new Color32[leafVertexCount];

        for (int i = 0; i < leafVertexCount; i++)
        {
            meshColors[i] = treeProperties.colorLeaves;
        }

        branchLeaf.colors32 = meshColors;

        return leaf;
    }

    GameObject CreateBranchSphereEnd(Vector3 branchEndPoint, float radius, Color32 sphereColor)
    {
        // Detail follows ring smoothness. For example, 5 sides gives level 1 and 12 sides gives
        // level 3.
        int IcoSphereLevel = branchPolygon / 4;
        if (IcoSphereLevel < 1) IcoSphereLevel = 1;

        Mesh branchEndSphere = IcoSphere.CreateMeshOnlyTop(IcoSphereLevel, radius);

        GameObject branchPointSphere = new GameObject();
        branchPointSphere.name = "Branch end";
        branchPointSphere.transform.parent = branch.transform;
        // Aligns the cap's local up with the branch's final direction and its forward with the
        // ring normal, so it continues the last segment.
        branchPointSphere.transform.rotation = Quaternion.LookRotation(directionNormal.normalized, direction.normalized);

        branchPointSphere.AddComponent<MeshFilter>();
        branchPointSphere.AddComponent<MeshRenderer>();

        branchPointSphere.GetComponent<MeshFilter>().mesh = branchEndSphere;
        branchPointSphere.GetComponent<MeshRenderer>().sharedMaterial = material;

        branchPointSphere.transform.localPosition = branchEndPoint;

        int vertexCount = branchEndSphere.vertices.Length;
        Color32[] meshColors = new Color32[vertexCount];

        for (int i = 0; i < vertexCount; i++)
        {
            meshColors[i] = sphereColor;
        }

        branchEndSphere.colors32 = meshColors;

        return branchPointSphere;
    }
}
