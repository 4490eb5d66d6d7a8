/*
 * Builds a width-by-width byte grid from a texture, with 1 where pixel alpha exceeds 0.1 and 0
 * elsewhere.
 */
using UnityEngine;

public class MapCtrlr {

	public static byte[,] DoByteMapFromTexture ( Texture2D pngMap ){
		byte[,] ret;
		
		ret = new byte[pngMap.width,pngMap.width];
		for( var i = 0; i < pngMap.width; ++i ){
			for( var j = 0; j < pngMap.width; ++j ){
				if ( (pngMap.GetPixel(i,j)).a > 0.1f)
					ret [i, j] = 1;
				else
					ret [i, j] = 0;
			}
		}
		return ret;
	}
}
