namespace Common.GameLogic.Model
{
  public enum AIPlayerNames
  {
    Siegfried = 0,
    Hildegard = 1,
    Nassir = 2,
    Vincent = 3,
    Marianne = 4,
    Louis = 5,
    Lin = 6,
    Jean = 7,
    Siegfried_easy = 8,
    Hildegard_easy = 9,
    Nassir_easy = 10,
    Vincent_easy = 11,
    Marianne_easy = 12,
    Louis_easy = 13,
    Lin_easy = 14,
    Jean_easy = 15,
    Siegfried_hard = 16,
    Hildegard_hard = 17,
    Nassir_hard = 18,
    Vincent_hard = 19,
    Marianne_hard = 20,
    Louis_hard = 21,
    Lin_hard = 22,
    Jean_hard = 23,
  }
}
