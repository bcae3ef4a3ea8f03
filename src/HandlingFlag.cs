/// <summary>
/// Flag set kept on a Handling; no flag is read yet.
/// </summary>
[System.Flags]
public enum HandlingFlag
{
}
