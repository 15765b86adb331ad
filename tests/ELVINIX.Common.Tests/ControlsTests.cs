/*
 * Checks the number text boxes and the registry-bound controls. Arrow keys step values and raise
 * Entered, and text is parsed as hex or reads as NaN. Bit fields read and write slices of one
 * integer. Each control writes its value to a registry key, and a fresh control bound to the same
 * name reads it back.
 */
using System;
using System.Windows.Forms;
using ELVINIX.Common;
using Microsoft.Win32;
using Xunit;

namespace ELVINIX.Common.Tests
{
    public class ControlsTests
    {
        /// <summary>
        /// Exposes the protected OnKeyDown so a test can simulate key presses without showing a
        /// window.
        /// </summary>
        class KeyedIntTextBox : IntTextBox
        {
            internal void Press(Keys key) { OnKeyDown(new KeyEventArgs(key)); }
        }

        class KeyedFloatTextBox : FloatTextBox
        {
            internal void Press(Keys key) { OnKeyDown(new KeyEventArgs(key)); }
        }

        [Fact]
        public void UpAndDownStepTheNumberBoxesAndRaiseEntered()
        {
            var box = new KeyedIntTextBox { StepValue = 5 };
            int entered = 0;
            box.Entered += (s, e) => entered++;
            box.Int = 10;
            // Up adds StepValue, so 10 becomes 15; two Downs bring it to 5, and each of the three
            // presses raises Entered once.
            box.Press(Keys.Up);
            Assert.Equal(15, box.Int);
            box.Press(Keys.Down);
            box.Press(Keys.Down);
            Assert.Equal(5, box.Int);
            Assert.Equal(3, entered);

            var floatBox = new KeyedFloatTextBox { Format = "{0:0.00}", StepValue = 0.25 };
            floatBox.Float = 1;
            // 1 minus the 0.25 step gives 0.75, shown with two decimals through Format.
            floatBox.Press(Keys.Down);
            Assert.Equal("0.75", floatBox.Text);
            // Unparsable float text reads as NaN, whereas the int box below reads 0.
            floatBox.Text = "---";
            Assert.True(double.IsNaN(floatBox.Float));
        }

        [Fact]
        public void IntTextBoxParsesHexAndFieldsMapTheirBits()
        {
            var box = new IntTextBox();
            box.Text = "0x1F0";
            Assert.Equal(0x1F0, box.Int);
            box.Text = "junk";
            Assert.Equal(0, box.Int);

            box.Int = 0x0F;
            // The assertions show a three-bit slice at bit 4, scaled by 0.5 and offset by 1, so
            // raw 7 reads back as 7 * 0.5 + 1 = 4.5.
            var field = new IntTextBox.Field(box, 4, 3, 0.5, 1);
            field.Float = 3;              // (3 - 1) / 0.5 = raw 4
            Assert.Equal(0x4F, box.Int);  // other bits kept
            field.Float = 100;            // clipped to raw 7
            Assert.Equal(0x7F, box.Int);
            Assert.Equal(4.5, field.Float);

            var spread = new IntTextBox.Field(box, new[] { 0, 8 }, new[] { 0, 2, 1, 3 }) { };
            box.Int = 0;
            spread.Int = 1;               // remapped to pattern 2: bit 8
            // Reading maps the stored pattern back through the same table, so 0x100 gives 1 again.
            Assert.Equal(0x100, box.Int);
            Assert.Equal(1, spread.Int);
        }

        [Fact]
        public void ControlsPersistTheirValuesInTheRegistry()
        {
            // A fresh GUID subkey under the current user keeps runs from sharing values.
            string path = @"Software\ProgramTests\" + Guid.NewGuid().ToString("N");
            RegistryKey key = Registry.CurrentUser.CreateSubKey(path);
            try
            {
                var text = new MyTextBox();
                text.setRegistry(key, "text");
                // Binding writes the control's current empty text at once.
                Assert.Equal("", (string)key.GetValue("text"));
                int changed = 0;
                text.Changed += (s, e) => changed++;
                text.Set("hello");
                var intBox = new IntTextBox();
                intBox.setRegistry(key, "int");
                intBox.Int = 42;
                var combo = new MyComboBox();
                combo.Items.AddRange(new object[] { "a", "b", "c" });
                combo.setRegistry(key, "combo");
                combo.SelectedIndex = 2;
                var check = new MyCheckBox();
                check.setRegistry(key, "check");
                check.Checked = true;
                // Only the text box has a Changed handler, and Set raises it once.
                Assert.Equal(1, changed);

                // New controls bound to the same names load the stored values.
                var text2 = new MyTextBox();
                text2.setRegistry(key, "text");
                var intBox2 = new IntTextBox();
                intBox2.setRegistry(key, "int");
                var combo2 = new MyComboBox();
                combo2.Items.AddRange(new object[] { "a", "b", "c" });
                combo2.setRegistry(key, "combo");
                var check2 = new MyCheckBox();
                check2.setRegistry(key, "check");
                Assert.Equal("hello", text2.Text);
                Assert.Equal(42, intBox2.Int);
                Assert.Equal(2, combo2.SelectedIndex);
                Assert.True(check2.Checked);
            }
            finally
            {
                key.Close();
                Registry.CurrentUser.DeleteSubKeyTree(path);
            }
        }
    }
}
