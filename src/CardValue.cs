/// <summary>
/// Card values from the two (0) to the ace (12); CombinationsController counts cards by these
/// numbers and reads the names "a" and "c2" to "c5".
/// </summary>
public enum CardValue
{
    c2,
    c3,
    c4,
    c5,
    c6,
    c7,
    c8,
    c9,
    c10,
    j,
    q,
    k,
    a
}
