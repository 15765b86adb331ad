/*
 * A small form with a label and a FloatTextBox. It shows the label text as Description and passes
 * Step straight through to the text box's Float value, so a caller can set a prompt and a starting
 * step and then read back what was entered.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ELVINIX.Common
{
  /// <summary>
  /// Summary description for Step.
  /// </summary>
  public class StepSize : Form
  {
    /// <summary>
    /// The controls are created here, so Description and Step can be used only after construction
    /// finishes.
    /// </summary>
    public StepSize()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    public string Description
    {
      get { return (description.Text); }
      set { description.Text = value; }
    }

    public double Step
    {
      // Reads and writes the text box's Float property directly, with no extra validation or
      // conversion in this form.
      get { return (this.textBox1.Float); }
      set { this.textBox1.Float = value; }
    }

    #region Windows Form Designer generated code

    /// <summary>
    ///   Required method for Designer support - do not modify
    ///   the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      textBox1 = new FloatTextBox();
      this.description = new System.Windows.Forms.Label();
      this.SuspendLayout();
      this.textBox1.Float = 0.0;
      this.textBox1.Location = new System.Drawing.Point(96, 29);
      this.textBox1.Name = "textBox1";
      this.textBox1.Size = new System.Drawing.Size(100, 20);
      this.textBox1.StepValue = 1;
      this.textBox1.TabIndex = 0;
      this.textBox1.Text = "0";
      // 
      // description
      // 
      this.description.AutoSize = true;
      this.description.Location = new System.Drawing.Point(12, 9);
      this.description.Name = "description";
      this.description.Size = new System.Drawing.Size(163, 13);
      this.description.TabIndex = 1;
      this.description.Text = "label1tyuityuityuityuityuityuityuityui";
      // 
      // StepSize
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(292, 56);
      this.Controls.Add(this.description);
      this.Controls.Add(this.textBox1);
      this.Name = "StepSize";
      this.Text = "Step Size";
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
    
    private System.ComponentModel.IContainer components;
    private FloatTextBox textBox1;
    private System.Windows.Forms.Label description;
  }
}
