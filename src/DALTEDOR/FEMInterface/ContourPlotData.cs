/*
 * Holds identifiers for a contour plot: a plate id and a solid id in a two-slot array, plus
 * per-point ids for each of those two kinds in a jagged array sized once by the constructor. The
 * plate and solid accessors pass index 0 or 1 to shared private helpers.
 */
namespace DALTEDOR.FEMInterface
{
    public class ContourPlotData
    {
        private readonly int _pointCount;
        private readonly int _version;


        public int PointCount
        {
            get { return _pointCount; }
        }

        public int DeformationVectorId { get; set; }

        /// <summary>
        /// Type 0 is plate and 1 is solid. With pointCount 3, direction 3 returns -1 without
        /// reading, so the extra slot at index pointCount is never reached here. A negative
        /// direction throws.
        /// </summary>
        private int GetPointVectorIDs(int type, int direction)
        {
            if (direction >= _pointCount)
                return -1;
            return _vectorPointIDs[type][direction];
        }

        /// <summary>
        /// A write at or beyond pointCount is dropped silently.
        /// </summary>
        private void SetPointVectorIDs(int type, int direction, int value)
        {
            if (direction < _pointCount)
                _vectorPointIDs[type][direction] = value;
        }
        public int BeamEndA { get; set; }
        public int BeamEndB { get; set; }

        public int PlateId
        {
            get { return _vectorIDs[0]; }
            set { _vectorIDs[0] = value; }
        }

        public int PlateTopId
        {
            get { return PlateId; }
        }

        public int PlateBottomId
        {
            // The offset depends on the version given to the constructor: 2019 gives PlateId +
            // 400, while 2020 or later gives PlateId + 2000.
            get { return PlateId + (_version < 2020 ? 400 : 2000); }
        }

        public int SolidId
        {
            get { return _vectorIDs[1]; }
            set { _vectorIDs[1] = value; }
        }

        public int GetPlatePointIDs(int direction)
        {
            return GetPointVectorIDs(0, direction);
        }

        public void SetPlatePointIDs(int direction, int value)
        {
            SetPointVectorIDs(0, direction, value);
        }
        public int GetSolidPointIDs(int direction)
        {
            return GetPointVectorIDs(1, direction);
        }

        public void SetSolidPointIDs(int direction, int value)
        {
            SetPointVectorIDs(1, direction, value);
        }

        private readonly int[] _vectorIDs = new int[2];
        private readonly int[][] _vectorPointIDs = new int[2][];

        public ContourPlotData(int pointCount, int version)
        {
            _pointCount = pointCount;
            _version = version;
            // Each inner array gets pointCount + 1 entries, all zero, so an unset id reads as 0,
            // not -1.
            for (int i = 0; i < _vectorPointIDs.Length; i++)
                _vectorPointIDs[i] = new int[_pointCount + 1];
        }
    }
}
