using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;

namespace AutomatGenerator
{
    /// <summary>
    /// Abstract class that describes a rule of tabling of cells for one-dimensional and two-dimensional generators
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(OneDimensionalRule))]
    [XmlInclude(typeof(TwoDimensionalRule))]
    public abstract class Rule : ICloneable, IEquatable<Rule>
    {
        /// <summary>
        /// Index of originating cell - serialization
        /// </summary>
        public int FromIndex { get; set; }

        /// <summary>
        /// Index of outgoing cell - serialization
        /// </summary>
        public int ToIndex { get; set; }

        /// <summary>
        /// Index of the rule - serialization
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Originating cell
        /// </summary>
        [XmlIgnore]
        public Cell From { get; set; }

        /// <summary>
        /// Outgoing cell
        /// </summary>
        [XmlIgnore]
        public Cell To { get; set; }

        /// <summary>
        /// Custom constructor without parameter
        /// </summary>
        public Rule()
        {
        }

        /// <summary>
        /// Custom constructor
        /// </summary>
        /// <param name="from">Index of originating cell</param>
        /// <param name="to">Index of outgoing cell</param>
        /// <param name="index">Index of the rule</param>
        public Rule(int from, int to, int index)
        {
            // Only the indexes are stored here; From and To stay unset until SetCells resolves
            // them against a cell list, because the cells themselves are ignored by XML
            // serialization.
            FromIndex = from;
            ToIndex = to;
            // Index identifies the rule and is written to XML alongside the two cell indexes.
            Index = index;
        }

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
        public abstract bool Equals(Rule other);

        /// <summary>
        /// Method of setting cells to the specified index values
        /// </summary>
        /// <param name="cells">Cells for tabling</param>
        public abstract void SetCells(List<Cell> cells);
    }
}
