/// <summary>
/// Card suits in the order of the sprite sheets: suit i uses sprites 13*i to 13*i+12.
/// </summary>
public enum Suit
{
    Clubs,
    Diamonds,
    Hearts,
    Spades
}
