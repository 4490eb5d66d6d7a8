/*
 * Picks a brick type from a palette texture. A click is raycast from cam, the hit point is turned
 * into a cell of a TextureResol × TextureResol grid, and that cell's number in map becomes
 * ChunkCtrlr.selectedInventory. The widget hides itself after Awake and after each pick, and while
 * enabled it hides everything in Obj2Hide.
 */
using UnityEngine;

public class GetBrickFromWidget : MonoBehaviour {

	public int TextureResol = 8;
	public Camera cam;
	public static UITexture uiTextureComp;
	public ChunksCtrlr ChunkCtrlr;
	public GameObject[] Obj2Hide;
	int x;
	int y;
	Vector2 textureHalfSize;
	Vector2 widgSizeDevided;
	byte[,] map;
	void Awake() {
		uiTextureComp = transform.GetComponent<UITexture>();
		textureHalfSize = new Vector2(uiTextureComp.width / 2f, uiTextureComp.height / 2f);
		// map numbers its cells row by row from 1. With TextureResol 8, map[0,0] is 1, map[0,7] is
		// 8, map[1,0] is 9 and map[7,7] is 64.
		widgSizeDevided = new Vector2((float)uiTextureComp.width / (float)TextureResol, (float)uiTextureComp.height / (float)TextureResol);CalculateMapFromScratch ();gameObject.SetActive(false);}public virtual void CalculateMapFromScratch () {		byte cellNum = 1;		map = new byte[TextureResol, TextureResol];		for(int i = 0; i < TextureResol ; i++) {			for(int j = 0; j < TextureResol; j++) {				map[i,j] = cellNum;				cellNum++;			}		}	}

	void OnClick() {
		RaycastHit hit;
		if(Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit)) {
			// Adding half the widget size measures the hit from its minimum corner. For example, a
			// width of 80 with TextureResol 8 gives cells 10 units wide, so local x −5 becomes 35
			// and column 3.
			Vector3 scrPos = transform.InverseTransformPoint(hit.point);
			scrPos.x += textureHalfSize.x;
			scrPos.y += textureHalfSize.y;
		  	x = Mathf.FloorToInt(scrPos.x / widgSizeDevided.x);
		    y = Mathf.FloorToInt(scrPos.y / widgSizeDevided.y);
		    // Both branches raise the row by one and wrap row 7 to 0. For example, hit row 2 reads
		    // row 3 of map.
		    if(x < 7) {
				if(y < 7) {
					y++;
				} else {
					y = 0;
				}
			} else
		    	if(y < 7) {
					y++;
				} else {
					y = 0;
				}
			// map is indexed by row first, then column.
			ChunkCtrlr.selectedInventory = map[y, x];
			ChunkCtrlr.DisplaySelTexture();
			gameObject.SetActive(false);
		}
	}

	void OnEnable() {
		ShowCtrls(false);
	}

	void OnDisable() {
		ShowCtrls(true);
	}

	void ShowCtrls(bool show) {
		foreach(GameObject obj in Obj2Hide) {
			obj.SetActive(show);
		}
	}
}
