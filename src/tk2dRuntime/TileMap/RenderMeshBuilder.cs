/*
 * Builds a tile map's render meshes chunk by chunk. Build walks each layer's chunk grid, skips
 * chunks that are unchanged (unless forced) or empty, and passes the rest to BuildForChunk.
 * BuildForChunk appends each valid tile's sprite vertices, UVs and colors at the tile's grid
 * offset, groups triangle indices by material, and writes one submesh per material that was
 * actually used.
 */
using UnityEngine;
using System.Collections.Generic;

namespace tk2dRuntime.TileMap
{
	public static class RenderMeshBuilder
	{
		public static void BuildForChunk(tk2dTileMap tileMap, SpriteChunk chunk, ColorChunk colorChunk, bool useColor, bool skipPrefabs, int baseX, int baseY)
		{
			var vertices = new List<Vector3>();
			var colors = new List<Color>();
			var uvs = new List<Vector2>();
			
			var spriteIds = chunk.spriteIds;
			var tileSize = tileMap.data.tileSize;
			var numSpriteDefs = tileMap.spriteCollection.spriteDefinitions.Length;
			var tilePrefabs = tileMap.data.tilePrefabs;
			// This is chosen before useColor is reset below, so a layer that asks for color but
			// whose chunk has no color data still gets the channel's clearColor rather than white.
			Color32 clearColor = (Color32)(useColor && tileMap.ColorChannel != null?tileMap.ColorChannel.clearColor:Color.white);
			
			if (colorChunk == null || colorChunk.colors.Length == 0) {
				useColor = false;
			}
			
			int xStart, xEnd, xStep;
			int yStart, yEnd, yStep;
			BuilderUtil.GetLoopOrder(tileMap.data.sortMethod, tileMap.partitionSizeX, tileMap.partitionSizeY, out xStart, out xEnd, out xStep, out yStart, out yEnd, out yStep);
			
			var subMeshIndices = new List<int>[tileMap.spriteCollection.materials.Length];
			for (int i = 0; i < subMeshIndices.Length; ++i) {
				subMeshIndices[i] = new List<int>();
			}
			
			// The color grid has one more column than tiles, giving each tile four corner colors;
			// with partitionSizeX 4 the step is 5, and tile (2,1) reads entries 7, 8, 12 and 13.
			int _colorStep = tileMap.partitionSizeX+1;
			// The loops stop on equality, so the start, end and step from GetLoopOrder must land
			// exactly on the end value.
			for (int y = yStart; y != yEnd; y+= yStep)
			{
				for (int x = xStart; x != xEnd; x += xStep)
				{
					var spriteId = spriteIds[y * tileMap.partitionSizeX + x];
					var currVertPos = new Vector3(tileSize.x * x, tileSize.y * y, 0.0f);
					
					// Negative or out-of-range ids are skipped; tiles flagged as prefabs are also
					// skipped when skipPrefabs is set.
					if (spriteId < 0 || spriteId >= numSpriteDefs)
						continue;
		            
		            if (skipPrefabs  && tilePrefabs[spriteId])
		            	continue;
					
					var thisSprite = tileMap.spriteCollection.spriteDefinitions[spriteId];
					// Sprite indices refer to the sprite's own vertices, so they are shifted by
					// the number of vertices already in the list.
					int startVertInd = vertices.Count;
					for (int i = 0; i < thisSprite.positions.Length; ++i)
					{
						if (useColor)
						{
							Color c00 = colorChunk.colors[y * _colorStep + x];
							Color c10 = colorChunk.colors[y * _colorStep + x + 1];
							Color c01 = colorChunk.colors[(y + 1) * _colorStep + x];
							Color c11 = colorChunk.colors[(y + 1) * _colorStep + (x + 1)];
							Vector3 pos = thisSprite.positions[i] - thisSprite.untrimmedBoundsData[0];
							Vector3 pp = pos + tileMap.data.tileSize * 0.5f;
							// The vertex position within the tile is mapped to 0..1 for bilinear
							// blending; with tileSize.x 1 and pos.x 0.25, pp.x is 0.75 and tx is
							// 0.75, weighting the right-hand corners by three quarters.
							float tx = Mathf.Clamp01(pp.x / tileMap.data.tileSize.x);
							float ty = Mathf.Clamp01(pp.y / tileMap.data.tileSize.y);
							Color currColor = Color.Lerp(Color.Lerp(c00, c10, tx), Color.Lerp(c01, c11, tx), ty);
							colors.Add(currColor);
						}
						else
						{
							colors.Add(clearColor);
						}
					
						vertices.Add(currVertPos + thisSprite.positions[i]);
						uvs.Add(thisSprite.uvs[i]);
					}
					var indices = subMeshIndices[thisSprite.materialId];
					for (int i = 0; i < thisSprite.indices.Length; ++i)
					{
						indices.Add(startVertInd + thisSprite.indices[i]);
					}
				}
			}
			
			if (chunk.mesh == null) {
				chunk.mesh = tileMap.GetOrCreateMesh();
			}
			
			chunk.mesh.vertices = vertices.ToArray();
	        chunk.mesh.uv = uvs.ToArray();
	        chunk.mesh.colors = colors.ToArray();
			
	        // Materials whose index list stayed empty are dropped and the remaining submeshes are
	        // packed in order: if only materials 0 and 2 are used, material 2's triangles go to
	        // submesh 1.
	        List<Material> activeMaterials = new List<Material>();
			{
				int currSubMesh = 0;
				int activeSubMeshCount = 0;
				foreach (var v in subMeshIndices)
				{
					if (v.Count > 0) {
						activeMaterials.Add(tileMap.spriteCollection.materials[currSubMesh]);
						activeSubMeshCount++;
					}
					currSubMesh++;
				}
				
				if (activeSubMeshCount > 0) {
					chunk.mesh.subMeshCount = activeSubMeshCount;
					chunk.gameObject.renderer.materials = activeMaterials.ToArray();
			        int targetIndex = 0;
					foreach (var v in subMeshIndices)
					{
						if (v.Count > 0) {
							chunk.mesh.SetTriangles(v.ToArray(), targetIndex);
							targetIndex++;
						}
					}
				}
			}
	        
	        chunk.mesh.RecalculateBounds();
			if (tileMap.serializeRenderData) {
				chunk.mesh.RecalculateNormals();
			}
			
			MeshFilter meshFilter = chunk.gameObject.GetComponent<MeshFilter>();
			meshFilter.sharedMesh = chunk.mesh;
		}
		
