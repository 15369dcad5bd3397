/*
 * Turns a track texture into a grid of surface codes, one per pixel, by matching each pixel
 * against a fixed palette. It then spawns the map model and hands the grid and its scaling to the
 * CarScript on the object tagged "Car". The grid must be filled before it is passed on.
 */
using UnityEngine;

public class LoadMapScript : MonoBehaviour {
	
	public Texture2D tiledTexture;
	
	public short[,] map;
	public GameObject mapObject;
	
	private readonly Color WALL_COLOR = new Color32(0, 0, 0, 255);
	private readonly Color ROAD_COLOR = new Color32 (251, 241, 45, 255);
	private readonly Color GRASS_COLOR = new Color32 (0, 255, 39, 255);
	private readonly Color PIANO_COLOR = new Color32 (255, 10, 40, 255);
	private readonly Color DIRT_COLOR = new Color32 (150, 128, 28, 255);
	private readonly Color CHECKPOINT1_COLOR = new Color32 (255, 10, 255, 255);
	private readonly Color CHECKPOINT2_COLOR = new Color32 (63, 16, 123, 255);
	private readonly Color CHECKPOINT3_COLOR = new Color32 (0,174,201,255);
	private readonly Color CHECKPOINT4_COLOR = new Color32 (0,255,201,255);
	
	private readonly short NULL = -1;
	private readonly short WALL = 0;
	private readonly short ROAD = 1;
	private readonly short GRASS = 2;
	private readonly short PIANO = 3;
	private readonly short DIRT = 4;
	private readonly short CHECKPOINT1 = 5;
	private readonly short CHECKPOINT2 = 6;
	private readonly short CHECKPOINT3 = 7;
	private readonly short CHECKPOINT4 = 8;

	private Vector3 scale;
	private Vector2 mapSize;
	
	void Start () {		
		mapSize = new Vector2(mapObject.transform.localScale.x, mapObject.transform.localScale.z);
		// World units per pixel on x and z; for example, a map object scaled 200 wide over a
		// 100-pixel-wide texture gives 2 units per pixel.
		scale = new Vector3(mapObject.transform.localScale.x / tiledTexture.width, 0, mapObject.transform.localScale.z / tiledTexture.height);
		map = new short[tiledTexture.width, tiledTexture.height];

		// The map is indexed [x, y], with x over the texture width and y over its height, and
		// GetPixel needs a readable texture; any colour not in the palette becomes NULL (-1).
		for(int i = 0; i < tiledTexture.width; i++)
			for (int j = 0; j < tiledTexture.height; j++)
				if (tiledTexture.GetPixel(i,j) == WALL_COLOR)
					map[i,j] = WALL;
				else if (tiledTexture.GetPixel(i,j) == ROAD_COLOR)
					map[i,j] = ROAD;
				else if (tiledTexture.GetPixel(i,j) == GRASS_COLOR)
					map[i,j] = GRASS;
				else if (tiledTexture.GetPixel(i,j) == PIANO_COLOR)
					map[i,j] = PIANO;
				else if (tiledTexture.GetPixel(i,j) == DIRT_COLOR)
					map[i,j] = DIRT;
				else if (tiledTexture.GetPixel(i,j) == CHECKPOINT1_COLOR)
					map[i,j] = CHECKPOINT1;
				else if (tiledTexture.GetPixel(i,j) == CHECKPOINT2_COLOR)
					map[i,j] = CHECKPOINT2;
				else if (tiledTexture.GetPixel(i,j) == CHECKPOINT3_COLOR)
					map[i,j] = CHECKPOINT3;
				else if (tiledTexture.GetPixel(i,j) == CHECKPOINT4_COLOR)
					map[i,j] = CHECKPOINT4;
				else
					map[i,j] = NULL;
		
		// The copy is centred at half its x and z scale, lowered by 0.5 and turned 180 degrees
		// about y.
		Instantiate(mapObject, new Vector3(mapObject.transform.localScale.x / 2, -0.5f, mapObject.transform.localScale.z / 2), Quaternion.Euler(0, 180f, 0));
		GameObject.FindGameObjectWithTag("Car").GetComponent<CarScript>().map = this.map;
		GameObject.FindGameObjectWithTag("Car").GetComponent<CarScript>().scale = this.scale;
		GameObject.FindGameObjectWithTag("Car").GetComponent<CarScript>().mapSize = this.mapSize;
	}
}
