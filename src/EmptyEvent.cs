/// <summary>
/// An event with no arguments, such as PBarVideoPoker's Tick and Ended.
/// </summary>
public delegate void EmptyEvent();
