/// <summary>The categories of avatar items and item colours (serialized as i32).</summary>
public enum Categories
{
    None,
    Hair,
    Beard,
    Eye,
    Skin,
    Back,
    Cloth,
    Collection,
    BoardTable,
    BoardPieces,
    Color
}
