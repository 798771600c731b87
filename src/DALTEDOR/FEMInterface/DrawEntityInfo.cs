/*
 * Describes one drawable entity by its DrawEntityType, colour and point arrays; the point list
 * starts empty, never null.
 */
using System;
using System.Collections.Generic;

using DALTEDOR.FEMInterface.Enums;

namespace DALTEDOR.FEMInterface
{
    public class DrawEntityInfo
    {
        public DrawEntityType Type { get; set; }

        public FemColor Color { get; set; }

        public List<double[]> Points { get; set; } = new List<double[]>();
    }
}
