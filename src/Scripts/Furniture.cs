/*
 * Lets the player place furniture prefabs and wall and floor tile sprites in a room, and saves
 * each room to its own binary file. CreateItem spawns a prefab, records it in furnitureList and
 * hands it to DropItem. DropItem either deletes the item when the delete circle overlaps a
 * layer-12 collider, or queues it in droppedItemsList. Each frame Update tests queued items
 * against eight named zone colliders and nudges them until they sit in the zone their RoomPosition
 * allows; SetZPos then gives them the top stacking rank. Save writes furnitureList and the tile
 * keys, and Load, run from Start after the scene references are found, rebuilds them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class Furniture : MonoBehaviour {

	private AudioSystem audio;
	public Transform itemPref;
	/// <summary>
	/// One saved room: its number from Interfejs.SelectedRoom, the placed items, and the
	/// MenuItems.mitd keys (not sprite names) of the chosen wall and floor tiles.
	/// </summary>
	[System.Serializable]
	public class RoomData
	{
		public int room;
		public List<RoomItem> saveFurnitureList = new List<RoomItem>();
		public string wallTexName = string.Empty;
		public string floorTexName = string.Empty;
	}
	[System.Serializable]
	public class RoomItem
	{
		/// <summary>
		/// ID equals the GameObject name, built as IDcounter plus "*" plus Key; DropItem and
		/// SetZPos find the record by comparing it with Item.name.
		/// </summary>
		public string ID;
		/// <summary>
		/// Item and roomPosition are not written to the file; Load rebuilds Item from the prefab
		/// and roomPosition from MenuItems.mitd by Key.
		/// </summary>
		[System.NonSerialized]
		public Transform Item;
		[System.NonSerialized]
		public RoomPosition roomPosition;
		public string Key;
		public float LocationX;
		public float LocationY;
		public float LocationZ;
		/// <summary>
		/// True while the item sits in droppedItemsList waiting for Update to settle it.
		/// </summary>
		public bool bMove;
		public CollBG collBG;
		/// <summary>
		/// Stacking rank; position z is RBZ times stepZ, so rank 3 gives z -0.3, and higher ranks
		/// lie at more negative z.
		/// </summary>
		public int RBZ;
	}
	[System.Serializable]
	public struct CollBG
	{
		/// <summary>
		/// One flag per zone collider, recomputed every frame while the item moves. wall, left,
		/// right, floor, mid, bottom and ceiling follow the colliders with matching names, while
		/// top follows menuCollider.
		/// </summary>
		public bool wall;
		public bool mid;
		public bool floor;
		public bool left;
		public bool right;
		public bool bottom;
		public bool top;
		public bool ceiling;
	}

	class RoomDataBinder : System.Runtime.Serialization.SerializationBinder
	{
		/// <summary>
		/// List&lt;RoomItem&gt; keeps its elements in a RoomItem[] array, so both types are listed;
		/// any other type named in the stream is refused.
		/// </summary>
		static readonly System.Type[] allowedTypes = { typeof(RoomData), typeof(RoomItem), typeof(RoomItem[]), typeof(List<RoomItem>), typeof(CollBG) };

		/// <summary>
		/// Resolves the type name read from the file and returns it only if it is in allowedTypes;
		/// otherwise it throws, so Deserialize in Load fails with that exception.
		/// </summary>
		public override System.Type BindToType(string assemblyName, string typeName)
		{
			System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
			if(type != null && System.Array.IndexOf(allowedTypes, type) >= 0)
			{
				return type;
			}
			throw new System.Runtime.Serialization.SerializationException("Unexpected type in room data: " + typeName);
		}
	}

	Collider2D collWallFront;
	Collider2D collWallLeft;
	Collider2D collWallRight;
	Collider2D collFloor;
	Collider2D collMiddle;
	Collider2D collMenu;
	Collider2D collBottom;
	Collider2D collCeiling;

	/// <summary>
	/// Circle at the left screen edge; dropping an item while this circle overlaps a layer-12
	/// collider deletes the item.
	/// </summary>
	CircleCollider2D collDELETE;
	Animator animDel;

	Transform wallEdit;
	Transform floorEdit;

	/// <summary>
	/// Cap on furnitureList size, checked by CreateItem only for prefabs; tile changes do not count
	/// toward it.
	/// </summary>
	private int maxElemNo = 50;
	List<RoomItem> furnitureList = new List<RoomItem>();
	/// <summary>
	/// Items still being nudged into place by Update; every entry here is also in furnitureList.
	/// </summary>
	List<RoomItem> droppedItemsList = new List<RoomItem>();

	/// <summary>
	/// Static, so all instances share it; it is incremented for every spawned item and never reset
	/// in this class, which keeps names unique.
	/// </summary>
	public static int IDcounter = 0;
	/// <summary>
	/// Depth change per stacking rank.
	/// </summary>
	float stepZ = -0.1f;
	/// <summary>
	/// These hold MenuItems.mitd keys, not sprite names, so Save can store them and Load can look
	/// them up again.
	/// </summary>
	string WallSpName = string.Empty;
	string FloorSpName = string.Empty;

	void Start () 
	{
		collWallFront = GameObject.Find("wallCollider").GetComponent<BoxCollider2D> ();
		collWallLeft = GameObject.Find("leftWallCollider").GetComponent<BoxCollider2D> ();
		collWallRight = GameObject.Find("rightWallCollider").GetComponent<BoxCollider2D> ();
		collFloor = GameObject.Find("floorCollider").GetComponent<BoxCollider2D> ();
		collMiddle = GameObject.Find("middleCollider").GetComponent<BoxCollider2D> ();
		collMenu = GameObject.Find("menuCollider").GetComponent<BoxCollider2D> ();
		collBottom = GameObject.Find("bottomCollider").GetComponent<BoxCollider2D> ();
		collCeiling = GameObject.Find("ceilingCollider").GetComponent<BoxCollider2D> ();
		collDELETE = GameObject.Find("collDELETE").GetComponent<CircleCollider2D> ();
		// Viewport point (0, 0.5) is the middle of the left edge, taken at distance 5 from the
		// camera; the 0.9 offset moves the circle inward.
		collDELETE.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0f,0.5f,5f))+new Vector3(0.9f,0f,0f);
		animDel = collDELETE.transform.gameObject.GetComponent<Animator> ();
		// Both must be found before dLoad, because Load sets their sprites.
		wallEdit = GameObject.Find ("wallEdit").transform;
		floorEdit = GameObject.Find ("floorEdit").transform;
		// StartCoroutine runs Load at once, before the wait, so loaded items exist by the end of
		// Start; nothing follows the wait.
		StartCoroutine (dLoad ());

		audio = GameObject.Find ("AUDIO").GetComponent<AudioSystem> ();


	}

	IEnumerator dLoad()
	{
		Load (); 
		yield return new WaitForSeconds(0.2f);
	}

	void Update () 
	{
		// Walks backward so that RemoveAt(i) on a settled item does not shift the entries still to
		// be visited.
		for (int i = droppedItemsList.Count-1; i >= 0; i--) 
		{
			RoomItem temp = droppedItemsList[i];
			if(temp.bMove == true)
			{
				// Flags come from bounds overlap with the zone colliders found in Start and are
				// rebuilt from scratch on every frame.
				temp.collBG.wall = temp.Item.GetComponent<Collider2D> ().bounds.Intersects (collWallFront.bounds);
				temp.collBG.left = temp.Item.GetComponent<Collider2D> ().bounds.Intersects (collWallLeft.bounds);
				temp.collBG.right = temp.Item.GetComponent<Collider2D> ().bounds.Intersects (collWallRight.bounds);
				temp.collBG.floor = temp.Item.GetComponent<Collider2D> ().bounds.Intersects (collFloor.bounds);
				temp.collBG.mid = temp.Item.GetComponent<Collider2D> ().bounds.Intersects (collMiddle.bounds);
				temp.collBG.top = temp.Item.GetComponent<Collider2D> ().bounds.Intersects (collMenu.bounds);
				temp.collBG.bottom = temp.Item.GetComponent<Collider2D> ().bounds.Intersects (collBottom.bounds);
				temp.collBG.ceiling = temp.Item.GetComponent<Collider2D> ().bounds.Intersects (collCeiling.bounds);

				if(temp.roomPosition == RoomPosition.Wall)
				{
					// Wall items settle inside the wall zone when they touch no edge zone and not
					// the floor; mid is ignored here, unlike in WallNoMid.
					if ( temp.collBG.wall == true && !temp.collBG.left && !temp.collBG.right && !temp.collBG.floor && !temp.collBG.top && !temp.collBG.bottom && !temp.collBG.ceiling )
					{
						// SetZPos is called while the item is still in droppedItemsList, so its
						// own renumbering loop skips this item.
						SetZPos (temp);
						temp.bMove = false;
						droppedItemsList.RemoveAt (i);
					
					} 
					else
					{
						// Otherwise the item is pushed away from each offending zone at 8 units
						// per second, about 0.13 units in a 60 fps frame, and retested next frame;
						// a horizontal and a vertical push can both apply.
						if(temp.collBG.left)
						{
							temp.Item.position += Time.deltaTime * new Vector3(8f,0f,0f);
						}
						else if(temp.collBG.right)
						{
							temp.Item.position += Time.deltaTime * new Vector3(-8f,0f,0f);
						}

						if(temp.collBG.top || temp.collBG.ceiling)
						{
							temp.Item.position += Time.deltaTime * new Vector3(0f,-8f,0f);
						}
						else if(temp.collBG.floor || temp.collBG.bottom)
						{
							temp.Item.position += Time.deltaTime * new Vector3(0f,8f,0f);
						}
						temp.bMove = true;
					}
				}
				else if(temp.roomPosition == RoomPosition.WallNoMid)
				{
					if ( temp.collBG.wall == true && !temp.collBG.mid && !temp.collBG.left && !temp.collBG.right && !temp.collBG.floor && !temp.collBG.top && !temp.collBG.bottom && !temp.collBG.ceiling )
					{
						SetZPos (temp);
						temp.bMove = false;
						droppedItemsList.RemoveAt (i);
						
					} 
					else
					{
						if(temp.collBG.left)
						{
							temp.Item.position += Time.deltaTime * new Vector3(8f,0f,0f);
						}
						else if(temp.collBG.right)
						{
							temp.Item.position += Time.deltaTime * new Vector3(-8f,0f,0f);
						}
						
						if(temp.collBG.top || temp.collBG.ceiling )
						{
							temp.Item.position += Time.deltaTime * new Vector3(0f,-8f,0f);
						}
						else if(temp.collBG.floor || temp.collBG.bottom || temp.collBG.mid)
						{
							temp.Item.position += Time.deltaTime * new Vector3(0f,8f,0f);
						}
						temp.bMove = true;
					}
				}
				else if(temp.roomPosition == RoomPosition.Floor)
				{
					// Floor items need the floor zone; the wall zone is not tested, so overlapping
					// the wall is allowed.
					if ( temp.collBG.floor == true && !temp.collBG.left && !temp.collBG.right && !temp.collBG.top && !temp.collBG.bottom && !temp.collBG.ceiling )
					{
						SetZPos (temp);
						temp.bMove = false;
						droppedItemsList.RemoveAt (i);
						
					} 
					else
					{
						if(temp.collBG.left )
						{
							temp.Item.position += Time.deltaTime * new Vector3(8f,0f,0f);
						}
						else if(temp.collBG.right)
						{
							temp.Item.position += Time.deltaTime * new Vector3(-8f,0f,0f);
						}
						
						// A floor item that is not touching the floor is pushed down until it
						// does.
						if(temp.collBG.top  || !temp.collBG.floor || temp.collBG.ceiling )
						{
							temp.Item.position += Time.deltaTime * new Vector3(0f,-8f,0f);
						}
						else if(temp.collBG.bottom)
						{
							temp.Item.position += Time.deltaTime * new Vector3(0f,8f,0f);
						}
						temp.bMove = true;
					}
				}
				else if(temp.roomPosition == RoomPosition.WallAndFloor)
				{
					// Touching either the floor zone or the wall zone is enough.
					if ( ( temp.collBG.floor == true || temp.collBG.wall == true ) && !temp.collBG.left && !temp.collBG.right && !temp.collBG.top && !temp.collBG.bottom && !temp.collBG.ceiling )
					{
						SetZPos (temp);
						temp.bMove = false;
						droppedItemsList.RemoveAt (i);	
					} 
					else
					{
						Debug.Log ("A4");

						if(temp.collBG.left )
						{
							temp.Item.position += Time.deltaTime * new Vector3(8f,0f,0f);
						}
						else if(temp.collBG.right)
						{
							temp.Item.position += Time.deltaTime * new Vector3(-8f,0f,0f);
						}
						
						if(temp.collBG.top || temp.collBG.ceiling )
						{
							temp.Item.position += Time.deltaTime * new Vector3(0f,-8f,0f);
						}
						else if(temp.collBG.bottom)
						{
							temp.Item.position += Time.deltaTime * new Vector3(0f,8f,0f);
						}
						temp.bMove = true;
					}
				}
				else if(temp.roomPosition == RoomPosition.Ceiling)
				{
					// Ceiling items need the ceiling zone; only top, not ceiling, pushes them
					// down.
					if ( temp.collBG.ceiling == true  && !temp.collBG.left && !temp.collBG.right && !temp.collBG.top && !temp.collBG.bottom )
					{
						SetZPos (temp);
						temp.bMove = false;
						droppedItemsList.RemoveAt (i);
						
					} 
					else
					{
						if(temp.collBG.left )
						{
							temp.Item.position += Time.deltaTime * new Vector3(8f,0f,0f);
						}
						else if(temp.collBG.right)
						{
							temp.Item.position += Time.deltaTime * new Vector3(-8f,0f,0f);
						}
						
						if(temp.collBG.top )
						{
							temp.Item.position += Time.deltaTime * new Vector3(0f,-8f,0f);
						}
						else if(temp.collBG.bottom || temp.collBG.floor || temp.collBG.wall)
						{
							// The upward push stops once the ceiling zone is reached, even if a
							// lower zone still overlaps.
							if( !temp.collBG.ceiling )
							{
								temp.Item.position += Time.deltaTime * new Vector3(0f,8f,0f);
							}
						}
						temp.bMove = true;
					}
				}
				else
				{
					// Any other RoomPosition settles at once wherever it was dropped.
					SetZPos (temp);		
					temp.bMove = false;
					droppedItemsList.RemoveAt (i);
				}
			}
		}
	}
	/// <summary>
	/// Gives the settled item the highest rank and closes the gap it left. Example: with ranks 1, 2
	/// and 3 and the item at rank 1, the others become 1 and 2, and the item takes rank 3
	/// (furnitureList.Count) at z -0.3. Items still moving keep their ranks and positions. Each
	/// renumbered item also gets its Location fields refreshed from its transform, and Save stores
	/// those fields.
	/// </summary>
	void SetZPos(RoomItem droppedItem)
	{
		// Picks up the rank stored in furnitureList for the record whose ID matches the object
		// name.
		foreach (RoomItem ri in furnitureList) 
		{
			if(ri.ID == droppedItem.Item.name)
			{
				droppedItem.RBZ = ri.RBZ;
			}
		}

		foreach (RoomItem ri in furnitureList) 
		{
			if(!droppedItemsList.Contains(ri))
			{
				if(ri.RBZ > droppedItem.RBZ)
				{
						--ri.RBZ;
				}
				ri.Item.position = new Vector3(ri.Item.position.x,ri.Item.position.y,ri.RBZ*stepZ);
				ri.LocationX = ri.Item.position.x;
				ri.LocationY = ri.Item.position.y;
				ri.LocationZ = ri.Item.position.z;
			}
		}

		droppedItem.RBZ = furnitureList.Count;
		droppedItem.Item.position = new Vector3(droppedItem.Item.position.x,droppedItem.Item.position.y,droppedItem.RBZ*stepZ);
		droppedItem.LocationX = droppedItem.Item.position.x;
		droppedItem.LocationY = droppedItem.Item.position.y;
		droppedItem.LocationZ = droppedItem.Item.position.z;
	}
	/// <summary>
	/// itemID selects the records to queue, while item.name selects the record to delete.
	/// </summary>
	public void DropItem(string itemID, Transform item)
	{
		// Only colliders on layer 12 count as touching the delete circle.
		LayerMask mask = 1<<12;
		if(  Physics2D.OverlapCircle (new Vector2(collDELETE.transform.position.x, collDELETE.transform.position.y), collDELETE.radius, mask ) )
		{ 
			for (int i = furnitureList.Count-1; i >= 0; i--)
			{
				if(furnitureList[i].ID == item.name)
				{
					// Removing the record from both lists keeps Update from reaching the destroyed
					// transform.
					droppedItemsList.Remove(furnitureList[i]);
					furnitureList.RemoveAt(i);
					Destroy(item.gameObject);
					animDel.SetTrigger("tDelete");
					audio.PlayDelete();
				}
			}
			return;
		}
		item.gameObject.layer = 8;
		foreach (RoomItem ri in furnitureList) 
		{
			if(ri.ID == itemID)
			{
				ri.bMove = true;
				droppedItemsList.Add(ri);
			}
		}
	}

	/// <summary>
	/// Menu values 7 and 8 swap the wall or floor sprite and store its key; any other value spawns
	/// a prefab. Returns false for an unknown key, for a tile sprite not found in its atlas, or
	/// when the room is full.
	/// </summary>
	public bool CreateItem(string key, int menu, Vector3 location)
	{
		if(!MenuItems.mitd.ContainsKey(key))
		{
			return false;
		}

		if(menu == 7 )
		{
			// Tile sprites are found by name among all sprites in the atlas folder named by the
			// menu entry.
			Sprite[] icons = Resources.LoadAll<Sprite>("wallTiles/"+MenuItems.mitd[key].Atlas);
			foreach (Sprite texture in icons)
			{
				if(texture.name == MenuItems.mitd[key].Name)
				{
					wallEdit.GetComponent<SpriteRenderer>().sprite = texture;
					WallSpName = key;
					return true;
				}
			}
			return false;
		}
		else if(menu == 8)
		{
			Sprite[] icons = Resources.LoadAll<Sprite>("floorTiles/"+MenuItems.mitd[key].Atlas);
			foreach (Sprite texture in icons)
			{
				if(texture.name == MenuItems.mitd[key].Name)
				{
					FloorSpName = key;
					floorEdit.GetComponent<SpriteRenderer>().sprite = texture;
					return true;
				}
			}
			return false;
		}
		else
		{
			if(furnitureList.Count < maxElemNo)
			{
				MenuItemData mtd =  MenuItems.mitd[key]; 
				
				GameObject itemObj = (GameObject)Resources.Load("prefabs/"+mtd.Name);
				if( itemObj != null )
				{
					Transform temp = Instantiate(itemObj).transform;
					// The spawn is placed at the given x with y 0 and z -5, while the Location
					// fields keep the passed location until SetZPos overwrites them on settling.
					temp.position = new Vector3( location.x, 0f, -5f ) ;
					temp.name = IDcounter.ToString()+"*"+key;
					++IDcounter;
					RoomItem itm = new RoomItem();
					itm.ID = temp.name;
					itm.Item = temp;
					itm.Key = key;
					itm.LocationX = location.x;
					itm.LocationY = location.y;
					itm.LocationZ = location.z;
					// Count+1 equals the list size after Add; SetZPos assigns the final rank on
					// settling.
					itm.RBZ = furnitureList.Count+1;
					itm.roomPosition = MenuItems.mitd[key].RoomPos; 
					furnitureList.Add(itm);

					// New items go through the drop path, so they pass the delete-circle check and
					// are then queued for settling.
					DropItem(temp.name,temp);
				}
				return true;
			}
			return false;
		}
	}


	public void Save()
	{
		BinaryFormatter bf = new BinaryFormatter();
		// One file per room number under persistentDataPath; File.Create overwrites any existing
		// file.
		FileStream file = File.Create (Application.persistentDataPath + "/rd"+Interfejs.SelectedRoom.ToString()+".dat");

		RoomData data = new RoomData();
	
		data.room =  Interfejs.SelectedRoom;
		// The live list is serialized directly, so only its serializable fields reach the file.
		data.saveFurnitureList = furnitureList;
		data.wallTexName = WallSpName;
		data.floorTexName = FloorSpName;
		print("f&w"+data.floorTexName + "  "+data.wallTexName);
		bf.Serialize (file, data);
		file.Close ();
	}



	public void Load()
	{
		// Without a saved file the room keeps its scene defaults.
		if(File.Exists(Application.persistentDataPath+"/rd"+Interfejs.SelectedRoom.ToString()+".dat"))
		{
			BinaryFormatter bf = new BinaryFormatter();
			// The binder limits Deserialize to the room data types.
			bf.Binder = new RoomDataBinder();
			FileStream file = File.Open (Application.persistentDataPath + "/rd"+Interfejs.SelectedRoom.ToString()+".dat", FileMode.Open);
			RoomData data = (RoomData)bf.Deserialize(file);
			file.Close();
			FloorSpName = data.floorTexName;
			WallSpName = data.wallTexName;
			// A tile key not found in MenuItems.mitd leaves the scene sprite unchanged.
			if(MenuItems.mitd.ContainsKey(data.wallTexName))
			{
				Sprite[] icons = Resources.LoadAll<Sprite>("wallTiles/"+MenuItems.mitd[data.wallTexName].Atlas);
				foreach (Sprite texture in icons)
				{
					if(texture.name == MenuItems.mitd[data.wallTexName].Name)
					{
						wallEdit.GetComponent<SpriteRenderer>().sprite = texture;
						break;
					}
				}
			}
			if(MenuItems.mitd.ContainsKey(data.floorTexName))
			{
				Sprite[] icons = Resources.LoadAll<Sprite>("floorTiles/"+MenuItems.mitd[data.floorTexName].Atlas);
				foreach (Sprite texture in icons)
				{
					if(texture.name == MenuItems.mitd[data.floorTexName].Name)
					{
						floorEdit.GetComponent<SpriteRenderer>().sprite = texture;
						break;
					}
				}
			}
			// Items are appended to furnitureList; records whose key or prefab can no longer be
			// found are skipped.
			foreach (RoomItem ri in data.saveFurnitureList)
			{
				if(MenuItems.mitd.ContainsKey(ri.Key))
				{
					MenuItemData mtd = MenuItems.mitd[ri.Key];
					GameObject itemObj = (GameObject)Resources.Load("prefabs/"+mtd.Name);
					if( itemObj != null )
					{
						Transform temp = Instantiate(itemObj).transform;
						temp.position = new Vector3( ri.LocationX, ri.LocationY, ri.LocationZ ) ;
						// Saved IDs are not reused; each item gets a fresh name from IDcounter.
						temp.name = IDcounter.ToString()+"*"+ri.Key;
						++IDcounter;
						RoomItem itm = new RoomItem();
						itm.ID = temp.name;
						itm.Item = temp;
						itm.Key = ri.Key;
						itm.LocationX = ri.LocationX;
						itm.LocationY = ri.LocationY;
						itm.LocationZ = ri.LocationZ;
						// The rank is recovered from depth: z -0.3 divided by stepZ -0.1 gives 3,
						// and rounding absorbs float error such as 2.9999.
						itm.RBZ = (int)System.Math.Round(ri.LocationZ/stepZ,0);
						itm.roomPosition = MenuItems.mitd[ri.Key].RoomPos;
						furnitureList.Add(itm);
					}
				}
			}
		}
	}
}
