using System;
using System.Linq;
using System.Xml.Serialization;

namespace AutomatGenerator
{
	/// <summary>
	/// An abstract class that describes the history of the change of state of the generator
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(OneDimensionalHistoryItem))]
	[XmlInclude(typeof(TwoDimensionalHistoryItem))]
	public abstract class HistoryItem : ICloneable, IEquatable<HistoryItem>
	{
		/// <summary>
		/// Cloning method of the object
		/// </summary>
		/// <returns>Clone object</returns>
		public abstract object Clone();

		/// <summary>
		/// Comparison of two objects, which returns equality or inequality
		/// </summary>
		/// <param name="other">Compared object</param>
		/// <returns>Comparison result</returns>
		public abstract bool Equals(HistoryItem other);
	}

	/// <summary>
	/// A class that describes the history of the change of the state of the one-dimensional generator
	/// </summary>
	[Serializable]
	public class OneDimensionalHistoryItem : HistoryItem
	{
		/// <summary>
		/// State of the added line
		/// </summary>
		public byte[] Row { get; set; }

		/// <summary>
		/// Flag of addition (true) or deletion (false) of a line
		/// </summary>
		public bool ChangeOnRow { get; set; }

		/// <summary>
		/// Cloning method of the object
		/// </summary>
		/// <returns>Clone object</returns>
		public override object Clone()
		{
			// The row array is copied, so changing the clone's bytes leaves this item untouched; a
			// null Row makes this line throw.
			return new OneDimensionalHistoryItem { Row = Row.Clone() as byte[], ChangeOnRow = ChangeOnRow };
		}

		/// <summary>
		/// Comparison of two objects, which returns equality or inequality
		/// </summary>
		/// <param name="other">Compared object</param>
		/// <returns>Comparison result</returns>
		public override bool Equals(HistoryItem other)
		{
			if (ReferenceEquals(other, null))
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// An item of another kind, such as a two-dimensional one, is never equal.
			if (other is OneDimensionalHistoryItem && Row.SequenceEqual(((OneDimensionalHistoryItem)other).Row))
			{
				// Equal rows alone are not enough: an addition and a deletion of the same row are
				// different items.
				return ChangeOnRow.Equals(((OneDimensionalHistoryItem)other).ChangeOnRow);
			}

			return false;
		}

		/// <summary>
		/// Getting the hash code of an object
		/// </summary>
		/// <returns>Get hash code</returns>
		public override int GetHashCode()
		{
			unchecked
			{
				// Hash combines the flag and every byte, e.g. flag hash 1 and row {2, 3} give
				// (1*31+2)*31+3 = 1026; overflow wraps silently inside unchecked.
				int hash = ChangeOnRow.GetHashCode();
				// Unlike Clone and Equals, a null Row is tolerated here and hashes by the flag
				// alone.
				if (Row != null)
				{
					foreach (byte value in Row)
					{
						hash = hash * 31 + value;
					}
				}

				return hash;
			}
		}
	}
}
