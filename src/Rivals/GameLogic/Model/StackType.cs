/*
 * Eight stack kinds numbered implicitly from zero, so DrawStack is the default value.
 */
namespace Rivals.GameLogic.Model
{
  public enum StackType
  {
    DrawStack,
    RoadStack,
    SettlementStack,
    CityStack,
    RegionStack,
    EventStack,
    DiscardStack,
    OpenBuildStack
  }
}
