/*
 * Three resources numbered 0 to 2; ResourceIndex places them at 5 to 7.
 */
namespace Cyrevio.GameLogic.Model
{
  public enum CakResourceType
  {
    Cloth = 0,
    Coin = 1,
    Paper = 2
  }
}
