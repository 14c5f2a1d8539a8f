// Stand-in for the DevExpress editors (DevExpress.XtraEditors ComboBoxEdit with its Properties,
// editor buttons and text-edit styles) as frmSalaryOther uses them, handed on to
// System.Windows.Forms.ComboBox; and for the DevExpress.XtraBars namespace that frmReport imports.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit() { Properties = new Repository.RepositoryItemComboBox(this); }

        public Repository.RepositoryItemComboBox Properties { get; }

        public object EditValue { set { Text = value == null ? "" : value.ToString(); } }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    using DevExpress.XtraEditors.Controls;

    public class RepositoryItemComboBox : ISupportInitialize
    {
        readonly ComboBox box;
        internal RepositoryItemComboBox(ComboBox box) { this.box = box; }

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public ComboBox.ObjectCollection Items => box.Items;

        /// <summary>DisableTextEditor: the box only picks from the list.</summary>
        public TextEditStyles TextEditStyle { set { box.DropDownStyle = ComboBoxStyle.DropDownList; } }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo }
    public enum TextEditStyles { DisableTextEditor }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind) { }
    }

    public class EditorButtonCollection : List<EditorButton> { }
}

namespace DevExpress.XtraBars
{
    /// <summary>Nothing of this namespace is used; the type only lets `using DevExpress.XtraBars;` resolve.</summary>
    public class BarManager : Component { }
}
