/*
 * Builds one form of the common controls, binds each value control to its own value name under a
 * single per-user registry key, logs their events into a label and edits the float box's step
 * through the StepSize dialog. The key stays open until Application.Run returns, that is, for the
 * whole life of the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using ELVINIX.Common;

namespace Host
{
    /// <summary>
    /// `Host controls`: the ELVINIX.Common controls in one form, persisted under the host's own
    /// registry key, and the StepSize dialog.
    /// </summary>
    static class Controls
    {
        internal static int Run()
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\ProgramHost\Controls");
            var form = new Form { Text = "ELVINIX.Common controls", ClientSize = new Size(360, 250) };

            var text = new MyTextBox();
            var intBox = new IntTextBox { StepValue = 1 };
            // Read back in the Changed handler below, where the log labels its value as bits 4-7
            // of intBox.
            var field = new IntTextBox.Field(intBox, 4, 4);
            var floatBox = new FloatTextBox { Format = "{0:0.000}", StepValue = 0.5 };
            var combo = new MyComboBox();
            combo.Items.AddRange(new object[] { "Spectrum", "UMTS", "LTE" });
            var check = new MyCheckBox { Text = "Enabled" };
            var stepButton = new Button { Text = "Step size..." };
            var log = new Label { AutoSize = true };

            text.setRegistry(key, "Text");
            intBox.setRegistry(key, "Int");
            floatBox.setRegistry(key, "Float");
            combo.setRegistry(key, "Combo");
            check.setRegistry(key, "Check");

            text.Entered += (s, e) => log.Text = "text: " + text.Text;
            intBox.Changed += (s, e) => log.Text = "int: " + intBox.Int + ", bits 4-7: " + field.Int;
            floatBox.Entered += (s, e) => log.Text = "float: " + floatBox.Float;
            stepButton.Click += (s, e) =>
            {
                var dialog = new StepSize { Description = "Float step", Step = floatBox.StepValue };
                dialog.ShowDialog(form);
                // ShowDialog's result is not checked, so whatever Step holds when the dialog
                // closes becomes the new step, however the dialog was closed.
                floatBox.StepValue = dialog.Step;
                log.Text = "step: " + floatBox.StepValue;
            };

            Control[] column = { text, intBox, floatBox, combo, check, stepButton, log };
            for (int i = 0; i < column.Length; i++)
            {
                // Row i sits at y = 12 + 32·i and is 24 pixels high: the log label, i = 6, spans
                // 204 to 228 in the 250-pixel client area.
                column[i].SetBounds(12, 12 + i * 32, 200, 24);
                form.Controls.Add(column[i]);
            }
            Application.Run(form);
            key.Close();
            return 0;
        }
    }
}
