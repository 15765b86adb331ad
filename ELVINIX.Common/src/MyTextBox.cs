/*
 * A text box that commits input on Enter or on losing focus. It raises Changed when SetText
 * changes the shown text and Entered when a committed text differs from _prevValue. It can mirror
 * its text into a registry value. Subclasses override Parse to turn raw text into shown text,
 * usually through SetText, and override Step to handle the Up and Down keys.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;

namespace ELVINIX.Common
{
    public class MyTextBox : TextBox
    {
        private RegistryKey _rk;
        private string _name;
        private Color bgOk;
        string _prevValue = "";

        public MyTextBox()
        {
            // Remembers the starting colour so that clearing Alarm restores it.
            bgOk = BackColor;
            this.Leave += new System.EventHandler(MyLeave);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(MyKeyPress);
            this.KeyDown +=new System.Windows.Forms.KeyEventHandler(MyTextBox_KeyDown);
            // A virtual call from the constructor, so a subclass's Parse runs before that
            // subclass's constructor body.
            Parse(Text);
       }

        public bool Alarm {
            set { BackColor = value ? Color.FromArgb(255, 96, 96) : bgOk; }
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            // Assigning Text goes through NewText and Parse, so the subclass decides what is
            // actually shown.
            set
            {
                NewText(value);
            }
        }

        private bool NewText(string value)
        {
            if (_prevValue == value) return false;

            Parse(value);
            return true;
        }

        public void Set(string value)
        {
            SetText(value);
        }

        protected bool SetText(string value)
        {
            // Identical text raises no Changed event and writes nothing to the registry.
            if (_prevValue == value) return false;

            base.Text = value;
            _prevValue = value;
            OnChanged(null);
            return true;
        }

        /// <summary>
        /// A stored value is applied through Text and so is parsed. When none is stored, OnChanged
        /// writes the current text to the registry and notifies handlers.
        /// </summary>
        public void setRegistry(RegistryKey rk, string name)
        {
            _rk = rk;
            _name = name;
            string val = null;
            try
            {
                // A value that is not a string throws on the cast and is treated as missing.
                val = (string)_rk.GetValue(_name);
            }
            catch
            {
            }
            if (val != null)
            {
                Text = val;
            }
            else
            {
                OnChanged(null);
            }
        }

        /// <summary>
        /// Does nothing until setRegistry has supplied a key. Write errors are ignored.
        /// </summary>
        protected void SaveValue()
        {
            if (_rk != null)
            {
                try
                {
                    _rk.SetValue(_name, Text);
                }
                catch
                {

                }
            }
        }

        private void MyTextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down)
            {
                Step(-1);
            }
            else if (e.KeyCode == Keys.Up)
            {
                Step(1);
            }
            else if (e.KeyCode == Keys.Insert)
            {
                SetStepSize();
            }
        }

        private void MyLeave(object sender, System.EventArgs e)
        {
            ValueEntered(e);

        }

        private void MyKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                ValueEntered(e);
            }
            else if (e.KeyChar == 1)
            {
                SelectAll();
            }
        }

        /// <summary>
        /// Reparses the current text. If a typed value is shown as "3" and the user enters "3",
        /// NewText returns false and Entered is not raised.
        /// </summary>
        private void ValueEntered(EventArgs e)
        {
            if (!NewText(Text)) return;

            OnEntered(e);
        }

        /// <summary>
        /// Entered configuration
        /// </summary>
        public event ChangedEventHandler Entered;

        public delegate void ChangedEventHandler(object sender, EventArgs e);

        protected virtual void OnEntered(EventArgs e)
        {
            if (Entered != null) Entered(this, e);
        }

        /// <summary>
        /// Changed
        /// </summary>
        public event ChangedEventHandler Changed;

        /// <summary>
        /// Saves to the registry before handlers run, so handlers see the value already stored.
        /// </summary>
        protected virtual void OnChanged(EventArgs e)
        {
            SaveValue();
            if (Changed != null) Changed(this, e);
        }

        protected virtual void Parse(string value)
        {
            base.Text = value; // Display unparsed string...
        }

        protected virtual void Step(int dir)
        {
        }

        private void SetStepSize()
        {
            StepSize ss = new StepSize();
            ss.Description = "Hello!";
            ss.Step = 3.14159;
            ss.ShowDialog();
            double stepSize = ss.Step;
        }
    }
}
