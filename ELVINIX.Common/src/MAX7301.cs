namespace ELVINIX.Common
{
  /// <summary>
  /// Mirrors one chip's pin outputs and sends 16-bit register writes (address high byte, data low
  /// byte) through WriteRegister, tagged with the id. With no subscriber nothing is sent.
  /// </summary>
  public class MAX7301
  {
    private readonly int _id;
    private int _value;

    public MAX7301(int id)
    {
      _id = id;
    }

    /// <summary>
    /// Arguments are cut to int. Bit n of initUpper and initLower together form the two-bit
    /// configuration of that pin.
    /// </summary>
    public void Init(long initUpper, long initLower, long value)
    {
      _initUpper = (int)initUpper;
      _initLower = (int)initLower;
      _value = (int)value;
      WriteAll();
    }

    /*
     * The first 4 bits we write are bit pairs to configure pins 28 down to 25.
     * These two bits decode as follows:
     * 00 = output low
     * 01 = input/pull-up enable/interrupt
     * 10 = input (pull-up or interrupt would be nice :()
     * 11 = output high
     */
    public void WriteAll()
    {
      Write(0x4, 1); //pins 28-25  0x0055 or 1
      Write8(_value, 0x4); //pins 24-17
      Write8(_value, 0xb); //pins 16-9
      Write8(_value, 0x12); //pins 8-1
      Write8(_value, 0x19); //pins 4-1 unused, pins 0,-1 "master pushbuttons"

      // Starts at bit 4 and packs 7 registers × 4 pins. Example: upper bit 1, lower bit 0 gives
      // pair 10.
      int upper = _initUpper >> 4;
      int lower = _initLower >> 4;
      for (int i = 0; i < 7; ++i)
      {
        int value = 0;
        for (int j = 0; j < 4; ++j)
        {
          int ub = upper & 0x1; //upper bit
          int lb = lower & 0x1; //lower bit
          value |= ((ub << 1) | lb) << j * 2;
          upper >>= 1;
          lower >>= 1;
        }
        // Configuration registers 0x9 through 0xF.
        Write(0x9 + i, value);
      }
    }

    public int Int
    {
      set { Set(value); }
    }

    /// <summary>
    /// Checks the 7-bit groups at bits 4, 11, 18 and 25 and rewrites only groups that changed.
    /// </summary>
    private void Set(int value)
    {
      for (int i = 4; i < 32; i += 7)
      {
        int mask = 0x7f << i;
        if (((_value ^ value) & mask) != 0)
          Write8(value, i);
      }
    }

    /// <summary>
    /// Ignores lowerBit outside 4..31. Example: bit 11 writes address 0x4B with data bits 11-18,
    /// then updates the same 8 bits of the mirror.
    /// </summary>
    private void Write8(int value, int lowerBit)
    {
      if (lowerBit < 4 || lowerBit > 31)
        return;
      Write(0x40 + lowerBit, value >> lowerBit);
      int mask = 0xff << lowerBit;
      _value = (_value & ~mask) | (value & mask);
    }

    protected void Write(int address, int data)
    {
      // Example: Write(0x4, 1) sends 0x0401; data above 8 bits is dropped.
      Write((ushort)(address << 8 | data & 0xff));
    }

    public delegate void WriteHandler(int id, ushort value);

    public event WriteHandler WriteRegister;

    protected void Write(ushort value)
    {
      if (WriteRegister != null)
        WriteRegister(_id, value);
    }

    private int _initLower;
    private int _initUpper;
  }
}
