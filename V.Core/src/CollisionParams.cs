/*
 * Holds the inputs and results of a two-body collision as public fields, with per-body fields
 * suffixed 1 and 2. Callers read and write the fields directly. The copy constructor duplicates
 * every field, and empty hands back a fresh default instance.
 */
namespace V.Core
{
  public class CollisionParams
  {
    /// <summary>
    /// The defaults k = 0.1 and friction = 1.0 fall inside these bounds, but nothing in this class
    /// clamps assigned values to them.
    /// </summary>
    public const double c_minK = -0.99;
    public const double c_maxK = 1.0;
    public const double c_minFriction = 0.01;
    public const double c_maxFriction = 2.0;

    public vector2 impulseOrigin = vector2.empty;
    public vector2 impulseFull = vector2.empty;
    public vector2 impulse = vector2.empty;
    public vector2 dv = vector2.empty;

    public vector2 cp1 = vector2.empty;
    public vector2 cp2 = vector2.empty;

    public double phi;
    public double k = 0.1;
    public double friction = 1.0;

    public vector2 dist1io = vector2.empty;
    public vector2 v1in = vector2.empty;
    public vector2 v1out = vector2.empty;
    public double omega1in;
    public double omega1out;
    public double deform1;
    public double EES1;

    public double EES1user;

    public vector2 dist2io = vector2.empty;
    public vector2 v2in = vector2.empty;
    public vector2 v2out = vector2.empty;
    public double omega2in;
    public double omega2out;
    public double deform2;
    public double EES2;

    public double EES2user;
    public CollisionParams()
    {
    }
    /// <summary>
    /// Copies every field of cp and builds each vector2 field with new vector2, so the copy holds
    /// its own vector2 objects rather than cp's. A null cp throws NullReferenceException.
    /// </summary>
    public CollisionParams(CollisionParams cp)
    {
      this.impulseOrigin = new vector2(cp.impulseOrigin);
      this.impulseFull = new vector2(cp.impulseFull);
      this.impulse = new vector2(cp.impulse);
      this.dv = new vector2(cp.dv);
      this.cp1 = new vector2(cp.cp1);
      this.cp2 = new vector2(cp.cp2);

      this.k = cp.k;
      this.phi = cp.phi;
      this.friction = cp.friction;

      this.dist1io = new vector2(cp.dist1io);
      this.v1in = new vector2(cp.v1in);
      this.v1out = new vector2(cp.v1out);
      this.omega1in = cp.omega1in;
      this.omega1out = cp.omega1out;
      this.deform1 = cp.deform1;
      this.EES1 = cp.EES1;

      this.EES1user = cp.EES1user;

      this.dist2io = new vector2(cp.dist2io);
      this.v2in = new vector2(cp.v2in);
      this.v2out = new vector2(cp.v2out);
      this.omega2in = cp.omega2in;
      this.omega2out = cp.omega2out;
      this.deform2 = cp.deform2;
      this.EES2 = cp.EES2;

      this.EES2user = cp.EES2user;
    }


    /// <summary>
    /// Builds a new default instance on every read, so changes one caller makes to it never reach
    /// another.
    /// </summary>
    public static CollisionParams empty
    {
      get { return new CollisionParams(); }
    }
  }
}
