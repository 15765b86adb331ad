/*
 * A ComboBox that keeps its selected index as a registry value, loading it in setRegistry and
 * writing it back whenever the selection changes.
 */
using Microsoft.Win32;
using System;
using System.Windows.Forms;

namespace ELVINIX.Common
{
  public class MyComboBox : ComboBox
  {
    private RegistryKey _rk;
    private string _name;

    public MyComboBox()
    {
      this.SelectedIndexChanged += new EventHandler(MyComboBox_SelectedIndexChanged);
    }

    public void setRegistry(RegistryKey rk, string name)
    {
      _rk = rk;
      _name = name;
      try
      {
        // A missing value or an index outside the items list throws, and the current selection is
        // stored instead; a valid index also fires SelectedIndexChanged, which saves it again.
        this.SelectedIndex = (int)_rk.GetValue(_name);
      }
      catch
      {
        SaveValue();
      }
    }

    private void MyComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      SaveValue();
    }

    protected void SaveValue()
    {
      try
      {
        // Any failure, including a null key before setRegistry, is ignored.
        _rk.SetValue(_name, this.SelectedIndex);
      }
      catch
      { }
    }
  }
}
