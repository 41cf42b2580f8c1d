/// <summary>
/// Names a side to bank toward, with None for neither side.
/// </summary>
public enum BankDirection
{
    None,
    Left,
    Right
}
