/*
 * User control that wraps one TextBox, shrinks itself to the box's size, and passes its Text
 * straight through to it.
 */
using System.Windows.Forms;

namespace CytaZo.GALLETIA
{
    public partial class WinTextBox : UserControl
    {
        public WinTextBox()
        {
            InitializeComponent();
            this.Height = textBox1.Height;
            this.Width = textBox1.Width;

        }

        public override string Text
        {
            get { return textBox1.Text; }
            set{   textBox1.Text=value; }
        }
    }
}
