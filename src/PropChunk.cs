/*
 * Turns a texture into a flat block mesh. Each nonzero cell of the byte map from MapCtrlr becomes
 * one block, with top and bottom faces always and side faces only toward empty or out-of-map
 * cells. The map and the UV step live in static fields set by ReadAndCreatePrChunk, and the face
 * and lookup helpers read them. Those helpers therefore work only after that method has run, and
 * each later call replaces the state for all of them. The finished mesh is rotated by a fixed
 * quaternion and given the texture on its material.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PropChunk
{
    private static byte[,] currMap;
    private static float uvStep;

    public static void ReadAndCreatePrChunk(MeshFilter mFilter, Texture2D pngMap)
    {
        currMap = MapCtrlr.DoByteMapFromTexture(pngMap);

        // uvStep is the width of one texel in UV space, for example 1/32 for a texture 32 pixels
        // wide.
        uvStep = 1.0f / pngMap.width;

        Mesh msh = CreateVisualMesh(currMap);

        RotateMesh(msh, new Quaternion(-0.2705719f, 0.2706243f, 0.6532183f, 0.6533446f));

        mFilter.sharedMesh = msh;

        // Reading .material on a renderer gives that renderer its own material instance, so the
        // texture is set on this renderer alone.
        mFilter.GetComponent<MeshRenderer>().material.mainTexture = pngMap;
    }

    public static void RotateMesh(Mesh origMesh, Quaternion qAngle)
    {
        Vector3[] vertices = origMesh.vertices;

        Vector3[] newVertices = new Vector3[vertices.Length];
        for (int i = 0; i < vertices.Length; i++)
        {
            // Rotates each vertex about the mesh's local origin.
            newVertices[i] = qAngle * vertices[i];
        }

        origMesh.vertices = newVertices;
    }

    public static void ScaleMesh(Mesh origMesh, float scale)
    {
        Vector3[] vertices = origMesh.vertices;

        Vector3[] newVertices = new Vector3[vertices.Length];
        for (int i = 0; i < vertices.Length; i++)
        {
            // Scales uniformly about the local origin; a factor of 2 doubles every coordinate.
            newVertices[i] = scale * vertices[i];
        }

        origMesh.vertices = newVertices;
    }

    private static Mesh CreateVisualMesh(byte[,] map)
    {
        Mesh msh = new Mesh();
        List<Vector3> verts = new List<Vector3>();
        List<Vector2> uvs = new List<Vector2>();
        List<int> tris = new List<int>();

        // Only one layer, y = 0, exists; GetByte and SetBrick treat y ≥ 1 as outside the map.
        int y = 0;
        // brickCount advances for every cell, empty or not, so at cell (x, z) it equals x × N + z,
        // where N is GetLength(0). For example, N = 16, x = 2 and z = 5 give 37.
        int brickCount = 0;
        

        for (int x = 0; x < map.GetLength(0); x++)
        {
            // Both axes are bounded by GetLength(0), so the map is walked as a square.
            for (int z = 0; z < map.GetLength(0); z++)
            {
                // Empty cells make no geometry. The neighbour tests below go through GetByte,
                // which treats out-of-map cells as empty, so blocks on the edge get their outer
                // faces.
                if (map[x, z] == 0) { brickCount++; continue; }

                // ×\/×=×
                if (IsTransparent(x - 1, y, z))
                    BuildFace(brickCount, new Vector3(x, y, z), Vector3.up, Vector3.forward, false, verts, uvs, tris);

                // The +x face is placed at x + 1 and uses the opposite winding to the −x face, so
                // the two faces point away from each other.
                if (IsTransparent(x + 1, y, z))
                    BuildFace(brickCount, new Vector3(x + 1, y, z), Vector3.up, Vector3.forward, true, verts, uvs, tris);
                //×-×
                BuildFace(brickCount, new Vector3(x, y, z), Vector3.forward, Vector3.right, false, verts, uvs, tris);
                //×=×
                BuildFace(brickCount, new Vector3(x, y + 1, z), Vector3.forward, Vector3.right, true, verts, uvs, tris);

                // |=|
                if (IsTransparent(x, y, z - 1))
                    BuildFace(brickCount, new Vector3(x, y, z), Vector3.up, Vector3.right, true, verts, uvs, tris);

                // The z pair follows the same rule: the far face moves to z + 1 with the opposite
                // winding.
                if (IsTransparent(x, y, z + 1))
                    BuildFace(brickCount, new Vector3(x, y, z + 1), Vector3.up, Vector3.right, false, verts, uvs, tris);

                brickCount++;
            }
        }

        msh.vertices = verts.ToArray();
        msh.uv = uvs.ToArray();
        msh.triangles = tris.ToArray();
        // Bounds and normals are recalculated only after the vertex, UV and triangle arrays are
        // set.
        msh.RecalculateBounds();
        msh.RecalculateNormals();

        return msh;
    }

    private static void BuildFace(int brick, Vector3 corner, Vector3 up, Vector3 right, bool reversed, List<Vector3> verts, List<Vector2> uvs, List<int> tris)
    {
        // index is where this face's four vertices start, and its triangles point at them.
        int index = verts.Count;
        // The corner is shifted by PixPropOffset on x and z and lowered by 0.5 on y. It is then
        // scaled by PixPropScale together with the edge vectors, so each block is PixPropScale
        // wide.
        corner = new Vector3(corner.x + Constansts.PixPropOffset, corner.y - 0.5f, corner.z + Constansts.PixPropOffset);
        corner *= Constansts.PixPropScale;

        up *= Constansts.PixPropScale;
        right *= Constansts.PixPropScale;
        
        verts.Add(corner);
        verts.Add(corner + up);
        verts.Add(corner + up + right);
        verts.Add(corner + right);

        Vector2 uvSize = new Vector2(uvStep, uvStep);
        Vector2 uvCorner = new Vector2(0,0);

        // Integer division turns brick / N into the row x, so brick 37 with N 16 puts U at 2 ×
        // uvStep; each quad spans one texel (uvSize).
        uvCorner.x += (brick / currMap.GetLength(0)) * uvStep;
        uvCorner.y += (float)brick / currMap.GetLength(0);
        uvs.Add(uvCorner);
        uvs.Add(new Vector2(uvCorner.x, uvCorner.y + uvSize.y));
        uvs.Add(new Vector2(uvCorner.x + uvSize.x, uvCorner.y + uvSize.y));
        uvs.Add(new Vector2(uvCorner.x + uvSize.x, uvCorner.y));

        // Reversed gives the triangles (0,1,2) and (2,3,0), otherwise (1,0,2) and (3,2,0); the
        // opposite winding flips which side faces front.
        if (reversed)
        {
            tris.Add(index);
            tris.Add(index + 1);
            tris.Add(index + 2);
            tris.Add(index + 2);
            tris.Add(index + 3);
            tris.Add(index);
        }
        else
        {
            tris.Add(index + 1);
            tris.Add(index);
            tris.Add(index + 2);
            tris.Add(index + 3);
            tris.Add(index + 2);
            tris.Add(index);
        }
    }

    private static bool IsTransparent(int x, int y, int z)
    {
        // Anything below the layer counts as solid, so no face is built toward it.
        if (y < 0) return false;
        byte texId = GetByte(x, y, z);
        if (texId == 0) return true;
        return false;
    }

    private static byte GetByte(int x, int y, int z)
    {
        // Any cell outside the square map or off layer 0 reads as 0, meaning empty.
        if (y < 0 || x < 0 || z < 0 || x >= currMap.GetLength(0) || y >=1 || z >= currMap.GetLength(0)) return 0;
        return currMap[x, z];
    }

    private static bool SetBrick(byte brick, int x, int y, int z)
    {
        // Returns false when the cell is outside the map or already holds that value; otherwise it
        // writes the cell and rebuilds.
        if (x < 0 || y < 0 || z < 0 || x >= currMap.GetLength(0) || y >= 1 || z >= currMap.GetLength(0)) return false;
        if (currMap[x, z] == brick) return false;
        currMap[x, z] = brick;

        // We have updated a single brick, so we need rebuild the mesh!
        Debug.Log("CreateVisualMesh call");
        CreateVisualMesh(currMap);
        return true;
    }
}
