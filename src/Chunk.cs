using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// A brick land of ChunksWidth by ChunksHeight by ChunksWidth cells in local space, each a brick type
/// (0 is empty). Its file, ChunksPath/NAME.chn, holds the cells' bytes in x, y, z order. The land's
/// object needs a MeshFilter, a MeshRenderer and a BoxCollider.
/// </summary>
public class Chunk : MonoBehaviour {

	public static List<Chunk> chunks = new List<Chunk>();
	public static string ChunksPath;
	public static MeshRenderer meshRenderer;

	public string ChunkFileName;
	public bool isSaved = true;
	public Material CullOffMtl;

	/// <summary>
	/// Cells per side of the block map, as GetBrickFromWidget picks them.
	/// </summary>
	const int MapCells = 8;
	byte[,,] bricks = new byte[Constansts.ChunksWidth, Constansts.ChunksHeight, Constansts.ChunksWidth];

	void Awake() {
		chunks.Add(this);
		meshRenderer = GetComponent<MeshRenderer>();
		// The cull-off setting, as Settings read it from PlayerPrefs, picks the land's material.
		if(Settings.CullOffLandMtl) meshRenderer.sharedMaterial = CullOffMtl;
		ChunksPath = Application.persistentDataPath + Constansts.Slash + Constansts.ChunksDir;
		Directory.CreateDirectory(ChunksPath);
		// The land is floor (layer 12) and its collider the ground layer, so the floor rays of
		// GrabFreeProp and GrabPathNode stop on top of the ground.
		gameObject.layer = 12;
		BoxCollider box = GetComponent<BoxCollider>();
		box.center = new Vector3(Constansts.ChunksWidth / 2f, 0.5f, Constansts.ChunksWidth / 2f);
		box.size = new Vector3(Constansts.ChunksWidth, 1, Constansts.ChunksWidth);
	}

	string FilePath {
		get { return ChunksPath + Constansts.Slash + ChunkFileName + Constansts.ChunksExtns; }
	}

	/// <summary>
	/// A land with no file yet is one layer of GroundBrick, and counts as unsaved.
	/// </summary>
	public void ReadOrCreateChunk(string fileName) {
		ChunkFileName = fileName;
		bricks = new byte[Constansts.ChunksWidth, Constansts.ChunksHeight, Constansts.ChunksWidth];
		isSaved = File.Exists(FilePath);
		if(isSaved) {
			Buffer.BlockCopy(File.ReadAllBytes(FilePath), 0, bricks, 0, bricks.Length);
		} else {
			for(int x = 0; x < Constansts.ChunksWidth; x++) {
				for(int z = 0; z < Constansts.ChunksWidth; z++) {
					bricks[x, 0, z] = Constansts.GroundBrick;
				}
			}
		}
		BuildMesh();
	}

	public void WriteChunkToFile() {
		byte[] data = new byte[bricks.Length];
		Buffer.BlockCopy(bricks, 0, data, 0, data.Length);
		File.WriteAllBytes(FilePath, data);
		isSaved = true;
	}

	/// <summary>
	/// Puts the brick on top of the column that holds the world point, or the nearest column of the
	/// land, up to the land's height; brick 0 takes the column's top brick away, down to the ground.
	/// </summary>
	public void SetBrick(Vector3 worldPos, byte brick) {
		Vector3 pos = transform.InverseTransformPoint(worldPos);
		int x = Math.Clamp(Mathf.FloorToInt(pos.x), 0, Constansts.ChunksWidth - 1);
		int z = Math.Clamp(Mathf.FloorToInt(pos.z), 0, Constansts.ChunksWidth - 1);
		int y = Constansts.ChunksHeight - 1;
		while(y >= 0 && bricks[x, y, z] == 0) y--;
		if(brick != 0) y++;
		if(y < 0 || y >= Constansts.ChunksHeight) return;
		bricks[x, y, z] = brick;
		isSaved = false;
		BuildMesh();
	}

