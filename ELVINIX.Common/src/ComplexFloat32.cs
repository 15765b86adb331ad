/*
 * A mutable complex number with float real and imaginary parts; multiplying by a double scales
 * both parts in double precision and returns a new instance rounded back to float.
 */
namespace ELVINIX.Common
{
  public class ComplexFloat32
  {
    private float _r, _i;

    public float R
    {
      get { return _r; }
      set { _r = value; }
    }

    public float I
    {
      get { return _i; }
      set { _i = value; }
    }

    public ComplexFloat32()
    {
      _r = _i = 0;
    }

    public ComplexFloat32(float r, float i)
    {
      _r = r;
      _i = i;
    }

    public static ComplexFloat32 operator *(ComplexFloat32 x, double y)
    {
      return (new ComplexFloat32((float)(x.R * y), (float)(x.I * y)));
    }
  }
}
