using System;
using System.Drawing;
using System.Windows.Forms;

namespace DartFormulaAI
{
    public static class ControlHelper
    {
        /// <summary>
        /// Applies an action to all controls of a given type.
        /// </summary>
        /// <typeparam name="T">Type of control to apply action to.</typeparam>
        /// <param name="rootControl">Root control.</param>
        /// <param name="action">Action to apply.</param>
        /// <param name="nameFilter">Optional name filter.</param>
        /// <param name="tagFilter">Optional tag filter.</param>
        public static void ApplyToAll<T>(
            Control rootControl,
            Action<T> action,
            string nameFilter = null,
            object tagFilter = null)
            where T : Control
        {
            if (rootControl == null)
                throw new ArgumentNullException(nameof(rootControl));
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            // A disposed root is skipped without an error.
            if (rootControl.IsDisposed) return;

            // Layout is suspended so that changing many children causes one layout pass at the
            // end, not one per change.
            rootControl.SuspendLayout();

            ApplyRecursive(rootControl, action, nameFilter, tagFilter);

            rootControl.ResumeLayout();
        }

        private static void ApplyRecursive<T>(
            Control parent,
            Action<T> action,
            string nameFilter,
            object tagFilter)
            where T : Control
        {
            // The loop goes into children even when the parent is not of type T or fails the
            // filters, so nested controls are still reached.
            foreach (Control child in parent.Controls)
            {
                if (child is T typedControl)
                {
                    bool matches = true;

                    // Name comparison
                    if (!string.IsNullOrEmpty(nameFilter))
                    {
                        // The name match ignores case.
                        matches &= typedControl.Name.Equals(nameFilter, StringComparison.OrdinalIgnoreCase);
                    }

                    // Tag comparison
                    if (tagFilter != null)
                    {
                        // Both filters must match when both are given. Tag uses Equals, so boxed
                        // numbers or strings match by value.
                        matches &= (typedControl.Tag != null &&
                                    typedControl.Tag.Equals(tagFilter));
                    }

                    if (matches)
                    {
                        action(typedControl);
                    }
                }

                if (child.HasChildren)
                {
                    ApplyRecursive(child, action, nameFilter, tagFilter);
                }
            }
        }

        public static void SetAllLabelForeColors(Control rootControl, Color targetColor)
        {
            ApplyToAll<Label>(rootControl, lbl =>
            {
                lbl.ForeColor = targetColor;
            });
        }

        public static void SetAllLabelBackColors(Control rootControl, Color targetColor)
        {
            ApplyToAll<Label>(rootControl, lbl =>
            {
                lbl.BackColor = targetColor;
            });
        }

        public static void SetEnabledForAll<T>(Control rootControl, bool enabled)
            where T : Control
        {
            ApplyToAll<T>(rootControl, ctrl =>
            {
                ctrl.Enabled = enabled;
            });
        }

        public static void SetForeColorForAll<T>(Control rootControl, Color color)
            where T : Control
        {
            ApplyToAll<T>(rootControl, ctrl =>
            {
                ctrl.ForeColor = color;
            });
        }
        /// <summary>
/// Provides a simple modal input box with title, prompt, default value and validation helpers.
/// </summary>
public static class InputBoxHelper
{
    /// <summary>
    /// Show a modal input box with the specified title, prompt and optional default value.
    /// Returns the entered text when OK is pressed, or null if the user cancels.
    /// </summary>
    public static string Show(string title, string prompt, string defaultValue = "")
    {
        // The using blocks dispose the form, all its controls and its font on return. The text is read
        // inside the block, before disposal.
        using (var form = new Form())
        using (var lbl = new Label())
        using (var txt = new TextBox())
        using (var btnOk = new Button())
        using (var btnCancel = new Button())
        using (var font = new Font("Segoe UI", 9F))
        {
            form.Text = title;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterParent;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.ClientSize = new Size(400, 150);
            form.Font = font;

            lbl.Text = prompt;
            lbl.SetBounds(10, 10, 380, 20);

            txt.Text = defaultValue;
            txt.SetBounds(10, 35, 380, 25);

            btnOk.Text = "OK";
            // Setting DialogResult on the buttons closes the modal form without click handlers.
            btnOk.DialogResult = DialogResult.OK;
            btnOk.SetBounds(220, 80, 80, 30);

            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(310, 80, 80, 30);

            form.Controls.AddRange(new Control[] { lbl, txt, btnOk, btnCancel });
            // Enter presses OK and Escape presses Cancel.
            form.AcceptButton = btnOk;
            form.CancelButton = btnCancel;

            // Closing the window any way other than OK returns null.
            return form.ShowDialog() == DialogResult.OK ? txt.Text : null;
        }
    }

    /// <summary>
    /// Show an input box and validate that the result is not null/empty (if requireNonEmpty is true).
    /// Returns the trimmed input or null if cancelled.
    /// </summary>
    public static string ShowValidated(string title, string prompt, bool requireNonEmpty = true, string defaultValue = "")
    {
        while (true)
        {
            // The input is trimmed, so whitespace-only text counts as empty. On a retry the box
            // shows defaultValue again, not the last entry.
            var input = Show(title, prompt, defaultValue)?.Trim();
            if (input == null) return null; // user cancelled
            // With requireNonEmpty false, an empty string can be returned, which is different from
            // null on cancel.
            if (!requireNonEmpty || !string.IsNullOrEmpty(input)) return input;

            MessageBox.Show("Please enter a value.", "Validation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    /// <summary>
    /// Show an input box and validate using a provided validator function.
    /// The validator returns true when the entered value is valid.
    /// Returns the validated input or an empty string if cancelled.
    /// </summary>
    public static string ShowUntilValid(
    string title,
    string prompt,
    Func<string, bool> validator,
    string ErrMsg,
    string defaultValue = "")
    {
        if (validator == null) throw new ArgumentNullException(nameof(validator));

        while (true)
        {
            string input = Show(title, prompt, defaultValue)?.Trim();
            // Empty input is never accepted below, so an empty string here always means the user
            // cancelled.
            if (input == null) return ""; // user cancelled

            if (string.IsNullOrEmpty(input))
            {
                MessageBox.Show("Please enter a value.", "Validation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                continue;
            }

            // The validator receives the trimmed text and is called only for non-empty input.
            if (validator(input)) return input;
            MessageBox.Show(ErrMsg, "Validation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
    }
}
