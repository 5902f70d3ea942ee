/*
 * A serializable value that records one change by its type, subtype, generation and index. Two
 * values are equal when all four fields match. The hash is taken from those four fields written as
 * text and joined with "|", so equal values always hash alike.
 */
using System;

namespace AutomatGenerator
{
    [Serializable]
    public struct ChangeOnGrid  : IEquatable<ChangeOnGrid>
    {
        public ChangeType Type;
        public ChangeSubType SubType;
        public int Generation;
        public int Index;

        public ChangeOnGrid(ChangeType type, ChangeSubType subType, int generation, int index)
        {
            this.Type = type;
            this.SubType = subType;
            this.Generation = generation;
            this.Index = index;
        }

        public bool Equals(ChangeOnGrid other)
        {
            if (object.ReferenceEquals(other, null)) return false;
            if (object.ReferenceEquals(this, other)) return true;

            return Type.Equals(other.Type) &&
                   SubType.Equals(other.SubType) &&
                   Generation.Equals(other.Generation) &&
                   Index.Equals(other.Index);
        }

        public override int GetHashCode()
        {
            return (Type.ToString() + "|" + SubType.ToString() + "|" + Generation.ToString() + "|" + Index.ToString()).GetHashCode();
        }
    }
}
