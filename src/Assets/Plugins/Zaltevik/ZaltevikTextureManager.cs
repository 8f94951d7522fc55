/*
 * Caches textures loaded from Resources in a static dictionary keyed by path, so each path is
 * loaded once until DeleteDictionnaryEntries clears the cache. A missing texture is replaced by
 * the "icon_prilaro" resource.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZaltevikTextureManager
{
	private static Dictionary<string, Texture2D> textureDictionnary = new Dictionary<string, Texture2D>();

	public static Texture2D GetTexture(string _textureName)
	{
		if(_textureName == null){
			return null;
		}
		// Whatever loadTexture returns is cached, including the fallback texture or null, so a
		// missing path is looked up only once.
		if (!textureDictionnary.ContainsKey(_textureName)) {
			textureDictionnary.Add(_textureName, loadTexture(_textureName));
		}
		return textureDictionnary[_textureName];
	}
	public static void DeleteDictionnaryEntries(){
		textureDictionnary.Clear();
	}
	private static Texture2D loadTexture(string path)
	{
		if(path == null){
			return null;
		}
		Texture2D tex = (Texture2D)Resources.Load(path, typeof(Texture2D));
		// Unity's bool conversion makes this true when Load returned null.
		if (!tex){
			ZaltevikUtil.showLog("Texture at path '" + path + "' doesn't exist...",1);
			tex = (Texture2D)Resources.Load("icon_prilaro", typeof(Texture2D));
		}
		return tex;
	}

}
