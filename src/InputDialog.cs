/*
 * Shows a fixed-size prompt with a label, one text box and OK/Cancel buttons; callers read
 * InputText after it closes with OK. OK is disabled whenever the text is empty or whitespace, both
 * at start and after every edit. Enter and Escape close the dialog through AcceptButton,
 * CancelButton and the text box key handler.
 */
using System.Windows.Forms;

public class InputDialog : Form
{
    private TextBox textBox;
    private Button btnOk, btnCancel;

    public string InputText => textBox.Text;

    public InputDialog(string title, string prompt, string defaultValue = "")
    {
        Text = title;
        Width = 400;
        Height = 165;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        MinimizeBox = false;
        MaximizeBox = false;
        ShowInTaskbar = false;

        var lbl = new Label() { Text = prompt, Left = 10, Top = 10, Width = 360 };
        Controls.Add(lbl);

        textBox = new TextBox() { Left = 10, Top = 35, Width = 360, Text = defaultValue };
        textBox.TextChanged += TextBox_TextChanged;
        textBox.KeyDown += TextBox_KeyDown;
        Controls.Add(textBox);

        // The button's DialogResult closes a modally shown form with OK when clicked. Its initial
        // Enabled state uses the same whitespace test as the text-changed handler.
        btnOk = new Button()
        {
            Text = "OK",
            DialogResult = DialogResult.OK,
            Left = 210,
            Width = 75,
            Height = 26,
            Top = 70,
            Enabled = !string.IsNullOrWhiteSpace(defaultValue)
        };
        Controls.Add(btnOk);

        btnCancel = new Button()
        {
            Text = "Cancel",
            DialogResult = DialogResult.Cancel,
            Left = 295,
            Width = 75,
            Height = 26,
            Top = 70
        };
        Controls.Add(btnCancel);

        AcceptButton = btnOk;
        CancelButton = btnCancel;
    }

    private void TextBox_KeyDown(object sender, KeyEventArgs e)
    {
        // Checking Enabled stops Enter from accepting blank input.
        if (e.KeyCode == Keys.Enter && btnOk.Enabled)
        {
            DialogResult = DialogResult.OK;
            Close();
        }
    }

    private void TextBox_TextChanged(object sender, System.EventArgs e)
    {
        btnOk.Enabled = !string.IsNullOrWhiteSpace(textBox.Text);
    }
}
