/// <summary>
/// One voxel cell; type 0 means empty, display holds BlockDisplay face bits.
/// </summary>
public struct Block
{
	public byte type;
	public int display;
	
	public int x;
	public int y;
	public int z;
}
