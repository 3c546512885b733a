/*
 * CenterRoad is 0 and is therefore this enum's default value.
 */
namespace Rivals.GameLogic.Model
{
  public enum RivalsCardLocations
  {
    CenterRoad,
    CenterSettlement,
    CenterCity,
    CenterRegion,
    ExpansionRoad,
    ExpansionSettlement,
    ExpansionCity,
    ExpansionRegion,
    ExpansionDecoupledRegion,
    OnTopOfParishHallWithCity,
    Sea,
    EndOfGameItem
  }
}
