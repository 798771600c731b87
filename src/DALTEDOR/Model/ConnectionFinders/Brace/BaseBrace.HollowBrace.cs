/*
 * Adds gap, overlap and effective-length data to the shared brace base for hollow sections. Gaps
 * holds value and fraction pairs that GetTotalGap folds into one weighted gap and GapDescription
 * turns into display text. Clone builds the same runtime type through its non-public parameterless
 * constructor and copies the fields it sets, giving the clone its own Gap objects and offset
 * array. Save appends four values after the base layout and LoadData reads them back in the same
 * order, so the two must change together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model.ConnectionFinder.Connection;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.ConnectionFinders.Braces;
using ModelInterface.ConnectionFinders.Connections;

namespace DALTEDOR.Model.ConnectionFinders.Brace
{
    public abstract class HollowBrace : BaseBrace, IHollowBrace
    {
        #region IHollowBrace Implementation
        /// <summary>
        /// Each Gap pairs a gap value with the fraction it applies to; the property has no setter,
        /// so callers and Clone add to this one list.
        /// </summary>
        public List<Gap> Gaps { get; } = new List<Gap>();
        public double EffectiveLength { get; set; }
        public bool IsOverlapping { get; set; }
        public double Ov { get; set; }
        public double Q { get; set; }
        protected  HollowBrace(IShapeElement element, double angle, IBaseConnection ownerConnection) : base(element, angle, ownerConnection)
        {
            BraceTypesPercentage = new double[3];
        }
        protected HollowBrace()
        {
            BraceTypesPercentage = new double[3];
        }
        #endregion

        /// <summary>
        /// Weighted sum of gap values by their fractions, e.g. gaps 20 at 0.5 and 30 at 0.5 give 10
        /// + 15 = 25; an empty list gives 0.
        /// </summary>
        public double GetTotalGap()
        {
            double totalGap = 0;
            for (int i = 0; i < Gaps.Count; i++)
            {
                totalGap += Gaps[i].GapValue * Gaps[i].GapPercentage;
            }
            return totalGap;
        }

        public string IsOverlappedSting => IsOverlapping ? "Yes" : "No";

        /// <summary>
        /// With one gap only the formatted value is shown; with several, each value is followed by
        /// its fraction as a percentage and entries are comma-separated, e.g. 20 at 0.5 and 30 at
        /// 0.5 become "20[50%], 30[50%]", with the numbers as GetNum formats them for the Length
        /// group. No gaps yield an empty string.
        /// </summary>
        public string GapDescription
        {
            get
            {
                var s = "";
                for (var i = 0; i <= Gaps.Count - 1; i++)
                {
                    if (Gaps.Count > 1)
                    {
                        s = s + global::Entity.Settings.CategorySettings.GetNum(Gaps[i].GapValue, ResultGroup.Length) + "[" + (Gaps[i].GapPercentage * 100).ToString() + "%]";
                        if (i != Gaps.Count - 1) s += ", ";
                    }
                    else
                    {
                        s += global::Entity.Settings.CategorySettings.GetNum(Gaps[i].GapValue, ResultGroup.Length);
                    }
                }

                return s;
            }
        }
        public override object Clone()
        {
            // Passing true lets Activator use the non-public parameterless constructor, so the
            // clone is the derived type and already holds a fresh three-entry percentage array to
            // copy into.
            var clone = (HollowBrace)Activator.CreateInstance(GetType(), true);
            clone.OwnerConnection = OwnerConnection;
            clone.BraceAngle = BraceAngle;
            clone.Element = Element;
            clone.ElementId = ElementId;
            for (var i = 0; i <= BraceTypesPercentage.Length - 1; i++)
            {
                clone.BraceTypesPercentage[i] = BraceTypesPercentage[i];
            }

            clone.BraceAngleOriginal = BraceAngleOriginal;


            clone.IsOverlapping = IsOverlapping;
            clone.TransformedForceToCheck = TransformedForceToCheck;
            clone.EndNodeId = EndNodeId;
            clone.EffectiveLength = EffectiveLength;
            clone.Ov = Ov;
            clone.Q = Q;
            // New Gap instances, so editing the clone's gaps leaves this brace's list untouched.
            for (int i = 0; i < Gaps.Count; i++)
            {
                clone.Gaps.Add(new Gap(Gaps[i].GapValue, Gaps[i].GapPercentage));
            }

            // A null offset array stays null on the clone; otherwise the clone gets its own copy.
            if (EndNodeOffset == null) return clone;
            {
                clone.EndNodeOffset = new double[EndNodeOffset.Length];
                for (var i = 0; i <= EndNodeOffset.Length - 1; i++)
                    clone.EndNodeOffset[i] = EndNodeOffset[i];
                return clone;
            }
        }


        public override bool Save(BinaryWriter binaryWriter)
        {
            base.Save(binaryWriter);

            binaryWriter.Write(IsOverlapping);
            binaryWriter.Write(Ov);
            binaryWriter.Write(Q);
            binaryWriter.Write(EffectiveLength);
            return true;
        }

        public override bool LoadData(BinaryReader bReader, IModel model)
        {
            base.LoadData(bReader, model);
            IsOverlapping = bReader.ReadBoolean();
            Ov = bReader.ReadDouble();
            Q = bReader.ReadDouble();
            // Files with update number below 133 end this block after Q, so EffectiveLength keeps
            // its default of 0.
            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 133)
            {
                EffectiveLength = bReader.ReadDouble();
            }
           
            return true;
        }
    }
}
