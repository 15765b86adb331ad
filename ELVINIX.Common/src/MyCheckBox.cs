/*
 * A CheckBox that keeps its checked state as a 0/1 value in a registry key supplied through
 * setRegistry, loading the stored value there and writing it back on every change.
 */
using Microsoft.Win32;
using System;
using System.Windows.Forms;

namespace ELVINIX.Common
{
  public class MyCheckBox : CheckBox
  {
    private RegistryKey _rk;
    private string _name;

    public MyCheckBox()
    {
      this.CheckedChanged += new EventHandler(MyCheckBox_CheckedChanged);
    }

    public void setRegistry(RegistryKey rk, string name)
    {
      _rk = rk;
      _name = name;
      try
      {
        // A missing or non-integer value makes the cast throw, and the current state is then
        // stored as the initial value.
        this.Checked = ((int)_rk.GetValue(_name) == 0 ? false : true);
      }
      catch
      {
        SaveValue();
      }
    }

    private void MyCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      SaveValue();
    }

    protected void SaveValue()
    {
      try
      {
        // Write errors are ignored, including the null key when the state changes before
        // setRegistry is called.
        _rk.SetValue(_name, Checked ? 1 : 0);
      }
      catch
      { }
    }
  }
}
