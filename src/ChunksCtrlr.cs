using UnityEngine;

/// <summary>
/// The brick editor: puts the picked brick type into, or empties, the land's cell at the cursor, an
/// object that the user drags over the land.
/// </summary>
public class ChunksCtrlr : MonoBehaviour {

	public byte selectedInventory = Constansts.GroundBrick;
	public Transform cursor;

	/// <summary>
	/// The texture select button shows the picked brick's cell of the block map.
	/// </summary>
	public void DisplaySelTexture() {
		TexturesSelectBtn.Render.material.mainTextureOffset = Chunk.CellOffset(selectedInventory);
	}

	public void AddBrick() {
		Chunk.chunks[0].SetBrick(cursor.position, selectedInventory);
	}

	public void DeleteBrick() {
		Chunk.chunks[0].SetBrick(cursor.position, 0);
	}
}