		// This method builds the renderMesh, using the editor or serialized configuration
		public static void Build(tk2dTileMap tileMap, bool editMode, bool forceBuild) {
			// Outside edit mode, tiles flagged in tilePrefabs are left out of the mesh.
			bool skipPrefabs = editMode?false:true;
			bool deDupe = !forceBuild;
			int numLayers = tileMap.data.NumLayers;
			for (int layer = 0; layer < numLayers; ++layer) 
			{
				Layer currLayer = tileMap.Layers[layer];
				if (currLayer.IsEmpty) {
					continue;
				}
				
				bool useColor = !tileMap.ColorChannel.IsEmpty && tileMap.data.Layers[layer].useColor;
				
				for (int y = 0; y < currLayer.numRows; ++y) 
				{
					int baseY = y * currLayer.divY;
					for (int x = 0; x < currLayer.numColumns; ++x) 
					{
						int baseX = x * currLayer.divX;
						
						var spriteChunk = currLayer.GetChunk(x, y);
						var colorChunk = tileMap.ColorChannel.GetChunk(x, y);
						
						bool colorChunkDirty = colorChunk != null?colorChunk.Dirty:false;
						// Without forceBuild, a chunk is rebuilt only if its sprite chunk or its
						// color chunk is dirty.
						if (deDupe && !colorChunkDirty && !spriteChunk.Dirty) {
							continue;
						}
						
						// The mesh is cleared before the empty check, so a chunk that has become
						// empty loses its old geometry.
						if (spriteChunk.mesh != null)
							spriteChunk.mesh.Clear();
						
						if (spriteChunk.IsEmpty)
							continue;
						
						BuildForChunk(tileMap, spriteChunk, colorChunk, useColor, skipPrefabs, baseX, baseY);
						if (spriteChunk.mesh != null)
		                    tileMap.TouchMesh(spriteChunk.mesh);
					}
				}
			}
		}
	}
}
