/*
 * Defines two load entities: a tank acceleration load made of a rotation centre, a linear
 * acceleration and a rotational acceleration, and a buoyancy profile holding wave, attitude,
 * gravity and axis settings. Each copies its values from an interface-typed source; the buoyancy
 * profile's Clone builds a new instance and fills it through CopyValues, overwriting the
 * constructor defaults. Setting the vertical or length axis recomputes the width axis as the
 * remaining one.
 */
using Common;
using ModelInterface;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;

namespace DALTEDOR.Model.FemLoads
{
  public class TankLoadAcceleration : EntityIdTitle, ITankLoadAcceleration
  {
    /// Rotation Center (X, Y, Z)
    public Vector RotationCenter { get; set; }

    /// Gravity acceleration (Direction X, Y, Z)
    public Vector Acceleration { get; set; }

    /// Rotation acceleration (X, Y, Z)
    public Vector RotationAcceleration { get; set; }

    public override EntityType EntityType => EntityType.TankLoad;

    public override string EntityTypeDescription => "";

    public TankLoadAcceleration(int id, string title, string description)
      : base(id, title, description)
    {
      RotationCenter = new Vector();
      Acceleration = new Vector();
      RotationAcceleration = new Vector();
    }

    /// <summary>
    /// Replaces any null vector with a new one, then writes the source's components into the
    /// existing vectors, so references held elsewhere to these vectors see the new values; the
    /// source's vectors must not be null.
    /// </summary>
    public void CopyValues(ITankLoadAcceleration source)
    {
      if (RotationCenter == null) RotationCenter = new Vector();
      if (Acceleration == null) Acceleration = new Vector();
      if (RotationAcceleration == null) RotationAcceleration = new Vector();

      RotationCenter.X = source.RotationCenter.X;
      RotationCenter.Y = source.RotationCenter.Y;
      RotationCenter.Z = source.RotationCenter.Z;

      Acceleration.X = source.Acceleration.X;
      Acceleration.Y = source.Acceleration.Y;
      Acceleration.Z = source.Acceleration.Z;

      RotationAcceleration.X = source.RotationAcceleration.X;
      RotationAcceleration.Y = source.RotationAcceleration.Y;
      RotationAcceleration.Z = source.RotationAcceleration.Z;
    }
  }
  public class BuoyancyProfile : EntityIdTitle, IBuoyancyProfile
  {
    /// <summary>
    /// Angle in x axel in mooved model
    /// </summary>
    public double PitchAngle { get; set; }

    /// <summary>
    /// Angle with y axel in mooved model
    /// </summary>
    public double RollAngle { get; set; }

    /// <summary>
    /// Wave Current Height
    /// </summary>
    public double WaveHeight { get; set; }

    public double WaveLength { get; set; }

    public double WaveAngle { get; set; }

    public double WavePhase { get; set; }

    public bool WaveInfluence { get; set; }

    /// <summary>
    /// The X, Y and Z accessors index into the array behind ReferencePoint, so they assume it has
    /// at least three elements.
    /// </summary>
    public double ReferencePointX
    {
      get { return _referencePoint[0]; }
      set { _referencePoint[0] = value; }
    }

    public double ReferencePointY
    {
      get { return _referencePoint[1]; }
      set { _referencePoint[1] = value; }
    }

    public double ReferencePointZ
    {
      get { return _referencePoint[2]; }
      set { _referencePoint[2] = value; }
    }

    public double[] ReferencePoint
    {
      get { return _referencePoint; }
      // Stores the given array itself, not a copy.
      set { _referencePoint = value; }
    }

    public override string EntityTypeDescription => "";

    public double Gravity { get; set; } = -9.81;

    public EHydroLoadUnit ModelUnit { get; set; }

    public double Convergence { get; set; }

    public Axis Vertical
    {
      get => _vertical;
      set
      {
        _vertical = value;
        DefineWidthAxis();
      }
    }

    public Axis LengthAxis
    {
      get => _lengthAxis;
      set
      {
        _lengthAxis = value;
        DefineWidthAxis();
      }
    }

    public Axis WidthAxis { get; set; } = Axis.Y;

    public double[] GravityCenter { get; set; } = new double[3];

    public bool AutomaticallyCalculateReferencePoint { get; set; }

    private Axis _vertical = Axis.Z;
    private Axis _lengthAxis = Axis.X;
    private double[] _referencePoint = new double[3];



    public BuoyancyProfile(int id, string title = "", string description = "")
      : base(id, title, description)
    {
      // Defaults are convergence 1000 and an automatic reference point; gravity starts at -9.81
      // and the axes at Z vertical, X length, Y width.
      Convergence = 1000;
      AutomaticallyCalculateReferencePoint = true;
    }

    public override EntityType EntityType => EntityType.Hydroload;


    public void CopyValues(IBuoyancyProfile source)
    {
      Id = source.Id;
      Title = source.Title;
      Description = source.Description;
      // Copies the coordinates into this instance's own array, so the two profiles do not share a
      // reference point.
      ReferencePointX = source.ReferencePointX;
      ReferencePointY = source.ReferencePointY;
      ReferencePointZ = source.ReferencePointZ;
      WaveInfluence = source.WaveInfluence;
      Gravity = source.Gravity;
      ModelUnit = source.ModelUnit;
      PitchAngle = source.PitchAngle;
      RollAngle = source.RollAngle;
      Convergence = source.Convergence;
      // WidthAxis is not copied; each of these two setters recomputes it, and once both are set it
      // matches the source's pair.
      Vertical = source.Vertical;
      LengthAxis = source.LengthAxis;
      WaveAngle = source.WaveAngle;
      WaveHeight = source.WaveHeight;
      WaveLength = source.WaveLength;
      WavePhase = source.WavePhase;
      // Copies element by element into the existing array, bounded by this array's length (three
      // by default), so the source array must be at least that long.
      for (var i = 0; i < GravityCenter.Length; i++)
        GravityCenter[i] = source.GravityCenter[i];
      AutomaticallyCalculateReferencePoint = source.AutomaticallyCalculateReferencePoint;
    }

    public override IEntityId Clone()
    {
      var result = new BuoyancyProfile(Id, Title, Description);
      result.CopyValues(this);
      return result;
    }


    private void DefineWidthAxis()
    {
      // Walks the axis values from X to Z and keeps the last one that is neither the length nor
      // the vertical axis. Example: vertical Z and length X leave only Y; if both are Z, X and
      // then Y qualify and Y wins.
      for (var i = Axis.X; i <= Axis.Z; i++)
      {
        if (i != LengthAxis 
          & i != Vertical)
        {
          WidthAxis = i;
        }
      }
    }
  }
}
