/// <summary>
/// Two modifier kinds numbered 1 and 2; the default value 0 names neither.
/// </summary>
public enum ModifierType
{
  BuildModifier = 1,
  TradeModifier = 2
}
