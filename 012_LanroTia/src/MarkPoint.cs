using System;

namespace LanroTia
{
  ///<summary>
  /// This structure defines a tick or a caption on a ruler with the position of the tick/caption
  ///</summary>
  internal struct MarkPoint
  {
    uint position;
    bool isValuePos, isBeginOrEndPos;
    MarkType type;

    /// <summary>
    /// Create a MarkPoint specifying a position
    /// </summary>
    /// <param value="position">position on the ruler of the Mark</param>
    /// <param value="type">Type of mark: minor or major</param>
    public MarkPoint(uint position, MarkType type)
      : this(position, type, false, false)
    {
    }

    /// <summary>
    /// The begin/end flag comes before the value flag.
    /// </summary>
    public MarkPoint(uint position, MarkType type,
      bool isBeginOrEndPos, bool isValuePos)
    {
      this.position = position;
      this.type = type;
      this.isValuePos = isValuePos;
      this.isBeginOrEndPos = isBeginOrEndPos;
    }

    public MarkType Type
    {
      get { return type; }
      // As this is a struct, setting Type on a copy read from a collection changes only that copy.
      internal set { type = value; }
    }

    internal bool IsBeginOrEndPos
    {
      get { return isBeginOrEndPos; }
    }

    internal bool IsValuePos
    {
      get { return isValuePos; }
    }

    public uint Position
    {
      get { return position; }
    }

    /// <summary>
    /// Empty holds position 0, the default MarkType value and both flags false.
    /// </summary>
    public static MarkPoint Empty = new MarkPoint();
  }

}
