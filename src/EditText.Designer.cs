/*
 * Designer half of the text editor: text, font, size and colour that Result keeps in its storage.
 * An empty text is refused; the colour is one of a fixed choice of named colours.
 */
using System.Windows.Forms;

namespace SyveDex.ModelRail
{
    public partial class EditText
    {
        private System.ComponentModel.IContainer components = null;
        private TextBox textBox;
        private TextBox fontBox;
        private NumericUpDown sizeBox;
        private ComboBox colorBox;
        // Named colours the text renderer reads
        private static readonly string[] Colors = { "White", "Black", "Red", "Green", "Blue", "Yellow", "Orange", "Gray" };

        public EditText()
        {
            InitializeComponent();
            Load += (s, e) =>
            {
                textBox.Text = Result.Storage.TryGetValue("TEXT", out string text) ? text : "";
                fontBox.Text = Result.Storage.TryGetValue("FONT", out string font) ? font : "Courier New";
                sizeBox.Value = Result.Storage.TryGetValue("SIZE", out string size) && int.TryParse(size, out int value) ? value : 10;
                colorBox.SelectedItem = Result.Storage.TryGetValue("COLOR", out string color) && colorBox.Items.Contains(color) ? color : "White";
            };
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            TableLayoutPanel table = DialogLayout.Begin(this, T._("Text bearbeiten"));
            textBox = DialogLayout.Add(table, T._("Text"), new TextBox() { Name = "textBox" });
            fontBox = DialogLayout.Add(table, T._("Schrift"), new TextBox() { Name = "fontBox" });
            sizeBox = DialogLayout.Add(table, T._("Größe"), new NumericUpDown() { Name = "sizeBox", Minimum = 4, Maximum = 72 });
            colorBox = DialogLayout.Add(table, T._("Farbe"), new ComboBox() { Name = "colorBox", DropDownStyle = ComboBoxStyle.DropDownList });
            colorBox.Items.AddRange(Colors);
            DialogLayout.End(this, table, () =>
            {
                if (textBox.Text.Trim().Length == 0)
                {
                    MessageBox.Show(T._("Bitte einen Text eingeben!"));
                    return false;
                }
                Result.Storage["TEXT"] = textBox.Text;
                Result.Storage["FONT"] = fontBox.Text;
                Result.Storage["SIZE"] = ((int)sizeBox.Value).ToString();
                Result.Storage["COLOR"] = colorBox.Text;
                return true;
            });
        }
    }
}
