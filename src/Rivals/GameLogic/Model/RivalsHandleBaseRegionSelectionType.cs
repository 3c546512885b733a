/*
 * GainResources is 0 and so is the default value.
 */
namespace Rivals.GameLogic.Model
{
  public enum RivalsHandleBaseRegionSelectionType
  {
    GainResources,
    PayResources
  }
}
