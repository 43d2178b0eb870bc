// Stand-in for the maker's OCL_UI control library (cannot be had): the labelled field controls, a caption above
// a field with optional buttons to its right and a message line below.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace OCL_UI
{
    public abstract class OdlFieldBase : UserControl
    {
        private const int CaptionHeight = 18, MessageHeight = 16, ButtonGap = 2;
        private readonly OdlLabel _caption = new OdlLabel { Location = Point.Empty, Visible = false };
        private readonly Label _message = new Label();
        private readonly Control _field;
        private readonly Dictionary<OdlButtonDefinition, OdlButton> _buttons = new Dictionary<OdlButtonDefinition, OdlButton>();

        protected OdlFieldBase(Control field)
        {
            _field = field;
            BackColor = Color.Transparent;
            _caption.ForeColor = Theme.Current.LabelTC;
            Controls.Add(_caption);
            Controls.Add(_field);
            Controls.Add(_message);
            Width = 250;
            PerformLayout();
        }

        public string Label
        {
            get => _caption.Text;
            set { _caption.Text = value; _caption.Visible = !string.IsNullOrEmpty(value); PerformLayout(); }
        }

        /// <summary>Adds an OdlButton for the definition (once) as a direct child right of the field.</summary>
        public void AddButton(OdlButtonDefinition definition, bool relayout)
        {
            if (definition == null || _buttons.ContainsKey(definition)) { return; }
            var button = OdlButton.ForIcon("button" + _buttons.Count, definition.Icon, definition.HotIcon, definition.Button_Click);
            button.OdlButtonGroup = OdlButtonGroup.Secondary;
            if (definition.Icon == null) { button.Paint += DrawMenuDots; }
            _buttons.Add(definition, button);
            Controls.Add(button);
            if (relayout) { PerformLayout(); }
        }

        public void RemoveButton(OdlButtonDefinition definition, bool relayout)
        {
            if (definition == null || !_buttons.TryGetValue(definition, out var button)) { return; }
            _buttons.Remove(definition);
            Controls.Remove(button);
            button.Dispose();
            if (relayout) { PerformLayout(); }
        }

        private static void DrawMenuDots(object sender, PaintEventArgs e)
        {
            var button = (Control)sender;
            using (var brush = new SolidBrush(button.ForeColor))
            {
                for (var i = -1; i <= 1; i++)
                {
                    e.Graphics.FillEllipse(brush, button.Width / 2 + i * 5 - 1, button.Height / 2 - 1, 3, 3);
                }
            }
        }

        protected void ShowMessage(string message, Color colour)
        {
            _message.ForeColor = colour;
            _message.Text = message ?? "";
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (_field == null) { return; }
            var y = _caption.Visible ? CaptionHeight : 0;
            _caption.SetBounds(0, 0, Width, CaptionHeight);
            var fieldHeight = _field.PreferredSize.Height;
            var x = Width;
            foreach (var button in _buttons.Values)
            {
                x -= fieldHeight;
                button.SetBounds(x, y, fieldHeight, fieldHeight);
                x -= ButtonGap;
            }
            _field.SetBounds(0, y, Math.Max(20, x), fieldHeight);
            _message.SetBounds(0, y + fieldHeight, Width, MessageHeight);
            var height = y + fieldHeight + MessageHeight;
            if (Height != height) { Height = height; }
        }
    }

    /// <summary>A labelled text box; TextChanged is raised by the inner OdlTextBoxSimple, whose Parent is this box.</summary>
    public class OdlTextBox : OdlFieldBase
    {
        private readonly OdlTextBoxSimple _textBox;

        public OdlTextBox() : this(new OdlTextBoxSimple())
        {
        }

        private OdlTextBox(OdlTextBoxSimple textBox) : base(textBox)
        {
            _textBox = textBox;
            _textBox.Click += (s, e) => OnClick(e);
        }

        public override string Text
        {
            get => _textBox.Text;
            set => _textBox.Text = value;
        }

        public new event EventHandler TextChanged
        {
            add => _textBox.TextChanged += value;
            remove => _textBox.TextChanged -= value;
        }

        public void SetError(string message) => ShowMessage(message, Theme.Current.ErrorTC);

        public void SetWarning(string message) => ShowMessage(message, Theme.Current.WarningTC);

        public void ClearError() => ShowMessage("", Theme.Current.LabelTC);
    }

    /// <summary>A labelled drop-down list.</summary>
    public class OdlComboBox : OdlFieldBase
    {
        private readonly OdlComboBoxSimple _combo;

        public OdlComboBox() : this(new OdlComboBoxSimple { DropDownStyle = ComboBoxStyle.DropDownList, DrawBorder = true })
        {
        }

        private OdlComboBox(OdlComboBoxSimple combo) : base(combo)
        {
            _combo = combo;
            _combo.SelectedIndexChanged += (s, e) => SelectedIndexChanged?.Invoke(this, e);
        }

        public event EventHandler SelectedIndexChanged;

        public ComboBox.ObjectCollection Items => _combo.Items;

        public object SelectedItem
        {
            get => _combo.SelectedItem;
            set => _combo.SelectedItem = value;
        }
    }
}
