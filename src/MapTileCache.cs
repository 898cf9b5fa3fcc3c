/*
 * Keeps up to sixteen tile textures keyed by tile path, and evicts and destroys the least recently
 * found or added one to make room.
 */
using UnityEngine;
using System.Collections.Generic;

public static class MapTileCache
{
	private static Dictionary<string, Texture> tiles = new Dictionary<string, Texture>();
	private static List<string> queue = new List<string>();
	
	public static Texture FindTile (string url)
	{
		Texture t;
		tiles.TryGetValue(url, out t);
		if (t != null) {
			// A hit moves the key to the end, so queue[0] stays the least recently used entry.
			int i = queue.IndexOf(url);
			if (i >= 0) {
				queue.RemoveAt(i);
				queue.Add(url);
			}
		}
		return t;
	}
	
	public static void AddTile (string url, Texture tile)
	{
		if (tiles.ContainsKey(url)) {
			return;
		}
		
		if (tiles.Count >= 16) {
			string url2 = queue[0];
			Object.Destroy(tiles[url2]);
			tiles.Remove(url2);
			queue.RemoveAt(0);
		}
		
		tiles.Add(url, tile);
		queue.Add(url);
	}
}
