/// <summary>
/// One entry of the level grid: a saved level's path (null for the new-level tile) and its place in
/// the list when it was read.
/// </summary>
public class GridFileInfo
{
    public string fileName;
    public int index;
}
