/*
 * Represents a grid corner as the three faces that meet at it, and derives related geometry from
 * those faces: its three edges as face pairs, its three faces, and its three neighboring corners.
 * The neighbors are found from the shared corners of each face pair and are kept in a static
 * dictionary. Equality and hashing depend on the order of FaceA, FaceB and FaceC. Sort puts the
 * faces in a fixed order, X first and then Y, before positions are compared or used as dictionary
 * keys. The class also reads and writes itself as a Thrift struct with three required struct
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
  /// <summary>
  /// Can be regarded as normalized position, always having 3 surrounding fields. 
  /// So the corner positions are (1,1,2), (1,1,3) or many combinations of this.
  /// </summary>
  [Serializable]
  public class CornerPosition : TBase, IEnumerable<HexGridPosition>
  {
    /// <summary>
    /// First surrounding face
    /// </summary>
    public FacePosition FaceA;

    /// <summary>
    /// Second surrounding face
    /// </summary>
    public FacePosition FaceB;

    /// <summary>
    /// Third surrounding face
    /// </summary>
    public FacePosition FaceC;

    /// <summary>
    /// The parameterless constructor leaves all three faces null; CreateEmpty fills them with empty
    /// faces instead.
    /// </summary>
    public CornerPosition()
    {
    }

    public CornerPosition(FacePosition faceA, FacePosition faceB, FacePosition faceC) : this()
    {
      this.FaceA = faceA;
      this.FaceB = faceB;
      this.FaceC = faceC;
    }

    /// <summary>
    /// Non-generic enumeration hands off to the generic iterator, so both yield the same three
    /// positions.
    /// </summary>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    /// <summary>
    /// Lazily yields one HexGridPosition per face in the current field order, so the sequence
    /// differs before and after Sort.
    /// </summary>
    public IEnumerator<HexGridPosition> GetEnumerator()
    {
      yield return new HexGridPosition(FaceA);
      yield return new HexGridPosition(FaceB);
      yield return new HexGridPosition(FaceC);
    }

    /// <summary>
    /// Sorts the faces for faster comparison later on.
    /// </summary>
    public void Sort()
    {
      // Copies the faces into a list so List.Sort can reorder them with the X-then-Y comparison,
      // then writes them back. For faces (2,0), (1,5) and (1,3), the result is FaceA (1,3), FaceB
      // (1,5) and FaceC (2,0).
      var faces = new List<FacePosition>();
      faces.Add(FaceA);
      faces.Add(FaceB);
      faces.Add(FaceC);
      faces.Sort(CompareFacePositions);
      this.FaceA = faces[0];
      this.FaceB = faces[1];
      this.FaceC = faces[2];
    }

    /// <summary>
    /// If this corner position is 1 normalized step near the other corner position.
    /// </summary>
    /// <param name="other">Corne position candidate</param>
    /// <returns>true if neighbor</returns>
    public bool IsNeighbor(CornerPosition other)
    {
      // Counts how many faces of this corner also appear among the other corner's faces. Exactly
      // two shared faces means the corners are joined by one edge. A count of three means the same
      // corner, and one or none means they are farther apart; all of these give false. For (a,b,c)
      // and (b,d,a) the count is 2, so the result is true. Faces are compared with ==, not Equals.
      var matchCounter = 0;

      if (this.FaceA == other.FaceA || this.FaceA == other.FaceB || this.FaceA == other.FaceC)
        matchCounter += 1;

      if (this.FaceB == other.FaceA || this.FaceB == other.FaceB || this.FaceB == other.FaceC)
        matchCounter += 1;

      if (this.FaceC == other.FaceA || this.FaceC == other.FaceB || this.FaceC == other.FaceC)
        matchCounter += 1;
      
      return matchCounter == 2;
    }

    /// <summary>
    /// Provides the edge positions of a corner position.
    /// </summary>
    public EdgePosition[] GetEdges()
    {
      // Each pair of faces bounds one edge, giving AB, BC and AC in that order.
      var result = new EdgePosition[]
      {
        new EdgePosition(this.FaceA, this.FaceB),
        new EdgePosition(this.FaceB, this.FaceC),
        new EdgePosition(this.FaceA, this.FaceC),
      };
      return result;
    }

    /// <summary>
    /// Provides surrounding faces of a corner position.
    /// </summary>
    public FacePosition[] GetFaces()
    {
      // A new array is built on each call, so callers may change it without touching the fields;
      // its elements are the same FacePosition objects.
      var result = new FacePosition[]
      {
        this.FaceA,
        this.FaceB,
        this.FaceC
      };
      return result;
    }

    /// <summary>
    /// The cache is shared by every instance and keyed by corner equality, which depends on face
    /// order. A sorted corner and an unsorted corner with the same faces therefore occupy separate
    /// entries. Nothing here removes entries.
    /// </summary>
    private static Dictionary<CornerPosition, CornerPosition[]> s_neighborsCache = new Dictionary<CornerPosition, CornerPosition[]>();
    /// <summary>
    /// Provides the 3 neighbor corner positions of a corner position.
    /// </summary>
    public CornerPosition[] GetNeighbors()
    {
      CornerPosition[] result;
      if (!s_neighborsCache.TryGetValue(this, out result))
      {
        // Each face pair yields a result whose entries 0 and 1 are treated as two candidates, so
        // each result needs at least two entries. Of the two, the one not equal to this corner is
        // kept: if entry 0 equals this corner, entry 1 is taken.
        var neighborsA = Utilities.HexGridUtil.GetSharedCorners(FaceA, FaceB);
        var neighborsB = Utilities.HexGridUtil.GetSharedCorners(FaceB, FaceC);
        var neighborsC = Utilities.HexGridUtil.GetSharedCorners(FaceA, FaceC);

        result = new CornerPosition[]
        {
          neighborsA[0].Equals(this) ? neighborsA[1] : neighborsA[0],
          neighborsB[0].Equals(this) ? neighborsB[1] : neighborsB[0],
          neighborsC[0].Equals(this) ? neighborsC[1] : neighborsC[0],
        };
        // The returned array itself is stored, so a caller that changes an element of it changes
        // what later calls return for this corner.
        s_neighborsCache[this] = result;
      }
      return result;
    }

    private static int CompareFacePositions(FacePosition a, FacePosition b)
    {
      // Orders by X first and by Y on ties. For a = (1,2) and b = (1,3) it returns -1; for a =
      // (2,0) and b = (1,9) it returns 1.
      if (a.X > b.X || (a.X == b.X && a.Y > b.Y))
        return 1;
      else if (a.X == b.X && a.Y == b.Y)
        return 0;
      else
        return -1;
    }

    /// <summary>
    /// Return a HexGrid.Position version of this position.
    /// </summary>
    public HexGridPosition ToHexGridPosition { get { return new HexGridPosition(this); } }

    /// <summary>
    /// Gives each face its own empty FacePosition, unlike the parameterless constructor, which
    /// leaves them null.
    /// </summary>
    public static CornerPosition CreateEmpty()
    {
      return new Model.CornerPosition
      {
        FaceA = Model.FacePosition.CreateEmpty(),
        FaceB = Model.FacePosition.CreateEmpty(),
        FaceC = Model.FacePosition.CreateEmpty()
      };
    }

    public CornerPosition Copy()
    {
      return Thrift.Utilities.Serializer.Clone<CornerPosition>(this);
    }

    /// <summary>
    /// memoryConsumption is passed by reference so the clone call can update the caller's running
    /// total.
    /// </summary>
    public CornerPosition CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone<CornerPosition>(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      // These flags track which required fields arrived. After the struct end, any missing field
      // makes the read fail with INVALID_DATA.
      bool isset_FaceA = false;
      bool isset_FaceB = false;
      bool isset_FaceC = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        // Fields are read until the Stop marker. IDs other than 1 to 3, and known IDs that carry a
        // non-struct type, are skipped so the stream stays aligned.
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.Struct) {
              FaceA = new FacePosition();
              FaceA.Read(iprot);
              isset_FaceA = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Struct) {
              FaceB = new FacePosition();
              FaceB.Read(iprot);
              isset_FaceB = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Struct) {
              FaceC = new FacePosition();
              FaceC.Read(iprot);
              isset_FaceC = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      if (!isset_FaceA)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_FaceB)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_FaceC)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      // Always writes all three faces as fields 1, 2 and 3, followed by the stop marker, which
      // matches what Read requires.
      TStruct struc = new TStruct("CornerPosition");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "faceA";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      FaceA.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "faceB";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      FaceB.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "faceC";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      FaceC.Write(oprot);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Compares the faces position by position, so two corners with the same faces in a different
    /// order are unequal unless both were sorted.
    /// </summary>
    public override bool Equals(object that) {
      var other = that as CornerPosition;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return System.Object.Equals(FaceA, other.FaceA)
      && System.Object.Equals(FaceB, other.FaceB)
      && System.Object.Equals(FaceC, other.FaceC);
    }

    public override int GetHashCode() {
      // unchecked lets the multiplication wrap instead of throwing. With face hashes 1, 2 and 3,
      // the steps are 0*397^1 = 1, then 1*397^2 = 399, then 399*397^3 = 158403^3 = 158400.
      unchecked {
        int hashcode = 0;
        hashcode = (hashcode * 397) ^ FaceA.GetHashCode();
        hashcode = (hashcode * 397) ^ FaceB.GetHashCode();
        hashcode = (hashcode * 397) ^ FaceC.GetHashCode();
        return hashcode;
      }
    }

    public override string ToString() {
      var __sb = new StringBuilder("CornerPosition(");
      __sb.Append(", FaceA: ");
      // A null face prints as <null>, so ToString works even on a corner from the parameterless
      // constructor.
      __sb.Append(FaceA == null ? "<null>" : FaceA.ToString());
      __sb.Append(", FaceB: ");
      __sb.Append(FaceB == null ? "<null>" : FaceB.ToString());
      __sb.Append(", FaceC: ");
      __sb.Append(FaceC == null ? "<null>" : FaceC.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
