/// <summary>
/// Seven values naming where an item belongs in the room.
/// </summary>
public enum RoomPosition
{
	Wall,
	WallNoMid,
	Floor,
	WallAndFloor,
	Ceiling,
	WallTile,
	FloorCarpet
}
