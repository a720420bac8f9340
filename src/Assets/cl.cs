/// <summary>
/// Declares an empty internal class with no members, fields or methods.
/// </summary>
internal class cl
{
}
