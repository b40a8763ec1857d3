/*
 * Holds a steel grade's name, order, Fy, type and CorrosionImpedimentRatio list, with CopyFrom for
 * a copy.
 */
using System;
using System.Collections.Generic;

namespace ScageBusinessLibrary.SheetPile
{
    public class SteelGrade : ISteelGrade
    {
        public SteelGrade()
        {
        }

        /// <summary>
        /// Type is copied through its own CopyFrom, but the new grade gets the same
        /// CorrosionImpedimentRatio list object, so edits to that list show in both.
        /// </summary>
        public ISteelGrade CopyFrom()
        {
            return new SteelGrade
            {
                Name = Name,
                Fy = Fy,
                CorrosionImpedimentRatio = CorrosionImpedimentRatio,
                Order = Order,
                Type = Type?.CopyFrom(),
            };
        }

        public string Name { get; set; }
        public int Order { get; set; }
        public double Fy { get; set; }
        public ISteelGradeType Type { get; set; }
        public List<double> CorrosionImpedimentRatio { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