	/// <summary>
	/// The corner of the brick's cell in the block map. Types number the cells as GetBrickFromWidget
	/// does: eight a row, left to right; type 1 is the top-left cell, then 9 the bottom-left, 17 the
	/// one above it, and so on up.
	/// </summary>
	public static Vector2 CellOffset(byte brick) {
		return new Vector2((brick - 1) % MapCells / (float)MapCells, ((brick - 1) / MapCells + MapCells - 1) % MapCells / (float)MapCells);
	}

	/// <summary>
	/// One face for each side of a brick that meets an empty cell or the land's edge; the faces
	/// are built as PropChunk builds a prop's.
	/// </summary>
	void BuildMesh() {
		List<Vector3> verts = new List<Vector3>();
		List<Vector2> uvs = new List<Vector2>();
		List<int> tris = new List<int>();
		for(int x = 0; x < Constansts.ChunksWidth; x++) {
			for(int y = 0; y < Constansts.ChunksHeight; y++) {
				for(int z = 0; z < Constansts.ChunksWidth; z++) {
					byte brick = bricks[x, y, z];
					if(brick == 0) continue;
					if(IsEmpty(x - 1, y, z))
						BuildFace(brick, new Vector3(x, y, z), Vector3.up, Vector3.forward, false, verts, uvs, tris);
					if(IsEmpty(x + 1, y, z))
						BuildFace(brick, new Vector3(x + 1, y, z), Vector3.up, Vector3.forward, true, verts, uvs, tris);
					if(IsEmpty(x, y - 1, z))
						BuildFace(brick, new Vector3(x, y, z), Vector3.forward, Vector3.right, false, verts, uvs, tris);
					if(IsEmpty(x, y + 1, z))
						BuildFace(brick, new Vector3(x, y + 1, z), Vector3.forward, Vector3.right, true, verts, uvs, tris);
					if(IsEmpty(x, y, z - 1))
						BuildFace(brick, new Vector3(x, y, z), Vector3.up, Vector3.right, true, verts, uvs, tris);
					if(IsEmpty(x, y, z + 1))
						BuildFace(brick, new Vector3(x, y, z + 1), Vector3.up, Vector3.right, false, verts, uvs, tris);
				}
			}
		}
		Mesh msh = new Mesh();
		msh.vertices = verts.ToArray();
		msh.uv = uvs.ToArray();
		msh.triangles = tris.ToArray();
		msh.RecalculateBounds();
		msh.RecalculateNormals();
		GetComponent<MeshFilter>().sharedMesh = msh;
	}

	/// <summary>
	/// Below the land counts as full, so the ground gets no bottom faces.
	/// </summary>
	bool IsEmpty(int x, int y, int z) {
		if(y < 0) return false;
		return x < 0 || z < 0 || x >= Constansts.ChunksWidth || y >= Constansts.ChunksHeight || z >= Constansts.ChunksWidth || bricks[x, y, z] == 0;
	}

	static void BuildFace(byte brick, Vector3 corner, Vector3 up, Vector3 right, bool reversed, List<Vector3> verts, List<Vector2> uvs, List<int> tris) {
		int index = verts.Count;
		verts.Add(corner);
		verts.Add(corner + up);
		verts.Add(corner + up + right);
		verts.Add(corner + right);

		float step = 1f / MapCells;
		Vector2 uvCorner = CellOffset(brick);
		uvs.Add(uvCorner);
		uvs.Add(new Vector2(uvCorner.x, uvCorner.y + step));
		uvs.Add(new Vector2(uvCorner.x + step, uvCorner.y + step));
		uvs.Add(new Vector2(uvCorner.x + step, uvCorner.y));

		// Swaps the winding so the face points the other way.
		int[] order = reversed ? new[] { 0, 1, 2, 2, 3, 0 } : new[] { 1, 0, 2, 3, 2, 0 };
		foreach(int vert in order) {
			tris.Add(index + vert);
		}
	}
}
